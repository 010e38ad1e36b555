using System.Collections.Generic;
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Text at Position; the Rendered* and selection members are kept by the drawer and the text
	/// editor.
	/// </summary>
	public interface ITextNode : IShape
	{
		IData<string> Text { get; set; }
		IData<Vector2> Position { get; set; }
		IData<Vector2> TextBoxSize { get; set; }
		IData<double> Opacity { get; set; }
		TextAttribute TextAttribute { get; set; }
		IData<TextAttribute> TextAttributeData { get; set; }

		bool IsEditing { get; set; }
		int SelectionStart { get; set; }
		int SelectionLength { get; set; }
		Rect2 RenderedBoundingBox { get; set; }
		List<Rect2> CharBoundingBoxes { get; set; }
	}
}
