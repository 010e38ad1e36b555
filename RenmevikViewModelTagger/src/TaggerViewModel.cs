/*
 * Drives a video tagging screen. It opens matches and playlists into a video player and lets the
 * user step through sections and sectors (tagged events), add events, and draw on section or
 * sector views. The constructor builds the navigator, playback controls, audio annotation,
 * presentation and info editor view models and subscribes to them; DisposeDerived unsubscribes and
 * disposes them. Sector editing and image creation hold a first ref-counted match locker, and
 * deletions hold a second one. When the first is released, deletions queued from remote events run
 * and any deferred disposal completes. DrawingTarget decides whether drawing edits the current
 * section or the selected sector, and segments are mirrored to an optional tagging session through
 * a server-id to local-id map, with session work posted to the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Component.TaggingSession;
using Renmevik.DCPSecurity.Base;
using Renmevik.Library.Base;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel.Presenter;
using Exception = System.Exception;
using IDocument = Renmevik.Model.Drawing.IDocument;


namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Lifetime: the constructor wires child view models but opens nothing. Activate(true)
    /// registers the player handlers and opens the document stored by OpenDocument or the base
    /// class. Activate(false) closes it. DisposeDerived tears everything down, and it can leave the
    /// locker cleanup for the image-creation-finished handler.
    /// </summary>
    public class TaggerViewModel : TaggerViewModelBase, ITaggerViewModel
    {
        /// <summary>
        /// Raised by the open-info-editor command. When the command parameter names no item, the
        /// command first fills in the player's special sector. The command is marked handled only
        /// when a subscriber is attached.
        /// </summary>
        public event OpenPresenterItemInfoEditorRequestedHandler OpenPresenterItemInfoEditorRequested;
        /// <summary>
        /// Raised just before an event is created from the playback controls. Both the add-event
        /// request and the open-sector-editor request raise it, the latter only when it is about to
        /// create a new sector.
        /// </summary>
        public event StillshotTakenHandler StillshotTaken;
        /// <summary>
        /// Raised by the import command with its parameter, and only when that parameter is a
        /// presenter item.
        /// </summary>
        public event ImportPresenterItemRequestedHandler ImportPresenterItemRequested;

        /// <summary>
        /// Shared by all instances. Each constructor takes the current value as its AAID and then
        /// increments it, so the first instance gets 0, the second 1, and so on.
        /// </summary>
        public static int g_nextId = 0;
        /// <summary>
        /// Holds instances whose disposal had to wait for a lock or for queued deletions. The
        /// static reference keeps them reachable until
        /// TaggingViewModel_SegmentImageCreationFinished completes their cleanup and removes them.
        /// </summary>
        private static List<ITaggerViewModel> g_taggerViewModelsToDispose = new List<ITaggerViewModel>();
        /// <summary>
        /// Assigned once in the constructor from g_nextId and never changed afterwards.
        /// </summary>
        public int AAID { get; }

        #region Construction/destruction
        ////////////////////////////////////////////

        public TaggerViewModel(TaggerViewModelConfiguration configuration) : base(configuration)
        {
            AAID = g_nextId++;

            // When the configuration carries no content reference, falls back to the content
            // reference of m_initialPresenterItemDocument if that is already set at this point.
            // Otherwise the configured value is kept, even when it is null.
            m_initContentReference = (configuration.InitContentReference == null)
                && (m_initialPresenterItemDocument != null)
                ? m_initialPresenterItemDocument.ContentReference
                : configuration.InitContentReference;

            // The navigator is created first because both the presentation view model and the
            // editor pages view model below receive it.
            m_presenterItemNavigatorViewModel = new PresenterItemNavigatorViewModel();
            // Starts expanded. SetTaggerModePrivate collapses it when entering the sector editor
            // and restores the saved state when leaving it.
            m_presenterItemNavigatorViewModel.IsExpanded = true;
            // Expansion changes refresh the toolbars and drawing activation and are saved to the
            // tagger settings (see PresenterItemNavigatorViewModel_PropertyChanged).
            m_presenterItemNavigatorViewModel.PropertyChanged += PresenterItemNavigatorViewModel_PropertyChanged;
            m_presenterItemNavigatorViewModel.DocumentGrown += PresenterItemNavigatorViewModel_DocumentGrown;
            // Scrolling the navigator can ask the playlist to grow. That path sets
            // m_isGrowingByScrolling, so Playlist_Grown adds items without continuing playback.
            m_presenterItemNavigatorViewModel.GrowDocumentRequested += PresenterItemNavigatorViewModel_GrowDocumentRequested;
            // SearchViewModel may be null; DisposeDerived applies the same check before
            // unsubscribing.
            if (m_presenterItemNavigatorViewModel.SearchViewModel != null)
            {
                m_presenterItemNavigatorViewModel.SearchViewModel.PropertyChanged += SearchViewModel_PropertyChanged;
            }

            // Must exist before the presentation view model below, which takes it as an argument.
            m_audioAnnotationPlayerAndRecorderViewModel
                = new AudioAnnotationPlayerAndRecorderViewModel(configuration.VideoComponentFactory, configuration.CaptureComponentFactory, configuration.CompositionView);

            m_audioAnnotationPlayerAndRecorderViewModel.PropertyChanged += AudioAnnotationPlayerAndRecorderViewModel_PropertyChanged;

            // The cast requires the base class's VideoPlayerViewModel to be a
            // MatchPlayerViewModel; any other type throws InvalidCastException during
            // construction.
            m_presentationViewModel = new PresentationViewModel(
                (MatchPlayerViewModel)VideoPlayerViewModel, 
                m_audioAnnotationPlayerAndRecorderViewModel, 
                m_presenterItemNavigatorViewModel);

            // Shares the navigator built above, so selection in the navigator and the editor pages
            // refer to the same model.
            m_presenterItemInfoEditorPagesViewModel = new PresenterItemEditorPageControlViewModel(m_presenterItemNavigatorViewModel, configuration.AutoCompletionSettings);


            // Wraps the player view model. PresentNextSector, PresentPreviousSector,
            // CanPresentNextSector and PlayAllSectors use it instead of the player itself as the
            // sector filter when eventsOnly is true.
            m_nonZeroDurationSectorNavigationFilter = new NonZeroDurationSectorNavigationFilter(this.VideoPlayerViewModel);

            // Filled by OpenDocumentInternal with one manager per section and emptied by
            // CloseDocument after saving.
            m_sectionViewDrawingDocumentModificationManagers = new List<MultiViewDrawingDocumentModificationManager>();

            // Each of the five subscriptions below has a matching unsubscription in
            // DisposeDerived.
            m_playbackControlsViewModel = new PlaybackControlsViewModel();
            m_playbackControlsViewModel.PropertyChanged += PlaybackControlsViewModel_PropertyChanged;
            m_playbackControlsViewModel.OpenSectorEditorRequested += PlaybackControlsViewModel_OpenSectorEditorRequested;
            m_playbackControlsViewModel.AddEventRequested += PlaybackControlsViewModel_AddEventRequested;
            m_playbackControlsViewModel.TogglePlayPauseRequested += PlaybackControlsViewModel_TogglePlayPauseRequested;
            m_playbackControlsViewModel.JumpToLiveRequested += PlaybackControlsViewModel_JumpToLiveRequested;

            // Receives the presenter item whose details are shown. The special sector and special
            // section handlers, and PresentDocument, replace it.
            m_presenterItemInfoViewModel = new PresenterItemInfoViewModel();

            // DrawingViewModel comes from the base class. DisposeDerived removes these two
            // handlers through the property, because the base clears the backing field first.
            DrawingViewModel.PropertyChanged += DrawingViewModel_PropertyChanged;
            DrawingViewModel.FullViewRequested += DrawingViewModel_FullViewRequested;

            // Editing tools factory
            m_editingToolFactory = configuration.EditingToolFactory;
            // Only factories that implement the tagger-specific interface get the player here and,
            // later, each tagger mode change from SetTaggerModePrivate.
            ITaggerEditingToolFactory toolFactory = m_editingToolFactory as ITaggerEditingToolFactory;
            if (toolFactory != null)
            {
                toolFactory.SetVideoPlayerViewModel(this.VideoPlayerViewModel);
            }
            // Every drawing tool created for this screen comes from the configured factory.
            this.DrawingViewModel.EditingToolFactory = m_editingToolFactory;

            // Goes through the property setter, so the session's add, remove and update events are
            // subscribed immediately.
            this.TaggingSession = configuration.TaggingSession;

            // Use commands
            InitCommandBindings();
        }

        /// <summary>
        /// Order matters here. Handlers are removed before their sources are disposed, and the
        /// lockers and tagging view model are disposed only if no lock or queued deletion is
        /// outstanding. Otherwise the instance parks itself in g_taggerViewModelsToDispose, and
        /// TaggingViewModel_SegmentImageCreationFinished finishes the job when the first locker is
        /// freed.
        /// </summary>
        protected override void DisposeDerived()
        {
            // Cancels any pending toolbar hide or show callback, so it cannot run against the view
            // models disposed below.
            m_enterFullViewTimer.Cancel();

            // Null detaches the MatchLoaded handler from whichever presenter context is
            // registered.
            RegisterGlobalCacheChanged(null);

            // Assigning null through the setter detaches the three tagging session handlers.
            TaggingSession = null;

            if (m_playbackControlsViewModel != null)
            {
                m_playbackControlsViewModel.PropertyChanged -= PlaybackControlsViewModel_PropertyChanged;
                m_playbackControlsViewModel.OpenSectorEditorRequested -= PlaybackControlsViewModel_OpenSectorEditorRequested;
                m_playbackControlsViewModel.AddEventRequested -= PlaybackControlsViewModel_AddEventRequested;
                m_playbackControlsViewModel.TogglePlayPauseRequested -= PlaybackControlsViewModel_TogglePlayPauseRequested;
                m_playbackControlsViewModel.JumpToLiveRequested -= PlaybackControlsViewModel_JumpToLiveRequested;

                m_playbackControlsViewModel = null;
            }

            // The search sub-model is unsubscribed before the navigator is disposed, while the
            // navigator is still reachable.
            if (m_presenterItemNavigatorViewModel != null)
            {
                if (m_presenterItemNavigatorViewModel.SearchViewModel != null)
                {
                    m_presenterItemNavigatorViewModel.SearchViewModel.PropertyChanged -= SearchViewModel_PropertyChanged;
                }
                m_presenterItemNavigatorViewModel.PropertyChanged -= PresenterItemNavigatorViewModel_PropertyChanged;
                m_presenterItemNavigatorViewModel.DocumentGrown -= PresenterItemNavigatorViewModel_DocumentGrown;
                m_presenterItemNavigatorViewModel.GrowDocumentRequested -= PresenterItemNavigatorViewModel_GrowDocumentRequested;

                m_presenterItemNavigatorViewModel.Dispose();
                m_presenterItemNavigatorViewModel = null;
            }

            if (m_presentationViewModel != null)
            {
                m_presentationViewModel.Dispose();
                m_presentationViewModel = null;
            }

            if (m_presenterItemInfoEditorPagesViewModel != null)
            {
                m_presenterItemInfoEditorPagesViewModel.Dispose();
                m_presenterItemInfoEditorPagesViewModel = null;
            }

            if (m_audioAnnotationPlayerAndRecorderViewModel != null)
            {
                m_audioAnnotationPlayerAndRecorderViewModel.PropertyChanged -= AudioAnnotationPlayerAndRecorderViewModel_PropertyChanged;
                m_audioAnnotationPlayerAndRecorderViewModel.Dispose();
                m_audioAnnotationPlayerAndRecorderViewModel = null;
            }

            // Clears the layout view model's references back to this instance and its info
            // provider before dropping it.
            if (m_taggerLayoutViewModel != null)
            {
                m_taggerLayoutViewModel.TaggerViewModel = null;
                m_taggerLayoutViewModel.TaggerLayoutInfoProvider = null;
                m_taggerLayoutViewModel = null;
            }

            if (this.DrawingViewModel != null) // note: instead of using m_drawingViewModel in SetDrawingViewModel(null)) since m_drawingViewModel is reset first by base.Dispose ()
            {
                this.DrawingViewModel.PropertyChanged -= DrawingViewModel_PropertyChanged;
                this.DrawingViewModel.FullViewRequested -= DrawingViewModel_FullViewRequested;
            }

            // Check whether the match being edited is locked
            int pendingDeletionCount = m_pendingSectorsToDelete.Count;
            // Two cases defer cleanup. In the first, the first locker is still held by this
            // instance, as it is during image creation. In the second, remote deletions are
            // queued. Both are resolved in the image-creation-finished handler once the lock is
            // released.
            if (((m_documentLocker != null) && m_documentLocker.IsLockedByMe()) || (pendingDeletionCount > 0))
            {
                // Must delay cleanup after the lock is released
                m_isDisposePending = true;
                // Keeps this instance alive through the static list while the deferred cleanup is
                // outstanding.
                g_taggerViewModelsToDispose.Add(this);
            }
            else
            {
                // Immediate path: both lockers and the tagging view model are disposed now.
                if (m_documentLocker != null)
                {
                    m_documentLocker.Dispose();
                    m_documentLocker = null;
                }
                if (m_documentLocker2 != null)
                {
                    m_documentLocker2.Dispose();
                    m_documentLocker2 = null;
                }

                DisposeTaggingViewModel();
            }

            // Detaches the remaining player handlers before the player view model is disposed
            // below.
            UnregisterDocumentPlayerErrorHandler();
            UnRegisterDocumentPlayerViewModelPropertiesChanged();

            if (m_drawingViewModel != null)
            {
                m_drawingViewModel.Dispose();
                m_drawingViewModel = null;
            }

            if (m_documentPlayerViewModel != null)
            {
                m_documentPlayerViewModel.Dispose();
                m_documentPlayerViewModel = null;
            }

            // Clearing the document comes last, after every view model that observes it has been
            // released.
            SetDocument(null);
        }
        #endregion

        #region General
        ////////////////////////////////////////////

        protected override void OpenDocumentInternal(IPresenterItemDocument presenterItemDocument, DCPReference initContentReference, IPresenterItemSector initSector, IPresenterItemChannel channel, PlayModeEnum playMode)
        {
            // Medialess documents raise only the notification. Setting the view count, the base
            // open, the drawing managers and the drawing owner update at the end are all skipped.
            if (presenterItemDocument.IsMedialess)
            {
                // Nothing to open besides the content of the presenterItemDocument
                NotifyMedialessDocumentOpened();
                return;
            }

            // Set a fixed maximum number of views for all the drawing documents
            int maxViewCount = 4;
            // Set before the base open so the player is configured for four views when the
            // document loads.
            VideoPlayerViewModel.SetMaxViewCount(maxViewCount);

            base.OpenDocumentInternal(presenterItemDocument, initContentReference, initSector, channel, playMode);

            // A failure while building the navigator or the managers is reported through the
            // system UI handler and not rethrown. It also flags the library cleaner to run, and
            // the drawing owner is still updated afterwards.
            try
            {
                // Update the navigator
                InitNavigatorAndInfoEditor(presenterItemDocument, initContentReference, initSector);

                // Create a DrawingDocumentModificationManager for each section
                if ((presenterItemDocument != null) && (presenterItemDocument.SectionList != null))
                {
                    // Cleared first so managers from an earlier document do not remain. The index
                    // i lets each manager know its section's position.
                    m_sectionViewDrawingDocumentModificationManagers.Clear();
                    for (int i = 0; i < presenterItemDocument.SectionList.Count; ++i)
                    {
                        IPresenterItemSection section = presenterItemDocument.SectionList[i];
                        var multiViewDrawingDocumentModificationManager = new MultiViewDrawingDocumentModificationManager(section, i);
                        // The checkpoint records the current drawings, so
                        // CheckForSectionViewDrawingDocumentModifications can later tell whether
                        // anything changed since opening.
                        multiViewDrawingDocumentModificationManager.SetCheckPoint();
                        m_sectionViewDrawingDocumentModificationManagers.Add(multiViewDrawingDocumentModificationManager);
                    }

                    // Drops any sector-level manager from a previous document.
                    // SetDrawingDocumentOwnerToDrawingViewModel creates a new one when a
                    // zero-duration sector becomes the owner.
                    m_sectorViewDrawingDocumentModificationManager = null;

                    // With at least one section, the first section's view 0 is loaded into the
                    // drawing view model. A document with no sections leaves the drawing document
                    // as it was.
                    if (presenterItemDocument.SectionList.Count > 0)
                    {
                        int currentViewIndex = 0;
                        int enabledViewIndex = GetEnabledViewIndex(presenterItemDocument.SectionList[0]);
                        SetDrawingDocument(presenterItemDocument.SectionList[0], currentViewIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Requests that the library cleaner run, so the failure leaves a trace in the
                // settings even if no UI handler is present to show it.
                m_taggerSettings.MustRunLibraryCleaner = true;
                if (SystemUIHandler != null)
                {
                    // Wraps the original exception as the inner exception under a localized
                    // message.
                    SystemUIHandler.ReportException(new Exception(
                        GetResourceString("IDS_REOPEN_EXPRESS_TO_FIX_CORRUPTED_VIDEO"), ex));
                }
            }

            // Applies the current DrawingTarget to the freshly loaded document: section, selected
            // sector or nothing.
            UpdateDrawingDocumentOwnerFromDrawingTarget();
        }
        #endregion

        #region Toolbar Elements
        ////////////////////////////////////////////

        #region PresenterItemInfoEditorPagesViewModel
        ////////////////////////////////////////////

        public virtual IPresenterItemEditorPageControlViewModel PresenterItemInfoEditorPagesViewModel
        {
            get
            {
                return m_presenterItemInfoEditorPagesViewModel;
            }
        }
        #endregion

        #region PresentationViewModel
        ////////////////////////////////////////////

        public IPresentationViewModel PresentationViewModel
        {
            get
            {
                return m_presentationViewModel;
            }
        }
        #endregion

        #region TaggerLayoutViewModel
        ////////////////////////////////////////////

        public ITaggerLayoutViewModel TaggerLayoutViewModel
        {
            get
            {
                return m_taggerLayoutViewModel;
            }
            // Plain assignment with no change notification. DisposeDerived clears the layout's
            // back references through this field.
            set
            {
                m_taggerLayoutViewModel = value;
            }
        }
        #endregion

        #region PlaybackControlsViewModel
        ////////////////////////////////////////////

        public IPlaybackControlsViewModel PlaybackControlsViewModel
        {
            get
            {
                return m_playbackControlsViewModel;
            }
        }
        #endregion

        #region PresenterItemInfoViewModel
        ////////////////////////////////////////////

        public IPresenterItemInfoViewModel PresenterItemInfoViewModel
        {
            get
            {
                return m_presenterItemInfoViewModel;
            }
        }
        #endregion

        #region PresenterItemNavigatorViewModel
        ////////////////////////////////////////////

        public IPresenterItemNavigatorViewModel PresenterItemNavigatorViewModel
        {
            get
            {
                return m_presenterItemNavigatorViewModel;
            }
        }
        #endregion
        #endregion

        #region VideoCompositionViewModel
        ////////////////////////////////////////////

        public IVideoCompositionViewModel VideoCompositionViewModel
        {
            get
            {
                return m_videoCompositionViewModel;
            }
            // A non-null composition redirects the playback controls' play/pause button to the
            // composition's own player; see PlaybackControlsViewModel_TogglePlayPauseRequested.
            set
            {
                m_videoCompositionViewModel = value;
                RaisePropertyChanged("VideoCompositionViewModel");
            }
        }
        #endregion

        #region LastDocument
        ////////////////////////////////////////////

        public IPresenterItemDocument LastDocument
        {
            get { return m_lastDocument; }
            set
            {
                // Raises a notification on every assignment, including when the value is
                // unchanged.
                m_lastDocument = value;
                RaisePropertyChanged("LastDocument");
            }
        }
        #endregion

        #region TaggingSession
        ////////////////////////////////////////////

        public Renmevik.Component.TaggingSession.ITaggingSessionClient TaggingSession
        {
            get { return m_taggingSession; }
            set
            {
                // Assigning the same session does nothing. Otherwise the three event subscriptions
                // move from the old session to the new one, and null simply detaches.
                if (m_taggingSession != value)
                {
                    if (m_taggingSession != null)
                    {
                        m_taggingSession.TaggingEventAdded -= TaggingSession_TaggingEventAdded;
                        m_taggingSession.TaggingEventRemoved -= TaggingSession_TaggingEventRemoved;
                        m_taggingSession.TaggingEventUpdated -= TaggingSession_TaggingEventUpdated;
                    }

                    m_taggingSession = value;

                    if (m_taggingSession != null)
                    {
                        m_taggingSession.TaggingEventAdded += TaggingSession_TaggingEventAdded;
                        m_taggingSession.TaggingEventRemoved += TaggingSession_TaggingEventRemoved;
                        m_taggingSession.TaggingEventUpdated += TaggingSession_TaggingEventUpdated;
                    }

                    // Raised only when the session actually changed.
                    RaisePropertyChanged("TaggingSession");
                }
            }
        }
        #endregion

        #region AudioAnnotationPlayerAndRecorderViewModel
        ////////////////////////////////////////////

        public override IAudioAnnotationPlayerAndRecorderViewModel AudioAnnotationPlayerAndRecorderViewModel
        {
            get { return m_audioAnnotationPlayerAndRecorderViewModel; }
        }
        #endregion

        #region Document
        ////////////////////////////////////////////

        public override void Activate(bool activate)
        {
            // IsActive is read before the base call so the transition can be detected. Only a
            // false-to-true change opens the document, and only a true-to-false change closes it;
            // repeated calls with the same value do neither.
            bool oldActive = IsActive;

            base.Activate(activate);

            ((IMainViewModel)m_audioAnnotationPlayerAndRecorderViewModel).Activate(activate);

            if (activate && !oldActive)
            {
                // Every activation starts in playback mode drawing on the current section. Player
                // handlers are registered before the document opens, so property changes raised
                // during the open are seen.
                DrawingTarget = EditTarget.CurrentSection;
                TaggerMode = TaggerMode.Playback;
                RegisterVideoPlayerViewModel();
                // Replays the document stored by OpenDocument, or by the base class, while the
                // instance was inactive.
                if (m_initialPresenterItemDocument != null)
                {
                    // Playlists open read-only but drawable, in Play mode. OpenDocument repeats
                    // the playlist test to switch on single-sector mode.
                    if (m_initialPresenterItemDocument is IPlaylistBase)
                    {
                        IsEditable = false;
                        IsDrawingEnabled = true;
                        OpenDocument(m_initialPresenterItemDocument, m_initContentReference, PlayModeEnum.Play);
                    }
                    else
                    {
                        // Live replay follows the live edge; other matches start in normal play.
                        if (IsLiveReplay)
                        {
                            OpenDocument(m_initialPresenterItemDocument, m_initContentReference, PlayModeEnum.FollowLive);
                        }
                        else
                        {
                            OpenDocument(m_initialPresenterItemDocument, m_initContentReference, PlayModeEnum.Play);
                        }
                    }
                }
            }

            // Deactivation undoes activation: drawing stops, the document closes, the cache
            // subscription is dropped and the player handlers are removed.
            if (!activate & oldActive)
            {
                DrawingTarget = EditTarget.None;
                CloseDocument();
                RegisterGlobalCacheChanged(null);
                UnRegisterVideoPlayerViewModel();
            }
        }


        public override void OpenDocument(IPresenterItemDocument presenterItemDocument, DCPReference initContentReference, PlayModeEnum playMode)
        {
            // Store initialPresenterItemDocument and initContentReference early so that
            // they can be used even if the viewmodel is not active
            m_initialPresenterItemDocument = presenterItemDocument;
            // Both values are stored even when the instance is inactive, so Activate(true) can
            // open them later.
            m_initContentReference = initContentReference;

            // An inactive instance only remembers the request and returns.
            if (!IsActive)
            {
                return;
            }

            // Close any existing document before opening a new one
            if (PresenterItemDocument != null)
            {
                // Closing first saves drawings, restores selection and releases the previous
                // match's lock before the new document replaces it.
                CloseDocument();
            }

            // Caching the old isSelected value so it can be restored after closing the document.
            IPresenterItemViewModel pivm = presenterItemDocument.Extension as IPresenterItemViewModel;
            // Only documents whose extension is a presenter item view model have a selection flag
            // to remember; CloseDocument writes it back.
            if (pivm != null)
            {
                m_oldSelectedFlag = pivm.IsSelected;
            }

            // Progress counters restart for each opened document.
            m_sectorCreationProgress.Reset();

            base.OpenDocument(presenterItemDocument, initContentReference, playMode);

            // Playlists switch to single-sector mode. The navigator then shows sectors only, and
            // the player's single-sector navigation is no longer confined to one section.
            UseSingleSectorMode = presenterItemDocument is IPlaylistBase;

            VideoPlayerViewModel.MustConstrainSingleSectorNavigationToSingleSection = !UseSingleSectorMode;

            m_presenterItemNavigatorViewModel.ShowSectorsOnly = UseSingleSectorMode;

            IPresenterItemMatch match = presenterItemDocument as IPresenterItemMatch;
            IPlaylistBase playlist = presenterItemDocument as IPlaylistBase;
            // Playlist path: one sector is chosen and played directly, with temporary sector
            // drawings shown during play.
            if (playlist != null)
            {
                VideoPlayerViewModel.MustShowTemporarySectorDrawingOnPlaySector = true;

                // view a specific sector (determined by content reference)
                IPresenterItemSector playSector = playlist.FindPlaylistSectorFromContentReference(initContentReference);
                // The fallback runs when the reference names no sector or only a non-playable one.
                // FindFirstPlayableSector scans sections in order and returns null when none is
                // playable, which leads to NotifyEmptyDocumentOpened.
                if (playSector == null || !playSector.IsPlayable)
                {
                    // if content reference is invalid then use first sector
                    playSector = FindFirstPlayableSector((IPresenterItemDocument)playlist);
                }
                if (playSector != null)
                {
                    // A sector with no parent channel leaves the playlist unopened, with no
                    // notification.
                    IPresenterItemChannel channel = PIHelper.GetParentChannel(playSector);
                    if (channel != null)
                    {
                        // When the status is already known, the playlist is opened at its own
                        // content reference and the chosen sector starts in PlayFrame mode.
                        if (channel.IsChannelStatusRetrieved)
                        {
                            OpenDocumentInternal(presenterItemDocument, ((IPresenterItem)presenterItemDocument).ContentReference, null, channel, PlayModeEnum.Play);
                            VideoPlayerViewModel.SetSingleSector(playSector, PlayModeEnum.PlayFrame);
                        }
                        else
                        {
                            // Otherwise the three fields record what to open, and
                            // Channel_PropertyChanged finishes the open once the channel reports
                            // ChannelStatus.
                            m_channelForChannelStatusRetrieved = channel;
                            m_playlistForChannelStatusRetrieved = presenterItemDocument;
                            m_playlistSectorForChannelStatusRetrieved = playSector;
                            channel.PropertyChanged += Channel_PropertyChanged;
                            ChannelStatus channelStatus = channel.ChannelStatus;
                            // this will trigger a
                            // asynchronous/synchronous call: the
                            // propertychanged handler will call the
                            // real opendocument when the callback is
                            // called.
                        }
                    }
                }
                else
                {
                    NotifyEmptyDocumentOpened();
                }
            }
            else if (match != null)
            {
                // Match path: opening is asynchronous. The global cache loads the match, and
                // GlobalCacheManager_MatchLoaded calls OpenDocumentInternal with the reference and
                // play mode carried in the DCPReferenceAndPlayMode user state.
                VideoPlayerViewModel.MustShowTemporarySectorDrawingOnPlaySector = false;

                // Subscribes before LoadMatch, so a MatchLoaded raised during the call is still
                // received.
                RegisterGlobalCacheChanged(match.PresenterContext);
                match.PresenterContext.GlobalCacheManager.LoadMatch(match.ContentReference,
                    new DCPReferenceAndPlayMode(initContentReference, playMode));
                if (!match.IsLocked)
                {
                    match.AquireLock(); // Note: no refcounting inside, one refcounting for lock and one for unlock
                }
                // Any locker from a previous document is disposed before it is replaced. The first
                // locker guards sector editing, event adding and image creation; the second guards
                // deletions. Each can therefore be tried and released independently.
                if (m_documentLocker != null)
                {
                    m_documentLocker.Dispose();
                }
                m_documentLocker = new RefCountedPIMatchLocker(match); // Note: refcounting
                if (m_documentLocker2 != null)
                {
                    m_documentLocker2.Dispose();
                }
                m_documentLocker2 = new RefCountedPIMatchLocker(match); // Note: refcounting
            }
        }

        private void Channel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs once per pending open. The handler unsubscribes itself before opening, and
            // afterwards the three stored fields are cleared. Other property changes on the
            // channel are ignored.
            if (IsProperty(sender, e, "ChannelStatus"))
            {
                m_channelForChannelStatusRetrieved.PropertyChanged -= Channel_PropertyChanged;
                OpenDocumentInternal(m_playlistForChannelStatusRetrieved, m_playlistForChannelStatusRetrieved.ContentReference,
                    null, m_channelForChannelStatusRetrieved, PlayModeEnum.Play);
                // Starts the sector chosen in OpenDocument, in PlayFrame mode, as in the
                // synchronous branch there.
                VideoPlayerViewModel.SetSingleSector(m_playlistSectorForChannelStatusRetrieved, PlayModeEnum.PlayFrame);
                m_channelForChannelStatusRetrieved = null;
                m_playlistForChannelStatusRetrieved = null;
                m_playlistSectorForChannelStatusRetrieved = null;
            }
        }


        public override void CloseDocument()
        {
            // While this flag is set, DeletePendingSectors, the tagging session handlers and the
            // save step of CommitSectorDrawing treat the document as closed.
            m_isClosingDocument = true;
            IPresenterItemDocument document = PresenterItemDocument;

            IPresenterItemMatch match = document as IPresenterItemMatch;
            // Saving is skipped for matches still being created and for medialess ones. Selection
            // restore and lock release below still apply to every match.
            if (match != null
                && match.State != PresenterItemStateEnum.Creating
                && !match.IsMedialess) // Do not save changes if the creation of the match was aborted
            {
                // Remote (web) matches save section drawings only when the setting allows, then
                // write the sub-structure once without hints.
                if (match.PresenterContext.IsWeb)
                {
                    if (Settings.SaveSceneDrawingsOnRemoteDocuments)
                    {
                        // The first pass, with false, only detects whether any section drawing
                        // changed, without stamping dates.
                        var result = CheckForSectionViewDrawingDocumentModifications(false);
                        if (result) // when a section was modified, the scene was automatically modified, so suppress events
                        {
                            // this prevents the scenes to always posts SCENE_MODIFIED events.
                            foreach (var modificationManager in m_sectionViewDrawingDocumentModificationManagers)
                            {
                                // Managers stop listening before ModifiedDate is written, so the
                                // timestamp writes below are not counted as drawing changes.
                                modificationManager.StartIgnoringDrawingDocumentChanged();
                            }
                            match.ModifiedDate = DateTime.UtcNow;
                            // The second pass stamps each changed section with one shared UtcNow
                            // value.
                            CheckForSectionViewDrawingDocumentModifications(true);
                        }
                    }

                    foreach (var modificationManager in m_sectionViewDrawingDocumentModificationManagers)
                    {
                        // Managers are destroyed on both paths once their changes have been saved,
                        // and the list is emptied so the next open starts fresh.
                        modificationManager.Destroy();
                    }

                    m_sectionViewDrawingDocumentModificationManagers.Clear();

                    match.UpdateDB(PresenterItemPropertyEnum.SubStructure);
                }
                else
                {
                    // The match is saved before any optimization step is performed.
                    // Those steps don't change the content of what is drawn,
                    // so there is no need to update the DB again.
                    for (int sceneIndex = 0; sceneIndex < match.SceneList.Count; ++sceneIndex)
                    {
                        // Local matches write each scene with its own scene-modified hint.
                        // Sections are stamped next, and a final match-level update follows.
                        IPresenterItemScene scene = match.SceneList[sceneIndex];
                        match.UpdateDB(PresenterItemPropertyEnum.SubStructure,
                                       m_fastUpdateHintFactory.CreateSceneModifiedHint(scene));
                    }

                    CheckForSectionViewDrawingDocumentModifications(true);

                    foreach (var modificationManager in m_sectionViewDrawingDocumentModificationManagers)
                    {
                        modificationManager.Destroy();
                    }

                    m_sectionViewDrawingDocumentModificationManagers.Clear();

                    match.UpdateDB(PresenterItemPropertyEnum.SubStructure,
                                   m_fastUpdateHintFactory.CreateMatchModifiedHint());
                }
            }

            if (match != null)
            {
                // Restores the selection flag captured in OpenDocument; a document without a
                // presenter item view model extension keeps its current selection.
                IPresenterItemViewModel pivm = match.Extension as IPresenterItemViewModel;
                if (pivm != null)
                    pivm.IsSelected = m_oldSelectedFlag;

                // Releases the match lock that OpenDocument acquired when the match was not
                // already locked.
                match.ReleaseLock();
            }
            
            base.CloseDocument();

            // The navigator's document is cleared after the base close, and the closing flag is
            // reset last.
            m_presenterItemNavigatorViewModel.PresenterItemDocument = null;
            m_isClosingDocument = false;
        }


        private bool CheckForSectionViewDrawingDocumentModifications(bool updateModifiedDate)
        {
            // Returns true if any section manager reports a change since its checkpoint. When
            // updateModifiedDate is true, every changed section gets the same timestamp, taken
            // once before the loop. Example: with three sections where only section 1 changed, the
            // result is true and only section 1 is stamped. With no managers the result is false.
            bool result = false;
            DateTime now = DateTime.UtcNow;
            for (int i = 0; i < m_sectionViewDrawingDocumentModificationManagers.Count; ++i)
            {
                MultiViewDrawingDocumentModificationManager multiViewDrawingDocumentModificationManager = m_sectionViewDrawingDocumentModificationManagers[i];
                bool documentChanged = multiViewDrawingDocumentModificationManager.HasAnyDrawingDocumentChanged();
                if (documentChanged)
                {
                    result = true;
                    if (updateModifiedDate)
                    {
                        multiViewDrawingDocumentModificationManager.Section.ModifiedDate = now;
                    }
                }
            }
            return result;
        }


        public override void PresentDocument(PlayModeEnum playMode)
        {
            // Single-sector mode has no document-level presentation, so the call is ignored.
            if (UseSingleSectorMode)
            {
                return;
            }

            base.PresentDocument(playMode);

            // Selects the document in the navigator and shows the document itself in the info
            // panel.
            this.PresenterItemNavigatorViewModel.SelectDocument();
            m_presenterItemInfoViewModel.PresenterItem = PresenterItemDocument;
        }


        public override bool DeleteSector(IPresenterItemSector presenterItemSector)
        {
            // Deletes with user alerts. Only a successfully deleted segment is then removed from
            // the tagging session; a sector that is not a segment is deleted locally only.
            bool result = DeleteSectorPrivate(presenterItemSector, true);
            if (!result)
            {
                return false;
            }
            IPresenterItemSegment segment = presenterItemSector as IPresenterItemSegment;
            if (segment != null)
            {
                RemoveSegmentFromTaggingSession(segment);
            }
            return true;
        }


        private bool DeleteSectorPrivate(IPresenterItemSector presenterItemSector, bool showAlert)
        {
            // Deletion requires the second locker. If another holder has it, the method returns
            // false without deleting, and the caller decides what happens next;
            // RemoveEventByTaggingSession queues the sector.
            if (!m_documentLocker2.TryAcquireLock())
            {
                if (showAlert)
                {
                    this.SystemUIHandler.LocalShellHandler.Alert(GetResourceString("IDS_CANNOT_DELETE_STILLSHOTS_MATCH_IS_LOCKED"));
                }
                return false;
            }
            // Notifies CanCloseDocument after the lock state changes; the notification is posted
            // to the dispatcher.
            RaiseLockStatusChanged();

            try
            {
                // We call the base version because we don't want to change the action manager stack
                base.DeleteSector(presenterItemSector);

                // If the deleted sector belonged to the open document, sector drawing is stopped
                // and the editor pane is hidden, because the deleted sector may be the one on
                // screen.
                if (SectorIsPartOfCurrentDocument(presenterItemSector))
                {
                    EditTarget drawingTarget = this.DrawingTarget;
                    if (drawingTarget == EditTarget.CurrentSector)
                    {
                        this.DrawingTarget = EditTarget.None;
                    }
                    this.EditorPaneVisible = false;
                }
            }
            finally
            {
                // Released in finally, so an exception from the base deletion does not leave the
                // second locker held.
                m_documentLocker2.ReleaseLock();
                RaiseLockStatusChanged();   
            }
            return true;
        }

        private bool DeletePendingSectors()
        {
            // Returns true when the queue is empty or was processed. Returns false when the
            // document is closed or the second locker is busy; in both cases the queue is kept.
            if (m_pendingSectorsToDelete.Count == 0)
            {
                return true; // nothing to do
            }

            IPresenterItemDocument document = this.PresenterItemDocument;
            bool documentIsClosed = m_isClosingDocument || (document == null);
            if (documentIsClosed)
            {
                // A closed document only logs the queued sectors and leaves them queued.
                Logger.LogInfo($"************* TaggerViewModel.DeletePendingSectors IGNORED because document closed. pendingCount={m_pendingSectorsToDelete.Count} sectors will not be deleted.");
                foreach (var sector in m_pendingSectorsToDelete)
                {
                    Logger.LogInfo($"              TaggerViewModel.DeletePendingSectors not deleting {sector.Name} at pos={sector.CueIn.ReferenceTimeToSeconds()}");
                }
                return false;
            }

            // Do not show alerts while the pending sectors are deleted
            if (!m_documentLocker2.TryAcquireLock())
            {
                return false;
            }
            RaiseLockStatusChanged();

            // Called after the first locker is released by image creation, sector commit or event
            // adding.
            Logger.LogInfo($"************* TaggerViewModel.DeletePendingSectors pendingCount={m_pendingSectorsToDelete.Count}");

            try
            {
                // The queue is cleared only after every deletion returns. An exception is
                // swallowed and leaves the whole queue in place, but the lock is still released
                // below.
                foreach (var sector in m_pendingSectorsToDelete)
                {
                    // We call the base version because we don't want to change the action manager stack
                    base.DeleteSector(sector);
                }
                m_pendingSectorsToDelete.Clear();
            }
            catch (Exception)
            {
            }

            m_documentLocker2.ReleaseLock();
            RaiseLockStatusChanged();

            return true;
        }

        public override bool DeleteAllSectors(bool onlyFilteredItems)
        {
            // Same locking as DeleteSectorPrivate, but it always alerts the user when the second
            // locker is busy.
            if (!m_documentLocker2.TryAcquireLock())
            {
                this.SystemUIHandler.LocalShellHandler.Alert(GetResourceString("IDS_CANNOT_DELETE_STILLSHOTS_MATCH_IS_LOCKED"));
                return false;
            }
            RaiseLockStatusChanged();

            try
            {
                // onlyFilteredItems chooses between the navigator's filtered list and its full
                // list.
                List<IPresenterItem> presenterItemList =
                    (onlyFilteredItems)
                    ? m_presenterItemNavigatorViewModel.FilteredPresenterItemList
                    : m_presenterItemNavigatorViewModel.PresenterItemList;

                // Sectors are collected into a separate list first. Items that are not sectors,
                // such as the document or sections, are skipped.
                List<IPresenterItemSector> presenterItemSectorList = new List<IPresenterItemSector>();
                foreach (var presenterItem in presenterItemList)
                {
                    IPresenterItemSector presenterItemSector = presenterItem as IPresenterItemSector;
                    if (presenterItemSector != null)
                    {
                        presenterItemSectorList.Add(presenterItemSector);
                    }
                }

                foreach (var presenterItemSector in presenterItemSectorList)
                {
                    // We call the base version because we don't want to change the action manager stack
                    base.DeleteSector(presenterItemSector);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Released in finally, whether deletion succeeds or throws.
                m_documentLocker2.ReleaseLock();
                RaiseLockStatusChanged();   
            }

            return true;
        }


        public override void TogglePlayPause()
        {
            // Without a player there is nothing to toggle.
            if (this.VideoPlayerViewModel == null)
            {
                return;
            }

            // In single-sector mode with the play-options overlay showing, play/pause starts the
            // next event in loop mode instead.
            if (UseSingleSectorMode && IsPlayOptionsVisible)
            {
                PresentNextSector(PlayModeEnum.PlayLoop, true);
                return;
            }

            VideoPlayerViewModel.TogglePlayPause();
        }


        public override void PresentSection(IPresenterItemSection presenterItemSection, PlayModeEnum playMode)
        {
            // Section presentation is disabled in single-sector mode.
            if (UseSingleSectorMode)
            {
                return;
            }

            // Any selected sector is cleared before the player goes to the section.
            VideoPlayerViewModel.ClearSpecialSector();
            VideoPlayerViewModel.GotoSection(presenterItemSection, playMode);
            // Asks the presentation to show the section slide for the newly presented section.
            m_presentationViewModel.ShouldDisplaySectionSlide = true;
            // Loads the section's drawing document and updates the navigator and info panel for
            // it.
            HandleSpecialSectionChanged(presenterItemSection);
        }

        public override void PresentSector(IPresenterItemSector presenterItemSector, PlayModeEnum playMode)
        {
            // Multi-play is switched off whenever a sector is presented with PlayMulti through
            // this method. PlayAllSectors sets it on and calls GotoSector directly instead.
            if (playMode == PlayModeEnum.PlayMulti)
            {
                VideoPlayerViewModel.IsMultiPlay = false;
            }

            long cueInFrameAligned = this.VideoPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayerTransportBasic.RoundVideoPosition(
                presenterItemSector.CueIn, VideoPositionRoundingMode.Upper);

            // Selecting the sector that is already selected toggles it off by clearing the special
            // sector. Any other mode or sector goes to that sector.
            if (playMode == PlayModeEnum.Select && this.PresenterItemNavigatorViewModel.IsSelectedSector(presenterItemSector.Id))
            {
                VideoPlayerViewModel.ClearSpecialSector();
            }
            else
            {
                GotoSector(presenterItemSector, playMode);
            }
        }

        public override void PresentNextSector(PlayModeEnum playMode, bool eventsOnly)
        {
            // CanPresentNextSector also checks the player, the editing tool and the navigation
            // objects, so the checks that follow are repeated defensively.
            if (!CanPresentNextSector(playMode, eventsOnly))
            {
                return;
            }

            // Same multi-play reset as in PresentSector.
            if (playMode == PlayModeEnum.PlayMulti)
            {
                VideoPlayerViewModel.IsMultiPlay = false;
            }

            // Construction of ISectionNavigation parameters
            IVideoPlayerInterfaceProvider videoPlayerInterfaceProvider = VideoPlayerViewModel.VideoPlayerInterfaceProvider;
            if (videoPlayerInterfaceProvider == null)
            {
                return;
            }

            ISectionNavigation sectionNavigation = videoPlayerInterfaceProvider.SectionNavigation;
            if (sectionNavigation == null)
            {
                return;
            }

            // The player acts as the default sector filter; eventsOnly swaps in the filter built
            // in the constructor.
            ISectorNavigationFilter sectorNavigationFilter = VideoPlayerViewModel;
            if (eventsOnly)
            {
                sectorNavigationFilter = m_nonZeroDurationSectorNavigationFilter;
            }


            // Construction of ISectionNavigation parameters
            bool goToStartpoint = false;
            // goToStartpoint is true only when the navigator's selected item is the document
            // itself and its view model is selected.
            IPresenterItem selectedPresenterItem = this.PresenterItemNavigatorViewModel.SelectedPresenterItem;
            if (selectedPresenterItem != null)
            {
                var selectedPresenterItemViewModel = selectedPresenterItem.Extension as IPresenterItemViewModel;
                if (selectedPresenterItemViewModel != null)
                {
                    goToStartpoint = (selectedPresenterItem is IPresenterItemDocument && selectedPresenterItemViewModel.IsSelected);
                }
            }

            long position = this.VideoPlayerViewModel.VideoPosition;
            int sectionIndex = sectionNavigation.GetCurrentSectionIndex();
            IPresenterItemSection currentSection = sectionNavigation.GetCurrentSection();
            // nonEmpty is the inverse of eventsOnly and is passed to GetNextSector.
            bool nonEmpty = !eventsOnly;

            IPresenterItemSector nextSector = sectionNavigation.GetNextSector(nonEmpty, sectorNavigationFilter);

            // Rewind case: the document is selected, playback is at position 0 of the first
            // section, and there is more than one section. The current section is then replayed
            // from its start instead of jumping to a sector.
            if (goToStartpoint && sectionIndex == 0 && position == 0 && sectionNavigation.GetSectionCount() > 1)
            {
                // Set again the same section to play. This will bring
                // the player to the beginning of the section.
                PresentSection(currentSection, PlayModeEnum.Play);
            }
            else if (nextSector != null)
            {
                // Normal case: a next sector exists under the chosen filter.
                GotoSector(nextSector, playMode);
            }
            else if (VideoPlayerViewModel.CanGotoNextSection)
            {
                // With no next sector but a further section, the player moves to that section, any
                // selected sector is cleared, and the new section is handled as the special
                // section.
                sectionNavigation.GotoNextSection(false);
                IPresenterItemSection newCurrentSection = VideoPlayerViewModel.CurrentSection;
                VideoPlayerViewModel.ClearSpecialSector();
                HandleSpecialSectionChanged(newCurrentSection);
            }
            else
            {
                // Opens the first sector in the list (or tries to grow the document if none is available)
                if (UseSingleSectorMode)
                {
                    // Growable playlists try to grow at the end first. When growth starts,
                    // Playlist_Grown presents the next sector later, in PlayLoop during multi-play
                    // or PlayFrame otherwise.
                    bool showPlayOptions = true;
                    if (TryGrowDocument(PlaylistGrowPosition.End, ref showPlayOptions, presentNextSectorWhenDocumentGrown: true))
                    {
                        // Document is about to grow, do not present next sector yet, it will be presented once growing is complete
                        return;
                    }
                }

                // Opens the first sector in the list
                int filteredPresenterItemCount = m_presenterItemNavigatorViewModel.FilteredPresenterItemList.Count;
                // Wrap-around: restart from the first filtered item. An empty filtered list ends
                // here.
                if (filteredPresenterItemCount == 0)
                {
                    return;
                }

                // The first filtered item decides the presentation: document, section or sector.
                var presenterItem = m_presenterItemNavigatorViewModel.FilteredPresenterItemList[0];
                if (presenterItem is IPresenterItemDocument)
                {
                    PresentDocument(PlayModeEnum.Play);
                }
                else if (presenterItem is IPresenterItemSection)
                {
                    PresentSection(presenterItem as IPresenterItemSection, PlayModeEnum.Play);
                }
                else
                {
                    IPresenterItemSector sector = presenterItem as IPresenterItemSector;
                    if (sector != null)
                    {
                        // A non-playable first sector is replaced by the first playable sector in
                        // the filtered list. That can be null, and then nothing is presented.
                        if (!sector.IsPlayable)
                        {
                            sector = FindFirstPlayableSector(m_presenterItemNavigatorViewModel.FilteredPresenterItemList);
                        }
                        if (sector != null)
                        {
                            PresentSector(sector, playMode);
                        }
                    }
                }
            }
        }

        public override bool CanPresentNextSector(PlayModeEnum playMode, bool eventsOnly)
        {
            // Answers false when no player exists, when the current tagger editing tool blocks
            // sector navigation, or when the player exposes no navigation.
            if (VideoPlayerViewModel == null)
            {
                return false;
            }

            // Editing tools that disallow sector navigation block next, previous and
            // current-sector presentation.
            var editingToolViewModel = this.DrawingViewModel.EditingToolViewModel as ITaggerEditingToolViewModel;
            if (editingToolViewModel != null)
            {
                if (!editingToolViewModel.AllowSectorNavigation)
                {
                    return false;
                }
            }

            IVideoPlayerInterfaceProvider videoPlayerInterfaceProvider = VideoPlayerViewModel.VideoPlayerInterfaceProvider;
            if (videoPlayerInterfaceProvider == null)
            {
                return false;
            }

            ISectionNavigation sectionNavigation = videoPlayerInterfaceProvider.SectionNavigation;
            if (sectionNavigation == null)
            {
                return false;
            }

            ISectorNavigationFilter sectorNavigationFilter = VideoPlayerViewModel;
            if (eventsOnly)
            {
                sectorNavigationFilter = m_nonZeroDurationSectorNavigationFilter;
            }

            bool nonEmpty = !eventsOnly;
            IPresenterItemSector nextSector = sectionNavigation.GetNextSector(nonEmpty, sectorNavigationFilter);
            // Single-sector mode answers true even without a next sector, because
            // PresentNextSector can grow the playlist or wrap to the first item.
            if (nextSector != null || UseSingleSectorMode)
            {
                return true;
            }
            else
            {
                bool canGotoNextSection = VideoPlayerViewModel.CanGotoNextSection;
                return true; // Allows to restart if at the end of the document
            }
        }


        public override void PresentCurrentSector(PlayModeEnum playMode)
        {
            // The guard covers the editing-tool block and the absence of a current sector.
            if (!CanPresentCurrentSector(playMode))
            {
                return;
            }

            // A null filter means the unfiltered current sector, with the single-sector and
            // special-sector fallbacks of GetCurrentSector.
            IPresenterItemSector sector = GetCurrentSector(null);
            if (sector == null)
            {
                return;
            }
            PresentSector(sector, playMode);
        }

        public override bool CanPresentCurrentSector(PlayModeEnum playMode)
        {
            // Unlike the next and previous checks, this one does not test VideoPlayerViewModel for
            // null before GetCurrentSector reads it.
            var editingToolViewModel = this.DrawingViewModel.EditingToolViewModel as ITaggerEditingToolViewModel;
            if (editingToolViewModel != null)
            {
                if (!editingToolViewModel.AllowSectorNavigation)
                {
                    return false;
                }
            }

            IPresenterItemSector sector = GetCurrentSector(null);
            if (sector == null)
            {
                return false;
            }

            // The final decision for the found sector is left to the base class's
            // CanPresentSector.
            return CanPresentSector(sector, playMode);
        }


        public override void PresentPreviousSector(PlayModeEnum playMode, bool eventsOnly)
        {
            // Mirrors PresentNextSector, running in the opposite direction.
            if (!CanPresentPreviousSector(playMode, eventsOnly))
            {
                return;
            }

            // Construction of ISectionNavigation parameters
            IVideoPlayerInterfaceProvider videoPlayerInterfaceProvider = VideoPlayerViewModel.VideoPlayerInterfaceProvider;
            if (videoPlayerInterfaceProvider == null)
            {
                return;
            }

            ISectionNavigation sectorNavigation = videoPlayerInterfaceProvider.SectionNavigation;
            if (sectorNavigation == null)
            {
                return;
            }

            bool goToStartpoint = false;
            IPresenterItem selectedPresenterItem = this.PresenterItemNavigatorViewModel.SelectedPresenterItem;
            if (selectedPresenterItem != null)
            {
                var selectedPresenterItemViewModel = selectedPresenterItem.Extension as IPresenterItemViewModel;
                if (selectedPresenterItemViewModel != null)
                {
                    goToStartpoint = (selectedPresenterItem is IPresenterItemDocument && selectedPresenterItemViewModel.IsSelected);
                }
            }

            ISectorNavigationFilter sectorNavigationFilter = VideoPlayerViewModel;
            if (eventsOnly)
            {
                sectorNavigationFilter = m_nonZeroDurationSectorNavigationFilter;
            }

            long position = this.VideoPlayerViewModel.VideoPosition;
            // At position 0 with the document selected, the move wraps backwards to the last
            // filtered item.
            if (goToStartpoint && position == 0)
            {
                int filteredPresenterItemCount = m_presenterItemNavigatorViewModel.FilteredPresenterItemList.Count;
                if (filteredPresenterItemCount == 0)
                {
                    return;
                }

                // The last filtered item decides the presentation, just as the first one does in
                // PresentNextSector.
                var presenterItem = m_presenterItemNavigatorViewModel.FilteredPresenterItemList[filteredPresenterItemCount - 1];
                if (presenterItem is IPresenterItemDocument)
                {
                    PresentDocument(PlayModeEnum.Play);
                }
                else if (presenterItem is IPresenterItemSection)
                {
                    PresentSection(presenterItem as IPresenterItemSection, PlayModeEnum.Play);
                }
                else if (presenterItem is IPresenterItemSector)
                {
                    PresentSector(presenterItem as IPresenterItemSector, playMode);
                }
            }
            else
            {
                int sectionIndex = sectorNavigation.GetCurrentSectionIndex();
                IPresenterItemSection currentSection = sectorNavigation.GetCurrentSection();

                // Unlike PresentNextSector, nonEmpty depends on single-sector mode here, not on
                // eventsOnly.
                bool nonEmpty = !UseSingleSectorMode;
                IPresenterItemSector previousSector = sectorNavigation.GetPrevSector(nonEmpty, sectorNavigationFilter);
                if (previousSector != null)
                {
                    // A previous sector exists under the filter.
                    GotoSector(previousSector, playMode);
                }
                else if (position > 0)
                {
                    // The current sector is already selected: reset the current sector
                    if (sectorNavigation.GetSectionCount() > 1)
                    {
                        // Returns to the start of the current section, or to the whole document
                        // when there is only one section.
                        PresentSection(currentSection, PlayModeEnum.Play);
                    }
                    else
                    {
                        PresentDocument(PlayModeEnum.Play);
                    }
                }
                else if (sectionIndex == 0)
                {
                    // present the document is possible and at the begin of the first section
                    PresentDocument(PlayModeEnum.Play);
                }
                else
                {
                    // Not in the first section and at its start. The last sector before this point
                    // is used only if it belongs to the previous section; otherwise the previous
                    // section itself is presented.
                    IPresenterItemSector lastSectorOfPrevSection = sectorNavigation.GetPrevSector(false, sectorNavigationFilter);
                    IPresenterItemSection prevSection = sectorNavigation.GetPrevSection();
                    if (lastSectorOfPrevSection != null
                        && lastSectorOfPrevSection.Parent == prevSection)
                    {
                        GotoSector(lastSectorOfPrevSection, playMode);
                    }
                    else
                    {
                        PresentSection(prevSection, PlayModeEnum.Play);
                    }
                }
            }
        }


        public override bool CanPresentPreviousSector(PlayModeEnum playMode, bool eventsOnly)
        {
            // Applies the same player, tool and navigation checks as CanPresentNextSector.
            if (VideoPlayerViewModel == null)
            {
                return false;
            }

            var editingToolViewModel = this.DrawingViewModel.EditingToolViewModel as ITaggerEditingToolViewModel;
            if (editingToolViewModel != null)
            {
                if (!editingToolViewModel.AllowSectorNavigation)
                {
                    return false;
                }
            }

            IVideoPlayerInterfaceProvider videoPlayerInterfaceProvider = VideoPlayerViewModel.VideoPlayerInterfaceProvider;
            if (videoPlayerInterfaceProvider == null)
            {
                return false;
            }

            ISectionNavigation sectorNavigation = videoPlayerInterfaceProvider.SectionNavigation;
            if (sectorNavigation == null)
            {
                return false;
            }

            bool goToStartpoint = false;
            IPresenterItem selectedPresenterItem = this.PresenterItemNavigatorViewModel.SelectedPresenterItem;
            if (selectedPresenterItem != null)
            {
                var selectedPresenterItemViewModel = selectedPresenterItem.Extension as IPresenterItemViewModel;
                if (selectedPresenterItemViewModel != null)
                {
                    goToStartpoint = (selectedPresenterItem is IPresenterItemSection && selectedPresenterItemViewModel.IsSelected);
                }
            }
            // Returns true once the player, editing-tool and navigation checks above pass.
            return true;
        }


        public override void PlayAllSectors(bool eventsOnly)
        {
            // Plays every sector under the filter one after another in multi-play mode.
            if (!CanPlayAllSectors(eventsOnly))
            {
                return;
            }

            // Construction of ISectionNavigation parameters
            IVideoPlayerInterfaceProvider videoPlayerInterfaceProvider = VideoPlayerViewModel.VideoPlayerInterfaceProvider;
            if (videoPlayerInterfaceProvider == null)
            {
                return;
            }

            ISectionNavigation sectorNavigation = videoPlayerInterfaceProvider.SectionNavigation;
            if (sectorNavigation == null)
            {
                return;
            }

            ISectorNavigationFilter sectorNavigationFilter = VideoPlayerViewModel;
            if (eventsOnly)
            {
                sectorNavigationFilter = m_nonZeroDurationSectorNavigationFilter;
            }

            // Starting point is the current sector under the filter. When the play-options overlay
            // shows, playback advances to the next sector, or wraps to the first when none
            // follows.
            IPresenterItemSector sector = GetCurrentSector(sectorNavigationFilter);
            if (sector != null && IsPlayOptionsVisible)
            {
                IPresenterItemSector nextSector = sectorNavigation.GetNextSector(false, sectorNavigationFilter);
                if (nextSector == null)
                {
                    sector = sectorNavigation.GetFirstSector(false, sectorNavigationFilter);
                }
                else
                {
                    sector = nextSector;
                }
            }

            // With no current sector, the first non-empty sector is preferred, then any first
            // sector.
            if (sector == null)
            {
                sector = sectorNavigation.GetFirstSector(true, sectorNavigationFilter);
                if (sector == null)
                {
                    sector = sectorNavigation.GetFirstSector(false, sectorNavigationFilter);
                }
            }

            if (sector != null)
            {
                // Multi-play is set before GotoSector. CurrentSectorCueOutReached, Playlist_Grown
                // and the IsPlaying handler read this flag.
                VideoPlayerViewModel.IsMultiPlay = true;
                GotoSector(sector, PlayModeEnum.PlayMulti);
            }
        }

        public override bool CanPlayAllSectors(bool eventsOnly)
        {
            // Playlists are accepted unconditionally; other documents need at least one sector in
            // the navigator's filter statistics.
            if (m_currentPresenterItemDocument is IPlaylistBase)
            {
                return true;
            }

            return this.PresenterItemNavigatorViewModel.FilterStatsViewModel.SectorCount != 0;
        }


        public void SetBufferSource(IMediaBufferSource bufferSource)
        {
            // Accepts one non-null buffer source per instance; null or a second call throws
            // NotImplementedException. The image creation handlers call AddRef on the source when
            // creation starts and Dispose when it finishes.
            if (bufferSource == null)
            {
                throw new NotImplementedException();
            }
            if (m_bufferSource != null)
            {
                throw new NotImplementedException();
            }
            m_bufferSource = bufferSource;
        }


        /// <param name="eventDescription">Its position must be instance of ReferenceTime structure</param>
        public IPresenterItemSegment AddEvent(EventButton eventDescription)
        {
            // Unselect the current sector
            IPresenterItemSector selectedSector = VideoPlayerViewModel.SpecialSector;
            // Only a selected sector with non-zero duration is cleared; a zero-duration selection
            // stays selected.
            if (selectedSector != null && selectedSector.IsDurationNotZero)
            {
                VideoPlayerViewModel.ClearSpecialSector();
            }

            // The default position is the current video field position. A non-negative position in
            // the description overrides it. PlaybackControlsViewModel_AddEventRequested passes
            // TimeSpan.MinValue, whose ticks are negative, so the player position is kept.
            long position = this.VideoPlayerViewModel.VideoFieldPosition;

            if (eventDescription != null)
            {
                if (eventDescription.Position.Ticks >= 0)
                {
                    position = eventDescription.Position.Ticks;
                }
            }

            IPresenterItemSegment segment = null;

            bool createDefaultSegment = !IsTemporaryDocument; // Only create default segment keywords if not in a temporary document. Fixes issue with adding new document from left pane 'new', when in tagger.
            bool forceNonEmptyThumbnailCreation = !IsTemporaryDocument; // For the temporary document, no need to create images since they will be visible only in tppvideoarchive with don't use the images

            // With a description, label, preroll, duration and color come from it. Null yields an
            // unnamed event with zero preroll, zero duration and the default color. The last
            // argument is false here, and true for events arriving from the tagging session.
            if (eventDescription != null)
            {
                segment = TaggingViewModel.CreateSegment(
                    eventDescription.Label,
                    position,
                    eventDescription.Preroll.Ticks,
                    eventDescription.Duration.Ticks,
                    eventDescription.Color,
                    null,
                    createDefaultSegment,
                    forceNonEmptyThumbnailCreation,
                    false);
            }
            else
            {
                segment = TaggingViewModel.CreateSegment(
                    String.Empty,
                    position,
                    0,
                    0,
                    ColorTag.Default,
                    null,
                    createDefaultSegment,
                    forceNonEmptyThumbnailCreation,
                    false);
            }

            return segment;
        }


        public void UpdatePresenterItemProperty(IPresenterItem presenterItem, PropertyToEditEnum propertyToEdit, string value)
        {
            // Only Name and Description are handled. Other values of propertyToEdit change
            // nothing, but a segment is still pushed to the tagging session.
            if (propertyToEdit == PropertyToEditEnum.Name)
            {
                presenterItem.Name = value;
            }
            else if (propertyToEdit == PropertyToEditEnum.Description)
            {
                presenterItem.Description = value;
            }

            IPresenterItemSegment segment = presenterItem as IPresenterItemSegment;
            if (segment != null)
            {
                // Sends the new values to the shared session when the segment is mapped to a
                // server event.
                UpdateSegmentToTaggingSession(segment);
            }
        }


        public void TryToggleFullView()
        {
            IDrawingViewModel drawingViewModel = this.DrawingViewModel;
            // Without a drawing view model there are no tool or rollback conditions, so the flag
            // simply flips.
            if (drawingViewModel == null)
            {
                // Just toggle the fullview mode and return
                IsFullView = !IsFullView;
                return;
            }

            // The rollback operation should be done separately: To not switch back to fullview when the last operation was a rollback
            if (!drawingViewModel.LastActionWasRolledBack)
            {
                // The first call after an action that was not rolled back only sets
                // LastActionWasRolledBack and returns, so full view changes on a later call.
                drawingViewModel.LastActionWasRolledBack = true;
                return;
            }

            // Check if the current drawing tool is not a constant text tool
            bool isDrawingWithoutTextTool = !(drawingViewModel.CurrentDrawingTool is ITextDrawingTool);

            // In the sector editor, full view toggles only when the current tool is not a text
            // tool.
            if (TaggerMode == TaggerMode.SectorEditor)
            {
                if (isDrawingWithoutTextTool)
                {
                    // Allow full view in edit mode when not drawing for now
                    IsFullView = !IsFullView;
                }
            }
            else if (TaggerMode == TaggerMode.Playback)
            {
                // In playback, full view toggles with a non-text tool or while drawing is
                // inactive. Leaving full view copies the timeline's second expansion flag to the
                // toolbar, and entering it expands the toolbar only while paused.
                if (isDrawingWithoutTextTool
                    || (!drawingViewModel.IsActive))
                {
                    IsFullView = !IsFullView;
                    if (!IsFullView)
                    {
                        // Entering navigation mode shows the lower toolbars dependently of wether the player is playing or not
                        drawingViewModel.IsToolbarExpanded2 = this.PlaybackControlsViewModel.IsLargeTimelineExpanded2;
                    }
                    else
                    {
                        // Enter fullview
                        drawingViewModel.IsToolbarExpanded2 = !VideoPlayerViewModel.IsPlaying;
                    }
                }
            }
        }


        public void JumpToLive()
        {
            if (this.VideoPlayerViewModel != null)
            {
                // long.MaxValue requests the furthest position in the current section, adjusted by
                // the player's live offset, in FollowLive mode.
                this.VideoPlayerViewModel.JumpInCurrentSection(long.MaxValue, this.VideoPlayerViewModel.LiveOffset, PlayModeEnum.FollowLive);
            }

            if (m_presenterItemNavigatorViewModel != null)
            {
                // Marks the navigator as being at the live position.
                m_presenterItemNavigatorViewModel.IsVideoPositionLive = true;
            }
        }

        #region EnterEditKeyPositionCommand
        ////////////////////////////////////////////

        public ICommand EnterEditKeyPositionCommand
        {
            get
            {
                return PresenterCommands.EnterEditKeyPositionCommand;
            }
        }

        protected void EnterEditKeyPosition_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // In new mode the sector editor opens with handleLock2 true, so the first locker must
            // be acquired first. Otherwise only the drawing target moves to the current sector.
            if (IsNewMode)
            {
                SetTaggerModePrivate(TaggerMode.SectorEditor, true);
            }
            else
            {
                DrawingTarget = EditTarget.CurrentSector;
            }
            e.Handled = true;
        }

        protected void EnterEditKeyPosition_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only while a special sector is selected.
            e.CanExecute = (this.VideoPlayerViewModel != null) && (this.VideoPlayerViewModel.SpecialSector != null);
        }
        #endregion

        #region IsDrawingEditingSupported
        ////////////////////////////////////////////

        public bool IsDrawingEditingSupported
        {
            get
            {
                // Video position from the player
                long videoFieldPosition = this.VideoPlayerViewModel.VideoFieldPosition;

                // With no selected sector the section drawing is in use, and it can be edited.
                IPresenterItemSector secToEdit = this.VideoPlayerViewModel.SpecialSector;
                if (secToEdit == null) { return true; }

                // Sector cuein position
                long camSectorCueIn = this.VideoPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayerTransportBasic.RoundVideoPosition(secToEdit.CueIn, VideoPositionRoundingMode.Upper);

                // Away from the sector's frame-aligned cue-in, the answer is true. At the cue-in,
                // it depends on whether the sector has a drawing document for the section's
                // enabled view.
                if (secToEdit != null && camSectorCueIn != videoFieldPosition)
                {
                    return true;
                }

                int activeViewIndex = GetEnabledViewIndex(secToEdit.ParentSection);
                if (!secToEdit.HasViewDrawingDocument(activeViewIndex))
                {
                    return false;
                }
                return true;
            }
        }
        #endregion

        #region IsEditable
        ////////////////////////////////////////////

        public override bool IsEditable
        {
            get
            { return base.IsEditable; }
            set
            {
                // After the base value is set, it is pushed to the playback controls and the
                // navigator.
                base.IsEditable = value;

                this.m_playbackControlsViewModel.IsEditable = value;
                this.m_presenterItemNavigatorViewModel.IsEditable = value;
            }
        }
        #endregion

        #region IsDrawingEnabled
        ////////////////////////////////////////////

        public override bool IsDrawingEnabled
        {
            get { return base.IsDrawingEnabled; }
            set
            {
                base.IsDrawingEnabled = value;
                // Recomputes whether the drawing view model is active for the current target.
                UpdateDrawingActivation();
            }
        }
        #endregion

        #region IsLiveReplay
        ////////////////////////////////////////////

        public bool IsLiveReplay
        {
            get
            {
                return m_isLiveReplay;
            }
            set
            {
                // Extraction is disabled in the navigator during live replay. No change
                // notification is raised.
                m_isLiveReplay = value;
                m_presenterItemNavigatorViewModel.CanExtract = !value;
            }
        }
        #endregion

        #region IsSmallDevice
        ////////////////////////////////////////////

        public bool IsSmallDevice
        {
            get
            {
                return m_isSmallDevice;
            }
            set
            {
                // Read by UpdateDrawingActivation and UpdateToolbarVisibilities; setting it does
                // not refresh either of them.
                m_isSmallDevice = value;
            }
        }
        #endregion

        #region IsDeviceLandscape
        ////////////////////////////////////////////

        public bool IsDeviceLandscape
        {
            get
            {
                return m_isDeviceLandscape;
            }
            set
            {
                if (value != m_isDeviceLandscape)
                {
                    m_isDeviceLandscape = value;
                    RaisePropertyChanged("IsDeviceLandscape");
                }
            }
        }
        #endregion

        #region IsInSectorEditMode
        ////////////////////////////////////////////

        public bool IsInSectorEditMode
        {
            get
            {
                return m_isInSectorEditMode;
            }

            set
            {
                if (value != m_isInSectorEditMode)
                {
                    m_isInSectorEditMode = value;
                    RaisePropertyChanged("IsInSectorEditMode");
                }
            }
        }
        #endregion

        #region IsInSplitScreenMode
        ////////////////////////////////////////////

        public bool IsInSplitScreenMode
        {
            get
            {
                return m_isInSplitScreenMode;
            }

            set
            {
                if (value != m_isInSplitScreenMode)
                {
                    m_isInSplitScreenMode = value;
                    RaisePropertyChanged("IsInSplitScreenMode");
                }
            }
        }
        #endregion

        #region TaggerMode
        ////////////////////////////////////////////

        public TaggerMode TaggerMode
        {
            get { return m_taggerMode; }
            // The public setter passes handleLock2 false, so it does not try the first locker the
            // way EnterEditKeyPosition_Execute does.
            set { SetTaggerModePrivate(value, false); }
        }

        private void SetTaggerModePrivate(TaggerMode value, bool handleLock2)
        {
            if (value == m_taggerMode)
            {
                return;
            }

            // Entering the sector editor requires an editable current sector; otherwise the user
            // is alerted and the mode stays unchanged.
            if ((value == TaggerMode.SectorEditor) && !this.CanEditCurrentSector)
            {
                this.SystemUIHandler.LocalShellHandler.Alert(GetResourceString("IDS_CANNOT_EDIT_STILLSHOT"));
                return;
            }

            // With handleLock2, the first locker is acquired here; CommitSectorDrawing releases it
            // when the sector drawing is committed.
            if (handleLock2 && (value == TaggerMode.SectorEditor))
            {
                if (!m_documentLocker.TryAcquireLock())
                {
                    this.SystemUIHandler.LocalShellHandler.Alert(GetResourceString("IDS_CANNOT_EDIT_STILLSHOT_MATCH_IS_LOCKED"));
                    RaiseLockStatusChanged();
                    return;
                }
            }


            TaggerMode oldValue = m_taggerMode;
            m_taggerMode = value;

            // Tagger-aware tool factories learn each mode change so they can adapt the tools they
            // create.
            ITaggerEditingToolFactory toolFactory = m_editingToolFactory as ITaggerEditingToolFactory;
            if (toolFactory != null)
            {
                toolFactory.SetTaggerMode(m_taggerMode);
            }


            // Leaving the sector editor commits and clears the drawing target through the setter,
            // restores the navigator expansion saved on entry and switches the playback button
            // back to edit mode.
            if (m_taggerMode == TaggerMode.Playback)
            {
                if (oldValue == TaggerMode.SectorEditor)
                {
                    DrawingTarget = EditTarget.None;
                    this.PresenterItemNavigatorViewModel.IsExpanded = m_documentNavigatorWasExpanded;

                    m_playbackControlsViewModel.SectorEditorButtonDisplayMode = SectorEditorButtonDisplayMode.EditSector;
                }
                IsInSectorEditMode = false;

                this.PresenterItemInfoViewModel.IsAvailable = true;

                this.PlaybackControlsViewModel.IsExpanded = true;
            }
            else if (m_taggerMode == TaggerMode.SectorEditor)
            {
                // A remote special sector is put into edit mode before editing begins.
                IPresenterItemRemotePersist remotePresenterItem = VideoPlayerViewModel.SpecialSector as IPresenterItemRemotePersist;
                if (remotePresenterItem != null)
                {
                    remotePresenterItem.EnterEditMode();
                }

                // Full view is left so the editor's panes can appear.
                if (IsFullView)
                {
                    IsFullView = false;
                }

                // Setting the target loads the sector's drawing document and activates drawing.
                DrawingTarget = EditTarget.CurrentSector;
                IsInSectorEditMode = true;

                this.PresenterItemInfoViewModel.IsAvailable = false;

                // Saves the navigator's expansion before collapsing it, so leaving the editor can
                // restore it.
                m_documentNavigatorWasExpanded = this.PresenterItemNavigatorViewModel.IsExpanded;
                this.PresenterItemNavigatorViewModel.IsExpanded = false;

                this.PlaybackControlsViewModel.IsExpanded = false;
            }

            // IsNavigationBarVisible depends on the mode, so it is announced too.
            RaisePropertyChanged("TaggerMode");
            RaisePropertyChanged("IsNavigationBarVisible");
        }
        #endregion

        #region DrawingTarget
        ////////////////////////////////////////////

        public EditTarget DrawingTarget
        {
            get { return m_drawingTarget; }
            set
            {
                EditTarget drawingTarget = value;

                // If single sector mode is active prevent edit target to be sector
                if (UseSingleSectorMode && drawingTarget == EditTarget.CurrentSector)
                {
                    // Single-sector mode maps a sector target to a section target.
                    drawingTarget = EditTarget.CurrentSection;
                }
                // Compared after the mapping, so a sector request in single-sector mode with a
                // section target already set does nothing.
                if (m_drawingTarget == drawingTarget)
                {
                    return;
                }

                // A sector target requires an editable current sector; otherwise the user is
                // alerted and the target stays unchanged.
                if ((drawingTarget == EditTarget.CurrentSector) && (CanEditCurrentSector == false))
                {
                    this.SystemUIHandler.LocalShellHandler.Alert(GetResourceString("IDS_CANNOT_EDIT_STILLSHOT"));
                    return;
                }

                // Commits any sector drawing before the target changes, because
                // CommitSectorDrawing reads the old target.
                if (m_drawingTarget != EditTarget.None)
                {
                    CommitSectorDrawing();
                }

                m_drawingTarget = drawingTarget;
                // Loads the drawing document for the new target, then activates or deactivates
                // drawing accordingly.
                UpdateDrawingDocumentOwnerFromDrawingTarget();
                UpdateDrawingActivation();

                RaisePropertyChanged("DrawingTarget");
            }
        }
        #endregion

        #region CanCloseDocument
        ////////////////////////////////////////////

        public override bool CanCloseDocument
        {
            get
            {
                // Closing is refused while either locker is held by this instance.
                bool isLocked = (m_documentLocker != null && m_documentLocker.IsLockedByMe()) ||
                                (m_documentLocker2 != null && m_documentLocker2.IsLockedByMe());
                return !isLocked;
            }
        }
        #endregion

        #region RaiseLockStatusChanged()
        ////////////////////////////////////////////

        private void RaiseLockStatusChanged()
        {
            // The notification is posted to the dispatcher rather than raised inline, so it runs
            // after the caller's lock operation completes.
            ExtendedDispatcher.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                    RaisePropertyChanged("CanCloseDocument");
                }));
        }
        #endregion

        #region UpdateDrawingActivation
        ////////////////////////////////////////////

        private void UpdateDrawingActivation()
        {
            if (this.DrawingViewModel != null)
            {
                bool isActive = false;
                if (IsDrawingEnabled)
                {
                    EditTarget editTarget = DrawingTarget;
                    // Section drawing is active only when the jogging-dependent controls are
                    // visible, and never on a small device with the navigator open. Sector drawing
                    // is active whenever drawing is enabled. A None target is inactive.
                    if (editTarget == EditTarget.CurrentSection)
                    {
                        if (IsSmallDevice && IsMatchNavigatorVisible)
                        {
                            isActive = false;
                        }
                        else
                        {
                            isActive = this.PlaybackControlsViewModel.AreJoggingDependentControlsVisible;
                        }
                    }
                    else if (editTarget == EditTarget.CurrentSector)
                    {
                        isActive = true;
                    }
                    else
                    {
                        isActive = false;
                    }
                }
                // With drawing disabled, isActive stays false for every target.
                this.DrawingViewModel.IsActive = isActive;
            }
        }
        #endregion

        #region CanEditCurrentSector
        ////////////////////////////////////////////

        public bool CanEditCurrentSector
        {
            get
            {
                // No selected sector means there is nothing to edit.
                IPresenterItemSector specialSector = VideoPlayerViewModel.SpecialSector;
                if (specialSector == null)
                {
                    return false;
                }

                // Reading this property puts a remote special sector into edit mode, even when the
                // answer that follows is false.
                IPresenterItemRemotePersist remotePresenterItem = specialSector as IPresenterItemRemotePersist;
                if (remotePresenterItem != null)
                {
                    remotePresenterItem.EnterEditMode();
                }

                // Editable only if the sector has a drawing document for the enabled view of its
                // parent section.
                int activeViewIndex = GetEnabledViewIndex(specialSector.ParentSection);
                if (!specialSector.HasViewDrawingDocument(activeViewIndex))
                {
                    return false;
                }

                return true;
            }
        }
        #endregion

        #region TogglePresentationModeCommand
        ////////////////////////////////////////////

        public ICommand TogglePresentationModeCommand
        {
            get
            {
                return PlayerCommands.TogglePresentationModeCommand;
            }
        }

        private void TogglePresentationMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // Flips presentation mode; the command is enabled only while a document is open.
            PresentationMode = !PresentationMode;
            e.Handled = true;
        }
        private void TogglePresentationMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.PresenterItemDocument != null;
        }


        public bool PresentationMode
        {
            get
            {
                return m_presentationMode;
            }

            set
            {
                // Turning it on pauses on key positions, stops the player from pausing at the last
                // section's cue-out, and starts audio annotation playback when possible. Turning
                // it off reverses each step.
                if (m_presentationMode != value)
                {
                    // Every change, in either direction, asks for the section slide to be shown.
                    m_presentationViewModel.ShouldDisplaySectionSlide = true;
                    m_presentationMode = value;
                    PauseOnKeyPosition = value;
                    RaisePropertyChanged("PresentationMode");

                    VideoPlayerViewModel.PauseOnLastSectionCueOutReached = !m_presentationMode;
                    if (m_presentationMode)
                    {
                        if (m_audioAnnotationPlayerAndRecorderViewModel.CanStartPlay)
                        {
                            m_audioAnnotationPlayerAndRecorderViewModel.StartPlay();
                        }
                    }
                    else
                    {
                        if (m_audioAnnotationPlayerAndRecorderViewModel.CanStopPlay)
                        {
                            m_audioAnnotationPlayerAndRecorderViewModel.StopPlay();
                        }
                    }
                }
            }
        }
        #endregion

        #region ToggleEditorPaneCommand
        ////////////////////////////////////////////

        public ICommand ToggleEditorPaneCommand
        {
            get
            {
                // Created lazily and stored in a static field, so all instances share one
                // RoutedCommand.
                if (m_ToggleEditorPane == null)
                {
                    m_ToggleEditorPane = new RoutedCommand("Tagger.ToggleEditorPane",
                        typeof(PresenterCommands));
                }
                return m_ToggleEditorPane;
            }
        }
        static RoutedCommand m_ToggleEditorPane;

        private void ToggleEditorPane_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            EditorPaneVisible = !EditorPaneVisible;
            e.Handled = true;
        }
        private void ToggleEditorPane_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.PresenterItemDocument != null;
        }


        public bool EditorPaneVisible
        {
            get
            {
                return m_editorPaneVisible;
            }

            set
            {
                if (m_editorPaneVisible != value)
                {
                    m_editorPaneVisible = value;
                    RaisePropertyChanged("EditorPaneVisible");
                }
            }
        }
        #endregion

        #region HideEditorPaneCommand
        ////////////////////////////////////////////

        public ICommand HideEditorPaneCommand
        {
            get
            {
                // Same lazy static creation as ToggleEditorPaneCommand.
                if (m_HideEditorPane == null)
                {
                    m_HideEditorPane = new RoutedCommand("Tagger.HideEditorPane",
                        typeof(PresenterCommands));
                }
                return m_HideEditorPane;
            }
        }
        static RoutedCommand m_HideEditorPane;

        private void HideEditorPane_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // Unlike the toggle handler, this one does not mark the event handled.
            EditorPaneVisible = false;
        }
        private void HideEditorPane_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.PresenterItemDocument != null;
        }
        #endregion

        #region ImportPresenterItemCommand
        ////////////////////////////////////////////

        public ICommand ImportPresenterItemCommand
        {
            get
            {
                return PresenterCommands.ImportPresenterItemCommand;
            }
        }

        private void ImportPresenterItem_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // Parameters that are not presenter items are ignored.
            IPresenterItem presenterItem = e.Parameter as IPresenterItem;
            if (presenterItem != null)
            {
                // Marked handled only when a subscriber received the item.
                if (ImportPresenterItemRequested != null)
                {
                    ImportPresenterItemRequested(presenterItem);
                    e.Handled = true;
                }
            }
        }

        private void ImportPresenterItem_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.PresenterItemDocument != null;
        }
        #endregion

        #region OpenPresenterItemInfoEditorCommand
        ////////////////////////////////////////////

        public ICommand OpenPresenterItemInfoEditorCommand
        {
            get
            {
                return PresenterCommands.OpenPresenterItemInfoEditorCommand;
            }
        }

        private void OpenPresenterItemInfoEditor_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            OpenPresenterItemInfoEditorParams presenterItemInfoEditorParams = e.Parameter as OpenPresenterItemInfoEditorParams;
            if (presenterItemInfoEditorParams != null)
            {
                // With no item in the parameters, the player's special sector is used. If that is
                // also null, nothing is raised.
                if (presenterItemInfoEditorParams.PresenterItem == null && VideoPlayerViewModel != null)
                {
                    presenterItemInfoEditorParams.PresenterItem = VideoPlayerViewModel.SpecialSector;
                }
                if (presenterItemInfoEditorParams.PresenterItem != null)
                {
                    if (OpenPresenterItemInfoEditorRequested != null)
                    {
                        OpenPresenterItemInfoEditorRequested(presenterItemInfoEditorParams);
                        e.Handled = true;
                    }
                }
            }
        }

        private void OpenPresenterItemInfoEditor_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.PresenterItemDocument != null;
        }
        #endregion

        #region ClosePresenterItemInfoEditorCommand
        ////////////////////////////////////////////

        public ICommand ClosePresenterItemInfoEditorCommand
        {
            get
            {
                return PresenterCommands.ClosePresenterItemInfoEditorCommand;
            }
        }

        private void ClosePresenterItemInfoEditor_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // Only marks the command handled; closing itself happens elsewhere.
            e.Handled = true;
        }

        private void ClosePresenterItemInfoEditor_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.PresenterItemDocument != null;
        }
        #endregion

        #region SpecialSectorDeltaTime
        ////////////////////////////////////////////

        public string SpecialSectorDeltaTime
        {
            get
            {
                // Empty when no sector is selected.
                string deltaTime = string.Empty;

                IPresenterItemSector specialSector = VideoPlayerViewModel.SpecialSector;
                if (specialSector != null)
                {
                    // Sector cuein position
                    long cueInFrameAligned = this.VideoPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayerTransportBasic.RoundVideoPosition(
                        specialSector.CueIn, VideoPositionRoundingMode.Upper);

                    // Video position from the player
                    long videoFieldPosition = this.VideoPlayerViewModel.VideoFieldPosition;
                    // Keep only the difference
                    long dt = videoFieldPosition - cueInFrameAligned;

                    // At the cue-in, before any position change since selection, the text shows
                    // the gap to the previous item's cue-in, prefixed Δ. Otherwise it shows the
                    // signed offset from the cue-in. Example: previous cue-in at 10.0 s and this
                    // one at 12.5 s, player at the cue-in: Δ with 2.5 s. Player later at 13.0 s: +
                    // with 0.5 s. Player at 12.0 s: - with 0.5 s.
                    if (dt == 0 && !m_positionChangedAfterSelection)
                    {
                        // Sector cuein position
                        long previousItemCueIn = this.m_presenterItemNavigatorViewModel.GetPreviousItemCueInInList(specialSector);
                        long previousCueInFrameAligned = this.VideoPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayerTransportBasic.RoundVideoPosition(
                            previousItemCueIn, VideoPositionRoundingMode.Upper);

                        dt = cueInFrameAligned - previousCueInFrameAligned;

                        deltaTime = "Δ " + dt.FormatReferenceTime(2, false);
                    }
                    else if (dt >= 0)
                    {
                        deltaTime = "+ " + dt.FormatReferenceTime(2, false);
                    }
                    else if (dt < 0)
                    {
                        // Negative offsets use the absolute value after the "- " prefix.
                        deltaTime = "- " + System.Math.Abs(dt).FormatReferenceTime(2, false);
                    }

                    return deltaTime;
                }

                return deltaTime;
            }
        }
        #endregion

        #region IsPlayOptionsVisible
        ////////////////////////////////////////////

        public bool IsPlayOptionsVisible
        {
            get
            {
                return m_isPlayOptionsVisible;
            }
            set
            {
                // Shown after a sector's cue-out or a failed or finished growth; play, section
                // changes and special sector changes hide it.
                if (value != m_isPlayOptionsVisible)
                {
                    m_isPlayOptionsVisible = value;
                    RaisePropertyChanged("IsPlayOptionsVisible");
                }
            }
        }
        #endregion

        #region IsPresenterItemInfoEditorVisible
        ////////////////////////////////////////////

        public bool IsPresenterItemInfoEditorVisible
        {
            get
            {
                return m_isPresenterItemInfoEditorVisible;
            }
            set
            {
                if (value != m_isPresenterItemInfoEditorVisible)
                {
                    m_isPresenterItemInfoEditorVisible = value;
                    RaisePropertyChanged("IsPresenterItemInfoEditorVisible");
                }
            }
        }
        #endregion

        #region IsTextPropertyEditorVisible
        ////////////////////////////////////////////

        public bool IsTextPropertyEditorVisible
        {
            get
            {
                return m_isTextPropertyEditorVisible;
            }
            set
            {
                if (value != m_isTextPropertyEditorVisible)
                {
                    m_isTextPropertyEditorVisible = value;
                    RaisePropertyChanged("IsTextPropertyEditorVisible");
                    // Also changes IsNavigationBarVisible.
                    RaisePropertyChanged("IsNavigationBarVisible");
                }
            }
        }
        #endregion

        #region IsMatchNavigatorVisible
        ////////////////////////////////////////////

        public bool IsMatchNavigatorVisible
        {
            get
            {
                // Visible when the navigator exists and is expanded, the current tagger tool (if
                // any) allows it, and full view is off.
                bool showMatchNavigator = true;
                var editingToolViewModel = this.DrawingViewModel?.EditingToolViewModel as ITaggerEditingToolViewModel;
                if (editingToolViewModel != null)
                {
                    showMatchNavigator = editingToolViewModel.ShowMatchNavigator;
                }
                return (m_presenterItemNavigatorViewModel != null
                    && m_presenterItemNavigatorViewModel.IsExpanded)
                    && showMatchNavigator
                    && !this.IsFullView;
            }
        }
        #endregion

        #region IsFullView
        ////////////////////////////////////////////

        public bool IsFullView
        {
            get
            {
                return m_isFullView;
            }
            set
            {
                // There is no equality check, so every assignment refreshes toolbars and drawing
                // activation and raises three notifications.
                m_isFullView = value;
                UpdateToolbarVisibilities();
                UpdateDrawingActivation();

                RaisePropertyChanged("IsFullView");
                RaisePropertyChanged("IsMatchNavigatorVisible");
                RaisePropertyChanged("IsNavigationBarVisible");
            }
        }
        #endregion

        #region IsNavigationBarVisible
        ////////////////////////////////////////////

        public bool IsNavigationBarVisible
        {
            get
            {
                // All eight conditions must hold: not full view, no text editor, not the sector
                // editor, not drawing, tool allows it, jogging controls visible, large timeline
                // expanded and search collapsed.
                bool showNavigationBar = true;
                var editingToolViewModel = this.DrawingViewModel.EditingToolViewModel as ITaggerEditingToolViewModel;
                if (editingToolViewModel != null)
                {
                    showNavigationBar = editingToolViewModel.ShowNavigationBar;
                }
                return !IsFullView
                    && !IsTextPropertyEditorVisible
                    && this.TaggerMode != TaggerMode.SectorEditor
                    && !this.DrawingViewModel.IsDrawing
                    && showNavigationBar
                    && this.PlaybackControlsViewModel.AreJoggingDependentControlsVisible
                    && this.PlaybackControlsViewModel.IsLargeTimelineExpanded2
                    && !this.PresenterItemNavigatorViewModel.SearchViewModel.IsSearchExpanded;
            }
        }
        #endregion

        #region CanPotentiallyCreateOrEditSector
        ////////////////////////////////////////////

        private bool CanPotentiallyCreateOrEditSector
        {
            get
            {
                // Answers false without a player, without a current section, or when that section
                // is not in the Saved state.
                if (VideoPlayerViewModel == null)
                {
                    return false;
                }

                IPresenterItemSection currentSection = VideoPlayerViewModel.CurrentSection;
                if (currentSection == null)
                {
                    return false;
                }

                if (currentSection.State != PresenterItemStateEnum.Saved)
                {
                    return false;
                }

                //The sector could still be unavailable if it's remote (even if the section is saved)
                return true;
            }
        }
        #endregion

        #region CanCreateSector
        ////////////////////////////////////////////

        ///<summary>
        /// Checks if a sector can be created based on current
        /// player state (ie. playing a section without a special
        /// sector defined)
        ///</summary>
        private bool CanCreateSector
        {
            get
            {
                // True whenever a player exists and CanEditSector is false. That includes having a
                // selected sector with non-zero duration.
                if (VideoPlayerViewModel == null)
                {
                    return false;
                }

                return !CanEditSector;
            }
        }
        #endregion

        #region CanEditSector
        ////////////////////////////////////////////

        ///<summary>
        /// Checks if a sector can be edited based on current
        /// player state (ie. playing a section with a valid special
        /// sector defined)
        ///</summary>
        private bool CanEditSector
        {
            get
            {
                if (VideoPlayerViewModel == null)
                {
                    return false;
                }

                IPresenterItemSector specialSector = VideoPlayerViewModel.SpecialSector;
                // Only a selected sector of zero duration counts; a sector with duration returns
                // false.
                return (specialSector != null && !specialSector.IsDurationNotZero);
            }
        }
        #endregion

        #region UpdateToolbarVisibilities
        ////////////////////////////////////////////

        private void UpdateToolbarVisibilities()
        {
            // Does nothing without playback controls.
            if (m_playbackControlsViewModel != null)
            {
                bool showFullView = !m_isFullView;
                if (this.DrawingViewModel != null)
                {
                    var editingToolViewModel = this.DrawingViewModel.EditingToolViewModel as ITaggerEditingToolViewModel;
                    // A tagger editing tool dictates all four toolbar states, and the method
                    // returns early.
                    if (editingToolViewModel != null)
                    {
                        this.DrawingViewModel.IsToolbarExpanded1 = editingToolViewModel.ShowDrawingToolbar;
                        m_playbackControlsViewModel.IsExpanded = editingToolViewModel.ShowPlaybackControls;
                        m_playbackControlsViewModel.IsToolbarExpanded = editingToolViewModel.ShowPlaybackToolbar;
                        m_playbackControlsViewModel.IsLargeTimelineExpanded1 = editingToolViewModel.ShowLargeTimeline;
                        return;
                    }
                    // Without a tagger tool, drawing hides the full-view toolbars just as full
                    // view does.
                    showFullView = showFullView && !this.DrawingViewModel.IsDrawing;
                }
                this.DrawingViewModel.IsToolbarExpanded1 = true;
                m_playbackControlsViewModel.IsExpanded = (m_taggerMode == TaggerMode.Playback);
                m_playbackControlsViewModel.IsToolbarExpanded = showFullView;
                // The large timeline needs full view off and no drawing, and on a small device
                // also a closed navigator. Example: small device with the navigator visible gives
                // false.
                m_playbackControlsViewModel.IsLargeTimelineExpanded1 = showFullView && (!IsSmallDevice || !IsMatchNavigatorVisible);
            }
        }
        #endregion

        #region DoEditingToolChanged
        ////////////////////////////////////////////

        private void DoEditingToolChanged()
        {
            IEditingToolViewModel newEditingToolViewModel = this.DrawingViewModel.EditingToolViewModel;
            ITaggerEditingToolViewModel taggerEditingToolViewModel = newEditingToolViewModel as ITaggerEditingToolViewModel;
            // Nothing happens when the tagger tool has not changed, including a switch between two
            // non-tagger tools.
            if (taggerEditingToolViewModel == m_currentTaggerEditingToolViewModel)
            {
                return; // nothing to change
            }

            // The previous tagger tool's saved PauseOnKeyPosition is restored first. The new tool
            // then saves the current value and forces it off if it blocks sector navigation.
            if (m_currentTaggerEditingToolViewModel != null)
            {
                // Restoring old value
                SetPauseOnKeyPosition(m_pauseOnKeyPositionBeforeStartingEditingTool);
            }

            m_currentTaggerEditingToolViewModel = taggerEditingToolViewModel;

            if (m_currentTaggerEditingToolViewModel != null)
            {
                // Saving old value
                m_pauseOnKeyPositionBeforeStartingEditingTool = PauseOnKeyPosition;
                if (!m_currentTaggerEditingToolViewModel.AllowSectorNavigation)
                {
                    SetPauseOnKeyPosition(false);
                }
            }
        }
        #endregion

        #region PretendToBeReady
        ////////////////////////////////////////////

        private void PretendToBeReady()
        {
            // Makes IsReady true and lets IsBusy ignore the player's busy state. The error handler
            // calls it when the user declines a retry and for alerted errors left marked as
            // retryable.
            m_pretendToBeReady = true;
            RaisePropertyChanged("IsReady");
            RaisePropertyChanged("IsBusy");
        }
        #endregion

        #region IsReady
        ////////////////////////////////////////////

        public bool IsReady
        {
            get
            {
                // True when the player is ready or PretendToBeReady has run.
                return VideoPlayerViewModel.IsReady || m_pretendToBeReady;
            }
        }
        #endregion

        #region IsDocumentLoaded
        ////////////////////////////////////////////

        public bool IsDocumentLoaded
        {
            get
            {
                if (VideoPlayerViewModel == null)
                {
                    return false;
                }
                return VideoPlayerViewModel.IsDocumentLoaded;
            }
        }
        #endregion

        #region IsBusy
        ////////////////////////////////////////////

        public bool IsBusy
        {
            // Growing a document counts as busy even after PretendToBeReady.
            get { return (VideoPlayerViewModel.IsBusy && !m_pretendToBeReady) || IsGrowingDocument; }
        }
        #endregion

        #region IsGrowingDocument
        ////////////////////////////////////////////

        public bool IsGrowingDocument
        {
            get
            {
                return m_isGrowingDocument;
            }
            set
            {
                // Mirrors the busy state onto the navigator and announces both IsBusy and
                // IsGrowingDocument.
                m_isGrowingDocument = value;
                m_presenterItemNavigatorViewModel.IsBusy = value;
                RaisePropertyChanged("IsBusy");
                RaisePropertyChanged("IsGrowingDocument");
            }
        }
        #endregion

        #region SectorCreationProgress
        ////////////////////////////////////////////

        public SectorCreationProgress SectorCreationProgress
        {
            get { return m_sectorCreationProgress; }
        }
        #endregion

        #region HandleSingleSectionChanged
        ////////////////////////////////////////////

        protected override void HandleSingleSectionChanged()
        {
            // In single-sector mode each section change loads the new section's drawing for its
            // enabled view and then reapplies the current target.
            IPresenterItemSection newSection = VideoPlayerViewModel.CurrentSection;
            int enabledViewIndex = GetEnabledViewIndex(newSection);
            SetDrawingDocument(newSection, enabledViewIndex);
            UpdateDrawingDocumentOwnerFromDrawingTarget();
        }
        #endregion

        #region HandleSpecialSectorChanged2
        ////////////////////////////////////////////

        private void HandleSpecialSectorChanged2()
        {
            // Runs on every SpecialSector change of the player.
            IPresenterItemSector specialSector = (VideoPlayerViewModel != null) ? VideoPlayerViewModel.SpecialSector : null;

            // In new mode the target and the playback button follow editability. An editable
            // zero-duration sector gives target None and the Edit button; otherwise the target is
            // the section and the button reads Add.
            if (IsNewMode)
            {
                if (CanEditSector)
                {
                    DrawingTarget = EditTarget.None;
                    m_playbackControlsViewModel.SectorEditorButtonDisplayMode = SectorEditorButtonDisplayMode.EditSector;
                }
                else
                {
                    DrawingTarget = EditTarget.CurrentSection;
                    m_playbackControlsViewModel.SectorEditorButtonDisplayMode = SectorEditorButtonDisplayMode.AddSector;
                }

                // After PlaybackControlsViewModel_OpenSectorEditorRequested creates a sector, the
                // next selected sector opens in the sector editor. The flag is consumed once.
                if (m_openSectorEditorOnSectorChange && specialSector != null)
                {
                    DrawingTarget = EditTarget.CurrentSector;
                    m_openSectorEditorOnSectorChange = false;
                    SetTaggerModePrivate(TaggerMode.SectorEditor, false);
                }
            }

            IsPlayOptionsVisible = false;

            // The info panel follows the selected sector, or shows nothing when the selection is
            // cleared.
            m_presenterItemInfoViewModel.PresenterItem = specialSector;
        }
        #endregion

        #region HandleSpecialSectorChanged
        ////////////////////////////////////////////

        protected override void HandleSpecialSectorChanged(IPresenterItemSector specialSector)
        {
            // Drawing on the old owner is committed before switching.
            CommitSectorDrawing();
            m_positionChangedAfterSelection = false;

            ConfigNavigatorAndInfoEditor(specialSector);

            IMultiViewDrawingDocumentOwner docOwner = null;
            int enabledViewIndex = 0;
            // A zero-duration sector owns its drawing. Otherwise, whether the sector is null or
            // has duration, the current section owns it.
            if (specialSector != null && specialSector.IsDurationNotZero == false)
            {
                enabledViewIndex = GetEnabledViewIndex(specialSector.ParentSection);
                SetDrawingDocument(specialSector, enabledViewIndex);
                docOwner = specialSector;
            }
            else
            {
                IPresenterItemSection autoSector = VideoPlayerViewModel.CurrentSection;
                enabledViewIndex = GetEnabledViewIndex(autoSector);
                SetDrawingDocument(autoSector, enabledViewIndex);
                docOwner = autoSector;
            }
            // Installs the chosen owner and view in the drawing view model; this also replaces the
            // sector modification manager.
            SetDrawingDocumentOwnerToDrawingViewModel(docOwner, enabledViewIndex);

            // Restarts audio annotation playback in presentation mode.
            if (PresentationMode && m_audioAnnotationPlayerAndRecorderViewModel.CanStartPlay)
            {
                // Stop and start audio annotation player, so that the *new* sector is played
                // Note that if the sector hasn't changed, the player will still continue to play
                m_audioAnnotationPlayerAndRecorderViewModel.StartPlay();
            }
        }
        #endregion

        #region HandleSpecialSectionChanged
        ////////////////////////////////////////////

        protected override void HandleSpecialSectionChanged(IPresenterItemSection specialSection)
        {
            // Commits sector drawing before the section's drawing replaces it.
            CommitSectorDrawing();

            int enabledViewIndex = GetEnabledViewIndex(specialSection);
            SetDrawingDocument(specialSection, enabledViewIndex);
            UpdateDrawingDocumentOwnerFromDrawingTarget();

            ConfigNavigatorAndInfoEditor(specialSection);

            // Only present the info editor for a section if the document contains more than one section
            if (specialSection != null
                && specialSection.ParentDocument != null
                && specialSection.ParentDocument.GetChildCount() > 1)
            {
                // The section is shown in the info panel only when the document has more than one
                // child; otherwise the panel is cleared.
                m_presenterItemInfoViewModel.PresenterItem = specialSection;
            }
            else
            {
                m_presenterItemInfoViewModel.PresenterItem = null;
            }
        }
        #endregion

        #region CurrentSectionChanged
        ////////////////////////////////////////////

        protected void CurrentSectionChanged(IPresenterItemSection currentSection)
        {
            // Ignored while a sector is selected, because the sector owns the drawing then.
            if (this.VideoPlayerViewModel.SpecialSector == null)
            {
                CommitSectorDrawing();
                int enabledViewIndex = GetEnabledViewIndex(currentSection);
                SetDrawingDocument(currentSection, enabledViewIndex);
                UpdateDrawingDocumentOwnerFromDrawingTarget();
                if (this.PresenterItemNavigatorViewModel != null)
                {
                    // Lets the navigator show the new section as the current context.
                    this.PresenterItemNavigatorViewModel.UpdateSectionContext(currentSection);
                }
            }
        }
        #endregion

        #region CanGrowDocument
        ////////////////////////////////////////////

        private bool CanGrowDocument()
        {
            // True for a growable smart playlist when no next sector exists and the playlist can
            // grow at the end. A missing interface provider or navigation also gives true.
            ISmartPlaylist smartPlaylist = this.PresenterItemDocument as ISmartPlaylist;
            if (smartPlaylist != null && smartPlaylist.IsGrowable)
            {
                // Construction of ISectionNavigation parameters
                IVideoPlayerInterfaceProvider videoPlayerInterfaceProvider = VideoPlayerViewModel.VideoPlayerInterfaceProvider;
                if (videoPlayerInterfaceProvider == null)
                {
                    return true;
                }

                ISectionNavigation sectionNavigation = videoPlayerInterfaceProvider.SectionNavigation;
                if (sectionNavigation == null)
                {
                    return true;
                }

                ISectorNavigationFilter sectorNavigationFilter = VideoPlayerViewModel;

                bool nonEmpty = false;
                IPresenterItemSector nextSector = sectionNavigation.GetNextSector(nonEmpty, sectorNavigationFilter);
                if (nextSector == null && smartPlaylist.CanGrow(PlaylistGrowPosition.End))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region TryGrowDocument
        ////////////////////////////////////////////

        private bool TryGrowDocument(PlaylistGrowPosition growPosition, ref bool showPlayOptions, bool presentNextSectorWhenDocumentGrown)
        {
            // Returns true when growth started or when the player's navigation is unavailable.
            // Otherwise it returns false, clearing showPlayOptions only when no next sector exists
            // and the playlist cannot grow at this position.
            ISmartPlaylist smartPlaylist = this.PresenterItemDocument as ISmartPlaylist;
            if (smartPlaylist != null && smartPlaylist.IsGrowable)
            {
                // Construction of ISectionNavigation parameters
                IVideoPlayerInterfaceProvider videoPlayerInterfaceProvider = VideoPlayerViewModel.VideoPlayerInterfaceProvider;
                if (videoPlayerInterfaceProvider == null)
                {
                    return true;
                }

                ISectionNavigation sectionNavigation = videoPlayerInterfaceProvider.SectionNavigation;
                if (sectionNavigation == null)
                {
                    return true;
                }

                ISectorNavigationFilter sectorNavigationFilter = VideoPlayerViewModel;

                bool nonEmpty = false;
                IPresenterItemSector nextSector = sectionNavigation.GetNextSector(nonEmpty, sectorNavigationFilter);
                if (nextSector == null)
                {
                    if (smartPlaylist.CanGrow(growPosition))
                    {
                        // IsGrowingDocument marks the screen busy until Playlist_Grown or
                        // Playlist_GrowFailed clears it. Clearing m_isGrowingByScrolling tells
                        // Playlist_Grown to continue playback.
                        IsGrowingDocument = true;
                        m_presentNextSectorWhenDocumentGrown = presentNextSectorWhenDocumentGrown;
                        m_isGrowingByScrolling = false;
                        smartPlaylist.GrowAsync(growPosition);
                        return true;
                    }
                    showPlayOptions = false;
                }
            }
            return false;
        }
        #endregion

        #region Playlist_Grown
        ////////////////////////////////////////////

        protected override void Playlist_Grown(IPlaylistBase playlist, List<IPlaylistSection> newPlaylistSections, PlaylistGrowPosition growPosition)
        {
            if (m_presenterItemNavigatorViewModel != null)
            {
                // Only a sector-only navigator, as in single-sector mode, accepts added sections;
                // otherwise NotImplementedException is thrown before the busy flag is cleared.
                if (!m_presenterItemNavigatorViewModel.ShowSectorsOnly)
                {
                    throw new NotImplementedException();
                }

                List<IPresenterItemSection> presenterItemSections = new List<IPresenterItemSection>();
                foreach (var playlistSection in newPlaylistSections)
                {
                    // Each new playlist section is cast; a section of another type throws
                    // InvalidCastException.
                    presenterItemSections.Add((IPresenterItemSection)playlistSection);
                }

                m_presenterItemNavigatorViewModel.AddSections(presenterItemSections, growPosition, false);
            }

            // The busy state ends before any follow-up presentation starts.
            IsGrowingDocument = false;

            // Growth requested by scrolling the navigator only adds items. Growth started from
            // playback continues: multi-play loops to the next event, a pending next-sector
            // request plays it frame-first, and otherwise the play options appear.
            if (!m_isGrowingByScrolling)
            {
                if (VideoPlayerViewModel.IsMultiPlay)
                {
                    PresentNextSector(PlayModeEnum.PlayLoop, true);
                }
                else if (m_presentNextSectorWhenDocumentGrown)
                {
                    PresentNextSector(PlayModeEnum.PlayFrame, true);
                }
                else
                {
                    IsPlayOptionsVisible = true;
                }
            }
        }


        protected override void Playlist_GrowFailed(IPlaylistBase playlist)
        {
            // Ends the busy state and stops multi-play, so the play options give the user a way to
            // continue.
            IsGrowingDocument = false;

            VideoPlayerViewModel.IsMultiPlay = false;
            IsPlayOptionsVisible = true;
            if (m_presenterItemNavigatorViewModel != null)
            {
                // Lets the navigator react to the failed growth request.
                m_presenterItemNavigatorViewModel.NotifyGrowDocumentFailed();
            }
        }
        #endregion
        #endregion

        #region Event handlers
        ////////////////////////////////////////////

        #region GlobalCacheManager_MatchLoaded
        ////////////////////////////////////////////

        private void GlobalCacheManager_MatchLoaded(IPresenterItemDocument presenterItemDocument, object userState)
        {
            // Detach from the event right away in case we are holding onto
            // the presenterContext longer than expected.
            RegisterGlobalCacheChanged(null);

            // OpenDocument passes a DCPReferenceAndPlayMode as user state. Any other state opens
            // at the document's own content reference in Play mode.
            IPresenterItemChannel channel = PIHelper.GetParentChannel(presenterItemDocument);
            if (userState is DCPReferenceAndPlayMode)
            {
                DCPReferenceAndPlayMode dcpReferenceAndPlayMode = userState as DCPReferenceAndPlayMode;
                OpenDocumentInternal(presenterItemDocument, dcpReferenceAndPlayMode.ContentReference,
                                     null/*initSegmentId*/, channel, dcpReferenceAndPlayMode.PlayMode);
                return;
            }

            OpenDocumentInternal(presenterItemDocument, presenterItemDocument.ContentReference,
                                 null/*initSegmentId*/, channel, PlayModeEnum.Play);
        }
        #endregion

        #region TaggingViewModel_SegmentUpdated
        ////////////////////////////////////////////

        protected override void TaggingViewModel_SegmentUpdated(object sender, SegmentUpdatedEventArgs e)
        {
            base.TaggingViewModel_SegmentUpdated(sender, e);
        }
        #endregion

        #region TaggingViewModel_SegmentCreated
        ////////////////////////////////////////////

        protected override void TaggingViewModel_SegmentCreated(object sender, SegmentCreatedEventArgs e)
        {
            // The base handles the creation first, then the navigator shows the segment, noting
            // whether it came from the tagging session.
            base.TaggingViewModel_SegmentCreated(sender, e);

            if (m_presenterItemNavigatorViewModel != null)
            {
                m_presenterItemNavigatorViewModel.AddOrUpdatePresenterItem(e.Segment, e.IsTaggingSessionRemoteEvent);
            }
        }
        #endregion

        #region TaggingViewModel_SegmentsCreated
        ////////////////////////////////////////////

        protected override void TaggingViewModel_SegmentsCreated(object sender, SegmentsCreatedEventArgs e)
        {
            base.TaggingViewModel_SegmentsCreated(sender, e);

            if (m_presenterItemNavigatorViewModel != null)
            {
                // Segments are copied into a sector list for the navigator's bulk add.
                var sectors = new List<IPresenterItemSector>();
                foreach (var segment in e.Segments)
                {
                    sectors.Add(segment);
                }
                m_presenterItemNavigatorViewModel.AddSectors(sectors);
            }
        }
        #endregion

        #region TaggingViewModel_SegmentImageCreationStarted
        ////////////////////////////////////////////

        protected override void TaggingViewModel_SegmentImageCreationStarted(object sender, SegmentImageEventArgs e)
        {
            base.TaggingViewModel_SegmentImageCreationStarted(sender, e);

            // Each image creation takes one reference on the first locker and on the buffer
            // source. The finished handler releases both, and queued deletions and deferred
            // disposal wait until ReleaseLock reports the lock released.
            ++m_sectorCreationProgress.TotalImagesToCreateCount;
            if (m_documentLocker != null)
            {
                bool lockAquired = m_documentLocker.TryAcquireLock();
                if (!lockAquired)
                {
                    // A failed acquire throws, as does a null locker below; image creation is
                    // accepted only while a match locker exists.
                    throw new Exception("TaggingViewModel_SegmentImageCreationStarted: could not acquire lock unexpectedly");
                }
                RaiseLockStatusChanged();
            }
            else
            {
                throw new Exception("TaggingViewModel_SegmentImageCreationStarted: m_documentLocker == null");   
            }

            if (m_bufferSource != null)
            {
                m_bufferSource.AddRef();
            }

            // The progress counters changed, so bindings on SectorCreationProgress are refreshed.
            RaisePropertyChanged("SectorCreationProgress");
        }
        #endregion

        #region TaggingViewModel_SegmentImageCreationFinished
        ////////////////////////////////////////////

        protected override void TaggingViewModel_SegmentImageCreationFinished(object sender, SegmentImageEventArgs e)
        {
            base.TaggingViewModel_SegmentImageCreationFinished(sender, e);

            // Counts the finished image and drops the buffer source reference taken at start.
            ++m_sectorCreationProgress.ImagesCreatedCount;
            if (m_bufferSource != null)
            {
                m_bufferSource.Dispose();
            }
            
            if (m_documentLocker != null)
            {
                // When this release frees the lock, queued remote deletions run and any deferred
                // disposal completes: both lockers and the tagging view model are disposed, and
                // the instance leaves the static list.
                bool lockReleased = m_documentLocker.ReleaseLock();
                if (lockReleased)
                {
                    DeletePendingSectors();

                    if (m_isDisposePending)
                    {
                        if (m_documentLocker != null)
                        {
                            m_documentLocker.Dispose();
                            m_documentLocker = null;
                        }
                        if (m_documentLocker2 != null)
                        {
                            m_documentLocker2.Dispose();
                            m_documentLocker2 = null;
                        }
                        DisposeTaggingViewModel();
                        m_isDisposePending = false;
                        g_taggerViewModelsToDispose.Remove(this);
                    }
                    RaiseLockStatusChanged();
                }
                else
                {
                    // Still holding the lock; only the lock status is announced.
                    RaiseLockStatusChanged();
                }
            }
            else
            {
                throw new Exception("TaggingViewModel_SegmentImageCreationFinished: m_documentLocker == null");
            }

            RaisePropertyChanged("SectorCreationProgress");
        }
        #endregion

        #region PresenterItemNavigatorViewModel_PropertyChanged
        ////////////////////////////////////////////

        void PresenterItemNavigatorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The expansion state is saved to the tagger settings, and the toolbars and drawing
            // activation that depend on it are refreshed.
            if (IsProperty(sender, e, "IsExpanded"))
            {
                UpdateToolbarVisibilities();
                UpdateDrawingActivation();

                if (m_taggerSettings != null)
                {
                    m_taggerSettings.ShowMatchNavigator = m_presenterItemNavigatorViewModel.IsExpanded;
                }
                RaisePropertyChanged("IsMatchNavigatorVisible");
            }
        }
        #endregion

        #region SearchViewModel_PropertyChanged
        ////////////////////////////////////////////

        void SearchViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Search expansion hides the navigation bar.
            if (IsProperty(sender, e, "IsSearchExpanded"))
            {
                RaisePropertyChanged("IsNavigationBarVisible");
            }
        }
        #endregion

        #region PresenterItemNavigatorViewModel_DocumentGrown
        ////////////////////////////////////////////

        private void PresenterItemNavigatorViewModel_DocumentGrown(List<IPresenterItem> newPresenterItems, PlaylistGrowPosition growPosition)
        {

        }
        #endregion

        #region PresenterItemNavigatorViewModel_GrowDocumentRequested
        ////////////////////////////////////////////

        private void PresenterItemNavigatorViewModel_GrowDocumentRequested(PlaylistGrowPosition growPosition)
        {
            // Growth from scrolling: m_isGrowingByScrolling makes Playlist_Grown only add items,
            // and nothing is presented afterwards.
            ISmartPlaylist smartPlaylist = m_presenterItemNavigatorViewModel.PresenterItemDocument as ISmartPlaylist;
            if (smartPlaylist != null && smartPlaylist.CanGrow(growPosition))
            {
                IsGrowingDocument = true;
                m_presentNextSectorWhenDocumentGrown = false;
                m_isGrowingByScrolling = true;
                smartPlaylist.GrowAsync(growPosition);
            }
        }
        #endregion

        #region VideoPlayerViewModel_PropertyChanged
        ////////////////////////////////////////////

        private void VideoPlayerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Central handler for player changes, subscribed in Activate and removed on
            // deactivation.
            if (IsProperty(sender, e, "VideoPosition"))
            {
                // Necessary if the video position change via timeline handlers, etc.
                if (KeepKeyPositionSelectedOnPlay)
                {
                    // Records a move away from the selected sector's cue-in, which switches
                    // SpecialSectorDeltaTime from Δ to the signed offset.
                    CheckIfVideoPositionChanged();
                }
            }
            else if (IsProperty(sender, e, "SpecialSector"))
            {
                // Reapplies new-mode targets and the info panel for the new special sector.
                HandleSpecialSectorChanged2();
            }
            else if (IsProperty(sender, e, "CurrentSection"))
            {
                // The navigator's section index is updated for every section change, before any
                // mode-specific handling.
                m_presenterItemNavigatorViewModel.CurrentSectionIndex = VideoPlayerViewModel.CurrentSectionIndex;

                // Single-sector mode reloads drawings itself; otherwise section handling runs only
                // when no sector is selected.
                if (UseSingleSectorMode)
                {
                    HandleSingleSectionChanged();
                }
                else if (this.VideoPlayerViewModel.SpecialSector == null)
                {
                    // The last play/pause state decides the section slide: hidden while playing,
                    // shown when paused.
                    TransportState transportState = VideoPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayerTransportBasic.LastPlayPauseState;

                    bool isInPlayingMode = false;
                    if (transportState == TransportState.Play)
                    {
                        isInPlayingMode = true;
                        m_presentationViewModel.ShouldDisplaySectionSlide = false;
                    }
                    else
                    {
                        isInPlayingMode = false;
                        m_presentationViewModel.ShouldDisplaySectionSlide = true;
                    }

                    if (VideoPlayerViewModel.VideoPosition == 0 && !isInPlayingMode)
                    {
                        HandleSpecialSectionChanged(VideoPlayerViewModel.CurrentSection);
                    }
                    else
                    {
                        HandleSpecialSectionChanged(VideoPlayerViewModel.CurrentSection);
                    }
                }
            }
            else if (IsProperty(sender, e, "EnabledSectionViewIndex"))
            {
                // Reloads the current owner's drawing for the newly enabled view, then reapplies
                // the target.
                int enabledViewIndex = VideoPlayerViewModel.EnabledSectionViewIndex;
                SetDrawingDocument(m_visibleDrawingDocumentOwner, enabledViewIndex);
                UpdateDrawingDocumentOwnerFromDrawingTarget();
            }
            else if (IsProperty(sender, e, "AvailableSectionViews"))
            {
                // Nothing to do for now
            }
            else if (IsProperty(sender, e, "IsPlaying"))
            {
                // Entering play hides the play options and schedules, after 1500 ms, hiding the
                // second toolbar and, when configured, the large timeline. m_isPlaying limits this
                // to the paused-to-playing transition.
                bool isPlaying = VideoPlayerViewModel.IsPlaying;
                if (isPlaying)
                {
                    IsPlayOptionsVisible = false;
                    if (!m_isPlaying)
                    {
                        m_enterFullViewTimer.TimedInvoke(1500, delegate
                        {
                            if (m_hideNavBarAndLargeTimelineOnPlay)
                            {
                                if (m_playbackControlsViewModel != null)
                                {
                                    m_playbackControlsViewModel.IsLargeTimelineExpanded2 = false;
                                }
                            }

                            if (this.DrawingViewModel != null)
                            {
                                this.DrawingViewModel.IsToolbarExpanded2 = false;
                            }
                        });
                    }
                }
                else
                {
                    // Stopping reverses it: after 500 ms in multi-play, and at once otherwise,
                    // cancelling any pending hide.
                    if (m_isPlaying)
                    {
                        if (VideoPlayerViewModel.IsMultiPlay)
                        {
                            m_enterFullViewTimer.TimedInvoke(500, delegate
                            {
                                if (m_hideNavBarAndLargeTimelineOnPlay)
                                {
                                    m_playbackControlsViewModel.IsLargeTimelineExpanded2 = true;
                                }
                                this.DrawingViewModel.IsToolbarExpanded2 = true;
                            });
                        }
                        else
                        {
                            m_enterFullViewTimer.Cancel();
                            if (m_hideNavBarAndLargeTimelineOnPlay)
                            {
                                m_playbackControlsViewModel.IsLargeTimelineExpanded2 = true;
                            }
                            this.DrawingViewModel.IsToolbarExpanded2 = true;
                        }
                    }
                }
                // Saved for the next IsPlaying change to detect transitions.
                m_isPlaying = isPlaying;
            }
            else if (IsProperty(sender, e, "IsJogging"))
            {
                // Forwards the jogging state to the playback controls.
                m_playbackControlsViewModel.IsJogging = VideoPlayerViewModel.IsJogging;
            }
            else if (IsProperty(sender, e, "IsDocumentLoaded"))
            {
                // Pass the event forwards
                RaisePropertyChanged("IsDocumentLoaded");
            }
            else if (IsProperty(sender, e, "IsReady"))
            {
                // Pass the event forwards
                RaisePropertyChanged("IsReady");
            }
            else if (IsProperty(sender, e, "IsBusy"))
            {
                // Pass the event forwards
                RaisePropertyChanged("IsBusy");
            }
        }
        #endregion

        #region VideoPlayerViewModel_PlayToSectorReached
        ////////////////////////////////////////////

        private void VideoPlayerViewModel_PlayToSectorReached(IPresenterItemSector sector)
        {
            // Audio annotation playback starts when the player reaches a target sector.
            if (m_audioAnnotationPlayerAndRecorderViewModel != null && m_audioAnnotationPlayerAndRecorderViewModel.CanStartPlay)
            {
                m_audioAnnotationPlayerAndRecorderViewModel.StartPlay();
            }
        }
        #endregion

        #region VideoPlayerViewModel_LastSectionCueOutReached
        ////////////////////////////////////////////

        private void VideoPlayerViewModel_LastSectionCueOutReached()
        {
        }
        #endregion

        #region VideoPlayerViewModel_CurrentSectorCueOutReached
        ////////////////////////////////////////////

        private void VideoPlayerViewModel_CurrentSectorCueOutReached()
        {
            // At a sector's cue-out a growable playlist may grow first, and Playlist_Grown then
            // decides what plays. Otherwise multi-play ends, and the play options appear only for
            // a selected sector with non-zero duration.
            bool showPlayOptions = true;
            if (TryGrowDocument(PlaylistGrowPosition.End, ref showPlayOptions, presentNextSectorWhenDocumentGrown: false))
            {
                // Document is about to grow, do not present next sector yet, it will be presented once growing is complete
                return;
            }

            // Multi-play ends before the checks below, even when they return early.
            VideoPlayerViewModel.IsMultiPlay = false;

            IPresenterItemSector specialSector = VideoPlayerViewModel.SpecialSector;
            if (specialSector == null)
            {
                return;
            }

            var presenterItemSectorViewModel = specialSector.Extension as IPresenterItemSectorViewModel;
            if (presenterItemSectorViewModel == null)
            {
                return;
            }

            if (!presenterItemSectorViewModel.IsDurationNotZero)
            {
                return;
            }

            bool canPresentNextSector = CanPresentNextSector(PlayModeEnum.PlayMulti, true);
            // Offers the play options once the selected sector has played to its end.
            IsPlayOptionsVisible = true;
        }
        #endregion

        #region VideoPlayerViewModel_ErrorOccurred
        ////////////////////////////////////////////

        private void VideoPlayerViewModel_ErrorOccurred(object sender, VideoExceptionEventArgs e)
        {
			// Only MediaFailedException is handled; other errors are ignored here.
			if (e.ErrorException is MediaFailedException)
            {
				MediaFailedException MediaException = e.ErrorException as MediaFailedException;
				
				string errorResId = null;
				string errorString = null;

                bool isRetry = true;
                bool alertDetailedMessage = true;

                // Connectivity errors get a retry/cancel confirmation posted to the dispatcher.
                // Retry runs the recovery action when one exists; cancel, or no recovery action,
                // calls PretendToBeReady. No alert follows, because no message is set.
                if (MediaException.ErrorType == MediaFailedErrorType.NetworkUnrelated
                    || MediaException.ErrorType == MediaFailedErrorType.NoInternetConnexion
                    || MediaException.ErrorType == MediaFailedErrorType.ServerNotReached)
                {
                    {
                        // The generic no-network message is used for NetworkUnrelated and replaced
                        // for the two more specific types.
                        string errorResIDFinal = "IDS_TAGGER_NO_NETWORK";
                        if (MediaException.ErrorType == MediaFailedErrorType.NoInternetConnexion)
                        {
                            errorResIDFinal = "IDS_TAGGER_NO_NETWORK_WIFI_OK_NO_INTERNET";
                        }
                        else if (MediaException.ErrorType == MediaFailedErrorType.ServerNotReached)
                        {
                            errorResIDFinal = "IDS_TAGGER_NO_NETWORK_SERVER_NOT_REACHED";
                        }

                        ExtendedDispatcher.Dispatcher.BeginInvoke
                        (
                            new Action
                            (() =>
                            {
                                var localShellHandler = this.SystemUIHandler.LocalShellHandler;
                                localShellHandler.Confirm(string.Empty, GetResourceString(errorResIDFinal), GetResourceString("IDS_RETRY"), GetResourceString("IDS_CANCEL"), (ok) =>
                                {
                                    if (ok && e.RecoveryAction != null)
                                    {
                                        e.RecoveryAction();
                                    }
                                    else
                                    {
                                        PretendToBeReady();
                                    }
                                });
                            })
                        );

                        isRetry = false;
                        alertDetailedMessage = false;
                    }

                }
                else if (MediaException.ErrorType == MediaFailedErrorType.NetworkDownloadProcess)
                {
                    // Network loss during playback shows a short alert, without exception details,
                    // and does not mark the UI ready.
                    errorResId = "IDS_TAGGER_NO_NETWORK_DURING_PLAYBACK";
                    isRetry = false;
                    alertDetailedMessage = false;
                }
                else if (MediaException.ErrorType == MediaFailedErrorType.LocalFileNotFound)
                {
                    // A known URL is formatted into the message, which is shown without exception
                    // details.
                    if (MediaException.Url == null)
                    {
                        errorResId = "IDS_TAGGER_VIDEO_FILE_NOT_FOUND";
                    }
                    else
                    {
                        string errorBaseMsg = GetResourceString("IDS_TAGGER_SPECIFIC_VIDEO_FILE_NOT_FOUND");
                        errorString = string.Format(errorBaseMsg, MediaException.Url);
                        alertDetailedMessage = false;
                    }
                }
                else if (MediaException.ErrorType == MediaFailedErrorType.RemoteFileNotFound)
                {
                    // Remote, invalid and unknown errors keep both flags true: PretendToBeReady
                    // runs and the alert includes the exception.
                    errorResId = "IDS_TAGGER_REMOTE_VIDEO_FILE_NOT_FOUND";
                }
                else if (MediaException.ErrorType == MediaFailedErrorType.InvalidFile)
                {
                    errorResId = "IDS_TAGGER_VIDEO_FILE_INVALID_FORMAT";
                }
                else if (MediaException.ErrorType == MediaFailedErrorType.ServiceUnavailable)
                {
                    // Do nothing: loop until liveswitcher is back...
                }
                else if (MediaException.ErrorType == MediaFailedErrorType.Unknown)
                {
                    errorResId = "IDS_TAGGER_VIDEO_FILE_UNKNOWN_ERROR";
                }

                // isRetry true calls PretendToBeReady before the alert, and alertDetailedMessage
                // attaches the exception. Example: InvalidFile keeps both true;
                // NetworkDownloadProcess clears both, so only the message is shown.
                if (errorResId != null || errorString != null)
                {
                    if (isRetry)
                    {
                        PretendToBeReady();
                    }

                    if (errorString == null)
                    {
                        errorString = GetResourceString(errorResId);
                    }

                    if (alertDetailedMessage)
                    {
                        this.SystemUIHandler.LocalShellHandler.Alert(errorString, e.ErrorException);
                    }
                    else
                    {
                        this.SystemUIHandler.LocalShellHandler.Alert(errorString);
                    }
                }
            }
        }
        #endregion
        #endregion

        #region Helper methods
        ////////////////////////////////////////////

        #region GetCurrentSector
        ////////////////////////////////////////////

        private IPresenterItemSector GetCurrentSector(ISectorNavigationFilter sectorNavigationFilter)
        {
            // Returns null when the player exposes no navigation.
            IVideoPlayerInterfaceProvider videoPlayerInterfaceProvider = VideoPlayerViewModel.VideoPlayerInterfaceProvider;
            if (videoPlayerInterfaceProvider == null)
            {
                return null;
            }

            ISectionNavigation sectionNavigation = videoPlayerInterfaceProvider.SectionNavigation;
            if (sectionNavigation == null)
            {
                return null;
            }

            IPresenterItemSector sector = null;
            // The filtered query is used when a filter is given.
            if (sectorNavigationFilter != null)
            {
                sector = sectionNavigation.GetCurrentSector(sectorNavigationFilter);
            }
            else
            {
                sector = sectionNavigation.GetCurrentSector();
            }

            if (sector != null)
            {
                return sector;
            }

            // Fallbacks: the single sector in single-sector mode, then the special sector. A
            // fallback is returned only if it has non-zero duration.
            if (UseSingleSectorMode)
            {
                sector = VideoPlayerViewModel.SingleSector;
            }

            if (sector == null)
            {
                sector = VideoPlayerViewModel.SpecialSector;
            }

            if (sector != null && sector.IsDurationNotZero)
            {
                return sector;
            }

            return null;
        }
        #endregion

        #region FindFirstPlayableSector
        ////////////////////////////////////////////

        private IPresenterItemSector FindFirstPlayableSector(IPresenterItemDocument document)
        {
            // Sections and their sectors are walked in list order. Returns null when none is
            // playable or when there are no sections.
            foreach (var section in document.SectionList)
            {
                foreach (var sector in section.SectorList)
                {
                    if (sector.IsPlayable)
                    {
                        return sector;
                    }
                }
            }
            return null;
        }

        private IPresenterItemSector FindFirstPlayableSector(List<IPresenterItem> filteredPresenterItemList)
        {
            // Non-sector items such as the document or sections are skipped.
            for (int i = 0; i < filteredPresenterItemList.Count; ++i)
            {
                IPresenterItemSector sector = filteredPresenterItemList[i] as IPresenterItemSector;
                if (sector != null && sector.IsPlayable)
                {
                    return sector;
                }
            }
            return null;
        }
        #endregion

        #region CheckIfVideoPositionChanged
        ////////////////////////////////////////////

        private void CheckIfVideoPositionChanged()
        {
            // Only meaningful while a sector is selected.
            if (this.VideoPlayerViewModel.SpecialSector != null)
            {
                // Sector cuein position
                IPresenterItemSector specialSector = VideoPlayerViewModel.SpecialSector;
                long camSectorCueIn = this.VideoPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayerTransportBasic.RoundVideoPosition(
                    specialSector.CueIn, VideoPositionRoundingMode.Upper);

                // Video position from the player
                long videoFieldPosition = this.VideoPlayerViewModel.VideoFieldPosition;

                // Keep only the difference
                long dt = videoFieldPosition - camSectorCueIn;

                // Once set, the flag stays true until HandleSpecialSectorChanged resets it for the
                // next selection.
                if (dt != 0)
                {
                    m_positionChangedAfterSelection = true;
                }
            }
        }
        #endregion

        #region UpdateDrawingDocumentOwnerFromDrawingTarget
        ////////////////////////////////////////////

        private void UpdateDrawingDocumentOwnerFromDrawingTarget()
        {
            // Maps DrawingTarget to a drawing owner and view, loads that drawing document, and
            // installs the owner in the drawing view model.
            IMultiViewDrawingDocumentOwner docOwner = null;
            int enabledViewIndex = 0;
            switch (this.DrawingTarget)
            {
                case EditTarget.CurrentSector:
                    {
                        IPresenterItemSector specialSector = VideoPlayerViewModel != null ? VideoPlayerViewModel.SpecialSector : null;
                        // A sector target with no selected sector returns without changing the
                        // current owner.
                        if (specialSector == null)
                        {
                            try
                            {
                                throw new Exception();
                            }
                            catch (Exception)
                            {
                                // Do nothing, just for debug
                            }
                            return;
                        }
                        enabledViewIndex = GetEnabledViewIndex(specialSector.ParentSection);
                        SetDrawingDocument(specialSector, enabledViewIndex);
                        docOwner = specialSector;
                    }
                    break;
                case EditTarget.CurrentSection:
                    {
                        // A section target uses the player's current section and its enabled view.
                        IPresenterItemSection newSection = VideoPlayerViewModel.CurrentSection;
                        enabledViewIndex = GetEnabledViewIndex(newSection);
                        SetDrawingDocument(newSection, enabledViewIndex);
                        docOwner = newSection;
                    }
                    break;

                case EditTarget.None:
                default:
                    // None clears the owner, with view index 0.
                    docOwner = null;
                    break;
            }

            SetDrawingDocumentOwnerToDrawingViewModel(docOwner, enabledViewIndex);
        }

        private void SetDrawingDocumentOwnerToDrawingViewModel(IMultiViewDrawingDocumentOwner documentOwner, int viewIndex)
        {
            // Without a drawing view model nothing can be installed, and the sector manager is
            // left unchanged.
            IDrawingViewModel drawingViewModel = this.DrawingViewModel;
            if (drawingViewModel == null)
            {
                return;
            }
            // A negative view index means no usable view, so the owner is dropped.
            if (viewIndex < 0)
            {
                documentOwner = null;
            }
            DrawingDocumentSelector drawingDocumentSelector = null;

            if (documentOwner != null)
            {
                // The selector pairs owner and view index. The same selector instance is handed to
                // the sector modification manager below.
                drawingDocumentSelector = new DrawingDocumentSelector(documentOwner, viewIndex);
                drawingViewModel.DrawingDocumentOwner = drawingDocumentSelector;
            }
            else
            {
                drawingViewModel.DrawingDocumentOwner = null;
            }

            // Set the PIMatchLocker as well
            IPresenterItemScene scene = documentOwner as IPresenterItemScene;
            // A scene owner gets a match locker for its parent match; other owners get none.
            if (scene != null)
            {
                drawingViewModel.DocumentLocking = new PIMatchLocker(scene.ParentMatch);
            }
            else
            {
                drawingViewModel.DocumentLocking = null;
            }

            // Handling of drawing document modifications
            IPresenterItemSector sector = documentOwner as IPresenterItemSector;
            // A zero-duration sector owner gets a fresh modification manager with a checkpoint, so
            // CommitSectorDrawing compares against the state when editing began. Every other owner
            // clears it.
            if (sector != null && !sector.IsDurationNotZero)
            {
                IDocument viewDrawingDocument = sector.GetViewDrawingDocument(viewIndex);
                m_sectorViewDrawingDocumentModificationManager = new DrawingDocumentModificationManager(drawingDocumentSelector);
                m_sectorViewDrawingDocumentModificationManager.SetCheckPoint();
            }
            else
            {
                m_sectorViewDrawingDocumentModificationManager = null;
            }
        }
        #endregion

        #region CommitSectorDrawing
        ////////////////////////////////////////////

        protected void CommitSectorDrawing()
        {
            // Nothing to commit when no target is set.
            EditTarget curEditTarget = DrawingTarget;
            if (curEditTarget == EditTarget.None)
            {
                return;
            }

            IDrawingViewModel drawingViewModel = this.DrawingViewModel;
            if (drawingViewModel == null)
            {
                return;
            }

            // The owner is read from the drawing view model's selector; owners that are not
            // presenter items end the commit.
            DrawingDocumentSelector docOwnerSelector = drawingViewModel.DrawingDocumentOwner as DrawingDocumentSelector;
            IPresenterItem docOwner = null;
            if (docOwnerSelector != null)
            {
                docOwner = docOwnerSelector.MultiViewDrawingDocumentOwner as IPresenterItem;
            }
            if (docOwner == null)
            {
                return;
            }

            // Clears the drawing selection before saving.
            drawingViewModel.ClearSelection();

            IPresenterItemSector sectorToUpdate = docOwner as IPresenterItemSector;
            // Only a sector target whose owner is a sector of the open document is saved; section
            // drawings are saved by CloseDocument.
            if (sectorToUpdate != null && curEditTarget == EditTarget.CurrentSector && SectorIsPartOfCurrentDocument(sectorToUpdate))
            {
                if (sectorToUpdate.ParentSection != null)
                {
                    // Determine if the drawing was really modified
                    bool documentChanged = false;
                    // viewIndices defaults to view 0 and takes the manager's view index when the
                    // manager tracks this same sector.
                    int[] viewIndices = { 0 };
                    if (m_sectorViewDrawingDocumentModificationManager != null)
                    {
                        DrawingDocumentSelector docOwnerSelector2 =
                            m_sectorViewDrawingDocumentModificationManager.DrawingDocumentOwner as DrawingDocumentSelector;
                        if (docOwnerSelector2 != null)
                        {
                            IPresenterItemSector drawingDocOwnerSector2 = docOwnerSelector2.MultiViewDrawingDocumentOwner as IPresenterItemSector;
                            if (drawingDocOwnerSector2 == sectorToUpdate)
                            {
                                documentChanged = m_sectorViewDrawingDocumentModificationManager.HasDrawingDocumentChanged();
                                viewIndices[0] = docOwnerSelector2.ViewIndex;
                            }
                        }
                    }
                    
                    // During CloseDocument nothing is saved here.
                    if (documentChanged && !m_isClosingDocument)
                    {
                        bool isTemporaryDocument = IsTemporaryDocument;

                        // Temporary documents skip image and thumbnail generation.
                        if (!isTemporaryDocument)
                        {
                            TaggingViewModel.CreateDrawingImageAndThumbnailAsync(sectorToUpdate, viewIndices);
                        }

                        // Non-web matches write a segment-modified DB update for segments.
                        if (!PresenterItemDocument.PresenterContext.IsWeb)
                        {
                            IPresenterItemMatch match = PresenterItemDocument as IPresenterItemMatch;
                            IPresenterItemSegment segment = sectorToUpdate as IPresenterItemSegment;
                            if (match != null && segment != null)
                            {
                                match.UpdateDB(
                                    PresenterItemPropertyEnum.SubStructure,
                                    m_fastUpdateHintFactory.CreateSegmentModifiedHint(segment));
                            }
                        }

                        // Stamps the sector only when its drawing changed.
                        sectorToUpdate.ModifiedDate = DateTime.UtcNow;
                    }


                    // The first locker is released whether or not anything changed, balancing the
                    // acquire made when sector editing started.
                    bool lockReleased = m_documentLocker.ReleaseLock();
                    if (lockReleased)
                    {
                        // When this release freed the lock, queued remote deletions run now.
                        DeletePendingSectors();
                    }
                    else
                    {
                        RaiseLockStatusChanged();
                    }

                    // Leaving the sector stops any audio annotation playback or recording tied to
                    // it.
                    if (m_audioAnnotationPlayerAndRecorderViewModel.CanStopPlay)
                    {
                        m_audioAnnotationPlayerAndRecorderViewModel.StopPlay();
                    }
                    if (m_audioAnnotationPlayerAndRecorderViewModel.CanStopRecord)
                    {
                        m_audioAnnotationPlayerAndRecorderViewModel.StopRecord();
                    }
                }
            }
        }
        #endregion

        #region AudioAnnotationPlayerAndRecorderViewModel_PropertyChanged
        ////////////////////////////////////////////

        void AudioAnnotationPlayerAndRecorderViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Both recording properties affect CurrentPresenterItemHasAudioComment.
            if (IsProperty(sender, e, "IsRecordingEnabled"))
            {
                RaisePropertyChanged("CurrentPresenterItemHasAudioComment");
            }
            else if (IsProperty(sender, e, "IsRecording"))
            {
                RaisePropertyChanged("CurrentPresenterItemHasAudioComment");
            }
        }
        #endregion

        #region DrawingViewModel_PropertyChanged
        ////////////////////////////////////////////

        private void DrawingViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Drawing state and tool changes both affect toolbar layout and the navigation bar.
            if (IsProperty(sender, e, "IsDrawing"))
            {
                UpdateToolbarVisibilities();
                RaisePropertyChanged("IsNavigationBarVisible");
            }
            else if (IsProperty(sender, e, "CurrentDrawingTool"))
            {
                UpdateToolbarVisibilities();
                RaisePropertyChanged("IsNavigationBarVisible");
            }
            else if (IsProperty(sender, e, "EditingToolViewModel"))
            {
                // A tool change updates pause behavior first, then the toolbars, then two derived
                // visibilities.
                DoEditingToolChanged();
                UpdateToolbarVisibilities();
                RaisePropertyChanged("IsNavigationBarVisible");
                RaisePropertyChanged("IsMatchNavigatorVisible");
            }
        }
        #endregion

        #region DrawingViewModel_FullViewRequested
        ////////////////////////////////////////////

        private void DrawingViewModel_FullViewRequested(bool activate)
        {
            // Applies the request only when it differs from the current state, avoiding a
            // redundant toolbar refresh.
            if (activate != this.IsFullView)
            {
                this.IsFullView = activate;
            }
        }
        #endregion

        #region PlaybackControlsViewModel_PropertyChanged
        ////////////////////////////////////////////

        private void PlaybackControlsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Jogging controls gate section drawing, so activation is recomputed.
            if (IsProperty(sender, e, "AreJoggingDependentControlsVisible"))
            {
                UpdateDrawingActivation();
                RaisePropertyChanged("IsNavigationBarVisible");
            }
            else if (IsProperty(sender, e, "IsLargeTimelineExpanded2"))
            {
                RaisePropertyChanged("IsNavigationBarVisible");
            }
        }
        #endregion

        #region PlaybackControlsViewModel_OpenSectorEditorRequested
        ////////////////////////////////////////////

        private void PlaybackControlsViewModel_OpenSectorEditorRequested(object sender, EventArgs e)
        {
            // Requires a saved current section.
            bool canPotentiallyCreateOrEditSector = CanPotentiallyCreateOrEditSector;
            if (!canPotentiallyCreateOrEditSector)
            {
                // Do nothing
                try
                {
                    throw new Exception();
                }
                catch
                {
                    // Do nothing, just for debug
                }
                return;
            }


            // Present alert to user if special sector locks cannot be acquired
            bool canCreateSector = this.CanCreateSector;
            // Reached when a zero-duration sector is selected but has no drawing for the enabled
            // view.
            if (!canCreateSector
                && this.CanEditCurrentSector == false)
            {
                this.SystemUIHandler.LocalShellHandler.Alert(GetResourceString("IDS_CANNOT_EDIT_STILLSHOT"));
                return;
            }

            // The first locker acquired here is released later by CommitSectorDrawing.
            if (!m_documentLocker.TryAcquireLock())
            {
                this.SystemUIHandler.LocalShellHandler.Alert(GetResourceString("IDS_CANNOT_EDIT_STILLSHOT_MATCH_IS_LOCKED"));
                return;
            }
            RaiseLockStatusChanged();

            // Create an event if needed
            if (canCreateSector)
            {
                // Raised only when a new sector is about to be created.
                if (StillshotTaken != null)
                {
                    StillshotTaken();
                }

                // The flag is set before AddEvent, so the next SpecialSector change opens the
                // editor through HandleSpecialSectorChanged2.
                m_openSectorEditorOnSectorChange = true;
                AddEvent(null);
            }

            // Close this pane and open the tagging panel (in sector edit mode)
            SetTaggerModePrivate(TaggerMode.SectorEditor, false);
        }
        #endregion

        #region PlaybackControlsViewModel_AddEventRequested
        ////////////////////////////////////////////

        private void PlaybackControlsViewModel_AddEventRequested(object sender, EventArgs e)
        {
            // Events can be added only in playback mode.
            if (m_taggerMode != TaggerMode.Playback)
            {
                this.SystemUIHandler.LocalShellHandler.Alert(GetResourceString("IDS_CANNOT_EDIT_STILLSHOT"));
                return;
            }

            // Held only for this call; it is released at the end of the method.
            if (!m_documentLocker.TryAcquireLock())
            {
                this.SystemUIHandler.LocalShellHandler.Alert(GetResourceString("IDS_CANNOT_EDIT_STILLSHOT_MATCH_IS_LOCKED"));
                return;
            }
            RaiseLockStatusChanged();

            if (StillshotTaken != null)
            {
                StillshotTaken();
            }

            EventButton eventButton = null;
            // If the tag panel is not disabled,
            // apply its current default values to the newly created tag
            if (this.TaggingViewModel.Panel.Tools != null && this.TaggingViewModel.Panel.Tools.Count > 0)
            {
                // eventButton can't be null otherwise it should have been
                // post-processed by TaggerViewModel.CreateSegment
                EventButton evb = this.TaggingViewModel.Panel.Tools[0];
                // The first panel tool is deep-copied, so the label suffix does not change the
                // panel's button. Example: label Goal in a section with 3 children gives Goal(4).
                if (evb != null)
                {
                    eventButton = new EventButton();
                    evb.DeepCopyTo(eventButton);

                    IPresenterItemSection parentSection = VideoPlayerViewModel.CurrentSection;
                    if (parentSection != null)
                    {
                        int tagIndex = parentSection.GetChildCount() + 1;
                        eventButton.Label = String.Format("{0}({1})", eventButton.Label, tagIndex);
                    }
                }
            }
            else
            {
                // Without panel tools: an empty label, 10 s of duration and preroll, and a
                // negative position, so AddEvent uses the player position.
                eventButton = new EventButton
                {
                    Label = String.Empty,
                    Position = TimeSpan.MinValue, // real delay that account for preroll, disable info bar
                    Duration = TimeSpan.FromSeconds(10),
                    Preroll = TimeSpan.FromSeconds(10),
                    Color = default(ColorTag)
                };
            }

            // Creates the segment at the resolved position.
            IPresenterItemSegment segment = AddEvent(eventButton);

            if (m_presenterItemNavigatorViewModel != null)
            {
                // Returns the navigator's selection to the document.
                m_presenterItemNavigatorViewModel.SelectDocument();
            }

            if (segment != null)
            {
                // Shares the new segment with the tagging session, if one is set.
                AddSegmentToTaggingSession(segment);
            }

            // Releases the lock taken above; if that frees it, queued remote deletions run.
            bool lockReleased = m_documentLocker.ReleaseLock();
            if (lockReleased)
            {
                DeletePendingSectors();
            }
            else
            {
                RaiseLockStatusChanged();
            }
        }
        #endregion

        #region PlaybackControlsViewModel_TogglePlayPauseRequested
        ////////////////////////////////////////////

        private void PlaybackControlsViewModel_TogglePlayPauseRequested(object sender, EventArgs e)
        {
            // Same single-sector shortcut as TogglePlayPause.
            if (UseSingleSectorMode && IsPlayOptionsVisible)
            {
                PresentNextSector(PlayModeEnum.PlayLoop, true);
                return;
            }

            // The split screen's controls drive its composition's player.
            (m_videoCompositionViewModel != null ? m_videoCompositionViewModel.VideoPlayerViewModel : VideoPlayerViewModel).TogglePlayPause();
        }
        #endregion

        #region PlaybackControlsViewModel_JumpToLiveRequested
        ////////////////////////////////////////////

        private void PlaybackControlsViewModel_JumpToLiveRequested(object sender, EventArgs e)
        {
            JumpToLive();
        }
        #endregion

        #region TaggingSession_TaggingEventAdded
        ////////////////////////////////////////////

        private void TaggingSession_TaggingEventAdded(ITaggingSessionClient sender, string serverEventId, EventDescription eventDescription)
        {
            // Logs, then posts the work to the dispatcher. By the time it runs, the session or
            // document may be gone, which AddEventFromTaggingSession checks again.
            Logger.LogInfo($"************ TaggingSession_TaggingEventAdded  serverEventId={serverEventId}   cueIn={ToSec(eventDescription.CueIn)} cueOut={ToSec(eventDescription.CueOut)}  name={eventDescription.Label}");
            if (m_taggingSession == null)
            {
                return;
            }

            ExtendedDispatcher.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                    IPresenterItemSegment sector = AddEventFromTaggingSession(serverEventId, eventDescription);
                }));
        }

        private string ToSec(long t)
        {
            // Divides by 10,000,000 ticks per second and formats with two decimals: 25,000,000
            // becomes 2.50.
            double secs = ((double)t / 10000000.0);
            return $"{secs:0.00}";
        }
        #endregion

        #region TaggingSession_TaggingEventRemoved
        ////////////////////////////////////////////

        private void TaggingSession_TaggingEventRemoved(ITaggingSessionClient sender, string serverEventId)
        {
            Logger.LogInfo($"************ TaggingSession_TaggingEventRemoved  serverEventId={serverEventId}");

            if (m_taggingSession == null)
            {
                return;
            }


            // Deletion runs later on the dispatcher, with the same closed-document and mapping
            // checks.
            ExtendedDispatcher.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                    RemoveEventByTaggingSession(serverEventId);
                }));
        }
        #endregion

        #region TaggingSession_TaggingEventUpdated
        ////////////////////////////////////////////

        private void TaggingSession_TaggingEventUpdated(ITaggingSessionClient sender, string serverEventId, EventDescription eventDescription)
        {
            Logger.LogInfo($"************ TaggingSession_TaggingEventUpdated  serverEventId={serverEventId}   cueIn={ToSec(eventDescription.CueIn)} cueOut={ToSec(eventDescription.CueOut)}  name={eventDescription.Label}");
            if (m_taggingSession == null)
            {
                return;
            }

            // The update is applied later on the dispatcher.
            ExtendedDispatcher.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                    UpdateEventByTaggingSession(serverEventId, eventDescription);
                }));
        }
        #endregion

        #region TaggingSession
        ////////////////////////////////////////////

        private EventDescription CreateEventDescriptionFromSegment(IPresenterItemSegment segment)
        {
            // Builds the shared form of a segment: the color as its enum name, and keywords as
            // lists of strings. A null keyword list gives null; an empty one adds nothing.
            EventDescription eventDescription = new EventDescription();
            eventDescription.Label = segment.Name;
            eventDescription.Description = segment.Description;
            eventDescription.CueIn = segment.CueIn;
            eventDescription.CueOut = segment.CueOut;
            eventDescription.Color = segment.Color.ToString();

            if (!segment.IsKeywordListNull)
            {
                foreach (var keyword in segment.KeywordList)
                {
                    if (eventDescription.Keywords == null)
                    {
                        eventDescription.Keywords = new List<List<string>>();
                    }
                    var items = new List<string>();
                    foreach (string item in keyword)
                    {
                        items.Add(item);
                    }
                    eventDescription.Keywords.Add(items);
                }
            }
            else
            {
                eventDescription.Keywords = null;
            }
            return eventDescription;
        }

        private void CopyEventDescriptionToSegment(EventDescription eventDescription,
                                                    IPresenterItemSegment segment,
                                                    bool copyProperties,
                                                    bool copyCueInAndCueOut,
                                                    bool copyDuration,
                                                    bool copyKeywords)
        {
            // Unparseable color names fall back to Default, and parsing is case-sensitive. Each
            // property is assigned only when it differs.
            if (copyProperties)
            {
                ColorTag color;
                if (!Enum.TryParse<ColorTag>(eventDescription.Color, false, out color))
                {
                    color = ColorTag.Default;
                }

                if (eventDescription.Label != segment.Name)
                {
                    segment.Name = eventDescription.Label;
                }
                if (eventDescription.Description != segment.Description)
                {
                    segment.Description = eventDescription.Description;
                }
                if (color != segment.Color)
                {
                    segment.Color = color;
                }
            }

            if (copyCueInAndCueOut)
            {
                // Moves both ends to the remote values.
                segment.CueIn = eventDescription.CueIn;
                segment.CueOut = eventDescription.CueOut;
            }

            if (copyDuration)
            {
                // Keeps the segment's cue-in and applies the remote length. Example: segment at 10
                // s with remote 40–46 s gives a cue-out of 16 s.
                long duration = eventDescription.CueOut - eventDescription.CueIn;
                segment.CueOut = segment.CueIn + duration;
            }

            if (copyKeywords)
            {
                // Keywords are copied through the tagging view model's shared helper.
                Renmevik.ViewModel.Tagger.TaggingViewModel.CopyKeywordListToSegment(segment, eventDescription.Keywords);
            }
        }

        private void AddSegmentToTaggingSession(IPresenterItemSegment segment)
        {
            if (m_taggingSession == null)
            {
                return;
            }

            // Posted to the dispatcher; the async work starts there.
            ExtendedDispatcher.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                    AddSegmentToTaggingSessionAsync(segment);
                }));
        }

        private async void AddSegmentToTaggingSessionAsync(IPresenterItemSegment segment)
        {
            // The field is read once, so a change during the await does not affect this run.
            var taggingSession = m_taggingSession;
            if (taggingSession == null)
            {
                return; // in *this* case, it's ok, the segment is "removed" because the session ended up and doesn't exist anymore
            }

            // The id of the segment is different from all the ids of the ones that could appear in the webservices backend: take this into account!
            if (!taggingSession.IsSynchronized)
            {
                // Unsynchronized sessions are skipped, and the segment stays unmapped.
                return;
            }

            // A segment already mapped to a server event throws NotImplementedException.
            if (taggingSession.HasLocalEventInMap(segment.Id))
            {
                throw new NotImplementedException();
            }
            try
            {
                Logger.LogInfo($"**********************************************");
                Logger.LogInfo($"****A AddSegmentToTaggingSessionAsync BEFORE  id={segment.Id} refId={segment.ReferenceId}  cueIn={ToSec(segment.CueIn)} cueOut={ToSec(segment.CueOut)}  name={segment.Name}");

                EventDescription eventDescription = CreateEventDescriptionFromSegment(segment);
                // The server assigns the event id; the mapping is stored only after it returns.
                string serverEventId = await taggingSession.AddTaggingEventAsync(eventDescription);

                // This code supposes that the AddTaggingEventAsync was awaited (otherwise it would add the association id->null, from AddEventAsyncAfter (creation of the message)
                taggingSession.AddSharedToLocalEventMap(serverEventId, segment.Id);

                Logger.LogInfo($"****B AddSegmentToTaggingSessionAsync AFTER  id={segment.Id} refId={segment.ReferenceId}  cueIn={ToSec(segment.CueIn)} cueOut={ToSec(segment.CueOut)}  name={segment.Name} serverEventId={serverEventId}");
                Logger.LogInfo($"**********************************************");
            }
            catch (Exception e)
            {
                // Failures are only logged. The segment stays unmapped, so later updates and
                // removals find no server id and skip it.
                Logger.LogInfo($"****B AddSegmentToTaggingSessionAsync AFTER  id={segment.Id} refId={segment.ReferenceId}  cueIn={ToSec(segment.CueIn)} cueOut={ToSec(segment.CueOut)}  name={segment.Name}  ex={e}");
                Logger.LogInfo($"**********************************************");
            }
        }
        #endregion

        #region TaggingSession
        ////////////////////////////////////////////

        private IPresenterItemSegment AddEventFromTaggingSession(string serverEventId, EventDescription eventDescription)
        {
            // Runs on the dispatcher after TaggingSession_TaggingEventAdded, so the session and
            // document are checked again.
            if (m_taggingSession == null)
            {
                return null;
            }

            IPresenterItemDocument document = this.PresenterItemDocument;
            bool documentIsClosed = m_isClosingDocument || (document == null);
            if (documentIsClosed)
            {
                Logger.LogInfo($"************* AddEventFromTaggingSession IGNORED because document closed.");
                return null;
            }

            // An already mapped event, such as one this instance added itself, creates nothing.
            if (m_taggingSession.HasSharedEventInMap(serverEventId))
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                long localId = m_taggingSession.LocalIdForSharedEventId(serverEventId);

                Logger.LogInfo($"************ AddEventFromTaggingSession NOTHING TO DO  serverEventId={serverEventId}   cueIn={ToSec(eventDescription.CueIn)} cueOut={ToSec(eventDescription.CueOut)}  name={eventDescription.Label}  localId={localId}");
                return null;
            }

            // Events with a negative cue-in are ignored.
            if (eventDescription.CueIn < 0)
            {
                Logger.LogInfo($"************ AddEventFromTaggingSession IGNORED serverEventId={serverEventId}   cueIn={eventDescription.CueIn} cueOut={eventDescription.CueOut}  name={eventDescription.Label}");
                return null;
            }

            Logger.LogInfo($"************ AddEventFromTaggingSession BEFORE TaggingVM.CreateSegment  serverEventId={serverEventId}   cueIn={ToSec(eventDescription.CueIn)} cueOut={ToSec(eventDescription.CueOut)}  name={eventDescription.Label}");

            ColorTag color;
            if (!Enum.TryParse<ColorTag>(eventDescription.Color, false, out color))
            {
                color = ColorTag.Default;
            }

            // A zero or negative length becomes 0.1 s after cue-in. Example: in = out = 30 s
            // becomes 30–30.1 s.
            if (eventDescription.CueOut <= eventDescription.CueIn)
            {
                long duration = TimeConversion.SecondsToReferenceTime(0.1);
                eventDescription.CueOut = eventDescription.CueIn + duration;
                Logger.LogInfo($"************ AddEventFromTaggingSession fixed cueOut of a variable event serverEventId={serverEventId}   cueIn={ToSec(eventDescription.CueIn)} cueOut={ToSec(eventDescription.CueOut)}  name={eventDescription.Label}");
            }

            // Set only around CreateSegment and cleared right after.
            VideoPlayerViewModel.KeepSpecialSectorWhenAddingSector = true;

            bool createDefaultSegment = !IsTemporaryDocument; // Only create default segment keywords if not in a temporary document. Fixes issue with adding new document from left pane 'new', when in tagger.
            bool forceNonEmptyThumbnailCreation = !IsTemporaryDocument; // For the temporary document, no need to create images since they will be visible only in tppvideoarchive with don't use the images

            // Remote events get zero preroll and their exact cue-in and length.
            IPresenterItemSegment newSegment = TaggingViewModel.CreateSegment(
                eventDescription.Label,
                eventDescription.CueIn,
                0,
                eventDescription.CueOut - eventDescription.CueIn,
                color,
                eventDescription.Keywords,
                createDefaultSegment,
                forceNonEmptyThumbnailCreation,
                true);

            VideoPlayerViewModel.KeepSpecialSectorWhenAddingSector = false;

            // Remember which local segment was created for this server id
            m_taggingSession.AddSharedToLocalEventMap(serverEventId, newSegment.Id);

            Logger.LogInfo($"************ AddEventFromTaggingSession After TaggingVM.CreateSegment serverEventId={serverEventId}   cueIn={ToSec(eventDescription.CueIn)} cueOut={ToSec(eventDescription.CueOut)}  name={eventDescription.Label}");
            Logger.LogInfo($"************ AddEventFromTaggingSession After TaggingVM.CreateSegment newSeg id={newSegment.Id} refId={newSegment.ReferenceId}  cueIn={ToSec(newSegment.CueIn)} cueOut={ToSec(newSegment.CueOut)}  name={newSegment.Name}");

            return newSegment;
        }

        #endregion

        #region RemoveSegment
        ////////////////////////////////////////////

        private void RemoveSegmentFromTaggingSession(IPresenterItemSegment segment)
        {
            // Nothing is sent when no session is set.
            if (m_taggingSession == null)
            {
                return;
            }

            ExtendedDispatcher.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                    RemoveSegmentFromTaggingSessionAsync(segment);
                }));
        }

        private async void RemoveSegmentFromTaggingSessionAsync(IPresenterItemSegment segment)
        {
            // The field is read once, so a change during the await does not affect this run.
            var taggingSession = m_taggingSession;
            if (taggingSession == null)
            {
                return; 
            }

            // This code supposes that the AddTaggingEventAsync was awaited (otherwise it would add the association id->null, from AddEventAsyncAfter (creation of the message))
            string serverEventId = taggingSession.SharedIdForLocalEventId(segment.Id);
            // Segments that were never mapped, because they were never shared or their add failed,
            // are skipped.
            if (serverEventId == null)
            {
                Logger.LogInfo($"****(-) RemoveSegmentFromTaggingSessionAsync serverEventId == null!  id={segment.Id} refId={segment.ReferenceId}  cueIn={ToSec(segment.CueIn)} cueOut={ToSec(segment.CueOut)}  name={segment.Name}");
                return;
            }

            try
            {
                Logger.LogInfo($"**********************************************");
                Logger.LogInfo($"****A RemoveSegmentFromTaggingSessionAsync BEFORE  id={segment.Id} refId={segment.ReferenceId}  cueIn={ToSec(segment.CueIn)} cueOut={ToSec(segment.CueOut)}  name={segment.Name}  serverEventId={serverEventId}");

                // The mapping is removed before the server call and is not restored if the call
                // fails.
                taggingSession.RemoveSharedToLocalEventMap(serverEventId);
                await taggingSession.RemoveTaggingEventAsync(serverEventId);

                Logger.LogInfo($"****B RemoveSegmentFromTaggingSessionAsync AFTER  id={segment.Id} refId={segment.ReferenceId}  cueIn={ToSec(segment.CueIn)} cueOut={ToSec(segment.CueOut)}  name={segment.Name}  serverEventId={serverEventId}");
                Logger.LogInfo($"**********************************************");
            }
            catch (Exception e)
            {
                Logger.LogInfo($"****B RemoveSegmentFromTaggingSessionAsync EXCEPTION  id={segment.Id} refId={segment.ReferenceId}  cueIn={ToSec(segment.CueIn)} cueOut={ToSec(segment.CueOut)}  name={segment.Name}  serverEventId={serverEventId}  ex={e}");
                Logger.LogInfo($"**********************************************");
            }
        }

        private void RemoveEventByTaggingSession(string serverEventId)
        {
            // Runs on the dispatcher after TaggingSession_TaggingEventRemoved.
            if (m_taggingSession == null)
            {
                return;
            }

            IPresenterItemDocument document = this.PresenterItemDocument;
            bool documentIsClosed = m_isClosingDocument || (document == null);
            if (documentIsClosed)
            {
                Logger.LogInfo($"************* RemoveEventByTaggingSession IGNORED because document closed.");
                return;
            }

            // Unknown server ids are ignored.
            if (!m_taggingSession.HasSharedEventInMap(serverEventId))
            {
                Logger.LogInfo($"************ RemoveEventByTaggingSession NOTHING TO DO  serverEventId={serverEventId}");
                return;
            }

            long localId = m_taggingSession.LocalIdForSharedEventId(serverEventId);

            Logger.LogInfo($"************ RemoveEventByTaggingSession DeleteSectorPrivate serverEventId={serverEventId}   localId={localId}");

            // Get the segment for that local id
            IPresenterItemMatch match = PresenterItemDocument as IPresenterItemMatch;
            // Segments are looked up only in matches.
            if (match == null)
            {
                return;
            }

            IPresenterItemSegment segment = PIHelper.FindSegment(localId, match);
            if (segment == null)
            {
                Logger.LogInfo($"************ RemoveEventByTaggingSession segment == null!! serverEventId={serverEventId}   localId={localId}");
                return;
            }

            Logger.LogInfo($"************ A RemoveEventByTaggingSession BEFORE DeleteSectorPrivate serverEventId={serverEventId}   localId={localId}  cueIn={ToSec(segment.CueIn)} cueOut={ToSec(segment.CueOut)}  name={segment.Name}");
            // We remove the association before calling DeleteSectorPrivate: this way, when the DeleteSectorAction calls the SegmentRemoved event, we don't call TaggingSession.RemoveTaggingEventAsync
            m_taggingSession.RemoveSharedToLocalEventMap(serverEventId);
            // Deletes without alerts. If the second locker is busy, the segment is queued, and
            // DeletePendingSectors removes it after the first locker is released.
            bool ok = DeleteSectorPrivate(segment, false);
            Logger.LogInfo($"************ B RemoveEventByTaggingSession AFTER DeleteSectorPrivate serverEventId={serverEventId}   localId={localId}  cueIn={ToSec(segment.CueIn)} cueOut={ToSec(segment.CueOut)}  name={segment.Name} ok={ok}");

            if (!ok)
            {
                m_pendingSectorsToDelete.Add(segment);
                Logger.LogInfo($"************ C RemoveEventByTaggingSession ADDING to m_pendingSectorsToDelete. serverEventId={serverEventId}   localId={localId}  cueIn={ToSec(segment.CueIn)} cueOut={ToSec(segment.CueOut)}  name={segment.Name}  pendingCount={m_pendingSectorsToDelete.Count}");
            }
        }
        #endregion

        #region UpdateSegment
        ////////////////////////////////////////////

        private void UpdateSegmentToTaggingSession(IPresenterItemSegment segment)
        {
            // Posted to the dispatcher like the add and remove calls.
            if (m_taggingSession == null)
            {
                return;
            }

            ExtendedDispatcher.Dispatcher.BeginInvoke(
                (Action)(() =>
                {
                    UpdateSegmentToTaggingSessionAsync(segment);
                }));
        }

        private async void UpdateSegmentToTaggingSessionAsync(IPresenterItemSegment segment)
        {
            var taggingSession = m_taggingSession;
            if (taggingSession == null)
            {
                return;
            }

            try
            {
                Logger.LogInfo($"**********************************************");
                Logger.LogInfo($"****A UpdateSegmentToTaggingSession BEFORE  id={segment.Id} refId={segment.ReferenceId}  cueIn={ToSec(segment.CueIn)} cueOut={ToSec(segment.CueOut)}  name={segment.Name}");

                // Built before the id lookup, so the current values are captured.
                EventDescription eventDescription = CreateEventDescriptionFromSegment(segment);

                // This returns the *server* id if the event is synchronized ("shared") between this TaggingSession and others,
                // or it returns null if the event is not shared (because then the segment passed is not the one of the TaggingSession)
                string serverEventId = taggingSession.SharedIdForLocalEventId(segment.Id);

                // Unshared segments are not sent.
                if (serverEventId == null)
                {
                    Logger.LogInfo($"************ UpdateEventByTaggingSession NOTHING TO DO  serverEventId=null");
                    return;
                }


                await taggingSession.UpdateTaggingEventAsync(serverEventId, eventDescription);

                Logger.LogInfo($"****B UpdateSegmentToTaggingSession AFTER  id={segment.Id} refId={segment.ReferenceId}  cueIn={ToSec(segment.CueIn)} cueOut={ToSec(segment.CueOut)}  name={segment.Name} serverEventId={serverEventId}");
                Logger.LogInfo($"**********************************************");
            }
            catch (Exception e)
            {
                Logger.LogInfo($"****B UpdateSegmentToTaggingSession AFTER  id={segment.Id} refId={segment.ReferenceId}  cueIn={ToSec(segment.CueIn)} cueOut={ToSec(segment.CueOut)}  name={segment.Name}  ex={e}");
                Logger.LogInfo($"**********************************************");
            }
        }

        private void UpdateEventByTaggingSession(string serverEventId, EventDescription eventDescription)
        {
            // Runs on the dispatcher after TaggingSession_TaggingEventUpdated.
            if (m_taggingSession == null)
            {
                return;
            }

            IPresenterItemDocument document = this.PresenterItemDocument;

            bool documentIsClosed = m_isClosingDocument || (document == null);
            if (documentIsClosed)
            {
                Logger.LogInfo($"************* UpdateEventByTaggingSession IGNORED because document closed.");
                return;
            }

            // Unknown server ids are ignored.
            if (!m_taggingSession.HasSharedEventInMap(serverEventId))
            {
                Logger.LogInfo($"************ UpdateEventByTaggingSession NOTHING TO DO  serverEventId={serverEventId}");
                return;
            }

            long localId = m_taggingSession.LocalIdForSharedEventId(serverEventId);

            Logger.LogInfo($"************ UpdateEventByTaggingSession serverEventId={serverEventId}   localId={localId}");

            // Get the segment for that local id
            IPresenterItemMatch match = PresenterItemDocument as IPresenterItemMatch;
            if (match == null)
            {
                return;
            }

            // A mapped id whose segment no longer exists in the match only logs.
            IPresenterItemSegment segment = PIHelper.FindSegment(localId, match);
            if (segment == null)
            {
                Logger.LogInfo($"************ UpdateEventByTaggingSession segment == null!! serverEventId={serverEventId}   localId={localId}");
                return;
            }

            Logger.LogInfo($"************ A1 UpdateEventByTaggingSession REMOTE BEFORE CopyEventDescriptionToSegment serverEventId={serverEventId} cueIn={ToSec(eventDescription.CueIn)} cueOut={ToSec(eventDescription.CueOut)}  name={eventDescription.Label}  description={eventDescription.Description}");
            Logger.LogInfo($"************ A2 UpdateEventByTaggingSession LOCAL  BEFORE CopyEventDescriptionToSegment serverEventId={serverEventId}   localId={localId}  cueIn={ToSec(segment.CueIn)} cueOut={ToSec(segment.CueOut)}  name={segment.Name}  description={segment.Description}");

            // Correct the positions: a remote move of the tag may not be accurate enough,
            // so small cue in differences are ignored to avoid drifting
            long oldDuration = segment.CueOut - segment.CueIn;
            // A length change alone moves only the cue-out.
            long newDuration = eventDescription.CueOut - eventDescription.CueIn;
            bool cueOutChanged = false;
            if (newDuration != oldDuration)
            {
                cueOutChanged = true;
            }

            bool cueInChanged = false;
            long cueInDelta = eventDescription.CueIn - segment.CueIn;

            // The tolerance is 0.25 s. Example: local 10.00 s and remote 10.10 s keeps the cue-in,
            // and only a length change moves the cue-out. Remote 10.40 s aligns the cue-in upward
            // to a frame, sets cue-out to the aligned value plus the new length, and clears
            // cueOutChanged.
            long cueInToleranceForCueInPositionToUpdate = TimeConversion.SecondsToReferenceTime(0.25);

            if (System.Math.Abs(cueInDelta) >= cueInToleranceForCueInPositionToUpdate)
            {
                cueInChanged = true;
                cueOutChanged = false;
                long cueInFrameAligned = this.VideoPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayerTransportBasic.RoundVideoPosition(eventDescription.CueIn, VideoPositionRoundingMode.Upper);
                eventDescription.CueIn = cueInFrameAligned;
                eventDescription.CueOut = cueInFrameAligned + newDuration;
            }
            

            // Properties and keywords are always copied; the positions are copied only when
            // flagged above.
            CopyEventDescriptionToSegment(eventDescription, segment, true, cueInChanged, cueOutChanged, true);

            // Moves the tag to its position in the parent's timeline
            IPresenterItemSection section = segment.ParentSection;
            if (section != null)
            {
                // Keeps the section's sector order consistent with the new cue-in.
                section.RepositionSector(segment);
            }

            // Update play range if the special sector is going to be modified
            IPresenterItemSector specialSector = this.VideoPlayerViewModel.SpecialSector;
            // Refreshes the play range when the selected sector moved.
            if (segment == specialSector && (cueInChanged || cueOutChanged))
            {
                this.VideoPlayerViewModel.SetPlayRange(specialSector.ParentSection, specialSector.CueIn, specialSector.CueOut);
            }
            
            // Update the view model
            if (m_presenterItemNavigatorViewModel != null)
            {
                // Refreshes the navigator entry for the updated segment.
                m_presenterItemNavigatorViewModel.AddOrUpdatePresenterItem(segment, false);
            }

            Logger.LogInfo($"************ A2 UpdateEventByTaggingSession LOCAL  AFTER  CopyEventDescriptionToSegment serverEventId={serverEventId}   localId={localId}  cueIn={ToSec(segment.CueIn)} cueOut={ToSec(segment.CueOut)}  name={segment.Name}  description={segment.Description}");
        }
        #endregion
        #endregion

        #region Initialization methods
        ////////////////////////////////////////////

        private void InitNavigatorAndInfoEditor(IPresenterItemDocument presenterItemDocument, DCPReference initContentReference, IPresenterItemSector initSector)
        {
            try
            {
                if (this.PresenterItemNavigatorViewModel != null)
                {
                    this.PresenterItemNavigatorViewModel.PresenterItemDocument = presenterItemDocument;
                }

                // Without an explicit sector, a segment content reference is resolved in the
                // document; a result that is not a sector gives null.
                if (initSector == null && initContentReference != null && initContentReference.IsSegment)
                {
                    IPresenterItem presenterItem = PIHelper.FindPresenterItem(initContentReference, presenterItemDocument);
                    initSector = presenterItem as IPresenterItemSector;
                }
                ConfigNavigatorAndInfoEditor(initSector);
            }
            catch (Exception)
            {
                throw;
            }
        }

        #region UpdateAudioAnnotationPlayerAndRecorderViewModel
        ////////////////////////////////////////////

        private void UpdateAudioAnnotationPlayerAndRecorderViewModel()
        {
            // Points audio annotation at the navigator's selection; a selection that is not
            // annotatable sets null.
            if (this.AudioAnnotationPlayerAndRecorderViewModel != null)
            {
                if (this.PresenterItemNavigatorViewModel != null)
                {
                    IAnnotatableItem newAnnotatableItem = this.PresenterItemNavigatorViewModel.SelectedPresenterItem as IAnnotatableItem;
                    if (newAnnotatableItem != this.AudioAnnotationPlayerAndRecorderViewModel.AnnotatableItem)
                    {
                        this.AudioAnnotationPlayerAndRecorderViewModel.AnnotatableItem = newAnnotatableItem;
                    }
                }
                else
                {
                    this.AudioAnnotationPlayerAndRecorderViewModel.AnnotatableItem = null;
                }
            }
        }
        #endregion

        #region ConfigNavigatorAndInfoEditor
        ////////////////////////////////////////////

        private void ConfigNavigatorAndInfoEditor(IPresenterItem sector)
        {
            // This overload selects by segment id and points audio at the item. Null restores the
            // player's parent context and takes the audio target from the navigator. Nothing
            // happens without a document.
            if (PresenterItemDocument != null)
            {
                if (sector != null)
                {
                    if (this.PresenterItemNavigatorViewModel != null)
                    {
                        this.PresenterItemNavigatorViewModel.SelectSector(sector.ContentReference.SegmentId);
                    }

                    if (this.AudioAnnotationPlayerAndRecorderViewModel != null)
                    {
                        this.AudioAnnotationPlayerAndRecorderViewModel.AnnotatableItem = sector as IAnnotatableItem;
                    }
                }
                else
                {
                    if (this.PresenterItemNavigatorViewModel != null)
                    {
                        this.PresenterItemNavigatorViewModel.RestoreVideoPlayerParentContext();
                    }

                    UpdateAudioAnnotationPlayerAndRecorderViewModel();
                }
            }
        }

        private void ConfigNavigatorAndInfoEditor(IPresenterItemSection section)
        {
            // This overload selects by scene id, and unlike the item overload it updates the audio
            // target even without a document.
            if (PresenterItemDocument != null)
            {
                if (section != null)
                {
                    if (this.PresenterItemNavigatorViewModel != null)
                    {
                        this.PresenterItemNavigatorViewModel.SelectSection(section.ContentReference.SceneId);
                    }
                }
                else
                {
                    if (this.PresenterItemNavigatorViewModel != null)
                    {
                        this.PresenterItemNavigatorViewModel.RestoreVideoPlayerParentContext();
                    }
                }
            }
            UpdateAudioAnnotationPlayerAndRecorderViewModel();
        }
        #endregion

        #region RegisterGlobalCacheChanged
        ////////////////////////////////////////////

        void RegisterGlobalCacheChanged(IPresenterContext presenterContext)
        {
            // Holds at most one subscription: the handler is detached from the previous context
            // before it is attached to the new one, and null only detaches.
            if (m_registeredPresenterContext != null)
            {
                m_registeredPresenterContext.GlobalCacheManager.MatchLoaded -= GlobalCacheManager_MatchLoaded;
            }

            m_registeredPresenterContext = presenterContext;
            if (m_registeredPresenterContext != null)
            {
                m_registeredPresenterContext.GlobalCacheManager.MatchLoaded += GlobalCacheManager_MatchLoaded;
            }
        }
        #endregion

        #region RegisterVideoPlayerViewModel
        ////////////////////////////////////////////

        void RegisterVideoPlayerViewModel()
        {
            // Called from Activate(true); each subscription is undone by
            // UnRegisterVideoPlayerViewModel.
            if (VideoPlayerViewModel != null)
            {
                VideoPlayerViewModel.PropertyChanged += VideoPlayerViewModel_PropertyChanged;
                VideoPlayerViewModel.LastSectionCueOutReached += VideoPlayerViewModel_LastSectionCueOutReached;
                VideoPlayerViewModel.CurrentSectorCueOutReached += VideoPlayerViewModel_CurrentSectorCueOutReached;
                VideoPlayerViewModel.ErrorOccurred += VideoPlayerViewModel_ErrorOccurred;
                VideoPlayerViewModel.PlayToSectorReached += VideoPlayerViewModel_PlayToSectorReached;
            }
        }
        #endregion

        #region UnRegisterVideoPlayerViewModel
        ////////////////////////////////////////////

        void UnRegisterVideoPlayerViewModel()
        {
            if (VideoPlayerViewModel != null)
            {
                VideoPlayerViewModel.PropertyChanged -= VideoPlayerViewModel_PropertyChanged;
                VideoPlayerViewModel.LastSectionCueOutReached -= VideoPlayerViewModel_LastSectionCueOutReached;
                VideoPlayerViewModel.CurrentSectorCueOutReached -= VideoPlayerViewModel_CurrentSectorCueOutReached;
                VideoPlayerViewModel.ErrorOccurred -= VideoPlayerViewModel_ErrorOccurred;
                VideoPlayerViewModel.PlayToSectorReached -= VideoPlayerViewModel_PlayToSectorReached;
            }
        }
        #endregion

        #region InitCommandBindings
        ////////////////////////////////////////////

        private void InitCommandBindings()
        {
            // Each command is bound both locally and globally, with the same execute and
            // can-execute handlers.
            AddLocalCommandBinding(TogglePresentationModeCommand,
                new EventHandler<ExecutedRoutedEventArgs>(TogglePresentationMode_Execute),
                new EventHandler<CanExecuteRoutedEventArgs>(TogglePresentationMode_CanExecute));

            AddLocalCommandBinding(ToggleEditorPaneCommand,
                new EventHandler<ExecutedRoutedEventArgs>(ToggleEditorPane_Execute),
                new EventHandler<CanExecuteRoutedEventArgs>(ToggleEditorPane_CanExecute));

            AddLocalCommandBinding(HideEditorPaneCommand,
                new EventHandler<ExecutedRoutedEventArgs>(HideEditorPane_Execute),
                new EventHandler<CanExecuteRoutedEventArgs>(HideEditorPane_CanExecute));

            AddLocalCommandBinding(EnterEditKeyPositionCommand,
                new EventHandler<ExecutedRoutedEventArgs>(EnterEditKeyPosition_Execute),
                new EventHandler<CanExecuteRoutedEventArgs>(EnterEditKeyPosition_CanExecute));

            AddLocalCommandBinding(OpenPresenterItemInfoEditorCommand,
                new EventHandler<ExecutedRoutedEventArgs>(OpenPresenterItemInfoEditor_Execute),
                new EventHandler<CanExecuteRoutedEventArgs>(OpenPresenterItemInfoEditor_CanExecute));

            AddLocalCommandBinding(ClosePresenterItemInfoEditorCommand,
                new EventHandler<ExecutedRoutedEventArgs>(ClosePresenterItemInfoEditor_Execute),
                new EventHandler<CanExecuteRoutedEventArgs>(ClosePresenterItemInfoEditor_CanExecute));

            AddLocalCommandBinding(ImportPresenterItemCommand,
                new EventHandler<ExecutedRoutedEventArgs>(ImportPresenterItem_Execute),
                new EventHandler<CanExecuteRoutedEventArgs>(ImportPresenterItem_CanExecute));

            AddGlobalCommandBinding(TogglePresentationModeCommand,
                new EventHandler<ExecutedRoutedEventArgs>(TogglePresentationMode_Execute),
                new EventHandler<CanExecuteRoutedEventArgs>(TogglePresentationMode_CanExecute));

            AddGlobalCommandBinding(ToggleEditorPaneCommand,
                new EventHandler<ExecutedRoutedEventArgs>(ToggleEditorPane_Execute),
                new EventHandler<CanExecuteRoutedEventArgs>(ToggleEditorPane_CanExecute));

            AddGlobalCommandBinding(HideEditorPaneCommand,
                new EventHandler<ExecutedRoutedEventArgs>(HideEditorPane_Execute),
                new EventHandler<CanExecuteRoutedEventArgs>(HideEditorPane_CanExecute));

            AddGlobalCommandBinding(EnterEditKeyPositionCommand,
                new EventHandler<ExecutedRoutedEventArgs>(EnterEditKeyPosition_Execute),
                new EventHandler<CanExecuteRoutedEventArgs>(EnterEditKeyPosition_CanExecute));

            AddGlobalCommandBinding(OpenPresenterItemInfoEditorCommand,
                new EventHandler<ExecutedRoutedEventArgs>(OpenPresenterItemInfoEditor_Execute),
                new EventHandler<CanExecuteRoutedEventArgs>(OpenPresenterItemInfoEditor_CanExecute));

            AddGlobalCommandBinding(ClosePresenterItemInfoEditorCommand,
                new EventHandler<ExecutedRoutedEventArgs>(ClosePresenterItemInfoEditor_Execute),
                new EventHandler<CanExecuteRoutedEventArgs>(ClosePresenterItemInfoEditor_CanExecute));

            AddGlobalCommandBinding(ImportPresenterItemCommand,
                new EventHandler<ExecutedRoutedEventArgs>(ImportPresenterItem_Execute),
                new EventHandler<CanExecuteRoutedEventArgs>(ImportPresenterItem_CanExecute));
        }
        #endregion
        #endregion

