/*
 * Builds and wires the application's two presenter contexts, a local library and a remote one, and
 * exposes them together with the view models that work on them. The constructor runs its steps in
 * a fixed order: local context, remote context, the shared synchronization scheduler (which needs
 * both contexts and the subscription), the channel manager, then the configuration that decides
 * the logout strategy. After construction, property-change handlers keep the local session's login
 * state, token and user info in step with the remote session. They also keep the remote logout
 * strategy in step with AllowAnonymousLogin. Document deletion and offline availability are routed
 * through the synchronization scheduler singleton.
 */
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.LocalSession;
using Renmevik.Model.Presenter;
using Renmevik.Model.RemotePresenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebPresenter;
using Renmevik.Model.WebSession;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Publisher;
using Renmevik.ViewModel.Session;
using Renmevik.ViewModel.Tagger;
using Renmevik.Library.Synchronization;
using Configuration = Renmevik.Model.WebPresenter.PIMatch.Configuration;
using PIScene = Renmevik.Model.RemotePresenter.PIScene;
using PISegment = Renmevik.Model.RemotePresenter.PISegment;
using PresenterItemFactory = Renmevik.Model.RemotePresenter.PresenterItemFactory;

namespace Renmevik.Application.EasyCaptureBase
{
    public class ApplicationViewModel : DisposableViewModelBase, IApplicationViewModel, IChannelManagerViewModelProvider
    {
        #region Data members

        /// <summary>
        /// Created last in the constructor, so it is still null while InitRemoteContext runs.
        /// </summary>
        IApplicationConfiguration m_applicationConfiguration;

        PresenterData m_localPresenterData;
        Renmevik.Model.WebPresenter.MobilePresenterData m_remotePresenterData;
        /// <summary>
        /// Built in InitRemoteContext on the remote session manager; the synchronization scheduler
        /// and the application configuration are both given it.
        /// </summary>
        myRenmevikSubscription  m_myRenmevikSubscription;
        IComponentLogger m_logger;

        IOrganizerViewModelBase m_localOrganizerViewModel;
        IRemoteOrganizerViewModel m_remoteOrganizerViewModel;

        LoginViewModel m_loginViewModel;

        ActivationViewModel m_activationViewModel;

        UserSubscriptionsViewModel m_userSubscriptionsViewModel;

        #endregion

        #region Constructors

        public ApplicationViewModel(string uiCulture, IComponentLogger logger)
        {
            m_logger = logger;

            // One extension factory instance is shared by the local and the remote item factories.
            var presenterItemExtensionFactory = new PresenterItemViewModelFactory();
            // Both contexts receive the same list of seven culture codes alongside the requested
            // culture.
            var supportedUICultures = new[] {"en", "fr", "de", "es", "ja", "ko", "zh"};

            InitLocalContext(presenterItemExtensionFactory, uiCulture, supportedUICultures);
            
            InitRemoteContext(presenterItemExtensionFactory, uiCulture, supportedUICultures);

            // Must follow both Init calls above, because Initialize reads the local context, the
            // remote context and the subscription they create.
            InitSynchronizationScheduler();

            // The collections made from the dialogs go to the local library and the scheduler.
            ChannelManagerViewModel = new ChannelManagerViewModel(PresenterContext, SynchronizationScheduler);

            // Runs last because ApplicationConfiguration is built on m_myRenmevikSubscription,
            // which only exists once InitRemoteContext has run.
            InitApplicationConfiguration();
        }



        #endregion

        #region Synchronization

        /// <summary>
        /// Returns quietly when the guard refuses; otherwise the shared scheduler's synchronization
        /// manager records the match as available offline or not, according to the flag.
        /// </summary>
        public void MakeMediaAvailableOffline(IPresenterItemMatch match, bool available)
        {
            if (!CanMakeMediaAvailableOffline(match, available))
                return;

            Renmevik.Library.Synchronization.SynchronizationScheduler.Instance.SynchronizationManager.SetAvailableOffLine(match, available);
        }

        /// <summary>
        /// Only a null match is refused; the available flag does not change the answer.
        /// </summary>
        public bool CanMakeMediaAvailableOffline(IPresenterItemMatch match, bool available)
        {
            if (match == null)
                return false;

            return true;
        }

