using System.Collections.Generic;
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	public interface IGroup : INode
	{
		int ChildCount { get; }
		IList<INode> Children { get; }

		void AddChild(INode node);
		void RemoveChild(INode node);
		void MoveChild(INode node, int newIndex);
		void Clear();

		/// <summary>
		/// Maps child coordinates into the parent's; invalid when the group does not transform.
		/// </summary>
		Matrix3 GetTransformMatrix(DataTime time);
		/// <summary>
		/// Maps parent coordinates into the children's; invalid when the group does not transform.
		/// </summary>
		Matrix3 GetInverseTransformMatrix(DataTime time);

		event GroupChildAddedHandler ChildAdded;
		event GroupChildRemovedHandler ChildRemoved;
		event GroupChildMovedHandler ChildMoved;
		event GroupClearedHandler Cleared;
	}
}
