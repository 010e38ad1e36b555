/*
 * Defines an ellipse shape whose center and radii are Vector2 data; both start as constant values
 * from the constructor, and the default ellipse has everything at the origin. Visitors that handle
 * IEllipse take it first, and only otherwise does Shape's handling run.
 */
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// An ellipse around Center with the radii Radius.X and Radius.Y.
	/// </summary>
	public class Ellipse : Shape, IEllipse
	{
		#region Constructors

		public Ellipse()
			: this(new Vector2(0, 0), new Vector2(0, 0))
		{
		}

		public Ellipse(Vector2 center, Vector2 radius)
		{
			Center = new Vector2ConstData(center);
			Radius = new Vector2ConstData(radius);
		}
		#endregion

		#region IEllipse Members

		public IData<Vector2> Center { get; set; }
		public IData<Vector2> Radius { get; set; }

		public override void Accept(object visitor)
		{
			if (!Visit<IEllipse>(visitor, this))
				base.Accept(visitor);
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// After Shape copies its own members, Center and Radius are replaced with the CloneData
		/// results.
		/// </summary>
		protected override void CloneMembers()
		{
			base.CloneMembers();
			Center = CloneData(Center);
			Radius = CloneData(Radius);
		}
		#endregion
	}
}
