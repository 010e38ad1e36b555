namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// The section group of a storyboard document; its children are storyboard items.
	/// </summary>
	public interface IStoryboard : ISectionGroup
	{
		/// <summary>
		/// Makes storyboard a copy of this one: its children are replaced by clones of these, in
		/// the same order, and it takes this one's time span.
		/// </summary>
		void DeepCopyTo(IStoryboard storyboard);
	}
}
