using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	///	DrawingTool used to draw smart arrows: an arrow that shows from the media time it is drawn
	///	at on (its Start), where other shapes show all along. The selection's
	///	ResetDrawingObjectTimeOnSelectedShapes brings its start to the video position again.
	/// </summary>
	public class SmartArrowDrawingTool : ArrowDrawingTool
	{
		//---------------------------------------------------------------------
		public SmartArrowDrawingTool()
			:base(DrawingToolIdsEnum.SmartArrow)
		{
		}

		//---------------------------------------------------------------------
		protected override void OnShapeCreated(Renmevik.Model.Drawing.Line shape)
		{
			base.OnShapeCreated(shape);
			shape.Start = GetTime().Time;
		}
	}
}
