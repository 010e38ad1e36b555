/*
 * Defines a measure: a Line that also carries a length, its unit, a text attribute and the box its
 * label text was rendered in. Its two anchors are the line's endpoints, read at a given time.
 */
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A line labelled with its length in Unit.
	/// </summary>
	public class Measure : Line, IMeasure
	{
		#region Constructors

		/// <summary>
		/// With no base call, Line's parameterless constructor runs, so both endpoints start at the
		/// origin.
		/// </summary>
		public Measure()
		{
			RenderedTextBoundingBox = Rect2.Invalid();
		}

		public Measure(Vector2 p0, Vector2 p1)
			: base(p0, p1)
		{
			RenderedTextBoundingBox = Rect2.Invalid();
		}
		#endregion

		#region IMeasure Members

		public bool IsReference { get; set; }
		public double Length { get; set; }
		public LengthUnit Unit { get; set; }
		public TextAttribute TextAttribute { get; set; }
		public Rect2 RenderedTextBoundingBox { get; set; }

		/// <summary>
		/// Index 0 gives P0 and 1 gives P1, each evaluated at time; any other index throws a
		/// DrawingException.
		/// </summary>
		public Vector2 GetAnchorPos(int index, DataTime time)
		{
			switch (index)
			{
				case 0:
					return P0.GetValue(time);
				case 1:
					return P1.GetValue(time);
				default:
					throw new DrawingException("Measure.GetAnchorPos: no anchor " + index);
			}
		}

		public override void Accept(object visitor)
		{
			if (!Visit<IMeasure>(visitor, this))
				base.Accept(visitor);
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Line's CloneMembers already handles the endpoints and arrows, so only TextAttribute is
		/// handled here.
		/// </summary>
		protected override void CloneMembers()
		{
			base.CloneMembers();
			TextAttribute = TextAttribute != null ? TextAttribute.Clone() : null;
		}
		#endregion
	}
}
