namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Owns one drawing document per view, each known by its view index.
	/// </summary>
	public interface IMultiViewDrawingDocumentOwner
	{
		int[] ViewIndices { get; }
		IDocument GetViewDrawingDocument(int viewIndex);
		void SetViewDrawingDocument(int viewIndex, IDocument document);
		bool HasViewDrawingDocument(int viewIndex);
	}
}
