/*
 * Two value sort orders: by name ascending, or by count descending.
 */
namespace Renmevik.ViewModel.Tagger
{
	public enum ValueOrder
	{
		NameAscending,
		CountDescending
	}
}
