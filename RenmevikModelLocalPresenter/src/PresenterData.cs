using System.Globalization;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// The presenter context of the local library: the matches recorded on this device, kept by
    /// TxManager.
    /// </summary>
    public class PresenterData : BindableObject, IPresenterContext
    {
        #region Fields
        private bool m_documentIsTarget;
        #endregion

        public PresenterData(string uiCulture, string[] supportedUICultures)
        {
            UICulture = new CultureInfo(uiCulture);
            Culture = CultureInfo.CurrentCulture;
            SearchContext = new SearchContext();
            FreezeManager = new FreezeManager();
            MediaManager = new MediaManager();
            GlobalCacheManager = new GlobalCacheManager(this);
            LocationManager = new LocationManager(GlobalCacheManager);
            PresenterItemRetrieverFactory = new PresenterItemRetrieverFactory(GlobalCacheManager);
        }

        /// <summary>
        /// The local context over the given local library session. Its session manager is a local
        /// one, which the application keeps signed in as its remote session is.
        /// </summary>
        public PresenterData(string uiCulture, string[] supportedUICultures, ILibrarySession librarySession)
            : this(uiCulture, supportedUICultures)
        {
            LibrarySession = librarySession;
            SessionManager = new Renmevik.Model.LocalSession.SessionManager();
        }

        #region IPresenterContext Members
        public IGlobalCacheManager GlobalCacheManager { get; private set; }

        public ILocationManager LocationManager { get; private set; }

        /// <summary>
        /// Changes to local content are made on this device: none unless the application sets
        /// one.
        /// </summary>
        public Presenter.IEditionContextFactory EditionContextFactory { get; set; }

        public ISessionManager SessionManager { get; set; }

        /// <summary>
        /// Where the local media are: the folders of the matches' media and the cached media.
        /// </summary>
        public IMediaManager MediaManager { get; private set; }

        public INavigationManager NavigationManager { get; set; }

        public IFreezeManager FreezeManager { get; private set; }

        public ILibrarySession LibrarySession { get; set; }

        public IPresenterItemRetrieverFactory PresenterItemRetrieverFactory { get; set; }

        public IDataUpdaterFactory DataUpdaterFactory { get; set; }

        /// <summary>
        /// The local library's navigation groups: none unless the application sets one.
        /// </summary>
        public ILibraryDataRetrieverFactory LibraryDataRetrieverFactory { get; set; }

        /// <summary>
        /// Local content has no web site link: none unless the application sets one.
        /// </summary>
        public IWebUrlBuilder WebUrlBuilder { get; set; }

        /// <summary>
        /// Playlists are the web's: none for the local library unless the application sets one.
        /// </summary>
        public IPlaylistManager PlaylistManager { get; set; }

        public IErrorManager ErrorManager { get; set; } = new ErrorManager();

        public SearchContext SearchContext { get; private set; }

        public IFilter.FilterSourceFlags DocumentFilterSourceFlag
        {
            get { return m_documentIsTarget ? IFilter.FilterSourceFlags.IsSourceMatch : IFilter.FilterSourceFlags.IsSourceSegment; }
        }

        public bool DocumentIsTarget
        {
            get { return m_documentIsTarget; }
        }

        public CultureInfo UICulture { get; private set; }

        public CultureInfo Culture { get; private set; }

        public bool IsWeb
        {
            get { return false; }
        }

        public bool IsEmbedded
        {
            get { return false; }
        }

        public void ResetDocumentIsTarget(bool documentIsTarget)
        {
            if (m_documentIsTarget != documentIsTarget)
            {
                m_documentIsTarget = documentIsTarget;
                RaisePropertyChanged("DocumentIsTarget");
                RaisePropertyChanged("DocumentFilterSourceFlag");
            }
        }
        #endregion
    }
}
