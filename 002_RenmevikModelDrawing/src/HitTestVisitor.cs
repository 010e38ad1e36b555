using System;
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// This visitor calculates which nodes a given position hits.
	/// </summary>
	public class HitTestVisitor : TimeStackVisitorWithNodeTimeProviderBase, IVisitor<IFrame>,
		IVisitor<IGroup>, IVisitor<IRectangle>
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
