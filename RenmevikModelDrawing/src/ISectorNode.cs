namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A node standing for a sector of a presentation, whose drawings DrawingDocumentOwner holds.
	/// </summary>
	public interface ISectorNode : INode
	{
		int ReferenceId { get; set; }
		IMultiViewDrawingDocumentOwner DrawingDocumentOwner { get; set; }
	}
}
