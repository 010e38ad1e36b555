using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Base of the visitors that replace data of the nodes of a drawing: each data item of type
	/// double, string, Vector2 or Rect2 is passed to the matching VisitData, and the result
	/// takes its place. The VisitData methods keep the data unchanged unless overridden.
	/// </summary>
	public class PropertyUpdateVisitor : GroupVisitor, IVisitor<INode>, IVisitor<ITextNode>
	{
		#region IVisitor Members

		public override void Visit(IGroup group)
		{
			UpdateData(group);
			base.Visit(group);
		}

		public virtual void Visit(INode node)
		{
			UpdateData(node);
		}

		public virtual void Visit(ITextNode textNode)
		{
			UpdateData(textNode);
		}
		#endregion

		#region Protected methods

		protected virtual IData<double> VisitData(IData<double> data)
		{
			return data;
		}

		protected virtual IData<string> VisitData(IData<string> data)
		{
			return data;
		}

		protected virtual IData<Vector2> VisitData(IData<Vector2> data)
		{
			return data;
		}

		protected virtual IData<Rect2> VisitData(IData<Rect2> data)
		{
			return data;
		}
		#endregion

		#region Private methods

		/// <summary>
		/// The declared type of a property or list decides the VisitData called.
		/// </summary>
		private void UpdateData(INode node)
		{
			DataPropertyWalker.Walk(node, (data, type) =>
			{
				if (type == typeof(IData<double>))
					return VisitData((IData<double>)data);
				if (type == typeof(IData<string>))
					return VisitData((IData<string>)data);
				if (type == typeof(IData<Vector2>))
					return VisitData((IData<Vector2>)data);
				if (type == typeof(IData<Rect2>))
					return VisitData((IData<Rect2>)data);
				return data;
			});
		}
		#endregion
	}
}
