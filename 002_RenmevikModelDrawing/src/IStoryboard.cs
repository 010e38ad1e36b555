namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// The section group of a storyboard document; its children are storyboard items.
	/// </summary>
	public interface IStoryboard : ISectionGroup
	{
	}
}
