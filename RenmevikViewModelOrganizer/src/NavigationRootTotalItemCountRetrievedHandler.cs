using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Organizer
{
	/// <summary>
	/// Raised with the number of items under a navigation path.
	/// </summary>
	public delegate void NavigationRootTotalItemCountRetrievedHandler(long totalItemCount, QueryToken queryToken);
}
