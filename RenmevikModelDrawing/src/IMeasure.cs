using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A line labelled with a length. The reference measure's Length is set by the user; the
	/// others are scaled from it by UpdateNonReferenceMeasuresVisitor.
	/// </summary>
	public interface IMeasure : ILine
	{
		bool IsReference { get; set; }
		double Length { get; set; }
		LengthUnit Unit { get; set; }
		TextAttribute TextAttribute { get; set; }
		Rect2 RenderedTextBoundingBox { get; set; }

		/// <summary>
		/// Anchor 0 is P0, anchor 1 is P1.
		/// </summary>
		Vector2 GetAnchorPos(int index, DataTime time);
	}
}
