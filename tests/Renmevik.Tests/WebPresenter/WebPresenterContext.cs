/*
 * Builds a presenter context for tests from a given session manager. The constructor creates the
 * web item factory, cache manager, location manager and edition-context factory in dependency
 * order. The context reports itself as web, not embedded, uses the invariant culture, and treats
 * the document as the target. Tests can set media, navigation and library-data-retriever managers
 * after construction.
 */
using System.Globalization;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebPresenter;

namespace Renmevik.Tests.WebPresenter
{
    /// <summary>
    /// The presenter context of the server's content as the web presenter builds it (item
    /// factory, cache manager, edition contexts), over a signed-in session: the tests' stand-in
    /// for MobilePresenterData, which waits for types not written yet.
    /// </summary>
    public class WebPresenterContext : IPresenterContext
    {
        public WebPresenterContext(ISessionManager sessionManager)
        {
            SessionManager = sessionManager;
            // The item factory and cache manager receive this context while it is still being
            // built, so properties assigned later in the constructor are not yet set when they get
            // it.
            var factory = new Renmevik.Model.WebPresenter.PresenterItemFactory(new Renmevik.ViewModel.Presenter.PresenterItemViewModelFactory(), this, null);
            GlobalCacheManager = new Renmevik.Model.WebPresenter.GlobalCacheManager(this, factory);
            // The location manager reads the cache manager's PresenterDataGlobalCache, so the
            // cache manager must be created first.
            var locationManager = new Renmevik.Model.WebPresenter.LocationManager(GlobalCacheManager.PresenterDataGlobalCache);
            LocationManager = locationManager;
            // Created last because it needs both the session manager and the location manager
            // built above.
            EditionContextFactory = new EditionContextFactory(sessionManager, locationManager);
        }

        /// <summary>
        /// The cast always succeeds, because the constructor assigns the web GlobalCacheManager
        /// type.
        /// </summary>
        public Renmevik.Model.WebPresenter.GlobalCacheManager WebCacheManager { get { return (Renmevik.Model.WebPresenter.GlobalCacheManager)GlobalCacheManager; } }
        public IGlobalCacheManager GlobalCacheManager { get; }
        public ILocationManager LocationManager { get; }
        public Renmevik.Model.Presenter.IEditionContextFactory EditionContextFactory { get; }
        public ISessionManager SessionManager { get; }
        public IMediaManager MediaManager { get; set; }
        public INavigationManager NavigationManager { get; set; }
        public IFreezeManager FreezeManager { get; } = new FreezeManager();
        public ILibrarySession LibrarySession { get { return null; } }
        public IPresenterItemRetrieverFactory PresenterItemRetrieverFactory { get { return null; } }
        public IDataUpdaterFactory DataUpdaterFactory { get { return null; } }
        public IPlaylistManager PlaylistManager { get { return null; } }
        public IErrorManager ErrorManager { get; } = new ErrorManager();
        public ILibraryDataRetrieverFactory LibraryDataRetrieverFactory { get; set; }
        public IWebUrlBuilder WebUrlBuilder { get { return null; } }
        public SearchContext SearchContext { get; } = new SearchContext();
        public IFilter.FilterSourceFlags DocumentFilterSourceFlag { get { return IFilter.FilterSourceFlags.IsSourceMatch; } }
        public bool DocumentIsTarget { get { return true; } }
        public CultureInfo UICulture { get { return CultureInfo.InvariantCulture; } }
        public CultureInfo Culture { get { return CultureInfo.InvariantCulture; } }
        public bool IsWeb { get { return true; } }
        public bool IsEmbedded { get { return false; } }
        /// <summary>
        /// This does nothing, so DocumentIsTarget stays true whatever value is passed.
        /// </summary>
        public void ResetDocumentIsTarget(bool documentIsTarget) { }
    }
}
