namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Vertical text alignment for TextAttribute
	/// </summary>
	public enum VerticalAlignment
	{
		Top = 0,
		Center = 1,
		Bottom = 2,
		Baseline = 3,
	}
}
