/*
 * Builds the presenter and session context for the web mode. The constructor creates the managers,
 * caches and factories in an order where each one exists before it is passed to the next, then
 * picks the UI culture last. Most properties return these objects. Others return fixed values or
 * null, and some throw NotSupportedException. DocumentIsTarget is worked out from the navigation
 * state when navigation is active and from a stored flag otherwise, and it decides which filter
 * source flags are reported.
 */
using Renmevik.Model.PresenterCommon;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;
using Renmevik.Model.Presenter;
using Renmevik.Model.WebPresenter;
using Renmevik.Library.Base;
using Renmevik.Common;
using Renmevik.Model.SessionCommon;
using IMediaPropertiesRetriever = Renmevik.Component.Media.IMediaPropertiesRetriever;
using IPresenterDataGlobalCache = Renmevik.Model.PresenterCommon.ICommonPresenterDataGlobalCache;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System;
using System.Linq;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// Implements both the presenter and the session context interfaces; the Session* properties
	/// return the same objects as their presenter counterparts, so both views share one set of
	/// managers.
	/// </summary>
	public class MobilePresenterData : BindableObject, IPresenterContext, INotifyPropertyChanged, ISessionContext
	{		

		/// <summary>
		/// Set only by InitUICulture, from the constructor's uiCulture argument or the "en"
		/// fallback.
		/// </summary>
		private CultureInfo m_uiCulture;
		/// <summary>
		/// Read from CultureInfo.CurrentCulture after the default thread culture is set, rather
		/// than assigned from m_uiCulture directly.
		/// </summary>
		private CultureInfo m_culture;
		
		private SessionManager m_sessionManager;
        private AccountManager m_accountManager;
        private UserSubscriptions m_userSubscriptions;
		private Presenter.IEditionContextFactory m_editionContextFactory;
		private IErrorManager m_errorManager;
		private Presenter.ILocationManager m_locationManager;
		private INavigationManager m_navigationManager;
		private IWebUrlBuilder m_webUrlBuilder;
		private IFreezeManager m_freezeManager;

		/// <summary>
		/// Starts as true and is only consulted when no navigation is active; see DocumentIsTarget.
		/// </summary>
		private bool m_documentIsTarget;
        private SearchContext m_searchContext;
        private IKeywordManagerHolder m_keywordManagerHolder;
        private ICommonGlobalCacheManager m_globalCacheManager;
        private IServiceHost m_serviceHost;

        private ILibraryDataRetrieverFactory m_librarydataRetrieverFactory;
        private IPresenterItemRetrieverFactory m_presenterItemRetrieverFactory;
        private IDataUpdaterFactory m_dataUpdaterFactory;

        private IPIHelperInternal m_piHelperInternal;

        protected MediaManager m_mediaManager;

		/// <summary>
		/// Passes null for both the configuration and the factory, so the main constructor builds
		/// the default ones.
		/// </summary>
		public MobilePresenterData(IPresenterItemExtensionFactory presenterItemExtensionFactory, string uiCulture, string[] supportedUICultures)
			: this(presenterItemExtensionFactory, uiCulture, supportedUICultures, null, null)
		{
		}

		/// <summary>
		/// Passes null for the factory, so the main constructor builds one from the given
		/// configuration.
		/// </summary>
		public MobilePresenterData(
			IPresenterItemExtensionFactory presenterItemExtensionFactory, 
			string uiCulture,
			string[] supportedUICultures,
			PresenterItemFactoryConfiguration presenterItemFactoryConfiguration)
			:this(presenterItemExtensionFactory, uiCulture, supportedUICultures, presenterItemFactoryConfiguration, null)
		{
		}

		public MobilePresenterData(IPresenterItemExtensionFactory presenterItemExtensionFactory, 
			string uiCulture,
			string[] supportedUICultures,
			PresenterItemFactoryConfiguration presenterItemFactoryConfiguration,
			ICommonPresenterItemFactory presenterItemFactory)
		{

            m_piHelperInternal = new RemotePIHelper();

            m_documentIsTarget = true;
            m_errorManager = new ErrorManager();
            m_freezeManager = new FreezeManager();
            // The session manager takes the freeze manager, and the account manager and
            // subscriptions take the session manager, so these four must be created in this order.
            m_sessionManager = new SessionManager(m_freezeManager);
            m_accountManager = new AccountManager(m_sessionManager, m_freezeManager);
            m_userSubscriptions = new UserSubscriptions(m_sessionManager);

            m_serviceHost = new ServiceHost(m_errorManager);

            if (presenterItemFactoryConfiguration == null)
            {
                // The default configuration enables All for match, scene and segment items.
                presenterItemFactoryConfiguration = new PresenterItemFactoryConfiguration
                {
                    MatchConfiguration = PIMatch.Configuration.All,
                    SceneConfiguration = PIScene.Configuration.All,
                    SegmentConfiguration = PISegment.Configuration.All
                };
            }

            if (presenterItemFactory == null)
            {
                // The factory receives this context while the constructor is still running, before
                // the cache, navigation and retriever fields below are assigned.
                presenterItemFactory = new PresenterItemFactory(presenterItemExtensionFactory, this, presenterItemFactoryConfiguration);
            }
			
            // Must come before the location manager and the retriever and updater factories, which
            // all read caches from this manager.
            m_globalCacheManager = new GlobalCacheManager(this, presenterItemFactory);


            m_sessionManager.Server = DefaultServer.ProductionUrl;

			// QueryRetryStrategy.Instance is shared, so this assignment points it at this object's
			// session manager, and each new instance replaces the previous one.
			QueryRetryStrategy.Instance.SessionManager = m_sessionManager;                
            // The search context is built here because the navigation manager below needs its
            // NavigationContext.
            m_searchContext = new SearchContext(new SortingContextFactory().DefaultMatchSorting);

			NavigationSettings navigationSettings = new NavigationSettings(this, null);
			m_navigationManager = new NavigationManager(m_searchContext.NavigationContext, navigationSettings);
            // The cast to IGlobalCacheManager is needed to reach PresenterDataGlobalCache, which
            // the common interface used on the next lines does not expose under that name.
            m_locationManager = new LocationManager(((IGlobalCacheManager)m_globalCacheManager).PresenterDataGlobalCache);

            m_librarydataRetrieverFactory = new LibraryDataRetrieverFactory();
            m_presenterItemRetrieverFactory = new PresenterItemRetrieverFactory(m_globalCacheManager.CommonPresenterDataGlobalCache);
            m_dataUpdaterFactory = new DataUpdaterFactory(m_globalCacheManager.CommonPresenterDataGlobalCache);
            m_keywordManagerHolder = new KeywordManagerHolder(this);
            m_editionContextFactory = new EditionContextFactory(m_sessionManager, m_locationManager);		
            m_webUrlBuilder = new WebUrlBuilder(this);
            // All four media paths point to the same Renmevik/Remote folder under the user's
            // videos, so documents, media, cached media and templates share one directory.
            m_mediaManager = new MediaManager()
            {
                DocumentDirBasePath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.MyVideos), "Renmevik", "Remote"),
                MediaRootDirBasePath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.MyVideos), "Renmevik", "Remote"),
                CachedMediaDirBasePath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.MyVideos), "Renmevik", "Remote"),
                DataCaptureTemplateDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos), "Renmevik", "Remote")
            };

            // Called after every media path is set, so the factory gets a fully configured media
            // manager.
            DocumentElementFactory.Initialize(m_mediaManager);

			// The culture argument is null, so a uiCulture with an unsupported prefix falls
			// straight back to "en".
			InitUICulture(uiCulture, null, supportedUICultures);

		}

		public CultureInfo UICulture
		{
			get
			{
				return m_uiCulture;
			}
		}

		public CultureInfo Culture
		{
			get
			{
				return m_culture;
			}
		}

        // Permet de savoir dans quel mode est le presenter (utile pour les codepaths web)

		public bool IsWeb
		{
			get
			{
				return true;
			}
		}

		public bool IsEmbedded
		{
			get
			{
				return false;
			}
		}

		public bool IsOutOfBrowser
		{
			get
			{
				return false;
			}
		}

        public IPIHelperInternal PIHelperInternal
        {
            get { return m_piHelperInternal; }
        }

        
		public IMediaManager MediaManager
		{
			get
			{
				return m_mediaManager;
			}
		}

		public ILibrarySession LibrarySession
		{
			get
			{
				return null;
			}
		}

		public Presenter.ILocationManager SessionLocationManager
		{
			get
			{
				return LocationManager;
			}
		}

		public Presenter.ILocationManager LocationManager
		{
			get
			{
				return m_locationManager;
			}
		}

		public SearchContext SearchContext
		{
			get 
			{
                return m_searchContext;
			}
		}

		/// <summary>
		/// With active navigation the stored flag is ignored. For example, when the current
		/// navigation result type is Media the getter returns false even if m_documentIsTarget is
		/// true. Any other result type gives true.
		/// </summary>
		public bool DocumentIsTarget
		{
			get
			{
				if (SearchContext != null && NavigationManager != null && SearchContext.NavigationContext != null && SearchContext.NavigationContext.HasNavigation == true)
				{                	
                	return NavigationManager.GetCurrentNavigationSearchResultType() != NavigationTreeDefinitionItem.SearchResultTypeEnum.Media;
				}
				return m_documentIsTarget;
			}

			// Raises PropertyChanged only when the stored flag changes. While navigation is active
			// the getter may not reflect the stored value, so the notification tracks the stored
			// flag.
			private set
			{
				if (m_documentIsTarget != value)
				{
					m_documentIsTarget = value;
					RaisePropertyChanged("DocumentIsTarget");
				}
			}

		}

		/// <summary>
		/// The only public way to change the stored flag, since the setter is private.
		/// </summary>
		public void ResetDocumentIsTarget(bool documentIsTarget)
		{
			DocumentIsTarget = documentIsTarget;
		}

		/// <summary>
		/// Returns match|segment sources when documents are the target, and video only otherwise.
		/// Because it reads DocumentIsTarget, it follows the navigation state too.
		/// </summary>
		public IFilter.FilterSourceFlags DocumentFilterSourceFlag
		{
			get
			{
				if (DocumentIsTarget)
				{
					return (IFilter.FilterSourceFlags.IsSourceMatch | IFilter.FilterSourceFlags.IsSourceSegment);
				}
				else
				{
					return (IFilter.FilterSourceFlags.IsSourceVideo);
				}
			}
		}

		public Session.IEditionContextFactory SessionEditionContextFactory
		{
			get
			{
				return EditionContextFactory;
			}
		}

        public Presenter.IEditionContextFactory EditionContextFactory
		{
			get
			{
				return m_editionContextFactory;
			}
		}

		public ISessionManager SessionManager
		{
			get
			{
				return m_sessionManager;
			}
		}

        public IAccountManager AccountManager
		{
			get
			{
				return m_accountManager;
			}
		}

        public IUserSubscriptions UserSubscriptions
		{
			get
			{
				return m_userSubscriptions;
			}
		}

        public IGlobalCacheManager GlobalCacheManager
        {
            get
            {
                // The stored field is typed as ICommonGlobalCacheManager, so the property casts it
                // to the richer interface.
                return (IGlobalCacheManager)m_globalCacheManager;
            }
        }

        /// <summary>
        /// No playlist manager in this context (null, as a local context without one gives it:
        /// the remote organizer's playlist list then holds none). InitManager, FilterManager and
        /// MediaPropertiesRetriever throw NotSupportedException in this context, so callers must
        /// not touch them here.
        /// </summary>
        public IPlaylistManager PlaylistManager
		{
			get
			{
				return null;
			}
		}

		public IErrorManager ErrorManager
		{
			get
			{
				return m_errorManager;
			}
		}

		public INavigationManager NavigationManager
		{
			get
			{
				return m_navigationManager;
			}
		}

		public IInitManager InitManager
		{
			get
			{
				// Not available in this context; reading it always throws.
				throw new System.NotSupportedException();
			}
		}

		public IFilterManager FilterManager
		{
			get
			{
				// Not available in this context; reading it always throws.
				throw new System.NotSupportedException();
			}
		}

		public IKeywordManagerHolder KeywordManagerHolder
		{
			get
			{
				return m_keywordManagerHolder;
			}
		}

        public ILibraryDataRetrieverFactory LibraryDataRetrieverFactory
        { 
            get
            {
                return m_librarydataRetrieverFactory;
            }
        }

		public IPresenterItemRetrieverFactory PresenterItemRetrieverFactory
        { 
            get
            {
                return m_presenterItemRetrieverFactory;
            }
        }

        public IDataUpdaterFactory DataUpdaterFactory
        { 
            get
            {
                return m_dataUpdaterFactory;
            }
        }


		public IServiceHost ServiceHost
		{
			get
			{
				return m_serviceHost;
			}
		}

		public IMediaPropertiesRetriever MediaPropertiesRetriever
		{
			get
			{
                // Both the getter and the setter throw, so neither reading nor assigning this
                // property is possible here.
                throw new System.NotSupportedException("MediaPropertiesRetriever moved to MediaComponent");
			}

			set
			{
				throw new System.NotSupportedException("MediaPropertiesRetriever moved to MediaComponent");
			}
		}

		public IWebUrlBuilder WebUrlBuilder
		{
			get
			{
				return m_webUrlBuilder;
			}

		}

		public IFreezeManager FreezeManager
		{
			get
			{
				return m_freezeManager;
			}
		}

		// helper
		protected void ReportException(Exception ex, string s)
		{
			// Passes the exception and a context text to the static ErrorHelper; InitUICulture
			// uses it before falling back to "en".
			ErrorHelper.ReportException(ex, s);
		}

        
        /// <summary>
        /// A PoolId of 0 is rejected. Otherwise the reference is reduced to pool plus collection,
        /// or to pool alone when CollectionId is 0, and a presenter item is found or created for it
        /// in the global cache. For example, PoolId 5 with CollectionId 0 gives DCPReference(5).
        /// </summary>
        private void InitLocalPresenterItemCollectionOrChannel(DCPReference contentReference)
        {
            if (contentReference.PoolId == 0)
            {
                throw new PresenterModelException("CreatePresenterItemChannel: contentReference.PoolId == 0");
            }
            DCPReference globalRef;
            if (contentReference.CollectionId != 0)
            {
                globalRef = new DCPReference(contentReference.PoolId, contentReference.CollectionId);
            }
            else
            {
                globalRef = new DCPReference(contentReference.PoolId);
            }
            ((IPresenterDataGlobalCache)m_globalCacheManager.CommonPresenterDataGlobalCache).FindOrCreatePresenterItem(globalRef);
        } 

      /// <summary>
      /// Chooses a UI culture in two stages. First the two-letter prefix must be one of en, fr, de,
      /// es, it, ko, ja or zh, with culture used as a second candidate. Then the result must appear
      /// exactly in supportedUICultures. For example, "fr-FR" passes the prefix check, but if the
      /// list holds only "fr" it becomes "en". "pt-BR" with no culture also gives "en".
      /// </summary>
      private void InitUICulture(string uiCulture, string culture, string[] supportedUICultures)
        {
            try
            {
                //  Initialize localization
                string cultureToSet = uiCulture;
                if (string.IsNullOrEmpty(uiCulture))
                {
                    cultureToSet = "en";
                }
                else
                {
                    // Check if uiCulture is supported
                    if (!(cultureToSet.StartsWith("en") || cultureToSet.StartsWith("fr") || cultureToSet.StartsWith("de")
                        || cultureToSet.StartsWith("es") || cultureToSet.StartsWith("it") || cultureToSet.StartsWith("ko")
                        || cultureToSet.StartsWith("ja") || cultureToSet.StartsWith("zh")))
                    {
                        if (string.IsNullOrEmpty(culture))
                        {
                            cultureToSet = "en";
                        }
                        else
                        {
                            cultureToSet = culture;
                            if (!(cultureToSet.StartsWith("en") || cultureToSet.StartsWith("fr") || cultureToSet.StartsWith("de")
                                || cultureToSet.StartsWith("es") || cultureToSet.StartsWith("it") || cultureToSet.StartsWith("ko")
                                || cultureToSet.StartsWith("ja") || cultureToSet.StartsWith("zh")))
                            {
                                cultureToSet = "en";
                            }
                        }
                    }
                }

                // if cultureToSet isn't in supportedUICultures
                if (!supportedUICultures.Contains(cultureToSet))
                {
                    cultureToSet = "en";
                }

                // The CultureInfo constructor throws for a name it does not recognise, which also
                // leads to the "en" fallback in the catch block.
                m_uiCulture = new CultureInfo(cultureToSet);
                CultureInfo.DefaultThreadCurrentCulture = m_uiCulture;
                m_culture = CultureInfo.CurrentCulture;
            }
            catch (Exception e)
            {
                // Any failure above is reported and then replaced by the same "en" setup, so
                // m_uiCulture and m_culture are always assigned when this method returns.
                this.ReportException(e, "Startup culture");

                m_uiCulture = new CultureInfo("en");
                CultureInfo.DefaultThreadCurrentCulture = m_uiCulture;
                m_culture = CultureInfo.CurrentCulture;
            }
        }
    }
}
