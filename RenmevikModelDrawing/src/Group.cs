using System.Collections.Generic;
using System.Collections.ObjectModel;
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A node holding child nodes; a child has one parent at a time.
	/// </summary>
	public class Group : Node, IGroup
	{
		#region Constructors

		public Group()
		{
			m_children = new List<INode>();
			m_readOnlyChildren = m_children.AsReadOnly();
		}
		#endregion

		#region IGroup Members

		public event GroupChildAddedHandler ChildAdded;
		public event GroupChildRemovedHandler ChildRemoved;
		public event GroupChildMovedHandler ChildMoved;
		public event GroupClearedHandler Cleared;

		public int ChildCount
		{
			get { return m_children.Count; }
		}

		/// <summary>
		/// A read-only view; children change through AddChild, RemoveChild, MoveChild and Clear.
		/// </summary>
		public IList<INode> Children
		{
			get { return m_readOnlyChildren; }
		}

		/// <summary>
		/// Appends the node; a node that still has a parent throws, so it is never in two groups.
		/// </summary>
		public void AddChild(INode node)
		{
			if (node.Parent != null)
				throw new DrawingException("Group.AddChild: node already has a parent");

			m_children.Add(node);
			node.Parent = this;
			ChildAdded?.Invoke(this, node, m_children.Count - 1);
		}

		/// <summary>
		/// A node that is not a child is ignored.
		/// </summary>
		public void RemoveChild(INode node)
		{
			int index = m_children.IndexOf(node);
			if (index < 0)
				return;

			m_children.RemoveAt(index);
			node.Parent = null;
			ChildRemoved?.Invoke(this, node, index);
		}

		public void MoveChild(INode node, int newIndex)
		{
			int oldIndex = m_children.IndexOf(node);
			if (oldIndex < 0)
				throw new DrawingException("Group.MoveChild: node is not a child");

			m_children.RemoveAt(oldIndex);
			m_children.Insert(newIndex, node);
			ChildMoved?.Invoke(this, node, oldIndex, newIndex);
		}

		public void Clear()
		{
			foreach (var child in m_children)
				child.Parent = null;
			m_children.Clear();
			Cleared?.Invoke(this);
		}

		/// <summary>
		/// A plain group does not transform its children.
		/// </summary>
		public virtual Matrix3 GetTransformMatrix(DataTime time)
		{
			return Matrix3.Invalid();
		}

		public virtual Matrix3 GetInverseTransformMatrix(DataTime time)
		{
			return Matrix3.Invalid();
		}

		public override void Accept(object visitor)
		{
			if (!Visit<IGroup>(visitor, this))
				base.Accept(visitor);
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// The children are cloned too, and the clone has no event handlers.
		/// </summary>
		protected override void CloneMembers()
		{
			base.CloneMembers();
			var children = m_children;
			m_children = new List<INode>();
			m_readOnlyChildren = m_children.AsReadOnly();
			ChildAdded = null;
			ChildRemoved = null;
			ChildMoved = null;
			Cleared = null;
			foreach (var child in children)
				AddChild(child.Clone());
		}
		#endregion

		#region Member variables
		private List<INode> m_children;
		private ReadOnlyCollection<INode> m_readOnlyChildren;
		#endregion
	}
}
