using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// One colour of the drawing palette: its id (what the settings persist) and its value.
	/// </summary>
	public class DrawingColor : IDrawingColor
	{
		public DrawingColor(DrawingColorIdsEnum id, Color color)
		{
			Id = id;
			Color = color;
		}

		public Color Color { get; private set; }

		public DrawingColorIdsEnum Id { get; private set; }
	}
}
