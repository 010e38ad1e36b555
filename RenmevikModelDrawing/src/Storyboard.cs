/*
 * Defines the storyboard section group, which copies its time range and children into another
 * storyboard.
 */
namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// The section group of a storyboard document.
	/// </summary>
	public class Storyboard : SectionGroup, IStoryboard
	{
		#region IStoryboard Members

		/// <summary>
		/// The target is cleared first, then receives a Clone of each child in order, so it ends
		/// with as many children as this storyboard.
		/// </summary>
		public void DeepCopyTo(IStoryboard storyboard)
		{
			storyboard.Clear();
			storyboard.Start = Start;
			storyboard.End = End;
			for (int i = 0; i < ChildCount; i++)
			{
				storyboard.AddChild(Children[i].Clone());
			}
		}

		public override void Accept(object visitor)
		{
			if (!Visit<IStoryboard>(visitor, this))
				base.Accept(visitor);
		}
		#endregion
	}
}
