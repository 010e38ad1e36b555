/*
 * Extends the line tool so that each line it creates gets a copy of the tool's ArrowAttribute as
 * its end arrow. Both constructors start that attribute as a plain arrow, and the protected one
 * lets a subclass pass its own tool id.
 */
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	///	DrawingTool used to draw arrows: a line with an arrow head at its end point.
	/// </summary>
	public class ArrowDrawingTool : LineDrawingTool, IArrowDrawingTool
	{
		//---------------------------------------------------------------------
		public ArrowDrawingTool()
			:base(DrawingToolIdsEnum.Arrow)
		{
			ArrowAttribute = new ArrowAttribute { ArrowType = ArrowTypeEnum.Arrow };
		}

		//---------------------------------------------------------------------
		protected ArrowDrawingTool(DrawingToolIdsEnum id)
			:base(id)
		{
			ArrowAttribute = new ArrowAttribute { ArrowType = ArrowTypeEnum.Arrow };
		}

		//---------------------------------------------------------------------
		public ArrowAttribute ArrowAttribute
		{ get; set; }

		//---------------------------------------------------------------------
		protected override void OnShapeCreated(Renmevik.Model.Drawing.Line shape)
		{
			// Each shape gets the result of Clone() rather than the tool's own attribute object.
			// Setting ArrowAttribute to null leaves the shape's EndArrowAttribute as the base tool
			// made it.
			if (ArrowAttribute != null)
				shape.EndArrowAttribute = ArrowAttribute.Clone();
		}
	}
}
