namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Base of the visitors that walk a whole drawing: a group passes the visitor on to each of
	/// its children in order, so a derived visitor only visits the node types it cares about.
	/// </summary>
	public class GroupVisitor : IVisitor<IGroup>
	{
		#region IVisitor<IGroup> Members

		public virtual void Visit(IGroup group)
		{
			for (int i = 0; i < group.ChildCount; i++)
			{
				group.Children[i].Accept(this);
			}
		}
		#endregion
	}
}
