using System;
using System.Collections.Generic;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Base of all nodes: identity, time span, visibility and flags, and the visitor dispatch.
	/// </summary>
	public abstract class Node : INode
	{
		#region Constructors

		protected Node()
		{
			m_id = Guid.NewGuid().ToString();
			m_start = long.MinValue;
			m_end = long.MaxValue;
			m_isVisible = true;
		}
		#endregion

		#region INode Members

		public string Id
		{
			get { return m_id; }
			internal set { m_id = value; }
		}

		public IGroup Parent
		{
			get { return m_parent; }
			set { m_parent = value; }
		}

		public long Start
		{
			get { return m_start; }
			set { m_start = value; }
		}

		public long End
		{
			get { return m_end; }
			set { m_end = value; }
		}

		/// <summary>
		/// An open start counts as 0, as it does for the time stack visitors.
		/// </summary>
		public long AbsoluteStart
		{
			get { return ParentAbsoluteStart + (m_start == long.MinValue ? 0 : m_start); }
		}

		public long AbsoluteEnd
		{
			get { return m_end == long.MaxValue ? long.MaxValue : ParentAbsoluteStart + m_end; }
		}

		public bool IsVisible
		{
			get { return m_isVisible; }
			set { m_isVisible = value; }
		}

		public bool IsSelected
		{
			get { return m_isSelected; }
			set { m_isSelected = value; }
		}

		public int ZOrder
		{
			get { return m_parent == null ? 0 : m_parent.Children.IndexOf(this); }
		}

		public TempNodeFlags TempFlags
		{
			get { return m_tempFlags; }
			set { m_tempFlags = value; }
		}

		public string TempName
		{
			get { return m_tempName; }
			set { m_tempName = value; }
		}

		public NodeFlags Flags
		{
			get { return m_flags; }
			set { m_flags = value; }
		}

		public bool IsFlagSet(NodeFlags flags)
		{
			return (m_flags & flags) != 0;
		}

		public void SetFlags(NodeFlags flags)
		{
			m_flags |= flags;
		}

		public bool IsVisibleAtTime(long time, long timeOffset)
		{
			return m_isVisible && time - timeOffset < m_end && time + timeOffset >= m_start;
		}

		public long UpdateId
		{
			get { return m_updateId; }
		}

		public void Commit()
		{
			m_updateId++;
		}

		public void Shift(long delta)
		{
			if (m_start != long.MinValue)
				m_start += delta;
			if (m_end != long.MaxValue)
				m_end += delta;
		}

		public INode Clone()
		{
			var clone = (Node)MemberwiseClone();
			clone.m_id = Guid.NewGuid().ToString();
			clone.m_parent = null;
			clone.m_isSelected = false;
			clone.CloneMembers();
			return clone;
		}

		public virtual void Accept(object visitor)
		{
			Visit<INode>(visitor, this);
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Calls visitor.Visit(node) if the visitor visits T.
		/// </summary>
		protected static bool Visit<T>(object visitor, T node)
		{
			var typedVisitor = visitor as IVisitor<T>;
			if (typedVisitor == null)
				return false;

			typedVisitor.Visit(node);
			return true;
		}

		/// <summary>
		/// Replaces, in a member-wise clone, the members that must not be shared with the original.
		/// </summary>
		protected virtual void CloneMembers()
		{
		}

		/// <summary>
		/// Constant data is copied, so setting a value of the clone leaves the original; other
		/// data computes its value and is shared.
		/// </summary>
		protected static IData<T> CloneData<T>(IData<T> data)
		{
			var cloneable = data as ICloneable;
			return cloneable != null ? (IData<T>)cloneable.Clone() : data;
		}

		protected static List<IData<T>> CloneDataList<T>(IList<IData<T>> dataList)
		{
			var clone = new List<IData<T>>();
			foreach (var data in dataList)
				clone.Add(CloneData(data));
			return clone;
		}
		#endregion

		#region Private methods

		private long ParentAbsoluteStart
		{
			get { return m_parent == null ? 0 : m_parent.AbsoluteStart; }
		}
		#endregion

		#region Member variables
		private string m_id;
		private IGroup m_parent;
		private long m_start;
		private long m_end;
		private bool m_isVisible;
		private bool m_isSelected;
		private TempNodeFlags m_tempFlags;
		private string m_tempName;
		private NodeFlags m_flags;
		private long m_updateId;
		#endregion
	}
}
