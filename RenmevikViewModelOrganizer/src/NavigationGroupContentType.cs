/*
 * The kind of content a navigation group holds. Document, value 0, is the default.
 */
namespace Renmevik.ViewModel.Organizer
{
	public enum NavigationGroupContentType
	{
		Document,
		Segment,
		Mixed,
		Unknown
	}
}
