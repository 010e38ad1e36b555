using System.Collections.Generic;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Organizer
{
	/// <summary>
	/// Raised with one page of navigation groups.
	/// </summary>
	public delegate void NavigationGroupListRetrievedHandler(IEnumerable<NavigationGroup> navigationGroupList, QueryToken queryToken);
}
