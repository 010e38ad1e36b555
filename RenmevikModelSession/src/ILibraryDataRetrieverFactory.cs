using Renmevik.ViewModel.Organizer;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// Makes the retrievers of library data that are not presenter items, such as the navigation
    /// groups of a navigation level or a channel's keyword templates. Each presenter context has its own (local or web).
    /// </summary>
    public interface ILibraryDataRetrieverFactory
    {
        INavigationGroupListDataRetriever CreateNavigationGroupListDataRetriever();
        IChannelKeywordTemplateDataRetriever CreateChannelKeywordTemplateDataRetriever();
        IShareUrlDataRetriever CreateShareUrlDataRetriever();
    }
}