#pragma warning disable 0649
        /// <summary>
        /// Set when DisposeDerived deferred cleanup, and cleared by the image-creation-finished
        /// handler once cleanup is done.
        /// </summary>
        private bool m_isDisposePending;
        private TaggerMode m_taggerMode;
        /// <summary>
        /// Content reference replayed by Activate; it can come from the configuration or from the
        /// last OpenDocument call.
        /// </summary>
        private DCPReference m_initContentReference;
        private bool m_presentationMode;
        private bool m_editorPaneVisible;
        private bool m_isPlayOptionsVisible;
        private bool m_isPresenterItemInfoEditorVisible;
        private bool m_isTextPropertyEditorVisible;
        private bool m_isFullView;
        private bool m_isGrowingDocument;
        /// <summary>
        /// Created in the constructor and set to null by DisposeDerived.
        /// </summary>
        private IPresenterItemNavigatorViewModel m_presenterItemNavigatorViewModel;
        private IPresentationViewModel m_presentationViewModel;
        private ITaggerLayoutViewModel m_taggerLayoutViewModel;
        private IPlaybackControlsViewModel m_playbackControlsViewModel;
        private IPresenterItemInfoViewModel m_presenterItemInfoViewModel;
        private IAudioAnnotationPlayerAndRecorderViewModel m_audioAnnotationPlayerAndRecorderViewModel; // service that allow to add audio annotation
        private IPresenterItemEditorPageControlViewModel m_presenterItemInfoEditorPagesViewModel;
        /// <summary>
        /// When set, it receives play/pause from the playback controls instead of the main player.
        /// </summary>
        private IVideoCompositionViewModel m_videoCompositionViewModel;
        private IPresenterItemDocument m_lastDocument;
        private IEditingToolFactory m_editingToolFactory;
        private ITaggingSessionClient m_taggingSession;
        /// <summary>
        /// Reset on each special sector change and set by CheckIfVideoPositionChanged.
        /// </summary>
        private bool m_positionChangedAfterSelection;
        private NonZeroDurationSectorNavigationFilter m_nonZeroDurationSectorNavigationFilter;
        /// <summary>
        /// Tracks the selected zero-duration sector's drawing since it became the owner;
        /// CommitSectorDrawing reads it.
        /// </summary>
        private DrawingDocumentModificationManager m_sectorViewDrawingDocumentModificationManager;
        private List<MultiViewDrawingDocumentModificationManager> m_sectionViewDrawingDocumentModificationManagers; // A eventual optimization would be to combine the m_sectionViewDrawingDocumentModificationManager and m_sectorViewDrawingDocumentModificationManager
        /// <summary>
        /// First locker: sector editing, event adding and image creation.
        /// </summary>
        private RefCountedPIMatchLocker m_documentLocker;
        /// <summary>
        /// Second locker: sector deletion.
        /// </summary>
        private RefCountedPIMatchLocker m_documentLocker2;
        /// <summary>
        /// True only for the duration of CloseDocument.
        /// </summary>
        private bool m_isClosingDocument;
        /// <summary>
        /// Image counters, reset by OpenDocument and advanced by the image creation handlers.
        /// </summary>
        private SectorCreationProgress m_sectorCreationProgress = new SectorCreationProgress();
        private IMediaBufferSource m_bufferSource;
        private List<IPresenterItemSector> m_pendingSectorsToDelete = new List<IPresenterItemSector>(); // Sectors whose remote deletion event could not be handled yet
        private bool m_oldSelectedFlag; // Presenter item 's original m_isSelected value before opening the document. Will be restored when document is closed. Hack used to de-select infobox video, when video is closed.

        /// <summary>
        /// These three fields hold a playlist open that is waiting for the channel status, and
        /// Channel_PropertyChanged clears them.
        /// </summary>
        private IPresenterItemChannel m_channelForChannelStatusRetrieved;
        private IPresenterItemDocument m_playlistForChannelStatusRetrieved;
        private IPresenterItemSector m_playlistSectorForChannelStatusRetrieved;

        private bool m_isLiveReplay = false;
        private bool m_isSmallDevice = false;
        private bool m_isDeviceLandscape = false;
        private bool m_isInSectorEditMode = false;
        private bool m_isInSplitScreenMode = false;

        private bool m_documentNavigatorWasExpanded; // To restore the navigator's IsExpanded property value when we leave edit mode
        private EditTarget m_drawingTarget; // The current object being edited (either nothing, a sector or a section)
        /// <summary>
        /// PauseOnKeyPosition as it was before the current tagger tool started; it is restored on
        /// the next tool change.
        /// </summary>
        private bool m_pauseOnKeyPositionBeforeStartingEditingTool;
        /// <summary>
        /// The tagger tool last seen by DoEditingToolChanged.
        /// </summary>
        private ITaggerEditingToolViewModel m_currentTaggerEditingToolViewModel;
        /// <summary>
        /// Once set by PretendToBeReady, it is not cleared in this class.
        /// </summary>
        private bool m_pretendToBeReady;
        /// <summary>
        /// Read by Playlist_Grown to decide whether to present the next sector frame-first.
        /// </summary>
        private bool m_presentNextSectorWhenDocumentGrown;
        /// <summary>
        /// True when growth came from navigator scrolling, which suppresses playback after growth.
        /// </summary>
        private bool m_isGrowingByScrolling;

        /// <summary>
        /// The player's previous IsPlaying value, used to detect transitions.
        /// </summary>
        private bool m_isPlaying;
        /// <summary>
        /// Read by the IsPlaying timer callbacks to also toggle the large timeline.
        /// </summary>
        private bool m_hideNavBarAndLargeTimelineOnPlay;

        /// <summary>
        /// The flag is set by PlaybackControlsViewModel_OpenSectorEditorRequested and consumed by
        /// HandleSpecialSectorChanged2.
        /// </summary>
        private bool m_openSectorEditorOnSectorChange; // This is used by sector/document creation: when it is set to true, on the next SpecialSector change, the sector editor will be opened
#pragma warning restore 0649

        /// <summary>
        /// The context whose MatchLoaded event is currently subscribed.
        /// </summary>
        IPresenterContext m_registeredPresenterContext;

        /// <summary>
        /// One timer serves all toolbar hide and show delays; DisposeDerived cancels it.
        /// </summary>
        LastActionDispatcherTimer m_enterFullViewTimer = new LastActionDispatcherTimer();
    }
}
