namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// The video orientation a data source's drawing document is made for.
	/// </summary>
	public enum DrawingDocumentOrientation
	{
		Native,
	}
}
