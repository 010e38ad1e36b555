namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// An item of a storyboard: a section shown through its frame.
	/// </summary>
	public class StoryboardItem : Frame, IStoryboardItem
	{
		public override void Accept(object visitor)
		{
			if (!Visit<IStoryboardItem>(visitor, this) && !Visit<ISectionNode>(visitor, this))
				base.Accept(visitor);
		}
	}
}
