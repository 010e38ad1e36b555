/*
 * Drives the Android app's top-level flow: which activity the user sees, entering and leaving
 * tagger mode, and opening shared links. The constructor runs a fixed setup order, from the
 * settings persister and settings through the transaction manager, media factories, default item
 * names, activation, branded navigation and in-app purchases. Resume and the login, activation and
 * subscription handlers decide between the sign-in, license, organizer and navigation-tree
 * activities from login state and configuration flags. Tagger entry sorts presenter items by kind;
 * segments and playlists that must grow first get there asynchronously, and each successful path
 * ends in DoEnterTaggerMode. A shared link that cannot open yet is stored as a single deferred
 * action, which OnApplicationStateChange retries under a lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using AndroidX.AppCompat.App;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Renmevik.Common;
using Renmevik.MonoX;
using Renmevik.Common.Statistics;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.Component.MonoDroidMedia;
using Renmevik.DCPSecurity.Base;
using Renmevik.Library.Base;
using Renmevik.Library.Synchronization;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.RemotePresenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;
using Renmevik.MonoDroidControl.Activities;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using Renmevik.ViewModel.Session.Resources;
using Renmevik.ViewModel.Tagger;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.ViewModel;
using System.Linq;
using System.Text.RegularExpressions;
using Renmevik.Library.Common;
using Renmevik.Library.Web;
using Java.IO;
using Renmevik.Component.ReporterLib;
using Java.Nio.FileNio;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Uri = Android.Net.Uri;
using PICollection = Renmevik.Model.LocalPresenter.PICollection;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// ApplicationController class.
    /// </summary>
    public partial class ApplicationController : ApplicationControllerBase
    {
        /// <summary>
        /// Created empty by the constructor and returned as-is by NavigationRoots;
        /// CurrentNavigationRoot stores an index into it with no range check.
        /// </summary>
        readonly List<NavigationRoot> m_navigationRoots; // including organizer & channel list
        int m_currentNavigationRoot;

        /// <summary>
        /// Both factories are built in CreateMediaComponentFactories. The capture factory is
        /// constructed around the video factory, so the video factory must exist first.
        /// </summary>
        IVideoComponentFactory m_videoComponentFactory;
        ICaptureComponentFactory m_captureComponentFactory;

        /// <summary>
        /// Supplied by the caller. InitializeSettingsPhase2 fills it, and InitializeTxManager then
        /// reads LoginSettings.AccountId from it, so that order in the constructor matters.
        /// </summary>
        SettingsManager m_settingsManager;

        /// <summary>
        /// Member variables.
        /// </summary>
        LiveReplayViewModel m_liveReplayViewModel;

        // When true EnterTaggerMode is actually entering live replay.
        bool m_isLiveReplay;

        // Becomes true when this app context has entered the organizer and one of the
        // navigation panels is visible (not necessarily completely initialized).
        bool m_applicationIsInitialized;

        /// <summary>
        /// Shared loader and auto-saver for the easy-capture and activation settings. It must exist
        /// before any settings are read, which is why the constructor creates it first.
        /// </summary>
        XmlVersionableSettingsPersister m_persister;

        /// <summary>
        /// Set only when the configuration is branded and null otherwise. CanOpenTVContext and
        /// DoOpenTVContext use the null check to choose between branded and subscription handling.
        /// </summary>
        BrandedNavigationController m_brandedNavigationController;

        /// <summary>
        /// The application (not activity) context. That is why every StartActivity call made
        /// through it adds ActivityFlags.NewTask, which Android requires outside an activity.
        /// </summary>
        Context m_applicationContext;

        // Account activation status
        CreateActivationOperationStatusEnum? m_activationStatus;

        /// <summary>
        /// Holds at most one pending shared-link open. Each new TryOrScheduleOpenTVContext call
        /// that cannot open at once replaces it, and TryExecuteDeferredAction clears it once
        /// dispatched.
        /// </summary>
        DeferredAction m_deferredAction;

        #region Member variables for EnterTaggerMode

        /// <summary>
        /// Serializes TryExecuteDeferredAction, so the pending action is checked, dispatched and
        /// cleared as one step.
        /// </summary>
        readonly object m_criticalSection = new object();
        IIPCaptureDeviceEnumerator m_captureDeviceEnumerator;
        /// <summary>
        /// Captured by DoEnterTaggerMode just before it replaces the application view model's
        /// tagger. LeaveTaggerMode clears the application's tagger only when this was null, then
        /// resets it.
        /// </summary>
        ITaggerViewModel m_previousTaggerViewModel;
        ITaggerViewModel m_taggerViewModel;
        /// <summary>
        /// Carries the segment the user picked across the asynchronous growth of the search-context
        /// playlist. SearchContextBasedSmartPlaylist_Grown reads it and then clears it.
        /// </summary>
        IPresenterItem m_initialPlaylistPresenterItem;

        #endregion

        /// <summary>
        /// Setup order matters: the persister before settings, the configuration before anything
        /// that reads IsBranded or HasInAppPurchases, and settings phase 2 before the TxManager
        /// reads the account id.
        /// </summary>
        public ApplicationController(ClientAppInfo clientAppInfo, ISystemUIHandler systemUIHandler, Context applicationContext, Renmevik.ViewModel.Session.SettingsManager settingsManager)
            : base(clientAppInfo, systemUIHandler)
        {
            // Runs before the settings phases because ReadEasyCaptureSettingsInternal and
            // InitActivationSettings load through m_persister.
            InitSettingsPersister();
            Renmevik.Common.Guard.ArgumentNull("applicationContext", applicationContext);
            m_applicationContext = applicationContext;
            // Set before CreateMediaComponentFactories calls
            // IPCameraSettings.LoadIPCameraSettings.
            IPCameraSettings.ActivityContext = applicationContext;

            // Starts empty; NavigationRoots returns this same list instance.
            m_navigationRoots = new List<NavigationRoot>();

            // Stored before InitializeSettingsPhase2 assigns the easy-capture, login and drawing
            // settings into it.
            m_settingsManager = settingsManager;

            // Setup application behaviour.
            InitApplicationConfiguration();

            // Initialize second phase of settings.
            InitializeSettingsPhase2();

            // Initialize net-18 TxManager.
            InitializeTxManager(systemUIHandler);

            // Initialize Settings from third phase.
            InitializeSettingsPhase3();

            // Create MediaComponentFactories.
            CreateMediaComponentFactories();

            // Installs the default-name delegates on both the local and remote presenter item
            // factories, so items created from now on get application-specific names.
            InstallPresenterItemDefaultNameForApplication();

            // Init the activation settings and the device ID.
            InitActivationSettings();

            // Depends on IsBranded, which InitApplicationConfiguration has already read from
            // resources. In an unbranded build the controller stays null.
            InstallBrandedNavigationController();

            // Does nothing unless the configuration reports in-app purchases.
            InitInAppPurchases();

            // Posted to the dispatcher, so the file repository cleanup runs after construction
            // returns. CleanFileBackedMemoryFiles discards any exception it raises.
            ExtendedDispatcher.Dispatcher.BeginInvoke(() => CleanFileBackedMemoryFiles());
        }

        /// <summary>
        /// Becomes true at the end of Resume. Resume does not set it when it returns early from the
        /// license screen without a login or valid subscription.
        /// </summary>
        public bool ApplicationIsInitialized { get => m_applicationIsInitialized; }
        /// <summary>
        /// When true, a Resume from the sign-in activity finishes that activity after a successful
        /// login instead of opening the organizer, and resets the flag.
        /// </summary>
        public bool LoginWhileInDownload { get; set; }

        /// <summary>
        /// Acts only when there is no current activity or the current one is the download screen.
        /// In every other case it leaves navigation alone.
        /// </summary>
        public void BackToMainActivity()
        {
            var currentContext = ApplicationViewModel.SystemUIHandlerStatic.ActivityContext as Context;
            // A zero Handle means the managed wrapper no longer has a live Java object behind it,
            // so the activity type is logged only for a live one.
            if (currentContext is not null && currentContext.Handle != IntPtr.Zero)
                ApplicationViewModel.SystemUIHandler.LogInfo($"ApplicationController --- BackToMainActivity, current activity: {(currentContext == null ? "null" : currentContext.GetType().ToString())}");
            if (currentContext == null || currentContext is DownloadActivity)
            {
                ApplicationViewModel.SystemUIHandler.LogInfo(
                    "ApplicationController --- BackToMainActivity --- Intent to launch OrganizerActivity");
                var intent = new Intent(m_applicationContext, typeof(OrganizerActivity));
                // ClearTask empties the existing back stack, so the organizer becomes the root of
                // a fresh task.
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                m_applicationContext.StartActivity(intent);
                // On small or normal layouts the document hub is its own activity. It is started
                // after the organizer so that it sits on top of it.
                if (ScreenLayout.IsSmallOrNormal(m_applicationContext.Resources))
                {
                    var docHubIntent = new Intent(m_applicationContext, typeof(DocHubActivity));
                    docHubIntent.AddFlags(ActivityFlags.NewTask);
                    m_applicationContext.StartActivity(docHubIntent);
                }
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers that change it change the controller's
        /// list.
        /// </summary>
        public override List<NavigationRoot> NavigationRoots
        {
            get
            {
                return m_navigationRoots;
            }
        }

        public override int CurrentNavigationRoot
        {
            get
            {
                return m_currentNavigationRoot;
            }
            set
            {
                m_currentNavigationRoot = value;
            }
        }

        /// <summary>
        /// Opens the sign-in activity unless it is already showing or the license screen is
        /// current. A page view is recorded just before the activity starts.
        /// </summary>
        public override void LoginDialog(bool allowCancel = false, Action completionHandler = null)
        {
            var currentContext = ApplicationViewModel.SystemUIHandlerStatic.ActivityContext as Context;
            if (currentContext is not null && currentContext.Handle != IntPtr.Zero)
                ApplicationViewModel.SystemUIHandler.LogInfo($"ApplicationController --- LoginDialog, current activity: {(currentContext == null ? "null" : currentContext.GetType().ToString())}");
            // The license screen takes precedence, so no sign-in is started over it.
            if (currentContext is LicenseRequiredActivity)
            {
                return;
            }
            // Skipping when sign-in is already current keeps repeated calls from stacking several
            // sign-in activities.
            if (currentContext == null || !(currentContext is Renmevik.MonoDroidControl.Activities.SignInActivity))
            {
                (m_applicationContext as RenmevikExpressApplication).SendGoogleAnalyticsPageView(StatisticsTrackingEventPage.SignInActivity.ToString());
                // NewTask without ClearTask, so sign-in is added on top of the existing stack
                // rather than replacing it.
                var intent = new Intent(m_applicationContext, typeof(Renmevik.MonoDroidControl.Activities.SignInActivity));
                intent.AddFlags(ActivityFlags.NewTask);
                m_applicationContext.StartActivity(intent);
            }
        }

        /// <summary>
        /// The connection dialog is the sign-in activity that LoginDialog starts.
        /// </summary>
        public override bool IsConnectionDialogOpen()
        {
            return ApplicationViewModel.SystemUIHandlerStatic.ActivityContext is Renmevik.MonoDroidControl.Activities.SignInActivity;
        }

        /// <summary>
        /// Forwards to LoginDialog with its default arguments.
        /// </summary>
        public override void MyRenmevikValidationDialog(bool allowCancel, Action completionHandler = null)
        {
            LoginDialog();
        }

        /// <summary>
        /// Picks the next activity from the current activity, login state and configuration flags.
        /// The first matching branch wins, and every start goes through the application context.
        /// </summary>
        public override void Resume()
        {
            // Resume is somewhat equivalent to OnResume/OnCreate, however it
            // will also be executed when the login succeeds. It will probably make sense to refactor this
            // when porting the controllers to other's applications then EasyCaptureTablet.
            // Note that Resume is called in MonoAndroidIOXER's ApplicationController from the OnResume (and nowhere else),
            // and not at all in other controllers.
            // Added for debugging purpose.
            var activityContext = ApplicationViewModel.SystemUIHandlerStatic.ActivityContext as Context;
            if (activityContext is not null && activityContext.Handle != IntPtr.Zero)
                ApplicationViewModel.SystemUIHandler.LogInfo($"ApplicationController --- Resume, current activity: {(activityContext == null ? "null" : activityContext.GetType().ToString())}");

            // This branch runs when there is no saved automatic-login id, the user is not
            // anonymous, and the configuration allows anonymous login or forces a login or
            // ForceMyRenmevik. Once it matches, none of the activity-based branches below run.
            if (string.IsNullOrEmpty(m_settingsManager.LoginSettings.AutomaticLoginId) && !m_applicationViewModel.LoginViewModel.IsAnonymouslyLoggedIn && (m_applicationViewModel.ApplicationConfiguration.AllowAnonymousLogin || m_applicationViewModel.ApplicationConfiguration.ForceLogin || m_applicationViewModel.ApplicationConfiguration.ForceMyRenmevik))
            {
                // No routing while there is no activity or while the download, sign-in or license
                // screen is showing, so those flows are not interrupted.
                if (activityContext != null && !(activityContext is DownloadActivity) && !(activityContext is Renmevik.MonoDroidControl.Activities.SignInActivity) && !(activityContext is LicenseRequiredActivity))
                {
                    if (m_applicationViewModel.ApplicationConfiguration.ShowIntroduction && !(activityContext is LicenseRequiredActivity))
                    {
                        ApplicationViewModel.SystemUIHandler.LogInfo("ApplicationController --- Resume --- Intent to launch LicenseRequiredActivity 2");
                        var intent = new Intent(m_applicationContext, typeof(LicenseRequiredActivity));
                        intent.AddFlags(ActivityFlags.NewTask);
                        m_applicationContext.StartActivity(intent);
                    }
                    else if (m_applicationViewModel.ApplicationConfiguration.AllowAnonymousLogin)
                    {
                        // With anonymous login allowed, the login state is reset through the login
                        // view model instead of opening sign-in.
                        m_applicationViewModel.LoginViewModel.Logout();
                    }
                    else
                    {
                        // allowCancel is true only when neither ForceLogin nor ForceMyRenmevik is
                        // set. For example, ForceLogin=true gives LoginDialog(false, null).
                        LoginDialog(!m_applicationViewModel.ApplicationConfiguration.ForceLogin
                                    && !m_applicationViewModel.ApplicationConfiguration.ForceMyRenmevik, null);
                    }
                }
            }
            else if (ApplicationViewModel.SystemUIHandlerStatic.ActivityContext is SplashScreenActivity)
            {
                // From the splash screen, an unbranded app re-roots the task on the organizer. A
                // branded app pushes the navigation tree without clearing the task.
                if (!m_applicationViewModel.ApplicationConfiguration.IsBranded)
                {
                    ApplicationViewModel.SystemUIHandler.LogInfo("ApplicationController --- Resume --- Intent to launch OrganizerActivity 1");
                    var intent = new Intent(m_applicationContext, typeof(OrganizerActivity));
                    intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                    m_applicationContext.StartActivity(intent);
                }
                else
                {
                    ApplicationViewModel.SystemUIHandler.LogInfo("ApplicationController --- Resume --- Intent to launch NavigationTreeRootActivity 1");
                    var intent = new Intent(m_applicationContext, typeof(NavigationTreeRootActivity));
                    intent.AddFlags(ActivityFlags.NewTask);
                    m_applicationContext.StartActivity(intent);
                }
            }
            else if (ApplicationViewModel.SystemUIHandlerStatic.ActivityContext is Renmevik.MonoDroidControl.Activities.SignInActivity)
            {
                // A sign-in that is not part of a download goes on to the app's main screen once
                // Resume runs.
                if (!LoginWhileInDownload)
                {
                    if (m_applicationViewModel.ApplicationConfiguration.IsBranded)
                    {
                        ApplicationViewModel.SystemUIHandler.LogInfo("ApplicationController --- Resume --- Intent to launch NavigationTreeRootActivity 2");
                        var intent = new Intent(m_applicationContext, typeof(NavigationTreeRootActivity));
                        intent.AddFlags(ActivityFlags.NewTask);
                        m_applicationContext.StartActivity(intent);
                    }
                    else
                    {
                        ApplicationViewModel.SystemUIHandler.LogInfo("ApplicationController --- Resume --- Intent to launch OrganizerActivity 2");
                        var intent = new Intent(m_applicationContext, typeof(OrganizerActivity));
                        intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                        m_applicationContext.StartActivity(intent);
                    }
                }
                else if (m_applicationViewModel.LoginViewModel.IsUserLoggedIn)
                {
                    // The flag is cleared so later Resume calls route normally again. Finishing
                    // the sign-in activity returns the user to the activity that opened it.
                    LoginWhileInDownload = false;
                    ((Activity)ApplicationViewModel.SystemUIHandlerStatic.ActivityContext).Finish();
                }
            }
            else if (ApplicationViewModel.SystemUIHandlerStatic.ActivityContext is LicenseRequiredActivity)
            {
                // The license screen is left only with a real login (while ForceMyRenmevik is off)
                // or a valid subscription. Otherwise Resume returns early and does not mark the
                // application initialized.
                if ((m_applicationViewModel.LoginViewModel.IsUserLoggedIn && !m_applicationViewModel.ApplicationConfiguration.ForceMyRenmevik) || m_applicationViewModel.myRenmevikSubscription.IsValid)
                {
                    ApplicationViewModel.SystemUIHandler.LogInfo("ApplicationController --- Resume --- Intent to launch OrganizerActivity 3");
                    var intent = new Intent(m_applicationContext, typeof(OrganizerActivity));
                    intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                    m_applicationContext.StartActivity(intent);
                }
                else
                {
                    return;
                }
            }
            else if (ApplicationViewModel.SystemUIHandlerStatic.ActivityContext is GalleryImporterActivity)
            {
                // The gallery importer keeps running in front; only a log entry is written.
                ApplicationViewModel.SystemUIHandler.LogInfo("ApplicationController --- Resume --- Stay in GalleryImporterActivity");
            }
            else if (!(ApplicationViewModel.SystemUIHandlerStatic.ActivityContext is OrganizerActivity) && !m_applicationViewModel.ApplicationConfiguration.IsBranded)
            {
                // Any other activity in an unbranded app re-roots the task on the organizer.
                ApplicationViewModel.SystemUIHandler.LogInfo("ApplicationController --- Resume --- Intent to launch OrganizerActivity 4");
                var intent = new Intent(m_applicationContext, typeof(OrganizerActivity));
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                m_applicationContext.StartActivity(intent);
            }
            else if (!(ApplicationViewModel.SystemUIHandlerStatic.ActivityContext is NavigationTreeRootActivity) && m_applicationViewModel.ApplicationConfiguration.IsBranded)
            {
                // The branded counterpart: any activity other than the navigation tree root leads
                // there, without clearing the task.
                ApplicationViewModel.SystemUIHandler.LogInfo("ApplicationController --- Resume --- Intent to launch NavigationTreeRootActivity 3");
                var intent = new Intent(m_applicationContext, typeof(NavigationTreeRootActivity));
                intent.AddFlags(ActivityFlags.NewTask);
                m_applicationContext.StartActivity(intent);
            }
            else if (ApplicationViewModel.SystemUIHandlerStatic.ActivityContext is SubscriptionActivity && m_applicationViewModel.ApplicationConfiguration.IsBranded && !m_applicationViewModel.LoginViewModel.IsUserLoggedIn)
            {
                ApplicationViewModel.SystemUIHandler.LogInfo("ApplicationController --- Resume --- Intent to launch NavigationTreeRootActivity 4");
                var intent = new Intent(m_applicationContext, typeof(NavigationTreeRootActivity));
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                m_applicationContext.StartActivity(intent);
            }

            // Reached by every branch except the early return from the license screen.
            // HandleLoginViewModelPropertyChanged reads this flag.
            m_applicationIsInitialized = true;
        }

        /// <summary>
        /// Null in unbranded builds; see InstallBrandedNavigationController.
        /// </summary>
        public override IInnerNavigation BrandedNavigationController => m_brandedNavigationController;

        public BrandedNavigationController FullBrandedNavigationController
        {
            get
            {
                return m_brandedNavigationController;
            }
        }

        /// <summary>
        /// Gets the two-letter language name of the current thread's culture.
        /// </summary>
        public override string UICulture
        {
            get
            {
                return System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
            }
        }

        /// <summary>
        /// Review local documents
        /// </summary>
        /// <param name="match"></param>
        public async override void ReviewLocalDocument(IPresenterItemMatch match)
        {
            // Forces the local organizer to reload, then waits until the lister's current item is
            // the requested match before showing the organizer.
            var organizerViewModel = ApplicationViewModel.LocalOrganizerViewModel;

            // Clear the collection level to force a refresh after pressing the back button
            organizerViewModel.BrowsingViewModel.PresenterItemCollection = null;

            // The refresh repopulates the local browsing view from the cleared collection.
            organizerViewModel.Refresh();

            await Task.Run(() =>
            {
                // Polls on a pool thread every 100 ms, marking the match's view model as current
                // on each pass until the lister reports it as CurrentItem.
                while (organizerViewModel?.BrowsingViewModel?.PresenterItemListerViewModel?.CurrentItem != match)
                {
                    // need a way for PresenterLocationManager/PresenterSessionManager => askToLoadCurrentItem and create local documents
                    // Another way would be to clear the level and set CurrentItem
                    // A better solutions would be to use SessionLocationManager or SessionManager
                    Thread.Sleep(100);
                    (match.Extension as IPresenterItemViewModel).IsCurrent2 = true;
                }
            });

            // Same launch pattern as BackToMainActivity: the organizer as the root of a new task,
            // plus the document hub on small and normal screens.
            var intent = new Intent(m_applicationContext, typeof(OrganizerActivity));
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            m_applicationContext.StartActivity(intent);
            if (ScreenLayout.IsSmallOrNormal(m_applicationContext.Resources))
            {
                var docHubIntent = new Intent(m_applicationContext, typeof(DocHubActivity));
                docHubIntent.AddFlags(ActivityFlags.NewTask);
                m_applicationContext.StartActivity(docHubIntent);
            }
        }

        // Initial entry point for the live-replay mode.
        public override void EnterLiveReplayMode()
        {
            // Forwards -1 as the destination collection.
            EnterLiveReplayMode(-1);
        }

        /// <summary>
        /// Builds a fresh live replay view model on each call and publishes it on the application
        /// view model. It then enters the tagger through DoEnterTaggerMode directly, because
        /// EnterTaggerMode would reset m_isLiveReplay.
        /// </summary>
        public async override void EnterLiveReplayMode(long destinationCollection)
        {
            m_liveReplayViewModel = new LiveReplayViewModel(m_videoComponentFactory, m_applicationViewModel.PresenterContext, m_captureComponentFactory, ApplicationLifeCycle.Instance);
            m_applicationViewModel.LiveReplayViewModel = m_liveReplayViewModel;
            if (m_applicationViewModel.LiveReplaySettings == null)
            {
                // Loaded only on the first live replay; later entries reuse the settings already
                // stored on the application view model.
                var persister = new XmlVersionableSettingsPersister();
                var settings = (LiveReplaySettings)persister.LoadSettings(typeof(LiveReplaySettings));
                settings.SetCaptureComponentFactory(m_captureComponentFactory);

                m_applicationViewModel.LiveReplaySettings = settings;
            }
            m_liveReplayViewModel.SupportsLiveCollaboration = m_applicationViewModel.ApplicationConfiguration.AllowLiveCollaboration;
            // Stadium Live Replay destination collection
            m_liveReplayViewModel.LiveDocumentViewModel.DestinationCollection = destinationCollection;
            // The live document, a match, is what the tagger opens. DoEnterTaggerMode treats it
            // like any other match, including the lock check.
            IPresenterItemMatch presenterItem = m_liveReplayViewModel.LiveDocumentViewModel.LiveDocument;

            m_isLiveReplay = true;
            DoEnterTaggerMode(presenterItem, null);
        }

        /// <summary>
        /// Imports videos of the device (their paths or file addresses) as new local documents: the
        /// import's view model replaces the last one, and GalleryImporterActivity shows it running.
        /// </summary>
        public void ImportVideos(string[] urls)
        {
            // The previous importer, if any, is disposed before its replacement is assigned.
            m_applicationViewModel.MultiVideoImporterViewModel?.Dispose();
            m_applicationViewModel.MultiVideoImporterViewModel = new MultiVideoImporterViewModel(urls, m_applicationViewModel.PresenterContext, m_videoComponentFactory);
            var intent = new Intent(m_applicationContext, typeof(GalleryImporterActivity));
            intent.AddFlags(ActivityFlags.NewTask);
            m_applicationContext.StartActivity(intent);
        }

        /// <summary>
        /// Readies the download of documents of the back-end (DownloadActivity, once their
        /// destination is chosen): the application view model's document importer, made on the
        /// first download, brings them with their videos into the local library.
        /// </summary>
        public override void EnterDownloadMode(DCPReference[] documentReferences)
        {
            // Created on the first download with media download enabled. Later calls keep and
            // reuse the same importer.
            if (m_applicationViewModel.DocumentImporterViewModel == null)
            {
                m_applicationViewModel.DocumentImporterViewModel = new Renmevik.ViewModel.Publisher.DocumentImporterViewModel(m_applicationViewModel.PresenterContext, m_applicationViewModel.RemotePresenterContext) { DownloadMedia = true };
            }
        }

        public override void EnterTaggerMode(IPresenterItem presenterItem)
        {
            // No player context, so the tagger opens with the item's own content reference and no
            // storyboard filters.
            EnterTaggerMode(presenterItem, null);
        }

        //Called by both EasyCapture and AO
        public void EnterTaggerMode(IPresenterItem presenterItem, IPlayerContext playerContext)
        {
            // Reset the rank mask for multiview
            Renmevik.Model.Presenter.Settings.UnlockedMultiViewRanksForDataModel = null;

            // Reset the flag for scratch pad
            Renmevik.Model.Presenter.Settings.SaveSceneDrawingsOnRemoteDocuments = false;
            // Shared model settings are reset on every entry: the multiview rank mask is cleared,
            // scene drawings are not saved on remote documents, and temporary drawings merge into
            // the library.
            Renmevik.Model.Presenter.Settings.MergeTempIntoLibrarySceneDrawingsOnRemoteDocuments = true;
            // Cleared for normal entry. EnterLiveReplayMode bypasses this method, so its true
            // value survives until DoEnterTaggerMode reads it.
            m_isLiveReplay = false;
            var piSegment = presenterItem as IPresenterItemSegment;
            // A segment cannot be opened alone. It goes through a rebuilt smart playlist, and the
            // tagger opens later from the Grown handler.
            if (piSegment != null)
            {
                // Raw-archive: we have to create and load immediately the "legacy"-smart playlist in order to retrieve initial PI's/PS's.  
                CreateAndLoadSearchContextBasedSmartPlaylistBeforeEnteringTaggerMode(piSegment);
                return;
            }

            var smartPlaylist = presenterItem as ISmartPlaylist;
            if (smartPlaylist != null)
            {
                // did we grown at least one time
                if (smartPlaylist.SectionList == null || smartPlaylist.SectionList.Count == 0)
                {
                    // A smart playlist with no sections yet is grown first, and the tagger opens
                    // from IdBasedSmartPlaylist_Grown.
                    GrowIdBasedSmartPlaylistBeforeEnteringTaggerMode(smartPlaylist);
                }
                else
                {
                    DoEnterTaggerMode(smartPlaylist, null);
                }

                return;
            }

            // A static playlist counts as grown as soon as SectionList is non-null, even if empty,
            // while a smart playlist needs at least one section.
            var staticPlaylist = presenterItem as IStaticPlaylist;
            if (staticPlaylist != null)
            {
                // no need to grow if it is already DONE
                if (staticPlaylist.SectionList == null)
                {
                    // Only subscribes here; the tagger opens in StaticPlaylist_Grown when the
                    // playlist reports growth.
                    staticPlaylist.Grown += StaticPlaylist_Grown;
                }
                else
                {
                    DoEnterTaggerMode(staticPlaylist, null);
                }

                return;
            }

            // Only this path forwards the player context; every playlist path above enters with
            // null.
            DoEnterTaggerMode(presenterItem, playerContext);
        }

        /// <summary>
        /// Builds, configures and publishes a new tagger view model for the item. It returns early
        /// without changing anything when the item is a match that another user has locked.
        /// </summary>
        private void DoEnterTaggerMode(IPresenterItem presenterItem, IPlayerContext playerContext)
        {
            var activityContext = ApplicationViewModel.SystemUIHandlerStatic.ActivityContext as Context;

            IPresenterItemDocument parentDocument = null;
            IPresenterItemMatch initialMatch = null;
            // Starts from the item's own content reference; a player context with a non-null
            // PlayerContentReference overrides it.
            DCPReference initialContentReference = presenterItem.ContentReference;

            KeywordList kwList = null;
            string sbFilter = null;

            // The storyboard keyword list and search text are stored now and applied once the view
            // model exists.
            if (playerContext != null)
            {
                kwList = playerContext.StoryboardKeywordListFilter;
                sbFilter = playerContext.StoryboardFilter;
                initialContentReference = playerContext.PlayerContentReference ?? initialContentReference;
            }

            // The document the tagger edits: a match is its own document, a playlist is itself, a
            // sector maps to its section's parent playlist, and a segment maps to its scene's
            // match (null without a scene). Other kinds leave it null.
            if (presenterItem is IPresenterItemMatch)
            {
                initialMatch = presenterItem as IPresenterItemMatch;
                parentDocument = initialMatch; // So far, base class for press is IPresenterItemDocument
            }
            else if (presenterItem is IPlaylistBase)
            {
                parentDocument = presenterItem as IPlaylistBase;
            }
            else if (presenterItem is IPlaylistSector)
            {
                var pls = (IPlaylistSector)presenterItem;
                parentDocument = pls.ParentPlaylistSection.ParentPlaylist; // base playlist
            }
            else if (presenterItem is IPresenterItemSegment)
            {
                parentDocument = (presenterItem as IPresenterItemSegment).ParentScene?.ParentMatch;
            }

            // A locked match shows a warning and aborts; otherwise this entry takes the lock
            // before the view model is built.
            if (initialMatch != null)
            {
                if (initialMatch.IsLocked)
                {
                    if (activityContext != null)
                    {
                        // The warning is shown only when an activity is available, but the method
                        // returns either way.
                        using (var alert = new AlertDialog.Builder(activityContext, Resource.Style.Renmevik_Theme_Base_Light_Dialog_Translucent_SupportAppCompat))
                        {
                            alert.SetTitle(EasyCaptureStrings.IDS_WARNING_TITLE_CANNOTOPENTAGGER);
                            alert.SetMessage(EasyCaptureStrings.IDS_WARNING_MSG_CANNOTOPENTAGGER_LOCKED);
                            alert.SetCancelable(true);
                            alert.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, (IDialogInterfaceOnClickListener)null);
                            alert.Create().Show();
                        }
                    }
                    return;
                }
                else
                {
                    initialMatch.AquireLock();
                }
            }

            // One event button with an empty label is the panel's only tool.
            var taggingPanel = new TaggingPanel();
            var eventButton = new EventButton { Label = string.Empty }; // blank to keep the same look and fell as IOS
            taggingPanel.Tools.Add(eventButton);

            // Create a new tagging view model.
            var tstringProvider = new TaggerViewModelStringProvider(m_applicationContext);
            // The tagger, drawing, playback and auto-completion settings come from the settings
            // manager, cast to the interfaces the tagger expects.
            var taggerViewModelConfiguration = new TaggerViewModelConfiguration
            {
                IsNewMode = true,
                VideoComponentFactory = m_videoComponentFactory,
                CaptureComponentFactory = m_captureComponentFactory,
                CompositionView = new TaggerCompositionView(),
                TaggerSettings = (ITaggerSettings)m_settingsManager.TaggerSettings,
                DrawingSettings = (IDrawingSettings)m_settingsManager.DrawingSettings,
                PlaybackSettings = (IPlaybackSettings)m_settingsManager.PlaybackSettings,
                AutoCompletionSettings = (IAutoCompletionSettings)m_settingsManager.AutoCompletionSettings,
                PresenterItemDocument = parentDocument,
                InitContentReference = initialContentReference,
                TaggingPanel = taggingPanel,
                TaggerViewModelStringProvider = tstringProvider,
                DocumentFastUpdateHintFactory = new LocalDocumentFastUpdateHintFactory(),
                EditingToolFactory = new TaggerEditingToolFactory(ApplicationViewModel.SystemUIHandlerStatic, tstringProvider, false)
            };

            ITaggerViewModel taggerViewModel = new TaggerViewModel(taggerViewModelConfiguration);

            // Editable if the match is a local PIMatch whose view model allows editing, or a
            // remote PIMatch that allows editing while AllowEditRemoteDocument is on. Both need a
            // view model extension on the match.
            var islocal = initialMatch != null && initialMatch is Model.LocalPresenter.PIMatch && initialMatch.Extension != null && ((IPresenterItemMatchViewModel)initialMatch.Extension).CanEditMatch;
            var isremote = initialMatch != null && initialMatch.Extension != null && initialMatch is Model.RemotePresenter.PIMatch && ((IPresenterItemMatchViewModel)initialMatch.Extension).CanEditMatch && m_applicationViewModel.ApplicationConfiguration.AllowEditRemoteDocument;
            taggerViewModel.IsEditable = islocal || isremote;
            taggerViewModel.IsDrawingEnabled = m_applicationViewModel.ApplicationConfiguration.AllowScratchPad;

            taggerViewModel.IsSmallDevice = ScreenLayout.IsSmallOrNormal(m_applicationContext.Resources);
            var fss = taggerViewModel.PresenterItemNavigatorViewModel.FilterStatsAndSearchViewModel;
            if (fss != null)
            {
                //Note: The below setting must be false on non-expanded mode
                fss.UseUndefinedColorForFiltering = true;
                fss.KeepColorFilterMaskWhenSearchingString = true;
                fss.KeepSearchStringWhenColorFiltering = true;
                fss.KeepKeywordFiltersWhenSearchingString = false;
                fss.KeepKeywordFiltersWhenColorFiltering = true;
            }

            if (m_isLiveReplay)
                m_liveReplayViewModel.TaggerViewModel = taggerViewModel;

            // Orientation comes from the first scene of the match, otherwise from the first
            // playlist section's scene. It defaults to landscape and is portrait when |height| >
            // |width|, e.g. 1080x1920 media.
            var playlist = parentDocument as IPlaylistBase;
            bool isLandscape = true;
            IPresenterItemScene itemScene = null;
            if (initialMatch != null && initialMatch.SceneList != null && initialMatch.SceneList.Count > 0)
            {
                itemScene = initialMatch.SceneList[0];
            }
            else if (playlist != null && playlist.PlaylistSectionList != null && playlist.PlaylistSectionList.Count > 0)
            {
                var section = playlist.PlaylistSectionList[0];
                if (section != null)
                {
                    itemScene = section.Scene;
                }
            }
            if (itemScene != null)
            {
                MediaProperties props = ((IPresenterItemSection)itemScene).MediaProperties;
                if (System.Math.Abs(props.Height) > System.Math.Abs(props.Width))
                    isLandscape = false;
            }

            // Ensure that the model can use the myRenmevikSubscription Info of the channel
            // (used for detecting the abstract / concrete remote storage produt Ids)
            if (initialMatch != null && initialMatch.PresenterContext != null && !initialMatch.PresenterContext.IsWeb)
            {
                // For a non-web match with a parent channel, the subscription's channel status is
                // copied onto the channel; a null status is copied as null.
                var channel = Model.Presenter.PIHelper.GetParentChannel(initialMatch);
                if (channel != null)
                {
                    var myRenmevikSubscription = m_applicationViewModel.myRenmevikSubscription.ChannelStatus;
                    if (myRenmevikSubscription == null)
                    {
                        try
                        {
                            throw new Exception();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    channel.ChannelStatus = myRenmevikSubscription;
                }
            }

            // The anchor touch size is AnchorSize hundredths of the longer screen side, at least
            // 48 px. For example, AnchorSize 5 on a 1920x1080 screen gives 96 px, and AnchorSize 2
            // gives 38.4, raised to 48.
            var dpi = m_applicationContext.Resources.DisplayMetrics.Density;
            var screenWidth = (float)m_applicationContext.Resources.DisplayMetrics.WidthPixels;
            var screenHeight = (float)m_applicationContext.Resources.DisplayMetrics.HeightPixels;
            var screenMaxSize = System.Math.Max(screenWidth, screenHeight);
            var inchSize = 100f;
            double anchorSizeApprox = (taggerViewModelConfiguration.DrawingSettings.AnchorSize / inchSize) * screenMaxSize;
            anchorSizeApprox = System.Math.Max(anchorSizeApprox, 48.0);
            taggerViewModelConfiguration.DrawingSettings.AnchorTouchSizeInPixels = anchorSizeApprox;

            // Expanded when media and screen orientation differ. && binds before ||, so a
            // landscape video on a 1080x1920 portrait screen gives true, and the same video on a
            // 1920x1080 screen gives false.
            taggerViewModel.PresenterItemNavigatorViewModel.IsExpanded = isLandscape && screenHeight > screenWidth || !isLandscape && screenHeight <= screenWidth;

            // Filters can be set only once the filter view model has collected its keywords. If it
            // is not ready yet, a one-shot handler applies them on the first IsReady change to
            // true.
            if (kwList != null)
            {
                var filterStatsViewModel = taggerViewModel.PresenterItemNavigatorViewModel.FilterStatsViewModel;
                if (filterStatsViewModel.IsReady)
                {
                    taggerViewModel.PresenterItemNavigatorViewModel.FilterStatsViewModel.SetFilters(kwList);
                }
                else
                {
                    // Declared as null first so the lambda can refer to itself and unsubscribe
                    // after it has applied the filters once.
                    PropertyChangedEventHandler handler = null;
                    // Wait until the filter is filled with all the available Keywords before setting the filter from multiview
                    handler = (sender, e) => {
                        if (BindableObject.IsProperty(sender, e, "IsReady") && filterStatsViewModel != null && filterStatsViewModel.IsReady)
                        {
                            taggerViewModel.PresenterItemNavigatorViewModel.FilterStatsViewModel.SetFilters(kwList);
                            filterStatsViewModel.PropertyChanged -= handler;
                        }
                    };
                    filterStatsViewModel.PropertyChanged += handler;
                }
            }

            // Searches only for non-empty text that the search view model accepts.
            if (!string.IsNullOrEmpty(sbFilter) && taggerViewModel.PresenterItemNavigatorViewModel.SearchViewModel.CanSearch(sbFilter)) //non empty and valid filter
            {
                {
                    taggerViewModel.PresenterItemNavigatorViewModel.SearchViewModel.Search(sbFilter);
                }
            }

            // store temporarily the previous taggerViewModel
            m_previousTaggerViewModel = m_applicationViewModel.TaggerViewModel;

            // Remember this new one.
            m_taggerViewModel = taggerViewModel;

            // Assign new current to ApplicationViewModel
            m_applicationViewModel.TaggerViewModel = taggerViewModel;
            // The configuration is published together with the view model, including the anchor
            // size computed above.
            m_applicationViewModel.TaggerViewModelConfiguration = taggerViewModelConfiguration;

            // Created on the first tagger entry and reused for later ones.
            if (m_applicationViewModel.ScreenRecorderViewModel == null)
            {
                // Lazy initialization of screen recorder view model
                m_applicationViewModel.ScreenRecorderViewModel = new ScreenRecorderViewModel(m_applicationViewModel.PresenterContext, m_videoComponentFactory, m_captureComponentFactory);
            }

            // Runs only after the new view model and configuration are published.
            NotifyTaggerModeEntered(presenterItem);
        }

        /// <summary>
        /// Subscribing before GrowAsync means a growth that completes immediately is still seen.
        /// </summary>
        private void GrowIdBasedSmartPlaylistBeforeEnteringTaggerMode(ISmartPlaylist smartPlaylist)
        {
            smartPlaylist.Grown += IdBasedSmartPlaylist_Grown;
            smartPlaylist.GrowAsync(PlaylistGrowPosition.Current);
        }

        /// <summary>
        /// The handler unsubscribes first, so a later growth of the same playlist does not open the
        /// tagger again.
        /// </summary>
        void IdBasedSmartPlaylist_Grown(IPlaylistBase playlist, List<IPlaylistSection> newSections, PlaylistGrowPosition growPosition)
        {
            playlist.Grown -= IdBasedSmartPlaylist_Grown;
            DoEnterTaggerMode(playlist, null);
        }

        /// <summary>
        /// Same one-shot pattern for the static playlist subscription made in EnterTaggerMode.
        /// </summary>
        void StaticPlaylist_Grown(IPlaylistBase playlist, List<IPlaylistSection> newSections, PlaylistGrowPosition growPosition)
        {
            playlist.Grown -= StaticPlaylist_Grown;
            DoEnterTaggerMode(playlist, null);
        }

        void CreateAndLoadSearchContextBasedSmartPlaylistBeforeEnteringTaggerMode(IPresenterItemSegment initialSegment)
        {
            // the segment can only be null if the App crashed/unstable in Highlights   
            if (initialSegment == null)
                return;
            // For simplicity:
            //  - we get a snapshot (copy) of the left/current PIList
            //  - we delete all PI's/PS's (clear original)
            //  - we create and attach a smart list and grow until the desired PI
            //  - and then we push our PI's into the newly created smart list
            //  - now the actual entering of the tagging works exactly like before...  

            var singleLevel = ApplicationViewModel.RemoteOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
            // Copies the remote lister's current items, so later changes to the lister do not
            // affect the list handed to the playlist.
            var presenterItemList = new List<IPresenterItem>(singleLevel.PresenterItemList);

            var itemllist = presenterItemList.ToArray();

            var pItemFactory = m_applicationViewModel.RemotePresenterContext.GlobalCacheManager.PresenterItemFactory;
            IPresenterItem fsegment = null;
            // With nothing listed, the tagger entry is reported with null and no playlist is
            // built.
            if (presenterItemList.Count == 0)
            {
                NotifyTaggerModeEntered(null);
                return;
            }
            else
            {
                fsegment = itemllist[0];
            }

            // Same channel-status copy as in DoEnterTaggerMode, this time for the first listed
            // item's channel.
            if (fsegment != null && fsegment.PresenterContext != null && !fsegment.PresenterContext.IsWeb)
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                var channel = Model.Presenter.PIHelper.GetParentChannel(fsegment);
                if (channel != null)
                {
                    var myRenmevikSubscription = m_applicationViewModel.myRenmevikSubscription.ChannelStatus;
                    if (myRenmevikSubscription == null)
                    {
                        try
                        {
                            throw new Exception();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    channel.ChannelStatus = myRenmevikSubscription;
                }
            }

            // The playlist reproduces the remote browsing location and search: current channel,
            // collection and search context. TotalItemCount from the lister sets its size, and it
            // grows 60 items per page.
            var channelId = m_applicationViewModel.RemotePresenterContext.LocationManager.LocationContext.ChannelId;
            var collectionId = m_applicationViewModel.RemotePresenterContext.LocationManager.LocationContext.CollectionId;
            var searchContext = m_applicationViewModel.RemotePresenterContext.SearchContext;
            var totalItemCount = (int)singleLevel.TotalItemCount;

            var smartPlaylist = pItemFactory.CreateSegmentSmartPlaylist(channelId, collectionId, searchContext, totalItemCount, null, true);
            smartPlaylist.ItemsPerPage = 60;
            // Both handlers are attached, and each one detaches both, so only the first outcome is
            // handled.
            smartPlaylist.Grown += SearchContextBasedSmartPlaylist_Grown;
            smartPlaylist.GrowFailed += SearchContextBasedSmartPlaylist_GrowFailed;

            // Kept in a field for the Grown handler. A second segment entry before growth
            // completes overwrites it.
            m_initialPlaylistPresenterItem = initialSegment;
            smartPlaylist.AddPresenterItems(presenterItemList, Model.Presenter.PlaylistGrowPosition.Current, false, true);
        }

        /// <summary>
        /// Opens the tagger on the sector that holds the chosen segment, or on the whole playlist
        /// if no sector contains it.
        /// </summary>
        void SearchContextBasedSmartPlaylist_Grown(IPlaylistBase playlist, List<IPlaylistSection> newSections, PlaylistGrowPosition growPosition)
        {
            playlist.Grown -= SearchContextBasedSmartPlaylist_Grown;
            playlist.GrowFailed -= SearchContextBasedSmartPlaylist_GrowFailed;

            var initialSegment = m_initialPlaylistPresenterItem;
            m_initialPlaylistPresenterItem = null;

            // find the section
            IPresenterItem initialSector = playlist.FindPlaylistSectorFromPresenterItem(initialSegment);
            if (initialSector == null)
            {
                initialSector = playlist;
            }

            DoEnterTaggerMode(initialSector, null);
        }

        /// <summary>
        /// On failure both handlers are detached and no tagger is opened.
        /// </summary>
        void SearchContextBasedSmartPlaylist_GrowFailed(IPlaylistBase playlist)
        {
            playlist.Grown -= SearchContextBasedSmartPlaylist_Grown;
            playlist.GrowFailed -= SearchContextBasedSmartPlaylist_GrowFailed;
        }

        /// <summary>
        /// True only for matches, even though EnterTaggerMode also accepts segments and playlists.
        /// </summary>
        public override bool CanEnterTaggerMode(IPresenterItem presenterItem)
        {
            IPresenterItemMatch item = presenterItem as IPresenterItemMatch;
            return item != null;
        }

        /// <summary>
        /// Ends live replay by disposing its view model. It clears the application's tagger only
        /// when no earlier tagger was captured at entry, then shows the status bar again.
        /// </summary>
        public override void LeaveTaggerMode()
        {
            if (m_isLiveReplay)
            {
                m_liveReplayViewModel.Dispose();
                m_liveReplayViewModel = null;
                m_applicationViewModel.LiveReplayViewModel = null;
            }
            // avoid be cleaned up when EditPresetPage is gone 
            if (m_previousTaggerViewModel == null)
                m_applicationViewModel.TaggerViewModel = null;

            // Reset so the next entry captures afresh.
            m_previousTaggerViewModel = null;
            var currentContext = ApplicationViewModel.SystemUIHandlerStatic.ActivityContext as Context;
            UIHelper.ShowStatusBar(currentContext);
        }

        /// <summary>
        /// Read the user login settings.
        /// </summary>
        public override ILoginSettings ReadLoginSettings()
        {
            return ReadLoginSettingsInternal();
        }

        /// <summary>
        /// Loaded from the persister on the first call and returned from the cached field
        /// afterwards.
        /// </summary>
        public override IEasyCaptureSettings ReadEasyCaptureSettings()
        {
            return ReadEasyCaptureSettingsInternal();
        }

        /// <summary>
        /// Both dialog requests go to LoginDialog.
        /// </summary>
        public override void ShowLoginDialog(bool allowCancel = true, Action completionHandler = null)
        {
            LoginDialog(allowCancel, completionHandler);
        }

        public override void ShowMyRenmevikValidationDialog(bool allowCancel, Action completionHandler = null)
        {
            LoginDialog(allowCancel, completionHandler);
        }

        public IVideoComponentFactory VideoComponentFactory => m_videoComponentFactory;

        public ICaptureComponentFactory CaptureComponentFactory => m_captureComponentFactory;

        /// <summary>
        /// Alerts the end user of something with just a simple button to dismiss the alert.
        /// </summary>
        /// <param name="title">The title of the alert.</param>
        /// <param name="message">The message of the alert.</param>
        /// <param name="buttonText">The text for the button to dismiss the alert.</param>
        public override void AlertUser(string title, string message, string buttonText)
        {
            // Without a live activity the alert is dropped silently, since a dialog needs an
            // activity context.
            var currentContext = ApplicationViewModel.SystemUIHandlerStatic.ActivityContext as Context;
            if (currentContext == null || currentContext.Handle == IntPtr.Zero)
            {
                return;
            }

            using (var alert = new AlertDialog.Builder(currentContext, Resource.Style.Renmevik_Theme_Base_Light_Dialog_Translucent_SupportAppCompat))
            {
                alert.SetTitle(title);
                alert.SetMessage(message);
                alert.SetCancelable(true);

                // A negative button with no listener just dismisses the dialog.
                alert.SetNegativeButton(EasyCaptureStrings.IDS_OK, (IDialogInterfaceOnClickListener)null);
                alert.Create().Show();
            }
        }

        protected override void HandleLoginViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Need to protect against multiple handling of PropertyChangedEvents
            // which can happen as we don't unsubscribe after logout to be able to subscribe
            // again after login.
            if (m_applicationViewModel == null || m_applicationViewModel.SystemUIHandler == null ||
                m_applicationViewModel.LoginViewModel == null || m_applicationViewModel.ApplicationConfiguration == null ||
                m_applicationViewModel.LocalOrganizerViewModel == null)
            {
                return;
            }

            var currentContext = ApplicationViewModel.SystemUIHandlerStatic.ActivityContext as Context;

            // On a login change the local collection is cleared. A login shows the user name and
            // resumes when the saved settings carry a user name. A logout leads to the license
            // screen (introduction in an unbranded build) or to sign-in, unless the user is now
            // anonymous.
            if (BindableObject.IsProperty(sender, e, "IsUserLoggedIn"))
            {
                if (m_applicationViewModel.LocalOrganizerViewModel.BrowsingViewModel != null)
                {
                    // to fix the bug: after logout we are able to return to the login panel via the back button in the video list panel
                    m_applicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemCollection = null;
                }

                if (m_applicationViewModel.LoginViewModel.IsUserLoggedIn)
                {
                    DisplayUsername(m_applicationViewModel.LoginViewModel.UserName);
                    // Without a stored user name, Resume is not triggered here.
                    if (!string.IsNullOrEmpty(m_applicationViewModel.LoginViewModel.LoginSettings?.Username))
                    {
                        Resume();
                    }
                }
                else
                {
                    m_applicationViewModel.SystemUIHandler.LogInfo("ApplicationController --- HandleLoginViewModelPropertyChanged");
                    // A logout that leaves an anonymous session opens neither sign-in nor the
                    // license screen.
                    if (m_applicationViewModel.LoginViewModel.IsAnonymouslyLoggedIn)
                    {
                        return;
                    }

                    if (m_applicationViewModel.ApplicationConfiguration.ShowIntroduction && !m_applicationViewModel.ApplicationConfiguration.IsBranded)
                    {
                        if (!(currentContext is LicenseRequiredActivity))
                        {
                            var intent = new Intent(m_applicationContext, typeof(LicenseRequiredActivity));
                            intent.AddFlags(ActivityFlags.NewTask);
                            m_applicationContext.StartActivity(intent);
                        }
                    }
                    else
                    {
                        LoginDialog();
                    }
                }
            }
            else if (BindableObject.IsProperty(sender, e, "HasLoginFailed"))
            {
                // Before the app is initialized, status 9 (the license-server-outdated case in the
                // inline note) first lets Resume route. Sign-in is opened after any failed login.
                if (m_applicationViewModel.LoginViewModel.HasLoginFailed)
                {
                    // If the login has failed because the server is Outdated, then 
                    // we still want to go on, maybe move this to the PresenterController?
                    if (m_applicationViewModel.LoginViewModel.LoginResponse.OperationStatusAsInt == 9 /* LicenseServerIsOutdated */ && !m_applicationIsInitialized)
                    {
                        Resume();
                    }

                    LoginDialog();
                }
            }
            else if (BindableObject.IsProperty(sender, e, "IsAnonymouslyLoggedIn"))
            {
                // Runs on any change of IsAnonymouslyLoggedIn, in either direction, unless
                // ForceLogin is set.
                if (!m_applicationViewModel.ApplicationConfiguration.ForceLogin)
                {
                    Resume();
                }
            }

            // A separate check, not an else branch: an AccountId change updates the transaction
            // manager's account and reloads the local organizer.
            if (BindableObject.IsProperty(sender, e, "AccountId"))
            {
                TxManager.Instance.AccountId = m_applicationViewModel.LoginViewModel.AccountId;
                m_applicationViewModel.LocalOrganizerViewModel.Refresh();
            }
        }

        #region Private methods

        /// <summary>
        /// Sets the platform playback options, then builds the video and capture factories. It also
        /// loads saved IP camera settings into a capture-device enumerator and gives that
        /// enumerator the global logger.
        /// </summary>
        void CreateMediaComponentFactories()
        {
            // Register Capability settings
            PlatformVideoCapabilites.VideoPlayerType = VideoPlayerType.MediaPlayer;
            PlatformVideoCapabilites.VideoSurfaceType = VideoSurfaceType.TextureView;
            GenericCorePlayerBase.RefreshPositionOnDisabledLocalTimelineObjectsDelayMs = 1000; // 1s
            GenericCorePlayerBase.RefreshPositionOnDisabledRemoteTimelineObjectsDelayMs = 2000; // 2s

            // Register the platform's factory singleton
            IPlatformVideoComponentFactory platformVideoComponentFactory =
                new Renmevik.Component.MonoDroidMedia.VideoComponentFactory(m_applicationContext);
            // Must be set before the core video factory is constructed on the next line.
            Renmevik.Component.MediaCore.VideoComponentFactory.PlatformVideoComponentFactory = platformVideoComponentFactory;

            m_videoComponentFactory = new Renmevik.Component.MediaCore.VideoComponentFactory();

            IPlatformCaptureComponentFactory platformCaptureComponentFactory =
                new Renmevik.Component.MonoDroidMedia.CaptureComponentFactory();
            m_captureComponentFactory =
                new Renmevik.Component.MediaCore.CaptureComponentFactory(platformCaptureComponentFactory, m_videoComponentFactory);

            // The enumerator is requested for the IP capture kind; the cast assumes that kind
            // returns an IIPCaptureDeviceEnumerator.
            var captureDeviceEnumerator = (IIPCaptureDeviceEnumerator)m_captureComponentFactory.CreateCaptureDeviceEnumerator(CaptureDeviceEnumeratorKindEnum.IPCapture);
            IPCameraSettings.LoadIPCameraSettings(captureDeviceEnumerator);

            // ReSharper disable SuspiciousTypeConversion.Global
            captureDeviceEnumerator.ComponentLogger
                = (IComponentLogger)m_globalSystemUIHandler;
            // ReSharper restore SuspiciousTypeConversion.Global
        }

        /// <summary>
        /// Installs delegates that give new items a default name and tell whether an item still
        /// carries one.
        /// </summary>
        void InstallPresenterItemDefaultNameForApplication()
        {
            //set Local collection name
            PICollection.DefaultLocalCollectionNameStatic = EasyCaptureStrings.IDS_LOCAL_COLLECTION;

            //for Match
            m_applicationViewModel.PresenterContext.GlobalCacheManager.PresenterItemFactory.DefaultNameSetterForPIMatch = delegate (IPresenterItemMatch piMatch) {
                // A match is named from its creation date. The checker formats the same date and
                // compares, so a renamed match no longer counts as default-named.
                return Renmevik.Common.DataFormatter.FormatNameBasedOnDateTime(piMatch.CreatedDate);
            };

            m_applicationViewModel.PresenterContext.GlobalCacheManager.PresenterItemFactory.DefaultNameCheckerForPIMatch = delegate (IPresenterItemMatch piMatch) {
                return piMatch.Name == Renmevik.Common.DataFormatter.FormatNameBasedOnDateTime(piMatch.CreatedDate);
            };

            //for any scene
            m_applicationViewModel.PresenterContext.GlobalCacheManager.PresenterItemFactory.DefaultNameSetterForPIScene = delegate (IPresenterItemScene piScene) {
                // Scenes get an empty default name, and the checker counts any null or empty name
                // as the default.
                return string.Empty;
            };

            m_applicationViewModel.PresenterContext.GlobalCacheManager.PresenterItemFactory.DefaultNameCheckerForPIScene = delegate (IPresenterItemScene piScene) {
                return string.IsNullOrEmpty(piScene.Name);
            };
            //for Segment
            m_applicationViewModel.RemotePresenterContext.GlobalCacheManager.PresenterItemFactory.DefaultNameSetterForPISegment = m_applicationViewModel.PresenterContext.GlobalCacheManager.PresenterItemFactory.DefaultNameSetterForPISegment =
                delegate (IPresenterItemSegment piSegment) {
                    var currentScene = piSegment.ParentScene;

                    if (currentScene == null || currentScene.SegmentList == null)
                    {
                        return string.Empty;
                    }

                    // Names a segment after the key-position label plus the parent scene's current
                    // segment count. For example, with 3 segments the name is the label followed
                    // by " 3"; with no scene or segment list it is empty.
                    return string.Format(EasyCaptureStrings.IDS_KEY_POSITION + " {0}", piSegment.ParentScene.SegmentList.Count);
                };

            // The chained assignment installs one delegate on both the remote and local factories.
            // A name counts as default when it starts with the label and is at least the label
            // length plus 2 characters (space and one digit).
            m_applicationViewModel.RemotePresenterContext.GlobalCacheManager.PresenterItemFactory.DefaultNameCheckerForPISegment = m_applicationViewModel.PresenterContext.GlobalCacheManager.PresenterItemFactory.DefaultNameCheckerForPISegment =
                delegate (IPresenterItemSegment piSegment) {
                    // Suppose the puzzle is all KeyPosition...
                    return (piSegment.Name.StartsWith(EasyCaptureStrings.IDS_KEY_POSITION) && !(piSegment.Name.Length < EasyCaptureStrings.IDS_KEY_POSITION.Length + 2));
                };
        }

        /// <summary>
        /// Only branded builds get a controller. It is keyed by the package name, and the
        /// ChannelList changes it raises feed the deferred-action retry.
        /// </summary>
        void InstallBrandedNavigationController()
        {
            if (m_applicationViewModel?.ApplicationConfiguration?.IsBranded == true)
            {
                var productInfo = new ProductInfo()
                {
                    ProductId = m_applicationContext.PackageName
                };
                m_brandedNavigationController = new BrandedNavigationController(productInfo,
                    m_applicationViewModel.RemoteOrganizerViewModel, this, m_settingsManager.EasyCaptureSettings);

                m_brandedNavigationController.PropertyChanged += OnBrandedNavigationControllerPropertyChanged;
            }
        }

        /// <summary>
        /// Initializes the in-app subscription singleton with the configured product ids, the
        /// subscription state and the remote session manager.
        /// </summary>
        private void InitInAppPurchases()
        {
            if (m_applicationViewModel.ApplicationConfiguration.HasInAppPurchases)
            {
                var index = InAppSubscriptionViewModel.Instance;
                index.Initialize(m_applicationContext, m_applicationViewModel.ApplicationConfiguration.InAppProductIds, m_applicationViewModel.myRenmevikSubscription, m_applicationViewModel.RemotePresenterContext.SessionManager, SystemUIHandler); // GooglePlayBillingStrategy
            }
        }

        /// <summary>
        /// CanOpenTVContext waits for the branded channel list, so its arrival retries a pending
        /// shared-link open.
        /// </summary>
        private void OnBrandedNavigationControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, nameof(m_brandedNavigationController.ChannelList)))
            {
                OnApplicationStateChange();
            }
        }

        /// <summary>
        /// Sets the persister's logger to the global UI handler.
        /// </summary>
        private void InitSettingsPersister()
        {
            m_persister = new XmlVersionableSettingsPersister();
            m_persister.Logger = (IComponentLogger)m_globalSystemUIHandler;
        }
        protected void InitCommonFactory()
        {
        }

        /// <summary>
        /// Copies the build's resource flags and texts into the configuration, when a configuration
        /// exists. The scheduler's enabled state then follows CloudEnabled now and on later
        /// changes.
        /// </summary>
        void InitApplicationConfiguration()
        {
            if (m_applicationViewModel != null && m_applicationViewModel.ApplicationConfiguration != null)
            {
                ApplicationConfiguration configuration = (ApplicationConfiguration)m_applicationViewModel.ApplicationConfiguration;

                configuration.IsBranded = m_applicationContext.Resources.GetBoolean(Resource.Boolean.IsBranded);
                configuration.AllowAnonymousLogin = m_applicationContext.Resources.GetBoolean(Resource.Boolean.AllowAnonymousLogin);
                configuration.IsUnlockable = m_applicationContext.Resources.GetBoolean(Resource.Boolean.IsUnlockable);
                configuration.AllowFacebookSignIn = m_applicationContext.Resources.GetBoolean(Resource.Boolean.AllowFacebookSignIn);
                configuration.AllowShareTheApp = m_applicationContext.Resources.GetBoolean(Resource.Boolean.AllowShareTheApp);
                configuration.AllowSignUp = m_applicationContext.Resources.GetBoolean(Resource.Boolean.AllowSignUp);
                configuration.Disclaimer = m_applicationContext.Resources.GetString(Resource.String.Disclaimer);
                configuration.Eula = m_applicationContext.Resources.GetString(Resource.String.Eula);
                configuration.ForceMyRenmevik = m_applicationContext.Resources.GetBoolean(Resource.Boolean.ForceMyRenmevik);
                configuration.ShowDisclaimer = m_applicationContext.Resources.GetBoolean(Resource.Boolean.ShowDisclaimer);
                configuration.ShowEula = m_applicationContext.Resources.GetBoolean(Resource.Boolean.ShowEula);
                // The web addresses are the back-end's pages: relative ones follow the server setting.
                System.Uri server = new System.Uri(DefaultServer.ProductionUrl);
                // System.Uri resolves a relative resource value against the production server and
                // uses an absolute one as it is.
                configuration.ShareTheAppLinkAndroid = new System.Uri(server, m_applicationContext.Resources.GetString(Resource.String.ShareTheAppLinkAndroid)).ToString();
                configuration.ShareTheAppLinkiOS = new System.Uri(server, m_applicationContext.Resources.GetString(Resource.String.ShareTheAppLinkiOS)).ToString();
                configuration.WebNavigationUrl = new System.Uri(server, m_applicationContext.Resources.GetString(Resource.String.WebNavigationUrl)).ToString();

                // The initial value. ApplicationConfiguration_PropertyChanged keeps it in step
                // from here on.
                SynchronizationScheduler.Instance.Enabled = configuration.CloudEnabled;

                configuration.PropertyChanged += ApplicationConfiguration_PropertyChanged;
            }
        }

        /// <summary>
        /// Mirrors CloudEnabled into the synchronization scheduler. When ShowAllVideosMenu changes,
        /// it asks a live activity that has a drawer to rebuild it.
        /// </summary>
        private void ApplicationConfiguration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "CloudEnabled"))
            {
                if (m_applicationViewModel != null && m_applicationViewModel.ApplicationConfiguration != null)
                {
                    SynchronizationScheduler.Instance.Enabled = m_applicationViewModel.ApplicationConfiguration.CloudEnabled;
                }
            }
            if (BindableObject.IsProperty(sender, e, "ShowAllVideosMenu"))
            {
                var currentContext = ApplicationViewModel.SystemUIHandlerStatic.ActivityContext as Context;
                if (currentContext is IActivityUpdateDrawer && currentContext.Handle != IntPtr.Zero)
                {
                    ((IActivityUpdateDrawer)currentContext).UpdateDrawer();
                }
            }
        }

        /// <summary>
        /// Acts on a change of IsConnectedTo to true. It first retries a pending shared-link open.
        /// With a live activity and an invalid subscription that the configuration cares about, it
        /// sends the user to the license screen or the validation dialog, and then records an
        /// analytics event.
        /// </summary>
        protected override void OnMyRenmevikSubscriptionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (m_applicationViewModel != null && m_applicationViewModel.myRenmevikSubscription != null && m_applicationViewModel.ApplicationConfiguration != null)
            {
                // Technically, this should be deactivated when we go into the .. context?
                if (BindableObject.IsProperty(sender, e, "IsConnectedTo"))
                {
                    if (m_applicationViewModel.myRenmevikSubscription.IsConnectedTo)
                    {
                        OnApplicationStateChange();
                        var category = StatisticsTrackingEventCategory.General.ToString();
                        var action = StatisticsTrackingEventAction.Success.ToString();
                        var label = StatisticsTrackingEventLabel.AlreadyLocked.ToString();

                        AppCompatActivity currentContext = null;
                        if (ApplicationViewModel.SystemUIHandlerStatic.ActivityContext is AppCompatActivity)
                        {
                            currentContext = (AppCompatActivity)ApplicationViewModel.SystemUIHandlerStatic.ActivityContext;
                        }
                        if (!(currentContext is null) && currentContext.Handle != IntPtr.Zero)
                        {
                            if (!m_applicationViewModel.myRenmevikSubscription.IsValid)
                            {
                                // Applies when ForceMyRenmevik is set, or a branded unlockable
                                // build has a subscription, or an unbranded build has a
                                // subscription. For example, an unbranded build with an expired
                                // subscription goes on with the label Expired.
                                if (m_applicationViewModel.ApplicationConfiguration.ForceMyRenmevik || (m_applicationViewModel.ApplicationConfiguration.IsBranded && m_applicationViewModel.ApplicationConfiguration.IsUnlockable && m_applicationViewModel.myRenmevikSubscription.HasSubscription) || (!m_applicationViewModel.ApplicationConfiguration.IsBranded && m_applicationViewModel.myRenmevikSubscription.HasSubscription))
                                {
                                    // Label priority: no subscription (reachable only through
                                    // ForceMyRenmevik), then expired, then quota exceeded, then
                                    // Unlock. AlreadyLocked stays only when the subscription is
                                    // valid or this block is skipped.
                                    if (!m_applicationViewModel.myRenmevikSubscription.HasSubscription)
                                    {
                                        label = StatisticsTrackingEventLabel.LoggedIn.ToString();
                                    }
                                    else if (m_applicationViewModel.myRenmevikSubscription.HasExpired)
                                    {
                                        label = StatisticsTrackingEventLabel.Expired.ToString();

                                    }
                                    else if (m_applicationViewModel.myRenmevikSubscription.IsQuotaExceeded)
                                    {
                                        label = StatisticsTrackingEventLabel.QuotaExceeded.ToString();

                                    }
                                    else
                                    {
                                        label = StatisticsTrackingEventLabel.Unlock.ToString();

                                    }
                                    // With in-app purchases the user goes to the license screen,
                                    // unless it is already showing.
                                    if (m_applicationViewModel.ApplicationConfiguration.HasInAppPurchases)
                                    {
                                        if (!(currentContext is LicenseRequiredActivity))
                                        {
                                            var intent = new Intent(m_applicationContext, typeof(LicenseRequiredActivity));
                                            intent.AddFlags(ActivityFlags.NewTask);
                                            m_applicationContext.StartActivity(intent);
                                        }
                                    }
                                    else
                                    {
                                        // Errors from showing the fragment are logged rather than
                                        // thrown.
                                        try
                                        {
                                            var myRenmevikSubscriptionValidationDialogFragment = myRenmevikSubscriptionValidationDialog.CreateDialog();
                                            myRenmevikSubscriptionValidationDialogFragment.Show(currentContext.SupportFragmentManager, "myRenmevikSubscriptionValidationDialog");

                                        }
                                        catch (Exception ex)
                                        {
                                            if (m_globalSystemUIHandler != null)
                                            {
                                                m_globalSystemUIHandler.LogError("couldn't present the subscription validity dialog", ex);
                                            }
                                        }
                                    }
                                }
                            }
                            (currentContext.Application as RenmevikExpressApplication).SendGoogleAnalyticsEvent(category, action, label);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the dispatcher. Settings are read first, so the login view model has them. With
        /// network and a saved automatic-login id, it tries automatic login; otherwise, or offline,
        /// it goes straight to Resume.
        /// </summary>
        public override void ProcessLogin()
        {
            ExtendedDispatcher.Dispatcher.BeginInvoke(() => {
                ReadLoginSettings();
                ReadEasyCaptureSettings();
                // We launch the login verification process in a different Task since it starts dialog which react on user input.
                if (NetworkInformation.Instance.IsNetworkAvailable)
                {
                    // The automatic login's outcome arrives through the login property-change
                    // handler, not through a return value here.
                    if (!string.IsNullOrEmpty(m_applicationViewModel.LoginViewModel.LoginSettings.AutomaticLoginId))
                    {
                        // this will not show a dialog if login fails - OR - launch myRenmevik/login
                        // But a failed login will NOT lead to a logout
                        m_applicationViewModel.LoginViewModel.TryAutomaticLogin();
                        // The HandleLoginViewModelPropertyChanged is no longer registered when the user has manually logged in!!!
                    }
                    else
                    {
                        Resume();
                    }
                }
                else
                {
                    Resume();
                }
            });
        }

        /// <summary>
        /// Assigns the settings objects that the later steps (transaction manager, tagger, branded
        /// controller) read from the settings manager.
        /// </summary>
        void InitializeSettingsPhase2()
        {
            // Create instances of settings loaded from file or default construct if not existing yet.
            m_settingsManager.EasyCaptureSettings = ReadEasyCaptureSettingsInternal();
            m_settingsManager.LoginSettings = ReadLoginSettingsInternal();
            m_settingsManager.DrawingSettings = ReadDrawingSettingsInternal();
        }

        /// <summary>
        /// Points the transaction manager at the account, logger and local presenter context's
        /// media manager and session. The library and media paths all use one local folder.
        /// </summary>
        void InitializeTxManager(IComponentLogger componentLogger)
        {
            // Our TxManager must be initialized as soon as possible.
            // It's the singleton of the Presenter Library and must be known as such!
            TxManager.Instance.AccountId = m_settingsManager.LoginSettings.AccountId;
            TxManager.Instance.ComponentLogger = componentLogger;

            TxManager.Instance.MediaManager = m_applicationViewModel.PresenterContext.MediaManager;
            TxManager.Instance.LibrarySession = m_applicationViewModel.PresenterContext.LibrarySession;

            // The local store and its media live in one folder of the device's app data, as the
            // remote context has its own.
            string localPath = System.IO.Path.Combine(m_applicationContext.FilesDir.AbsolutePath, "Renmevik", "Local");
            // The same folder under the app's files directory serves as both media base and
            // library path.
            TxManager.Instance.MediaBasePath = localPath;
            TxManager.Instance.LibraryPath = localPath;
            // The media directories are redirected only when the media manager is the concrete
            // Session.MediaManager.
            if (m_applicationViewModel.PresenterContext.MediaManager is Renmevik.Model.Session.MediaManager mediaManager)
            {
                mediaManager.DocumentDirBasePath = localPath;
                mediaManager.MediaRootDirBasePath = localPath;
                mediaManager.CachedMediaDirBasePath = localPath;
                mediaManager.DataCaptureTemplateDirPath = localPath;
            }
        }

        /// <summary>
        /// Keeps the scheduler's cellular permission in step with the user setting.
        /// </summary>
        void EasyCaptureSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "UseCellularData"))
            {
                SynchronizationScheduler.Instance.AllowOnCellularData = m_easyCaptureSettings.UseCellularData;
            }
        }

        /// <summary>
        /// Loads the settings once, starts auto-saving them and subscribes to their changes. The
        /// null check ensures the handler is attached only once, and the current cellular value is
        /// pushed to the scheduler right away.
        /// </summary>
        IEasyCaptureSettings ReadEasyCaptureSettingsInternal()
        {
            if (m_easyCaptureSettings == null)
            {
                m_easyCaptureSettings = (EasyCaptureSettings)m_persister.LoadSettings(typeof(EasyCaptureSettings));
                m_persister.StartAutoSaveSettings(m_easyCaptureSettings);
                m_easyCaptureSettings.PropertyChanged += EasyCaptureSettings_PropertyChanged;
                SynchronizationScheduler.Instance.AllowOnCellularData = m_easyCaptureSettings.UseCellularData;
            }
            return m_easyCaptureSettings;
        }

        /// <summary>
        /// Loads the activation settings with auto-save and gives the activation view model its
        /// product identity, device id and device name. It also subscribes to activation results
        /// and shares the activation view model with the configuration.
        /// </summary>
        void InitActivationSettings()
        {
            var actSettings = (ActivationSettings)m_persister.LoadSettings(typeof(ActivationSettings));
            m_persister.StartAutoSaveSettings(actSettings);

            m_applicationViewModel.ActivationViewModel.ActivationSettings = actSettings;

            var prodId = new Guid("00000000-0000-0000-0000-000000000000");
            m_applicationViewModel.ActivationViewModel.ActivationProductId = prodId;

            var key = "<RSAKeyValue><Modulus>ACTIVATION_PUBLIC_KEY_MODULUS</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
            m_applicationViewModel.ActivationViewModel.ActivationProductPublicKey = key;

            // The device id is logged and also copied into the client app info when one exists.
            var deviceId = SystemInfo.DeviceId;
            ApplicationViewModel.SystemUIHandler.LogInfo("DeviceId=" + deviceId);
            m_applicationViewModel.ActivationViewModel.DeviceId = deviceId;

            if (ApplicationCoreState.Instance.ClientAppInfo != null)
            {
                ApplicationCoreState.Instance.ClientAppInfo.DeviceId = deviceId;
            }

            // The device name is the manufacturer and model joined by a space.
            m_applicationViewModel.ActivationViewModel.DeviceName = Build.Manufacturer + " " + Build.Model;

            m_applicationViewModel.ActivationViewModel.ActivateFinished += HandleActivationFinished;
            m_applicationViewModel.ActivationViewModel.ActivateFailed += HandleActivationFailed;
            ((ApplicationConfiguration)m_applicationViewModel.ApplicationConfiguration).ActivationViewModel = m_applicationViewModel.ActivationViewModel;
        }

        /// <summary>
        /// Success resumes navigation and SubscriptionExpired does nothing. Quota-reached asks
        /// whether to manage devices, and other known failures show their message; both then log
        /// out. Any other status shows nothing.
        /// </summary>
        protected override void HandleActivationFinished(object sender, CreateActivationOperationStatusEnum status)
        {
            if (status == CreateActivationOperationStatusEnum.Success)
            {
                Resume();
            }
            else if (status == CreateActivationOperationStatusEnum.ActivationQuotaReached)
            {
                // The confirmation is raised from a new thread. Only the browser launch is posted
                // back to the dispatcher, since it uses the current activity.
                var thread = new Thread(delegate ()
                {
                    SystemUIHandler.LocalShellHandler.Confirm(null, SessionCommonViewModelStrings.IDS_SIGNIN_ACTIVATIONQUOTAREACHED, SessionCommonViewModelStrings.IDS_OK, SessionCommonViewModelStrings.IDS_SIGNIN_MANAGEDEVICES,
                    ok => {
                        if (!ok) //Manage Devices
                        {
                            //Redirection to the web browser for managing the devices here ?
                            ExtendedDispatcher.Dispatcher.BeginInvoke(() => {

                                var currentContext = ApplicationViewModel.SystemUIHandlerStatic.ActivityContext as AppCompatActivity;

                                // https is used unless the server base URL contains the substring
                                // tested here.
                                var https = !WebServiceClientMobileAdapter.ServerBaseUrl.Contains("dcpdev");

                                var interlocutor = new PermaLinkBuilder(https);
                                var fullURL = interlocutor.BuildPermaLink(PermaLinkTarget.RedirectToStore, new AppTrackingInfoBase(StatisticsAppType.AndroidStore)
                                {
                                    Edition = currentContext.PackageName,
                                    AppVersion = currentContext.PackageManager.GetPackageInfo(currentContext.PackageName, default(PackageInfoFlags)).VersionName,
                                });

                                Intent i = new Intent(Intent.ActionView, Uri.Parse(fullURL));
                                // NoHistory keeps the browser launch out of the back stack once
                                // the user leaves it.
                                i.AddFlags(ActivityFlags.NoHistory);
                                currentContext.StartActivity(i);
                            });
                        }

                        // Logout follows either answer, after the browser launch has only been
                        // posted.
                        Logout(); // It should be safe to run this on the main looper

                    }); //"You have reached your maximum number of active devices for your Renmevik account. Would you like to manage your devices?"
                });
                thread.Start();
            }
            else if (status == CreateActivationOperationStatusEnum.SubscriptionExpired)
            {
            }
            else
            {
                // Each listed status shows its message and logs out when confirmed.
                var errorThread = new Thread(delegate ()
                {
                    switch (status)
                    {
                        case CreateActivationOperationStatusEnum.ActivationQuotaReached:
                            SystemUIHandler.LocalShellHandler.Confirm(null, SessionCommonViewModelStrings.IDS_SIGNIN_ACTIVATIONQUOTAREACHED, SessionCommonViewModelStrings.IDS_OK, null, ok => Logout());
                            break;
                        case CreateActivationOperationStatusEnum.ClockMismatch:
                            SystemUIHandler.LocalShellHandler.Confirm(null, SessionCommonViewModelStrings.IDS_SIGNIN_CLOCKMISMATCH, SessionCommonViewModelStrings.IDS_OK, null, ok => Logout());
                            break;
                        case CreateActivationOperationStatusEnum.SubscriptionExpired:
                            SystemUIHandler.LocalShellHandler.Confirm(null, SessionCommonViewModelStrings.IDS_SIGNIN_SUBSCRIPTIONEXPIRED, SessionCommonViewModelStrings.IDS_OK, null, ok => Logout());
                            break;
                        case CreateActivationOperationStatusEnum.LicenseMissing:
                            SystemUIHandler.LocalShellHandler.Confirm(null, SessionCommonViewModelStrings.IDS_SIGNIN_LICENSEMISSING, SessionCommonViewModelStrings.IDS_OK, null, ok => Logout());
                            break;
                        case CreateActivationOperationStatusEnum.ProductNotAllowed:
                            SystemUIHandler.LocalShellHandler.Confirm(null, SessionCommonViewModelStrings.IDS_SIGNIN_PRODUCTNOTALLOWED, SessionCommonViewModelStrings.IDS_OK, null, ok => Logout());
                            break;
                        case CreateActivationOperationStatusEnum.TrialQuotaReached:
                            SystemUIHandler.LocalShellHandler.Confirm(null, SessionCommonViewModelStrings.IDS_SIGNIN_TRIALQUOTAREACHED, SessionCommonViewModelStrings.IDS_OK, null, ok => Logout());
                            break;
                        default:
                            break;
                    }
                });

                errorThread.Start();
            }
        }

        #endregion

        //change from system wide status to application only status.
        protected override void OnApplicationStateChange()
        {
            // Any application state change retries the pending shared-link open.
            TryExecuteDeferredAction();
        }

        /// <summary>
        /// An action whose condition still fails stays pending for the next state change. One that
        /// succeeds is posted to the dispatcher and cleared, so it runs once.
        /// </summary>
        private void TryExecuteDeferredAction()
        {
            lock (m_criticalSection)
            {
                if (m_deferredAction == null)
                    return;
                // The condition is evaluated inside the lock.
                bool wasApplied = m_deferredAction.CanExecuteAction();

                if (wasApplied)
                {
                    ExtendedDispatcher.Dispatcher.BeginInvoke(m_deferredAction.Action);
                    m_deferredAction = null;
                }
            }
        }

        /// <summary>
        /// Returns true when the link is opened at once. Otherwise it stores a deferred open that
        /// replaces any earlier one, retried with CanOpenTVContext as its condition, and returns
        /// false.
        /// </summary>
        public bool TryOrScheduleOpenTVContext(String url)
        {
            if (CanOpenTVContext())
            {
                OpenTVContext(url);
                return true;
            }
            m_deferredAction = new DeferredAction();
            m_deferredAction.Action = () => {
                OpenTVContext(url);
            };
            m_deferredAction.CanExecuteAction = CanOpenTVContext;
            return false;
        }

        /// <summary>
        /// Resolves the link into an application context and checks access rights, trying a token
        /// upgrade for limited-access links. Retrieval failure, an unsupported link or a failed
        /// open falls back to the browser; missing rights only alerts the user.
        /// </summary>
        private async void OpenTVContext(String url)
        {
            this.m_applicationViewModel.SystemUIHandler.LogInfo("Entering OpenTVContext with URL");
            ApplicationContextRetriever contextRetriever = new ApplicationContextRetriever(ApplicationViewModel.RemotePresenterContext.SessionManager, url);

            var appContext = await contextRetriever.TryRetrieveApplicationContextAsync();
            if (appContext == null)
            {
                this.m_applicationViewModel.SystemUIHandler.LogError(string.Format("OpenTVContext: Unable to retrieve context from {0} - fallback on browser", url));
                OpenInBrowser(url);
                return;
            }

            // Compared with false, so only a definite false sends the link to the browser.
            if (contextRetriever.IsSupportedByApps == false)
            {
                this.m_applicationViewModel.SystemUIHandler.LogError("OpenTVContext: The URL is not supported by the app - fallback on browser");
                OpenInBrowser(url);
                return;
            }

            bool hasRightsToContent = true;
            var accessFlag = await contextRetriever.RetrieveContextAccesRightsAsync();
            // Any value other than exactly Read counts as having no rights.
            if (accessFlag != ContentAccessFlags.Read)
            {
                hasRightsToContent = false;
                this.m_applicationViewModel.SystemUIHandler.LogWarning("OpenTVContext: User has no rights to content");
                if (contextRetriever.HasLimitedAccess)
                {
                    this.m_applicationViewModel.SystemUIHandler.LogInfo("OpenTVContext: Link contains AccessId - Attempting token upgrade");
                    hasRightsToContent = await contextRetriever.UpgradeSecurityTokenForLimitedAccess();
                    if (hasRightsToContent == false)
                    {
                        this.m_applicationViewModel.SystemUIHandler.LogWarning("OpenTVContext: Failed in upgrading security token");
                    }
                }
                else
                {
                    this.m_applicationViewModel.SystemUIHandler.LogWarning("OpenTVContext: Link does not cotain AccessId");
                }
            }

            if (hasRightsToContent == false)
            {
                this.AlertUser(string.Empty, EasyCaptureStrings.IDS_ERROR_SHARELINK_NO_RIGHTS, EasyCaptureStrings.IDS_OK);
                return;
            }

            // Tries the branded and then the subscription organizer; failure falls back to the
            // browser.
            bool opened = await DoOpenTVContext(appContext);
            if (opened == false)
            {
                this.m_applicationViewModel.SystemUIHandler.LogInfo(string.Format("OpenTVContext: Failed in opening proper  context for ({0}) - fallback on browser ", appContext));
                OpenInBrowser(url);
                return;
            }
        }
        private void OpenInBrowser(string url)
        {

            // A selector for the browser app category, with the link as its data, so the URL opens
            // in a browser rather than back in this app.
            Intent intent = Intent.MakeMainSelectorActivity(Intent.ActionMain, Intent.CategoryAppBrowser);
            intent.AddFlags(ActivityFlags.NewTask);
            intent.SetData(Uri.Parse(url));
            m_applicationContext.StartActivity(intent);
        }

        /// <summary>
        /// Same scheduling as the URL overload, but reports nothing back to the caller.
        /// </summary>
        public void TryOrScheduleOpenTVContext(IApplicationContext applicationContext)
        {
            if (CanOpenTVContext())
            {
                OpenTVContext(applicationContext);
                return;
            }
            m_deferredAction = new DeferredAction();
            m_deferredAction.Action = () => {
                OpenTVContext(applicationContext);
            };
            m_deferredAction.CanExecuteAction = CanOpenTVContext;
        }

        /// <summary>
        /// The context is already known, so it checks rights only. It has no token upgrade and no
        /// browser fallback, and a failed open is only logged.
        /// </summary>
        private async void OpenTVContext(IApplicationContext applicationContext)
        {
            this.m_applicationViewModel.SystemUIHandler.LogInfo("Entering OpenTVContext with application context");

            var accessFlag = await ApplicationContextRetriever.RetrieveContextAccesRightsAsync(ApplicationViewModel.RemotePresenterContext.SessionManager, applicationContext);
            if (accessFlag != ContentAccessFlags.Read)
            {
                this.AlertUser(string.Empty, EasyCaptureStrings.IDS_ERROR_SHARELINK_NO_RIGHTS, EasyCaptureStrings.IDS_OK);
                return;
            }

            bool opened = await DoOpenTVContext(applicationContext);
            if (opened == false)
            {
                this.m_applicationViewModel.SystemUIHandler.LogInfo(string.Format("OpenTVContext: Failed in opening proper  context for ({0})", applicationContext));
                return;
            }
        }
        /// <summary>
        /// Decides whether a shared link can be opened now. The rules tighten with configuration.
        /// ForceMyRenmevik needs a valid and connected subscription. ForceLogin needs a real login
        /// with a user name. Otherwise any login, anonymous or not, is enough.
        /// </summary>
        private bool CanOpenTVContext()
        {
            // Example: with ForceLogin, a named logged-in user whose subscription is not yet
            // connected gets false. The later IsConnectedTo change runs OnApplicationStateChange
            // and retries.
            bool isConnected = false;

            var applicationConfig = this.m_applicationViewModel.ApplicationConfiguration;
            var loginViewModel = this.m_applicationViewModel.LoginViewModel;
            var myRenmevikConnectionStatus = this.m_applicationViewModel.myRenmevikSubscription;
            if (applicationConfig.ForceMyRenmevik)
            {
                isConnected = myRenmevikConnectionStatus.IsValid && myRenmevikConnectionStatus.IsConnectedTo;
                this.m_applicationViewModel.SystemUIHandler.LogInfo(string.Format("Application CanOpenTVContext - Force myRenmevik: Valid {0} Connected {1} isConnected {2}",
                    myRenmevikConnectionStatus.IsValid,
                    myRenmevikConnectionStatus.IsConnectedTo,
                    isConnected));
            }
            else if (applicationConfig.ForceLogin)
            {
                isConnected = loginViewModel.IsUserLoggedIn && !string.IsNullOrEmpty(loginViewModel.UserName);
                this.m_applicationViewModel.SystemUIHandler.LogInfo(string.Format("Application CanOpenTVContext - Force Login: LoggedIn {0} Username {1} isConnected {2}",
                    loginViewModel.IsUserLoggedIn,
                    !string.IsNullOrEmpty(loginViewModel.UserName),
                    isConnected));
            }
            else
            {
                isConnected = loginViewModel.IsAnonymouslyLoggedIn || loginViewModel.IsUserLoggedIn;
                this.m_applicationViewModel.SystemUIHandler.LogInfo(string.Format("Application CanOpenTVContext - No constraint: Anonymous LoggedIn {0}  isConnected {1}",
                    loginViewModel.IsAnonymouslyLoggedIn,
                    isConnected));
            }

            if (!isConnected)
                return false;

            // A real login must also wait until the subscription state has been retrieved.
            if (loginViewModel.IsUserLoggedIn
                && !myRenmevikConnectionStatus.IsConnectedTo)
            {
                this.m_applicationViewModel.SystemUIHandler.LogInfo("Waiting for myRenmevikSubscription retrieval");
                return false;
            }

            // A branded build also waits for its channel list, which
            // OnBrandedNavigationControllerPropertyChanged reports.
            if (m_brandedNavigationController != null &&
                m_brandedNavigationController.ChannelList == null)
            {
                this.m_applicationViewModel.SystemUIHandler.LogInfo(string.Format("Application CanOpenTVContext - Branded channel list not available"));
                return false;
            }
            return true;
        }


        /// <summary>
        /// Tries the branded navigation first when a branded controller exists, then the
        /// subscription panel; false when neither accepts the context.
        /// </summary>
        private async Task<bool> DoOpenTVContext(IApplicationContext applicationContext)
        {
            bool isApplied = false;
            if (m_brandedNavigationController != null)
            {
                isApplied = await OpenBrandedOrganizerContext(applicationContext);
            }

            if (!isApplied)
            {
                isApplied = OpenSubscriptionOrganizerContext(applicationContext);
            }

            if (!isApplied)
            {
                this.m_applicationViewModel.SystemUIHandler.LogInfo(string.Format("OpenTVContext: Failed in opening proper Organizer context for ({0})", applicationContext));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Needs the subscriptions menu. The current tagger is disposed before the intent is built,
        /// so it is gone even if the context then cannot be added to the intent.
        /// </summary>
        bool OpenSubscriptionOrganizerContext(IApplicationContext context)
        {
            if (this.m_applicationViewModel.ApplicationConfiguration.ShowSubscriptionsMenu == false)
            {
                this.m_applicationViewModel.SystemUIHandler.LogWarning("OpenSubscriptionOrganizerContext: Failed because user has no subscription panel");
                return false;
            }

            ResetApplicationContext();

            var intent = new Intent(m_applicationContext, typeof(SubscriptionActivity));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop | ActivityFlags.NewTask | ActivityFlags.ClearTask);
            // The context travels to SubscriptionActivity as intent extras. ClearTask starts a
            // fresh task, and a false result stops before any activity starts.
            var isValid = TvContextRecreationHelper.AddTvContextAsExtraTo(context, intent);
            if (isValid == false)
            {
                this.m_applicationViewModel.SystemUIHandler.LogWarning("OpenSubscriptionOrganizerContext: Failed because application context could not be pushed to intent");
                return false;
            }

            m_applicationContext.StartActivity(intent);
            this.m_applicationViewModel.SystemUIHandler.LogInfo(string.Format("OpenSubscriptionOrganizerContext has completed successfully"));
            return true;
        }

        /// <summary>
        /// Runs synchronously; the TaskCompletionSource only wraps the result. The context's
        /// channel must be in the channel list before anything changes.
        /// </summary>
        Task<bool> OpenBrandedOrganizerContext(IApplicationContext context)
        {
            TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();

            if (m_brandedNavigationController?.ChannelList == null)
            {
                // the list was not yet initialized
                taskCompletionSource.TrySetResult(false);
                return taskCompletionSource.Task;
            }
            // A channel outside the branded list is refused without resetting the tagger.
            if (m_brandedNavigationController.ChannelList.Find(obj => obj.Id == context.ChannelId) == null)
            {
                this.m_applicationViewModel.SystemUIHandler.LogWarning("OpenBrandedOrganizerContext: Failed because application context refers to a non-listed channel");
                taskCompletionSource.TrySetResult(false);
                return taskCompletionSource.Task;
            }
            ResetApplicationContext();
            // The channel is selected on the controller before the navigation tree activity
            // starts. If the extras then fail, the selection is already changed.
            m_brandedNavigationController.ChannelId = context.ChannelId;

            var intent = new Intent(m_applicationContext, typeof(NavigationTreeRootActivity));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop | ActivityFlags.NewTask | ActivityFlags.ClearTask);
            var isValid = TvContextRecreationHelper.AddTvContextAsExtraTo(context, intent);
            if (isValid == false)
            {
                this.m_applicationViewModel.SystemUIHandler.LogWarning("OpenBrandedOrganizerContext: Failed because application context could not be pushed to intent");
                taskCompletionSource.TrySetResult(false);
                return taskCompletionSource.Task;
            }

            m_applicationContext.StartActivity(intent);
            this.m_applicationViewModel.SystemUIHandler.LogInfo(string.Format("OpenBrandedOrganizerContext has completed successfully"));

            taskCompletionSource.TrySetResult(true);
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Disposes and drops the current tagger view model, so an opened link starts without it.
        /// </summary>
        private void ResetApplicationContext()
        {
           if (this.m_applicationViewModel.TaggerViewModel != null)
            {
                this.m_applicationViewModel.TaggerViewModel.Dispose();
                this.m_applicationViewModel.TaggerViewModel = null;
            }
        }

        /// <summary>
        /// This methos has the true purpose to unlock the File access to preview docs files previously opened and closed.
        /// once no needed anymore this method break down and will be erase only with care to manage the History backup that keep the access locked to the file
        /// </summary>
        void CleanFileBackedMemoryFiles()
        {
            // Any exception is discarded, so a cleanup failure stays inside this dispatcher
            // callback posted by the constructor.
            try
            {
                Renmevik.Common.FileBackedMemory.CleanRepository();
            }
            catch { }
        }
    }
}
