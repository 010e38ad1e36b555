using Renmevik.Model.Session;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// Makes the web retrievers of library data that are not presenter items.
	/// </summary>
	public class LibraryDataRetrieverFactory : ILibraryDataRetrieverFactory
	{
		public INavigationGroupListDataRetriever CreateNavigationGroupListDataRetriever()
		{
			return new NavigationGroupListDataRetriever();
		}

		public IChannelKeywordTemplateDataRetriever CreateChannelKeywordTemplateDataRetriever()
		{
			return new ChannelKeywordTemplateDataRetriever();
		}

		public IShareUrlDataRetriever CreateShareUrlDataRetriever()
		{
			return new ShareUrlDataRetriever();
		}
	}
}
