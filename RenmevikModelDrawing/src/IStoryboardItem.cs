/*
 * Marks a section node as a storyboard item; it adds no members.
 */
namespace Renmevik.Model.Drawing
{
	public interface IStoryboardItem : ISectionNode
	{
	}
}