        public virtual void DeleteDocument(IPresenterItemMatch presenterItemMatch)
        {
            if (presenterItemMatch == null)
                return;

            // A match that does not implement the synchronization interface gives null here, so it
            // skips the scheduler call and is only deleted.
            var pims = presenterItemMatch as IPresenterItemSynchronization;

            if (presenterItemMatch != null)
            {
                // The scheduler is told only for a match that is in the sync collection and has
                // already been synchronized; a match that was never synchronized goes straight to
                // DeleteMatch.
                if (pims != null && pims.IsInSyncCollection && pims.HasBeenSynchronized)
                {
                    Renmevik.Library.Synchronization.SynchronizationScheduler.Instance.DocumentDeleted(presenterItemMatch);
                }
                // Runs whether or not the scheduler was notified.
                presenterItemMatch.DeleteMatch();
            }
        }

        public virtual bool CanDeleteDocument(IPresenterItemMatch presenterItemMatch)
        {
            return presenterItemMatch != null;
        }

        #endregion //Synchronization

        #region IPresenterApplicationModel Members

        public ILoginViewModel LoginViewModel
        {
            get
            {
                return m_loginViewModel;
            }
        }

        public IUserSubscriptionsViewModel UserSubscriptionViewModel
        {
            get { return m_userSubscriptionsViewModel; }
        }
        
        public IOrganizerViewModelBase LocalOrganizerViewModel
        {
            get { return m_localOrganizerViewModel; }
        }

        /// <summary>
        /// The constructor sets none of the publicly settable view models and settings in this
        /// region; they stay null until assigned from outside.
        /// </summary>
        public IDocumentImporterViewModel DocumentImporterViewModel
        {
	        get;
        	set;
        }

        public Renmevik.ViewModel.Tagger.ITaggerViewModel TaggerViewModel { get; set; }

        public Renmevik.ViewModel.Tagger.TaggerViewModelConfiguration TaggerViewModelConfiguration { get; set; }

        /// <summary>
        /// Assigned once, in the constructor; the setter is private.
        /// </summary>
        public IChannelManagerViewModel ChannelManagerViewModel
        {
            get;
            private set;
        }

        public IPublisherWizardViewModel PublisherWizardViewModel
        {
            get;
        	set;
        }

        public IPresenterItemMatch[] PIMatchesToPublish
        {
            get;
            set;
        }

        public MultiVideoImporterViewModelBase MultiVideoImporterViewModel
        {
            get;
            set;
        }

        public Renmevik.ViewModel.Tagger.SectorImporterViewModel SectorImporterViewModel
        {
            get;
            set;
        }

        public IScreenRecorderViewModel ScreenRecorderViewModel
        {
            get;
            set;
        }

        public ILiveReplayViewModel LiveReplayViewModel
        {
            get;
            set;
        }

        public IPlaylistPresenterItemListerViewModel PlaylistListViewModel
        {
            get;
            set;
        }

        public LiveReplaySettings LiveReplaySettings
        {
            get;
            set;
        }

        public IIPCameraInspectorViewModel IPCameraInspectorViewModel
        {
            get;
            set;
        }

        #endregion

        #region IApplicationViewModel

        public IApplicationConfiguration ApplicationConfiguration
        {
            get { return m_applicationConfiguration; }
        }

        public IRemoteOrganizerViewModel RemoteOrganizerViewModel
        {
            get { return m_remoteOrganizerViewModel; }
        }

        public IPresenterContext PresenterContext
        {
            get { return m_localPresenterData; }
        }

        public IPresenterContext RemotePresenterContext
        {
            get { return m_remotePresenterData; }
        }

        public ImyRenmevikSubscription myRenmevikSubscription
        {
            get { return m_myRenmevikSubscription; }
        }

        /// <summary>
        /// Returns the process-wide singleton, so every ApplicationViewModel shares one scheduler.
        /// </summary>
        public ISynchronizationScheduler SynchronizationScheduler
        {
            get
            {
                return Renmevik.Library.Synchronization.SynchronizationScheduler.Instance;
            }
        }



