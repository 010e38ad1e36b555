using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Organizer
{
	/// <summary>
	/// Raised with the total number of navigation groups of a level.
	/// </summary>
	public delegate void NavigationGroupTotalCountRetrievedHandler(long navigationGroupTotalCount, QueryToken queryToken);
}
