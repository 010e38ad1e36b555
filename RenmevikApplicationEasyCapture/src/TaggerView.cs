/*
 * Lays out and drives the tagger screen on Android. It is a FrameLayout that hosts the video
 * player, the presenter item navigator, a splitscreen comparison view and the live replay
 * overlays, plus toolbar, search and screen recorder widgets that it looks up by resource id. The
 * owner supplies view models through the TaggerViewModel, ScreenRecorderViewModel,
 * LiveReplayViewModel and TaggerViewModelConfiguration properties; the first three setters unhook
 * the previous model and hook change handlers on the new one. Layout-related notifications and
 * OnSizeChanged all lead into DoLayout, which sizes each child from the device orientation, the
 * video aspect ratio and the navigator and search state, then refreshes the toolbar buttons. A
 * splitscreen session exists exactly while m_videoCompositionViewModel is non-null, and blocking
 * confirmations run on worker threads that post their outcome back through ExtendedDispatcher.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Component.ReporterLib;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel.Session;
using Renmevik.ViewModel.Tagger;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Expected call order for callers: construct (which adds the child views), call InitializeLate
    /// once the toolbar views exist, assign TaggerViewModel and the other models, then call
    /// RegisterUIEventHandlers(true). The setters and the register method dereference fields that
    /// only InitializeLate assigns, so calling them earlier throws.
    /// </summary>
    public class TaggerView : CommandBindingSourceFrameLayout
    {
        ITaggerViewModel m_taggerViewModel;
        TaggerViewModelConfiguration m_taggerViewModelConfiguration;
        IScreenRecorderViewModel m_screenRecorderViewModel;
        ILiveReplayViewModel m_liveReplayViewModel;
        /// <summary>
        /// Non-null exactly while a splitscreen comparison is open; IsSplitscreen() reports this,
        /// and many button updates hide controls based on it. It is either taken from the tagger
        /// view model in the TaggerViewModel setter or created by CreateVideoCompositionViewModel.
        /// </summary>
        IVideoCompositionViewModel m_videoCompositionViewModel;

        Renmevik.Application.EasyCapture.Tagger.ScreenRecorderBar m_screenRecorderBar;
        Renmevik.Application.EasyCapture.Tagger.ScreenRecorderTimer m_screenRecorderTimer;
        global::Android.Widget.LinearLayout m_toolbar;
        PlayerView m_playerView;
        MatchNavigatorView m_matchNavigatorView;
        SplitscreenView m_splitscreenView;
        LiveReplayPreviewView m_liveReplayPreviewView;
        LiveReplayRecorderBar m_liveReplayRecorderBar;
        LiveReplayStatusView m_liveReplayStatusView;
        Android.Views.View m_searchBar;
        SearchView m_searchView;
        MatchNavigatorColorFilterView m_colorFilterView;
        ImageButton m_closeTaggerButton;
        ImageButton m_matchNavigatorButton;
        ImageButton m_togglePauseAtStillshotButton;
        ImageButton m_togglePlayEventsButton;
        ImageButton m_searchButton;
        ImageButton m_createSplitScreenButton;
        TextView m_matchNavigatorButtonText;
        /// <summary>
        /// Created in RegisterUIEventHandlers(true) and disposed and nulled on unregister.
        /// PlaySound checks for null, so a shutter sound that arrives while unregistered is
        /// silently dropped.
        /// </summary>
        SoundPool m_soundPool;
        /// <summary>
        /// Maps a raw resource id to the sample id returned by SoundPool.Load, so callers can play
        /// sounds by their resource id.
        /// </summary>
        Dictionary<int, int> m_soundMap;
        /// <summary>
        /// These parameter objects hold only the 200x200 placeholder sizes set in Initialize;
        /// DoLayout replaces each child's LayoutParameters with fresh objects and never reads these
        /// fields again.
        /// </summary>
        FrameLayout.LayoutParams m_playerLayoutParams;
        FrameLayout.LayoutParams m_matchNavigatorLayoutParams;
        FrameLayout.LayoutParams m_splitscreenLayoutParams;
        FrameLayout.LayoutParams m_liveReplayPreviewLayoutParams;
        FrameLayout.LayoutParams m_liveReplayStatusLayoutParams;
        /// <summary>
        /// Holds the latest dialog of each kind so that its OK button can hide it; each new save or
        /// error notification builds a new dialog and overwrites the reference.
        /// </summary>
        AlertDialog m_didSaveDialog;
        AlertDialog m_errorDialogBox;
        /// <summary>
        /// Shared timer that Search uses to defer running a query by 100 ms.
        /// </summary>
        LastActionDispatcherTimer m_lastActionDispatcherTimer = new LastActionDispatcherTimer();
        /// <summary>
        /// Set only around the IsExpanded change in OnSizeChanged, so that layout-related tagger
        /// notifications raised during that assignment do not start a DoLayout; OnSizeChanged runs
        /// its own layout right afterwards.
        /// </summary>
        bool m_ignoreNotifications;
        /// <summary>
        /// Null until the first OnSizeChanged with a positive width and height. After that it holds
        /// the last seen orientation, so the navigator is expanded or collapsed only when the
        /// orientation actually flips.
        /// </summary>
        bool? m_wasDeviceHorizontal;
        /// <summary>
        /// These two fields let UpdateViewBoxManagerStretchMode change the stretch mode only on the
        /// first call and on orientation flips. That way a mode set elsewhere is not overwritten on
        /// every size change.
        /// </summary>
        bool m_isDeviceOrientationInitialized;
        bool m_lastIsDeviceLandscape;
        /// <summary>
        /// True while UpdateSearchView changes the search bar visibility. Hiding the bar can take
        /// focus from the search text, and the focus handler would otherwise call CloseSearch as a
        /// side effect.
        /// </summary>
        bool m_isUpdatingSearchBarVisibility;
        /// <summary>
        /// Balance counter for the composition event handlers: registration expects it at 0 and
        /// unregistration at 1. This guards against attaching the same handlers twice.
        /// </summary>
        int m_RegisterVideoCompositionViewModelEventsCount = 0;

        #region Events

        /// <summary>
        /// Raised by the back button outside splitscreen, by the live replay preview's close
        /// request, and after the user confirms the medialess or empty document warnings.
        /// </summary>
        public event CloseTaggerRequestedHandler CloseTaggerRequested;
        /// <summary>
        /// Raised from the Review button of the dialog shown after a screen recording is saved, and
        /// carries the saved match.
        /// </summary>
        public event ReviewDocumentRequestedHandler ReviewDocumentRequested;
        /// <summary>
        /// Forwards the live replay preview's settings request unchanged to the owner.
        /// </summary>
        public event LiveReplayActionSettingsHandler OpenSettingsRequested;

        #endregion

        #region Constructor

        public TaggerView(Context context)
            : base(context)
        {
            // Each constructor that Android or app code can call builds the child views. Only the
            // JNI handle constructor skips this.
            Initialize(context);
        }

        public TaggerView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context);
        }

        public TaggerView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        /// <summary>
        /// Used by the Xamarin runtime to wrap an already existing Java instance. It builds no
        /// children, so the view fields stay null on an instance created this way.
        /// </summary>
        protected TaggerView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Initializes the view.
        /// </summary>
        /// <param name="context">The context.</param>
        void Initialize (Context context)
        {
			// The 200x200 sizes are placeholders until DoLayout runs. Children are added in this
			// order (player, navigator, splitscreen, preview, status), and a FrameLayout draws
			// later children over earlier ones, so the live replay overlays sit on top.
			m_playerView = new PlayerView(context);
            m_playerLayoutParams = new FrameLayout.LayoutParams(200, 200, GravityFlags.Top);
			m_playerView.LayoutParameters = m_playerLayoutParams;
            AddView(m_playerView);

			m_matchNavigatorView = new MatchNavigatorView(context);
            m_matchNavigatorLayoutParams = new FrameLayout.LayoutParams(200, 200, GravityFlags.Bottom);
			m_matchNavigatorView.LayoutParameters = m_matchNavigatorLayoutParams;
            AddView(m_matchNavigatorView);

			m_splitscreenView = new SplitscreenView(context);
            m_splitscreenLayoutParams = new FrameLayout.LayoutParams(200, 200, GravityFlags.Top);
			m_splitscreenView.LayoutParameters = m_splitscreenLayoutParams;
            // The splitscreen, preview and status views start as Gone; DoLayout and the
            // splitscreen methods decide when they become visible.
            m_splitscreenView.Visibility = ViewStates.Gone;
			AddView(m_splitscreenView);

			m_liveReplayPreviewView = new LiveReplayPreviewView(context);
            m_liveReplayPreviewLayoutParams = new FrameLayout.LayoutParams(200, 200, GravityFlags.Top);
			m_liveReplayPreviewView.LayoutParameters = m_liveReplayPreviewLayoutParams;
			m_liveReplayPreviewView.Visibility = ViewStates.Gone;
			AddView(m_liveReplayPreviewView);

			m_liveReplayStatusView = new LiveReplayStatusView(context);
            m_liveReplayStatusLayoutParams = new FrameLayout.LayoutParams(200, 200, GravityFlags.Top);
			m_liveReplayStatusView.LayoutParameters = m_liveReplayStatusLayoutParams;
			m_liveReplayStatusView.Visibility = ViewStates.Gone;
			AddView(m_liveReplayStatusView);
        }

        /// <summary>
        /// Initializes late.
        /// </summary>
        public void InitializeLate()
        {
			// Looks up views by id within this view's hierarchy, so it must run after those
			// children have been added (for example by inflation). The TaggerViewModel,
			// ScreenRecorderViewModel and RegisterUIEventHandlers paths all use these fields
			// without null checks, except for the screen recorder bar in the register method.
			m_toolbar = FindViewById<global::Android.Widget.LinearLayout>(Resource.Id.taggerToolbar);
            m_searchBar = FindViewById<global::Android.Views.View>(Resource.Id.taggerSearchBar);

            m_closeTaggerButton = FindViewById<ImageButton>(Resource.Id.taggerBackButton);
			m_matchNavigatorButton = FindViewById<ImageButton>(Resource.Id.taggerMenuButton);
			m_matchNavigatorButtonText = FindViewById<TextView>(Resource.Id.taggerSectorsCount);

			m_togglePauseAtStillshotButton = FindViewById<ImageButton> (Resource.Id.taggerPauseButton);
			m_togglePlayEventsButton = FindViewById<ImageButton> (Resource.Id.taggerMultiPlayButton);

            m_searchButton = FindViewById<ImageButton>(Resource.Id.taggerSearchButton);
			m_searchView = FindViewById<SearchView>(Resource.Id.taggerSearchView);
			// The hint is set here because the search view exists only after the lookup.
			m_searchView.SetHint(EasyCaptureStrings.IDS_SEARCH_EVENTS);

            m_colorFilterView = FindViewById<MatchNavigatorColorFilterView>(Resource.Id.taggerColorFiltersView);

            m_createSplitScreenButton = FindViewById<ImageButton>(Resource.Id.taggerSplitScreenButton);

            m_screenRecorderTimer = FindViewById<Renmevik.Application.EasyCapture.Tagger.ScreenRecorderTimer>(Resource.Id.taggerScreenRecorderTimer);
            m_screenRecorderBar = FindViewById<Renmevik.Application.EasyCapture.Tagger.ScreenRecorderBar>(Resource.Id.taggerScreenRecorderView);

            m_liveReplayRecorderBar = FindViewById<LiveReplayRecorderBar>(Resource.Id.taggerLiveReplayView);
        }

        /// <summary>
        /// Gets or sets the tagger view model.
        /// </summary>
        /// <value>The tagger view model.</value>
        public ITaggerViewModel TaggerViewModel
        {
            get
            {
                return m_taggerViewModel;
            }
            set
            {
                // Detaches every child view and handler from the outgoing model before the field
                // is replaced. This stops the old model from driving this view. The
                // unsubscriptions mirror the subscriptions below one for one.
                if (m_taggerViewModel != null)
                {
                    m_playerView.TaggerViewModel = null;
                    m_matchNavigatorView.MatchNavigatorViewModel = null;
                    m_colorFilterView.FilterStatsAndSearchViewModel = null;
                    m_matchNavigatorView.Toolbar.TaggerViewModel = null;

                    m_taggerViewModel.PropertyChanged -= TaggerViewModel_PropertyChanged;
                    m_taggerViewModel.VideoPlayerViewModel.PropertyChanged -= VideoPlayerViewModel_PropertyChanged;
                    m_taggerViewModel.PresenterItemNavigatorViewModel.PropertyChanged -= PresenterItemNavigatorViewModel_PropertyChanged;
                    m_taggerViewModel.PresenterItemNavigatorViewModel.FilterStatsViewModel.PropertyChanged -= FilterStatsViewModel_PropertyChanged;
                    m_taggerViewModel.PresenterItemNavigatorViewModel.SearchViewModel.PropertyChanged -= SearchViewModel_PropertyChanged;
                    m_taggerViewModel.PlaybackControlsViewModel.PropertyChanged -= PlaybackControlsViewModel_PropertyChanged;
                    m_taggerViewModel.DrawingViewModel.PropertyChanged -= DrawingViewModel_PropertyChanged;

                    m_taggerViewModel.StillshotTaken -= TaggerViewModel_StillshotTaken;
                    m_taggerViewModel.MedialessDocumentOpened -= TaggerViewModel_MedialessDocumentOpened;
                    m_taggerViewModel.EmptyDocumentOpened -= TaggerViewModel_EmptyDocumentOpened;
                    m_taggerViewModel.OpenPresenterItemInfoEditorRequested -= TaggerViewModel_OpenPresenterItemInfoEditorRequested;

                    // Removes the command bindings made by BindCommands, which is inherited from
                    // CommandBindingSourceFrameLayout.
                    UnBindCommands(m_taggerViewModel);
                }

                // The old composition is unhooked before the field is reassigned, because
                // RegisterVideoCompositionViewModelEvents works on whatever
                // m_videoCompositionViewModel holds at the time of the call.
                if (m_videoCompositionViewModel != null)
                {
                    m_splitscreenView.VideoCompositionViewModel = null;

                    RegisterVideoCompositionViewModelEvents(false);
                }

                m_taggerViewModel = value;
                // The splitscreen state follows the incoming tagger model. If the new model
                // already carries a composition, the view opens directly in splitscreen. Assigning
                // null clears both fields.
                m_videoCompositionViewModel = m_taggerViewModel?.VideoCompositionViewModel;

                if (m_taggerViewModel != null)
                {
                    // Child views receive the relevant sub-models before the handlers are
                    // attached, so their own bindings are in place when the first notifications
                    // arrive.
                    m_playerView.TaggerViewModel = m_taggerViewModel;
                    m_matchNavigatorView.MatchNavigatorViewModel = m_taggerViewModel.PresenterItemNavigatorViewModel;
                    m_colorFilterView.FilterStatsAndSearchViewModel = m_taggerViewModel.PresenterItemNavigatorViewModel.FilterStatsAndSearchViewModel;
                    m_matchNavigatorView.Toolbar.TaggerViewModel = m_taggerViewModel;

                    m_taggerViewModel.PropertyChanged += TaggerViewModel_PropertyChanged;
                    m_taggerViewModel.VideoPlayerViewModel.PropertyChanged += VideoPlayerViewModel_PropertyChanged;
                    m_taggerViewModel.PresenterItemNavigatorViewModel.PropertyChanged += PresenterItemNavigatorViewModel_PropertyChanged;
                    m_taggerViewModel.PresenterItemNavigatorViewModel.FilterStatsViewModel.PropertyChanged += FilterStatsViewModel_PropertyChanged;
                    m_taggerViewModel.PresenterItemNavigatorViewModel.SearchViewModel.PropertyChanged += SearchViewModel_PropertyChanged;
                    m_taggerViewModel.PlaybackControlsViewModel.PropertyChanged += PlaybackControlsViewModel_PropertyChanged;
                    m_taggerViewModel.DrawingViewModel.PropertyChanged += DrawingViewModel_PropertyChanged;

                    m_taggerViewModel.StillshotTaken += TaggerViewModel_StillshotTaken;
                    m_taggerViewModel.MedialessDocumentOpened += TaggerViewModel_MedialessDocumentOpened;
                    m_taggerViewModel.EmptyDocumentOpened += TaggerViewModel_EmptyDocumentOpened;
                    m_taggerViewModel.OpenPresenterItemInfoEditorRequested += TaggerViewModel_OpenPresenterItemInfoEditorRequested;

                    // All toolbar buttons are refreshed right away, because the handlers only
                    // react to later changes and would leave the initial state stale.
                    BindCommands(m_taggerViewModel);

                    UpdateMatchNavigatorButton();
                    UpdateMatchNavigatorButtonText();
                    UpdateSearchButton();
                    UpdatePauseAtStillshotButton();
                    UpdatePlayEventsButton();
                    UpdateBackButton();
                    UpdateSplitScreenButton();

                    // Passing true also copies the model's current search string into the search
                    // field.
                    UpdateSearchView(true);

                    if (m_screenRecorderViewModel != null)
                    {
                        m_screenRecorderViewModel.RecordingBaseName = string.Format("{0} - {1}", m_taggerViewModel.PresenterItemDocument?.Name, EasyCaptureStrings.IDS_ANALYSIS);
                    }
                }

                if (m_videoCompositionViewModel != null)
                {
                    // Handlers are attached before the splitscreen view receives the model,
                    // matching the order used in DoSplitscreenStuff.
                    RegisterVideoCompositionViewModelEvents(true);

                    m_splitscreenView.VideoCompositionViewModel = m_videoCompositionViewModel;
                }
            }
        }

        /// <summary>
        /// Registers the UI event handlers.
        /// </summary>
        /// <param name="register">If set to <c>true</c> register.</param>
        public void RegisterUIEventHandlers(bool register)
        {
            // Passing true attaches and passing false detaches. Calls should be paired with the
            // same view models set, because the splitscreen and live replay branches are chosen
            // from the fields at call time.
            if (register)
            {
                m_closeTaggerButton.Click += CloseTaggerButton_Click;
                m_matchNavigatorButton.Click += MatchNavigatorButton_Click;
                m_togglePauseAtStillshotButton.Click += TogglePauseAtStillshotButton_Click;
                m_togglePlayEventsButton.Click += TogglePlayEventsButton_Click;
                m_searchButton.Click += SearchButton_Click;
                m_createSplitScreenButton.Click += CreateSplitScreen_Click;

                m_searchView.SearchTextUpdated += SearchView_SearchTextUpdated;
                m_searchView.SearchTextDone += SearchView_SearchTextDone;
                m_searchView.SearchTextFocusChanged += SearchView_SearchTextFocusChanged;

                // The screen recorder bar is the one looked-up widget that is tolerated as absent.
                if (m_screenRecorderBar != null)
                {
                    m_screenRecorderBar.RegisterUIEventListeners();
                }
                // Splitscreen UI handlers are wired here only if a composition already exists.
                // DoSplitscreenStuff wires them itself for a session started later.
                if (m_videoCompositionViewModel != null)
                {
                    m_splitscreenView.RegisterUIEventHandlers(true);
                }

		        // Up to 2 simultaneous streams on the music stream. The SoundPool is recreated on
		        // every register, paired with the dispose on unregister.
		        m_soundPool = new SoundPool(2, Stream.Music, 100);
                m_soundMap = new Dictionary<int, int>();
                // Loading is asynchronous in SoundPool, so a shutter request that arrives
                // immediately after registration may play nothing.
                m_soundMap.Add(Resource.Raw.camera_shutter, m_soundPool.Load(this.Context, Resource.Raw.camera_shutter, 1));
            }
            else
            {
                m_closeTaggerButton.Click -= CloseTaggerButton_Click;
                m_matchNavigatorButton.Click -= MatchNavigatorButton_Click;
                m_togglePauseAtStillshotButton.Click -= TogglePauseAtStillshotButton_Click;
                m_togglePlayEventsButton.Click -= TogglePlayEventsButton_Click;
                m_searchButton.Click -= SearchButton_Click;
                m_createSplitScreenButton.Click -= CreateSplitScreen_Click;

                m_searchView.SearchTextUpdated -= SearchView_SearchTextUpdated;
                m_searchView.SearchTextDone -= SearchView_SearchTextDone;
                m_searchView.SearchTextFocusChanged -= SearchView_SearchTextFocusChanged;

                if (m_videoCompositionViewModel != null)
                {
                    m_splitscreenView.RegisterUIEventHandlers(false);
                }
                if (m_screenRecorderBar != null)
                {
                    m_screenRecorderBar.UnRegisterUIEventListeners();
                }

                // Disposing the SoundPool and nulling the field makes PlaySound a no-op until the
                // next register.
                if (m_soundPool != null)
                {
                    m_soundPool.Dispose();
                    m_soundPool = null;
                }
            }

			// These child views are registered or unregistered for both values of register.
			m_playerView.RegisterUIEventHandlers(register);
			m_matchNavigatorView.RegisterUIEventHandlers(register);
			m_searchView.RegisterUIEventHandlers(register);
			m_colorFilterView.RegisterUIEventHandlers(register);

			// The live replay children are wired only when a live replay model is set. If
			// LiveReplayViewModel changes between register and unregister, their handlers are not
			// balanced.
			if (m_liveReplayViewModel != null) 
			{
				m_liveReplayPreviewView.RegisterUIEventHandlers(register);
				m_liveReplayRecorderBar.RegisterUIEventHandlers(register);
				m_liveReplayStatusView.RegisterUIEventHandlers(register);

				if (register) 
				{
					m_liveReplayPreviewView.CloseTaggerRequested += LiveReplayPreviewView_CloseTaggerRequested;
					m_liveReplayPreviewView.OpenSettingsRequested += LiveReplayPreviewView_OpenSettingsRequested;
				} 
				else 
				{
					m_liveReplayPreviewView.CloseTaggerRequested -= LiveReplayPreviewView_CloseTaggerRequested;
					m_liveReplayPreviewView.OpenSettingsRequested -= LiveReplayPreviewView_OpenSettingsRequested;
				}
			}
        }

        #endregion

        #region Activity Overrides

        /// <summary>
        /// Called when the size of the layout has changed.
        /// </summary>
        /// <param name="w">The new width.</param>
        /// <param name="h">The new height.</param>
        /// <param name="oldw">The old width.</param>
        /// <param name="oldh">The old height.</param>
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            // Runs on every size change. The first pass may arrive before any model is set, in
            // which case it returns after logging.
            base.OnSizeChanged(w, h, oldw, oldh);

            Console.WriteLine(string.Format("OnSizeChanged new={0}x{1} old={2}x{3}", w, h, oldw, oldh));

            // Nothings is set yet
            if (m_taggerViewModel == null || m_toolbar == null)
            {
                return;
            }

            // Example: a 1080x1920 portrait video gives 0.5625, so isVideoLandscape is false. A
            // ratio of exactly 1.0 counts as portrait.
            double aspectRatio = GetVideoAspectRatio();

            bool isVideoLandscape = aspectRatio > 1.0f;

            // A zero-sized pass skips the orientation logic but still reaches DoLayout below.
            if (w > 0 && h > 0)
            {
                bool isDeviceLandscape = w > h;

                // Do we switch between horizontal and vertical layout
                if (!m_wasDeviceHorizontal.HasValue || isDeviceLandscape != m_wasDeviceHorizontal.Value)
                {
                    // There is a mismatch if the device orientation and the video orientation are not aligned
                    bool mustExpand = ((isDeviceLandscape && !isVideoLandscape) || (!isDeviceLandscape && isVideoLandscape));

                    // Expand/Collapse the PresenterItemNavigator
                    if (m_taggerViewModel?.PresenterItemNavigatorViewModel != null)
                    {
                        // mustExpand is true when the device and video orientations disagree.
                        // Example: a 1920x1080 device showing a 0.5625 portrait video expands the
                        // navigator so it fills the spare width. Only a change is written, and
                        // only on an orientation flip or the first pass, so a user toggle in
                        // between persists.
                        if (mustExpand != m_taggerViewModel.PresenterItemNavigatorViewModel.IsExpanded)
                        {
                            // The flag is raised only for this assignment so that its synchronous
                            // notifications do not trigger a nested layout.
                            m_ignoreNotifications = true;
                            m_taggerViewModel.PresenterItemNavigatorViewModel.IsExpanded = mustExpand;
                            m_ignoreNotifications = false;
                        }
                    }

                    // Recorded after the navigator update, so the next size change with the same
                    // orientation skips this block.
                    m_wasDeviceHorizontal = isDeviceLandscape;

                    if ((m_matchNavigatorView != null) && (m_matchNavigatorView.Toolbar != null))
                    {
                        m_matchNavigatorView.Toolbar.IsDeviceHorizontal = isDeviceLandscape;
                    }
                }
            }

            // This is an attempt to fix an issue on some tablets (Samsung 8 inch for example)
            bool mustDoTwoLayouts = (m_taggerViewModel != null) && m_taggerViewModel.IsMatchNavigatorVisible && (m_toolbar.Height == 0);

            // A toolbar height of 0 means it has not been measured yet, and DoLayout derives the
            // search bar height from it. The second pass is posted to the dispatcher so that it
            // runs after a measure, with the same width and height.
            DoLayout(w, h);
            
            if (mustDoTwoLayouts)
            {
                ExtendedDispatcher.Dispatcher.BeginInvoke(() => 
                {
                    DoLayout(w, h);
                });
            }

            // Runs after layout so that Width and Height reflect the new size.
            UpdateViewBoxManagerStretchMode();
        }

        /// <summary>
        /// Chooses how the video fills the player. Fill is used when the device and video
        /// orientations match, and Uniform (letterboxed) when they differ. Example: a landscape
        /// device with landscape video gives Fill; rotating to portrait gives Uniform.
        /// </summary>
        private void UpdateViewBoxManagerStretchMode()
        {
            if ((m_taggerViewModel == null) || (m_taggerViewModel.VideoPlayerViewModel == null))
            {
                return;
            }

            bool isDeviceLandscape = Width > Height;
            if (!m_isDeviceOrientationInitialized || (isDeviceLandscape != m_lastIsDeviceLandscape))
            {
                bool isVideoLandscape = m_taggerViewModel.VideoPlayerViewModel.IsVideoLandscape;
                bool mustUseFill = (isDeviceLandscape && isVideoLandscape) || (!isDeviceLandscape && !isVideoLandscape);

                m_taggerViewModel.VideoPlayerViewModel.ViewBoxManager.StretchMode = mustUseFill ? StretchMode.Fill : StretchMode.Uniform;

                // The current orientation is stored so later calls change the mode only on a flip.
                m_isDeviceOrientationInitialized = true;
                m_lastIsDeviceLandscape = isDeviceLandscape;
            }
        }

        /// <summary>
        /// The default of 1.7777 is returned when there is no tagger model or no video player
        /// model. A loaded player's VideoAspectRatio replaces it.
        /// </summary>
        double GetVideoAspectRatio()
        {
            double aspectRatio = 1.7777;

            if (m_taggerViewModel != null)
            {

                if (m_taggerViewModel.VideoPlayerViewModel != null)
                {
                    aspectRatio = m_taggerViewModel.VideoPlayerViewModel.VideoAspectRatio;
                }

                // With no document loaded, the player's preview image ratio wins even over the
                // video player's value.
                if (!m_taggerViewModel.IsDocumentLoaded)   
                {
                    // This is an exception, the tagger is loaded  but there is no document. We should show the live video. But there is no live video yet, 
                    // and we fall back to a fake black test pattern.

                    aspectRatio = m_playerView.PreviewImageAspectRatio;
                }
            }
            
            return aspectRatio;
        }

        /// <summary>
        /// The live replay properties all answer false when there is no live replay model, which
        /// makes every live replay check below default to the normal tagger behaviour.
        /// </summary>
        bool IsInLiveReplayPreview
        {
            get
            {
                if (m_liveReplayViewModel == null)
                {
                    return false;
                }

                bool isInLiveReplayPreview = m_liveReplayViewModel.IsInPreview;
                return isInLiveReplayPreview;
            }
        }

        bool IsInLiveReplayReview
        {
            get
            {
                if (m_liveReplayViewModel == null)
                {
                    return false;
                }

                // Review means the recorder state is Idle. Outside live replay this property is
                // false.
                bool isInLiveReplayReview = (m_liveReplayViewModel.State == LiveReplayState.Idle);
                return isInLiveReplayReview;
            }
        }

        bool IsLiveReplay
        {
            get { return m_liveReplayViewModel != null; }
        }

        /// <summary>
        /// Controls are hidden only during live replay preview. DoLayout uses this to hide the
        /// navigator, search and splitscreen, and to hide the player's own controls.
        /// </summary>
        bool AreControlsVisible
        {
            get { return !IsInLiveReplayPreview; }
        }

        /// <summary>
        /// The close button shows in the normal tagger, and in live replay only while the recorder
        /// is Idle. Splitscreen and the screen recorder are not offered in live replay at all.
        /// </summary>
        bool IsCloseButtonVisible
        {
            get { return !IsLiveReplay || IsInLiveReplayReview; }
        }

        bool IsSplitScreenAvailable
        {
            get { return !IsLiveReplay; }
        }

        bool IsScreenRecorderAvailable
        {
            get { return !IsLiveReplay; }
        }

        /// <summary>
        /// Does the layout.
        /// </summary>
        void DoLayout(int width, int height)
        {
            // Nothings is set yet
            if ((m_taggerViewModel == null) || (m_playerView == null) || (m_matchNavigatorView == null) || (m_toolbar == null) || (SearchViewModel == null))
            {
                // DoLayout is a no-op until the model, the children, the toolbar and a search
                // model all exist. The guard also covers calls made from handlers before
                // InitializeLate.
                return;
            }

            // Computes every child's size from scratch on each call, so it is safe to call
            // repeatedly from any notification. The splitscreen branch gives the splitscreen view
            // the full area and leaves the player and navigator parameters untouched.
            double aspectRatio = GetVideoAspectRatio();
            bool isVideoLandscape = aspectRatio > 1.0f;

            bool areControlsVisible = AreControlsVisible;
            bool isLiveReplay = IsLiveReplay;
            bool isLiveReplayInPreview = IsInLiveReplayPreview;
            bool isLiveReplayInReview = IsInLiveReplayReview;

            // Splitscreen mode
            bool isSplitscreen = areControlsVisible && (m_videoCompositionViewModel != null) && (m_videoCompositionViewModel.IsActive || m_videoCompositionViewModel.IsExporting);

            // Show the presenter item navigator ?
            bool presenterItemNavigatorVisible = areControlsVisible && m_taggerViewModel.IsMatchNavigatorVisible;

            // Small devices get a smaller player share in landscape (55% instead of 75% of the
            // width) and a lower height cap in portrait (65% instead of 75% of the height).
            bool isSmallDevice = m_taggerViewModel.IsSmallDevice;

            // Because && binds tighter than ?:, search counts as visible only if the controls are
            // visible, a search model exists and it is expanded. The color filter check does not
            // depend on whether the controls are visible.
            bool searchVisible = areControlsVisible && m_taggerViewModel?.PresenterItemNavigatorViewModel?.SearchViewModel != null ? m_taggerViewModel.PresenterItemNavigatorViewModel.SearchViewModel.IsSearchExpanded : false;
            bool colorFilterVisible = m_taggerViewModel?.PresenterItemNavigatorViewModel?.FilterStatsAndSearchViewModel != null ? m_taggerViewModel.PresenterItemNavigatorViewModel.FilterStatsAndSearchViewModel.HasColorFiltering : false;

            int toolbarHeight = m_toolbar.Height;
            int searchbarHeight = toolbarHeight;

            if (searchVisible && colorFilterVisible)
            {
                // Example: a 120 px toolbar gives a 120 px search bar, or 240 px when the color
                // filter row is shown under the search field.
                searchbarHeight = 2 * toolbarHeight;
            }

            if (isSplitscreen)
            {
                m_splitscreenView.Visibility = ViewStates.Visible;
                // In splitscreen the composition covers the whole view. The search bar and
                // navigator visibility are left as they were.
                m_splitscreenView.LayoutParameters = new FrameLayout.LayoutParams(width, height, GravityFlags.Top);
            }
            else
            {
                // A square view takes the portrait branch. Landscape example: 1920x1080 with the
                // navigator on a normal device gives a 1440 px wide player and a 480 px navigator
                // on the right; on a small device it gives 1056 px and 864 px.
                if (width > height)
                {
                    // Horizontal layout
                    // Show the tagger on the right side

                    int playerWidth = width;
                    if (presenterItemNavigatorVisible)
                    {
                        if (isSmallDevice)
                        {
                            playerWidth = (int)(width * 0.55);
                        }
                        else
                        {
                            playerWidth = (int)(width * 0.75);
                        }

                        m_matchNavigatorView.Visibility = ViewStates.Visible;
                        // The navigator's top spacer reserves the search bar height, so the list
                        // starts below a search bar that is overlaid at the top right.
                        m_matchNavigatorView.TopSpaceView.LayoutParameters = new LinearLayout.LayoutParams(width - playerWidth, searchbarHeight);
                        m_matchNavigatorView.LayoutParameters = new FrameLayout.LayoutParams(width - playerWidth, height, GravityFlags.Right);

                        if (searchVisible)
                        {
                            m_searchBar.Visibility = ViewStates.Visible;
                            m_searchBar.LayoutParameters = new FrameLayout.LayoutParams(width - playerWidth, searchbarHeight, GravityFlags.Top | GravityFlags.Right);
                            // The color filter row is only re-evaluated while search is shown.
                            // When search is hidden it keeps its last visibility inside the hidden
                            // bar.
                            m_colorFilterView.Visibility = colorFilterVisible ? ViewStates.Visible : ViewStates.Gone;
                        }
                        else
                        {
                            m_searchBar.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        m_matchNavigatorView.Visibility = ViewStates.Gone;
                        m_searchBar.Visibility = ViewStates.Gone;
                    }

                    // The player is pinned left and always gets the full height in landscape.
                    // Without the navigator it takes the full width.
                    m_playerView.LayoutParameters = new FrameLayout.LayoutParams(playerWidth, height, GravityFlags.Left);
                    m_playerView.SetOrientation(true, isVideoLandscape);

                    // The live replay overlays always cover the full view, whatever the player and
                    // navigator split.
                    m_liveReplayPreviewView.LayoutParameters = new FrameLayout.LayoutParams(width, height);
                    m_liveReplayPreviewView.SetOrientation(true);

                    m_liveReplayStatusView.LayoutParameters = new FrameLayout.LayoutParams(width, height);
                }
                else
                {
                    // Vertical layout
                    // Show the tagger below the player view

                    int playerHeight = height;
                    if (presenterItemNavigatorVisible)
                    {
                        // What height do we need to keep the video ?
                        playerHeight = (int)(width / aspectRatio);

                        // Portrait example: a 1080x1920 view with a 1.7777 video gives 607 px
                        // (1080/1.7777, truncated). With a static toolbar of 100 px and a 120 px
                        // tagger toolbar this becomes 827 px, under the 1440 px cap of a normal
                        // device, so the navigator gets the remaining 1093 px.
                        int maxHeight = (int)(height * (isSmallDevice ? 0.65 : 0.75));

                        // Reduce the player container height if we can
                        if (aspectRatio >= 1.0)
                        {
                            // 16:9 video

                            // Make sure the Timeline/Toolbar doesn't overlap with the Help/Toolbar of the tagger
                            // Subtract the two toolbars (tagger bar + player timeline) and add them again ?!?

                            int extraHeightMustAddBack = (int)m_taggerViewModel.PlaybackControlsViewModel.StaticToolbarHeight + toolbarHeight;
                            // The toolbar heights are added back only for landscape or square
                            // video (ratio >= 1.0). A portrait video keeps its bare width/ratio
                            // height, subject to the cap below.
                            playerHeight += extraHeightMustAddBack;
                        }
                        if (playerHeight > maxHeight)
                        {
                            playerHeight = maxHeight;
                        }

                        m_matchNavigatorView.Visibility = ViewStates.Visible;
                        if (searchVisible)
                        {
                            // With search open, the player collapses to 1 px and the navigator
                            // takes 1919 px of a 1920 px view, with the search bar overlaid at the
                            // top.
                            playerHeight = 1; // Search view is on top of the timeline
                            m_matchNavigatorView.TopSpaceView.LayoutParameters = new LinearLayout.LayoutParams(width, searchbarHeight);
                            m_searchBar.Visibility = ViewStates.Visible;
                            m_searchBar.LayoutParameters = new FrameLayout.LayoutParams(width, searchbarHeight, GravityFlags.Top);
                            m_colorFilterView.Visibility = colorFilterVisible ? ViewStates.Visible : ViewStates.Gone;
                        }
                        else
                        {
                            m_matchNavigatorView.TopSpaceView.LayoutParameters = new LinearLayout.LayoutParams(width, 0);
                            m_searchBar.Visibility = ViewStates.Gone;
                        }

                        // The navigator is pinned to the bottom and takes exactly the height the
                        // player leaves.
                        m_matchNavigatorView.LayoutParameters = new FrameLayout.LayoutParams(width, height - playerHeight, GravityFlags.Bottom);
                    }
                    else
                    {
                        m_matchNavigatorView.Visibility = ViewStates.Gone;
                    }
                    // Without the navigator the player keeps the full height set at the start of
                    // this branch. The search bar is left as is in that case.
                    m_playerView.LayoutParameters = new FrameLayout.LayoutParams(width, playerHeight, GravityFlags.Top);
                    m_playerView.SetOrientation(false, isVideoLandscape);

                    m_liveReplayPreviewView.LayoutParameters = new FrameLayout.LayoutParams(width, height);
                    m_liveReplayPreviewView.SetOrientation(false);

                    m_liveReplayStatusView.LayoutParameters = new FrameLayout.LayoutParams(width, height);
                }
            }

            // The preview overlay follows IsInPreview. The recorder bar shows in live replay
            // whenever the state is not Idle.
            ShowViewOrGone(m_liveReplayPreviewView, isLiveReplayInPreview);
            ShowViewOrGone(m_liveReplayRecorderBar, isLiveReplay && !isLiveReplayInReview);

            // The toolbar and button updates run after the sizes are set because several of them
            // read Width and Height or the splitscreen state.
            UpdateToolbar();
            UpdateScreenRecordingTimer();
            UpdateSearchButton();
            UpdateBackButton();
            UpdateSplitScreenButton();
            UpdateScreenRecorderVisibility();
            UpdatePauseAtStillshotButton();
            UpdatePlayEventsButton();

            // The player hides its own controls during live replay preview.
            m_playerView.SetControlsVisibility(areControlsVisible);

            // Layout requests are posted rather than issued inline, because DoLayout can run from
            // OnSizeChanged, in the middle of a layout pass.
            ExtendedDispatcher.Dispatcher.BeginInvoke(
            delegate
            {
                m_playerView.RequestLayout();
                m_matchNavigatorView.RequestLayout();
                m_toolbar.RequestLayout();
                m_searchBar.RequestLayout();
            });
        }

        /// <summary>
        /// Hidden in live replay outside review. Otherwise the button is shown but dimmed to 0.3
        /// alpha and disabled during a screen recording, so the tagger cannot be left
        /// mid-recording.
        /// </summary>
        void UpdateBackButton()
        {
            if (!IsCloseButtonVisible)
            {
                m_closeTaggerButton.Visibility = ViewStates.Gone;
            }
            else
            {
                m_closeTaggerButton.Visibility = ViewStates.Visible;
                if ((m_screenRecorderViewModel != null) && m_screenRecorderViewModel.IsInRecording)
                {
                    m_closeTaggerButton.Enabled = false;
                    m_closeTaggerButton.Alpha = 0.3f;
                }
                else
                {
                    m_closeTaggerButton.Enabled = true;
                    m_closeTaggerButton.Alpha = 1f;
                }
            }
        }

        void UpdateToolbar()
        {
            bool isToolbarVisible = AreControlsVisible && m_taggerViewModel.IsNavigationBarVisible;
            // Invisible rather than Gone keeps the toolbar's measured height. DoLayout and
            // OnSizeChanged read that height to size the search bar.
            m_toolbar.Visibility = isToolbarVisible ? ViewStates.Visible : ViewStates.Invisible;
        }

        void UpdateScreenRecorderVisibility()
        {
            bool isScreenRecorderVisible = IsScreenRecorderAvailable;

            // The bar becomes Invisible, so it keeps its space, while the timer becomes Gone. Both
            // depend only on live replay being off.
            ShowView(m_screenRecorderBar, isScreenRecorderVisible);

            ShowViewOrGone(m_screenRecorderTimer, isScreenRecorderVisible);
        }

        /// <summary>
        /// Updates (moves) the ScreenRecorderTimer based on if the toolbar is visible.
        /// </summary>
        void UpdateScreenRecordingTimer()
        {
            bool isToolbarVisible = AreControlsVisible && m_taggerViewModel.IsNavigationBarVisible;

            ViewGroup.LayoutParams screenRecorderTimerLayoutParams = m_screenRecorderTimer.LayoutParameters;
            ViewGroup.MarginLayoutParams screenRecorderTimerMarginLayoutParams = screenRecorderTimerLayoutParams as ViewGroup.MarginLayoutParams;

            if (screenRecorderTimerMarginLayoutParams != null)
            {
                // The timer sits 50 points down while the toolbar shows and 8 points otherwise,
                // converted to pixels. The change applies only when the timer's parameters support
                // margins.
                int topMarginDefined = isToolbarVisible ? 50 : 8;
                screenRecorderTimerMarginLayoutParams.TopMargin = UIHelper.PointsToPixels(this.Context, topMarginDefined);
            }
        }

        void UpdateMatchNavigatorButton()
        {
            Drawable drawable;

            if (m_taggerViewModel.PresenterItemNavigatorViewModel.IsExpanded)
            {
                drawable = UIHelper.GetDrawable(this.Context, Resource.Drawable.ic_collapse_white);
            }
            else
            {
                drawable = UIHelper.GetDrawable(this.Context, Resource.Drawable.ic_expand_white);
            }

            m_matchNavigatorButton.SetImageDrawable(drawable);
            // Both the expand/collapse icon and the navigator toggle disappear in splitscreen.
            m_matchNavigatorButton.Visibility = (!IsSplitscreen()) ? ViewStates.Visible : ViewStates.Gone;
        }

        void UpdateSearchButton()
        {
            // Search is offered only outside splitscreen and while the navigator is visible.
            bool isSearchButtonVisible = (!IsSplitscreen()) && m_taggerViewModel.IsMatchNavigatorVisible;
            m_searchButton.Visibility = isSearchButtonVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        void UpdateMatchNavigatorButtonText()
        {
            int sectorCount = m_taggerViewModel.PresenterItemNavigatorViewModel.FilterStatsViewModel.SectorCount;

            // A negative sector count leaves the previous text in place, while visibility is still
            // updated.
            if (sectorCount >= 0)
            {
                string sectorCountString = string.Format("{0}", sectorCount);
                m_matchNavigatorButtonText.Text = sectorCountString;
            }
            m_matchNavigatorButtonText.Visibility = (!IsSplitscreen()) ? ViewStates.Visible : ViewStates.Gone;
        }

        void UpdatePauseAtStillshotButton()
        {
            Drawable drawable;

            if (m_taggerViewModel.PauseOnKeyPosition)
            {
                drawable = UIHelper.GetDrawable(this.Context, Resource.Drawable.ic_pause_still_enabled_white);
            }
            else
            {
                drawable = UIHelper.GetDrawable(this.Context, Resource.Drawable.ic_pause_still_white);
            }

            m_togglePauseAtStillshotButton.SetImageDrawable(drawable);

            // The stillshot toggle shows only when the navigator toolbar mode is off, splitscreen
            // is off and the navigator reports stillshots. Example: a small device in portrait
            // hides it, because that mode is active.
            bool isNavigatorToolbarVisible = ShouldDisplayNavigatorToolbar();
            bool isSplitscreen = IsSplitscreen();
            bool hasStillshots = m_taggerViewModel.PresenterItemNavigatorViewModel.HasStillshots;

            // Toggle stillshot button
            ViewStates stillshotButtonVisibility = !(isNavigatorToolbarVisible || isSplitscreen) && hasStillshots ? ViewStates.Visible : ViewStates.Gone;
            m_togglePauseAtStillshotButton.Visibility = stillshotButtonVisibility;
        }

        void UpdatePlayEventsButton()
        {
            Drawable drawable;

            if (m_taggerViewModel.VideoPlayerViewModel.IsMultiPlay)
            {
                drawable = UIHelper.GetDrawable(this.Context, Resource.Drawable.ic_multiplay_playevent_white);
            }
            else
            {
                drawable = UIHelper.GetDrawable(this.Context, Resource.Drawable.ic_multiplay_off_white);
            }

            // The icon reflects IsMultiPlay. The button is shown only when multi-play is possible,
            // outside splitscreen and outside the navigator toolbar mode.
            m_togglePlayEventsButton.SetImageDrawable(drawable);

            // Toggle play events button
            m_togglePlayEventsButton.Visibility = (!ShouldDisplayNavigatorToolbar() && (!IsSplitscreen()) && m_taggerViewModel.VideoPlayerViewModel.CanMultiPlay) ? ViewStates.Visible : ViewStates.Gone;
        }

        void UpdateSplitScreenButton()
        {
            // Check if some specific settings are met to allow the display of the `add a split` button
            // We allow it only on local matches
            if (m_createSplitScreenButton != null)
            {
                // Splitscreen is offered for non-web documents outside live replay. The button
                // disables at 0.3 alpha while recording, in the same way as the back button.
                if ((m_taggerViewModel != null) && (m_taggerViewModel.PresenterItemDocument != null) && (m_taggerViewModel.PresenterItemDocument.PresenterContext != null)
                    && !m_taggerViewModel.PresenterItemDocument.PresenterContext.IsWeb
                    && IsSplitScreenAvailable)
                {
                    m_createSplitScreenButton.Visibility = ViewStates.Visible;

                    if ((m_screenRecorderViewModel != null) && m_screenRecorderViewModel.IsInRecording)
                    {
                        m_createSplitScreenButton.Enabled = false;
                        m_createSplitScreenButton.Alpha = 0.3f;
                    }
                    else
                    {
                        m_createSplitScreenButton.Enabled = true;
                        m_createSplitScreenButton.Alpha = 1f;
                    }
                }
                else
                {
                    m_createSplitScreenButton.Visibility = ViewStates.Gone;
                }
            }
        }

        void UpdateSearchView(bool updateText)
        {
            if (SearchViewModel == null)
            {
                return;
            }

            // The flag brackets the visibility change, because hiding the bar may fire a
            // focus-lost callback that would otherwise close the search again.
            m_isUpdatingSearchBarVisibility = true;

            m_searchBar.Visibility = (m_taggerViewModel.IsMatchNavigatorVisible && SearchViewModel.IsSearchExpanded) ? ViewStates.Visible : ViewStates.Gone;

            m_isUpdatingSearchBarVisibility = false;

            if (updateText)
            {
                // The text is copied only when requested. The expand-change handler passes false,
                // so typing is not overwritten by the model's string.
                m_searchView.SetText(SearchViewModel.StringToSearch);
            }

            if (SearchViewModel.IsSearchExpanded)
            {
                m_searchView.SetFocus();

                // Normal devices get the keyboard at any orientation. Small devices get it only in
                // portrait, where Width < Height.
                if (!m_taggerViewModel.IsSmallDevice || (Width < Height)) // Show keyboard in portrait orientation for tablet, but always show it leaving keyboard hidden in landscape
                {
                    ShowKeyboard();
                }
            }
        }

        void PlaySound(int id)
        {
            if (m_soundPool != null)
            {
                int soundId;
                if (m_soundMap.TryGetValue(id, out soundId))
                {
                    // Plays at full left and right volume, priority 1, with no loop (0) and a rate
                    // of 2, which is double speed, the maximum SoundPool accepts.
                    m_soundPool.Play(soundId, 1, 1, 1, 0, 2);
                }
            }
        }

        void DoMedialessMatchOpened(IPresenterItemDocument document)
        {
            string appName = this.Context.Resources.GetString(Resource.String.app_name);
            string message = string.Format(EasyCaptureStrings.IDS_WARNING_MSG_CANNOTOPENTAGGER_MEDIALESS, appName);

            // Confirm returns only after the user answers, so it runs on a worker thread. The
            // close request is then posted back to the dispatcher.
            Thread thread = new Thread
                (
                    delegate ()
                    {
                        ViewModelBase.SystemUIHandlerStatic.LocalShellHandler.Confirm (EasyCaptureStrings.IDS_WARNING_TITLE_CANNOTOPENTAGGER, message, EasyCaptureStrings.IDS_OK, null);
                        ExtendedDispatcher.Dispatcher.BeginInvoke(NotifyCloseTaggerRequested);
                    }
                );
            thread.Start();
        }

        /// <summary>
        /// Same flow as the medialess case, with the empty playlist message.
        /// </summary>
        void DoEmptyDocumentOpened(IPresenterItemDocument document)
        {
            string appName = this.Context.Resources.GetString(Resource.String.app_name);
            string message = string.Format(EasyCaptureStrings.IDS_WARNING_MSG_CANNOTOPENTAGGER_EMPTYPLAYLIST, appName);

            Thread thread = new Thread
                (
                    delegate ()
                    {
                        ViewModelBase.SystemUIHandlerStatic.LocalShellHandler.Confirm (EasyCaptureStrings.IDS_WARNING_TITLE_CANNOTOPENTAGGER, message, EasyCaptureStrings.IDS_OK, null);
                        ExtendedDispatcher.Dispatcher.BeginInvoke(NotifyCloseTaggerRequested);
                    }
                );
            thread.Start();
        }

        /// <summary>
        /// Copies nothing; the null check only avoids raising with no subscribers.
        /// </summary>
        void NotifyCloseTaggerRequested()
        {
            if (CloseTaggerRequested != null)
            {
                CloseTaggerRequested();
            }
        }

        void NotifyReviewDocumentRequested(IPresenterItemMatch match)
        {
            if (ReviewDocumentRequested != null)
            {
                ReviewDocumentRequested(match);
            }
        }

        /// <summary>
        /// Shows the editor for the name or the description of a presenter item.
        /// </summary>
        void ShowPresenterItemInfoEditor(OpenPresenterItemInfoEditorParams p)
        {
            // Ignored when there is no item, or when an editor is already open. The model flag is
            // what prevents two dialogs from stacking.
            if (p.PresenterItem == null)
            {
                return;
            }

            if (m_taggerViewModel.IsTextPropertyEditorVisible)
            {
                return;
            }

            // The flag is cleared again by both the Cancel and the confirm button. The dialog is
            // not cancelable, so one of them has to be pressed.
            m_taggerViewModel.IsTextPropertyEditorVisible = true;

            AndroidX.AppCompat.App.AlertDialog.Builder builder = new AndroidX.AppCompat.App.AlertDialog.Builder(this.Context, Resource.Style.TaggerSceneEditTitleDialog);

            FrameLayout container = new FrameLayout(this.Context);
            int marginH = UIHelper.PointsToPixels (this.Context, 20);
            int marginV = UIHelper.PointsToPixels (this.Context, 6);
            // The EditText fills the width, with 20-point side margins and 6-point vertical
            // margins inside the container.
            FrameLayout.LayoutParams layoutParams = new FrameLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            layoutParams.SetMargins (marginH, marginV, marginH, marginV);

            EditText input = new EditText(this.Context);
            input.LayoutParameters = layoutParams;
            input.SetTextColor (UIHelper.GetColor (this.Context, Resource.Color.ckColor_text));

            container.AddView (input);
            builder.SetView(container);

            builder.SetCancelable(false);

            // The validator's rules are added below according to the edited property. Its
            // PropertyChanged handler enables or disables the confirm button.
            SyntaxValidator editSyntaxValidator = new SyntaxValidator();
            EditTextSyntaxValidator validator = new EditTextSyntaxValidator(input, editSyntaxValidator);

            builder.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, delegate(object sender, DialogClickEventArgs args)
            {
                m_taggerViewModel.IsTextPropertyEditorVisible = false;
                UIHelper.HideStatusBar(this.Context);
            });

            if (p.PropertyToEdit == PropertyToEditEnum.Name)
            {
                // The pattern rejects an empty name and a name made only of whitespace, for every
                // item type. Sections and sectors additionally get a 128-character limit.
                editSyntaxValidator.AddRule(new SyntaxRule("^(?!\\s*$).+", null));

                // rename the document
                string title = EasyCaptureStrings.IDS_NAME;
                if (p.PresenterItem is IPresenterItemSection)
                {
                    editSyntaxValidator.AddRule(new SyntaxRule(SyntaxRule.MaxLengthToPattern(128), null));
                    title = EasyCaptureStrings.IDS_RENAME_SCENE;
                }
                else if (p.PresenterItem is IPresenterItemSector)
                {
                    editSyntaxValidator.AddRule(new SyntaxRule(SyntaxRule.MaxLengthToPattern(128), null));
                    title = EasyCaptureStrings.IDS_RENAME_SEGMENT;
                }

                builder.SetTitle(title);
                // The field starts with the current name. The name is written back only if it
                // changed, so an unchanged confirm raises no property change.
                input.Text = p.PresenterItem.Name;

                builder.SetPositiveButton(EasyCaptureStrings.IDS_RENAME, delegate(object sender, DialogClickEventArgs args)
                {
                    string name = input.Text;
                    if (name != p.PresenterItem.Name)
                    {
                        p.PresenterItem.Name = name;
                    }

                    m_taggerViewModel.IsTextPropertyEditorVisible = false;
                    UIHelper.HideStatusBar(this.Context);
                });
            }
            else if (p.PropertyToEdit == PropertyToEditEnum.Description)
            {
                // Rename the description
                builder.SetTitle(EasyCaptureStrings.IDS_DESCRIPTION);
                input.Text = p.PresenterItem.Description;

                // Descriptions have no non-empty rule, so clearing one is allowed. Sections and
                // sectors are limited to 16384 characters.
                if (p.PresenterItem is IPresenterItemSection)
                {
                    editSyntaxValidator.AddRule(new SyntaxRule(SyntaxRule.MaxLengthToPattern(16384), null));
                }
                else if (p.PresenterItem is IPresenterItemSector)
                {
                    editSyntaxValidator.AddRule(new SyntaxRule(SyntaxRule.MaxLengthToPattern(16384), null));
                }

                // If PropertyToEdit is neither Name nor Description, no confirm button is added
                // and only Cancel can close the dialog.
                builder.SetPositiveButton(EasyCaptureStrings.IDS_DONE, delegate(object sender, DialogClickEventArgs args)
                {
                    string description = input.Text;
                    if (description != p.PresenterItem.Description)
                    {
                        p.PresenterItem.Description = description;
                    }

                    m_taggerViewModel.IsTextPropertyEditorVisible = false;

                    if (m_matchNavigatorView != null)
                    {
                        // The navigator's selected row is refreshed after a description change so
                        // that it shows the new text.
                        m_matchNavigatorView.UpdateSelectedItem();
                    }

                    UIHelper.HideStatusBar(this.Context);
                });
            }

            // Create
            AndroidX.AppCompat.App.AlertDialog dialog = builder.Create();

            // Validator
            editSyntaxValidator.PropertyChanged += delegate(object sender, PropertyChangedEventArgs e)
            {
                // Button index -1 is the dialog's positive button. It is null until the dialog is
                // shown, which is why the lookup is null-checked on every validator change.
                using (Android.Widget.Button okButton = dialog.GetButton(-1))
                {
                    if (okButton != null)
                    {
                        okButton.Enabled =  editSyntaxValidator.IsValid;
                    }
                }
            };

            // Focus to the edittext in order to have the keyboard displayed
            if ((input != null) && (dialog != null) && (dialog.Window != null))
            {
                // Selecting all on focus lets the user retype the whole value. StateAlwaysVisible
                // opens the keyboard when the dialog window appears.
                input.SetSelectAllOnFocus(true);
                input.RequestFocus();
                dialog.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            }

            // Show
            dialog.Show();
        }

        /// <summary>
        /// Gets the search view model - it may be the ExpandableSearchViewModel or ClickableSearchViewModel.
        /// </summary>
        IExpandableSearchViewModel SearchViewModel
        {
            // Returns null until a tagger model with a navigator exists. DoLayout and
            // UpdateSearchView treat a null here as "nothing to lay out".
            get
            {
                if ((m_taggerViewModel == null) || (m_taggerViewModel.PresenterItemNavigatorViewModel == null))
                {
                    return null;
                }

                return m_taggerViewModel.PresenterItemNavigatorViewModel.SearchViewModel;
            }
        }

        /// <summary>
        /// Sets the tagger view model configuration.
        /// </summary>
        /// <value>The tagger view model configuration.</value>
        public TaggerViewModelConfiguration TaggerViewModelConfiguration
        {
            get
            {
                return m_taggerViewModelConfiguration;
            }
            set
            {
                m_taggerViewModelConfiguration = value;
                // The player's composition view follows the configuration. A null configuration
                // clears it. The configuration must be set before CreateVideoCompositionViewModel,
                // which reads its factories and settings.
                m_playerView.CompositionView = value?.CompositionView;
            }
        }

        /// <summary>
        /// Gets or sets the screen recorder view model.
        /// </summary>
        /// <value>The screen recorder view model.</value>
        public IScreenRecorderViewModel ScreenRecorderViewModel
        {
            get
            {
                return m_screenRecorderViewModel;
            }
            set
            {
                if (m_screenRecorderViewModel != null)
                {
                    m_screenRecorderViewModel.DidSaveRecording -= OnScreenRecorderViewModelDidSaveRecording;
                    m_screenRecorderViewModel.PropertyChanged -= OnScreenRecorderViewModelPropertyChanged;
                    // The bar and timer are cleared together with the handlers, so no widget keeps
                    // the old recorder model.
                    m_screenRecorderBar.ScreenViewModel = null;
                    m_screenRecorderTimer.ScreenViewModel = null;
                }
                m_screenRecorderViewModel = value;
                if (m_screenRecorderViewModel != null)
                {
					m_screenRecorderViewModel.DidSaveRecording += OnScreenRecorderViewModelDidSaveRecording;
                    m_screenRecorderViewModel.PropertyChanged += OnScreenRecorderViewModelPropertyChanged;

                    m_screenRecorderBar.ScreenViewModel = m_screenRecorderViewModel;
                    m_screenRecorderTimer.ScreenViewModel = m_screenRecorderViewModel;

                    // Set the recording file name

                    if (m_taggerViewModel != null)
                    {
                        // See the TaggerViewModel setter; the same base name formula applies,
                        // using the current document's name.
                        m_screenRecorderViewModel.RecordingBaseName = string.Format("{0} - {1}", m_taggerViewModel.PresenterItemDocument?.Name, EasyCaptureStrings.IDS_ANALYSIS);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the live replay view model.
        /// </summary>
        /// <value>The live replay view model.</value>
        public ILiveReplayViewModel LiveReplayViewModel
        {
            get
            {
                return m_liveReplayViewModel;
            }
            set
            {
                // The live replay children always share the same model as this view. This setter
                // does not change UI handler registration; RegisterUIEventHandlers decides that
                // from the field at call time.
                if (m_liveReplayViewModel != null)
                {
                    m_liveReplayViewModel.PropertyChanged -= LiveReplayViewModel_PropertyChanged;
                    m_liveReplayPreviewView.LiveReplayViewModel = null;
                    m_liveReplayRecorderBar.LiveReplayViewModel = null;
                    m_liveReplayStatusView.LiveReplayViewModel = null;
                }
                m_liveReplayViewModel = value;
                if (m_liveReplayViewModel != null)
                {
                    m_liveReplayViewModel.PropertyChanged += LiveReplayViewModel_PropertyChanged;
                    m_liveReplayPreviewView.LiveReplayViewModel = m_liveReplayViewModel;
                    m_liveReplayRecorderBar.LiveReplayViewModel = m_liveReplayViewModel;
                    m_liveReplayStatusView.LiveReplayViewModel = m_liveReplayViewModel;
                }
            }
        }

        /// <summary>
        /// Called when ScreenRecorderViewModel property has changed.
        /// </summary>
        void OnScreenRecorderViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each Error change builds and shows a new dialog whose message includes the error's
            // Message. The OK button hides the most recent dialog.
            if (BindableObject.IsProperty(sender, e, "Error"))
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this.Context);
                builder.SetTitle("");

                string errorMsg = string.Format(EasyCaptureStrings.IDS_RECORDER_UNKNOWN_ERROR, m_screenRecorderViewModel.Error.Message);
                builder.SetMessage(errorMsg);

                builder.SetCancelable(true);

                builder.SetPositiveButton(EasyCaptureStrings.IDS_OK, delegate(object c, DialogClickEventArgs args)
                {
                    m_errorDialogBox.Hide();
                });

                m_errorDialogBox = builder.Create();
                m_errorDialogBox.Show();
            }
            else if (BindableObject.IsProperty(sender, e, "IsInRecording"))
            {
                // Recording start and stop affect only the back and splitscreen buttons, which are
                // disabled while recording.
                UpdateBackButton();
                UpdateSplitScreenButton();
            }
        }

        /// <summary>
        /// Called when the DidSaveRecording event of m_screenRecorderViewModel is fired.
        /// </summary>
        void OnScreenRecorderViewModelDidSaveRecording(IScreenRecorderViewModel sender, IPresenterItemMatch match)
        {
            // Review raises ReviewDocumentRequested with the saved match, and OK just hides the
            // dialog.
            AlertDialog.Builder builder = new AlertDialog.Builder(this.Context);

            builder.SetTitle("");
            builder.SetMessage(EasyCaptureStrings.IDS_ANALYSIS_SAVED);
            builder.SetCancelable(true);

            builder.SetNegativeButton(EasyCaptureStrings.IDS_REVIEW, delegate(object a, DialogClickEventArgs args)
            {
                NotifyReviewDocumentRequested(match);
            });

            builder.SetPositiveButton(EasyCaptureStrings.IDS_OK, delegate(object c, DialogClickEventArgs args)
            {
                m_didSaveDialog.Hide();
            });

            m_didSaveDialog = builder.Create();
            m_didSaveDialog.Show();
        }

        #endregion

        #region UI methods

        /// <summary>
        /// Search the specified text and, eventually, display a message.
        /// (Do it directly only if the text is entirely entered  => so only for the "Done" button pressed)
        /// </summary>
        void Search(string searchText)
        {
            // The query runs 100 ms later on the dispatcher. CanSearch is checked at that moment,
            // so a model that has disappeared or a rejected text is skipped.
            m_lastActionDispatcherTimer.TimedInvoke(100, delegate()
            {
                if ((SearchViewModel != null) && SearchViewModel.CanSearch(searchText))
                {
                    SearchViewModel.Search(searchText);
                }
            });
		}

        /// <summary>
        /// Closes the search.
        /// </summary>
        void CloseSearch()
        {
            if (SearchViewModel != null)
            {
                // Collapsing goes through the model; SearchViewModel_PropertyChanged then updates
                // the bar.
                SearchViewModel.IsSearchExpanded = false;
            }
        }

        /// <summary>
        /// Opens the keyboard (must be called from the main thread).
        /// </summary>
        void ShowKeyboard()
        {
            // Both keyboard helpers target the search view's edit text.
            InputMethodManager imm = InputMethodManager.FromContext(this.Context);
            imm.ShowSoftInput(m_searchView.EditText, ShowFlags.Implicit);
        }

        /// <summary>
        /// Hides the keyboard (must be called from the main thread).
        /// </summary>
        void HideKeyboard()
        {
            InputMethodManager imm = InputMethodManager.FromContext(this.Context);
            imm.HideSoftInputFromWindow(m_searchView.EditText.WindowToken, HideSoftInputFlags.None);
        }

        /// <summary>
        /// Handles the back button being clicked.
        /// </summary>
        void CloseTaggerButton_Click(object sender, EventArgs e)
        {
            // In splitscreen, back means leaving the comparison, which asks whether to save it,
            // rather than closing the tagger.
            if (IsSplitscreen())
            {
                CloseSplitscreenAndReopenMatch();
            }
            else
            {
                NotifyCloseTaggerRequested();
            }
        }

        /// <summary>
        /// Handles the Stats button being clicked.
        /// </summary>
        void MatchNavigatorButton_Click(object sender, EventArgs e)
        {
            if ((m_taggerViewModel == null) || (m_taggerViewModel.PresenterItemNavigatorViewModel == null))
            {
                return;
            }

            // Toggling the navigator also clears the model's splitscreen-mode flag.
            m_taggerViewModel.IsInSplitScreenMode = false;
            m_taggerViewModel.PresenterItemNavigatorViewModel.IsExpanded = !m_taggerViewModel.PresenterItemNavigatorViewModel.IsExpanded;
        }

        /// <summary>
        /// Handles the search button being clicked.
        /// </summary>
        void SearchButton_Click(object sender, EventArgs e)
        {
            if (SearchViewModel == null)
            {
                return;
            }
            // Expanding goes through the model; the change handler shows the bar and focuses the
            // field.
            SearchViewModel.IsSearchExpanded = true;
        }

        /// <summary>
        /// Handles the split screen button being clicked.
        /// </summary>
        void CreateSplitScreen_Click(object sender, EventArgs e)
        {
            // Only match documents can be compared.
            if (!(m_taggerViewModel.PresenterItemDocument is IPresenterItemMatch))
            {
                return;
            }

            OrganizerDocListSelectionDialog dialog = OrganizerDocListSelectionDialog.CreateDialog();

            // Declared before assignment so that the delegate can unsubscribe itself after the
            // first selection.
            MatchSelectedHandler matchSelectedHandler = null;
            matchSelectedHandler = delegate (AndroidX.Fragment.App.FragmentActivity activity, IPresenterItemMatch match)
            {
                dialog.Proxy.MatchSelected -= matchSelectedHandler;
                matchSelectedHandler = null;

                // The tagger view is resolved through the activity passed to the handler, not
                // through this instance. The work therefore lands on whichever TaggerView that
                // activity holds when the selection arrives.
                TaggerActivity taggerActivity = activity as TaggerActivity;
                TaggerView taggerView = taggerActivity?.TaggerFragment?.TaggerView;

                if (taggerView != null)
                {
                    if (match != null)
                    {
                        taggerView.DoSplitscreenStuff (match);
                    }
                    else
                    {
                        // If the EasyCapture organizer fragment uses the live output as preview, we need to fix the timeline layout 
                        // because the playback controls visibility check is evaluated before the live output preview view is visible
                        taggerView.FixSplitscreenTimelineLayout ();
                    }
                }
            };
            dialog.Proxy.MatchSelected += matchSelectedHandler;

            // The context is cast to TaggerActivity, so this throws if the view is hosted by any
            // other context.
            dialog.Show (((TaggerActivity)this.Context).SupportFragmentManager, "OrganizerDocListSelectionDialog");
        }

        /// <summary>
        /// Handle the user submitting a search.
        /// </summary>
        void SearchView_QueryTextSubmit(object sender, Android.Widget.SearchView.QueryTextSubmitEventArgs e)
        {
            CloseSearch();
        }

        /// <summary>
        /// Handle updating the search.
        /// </summary>
        void SearchView_QueryTextChange(object sender, Android.Widget.SearchView.QueryTextChangeEventArgs e)
        {
            Search(e.NewText);
        }

        /// <summary>
        /// Handle the search losing the focus.
        /// </summary>
        void SearchView_QueryTextFocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            if (m_isUpdatingSearchBarVisibility)
            {
                return;
            }

            if (!e.HasFocus)
            {
                CloseSearch();
            }
        }

        /// <summary>
        /// Handle updating the search.
        /// </summary>
        private void SearchView_SearchTextUpdated(string text)
        {
            Search(text);
        }

        /// <summary>
        /// Handle updating the search.
        /// </summary>
        private void SearchView_SearchTextDone(bool closeRequested)
        {
            // Done always hides the keyboard, but collapses the search only if the search view
            // asks for a close.
            if (closeRequested)
            {
                CloseSearch();
            }

            HideKeyboard();
        }

        /// <summary>
        /// Handle updating the search.
        /// </summary>
        private void SearchView_SearchTextFocusChanged(bool hasFocus)
        {
            if (m_isUpdatingSearchBarVisibility)
            {
                return;
            }

            // Losing focus closes the search, except while UpdateSearchView is toggling
            // visibility.
            if (!hasFocus)
            {
                CloseSearch();
            }
        }

        private void LiveReplayPreviewView_CloseTaggerRequested()
        {
            // The live replay preview's close request goes through the same event as the back
            // button.
            NotifyCloseTaggerRequested();
        }

        private void LiveReplayPreviewView_OpenSettingsRequested(LiveReplaySettingsEnum settings)
        {
            if (OpenSettingsRequested != null)
            {
                OpenSettingsRequested(settings);
            }
        }

        #endregion

        #region Event handler

        /// <summary>
        /// Called when a property on the Tagger view model was changed. This is used to update the
        /// UI to the current state.
        /// </summary>
        void TaggerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // These properties change what the layout shows. While OnSizeChanged is adjusting the
            // navigator, the notification is ignored because that method lays out itself.
            if (BindableObject.IsProperty(sender, e, "IsMatchNavigatorVisible") ||
                BindableObject.IsProperty(sender, e, "TaggerMode") ||
                BindableObject.IsProperty(sender, e, "IsTextPropertyEditorVisible") ||
                BindableObject.IsProperty(sender, e, "IsFullView"))
            {
                if (!m_ignoreNotifications)
                {
                    DoLayout(Width, Height);
                    RequestLayout();

                    // This is because the search panel must be hidden when we switch between different tagging modes (full view isn't either a tagging mode!)
                    UpdateSearchView(false);
                }
            }
            else if (BindableObject.IsProperty(sender, e, "PauseOnKeyPosition"))
            {
                UpdatePauseAtStillshotButton();
            }
            else if (BindableObject.IsProperty(sender, e, "IsNavigationBarVisible"))
            {
                DoLayout(Width, Height);
                RequestLayout();
            }

            // The timeline height could change if the player buttons are hidden or shown (that is after opening a document)
            else if (BindableObject.IsProperty(sender, e, "IsDocumentLoaded"))
            {
                if (m_screenRecorderViewModel != null)
                {
                    // The recording name is refreshed here because the document name may be known
                    // only once loading finishes.
                    m_screenRecorderViewModel.RecordingBaseName = string.Format("{0} - {1}", m_taggerViewModel?.PresenterItemDocument?.Name, EasyCaptureStrings.IDS_ANALYSIS);
                }

                DoLayout(Width, Height);
                // Document loading can change IsWeb and the document itself, which the splitscreen
                // button depends on.
                UpdateSplitScreenButton();
                RequestLayout();
            }
        }

        /// <summary>
        /// Called when the VideoPlayerViewModel has its properties changed.
        /// </summary>
        void VideoPlayerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Both the icon and the visibility of the play events button depend on these two
            // properties.
            if (BindableObject.IsProperty(sender, e, "IsMultiPlay") || BindableObject.IsProperty(sender, e, "CanMultiPlay"))
            {
                UpdatePlayEventsButton();
            }
        }

        /// <summary>
        /// Called when the IsExpanded property on the PresenterItemNavigatorViewModel changes.
        /// </summary>
        void PresenterItemNavigatorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Expansion changes the icon, and the stillshot count changes whether the
            // pause-at-stillshot toggle shows.
            if (BindableObject.IsProperty(sender, e, "IsExpanded"))
            {
                UpdateMatchNavigatorButton();
            }
            else if (BindableObject.IsProperty(sender, e, "HasStillshots"))
            {
                UpdatePauseAtStillshotButton();
            }
        }

        /// <summary>
        /// Called when property on the FilterStatsViewModel has changed.
        /// </summary>
        void FilterStatsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "SectorCount"))
            {
                UpdateMatchNavigatorButtonText();
            }
        }

        void SearchViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The status bar is hidden again because the keyboard can make it reappear above the
            // search panel.
            if (BindableObject.IsProperty(sender, e, "IsSearchExpanded"))
            {
                UIHelper.HideStatusBar(this.Context); // Hide the status bar that could appear above the search panel when the keypad is shown in landscape mode
                UpdateSearchView(false);
            }
        }

        void PlaybackControlsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // These playback changes alter the timeline height, which the portrait layout reserves
            // via StaticToolbarHeight.
            if (BindableObject.IsProperty(sender, e, "AreJoggingDependentControlsVisible") || BindableObject.IsProperty(sender, e, "IsLargeTimelineExpanded2"))
            {
                DoLayout(Width, Height);
                RequestLayout();
            }
        }

        void DrawingViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Starting or stopping drawing triggers a full relayout.
            if (BindableObject.IsProperty(sender, e, "IsDrawing"))
            {
                DoLayout(Width, Height);
                RequestLayout();
            }
        }

        /// <summary>
        /// Handles the StillshotTaken event of TaggerViewModel property.
        /// </summary>
        void TaggerViewModel_StillshotTaken()
        {
            // The event may arrive off the UI thread, so sound and animation are posted to the
            // dispatcher.
            ExtendedDispatcher.Dispatcher.BeginInvoke(
                delegate
                {
                    PlaySound(Resource.Raw.camera_shutter);

                    m_playerView.MimicStillshotTaken();
                });
        }

        /// <summary>
        /// Called when a MedialessDocument was opened in the view model.
        /// </summary>
        void TaggerViewModel_MedialessDocumentOpened(IPresenterItemDocument document)
        {
            // Posted to the UI thread because DoMedialessMatchOpened reads view resources and
            // starts the confirmation thread.
            ExtendedDispatcher.Dispatcher.BeginInvoke(
                delegate
                {
                    DoMedialessMatchOpened(document);
                });
        }

        /// <summary>
        /// Called when a empty PlayList was opened in the view model.
        /// </summary>
        void TaggerViewModel_EmptyDocumentOpened(IPresenterItemDocument document)
        {
            ExtendedDispatcher.Dispatcher.BeginInvoke(
                delegate
                {
                    DoEmptyDocumentOpened(document);
                });
        }

        /// <summary>
        /// Handles the open type of the presenter item editor requested.
        /// </summary>
        void TaggerViewModel_OpenPresenterItemInfoEditorRequested(OpenPresenterItemInfoEditorParams p)
        {
            // Called synchronously, so the dialog is built on the thread that raised the request.
            ShowPresenterItemInfoEditor(p);
        }

        void VideoCompositionViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Activation switches between the splitscreen and normal layouts.
            if (BindableObject.IsProperty(sender, e, "IsActive"))
            {
                DoLayout(Width, Height);
                RequestLayout();
            }
        }

        void VideoCompositionViewModel_ExportFinished(IPresenterItemMatch newMatch)
        {
            // Finished, cancelled and failed exports all end the comparison the same way. They
            // pass false because DoSplitscreenExport already deactivated the composition.
            CloseSplitscreenAndReopenMatchPrivate(false);
        }

        void VideoCompositionViewModel_ExportCancelled()
        {
            CloseSplitscreenAndReopenMatchPrivate(false);
        }

        void VideoCompositionViewModel_ExportFailed()
        {
            // The error is logged and reported before closing, because closing disposes the
            // composition and nulls the field that holds LastError.
            ViewModelBase.SystemUIHandlerStatic.LogError("Video composition export has failed: ", m_videoCompositionViewModel.LastError);
            ViewModelBase.SystemUIHandlerStatic.ReportException(m_videoCompositionViewModel.LastError);

            CloseSplitscreenAndReopenMatchPrivate(false);
        }

        void LiveReplayViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Recorder state changes decide which overlays show; RequestLayout is not called here.
            if (BindableObject.IsProperty(sender, e, "State"))
            {
                DoLayout(Width, Height);
            }
        }

        #endregion

        #region

        void ShowView(View view, bool visible)
        {
            // ShowView keeps the view's space when hidden (Invisible), while ShowViewOrGone
            // releases it (Gone).
            view.Visibility = (visible ? ViewStates.Visible : ViewStates.Invisible);
        }

        void ShowViewOrGone(View view, bool visible)
        {
            view.Visibility = (visible ? ViewStates.Visible : ViewStates.Gone);
        }

        #endregion

        #region Public methods

        public bool IsSplitscreen()
        {
            // True for the whole session, including while an export is running.
            return m_videoCompositionViewModel != null;
        }

        void CreateVideoCompositionViewModel()
        {
            // Does nothing for non-match documents, or when a composition already exists.
            IPresenterItemMatch match = m_taggerViewModel.PresenterItemDocument as IPresenterItemMatch;
            if (match == null)
            {
                return;
            }

            if (m_videoCompositionViewModel == null)
            {
                m_videoCompositionViewModel = new VideoCompositionViewModel
                    (
                        m_taggerViewModelConfiguration.VideoComponentFactory,
                        m_taggerViewModelConfiguration.CompositionView,
                        match.PresenterContext,
                        m_taggerViewModelConfiguration.PlaybackSettings,
                        m_taggerViewModelConfiguration.DrawingSettings,
                        m_taggerViewModelConfiguration.TaggerSettings,
                        m_taggerViewModelConfiguration.CaptureComponentFactory
                    );

                // Exports keep their time codes.
                m_videoCompositionViewModel.MustHideTimeCodesForExport = false;

                // The composition is published on the tagger model too, which is how a later
                // TaggerViewModel assignment and CloseSplitscreenAndReopenMatchIfExportFinished
                // find it.
                m_taggerViewModel.VideoCompositionViewModel = m_videoCompositionViewModel;

                int videoSizeModeDefault = 0; // 0 is Keep aspect ratio, 1 is Fixed size (historically used to fix the export editor)
                int quality = 0;
                int videoBitrateKbps = 10000;
                int audioBitrateKbps = 128;
                int vbrMinBitratePercent = 0;

                // The export profile is an MP4 (AVC) profile using the values above.
                VideoAudioEncodingProfile encodingProfile = new VideoAudioEncodingProfile("PrototypeMP4", ".mp4 prototype profile", MediaContainerType.AVC_in_MP4, videoSizeModeDefault, quality, videoBitrateKbps, audioBitrateKbps, vbrMinBitratePercent);
                m_videoCompositionViewModel.EncodingProfile = encodingProfile;
            }
        }

        void DestroyVideoCompositionViewModel()
        {
            if (m_videoCompositionViewModel != null)
            {
                // The model's reference is cleared before disposal, so no one reads a disposed
                // composition through it.
                m_taggerViewModel.VideoCompositionViewModel = null;
                ((IDisposable)m_videoCompositionViewModel).Dispose();
                m_videoCompositionViewModel = null;
            }
        }

        void RegisterVideoCompositionViewModelEvents(bool register)
        {
            // A no-op without a composition, which is why every caller unregisters before the
            // field is nulled.
            if (m_videoCompositionViewModel == null)
            {
                return;
            }

            if (register)
            {
                if (m_RegisterVideoCompositionViewModelEventsCount != 0)
                {
                    try { throw new Exception(); } catch (Exception) {}
                }

                // Each registration must be matched by one unregistration; the counter tracks that
                // balance.
                m_RegisterVideoCompositionViewModelEventsCount++;

                m_videoCompositionViewModel.PropertyChanged += VideoCompositionViewModel_PropertyChanged;                
                m_videoCompositionViewModel.ExportFinished += VideoCompositionViewModel_ExportFinished;
                m_videoCompositionViewModel.ExportCancelled += VideoCompositionViewModel_ExportCancelled;
                m_videoCompositionViewModel.ExportFailed += VideoCompositionViewModel_ExportFailed;
            }
            else
            {
                if (m_RegisterVideoCompositionViewModelEventsCount != 1)
                {
                    try { throw new Exception(); } catch (Exception) {}
                }

                m_RegisterVideoCompositionViewModelEventsCount--;

                m_videoCompositionViewModel.PropertyChanged -= VideoCompositionViewModel_PropertyChanged;
                m_videoCompositionViewModel.ExportFinished -= VideoCompositionViewModel_ExportFinished;
                m_videoCompositionViewModel.ExportCancelled -= VideoCompositionViewModel_ExportCancelled;
                m_videoCompositionViewModel.ExportFailed -= VideoCompositionViewModel_ExportFailed;
            }
        }

        void DoSplitscreenStuff(IPresenterItemMatch secondMatch)
        {
            // An unloaded second match is loaded first. GlobalCacheManager_MatchLoaded then
            // re-enters this method with the loaded match, and that callback unsubscribes itself.
            if (secondMatch.State != PresenterItemStateEnum.Loaded)
            {
                secondMatch.PresenterContext.GlobalCacheManager.MatchLoaded += GlobalCacheManager_MatchLoaded;
                secondMatch.PresenterContext.GlobalCacheManager.LoadMatch(secondMatch.ContentReference, null);
                return;
            }

            SectionView[] sectionViews;
            // The first selection starts the session. Later selections only replace the second
            // pane.
            if (m_videoCompositionViewModel == null)
            {
                IPresenterItemMatch match = m_taggerViewModel.PresenterItemDocument as IPresenterItemMatch;
                if (match == null)
                {
                    return;
                }

                sectionViews = new SectionView[2];

                // The current match is remembered so that closing the comparison can reopen it.
                m_taggerViewModel.LastDocument = match;

                IPresenterItemSection currentScene = m_taggerViewModel.VideoPlayerViewModel.CurrentSection;
                int currentSceneViewIndex = m_taggerViewModel.VideoPlayerViewModel.GetEnabledViewIndex(currentScene);
                // The left pane shows the view currently enabled for the playing section, captured
                // before the document is closed.
                sectionViews[0] = currentScene.GetSectionView(currentSceneViewIndex);

                // The player's document is closed before the composition is created and activated,
                // so the two do not play at the same time.
                m_taggerViewModel.VideoPlayerViewModel.CloseDocument();

                CreateVideoCompositionViewModel();
                RegisterVideoCompositionViewModelEvents(true);

                m_splitscreenView.VideoCompositionViewModel = m_videoCompositionViewModel;
                m_splitscreenView.RegisterUIEventHandlers(true);
                m_splitscreenView.Visibility = ViewStates.Visible;

                // Activation raises IsActive, and VideoCompositionViewModel_PropertyChanged relays
                // that change to DoLayout.
                m_videoCompositionViewModel.Activate(true);
            }
            else
            {
                // An existing session keeps its first pane. A null array is replaced by an empty
                // pair so that slot 1 can still be filled.
                sectionViews = m_videoCompositionViewModel.SectionViews;
                if (sectionViews == null)
                {
                    sectionViews = new SectionView[2];
                }
            }

            // The second pane always shows the first scene's view 0 of the chosen match.
            sectionViews[1] = ((IPresenterItemSection)secondMatch.SceneList[0]).GetSectionView(0);
            m_videoCompositionViewModel.SectionViews = sectionViews;

            // The buttons are refreshed because IsSplitscreen() has just become true, which hides
            // several of them.
            UpdateMatchNavigatorButton();
            UpdateMatchNavigatorButtonText();
            UpdateSearchButton();
            UpdatePauseAtStillshotButton();
            UpdatePlayEventsButton();
            UpdateSplitScreenButton();

            DoLayout(Width, Height);
            RequestLayout();
        }

        void GlobalCacheManager_MatchLoaded(IPresenterItemMatch piMatch, object userState)
        {
            // Unsubscribes first so that a later load of another match does not re-enter here.
            piMatch.PresenterContext.GlobalCacheManager.MatchLoaded -= GlobalCacheManager_MatchLoaded;
            DoSplitscreenStuff(piMatch);
        }

        /// <summary>
        /// Closes the splitscreen and reopens the match.
        /// </summary>
        internal void CloseSplitscreenAndReopenMatch()
        {
            // Ignored with no comparison open, or while one is being exported.
            if ((m_videoCompositionViewModel == null) || m_videoCompositionViewModel.IsExporting)
            {
                return;
            }

            Thread thread = new Thread
                (
                    delegate()
                    {
                        // Result 0 exports, 1 discards and reopens the match. Any other result,
                        // such as Cancel, leaves the comparison open.
                        int userResult = ViewModelBase.SystemUIHandlerStatic.LocalShellHandler.Confirm(EasyCaptureStrings.IDS_SAVE_COMPARISON, EasyCaptureStrings.IDS_SPLITSCREEN_SAVE, EasyCaptureStrings.IDS_YES, EasyCaptureStrings.IDS_NO, EasyCaptureStrings.IDS_CANCEL);
                        if (userResult == 0) // YES
                        {
                            // IsExporting is set from the worker thread right away, so a second
                            // back press is rejected by the guard above before the export starts.
                            m_videoCompositionViewModel.IsExporting = true;

                            ExtendedDispatcher.Dispatcher.BeginInvoke(
                                delegate
                                {
                                    DoSplitscreenExport();
                                });
                        }
                        else if (userResult == 1) // NO
                        {
                            ExtendedDispatcher.Dispatcher.BeginInvoke(
                                delegate
                                {
                                    CloseSplitscreenAndReopenMatchPrivate(true);
                                });
                        }
                    }
                );
            thread.Start();
        }

        void DoSplitscreenExport()
        {
            // Deactivates the composition and disables back and splitscreen until
            // CloseSplitscreenAndReopenMatchPrivate re-enables them after the export ends.
            m_videoCompositionViewModel.Activate(false);
            m_closeTaggerButton.Enabled = false;
            m_createSplitScreenButton.Enabled = false;
            m_videoCompositionViewModel.IsExporting = true;

            // Export is posted to the dispatcher instead of being called inline here.
            ExtendedDispatcher.Dispatcher.BeginInvoke(
            delegate
            {
                m_videoCompositionViewModel.Export();
            });
        }

        void CloseSplitscreenAndReopenMatchPrivate(bool deactivateVideoCompositionViewModel)
        {
            // Returns if no comparison is open, so a repeated call does nothing.
            if (m_videoCompositionViewModel == null)
            {
                return;
            }

            // Handlers are removed while the field is still set, because unregistering needs it.
            // Destruction then nulls it.
            RegisterVideoCompositionViewModelEvents(false);

            // Export outcomes pass false since DoSplitscreenExport already deactivated; the
            // discard path passes true.
            if (deactivateVideoCompositionViewModel)
            {
                m_videoCompositionViewModel.Activate(false);
            }

            m_splitscreenView.Visibility = ViewStates.Gone;
            m_splitscreenView.RegisterUIEventHandlers(false);

            m_splitscreenView.VideoCompositionViewModel = null;
            DestroyVideoCompositionViewModel();

            // The remembered match is reopened in Camera mode and then forgotten, so a second
            // close has nothing to reopen.
            m_taggerViewModel.VideoPlayerViewModel.OpenDocument(m_taggerViewModel.LastDocument, null, PlayModeEnum.Camera);

            m_taggerViewModel.LastDocument = null;
            m_closeTaggerButton.Enabled = true;
            m_createSplitScreenButton.Enabled = true;

            UpdateMatchNavigatorButton();
            UpdateMatchNavigatorButtonText();
            UpdateSearchButton();
            UpdatePauseAtStillshotButton();
            UpdatePlayEventsButton();
            UpdateSplitScreenButton();

            // The navigator is rebuilt for the reopened match before the buttons and layout
            // settle.
            m_matchNavigatorView.UpdateView();

            DoLayout(Width, Height);
            RequestLayout();
        }

        public void CloseSplitscreenAndReopenMatchIfExportFinished()
        {
            if ((m_taggerViewModel == null) || (m_taggerViewModel.VideoCompositionViewModel == null))
            {
                return;
            }

            VideoCompositionExportState videoCompositionViewModelExportState = m_taggerViewModel.VideoCompositionViewModel.ExportState;
            // Any export state other than None or PreCheck counts as started or finished and
            // closes the comparison. This is used when the view is resumed while an export was
            // running.
            if ((videoCompositionViewModelExportState != VideoCompositionExportState.None) && (videoCompositionViewModelExportState != VideoCompositionExportState.PreCheck))
            {
                CloseSplitscreenAndReopenMatchPrivate(false);
            }
        }

        public void FixSplitscreenTimelineLayout()
        {
            // The purpose of this is to force the Timeline visibility check in 300ms in case we didn't have the time to do it on start
            // because we have used the Easy Capture organizer fragment live output as the preview and the layout processing 
            // didn't have the time to make the EasyCapture organizer fragment visible before the screen recorder was ready
            if (m_taggerViewModel == null)
            {
                return;
            }

            if (m_taggerViewModel.VideoCompositionViewModel != null)
            {
                // IsLocked is assigned its own value twice: once after 300 ms, then again 1000 ms
                // after that, so 1300 ms in total.
                ExtendedDispatcher.Dispatcher.TimedInvoke(300, () =>
                {
                    m_taggerViewModel.VideoCompositionViewModel.IsLocked = m_taggerViewModel.VideoCompositionViewModel.IsLocked;
                    ExtendedDispatcher.Dispatcher.TimedInvoke(1000, () =>
                    {
                        m_taggerViewModel.VideoCompositionViewModel.IsLocked = m_taggerViewModel.VideoCompositionViewModel.IsLocked;
                    });
                });
            }

            DoLayout(Width, Height);
            RequestLayout();
        }

        public void UpdateView()
        {
            if (m_taggerViewModel == null)
            {
                return;
            }

            // The navigator is refreshed only outside splitscreen; layout always runs.
            if (m_taggerViewModel.VideoCompositionViewModel == null)
            {
                m_matchNavigatorView.UpdateView();
            }

            DoLayout(Width, Height);
            RequestLayout();
        }

        public bool ShouldDisplayNavigatorToolbar ()
        {
            // A square view counts as portrait here, matching DoLayout's branch choice. The mode
            // applies only to small devices.
            bool isPortrait = Width <= Height;
            return ((m_taggerViewModel != null) && m_taggerViewModel.IsSmallDevice && isPortrait);
        }

		public void TogglePauseAtStillshotButton_Click (object sender, EventArgs e)
		{
			if (m_taggerViewModel == null)
			{
				return;
			}

			// The button icon updates through the PauseOnKeyPosition notification, not here.
			m_taggerViewModel.PauseOnKeyPosition = !m_taggerViewModel.PauseOnKeyPosition;
		}

		public void TogglePlayEventsButton_Click (object sender, EventArgs e)
		{
			if ((m_taggerViewModel == null) || (m_taggerViewModel.VideoPlayerViewModel == null))
			{
				return;
			}

			// Turning multi-play off also pauses playback. Turning it on asks the tagger to play
			// all sectors, and the icon follows the resulting IsMultiPlay notification.
			if (m_taggerViewModel.VideoPlayerViewModel.IsMultiPlay)
			{
				m_taggerViewModel.VideoPlayerViewModel.IsMultiPlay = false;
				m_taggerViewModel.VideoPlayerViewModel.Pause();
			}
			else
			{
				m_taggerViewModel.PlayAllSectors(true);
			}
		}
        #endregion

    }

    #region Events


    #endregion

}