        public IActivationViewModel ActivationViewModel
        {
            get { return m_activationViewModel; }
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Builds the remote presenter data and everything that hangs off it: the data-updater and
        /// publishing schedulers, the subscription, the login, activation and user-subscription
        /// view models, and the remote organizer.
        /// </summary>
        protected void InitRemoteContext(IPresenterItemExtensionFactory presenterItemExtensionFactory, string uiCulture, string[] supportedUICultures)
        {
            // The match, scene and segment configurations are set from fixed numeric values cast
            // to their enum types.
            var presenterItemFactoryConfiguration = new PresenterItemFactoryConfiguration()
            {
                MatchConfiguration = (Configuration)0xFFFC,
                SceneConfiguration = (PIScene.Configuration)0xFFFE,
                SegmentConfiguration = (PISegment.Configuration)0xFFFE
            };

            var presenterItemFactory = new PresenterItemFactory(presenterItemExtensionFactory, presenterItemFactoryConfiguration);

            m_remotePresenterData = new Renmevik.Model.RemotePresenter.MobilePresenterData(uiCulture, supportedUICultures, presenterItemFactory);

            // The factory and the data refer to each other: the data is built with the factory,
            // then the factory is pointed back at that data.
            presenterItemFactory.PresenterContext = m_remotePresenterData;

            DataUpdaterScheduler.Instance.Initialize(m_remotePresenterData, Renmevik.Common.ApplicationLifeCycle.Instance, m_logger);

            // The local session follows the remote session's sign-in.
            m_remotePresenterData.SessionManager.PropertyChanged += RemoteSessionManager_PropertyChanged;

            //Set logout strategy
            var bAnonymousLogin = m_applicationConfiguration != null && m_applicationConfiguration.AllowAnonymousLogin;
            // During construction m_applicationConfiguration is still null, so this yields Quit;
            // InitApplicationConfiguration later sets the strategy again from the real
            // configuration.
            m_remotePresenterData.SessionManager.LogoutStrategy = bAnonymousLogin ? LogoutStrategy.Stay : LogoutStrategy.Quit;

            // Needs m_localPresenterData, which is why the constructor calls InitLocalContext
            // before this method.
            Renmevik.Library.Publishing.DocumentPublisherScheduler.Instance.Initialize(m_localPresenterData, m_remotePresenterData, Renmevik.Common.ApplicationLifeCycle.Instance);

            m_myRenmevikSubscription = new myRenmevikSubscription(m_remotePresenterData.SessionManager);
            m_myRenmevikSubscription.Logger = m_logger;
            m_myRenmevikSubscription.Settings = new myRenmevikSubscriptionSettings();
            m_myRenmevikSubscription.AccountId = (int)TxManager.Instance.AccountId;
                

            m_loginViewModel = new LoginViewModel(m_remotePresenterData);

            m_loginViewModel.PropertyChanged += OnLoginViewModelPropertyChanged;

            m_activationViewModel = new ActivationViewModel(m_remotePresenterData);
            

            m_userSubscriptionsViewModel = new UserSubscriptionsViewModel(m_remotePresenterData, new UserSubscriptionsDataRetriever() );

            var organizerInitializationParameters = new OrganizerInitParams()
            {
                PresenterContext = m_remotePresenterData,
            };

            // The factory's result must implement IRemoteOrganizerViewModel; otherwise the as cast
            // gives null and the Init call below throws.
            m_remoteOrganizerViewModel = OrganizerViewModelFactory.CreateOrganizerViewModel(organizerInitializationParameters) as IRemoteOrganizerViewModel;
            m_remoteOrganizerViewModel.Init(organizerInitializationParameters);

            m_remoteOrganizerViewModel.SearchInContext = true;

        }

        /// <summary>
        /// Builds the local presenter data on a new LibraryCoreHeimdallSession, gives its item
        /// factory the shared extension factory, and creates and initializes the local organizer.
        /// </summary>
        protected void InitLocalContext(IPresenterItemExtensionFactory presenterItemExtensionFactory, string uiCulture, string[] supportedUICultures)
        {
            // Extensions are written without leading dots and handed to the media manager as its
            // unsupported list.
            var unsupportedSearchExtensions = new [] { "wmv", "mts", "mpg", "avi" };

            m_localPresenterData = new PresenterData(uiCulture, supportedUICultures, new LibraryCoreHeimdallSession());

            m_localPresenterData.GlobalCacheManager.PresenterItemFactory.PresenterItemExtensionFactory = presenterItemExtensionFactory;
            m_localPresenterData.MediaManager.UnsupportedExtensions = unsupportedSearchExtensions;

            var organizerInitializationParameters = new OrganizerInitParams()
            {
                PresenterContext = m_localPresenterData,
            };

            m_localOrganizerViewModel = OrganizerViewModelFactory.CreateOrganizerViewModel(organizerInitializationParameters);
            m_localOrganizerViewModel.Init(organizerInitializationParameters);
        }

        protected void InitSynchronizationScheduler()
        {
            // The scheduler is switched off before Initialize; nothing in this class switches it
            // back on.
            Renmevik.Library.Synchronization.SynchronizationScheduler.Instance.Enabled = false;

            Renmevik.Library.Synchronization.SynchronizationScheduler.Instance.Initialize(PresenterContext, RemotePresenterContext, myRenmevikSubscription, ApplicationLifeCycle.Instance, m_logger);

            Renmevik.Library.Synchronization.SynchronizationScheduler.Instance.AutoCloudChangeDetection = true;
        }

        protected void InitApplicationConfiguration()
        {
            m_applicationConfiguration = new ApplicationConfiguration(m_myRenmevikSubscription);
            // The guard checks the interface view of the remote context, while the assignment goes
            // through m_remotePresenterData, which is the same object.
            if (RemotePresenterContext != null && RemotePresenterContext.SessionManager != null)
            {
                //Set logout strategy
                m_remotePresenterData.SessionManager.LogoutStrategy = m_applicationConfiguration.AllowAnonymousLogin
                    ? LogoutStrategy.Stay
                    : LogoutStrategy.Quit;
            }

            // Any later change to AllowAnonymousLogin updates the logout strategy through the
            // handler below.
            m_applicationConfiguration.PropertyChanged += OnApplicationConfigurationPropertyChanged;
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Mirrors the remote session manager onto the local one, copying IsUserLoggedIn,
        /// SecurityToken and UserInfo whenever the remote side reports that property as changed.
        /// </summary>
        void RemoteSessionManager_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(BindableObject.IsProperty(sender, e, "IsUserLoggedIn"))
            {
                m_localPresenterData.SessionManager.IsUserLoggedIn = m_remotePresenterData.SessionManager.IsUserLoggedIn;
            }

            if (BindableObject.IsProperty(sender, e, "SecurityToken"))
            {
                m_localPresenterData.SessionManager.SecurityToken = m_remotePresenterData.SessionManager.SecurityToken;
            }
            // UserInfo is set through the concrete local SessionManager type, so the local session
            // manager must be that type or the cast throws InvalidCastException.
            if (BindableObject.IsProperty(sender, e, "UserInfo"))
            {
                ((Renmevik.Model.LocalSession.SessionManager)m_localPresenterData.SessionManager).UserInfo = m_remotePresenterData.SessionManager.UserInfo;
            }
        }

        /// <summary>
        /// AllowAnonymousLogin true gives LogoutStrategy.Stay and false gives Quit; changes to
        /// other properties are ignored.
        /// </summary>
        void OnApplicationConfigurationPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "AllowAnonymousLogin"))
            {
                // Set logout strategy
                m_remotePresenterData.SessionManager.LogoutStrategy = m_applicationConfiguration.AllowAnonymousLogin
                    ? LogoutStrategy.Stay
                    : LogoutStrategy.Quit;
            }
        }

        private void OnLoginViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

        }
        #endregion

        #region DisposableViewModelBase Members

        /// <summary>
        /// Disposes the login view model and both organizer view models and nulls their fields,
        /// then lets the base class finish its own disposal.
        /// </summary>
        protected override void DisposeDerived()
        {
            m_loginViewModel.Dispose();
            m_loginViewModel = null;

            m_remoteOrganizerViewModel.Dispose();
			m_remoteOrganizerViewModel = null;

            m_localOrganizerViewModel.Dispose();
            m_localOrganizerViewModel = null;

            base.DisposeDerived();
        }

        #endregion
    }
}
