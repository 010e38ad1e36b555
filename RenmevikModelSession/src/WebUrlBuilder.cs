using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Renmevik.Library.Web;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// Builds a presenter context's web links on the web site of its session's server: the page
    /// of its channel and collection (the player's page when a player context names a match),
    /// with the application context (its search, its target, the player's state) as bookmark,
    /// which WebLinkParser reads back.
    /// </summary>
    public class WebUrlBuilder : IWebUrlBuilder
    {
        private IPresenterContext m_presenterContext;

        public WebUrlBuilder(IPresenterContext presenterContext)
        {
            m_presenterContext = Guard.ArgumentNull("presenterContext", presenterContext);
        }

        public string BuildContentContextWebUrl(IPlayerContext playerContext)
        {
            LocationContext locationContext = m_presenterContext.LocationManager.LocationContext;
            DCPReference contentReference = (playerContext != null && playerContext.PlayerContentReference != null)
                ? playerContext.PlayerContentReference
                : new DCPReference(locationContext.ChannelId, locationContext.CollectionId);

            string url = CreateWebLinkBuilder().BuildPresenterUrl(contentReference, locationContext.CollectionId != 0);
            return AppendContentContextUrlBookmark(url, playerContext);
        }

        public string AppendContentContextUrlBookmark(string url, IPlayerContext playerContext)
        {
            LocationContext locationContext = m_presenterContext.LocationManager.LocationContext;
            long? collectionId = locationContext.CollectionId != 0 ? locationContext.CollectionId : (long?)null;

            var contentContext = new ContentContext(m_presenterContext.SearchContext.DeepClone() as SearchContext, m_presenterContext.DocumentIsTarget, collectionId);
            var applicationContext = new ApplicationContext(
                locationContext.ChannelId,
                playerContext != null ? ApplicationMode.ViewModeEnum.Player : ApplicationMode.ViewModeEnum.Organizer,
                contentContext,
                playerContext);

            return CreateWebLinkBuilder().AppendApplicationContextBookmark(url, applicationContext);
        }

        private WebLinkBuilder CreateWebLinkBuilder()
        {
            return new WebLinkBuilder(m_presenterContext.SessionManager.Server);
        }
    }
}
