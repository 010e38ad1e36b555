using Renmevik.Model.Drawing;
using Renmevik.Model.LibraryExtension;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// What a segment keeps of one view while it shows it: the library drawing's document wrapper,
	/// or the drawing document made of the view's flat drawing image with its image node.
	/// </summary>
	internal class PISegmentView
	{
		internal DrawingDocumentWrapper m_drawingDocumentWrapper;
		internal IDocument m_drawingDocumentForDrawingImage;
		internal IImageNode m_drawingImageNode;
	}
}
