/*
 * Names the two search targets: a match or a segment.
 */
namespace Renmevik.ViewModel.Session
{
	public enum SearchTargetEnum
	{
		Match,
		Segment
	}
}
