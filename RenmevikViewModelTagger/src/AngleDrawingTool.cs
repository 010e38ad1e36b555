using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Draws an angle in two drags: the first from the vertex (P0) draws the first arm (P1), the
    /// second places the end of the other arm (P2), shown meanwhile as the angle's control point.
    /// An arm shorter than half a model unit counts as a click: a short first arm is rolled back,
    /// a short second one leaves the angle waiting. A cancelled drag, or Finish before the second
    /// arm, rolls the angle back.
    /// </summary>
    public class AngleDrawingTool : DrawingToolBase, IDrawingTool, IBaseTextDrawingTool
    {
        #region Members
        private Angle m_shape;
        /// <summary>
        /// Set once the first arm is drawn, until the second one is.
        /// </summary>
        private bool m_isSecondArm;
        private const double LENGTH_THRESHOLD = 0.5;
        /// <summary>
        /// Arc radius as a share of the shorter arm (up to MaxArcRadius).
        /// </summary>
        private const double RELATIVE_ARC_RADIUS = 0.3;
        #endregion

        #region Constructor
        public AngleDrawingTool()
        {
            Id = DrawingToolIdsEnum.Angle;
            MaxArcRadius = -1;
        }
        #endregion

        #region IDrawingTool

        public LineAttribute LineAttribute { get; set; }
        public FillAttribute FillAttribute { get; set; }
        public TextAttribute TextAttribute { get; set; }

        /// <summary>
        /// The largest arc radius, in logical pixels (negative: no limit).
        /// </summary>
        public double MaxArcRadius { get; set; }

        public DrawingToolIdsEnum Id { get; private set; }

        public void Activate(IDrawingEventSource drawingEventSource)
        {
            if (m_drawingEventSource != null)
            {
                m_drawingEventSource.MouseDown -= m_drawingEventSource_MouseDown;
                m_drawingEventSource.MouseUp -= m_drawingEventSource_MouseUp;
                m_drawingEventSource.MouseMove -= m_drawingEventSource_MouseMove;
            }
            m_drawingEventSource = drawingEventSource;
            if (m_drawingEventSource != null)
            {
                m_drawingEventSource.MouseDown += m_drawingEventSource_MouseDown;
                m_drawingEventSource.MouseUp += m_drawingEventSource_MouseUp;
                m_drawingEventSource.MouseMove += m_drawingEventSource_MouseMove;
            }
        }

        public void Finish()
        {
            m_drawingEventSource_MouseUp(null, CreateFinishMouseDrawingEventArgs());
            if (m_shape != null)
                m_drawingEventSource.Rollback();
            m_shape = null;
            m_isSecondArm = false;
        }

        public bool IsWorking
        {
            get { return m_shape != null; }
        }

        #endregion

        #region Event Handler
        private void m_drawingEventSource_MouseDown(object sender, MouseDrawingEventArgs e)
        {
            DoMouseDown();
            if (m_shape != null)
            {
                SetArm(e.Position);
                return;
            }

            m_shape = new Angle(e.Position, e.Position, e.Position);
            m_shape.RelativeArcRadius = RELATIVE_ARC_RADIUS;
            m_shape.MaxArcRadius = MaxArcRadius < 0 ? MaxArcRadius : m_drawingEventSource.TransformLogicalPixelToModel(MaxArcRadius);
            SetShapeAttributes(m_shape, LineAttribute, FillAttribute);
            m_shape.TextAttribute = CloneTextAttribute(TextAttribute);

            // Document state is pushed before adding the shape so Rollback can remove it.
            m_drawingEventSource.PushDocument(true);
            m_drawingEventSource.AddShape(m_shape);
        }

        private void m_drawingEventSource_MouseMove(object sender, MouseDrawingEventArgs e)
        {
            if (m_shape == null)
                return;

            DoMouseMove(e.Position);
            SetArm(e.Position);
        }

        private void m_drawingEventSource_MouseUp(object sender, MouseDrawingEventArgs e)
        {
            if (m_shape == null)
                return;

            DoMouseUp();

            if (MustRollback(e))
            {
                m_drawingEventSource.Rollback();
                m_shape = null;
                m_isSecondArm = false;
                return;
            }

            SetArm(e.Position);
            DataTime time = GetTime();
            Vector2 p0 = m_shape.P0.GetValue(time);
            Vector2 arm = (m_isSecondArm ? m_shape.P2 : m_shape.P1).GetValue(time) - p0;
            if (arm.Length() < LENGTH_THRESHOLD)
            {
                if (!m_isSecondArm)
                {
                    m_drawingEventSource.Rollback();
                    m_shape = null;
                }
                return;
            }

            if (!m_isSecondArm)
            {
                // The second arm starts on the first; its end is shown as the control point.
                m_isSecondArm = true;
                m_shape.TempFlags |= TempNodeFlags.DrawAngleControlPoint;
                m_shape.Commit();
                return;
            }

            m_shape.TempFlags &= ~TempNodeFlags.DrawAngleControlPoint;
            m_shape.Commit();
            m_drawingEventSource.Commit();
            var shape = m_shape;
            m_shape = null;
            m_isSecondArm = false;
            m_drawingEventSource.PushSelectionTool(shape);
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Sets the end of the arm being drawn: the first arm takes the second along with it.
        /// </summary>
        private void SetArm(Vector2 position)
        {
            if (!position.IsValid)
                return;
            DataTime time = GetTime();
            if (!m_isSecondArm)
                DataHelper.SetValue(m_shape.P1, time, position);
            DataHelper.SetValue(m_shape.P2, time, position);
            m_shape.Commit();
        }

        #endregion
    }
}
