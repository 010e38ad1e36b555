namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// The mode a data source's drawing document is made for.
	/// </summary>
	public enum DrawingDocumentMode
	{
		Regular,
	}
}
