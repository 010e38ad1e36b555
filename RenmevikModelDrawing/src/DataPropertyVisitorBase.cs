using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Base of the visitors that handle every data item of every node of a drawing, including
	/// the data within attributes, brushes and colours.
	/// </summary>
	public abstract class DataPropertyVisitorBase : IVisitor<INode>, IVisitor<IGroup>
	{
		#region IVisitor Members

		public void Visit(INode node)
		{
			DataPropertyWalker.Walk(node, (data, type) =>
			{
				VisitDataProtected(data);
				return data;
			});
		}

		public void Visit(IGroup group)
		{
			Visit((INode)group);
			for (int i = 0; i < group.ChildCount; i++)
			{
				group.Children[i].Accept(this);
			}
		}
		#endregion

		#region Protected methods

		protected abstract void VisitDataProtected(IData data);
		#endregion
	}
}
