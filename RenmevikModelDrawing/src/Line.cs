/*
 * Defines a line shape whose endpoints are Vector2 data and whose ends each have an arrow
 * attribute; Measure builds on it. Visitors that handle ILine take it first, and only otherwise
 * does Shape's handling run.
 */
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A line from P0 to P1, with optional arrow heads.
	/// </summary>
	public class Line : Shape, ILine
	{
		#region Constructors

		public Line()
			: this(new Vector2(0, 0), new Vector2(0, 0))
		{
		}

		public Line(Vector2 p0, Vector2 p1)
		{
			P0 = new Vector2ConstData(p0);
			P1 = new Vector2ConstData(p1);
			// Each end gets a default ArrowAttribute, so a new line starts with no null attribute.
			BeginArrowAttribute = new ArrowAttribute();
			EndArrowAttribute = new ArrowAttribute();
		}
		#endregion

		#region ILine Members

		public IData<Vector2> P0 { get; set; }
		public IData<Vector2> P1 { get; set; }
		public ArrowAttribute BeginArrowAttribute { get; set; }
		public ArrowAttribute EndArrowAttribute { get; set; }

		public override void Accept(object visitor)
		{
			if (!Visit<ILine>(visitor, this))
				base.Accept(visitor);
		}
		#endregion

		#region Protected methods

		protected override void CloneMembers()
		{
			base.CloneMembers();
			P0 = CloneData(P0);
			P1 = CloneData(P1);
			// The null checks are needed because the setters accept null; a null attribute stays
			// null in the clone, and any other is replaced with its Clone.
			BeginArrowAttribute = BeginArrowAttribute != null ? BeginArrowAttribute.Clone() : null;
			EndArrowAttribute = EndArrowAttribute != null ? EndArrowAttribute.Clone() : null;
		}
		#endregion
	}
}
