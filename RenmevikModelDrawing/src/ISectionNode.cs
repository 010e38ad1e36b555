namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A section of a video composition, shown through its frame.
	/// </summary>
	public interface ISectionNode : IFrame
	{
	}
}
