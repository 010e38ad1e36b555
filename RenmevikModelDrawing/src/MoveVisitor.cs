/*
 * MoveVisitor shifts the selected nodes of a drawing by one offset at a given time. Groups and
 * frames pass the visitor on only to their selected children. A frame first rescales the offset by
 * its inverse transform and pushes the result, so shapes inside the frame get the offset in their
 * own coordinates. Each shape reads its points at the current stack time, writes them back
 * shifted, and commits. TimeStackVisitorBase keeps track of that time: each group entered pushes
 * the parent time minus the group's start. TimeStackVisitorWithNodeTimeProviderBase adds a second,
 * per-node time taken from a provider.
 */
using System.Collections.Generic;
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
    /// <summary>
    /// Moves all nodes that are selected
    /// </summary>
    public class MoveVisitor : TimeStackVisitorBase, IVisitor<IFrame>, IVisitor<ITransformableGroup>,
        IVisitor<IGroup>, IVisitor<ILine>, IVisitor<IMeasure>, IVisitor<IRectangle>, IVisitor<IEllipse>,
        IVisitor<IAngle>, IVisitor<IPolyline>, IVisitor<IDataGraph>,
        IVisitor<ITextNode>
    {
		/// <summary>
		/// The offset in the starting coordinate space. It is the bottom entry of the offset stack.
		/// </summary>
		private Vector2 m_offset0;
        /// <summary>
        /// The top entry is the offset in the current frame's coordinates. Each frame pushes a
        /// rescaled offset and pops it after visiting its children.
        /// </summary>
        private Stack<Vector2> m_offsetStack;
        /// <summary>
        /// May be null. When it is set, it is asked first about every shape and can take over that
        /// shape's move.
        /// </summary>
        private ICustomMoveCallback m_customMoveCallback;

        public MoveVisitor(Vector2 offset, long time0, ICustomMoveCallback customMoveCallback)
        : base(time0)
        {
            m_offset0 = offset;
            m_customMoveCallback = customMoveCallback;
            m_offsetStack = new Stack<Vector2>();
            m_offsetStack.Push(m_offset0);
        }

        #region IVisitor<IFrame> Members

        public void Visit(IFrame frame)
        {
            // The frame's matrix is read at the parent's time, because VisitGroup pushes the
            // frame's own start only after this point.
            var dt = PeekTimeWithUndefinedTime2();
            var m = frame.GetInverseTransformMatrix(dt);

            // Only the diagonal of the inverse matrix scales the offset, so any rotation or shear
            // is ignored. For example, offset (10, 4) with m[0,0] = 0.5 and m[1,1] = 2 becomes (5,
            // 8).
            var offset = m_offsetStack.Peek();
            offset.X *= m[0, 0];
            offset.Y *= m[1, 1];
            m_offsetStack.Push(offset);
            
            VisitGroup(frame);

            // Popping restores the parent's offset for the frame's siblings.
            m_offsetStack.Pop();
        }
        #endregion

        #region IVisitor<ITransformableGroup> Members

        /// <summary>
        /// A transformable group moves only by shifting its Translation. The callback is not asked,
        /// and the group's children are not visited here.
        /// </summary>
        public void Visit(ITransformableGroup transformableGroup)
        {
            var t = PeekTimeWithUndefinedTime2();
            var offset = m_offsetStack.Peek();

            var p = transformableGroup.Translation.GetValue(t);
            DataHelper.SetValue(transformableGroup.Translation, t, p + offset);
            transformableGroup.Commit();
        }
        #endregion

        #region IVisitor<IGroup> Members

        public void Visit(IGroup group)
        {
            VisitGroup(group);
        }
        #endregion

        #region IVisitor<ILine> Members

        /// <summary>
        /// Every shape follows the same steps. If the callback returns true, nothing else happens,
        /// not even Commit. Otherwise each point is shifted by the offset at the current time, and
        /// the node is committed once after all the writes.
        /// </summary>
        public void Visit(ILine line)
        {
            var offset = m_offsetStack.Peek();
            var t = PeekTimeWithUndefinedTime2();
            
            if (m_customMoveCallback != null)
            {
                if (m_customMoveCallback.MoveNode(line, t, offset))
                {
                    return;
                }
            }
            
            var p0 = line.P0.GetValue(t);
            var p1 = line.P1.GetValue(t);

            DataHelper.SetValue(line.P0, t, p0 + offset);
            DataHelper.SetValue(line.P1, t, p1 + offset);

            line.Commit();
        }
        #endregion

        #region IVisitor<IMeasure> Members

        public void Visit(IMeasure measure)
        {
            // A measure is moved exactly like a line, callback included, by shifting its two
            // endpoints.
            this.Visit((ILine)measure);
        }
        #endregion

        #region IVisitor<IRectangle> Members

        public void Visit(IRectangle rectangle)
        {
            var offset = m_offsetStack.Peek();
            var t = PeekTimeWithUndefinedTime2();
            
            if (m_customMoveCallback != null)
            {
                if (m_customMoveCallback.MoveNode(rectangle, t, offset))
                {
                    return;
                }
            }
            
            var p0 = rectangle.P0.GetValue(t);
            var p1 = rectangle.P1.GetValue(t);

            DataHelper.SetValue(rectangle.P0, t, p0 + offset);
            DataHelper.SetValue(rectangle.P1, t, p1 + offset);

            rectangle.Commit();
        }
        #endregion

        #region IVisitor<IEllipse> Members

        public void Visit(IEllipse ellipse)
        {
            var offset = m_offsetStack.Peek();
            var t = PeekTimeWithUndefinedTime2();
            
            if (m_customMoveCallback != null)
            {
                if (m_customMoveCallback.MoveNode(ellipse, t, offset))
                {
                    return;
                }
            }
            
            // Only the center moves. The radius is left as it is.
            var pos = ellipse.Center.GetValue(t);
            DataHelper.SetValue(ellipse.Center, t, pos + offset);

            ellipse.Commit();
        }
        #endregion

        #region IVisitor<IAngle> Members

        public void Visit(IAngle angle)
        {            
            var offset = m_offsetStack.Peek();
            var t = PeekTimeWithUndefinedTime2();
            
            if (m_customMoveCallback != null)
            {
                if (m_customMoveCallback.MoveNode(angle, t, offset))
                {
                    return;
                }
            }

            var p0 = angle.P0.GetValue(t);
            var p1 = angle.P1.GetValue(t);
            var p2 = angle.P2.GetValue(t);

            DataHelper.SetValue(angle.P0, t, p0 + offset);
            DataHelper.SetValue(angle.P1, t, p1 + offset);
            DataHelper.SetValue(angle.P2, t, p2 + offset);

            angle.Commit();
        }
        #endregion

        #region IVisitor<IPolyline> Members
        
        public void Visit(IPolyline polyline)
        {
            var offset = m_offsetStack.Peek();
            var t = PeekTimeWithUndefinedTime2();
            
            if (m_customMoveCallback != null)
            {
               if (m_customMoveCallback.MoveNode(polyline, t, offset))
                {
                    return;
                }
            }

            // Every point is shifted. A polyline with no points is still committed.
            var points = polyline.Points;
            for (var i = 0; i < points.Count; i++)
            {
                var p = points[i].GetValue(t);
                DataHelper.SetValue(points[i], t, p + offset);
            }

            polyline.Commit();
        }
        #endregion

        #region IVisitor<IDataGraph> Members
        
        public void Visit(IDataGraph dataGraph)
        {
            var offset = m_offsetStack.Peek();
            var t = PeekTimeWithUndefinedTime2();
            
            if (m_customMoveCallback != null)
            {
               if (m_customMoveCallback.MoveNode(dataGraph, t, offset))
                {
                    return;
                }
            }
            
            var p0 = dataGraph.P0.GetValue(t);
            var p1 = dataGraph.P1.GetValue(t);

            DataHelper.SetValue(dataGraph.P0, t, p0 + offset);
            DataHelper.SetValue(dataGraph.P1, t, p1 + offset);

            dataGraph.Commit();
        }
        #endregion

        #region IVisitor<ITextNode> Members

        public void Visit(ITextNode textNode)
        {
            var offset = m_offsetStack.Peek();
            var t = PeekTimeWithUndefinedTime2();
            
            if (m_customMoveCallback != null)
            {
                if (m_customMoveCallback.MoveNode(textNode, t, offset))
                {
                    return;
                }
            }
            
            var pos = textNode.Position.GetValue(t);
            DataHelper.SetValue(textNode.Position, t, pos + offset);

            textNode.Commit();
        }
        #endregion

        #region VisitGroup

        /// <summary>
        /// Only selected children are visited, so nothing under an unselected group is reached,
        /// even if it is selected itself. The group's start is pushed first so that its children
        /// read times relative to it.
        /// </summary>
        private void VisitGroup(IGroup group)
        {
            PushTime(group);

            for (var i = 0; i < group.ChildCount; i++)
            {
                var child = group.Children[i];
                if (child.IsSelected)
                {
                    child.Accept(this);
                }
            }

            PopTime();
        }
        #endregion
    }

    /// <summary>
    /// A common base class for visitors that need to use a stack of ajusted times
    /// when visiting animated nodes, using the start time of the group containing the
    /// time
    /// </summary>
    public class TimeStackVisitorBase
    {
        /// <summary>
        /// The time the walk starts at, before any group start is subtracted.
        /// </summary>
        private long m_time0;

        protected Stack<long> m_timeStack;
        /// <summary>
        /// The stack starts with Time0 on it, so Peek works before any group is entered. Every
        /// PushTime must be matched by a PopTime.
        /// </summary>
        protected TimeStackVisitorBase(long time0)
        {
            m_time0 = time0;
            m_timeStack = new Stack<long>();
            m_timeStack.Push(Time0);
        }

        /// <summary>
        /// Input time
        /// </summary>
        public long Time0
        {
            get
            {
                return m_time0;
            }
        }

        protected void PushTime(INode node)
        {
            var t0 = m_timeStack.Peek();
            var s = node.Start;
            // An undefined start (long.MinValue) counts as zero. For example, with a parent time
            // of 5000, a start of 2000 gives 3000, and an undefined start gives 5000.
            if (s == long.MinValue)
                s = 0;

            var t = t0 - s;
            m_timeStack.Push(t);
        }

        protected void PopTime()
        {
            m_timeStack.Pop();
        }

        /// <summary>
        /// Pairs the current stack time with long.MinValue as the second time. It is used where no
        /// per-node time is needed.
        /// </summary>
        protected Data.DataTime PeekTimeWithUndefinedTime2()
        {
            var t = m_timeStack.Peek();
            return new Data.DataTime(t, long.MinValue);
        }
    }

    /// <summary>
    /// A common base class for visitors that need to use a stack of node type times 
    /// when visiting animated nodes using the current time of a node.
    /// </summary>
    public class TimeStackVisitorWithNodeTimeProviderBase : TimeStackVisitorBase
    {
        /// <summary>
        /// May be null. In that case PeekTime uses long.MinValue as the node time.
        /// </summary>
        private INodeTimeProvider m_nodeTimeProvider;

        protected TimeStackVisitorWithNodeTimeProviderBase(long time0, INodeTimeProvider nodeTimeProvider)
            : base(time0)
        {
            m_nodeTimeProvider = nodeTimeProvider;
        }

        /// <summary>
        /// Combines the stack time with the time the provider gives for this particular node.
        /// </summary>
        protected Data.DataTime PeekTime(INode node)
        {
            var t = m_timeStack.Peek();
            var t2 = long.MinValue;
            if (m_nodeTimeProvider != null)
                t2 = m_nodeTimeProvider.GetNodeTime(node);

            return new Model.Data.DataTime(t, t2);
        }
    }
}
