/*
 * Lists a group and everything below it in pre-order: each group is added before its children, and
 * recursion goes through Accept. Every child is listed, whatever its visibility or selection.
 */
using System.Collections.Generic;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
    /// List Nodes within a group
	/// </summary>
    public class NodeListerVisitor : IVisitor<INode>, IVisitor<IGroup>
    {
        #region Constructors

        public NodeListerVisitor()
        {
            Nodes = new NodeList();
        }
        #endregion

        #region IVisitor Members

        public void Visit(INode node)
        {
            Nodes.Add(node);
        }

        public void Visit(IGroup group)
        {
            // The group is added through the plain-node path before any of its children, so it
            // comes before its children in the list.
            Visit((INode)group);
            for (var i = 0; i < group.ChildCount; i++)
            {
                var child = group.Children[i];
                child.Accept(this);
            }
        }
        #endregion

        #region Public members
        public NodeList Nodes { get; }
        #endregion
    }
}
