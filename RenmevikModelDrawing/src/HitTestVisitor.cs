using System;
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// This visitor calculates which nodes a given position hits.
	/// </summary>
	public class HitTestVisitor : TimeStackVisitorWithNodeTimeProviderBase, IVisitor<IFrame>,
		IVisitor<IGroup>, IVisitor<IRectangle>, IVisitor<ILine>, IVisitor<IEllipse>, IVisitor<IAngle>,
		IVisitor<IPolyline>, IVisitor<ITextNode>
	{
		/// <summary>
		/// Tolerance in root coordinates; each frame pushes a copy scaled by its inverse
		/// transform's diagonal.
		/// </summary>
		private Vector2 m_eps0;
		private System.Collections.Generic.Stack<Vector2> m_positionStack;
		private System.Collections.Generic.Stack<Vector2> m_epsStack;
		private NodeList m_hitNodes;

		public HitTestVisitor(long time, Vector2 pos, double eps, INodeTimeProvider nodeTimeProvider, NodeList hitNodes)
		: base(time, nodeTimeProvider)
		{
			// The same tolerance is used on both axes until a frame scales them differently.
			m_eps0 = new Vector2(eps, eps);
			m_positionStack = new System.Collections.Generic.Stack<Vector2>();
			m_positionStack.Push(pos);
			m_epsStack = new System.Collections.Generic.Stack<Vector2>();
			m_epsStack.Push(m_eps0);
			m_hitNodes = hitNodes;
		}

		#region IVisitor<IFrame> Members

		/// <summary>
		/// Position and tolerance are pushed into the frame's local space before its children are
		/// tested, and popped afterwards, so siblings see the parent's space again.
		/// </summary>
		public void Visit(IFrame frame)
		{
			var t = PeekTime(frame);
			var m = frame.GetInverseTransformMatrix(t);

            var pos = m_positionStack.Peek();
            var posTransformed = pos * m;
            m_positionStack.Push(posTransformed);

            var eps = m_epsStack.Peek();
            // Only the diagonal scales the tolerance; rotation or shear in the matrix is ignored
            // here. With a scale of 2 on X, a tolerance of 3 becomes 6.
            eps.X *= m[0, 0];
            eps.Y *= m[1, 1];
            m_epsStack.Push(eps);

			VisitGroup(frame);

            m_epsStack.Pop();
			m_positionStack.Pop();
		}
		#endregion

        #region IVisitor<IGroup> Members

        public void Visit(IGroup group)
        {
            VisitGroup(group);
        }
        #endregion

		#region IVisitor<IRectangle> Members

		/// <summary>
		/// The tolerance stack is not consulted here; a hit means the local position lies inside
		/// the rectangle spanned by P0 and P1 at the node's time.
		/// </summary>
		public void Visit(IRectangle rectangle)
		{
			var pos = m_positionStack.Peek();
		    var t = this.PeekTime(rectangle);
			
            var p0 = rectangle.P0.GetValue(t);
		    var p1 = rectangle.P1.GetValue(t);

		    var rect = new Rect2(p0, p1);

		    bool hit = rect.Contains(pos);
		    if (hit)
		    {
		        m_hitNodes.Add(rectangle);
		    }
		}
		#endregion

		#region IVisitor<ILine> Members

		/// <summary>
		/// A line (and a measure) is hit within the tolerance plus half its stroke of the segment.
		/// </summary>
		public void Visit(ILine line)
		{
			var t = PeekTime(line);
			if (DistanceToSegment(m_positionStack.Peek(), line.P0.GetValue(t), line.P1.GetValue(t)) <= Tolerance(line))
				m_hitNodes.Add(line);
		}
		#endregion

		#region IVisitor<IEllipse> Members

		/// <summary>
		/// An ellipse is hit inside its outline grown by the tolerance, as a rectangle is inside.
		/// </summary>
		public void Visit(IEllipse ellipse)
		{
			var t = PeekTime(ellipse);
			var d = m_positionStack.Peek() - ellipse.Center.GetValue(t);
			var r = ellipse.Radius.GetValue(t);
			double tolerance = Tolerance(ellipse);
			double rx = System.Math.Abs(r.X) + tolerance;
			double ry = System.Math.Abs(r.Y) + tolerance;
			if ((d.X * d.X) / (rx * rx) + (d.Y * d.Y) / (ry * ry) <= 1)
				m_hitNodes.Add(ellipse);
		}
		#endregion

		#region IVisitor<IAngle> Members

		/// <summary>
		/// An angle is hit along either of its arms, from P0 to P1 and from P0 to P2.
		/// </summary>
		public void Visit(IAngle angle)
		{
			var t = PeekTime(angle);
			var pos = m_positionStack.Peek();
			var p0 = angle.P0.GetValue(t);
			double tolerance = Tolerance(angle);
			if (DistanceToSegment(pos, p0, angle.P1.GetValue(t)) <= tolerance || DistanceToSegment(pos, p0, angle.P2.GetValue(t)) <= tolerance)
				m_hitNodes.Add(angle);
		}
		#endregion

		#region IVisitor<IPolyline> Members

		public void Visit(IPolyline polyline)
		{
			var t = PeekTime(polyline);
			var pos = m_positionStack.Peek();
			double tolerance = Tolerance(polyline);
			var points = polyline.Points;
			for (var i = 0; i < points.Count; i++)
			{
				var p = points[i].GetValue(t);
				var q = i + 1 < points.Count ? points[i + 1].GetValue(t) : p;
				if (DistanceToSegment(pos, p, q) <= tolerance)
				{
					m_hitNodes.Add(polyline);
					return;
				}
			}
		}
		#endregion

		#region IVisitor<ITextNode> Members

		/// <summary>
		/// A text is hit inside the box it was last drawn in, else the box from its position of
		/// its text box size, grown by the tolerance.
		/// </summary>
		public void Visit(ITextNode textNode)
		{
			var t = PeekTime(textNode);
			var box = textNode.RenderedBoundingBox;
			if (!box.IsValid)
			{
				var p = textNode.Position.GetValue(t);
				box = new Rect2(p, p + textNode.TextBoxSize.GetValue(t));
			}
			var eps = m_epsStack.Peek();
			var r = box.UnMirror();
			var grown = new Rect2(r.P00 - new Vector2(System.Math.Abs(eps.X), System.Math.Abs(eps.Y)), r.P11 + new Vector2(System.Math.Abs(eps.X), System.Math.Abs(eps.Y)));
			if (grown.Contains(m_positionStack.Peek()))
				m_hitNodes.Add(textNode);
		}
		#endregion

		#region Helpers

		/// <summary>
		/// The distance within which a stroke is hit: the tolerance (the mean of its two axes in
		/// the current space) plus half the shape's stroke thickness.
		/// </summary>
		private double Tolerance(IShape shape)
		{
			var eps = m_epsStack.Peek();
			double tolerance = (System.Math.Abs(eps.X) + System.Math.Abs(eps.Y)) / 2;
			if (shape.LineAttribute != null)
				tolerance += shape.LineAttribute.StrokeThickness / 2;
			return tolerance;
		}

		private static double DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
		{
			var ab = b - a;
			double length2 = ab.LengthSquared();
			if (length2 == 0)
				return (p - a).Length();
			var ap = p - a;
			double u = System.Math.Max(0, System.Math.Min(1, (ap.X * ab.X + ap.Y * ab.Y) / length2));
			return (p - (a + ab * u)).Length();
		}
		#endregion

		#region VisitGroup

		/// <summary>
		/// Temporary nodes and nodes invisible at the group-relative time are skipped, along with
		/// their whole subtree. Every hit child is appended, so a NodeList can collect several
		/// overlapping nodes.
		/// </summary>
		private void VisitGroup(IGroup group)
		{
		    PushTime(group);

		    for (var i = 0; i < group.ChildCount; i++)
		    {
		        var child = group.Children[i];

		        var t = PeekTimeWithUndefinedTime2();
		        var isVisible = child.IsVisibleAtTime(t.Time, 0);

		        if (isVisible && ((child.TempFlags & (TempNodeFlags.Temporary)) == 0))
		        {
		            child.Accept(this);
		        }
		    }
		    // Must balance the PushTime above or later siblings get the wrong time.
		    PopTime();
		}
		#endregion
    }
}
