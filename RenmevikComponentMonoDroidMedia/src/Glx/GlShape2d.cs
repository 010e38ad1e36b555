namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using System.Collections.Generic;
    using Android.Opengl;
    using Java.Nio;
    using Renmevik.Math;
    using Renmevik.Model.Drawing;

    /// <summary>
    /// A shape of the GL drawing device kept as a triangle list in drawing coordinates. Its
    /// vertices are rebuilt on the next draw after its geometry or line thickness changed, or
    /// after Invalidate (the GL context was recreated); colours are only uniforms. Strokes carry
    /// each vertex's distance along the outline, for the dashed line program.
    /// </summary>
    public abstract class GlShape2d
    {
        protected float[] m_color1 = new float[] { 0f, 0f, 0f, 1f };
        protected float[] m_color2 = new float[] { 0f, 0f, 0f, -1f };
        protected double m_thickness;
        protected double m_lineStyle;

        private bool m_isDirty = true;
        private FloatBuffer m_vertexBuffer;
        private FloatBuffer m_distanceBuffer;
        private int m_vertexCount;

        /// <summary>
        /// The colours (a negative alpha in color2 means "no second colour"), the stroke width
        /// in drawing units and the line style (0 solid, else the dash length in stroke widths).
        /// </summary>
        public void SetAttributes(ColorDouble color1, ColorDouble color2, double thickness, double lineStyle)
        {
            m_color1 = ToFloats(color1);
            m_color2 = ToFloats(color2);
            if (thickness != m_thickness || lineStyle != m_lineStyle)
            {
                m_thickness = thickness;
                m_lineStyle = lineStyle;
                m_isDirty = true;
            }
        }

        public void Invalidate()
        {
            m_isDirty = true;
        }

        public void Destroy()
        {
            m_vertexBuffer = null;
            m_distanceBuffer = null;
            m_vertexCount = 0;
            m_isDirty = true;
        }

        public int VertexCount
        {
            get
            {
                Update();
                return m_vertexCount;
            }
        }

        public void Draw(FlatShadedProgram program, float[] mvpMatrix)
        {
            Update();
            if (m_vertexCount > 0)
            {
                program.draw(mvpMatrix, m_vertexBuffer, m_vertexCount, GLES20.GlTriangles, m_color1);
            }
        }

        public void Draw(DashedLineProgram program, float[] mvpMatrix)
        {
            Update();
            if (m_vertexCount > 0)
            {
                // A dash and its gap are each lineStyle stroke widths long.
                float dashPeriod = (float)(2 * System.Math.Max(m_lineStyle, 1) * System.Math.Max(m_thickness, 1));
                program.draw(mvpMatrix, m_vertexBuffer, m_distanceBuffer, m_vertexCount, GLES20.GlTriangles, m_color1, m_color2, dashPeriod);
            }
        }

        /// <summary>
        /// Geometry setters call this when their values differ from the last ones.
        /// </summary>
        protected void SetDirty()
        {
            m_isDirty = true;
        }

        /// <summary>
        /// Adds the shape's triangles: x, y per vertex, and one distance per vertex.
        /// </summary>
        protected abstract void BuildVertices(List<float> vertices, List<float> distances);

        private void Update()
        {
            if (!m_isDirty)
            {
                return;
            }
            var vertices = new List<float>();
            var distances = new List<float>();
            BuildVertices(vertices, distances);
            m_vertexCount = vertices.Count / 2;
            m_vertexBuffer = GlUtil.createFloatBuffer(vertices.ToArray());
            m_distanceBuffer = GlUtil.createFloatBuffer(distances.ToArray());
            m_isDirty = false;
        }

        /// <summary>
        /// Each segment of the outline as a quad (two triangles) m_thickness wide, centred on it.
        /// </summary>
        protected void AddStroke(List<float> vertices, List<float> distances, IList<Vector2> points, bool closed)
        {
            int count = points.Count;
            int segmentCount = closed ? count : count - 1;
            double halfWidth = m_thickness * 0.5;
            double distance = 0;

            for (int i = 0; i < segmentCount; i++)
            {
                Vector2 p0 = points[i];
                Vector2 p1 = points[(i + 1) % count];
                double dx = p1.X - p0.X;
                double dy = p1.Y - p0.Y;
                double length = System.Math.Sqrt(dx * dx + dy * dy);
                if (length == 0)
                {
                    continue;
                }
                // normal of the segment, half a stroke long
                double nx = -dy / length * halfWidth;
                double ny = dx / length * halfWidth;

                var a = new Vector2(p0.X + nx, p0.Y + ny);
                var b = new Vector2(p0.X - nx, p0.Y - ny);
                var c = new Vector2(p1.X + nx, p1.Y + ny);
                var d = new Vector2(p1.X - nx, p1.Y - ny);
                double end = distance + length;

                AddVertex(vertices, distances, a, distance);
                AddVertex(vertices, distances, b, distance);
                AddVertex(vertices, distances, c, end);
                AddVertex(vertices, distances, b, distance);
                AddVertex(vertices, distances, d, end);
                AddVertex(vertices, distances, c, end);

                distance = end;
            }
        }

        /// <summary>
        /// The triangles from the centre to each pair of neighbouring points (the ring is not
        /// closed unless its last point repeats its first).
        /// </summary>
        protected static void AddFan(List<float> vertices, List<float> distances, Vector2 center, IList<Vector2> ring)
        {
            for (int i = 0; i + 1 < ring.Count; i++)
            {
                AddVertex(vertices, distances, center, 0);
                AddVertex(vertices, distances, ring[i], 0);
                AddVertex(vertices, distances, ring[i + 1], 0);
            }
        }

        /// <summary>
        /// Points of the ellipse from startAngle to endAngle (radians, counter-clockwise from the
        /// x axis in a y-up frame), one every 1/64 of a turn at most.
        /// </summary>
        protected static List<Vector2> GetEllipsePoints(Vector2 center, double radiusX, double radiusY, double startAngle, double endAngle)
        {
            double sweep = endAngle - startAngle;
            int steps = System.Math.Max(1, (int)System.Math.Ceiling(System.Math.Abs(sweep) / (2 * System.Math.PI) * 64));
            var points = new List<Vector2>(steps + 1);
            for (int i = 0; i <= steps; i++)
            {
                double angle = startAngle + sweep * i / steps;
                points.Add(new Vector2(center.X + radiusX * System.Math.Cos(angle), center.Y - radiusY * System.Math.Sin(angle)));
            }
            return points;
        }

        private static void AddVertex(List<float> vertices, List<float> distances, Vector2 p, double distance)
        {
            vertices.Add((float)p.X);
            vertices.Add((float)p.Y);
            distances.Add((float)distance);
        }

        private static float[] ToFloats(ColorDouble color)
        {
            return new float[] { (float)color.R, (float)color.G, (float)color.B, (float)color.A };
        }
    }
}
