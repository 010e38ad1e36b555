/*
 * Defines a rectangle shape spanned by two corner points, with optional opacity data; the corners
 * start as constant values from the constructor, and the default rectangle has both at the origin.
 */
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A rectangle spanned by the corners P0 and P1.
	/// </summary>
	public class Rectangle : Shape, IRectangle
	{
		#region Constructors

		public Rectangle()
			: this(new Vector2(0, 0), new Vector2(0, 0))
		{
		}

		public Rectangle(Vector2 p0, Vector2 p1)
		{
			// Opacity isn't set here, so a new rectangle starts with null opacity.
			P0 = new Vector2ConstData(p0);
			P1 = new Vector2ConstData(p1);
		}
		#endregion

		#region IRectangle Members

		public IData<Vector2> P0 { get; set; }
		public IData<Vector2> P1 { get; set; }
		/// <summary>
		/// Null means opaque.
		/// </summary>
		public IData<double> Opacity { get; set; }

		public override void Accept(object visitor)
		{
			if (!Visit<IRectangle>(visitor, this))
				base.Accept(visitor);
		}
		#endregion

		#region Protected methods

		protected override void CloneMembers()
		{
			base.CloneMembers();
			P0 = CloneData(P0);
			P1 = CloneData(P1);
			// Opacity goes through CloneData like the corners, whether or not it is null.
			Opacity = CloneData(Opacity);
		}
		#endregion
	}
}
