using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Base of the drawn nodes.
	/// </summary>
	public abstract class Shape : Node, IShape
	{
		#region Constructors

		/// <summary>
		/// The attributes start without brushes, so nothing is drawn until a brush is set.
		/// </summary>
		protected Shape()
		{
			LineAttribute = new LineAttribute();
			FillAttribute = new FillAttribute();
		}
		#endregion

		#region IShape Members

		public LineAttribute LineAttribute { get; set; }
		public FillAttribute FillAttribute { get; set; }
		public IData<LineAttribute> LineAttributeData { get; set; }
		public IData<FillAttribute> FillAttributeData { get; set; }

		public override void Accept(object visitor)
		{
			if (!Visit<IShape>(visitor, this))
				base.Accept(visitor);
		}
		#endregion

		#region Protected methods

		protected override void CloneMembers()
		{
			base.CloneMembers();
			LineAttribute = LineAttribute != null ? LineAttribute.Clone() : null;
			FillAttribute = FillAttribute != null ? FillAttribute.Clone() : null;
		}
		#endregion
	}
}
