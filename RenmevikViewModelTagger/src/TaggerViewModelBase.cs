/*
 * Ties a document player, a drawing view model over that player and a tagging view model into one
 * tagger. It keeps the current document in step with the player, presents it, its sections and its
 * sectors, and deletes sectors, saving the change to the parent match. The constructor creates the
 * sub view models and subscribes to their events. Derived classes detach those subscriptions
 * through the protected unregister and dispose methods, and hook into the empty virtual handlers.
 * Routed commands are bound once in the constructor to handlers that unwrap their parameter and
 * call the public present or delete methods. A static helper adds a media file to a match as a new
 * scene.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Media;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Base of the tagger view model. It creates the player, drawing and tagging view models from
    /// the configuration, opens and closes a document in the player, presents the document, its
    /// sections and sectors, deletes sectors (saved to the match), and keeps the drawing document
    /// owner the player shows. It also holds what the importers and trimmers share with the tagger:
    /// adding a recorded or converted media file to a match as a new scene.
    /// </summary>
    public abstract class TaggerViewModelBase : DisposableViewModelBase, ITaggerViewModelBase
    {
        #region Events

        public event MedialessDocumentOpenedHandler MedialessDocumentOpened;

        public event EmptyDocumentOpenedHandler EmptyDocumentOpened;

        #endregion Events

        #region Construction/destruction

        /// <summary>
        /// Creates the match player, the drawing view model over it (its document locking follows
        /// the drawing document owner) and the tagging view model with the configuration's panel.
        /// </summary>
        protected TaggerViewModelBase(TaggerViewModelConfiguration configuration)
        {
            m_initialPresenterItemDocument = configuration.PresenterItemDocument;
            m_taggerSettings = configuration.TaggerSettings;
            m_fastUpdateHintFactory = configuration.DocumentFastUpdateHintFactory;
            m_stringProvider = configuration.TaggerViewModelStringProvider;
            m_isNewMode = configuration.IsNewMode;

            // The player is created first because the drawing and tagging view models below are
            // both built over it, and the event subscriptions and command bindings that follow
            // assume it exists.
            m_documentPlayerViewModel = new MatchPlayerViewModel(configuration.VideoComponentFactory, configuration.CompositionView, configuration.PlaybackSettings);
            // Without tagger settings, pausing on key positions stays off and the tagging view
            // model keeps its own default for keeping key positions selected.
            if (m_taggerSettings != null)
            {
                m_pauseOnKeyPosition = m_taggerSettings.PauseOnKeyPosition;
            }

            m_drawingViewModel = new DrawingViewModel(null, configuration.DrawingSettings, m_documentPlayerViewModel, configuration.CaptureComponentFactory);
            // The view's touches are turned to the drawing's model space through the player's view box.
            m_drawingViewModel.ParentViewBoxManager = m_documentPlayerViewModel.ViewBoxManager;

            m_taggingViewModel = new TaggingViewModel(m_documentPlayerViewModel, configuration.VideoComponentFactory, m_fastUpdateHintFactory, configuration.TaggingPanel);
            if (m_taggerSettings != null)
            {
                m_taggingViewModel.KeepKeyPositionSelectedOnPlay = m_taggerSettings.KeepKeyPositionSelectedOnPlay;
            }
            // These five subscriptions are removed again by DisposeTaggingViewModel; a derived
            // class that never calls it leaves the tagging view model holding a reference to this
            // object.
            m_taggingViewModel.SegmentImageCreationStarted += TaggingViewModel_SegmentImageCreationStarted;
            m_taggingViewModel.SegmentImageCreationFinished += TaggingViewModel_SegmentImageCreationFinished;
            m_taggingViewModel.SegmentUpdated += TaggingViewModel_SegmentUpdated;
            m_taggingViewModel.SegmentCreated += TaggingViewModel_SegmentCreated;
            m_taggingViewModel.SegmentsCreated += TaggingViewModel_SegmentsCreated;

            // The three player subscriptions are split across UnregisterDocumentPlayerErrorHandler
            // and UnRegisterDocumentPlayerViewModelPropertiesChanged, so a derived class must call
            // both to detach from the player fully.
            m_documentPlayerViewModel.ErrorOccurred += DocumentPlayerViewModel_ErrorOccurred;
            m_documentPlayerViewModel.PropertyChanged += DocumentPlayerViewModel_PropertyChanged;
            m_documentPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayerEvents.PlayToVideoPositionReached += DocumentPlayer_PlayToVideoPositionReached;

            // Bindings are added last, when every sub view model their CanExecute handlers query
            // already exists.
            InitBaseCommandBindings();
        }

        /// <summary>
        /// Stops listening to the tagging view model; a derived class calls it once no image is
        /// being created any more.
        /// </summary>
        protected void DisposeTaggingViewModel()
        {
            if (m_taggingViewModel != null)
            {
                m_taggingViewModel.SegmentImageCreationStarted -= TaggingViewModel_SegmentImageCreationStarted;
                m_taggingViewModel.SegmentImageCreationFinished -= TaggingViewModel_SegmentImageCreationFinished;
                m_taggingViewModel.SegmentUpdated -= TaggingViewModel_SegmentUpdated;
                m_taggingViewModel.SegmentCreated -= TaggingViewModel_SegmentCreated;
                m_taggingViewModel.SegmentsCreated -= TaggingViewModel_SegmentsCreated;
                // After this the TaggingViewModel property returns null, the
                // KeepKeyPositionSelectedOnPlay getter reports false, and its setter only writes
                // the tagger settings.
                m_taggingViewModel = null;
            }
        }

        /// <summary>
        /// Removes only the error handler; the property change and play-to handlers stay attached
        /// until UnRegisterDocumentPlayerViewModelPropertiesChanged is called.
        /// </summary>
        protected void UnregisterDocumentPlayerErrorHandler()
        {
            if (m_documentPlayerViewModel != null)
            {
                m_documentPlayerViewModel.ErrorOccurred -= DocumentPlayerViewModel_ErrorOccurred;
            }
        }

        /// <summary>
        /// Detaches the two handlers that drive pausing on key positions and special sector
        /// changes; after this the player's position changes no longer reach this view model.
        /// </summary>
        protected void UnRegisterDocumentPlayerViewModelPropertiesChanged()
        {
            if (m_documentPlayerViewModel != null)
            {
                m_documentPlayerViewModel.PropertyChanged -= DocumentPlayerViewModel_PropertyChanged;
                m_documentPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayerEvents.PlayToVideoPositionReached -= DocumentPlayer_PlayToVideoPositionReached;
            }
        }

        #endregion Construction/destruction

        #region Sub view models

        public ITaggingViewModel TaggingViewModel
        {
            get { return m_taggingViewModel; }
        }

        public IDrawingViewModel DrawingViewModel
        {
            get { return m_drawingViewModel; }
        }

        public IVideoPlayerViewModel VideoPlayerViewModel
        {
            get { return m_documentPlayerViewModel; }
        }

        /// <summary>
        /// Supplied by the derived class; CurrentPresenterItemHasAudioComment and the audio toggle
        /// command read it and treat a null value as no audio.
        /// </summary>
        public abstract IAudioAnnotationPlayerAndRecorderViewModel AudioAnnotationPlayerAndRecorderViewModel { get; }

        #endregion Sub view models

        #region Activation

        public bool IsActive
        {
            get { return m_isActive; }
        }

        /// <summary>
        /// Activates or deactivates the player with this view model.
        /// </summary>
        public virtual void Activate(bool activate)
        {
            // Repeating the same state returns early, so the player is not activated twice and no
            // redundant IsActive notification is raised.
            if (m_isActive == activate)
            {
                return;
            }
            m_isActive = activate;
            if (m_documentPlayerViewModel != null)
            {
                m_documentPlayerViewModel.Activate(activate);
            }
            RaisePropertyChanged("IsActive");
        }

        #endregion Activation

        #region Document

        public IPresenterItemDocument PresenterItemDocument
        {
            get { return m_currentPresenterItemDocument; }
        }

        /// <summary>
        /// The document's thumbnail, null without a document.
        /// </summary>
        public string PreviewImagePath
        {
            get { return (m_currentPresenterItemDocument != null) ? m_currentPresenterItemDocument.Thumbnail : null; }
        }

        /// <summary>
        /// Taken once from the configuration in the constructor and never changed here.
        /// </summary>
        public bool IsNewMode
        {
            get { return m_isNewMode; }
        }

        /// <summary>
        /// Always true here; a derived class can override it to refuse closing.
        /// </summary>
        public virtual bool CanCloseDocument
        {
            get { return true; }
        }

        /// <summary>
        /// Makes the document the current one; the player gets it from OpenDocumentInternal.
        /// </summary>
        public virtual void OpenDocument(IPresenterItemDocument presenterItemDocument, DCPReference initContentReference, PlayModeEnum playMode)
        {
            // Only the current document changes here, with its notifications; nothing is loaded
            // into the player by this base method.
            SetDocument(presenterItemDocument);
        }

        /// <summary>
        /// Loads the document into the player at the initial reference or sector, else at its first
        /// section; an empty document is told to the listeners.
        /// </summary>
        protected virtual void OpenDocumentInternal(IPresenterItemDocument presenterItemDocument, DCPReference initContentReference, IPresenterItemSector initSector, IPresenterItemChannel channel, PlayModeEnum playMode)
        {
            // SetDocument also checks equality, so this check only skips the call when the
            // document is already current.
            if (m_currentPresenterItemDocument != presenterItemDocument)
            {
                SetDocument(presenterItemDocument);
            }

            // Without a player the method stops here, so an empty document is not reported to
            // EmptyDocumentOpened in that case.
            if (m_documentPlayerViewModel == null)
            {
                return;
            }
            m_documentPlayerViewModel.OpenDocument(presenterItemDocument, initContentReference, playMode);
            // Going to the sector after the player has opened the document lets the sector
            // override the position given by initContentReference.
            if (initSector != null)
            {
                GotoSector(initSector, playMode);
            }

            // A null section list and a list with zero sections are both reported as empty; the
            // event carries the current document, which SetDocument has just made this one.
            if (presenterItemDocument.SectionList == null || presenterItemDocument.SectionList.Count == 0)
            {
                NotifyEmptyDocumentOpened();
            }
        }

        /// <summary>
        /// Takes the document out of the player and forgets it.
        /// </summary>
        public virtual void CloseDocument()
        {
            // The player lets go of the document first; then the drawing owner is forgotten and
            // SetDocument(null) raises the property and CanExecute notifications, so
            // PresentDocumentCommand becomes disabled.
            if (m_documentPlayerViewModel != null)
            {
                m_documentPlayerViewModel.CloseDocument();
            }
            m_visibleDrawingDocumentOwner = null;
            SetDocument(null);
        }

        /// <summary>
        /// The current document, listened to for growing when it is a playlist.
        /// </summary>
        protected void SetDocument(IPresenterItemDocument presenterItemDocument)
        {
            // Passing the current document again does nothing, which also keeps a playlist from
            // being subscribed to twice.
            if (m_currentPresenterItemDocument == presenterItemDocument)
            {
                return;
            }

            // The old playlist is detached before the field changes, so growth of a closed
            // playlist no longer reaches Playlist_Grown or Playlist_GrowFailed.
            IPlaylistBase oldPlaylist = m_currentPresenterItemDocument as IPlaylistBase;
            if (oldPlaylist != null)
            {
                oldPlaylist.Grown -= Playlist_Grown;
                oldPlaylist.GrowFailed -= Playlist_GrowFailed;
            }

            m_currentPresenterItemDocument = presenterItemDocument;

            IPlaylistBase newPlaylist = m_currentPresenterItemDocument as IPlaylistBase;
            if (newPlaylist != null)
            {
                newPlaylist.Grown += Playlist_Grown;
                newPlaylist.GrowFailed += Playlist_GrowFailed;
            }

            RaisePropertyChanged("PresenterItemDocument");
            RaisePropertyChanged("PreviewImagePath");
            // Command availability depends on the current document, for example
            // PresentDocument_CanExecute and the sector checks, so every command is re-queried.
            RaiseAllCanExecuteChanged();
        }

        protected void NotifyMedialessDocumentOpened()
        {
            // The handler is copied to a local first, so a listener removed between the null check
            // and the call cannot turn the call into a null dereference.
            MedialessDocumentOpenedHandler handler = MedialessDocumentOpened;
            if (handler != null)
            {
                // Listeners receive the current document rather than a parameter, so a derived
                // class must have set the document before calling this.
                handler(m_currentPresenterItemDocument);
            }
        }

        protected void NotifyEmptyDocumentOpened()
        {
            // Same local copy pattern as NotifyMedialessDocumentOpened.
            EmptyDocumentOpenedHandler handler = EmptyDocumentOpened;
            if (handler != null)
            {
                handler(m_currentPresenterItemDocument);
            }
        }

        /// <summary>
        /// Whether the sector belongs to a section of the current document.
        /// </summary>
        protected bool SectorIsPartOfCurrentDocument(IPresenterItemSector presenterItemSector)
        {
            if (presenterItemSector == null || m_currentPresenterItemDocument == null)
            {
                return false;
            }
            IPresenterItemSection section = presenterItemSector.ParentSection;
            // Membership is decided by reference: the sector's section must name exactly the
            // current document as its parent, and a sector with no section is never part of it.
            return section != null && section.ParentDocument == m_currentPresenterItemDocument;
        }

        #endregion Document

        #region Presenting

        /// <summary>
        /// Plays the document from the start of its first section.
        /// </summary>
        public virtual void PresentDocument(PlayModeEnum playMode)
        {
            if (m_documentPlayerViewModel == null || m_currentPresenterItemDocument == null)
            {
                return;
            }
            // The special sector is cleared before moving so that a previously presented sector
            // does not stay selected while the whole document plays.
            m_documentPlayerViewModel.ClearSpecialSector();
            // For a document with no sections only the special sector is cleared and nothing
            // starts playing.
            if (m_currentPresenterItemDocument.SectionList != null && m_currentPresenterItemDocument.SectionList.Count > 0)
            {
                IPresenterItemSection firstSection = m_currentPresenterItemDocument.SectionList[0];
                m_documentPlayerViewModel.GotoSection(firstSection, playMode);
                // Derived classes learn of the section through this hook after the player has
                // moved to it.
                HandleSpecialSectionChanged(firstSection);
            }
        }

        public virtual void PresentSection(IPresenterItemSection presenterItemSection, PlayModeEnum playMode)
        {
            if (m_documentPlayerViewModel == null)
            {
                return;
            }
            // Same order as PresentDocument: clear the sector, move the player, then tell the
            // derived class.
            m_documentPlayerViewModel.ClearSpecialSector();
            m_documentPlayerViewModel.GotoSection(presenterItemSection, playMode);
            HandleSpecialSectionChanged(presenterItemSection);
        }

        public virtual void PresentSector(IPresenterItemSector presenterItemSector, PlayModeEnum playMode)
        {
            // Unlike the next and previous variants, this one goes through CanPresentSector, so a
            // sector that is not playable or belongs to another document is ignored.
            if (CanPresentSector(presenterItemSector, playMode))
            {
                GotoSector(presenterItemSector, playMode);
            }
        }

        /// <summary>
        /// A playable sector of the current document, with a player to present it.
        /// </summary>
        public virtual bool CanPresentSector(IPresenterItemSector presenterItemSector, PlayModeEnum playMode)
        {
            return m_documentPlayerViewModel != null
                && presenterItemSector != null
                && presenterItemSector.IsPlayable
                && SectorIsPartOfCurrentDocument(presenterItemSector);
        }

        /// <summary>
        /// Presents the sector in the player (its special sector changes with it).
        /// </summary>
        protected void GotoSector(IPresenterItemSector presenterItemSector, PlayModeEnum playMode)
        {
            if (m_documentPlayerViewModel == null || presenterItemSector == null)
            {
                return;
            }
            // The player's SpecialSector change that follows reaches
            // DocumentPlayerViewModel_PropertyChanged, which calls HandleSpecialSectorChanged and
            // re-queries the commands.
            m_documentPlayerViewModel.GotoSector(presenterItemSector, playMode);
        }

        public virtual void PresentCurrentSector(PlayModeEnum playMode)
        {
            ISectionNavigation sectionNavigation = GetSectionNavigation();
            if (sectionNavigation != null)
            {
                // PresentSector rejects a null current sector through CanPresentSector, so having
                // no current sector does nothing.
                PresentSector(sectionNavigation.GetCurrentSector(), playMode);
            }
        }

        public virtual bool CanPresentCurrentSector(PlayModeEnum playMode)
        {
            ISectionNavigation sectionNavigation = GetSectionNavigation();
            return sectionNavigation != null && CanPresentSector(sectionNavigation.GetCurrentSector(), playMode);
        }

        public virtual void PresentNextSector(PlayModeEnum playMode, bool eventsOnly)
        {
            ISectionNavigation sectionNavigation = GetSectionNavigation();
            if (sectionNavigation != null)
            {
                // The neighbouring sector is chosen by the navigation and its filter, and passed
                // straight to GotoSector; when there is none, GotoSector receives null and returns
                // without action.
                GotoSector(sectionNavigation.GetNextSector(false, GetNavigationFilter(eventsOnly)), playMode);
            }
        }

        public virtual bool CanPresentNextSector(PlayModeEnum playMode, bool eventsOnly)
        {
            ISectionNavigation sectionNavigation = GetSectionNavigation();
            // Runs the same query as PresentNextSector with the same filter, so the command is
            // enabled exactly when executing it would move.
            return sectionNavigation != null && sectionNavigation.GetNextSector(false, GetNavigationFilter(eventsOnly)) != null;
        }

        public virtual void PresentPreviousSector(PlayModeEnum playMode, bool eventsOnly)
        {
            ISectionNavigation sectionNavigation = GetSectionNavigation();
            if (sectionNavigation != null)
            {
                GotoSector(sectionNavigation.GetPrevSector(false, GetNavigationFilter(eventsOnly)), playMode);
            }
        }

        public virtual bool CanPresentPreviousSector(PlayModeEnum playMode, bool eventsOnly)
        {
            ISectionNavigation sectionNavigation = GetSectionNavigation();
            // Mirrors CanPresentNextSector for the previous sector.
            return sectionNavigation != null && sectionNavigation.GetPrevSector(false, GetNavigationFilter(eventsOnly)) != null;
        }

        /// <summary>
        /// Plays every sector one after the other from the first one.
        /// </summary>
        public virtual void PlayAllSectors(bool eventsOnly)
        {
            ISectionNavigation sectionNavigation = GetSectionNavigation();
            if (sectionNavigation == null)
            {
                return;
            }
            // A null first sector, for example when eventsOnly is set and every sector has zero
            // duration, leaves multi-play off and nothing playing.
            IPresenterItemSector firstSector = sectionNavigation.GetFirstSector(false, GetNavigationFilter(eventsOnly));
            if (firstSector != null)
            {
                // A non-null navigation implies a player, so the player is not null here;
                // multi-play is switched on before the first sector is presented so the player
                // starts that sector already in multi-play.
                m_documentPlayerViewModel.IsMultiPlay = true;
                GotoSector(firstSector, PlayModeEnum.PlayMulti);
            }
        }

        public virtual bool CanPlayAllSectors(bool eventsOnly)
        {
            ISectionNavigation sectionNavigation = GetSectionNavigation();
            return sectionNavigation != null && sectionNavigation.GetFirstSector(false, GetNavigationFilter(eventsOnly)) != null;
        }

        public virtual void TogglePlayPause()
        {
            if (m_documentPlayerViewModel != null)
            {
                m_documentPlayerViewModel.TogglePlayPause();
            }
        }

        /// <summary>
        /// The player's filter; with eventsOnly, sectors without duration are skipped too.
        /// </summary>
        private ISectorNavigationFilter GetNavigationFilter(bool eventsOnly)
        {
            // A new filter is built around the player on each call, so it always reflects the
            // player's current filtering.
            if (eventsOnly)
            {
                return new NonZeroDurationSectorNavigationFilter(m_documentPlayerViewModel);
            }
            // The player itself serves as the filter when zero-duration sectors are allowed.
            return m_documentPlayerViewModel;
        }

        private ISectionNavigation GetSectionNavigation()
        {
            // A missing player or interface provider yields null, which makes every sector
            // navigation method do nothing and every navigation CanExecute false.
            if (m_documentPlayerViewModel == null || m_documentPlayerViewModel.VideoPlayerInterfaceProvider == null)
            {
                return null;
            }
            return m_documentPlayerViewModel.VideoPlayerInterfaceProvider.SectionNavigation;
        }

        #endregion Presenting

        #region Deleting sectors

        /// <summary>
        /// Takes the sector out of its section (the player leaves it first when presenting it) and
        /// saves the match it belongs to. False when the sector is in no section.
        /// </summary>
        public virtual bool DeleteSector(IPresenterItemSector presenterItemSector)
        {
            IPresenterItemSection section = (presenterItemSector != null) ? presenterItemSector.ParentSection : null;
            if (section == null)
            {
                return false;
            }

            // The player is taken off the sector before the sector leaves its section, so it never
            // keeps presenting an item that is no longer in the document.
            if (m_documentPlayerViewModel != null && m_documentPlayerViewModel.SpecialSector == presenterItemSector)
            {
                m_documentPlayerViewModel.ClearSpecialSector();
            }

            section.RemoveChild(presenterItemSector);

            // Only a match is saved; a sector removed from any other kind of document stays
            // removed in memory only, and the method still returns true.
            IPresenterItemMatch match = section.ParentDocument as IPresenterItemMatch;
            IPresenterItemSegment segment = presenterItemSector as IPresenterItemSegment;
            if (match != null)
            {
                // A segment with a hint factory saves with a segment-deleted hint; any other
                // sector, or no factory, falls back to a plain sub-structure update.
                if (m_fastUpdateHintFactory != null && segment != null)
                {
                    match.UpdateDB(PresenterItemPropertyEnum.SubStructure, m_fastUpdateHintFactory.CreateSegmentDeletedHint(segment));
                }
                else
                {
                    match.UpdateDB(PresenterItemPropertyEnum.SubStructure);
                }
            }
            // Deleting can change which sectors are current, next or previous, so all commands are
            // re-queried.
            RaiseAllCanExecuteChanged();
            return true;
        }

        /// <summary>
        /// Deletes every sector of the current document.
        /// </summary>
        public virtual bool DeleteAllSectors(bool onlyFilteredItems)
        {
            if (m_currentPresenterItemDocument == null)
            {
                return false;
            }
            // The sectors are copied into a separate list first, because DeleteSector removes each
            // one from its section's SectorList and that list must not change while it is being
            // enumerated.
            List<IPresenterItemSector> sectors = new List<IPresenterItemSector>();
            foreach (IPresenterItemSection section in m_currentPresenterItemDocument.SectionList)
            {
                sectors.AddRange(section.SectorList);
            }
            // Each sector is deleted and saved on its own; for example three sections of two
            // sectors each make six DeleteSector calls and up to six match updates.
            foreach (IPresenterItemSector sector in sectors)
            {
                DeleteSector(sector);
            }
            return true;
        }

        #endregion Deleting sectors

        #region Drawing document

        /// <summary>
        /// Makes the view of the owner (a section or a sector) the drawing shown over the video.
        /// </summary>
        protected void SetDrawingDocument(IMultiViewDrawingDocumentOwner drawingDocumentOwner, int viewIndex)
        {
            // CloseDocument sets this field back to null.
            m_visibleDrawingDocumentOwner = drawingDocumentOwner;
        }

        /// <summary>
        /// The view of the section the player shows, -1 without a player or section.
        /// </summary>
        protected int GetEnabledViewIndex(IPresenterItemSection section)
        {
            if (m_documentPlayerViewModel == null || section == null)
            {
                return -1;
            }
            // Returns -1 when there is no player or no section, so callers must check for -1
            // before using the result as an index.
            return m_documentPlayerViewModel.GetEnabledViewIndex(section);
        }

        protected virtual void HandleSingleSectionChanged()
        {
        }

        /// <summary>
        /// Called from DocumentPlayerViewModel_PropertyChanged whenever the player's SpecialSector
        /// changes; the argument may be null when the player has cleared it.
        /// </summary>
        protected virtual void HandleSpecialSectorChanged(IPresenterItemSector specialSector)
        {
        }

        /// <summary>
        /// Called by PresentDocument and PresentSection after the player has moved to the section.
        /// </summary>
        protected virtual void HandleSpecialSectionChanged(IPresenterItemSection specialSection)
        {
        }

        #endregion Drawing document

        #region Options

        /// <summary>
        /// Each option setter raises its notification only when the value actually changes.
        /// </summary>
        public bool IsTemporaryDocument
        {
            get { return m_isTemporaryDocument; }
            set
            {
                if (m_isTemporaryDocument != value)
                {
                    m_isTemporaryDocument = value;
                    RaisePropertyChanged("IsTemporaryDocument");
                }
            }
        }

        /// <summary>
        /// Gates DeleteSector_CanExecute, so the delete command stays disabled while this is false.
        /// </summary>
        public virtual bool IsEditable
        {
            get { return m_isEditable; }
            set
            {
                if (m_isEditable != value)
                {
                    m_isEditable = value;
                    RaisePropertyChanged("IsEditable");
                }
            }
        }

        public virtual bool IsDrawingEnabled
        {
            get { return m_isDrawingEnabled; }
            set
            {
                if (m_isDrawingEnabled != value)
                {
                    m_isDrawingEnabled = value;
                    RaisePropertyChanged("IsDrawingEnabled");
                }
            }
        }

        public bool IsSplitscreenEnabled
        {
            get { return m_isSplitscreenEnabled; }
            set
            {
                if (m_isSplitscreenEnabled != value)
                {
                    m_isSplitscreenEnabled = value;
                    RaisePropertyChanged("IsSplitscreenEnabled");
                }
            }
        }

        /// <summary>
        /// True while a drawing is being drawn.
        /// </summary>
        public bool IsEditing
        {
            // Read straight from the drawing view model, so no IsEditing notification is raised
            // here when drawing starts or stops.
            get { return m_drawingViewModel != null && m_drawingViewModel.IsDrawing; }
        }

        /// <summary>
        /// Whether the item the audio annotations are on has an audio comment.
        /// </summary>
        public bool CurrentPresenterItemHasAudioComment
        {
            get
            {
                IAudioAnnotationPlayerAndRecorderViewModel audioViewModel = AudioAnnotationPlayerAndRecorderViewModel;
                // An audio comment means at least one annotation on the annotatable item; a
                // missing view model or item counts as none.
                return audioViewModel != null
                    && audioViewModel.AnnotatableItem != null
                    && audioViewModel.AnnotatableItem.AnnotationCount > 0;
            }
        }

        /// <summary>
        /// Kept in the tagger settings and given to the tagging view model.
        /// </summary>
        public bool KeepKeyPositionSelectedOnPlay
        {
            get { return m_taggingViewModel != null && m_taggingViewModel.KeepKeyPositionSelectedOnPlay; }
            set
            {
                if (m_taggingViewModel != null)
                {
                    m_taggingViewModel.KeepKeyPositionSelectedOnPlay = value;
                }
                if (m_taggerSettings != null)
                {
                    m_taggerSettings.KeepKeyPositionSelectedOnPlay = value;
                }
                // Unlike the other option setters, this one raises the notification even when the
                // value is unchanged.
                RaisePropertyChanged("KeepKeyPositionSelectedOnPlay");
            }
        }

        /// <summary>
        /// While playing, the player pauses on each key position (a sector without duration) it
        /// reaches and presents it. Kept in the tagger settings.
        /// </summary>
        public bool PauseOnKeyPosition
        {
            get { return m_pauseOnKeyPosition; }
            set
            {
                // The running value changes first, through SetPauseOnKeyPosition, and is then
                // written to the settings, which the constructor reads on the next start.
                SetPauseOnKeyPosition(value);
                if (m_taggerSettings != null)
                {
                    m_taggerSettings.PauseOnKeyPosition = value;
                }
            }
        }

        /// <summary>
        /// Changes the pausing for now, leaving the setting as it is.
        /// </summary>
        protected void SetPauseOnKeyPosition(bool pauseOnKeyPosition)
        {
            // Only DocumentPlayerViewModel_PropertyChanged reads this flag, on each position
            // change while playing.
            if (m_pauseOnKeyPosition != pauseOnKeyPosition)
            {
                m_pauseOnKeyPosition = pauseOnKeyPosition;
                RaisePropertyChanged("PauseOnKeyPosition");
            }
        }

        public bool UseSingleSectorMode
        {
            get { return m_useSingleSectorMode; }
            set
            {
                if (m_useSingleSectorMode != value)
                {
                    m_useSingleSectorMode = value;
                    RaisePropertyChanged("UseSingleSectorMode");
                }
            }
        }

        #endregion Options

        #region Strings

        /// <summary>
        /// The string of the provider, the id itself without one.
        /// </summary>
        protected string GetResourceString(string id)
        {
            if (m_stringProvider == null)
            {
                // Without a provider the id itself is returned, so the caller still gets a
                // non-null text.
                return id;
            }
            return m_stringProvider.GetResourceString(id);
        }

        #endregion Strings

        #region Commands

        public ICommand PresentDocumentCommand
        {
            // The command properties expose shared static commands; the handlers bound to them in
            // InitBaseCommandBindings do the work.
            get { return PresenterCommands.PresentMatchCommand; }
        }

        public ICommand PresentSectorCommand
        {
            get { return PresenterCommands.PresentSegmentCommand; }
        }

        public ICommand PresentNextSectorCommand
        {
            get { return PresenterCommands.PresentNextSegmentCommand; }
        }

        public ICommand PresentPreviousSectorCommand
        {
            get { return PresenterCommands.PresentPreviousSegmentCommand; }
        }

        public ICommand DeleteSectorCommand
        {
            get { return PresenterCommands.DeleteSegmentCommand; }
        }

        public ICommand ToggleAudioPlayStopCommand
        {
            get { return PlayerCommands.ToggleAudioPlayStopCommand; }
        }

        private void InitBaseCommandBindings()
        {
            AddCommandBinding(PresentDocumentCommand, PresentDocument_Execute, PresentDocument_CanExecute);
            AddCommandBinding(PresentSectorCommand, PresentSector_Execute, PresentSector_CanExecute);
            AddCommandBinding(PresentNextSectorCommand, PresentNextSector_Execute, PresentNextSector_CanExecute);
            AddCommandBinding(PresentPreviousSectorCommand, PresentPreviousSector_Execute, PresentPreviousSector_CanExecute);
            AddCommandBinding(DeleteSectorCommand, DeleteSector_Execute, DeleteSector_CanExecute);
            AddCommandBinding(ToggleAudioPlayStopCommand, ToggleAudioPlayStop_Execute, ToggleAudioPlayStop_CanExecute);
        }

        private void AddCommandBinding(ICommand command, EventHandler<ExecutedRoutedEventArgs> executed, EventHandler<CanExecuteRoutedEventArgs> canExecute)
        {
            // The same handler pair is registered both locally and globally, so both registrations
            // run the same execute and CanExecute logic.
            AddLocalCommandBinding(command, executed, canExecute);
            AddGlobalCommandBinding(command, executed, canExecute);
        }

        /// <summary>
        /// The play mode of a present command's parameter; None asks for Play.
        /// </summary>
        private static PlayModeEnum GetPlayMode(PresentCommandParameter parameter)
        {
            // Examples: no parameter gives Play, a parameter with PlayMode None gives Play, and a
            // parameter with PlayFrame keeps PlayFrame.
            return (parameter == null || parameter.PlayMode == PlayModeEnum.None) ? PlayModeEnum.Play : parameter.PlayMode;
        }

        private void PresentDocument_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            PresentDocument(GetPlayMode(e.Parameter as PresentCommandParameter));
            e.Handled = true;
        }

        private void PresentDocument_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = m_currentPresenterItemDocument != null;
        }

        private void PresentSector_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            PresentCommandParameter parameter = e.Parameter as PresentCommandParameter;
            // The parameter is either a PresentCommandParameter wrapping the item or the sector
            // itself; a wrapped item that is not a sector becomes null, which CanPresentSector
            // rejects.
            IPresenterItemSector sector = (parameter != null) ? parameter.PresenterItem as IPresenterItemSector : e.Parameter as IPresenterItemSector;
            PresentSector(sector, GetPlayMode(parameter));
            e.Handled = true;
        }

        private void PresentSector_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            PresentCommandParameter parameter = e.Parameter as PresentCommandParameter;
            IPresenterItemSector sector = (parameter != null) ? parameter.PresenterItem as IPresenterItemSector : e.Parameter as IPresenterItemSector;
            e.CanExecute = CanPresentSector(sector, GetPlayMode(parameter));
        }

        private void PresentNextSector_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            PresentCommandParameter parameter = e.Parameter as PresentCommandParameter;
            // Without a PresentCommandParameter, navigation includes zero-duration sectors and the
            // play mode is Play.
            PresentNextSector(GetPlayMode(parameter), parameter != null && parameter.EventsOnly);
            e.Handled = true;
        }

        private void PresentNextSector_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            PresentCommandParameter parameter = e.Parameter as PresentCommandParameter;
            e.CanExecute = CanPresentNextSector(GetPlayMode(parameter), parameter != null && parameter.EventsOnly);
        }

        private void PresentPreviousSector_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            PresentCommandParameter parameter = e.Parameter as PresentCommandParameter;
            PresentPreviousSector(GetPlayMode(parameter), parameter != null && parameter.EventsOnly);
            e.Handled = true;
        }

        private void PresentPreviousSector_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            PresentCommandParameter parameter = e.Parameter as PresentCommandParameter;
            e.CanExecute = CanPresentPreviousSector(GetPlayMode(parameter), parameter != null && parameter.EventsOnly);
        }

        private void DeleteSector_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // The IsEditable check lives only in DeleteSector_CanExecute; this handler calls
            // DeleteSector directly.
            DeleteSector(e.Parameter as IPresenterItemSector);
            e.Handled = true;
        }

        private void DeleteSector_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsEditable && SectorIsPartOfCurrentDocument(e.Parameter as IPresenterItemSector);
        }

        private void ToggleAudioPlayStop_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            IAudioAnnotationPlayerAndRecorderViewModel audioViewModel = AudioAnnotationPlayerAndRecorderViewModel;
            // Stopping takes precedence: when audio can both stop and start, it is stopped.
            if (audioViewModel.CanStopPlay)
            {
                audioViewModel.StopPlay();
            }
            else if (audioViewModel.CanStartPlay)
            {
                audioViewModel.StartPlay();
            }
            e.Handled = true;
        }

        private void ToggleAudioPlayStop_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            IAudioAnnotationPlayerAndRecorderViewModel audioViewModel = AudioAnnotationPlayerAndRecorderViewModel;
            // Enabled only when an audio view model exists and can either stop or start.
            e.CanExecute = audioViewModel != null && (audioViewModel.CanStopPlay || audioViewModel.CanStartPlay);
        }

        #endregion Commands

        #region Event handlers

        protected virtual void TaggingViewModel_SegmentUpdated(object sender, SegmentUpdatedEventArgs e)
        {
            // A changed or new segment can alter which sectors can be presented, navigated to or
            // deleted, so every command is re-queried; derived overrides should keep this call.
            RaiseAllCanExecuteChanged();
        }

        protected virtual void TaggingViewModel_SegmentCreated(object sender, SegmentCreatedEventArgs e)
        {
            RaiseAllCanExecuteChanged();
        }

        protected virtual void TaggingViewModel_SegmentsCreated(object sender, SegmentsCreatedEventArgs e)
        {
            RaiseAllCanExecuteChanged();
        }

        protected virtual void TaggingViewModel_SegmentImageCreationStarted(object sender, SegmentImageEventArgs e)
        {
        }

        protected virtual void TaggingViewModel_SegmentImageCreationFinished(object sender, SegmentImageEventArgs e)
        {
        }

        /// <summary>
        /// Subscribed through SetDocument only while the current document is a playlist.
        /// </summary>
        protected virtual void Playlist_Grown(IPlaylistBase playlist, List<IPlaylistSection> newPlaylistSections, PlaylistGrowPosition growPosition)
        {
        }

        protected virtual void Playlist_GrowFailed(IPlaylistBase playlist)
        {
        }

        private void DocumentPlayerViewModel_ErrorOccurred(object sender, VideoExceptionEventArgs e)
        {
            // Player errors are only logged here; nothing changes in the tagger's state.
            Logger.LogInfo("TaggerViewModelBase: player error " + e.ErrorException);
        }

        /// <summary>
        /// Tells the derived class of a new special sector, and pauses on a key position reached
        /// while playing.
        /// </summary>
        private void DocumentPlayerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsProperty(sender, e, "SpecialSector"))
            {
                // SpecialSector may be null when the player has cleared it, for example during
                // PresentDocument or DeleteSector.
                HandleSpecialSectorChanged(m_documentPlayerViewModel.SpecialSector);
                RaiseAllCanExecuteChanged();
            }
            else if (IsProperty(sender, e, "VideoPosition"))
            {
                // While playing, the player plays to the next key position: a seek drops that
                // position (playback keeps it), so only playback reaching a key position pauses.
                long position = m_documentPlayerViewModel.VideoPosition;
                // The key position search only runs while pausing is enabled, the player is
                // playing and there is a current section.
                IPresenterItemSection section = m_documentPlayerViewModel.CurrentSection;
                if (m_pauseOnKeyPosition && m_documentPlayerViewModel.IsPlaying && section != null)
                {
                    // The target is recomputed from scratch on every position change while
                    // playing; when the conditions are not met, the previous target is kept.
                    m_playToSector = null;
                    foreach (IPresenterItemSector sector in section.SectorList)
                    {
                        // Picks the nearest zero-duration sector strictly after the position.
                        // Example: position 1000 and key positions at 800, 1500 and 1200 choose
                        // 1200; 800 is skipped for lying before the position.
                        if (!sector.IsDurationNotZero && sector.CueIn > position && (m_playToSector == null || sector.CueIn < m_playToSector.CueIn))
                        {
                            m_playToSector = sector;
                        }
                    }
                    if (m_playToSector != null)
                    {
                        IVideoPlayerTransportBasic transport = m_documentPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayerTransportBasic;
                        // The distance from the current video position to the key position is
                        // added to the transport's composer position. With the example's 1200 and
                        // 1000, playback is told to stop 200 past the current composer position.
                        transport.PlayTo(transport.ComposerPosition + m_playToSector.CueIn - position);
                    }
                }
            }
        }

        /// <summary>
        /// Goes to the key position that playback reached (the player has paused there).
        /// </summary>
        private void DocumentPlayer_PlayToVideoPositionReached(object sender, VideoEventArgs e)
        {
            // Uses the target chosen by the last position change; it is not cleared here, so it
            // stays set until the next recomputation.
            if (m_playToSector != null)
            {
                // PlayFrame presents the key position as a still frame where playback stopped.
                GotoSector(m_playToSector, PlayModeEnum.PlayFrame);
            }
        }

        #endregion Event handlers

        #region Add scene

        /// <summary>
        /// Adds a scene playing the media file at mediaPath to the match (named like the match),
        /// with its thumbnail, and saves the match. False, and the match left as it was, when the
        /// file's media properties cannot be read.
        /// </summary>
        public static bool StaticAddScene(IPresenterItemMatch match, string mediaPath, IVideoComponentFactory videoComponentFactory)
        {
            // The method is static, so callers that add media to a match need no tagger instance,
            // only the match and a component factory.
            MediaProperties mediaProperties = null;
            // The using block disposes the retriever whether or not reading the properties throws.
            using (IMediaPropertiesRetriever propertiesRetriever = videoComponentFactory.CreateMediaPropertiesRetriever())
            {
                try
                {
                    mediaProperties = propertiesRetriever.GetMediaProperties(mediaPath);
                }
                catch (MediaComponentException)
                {
                }
            }
            if (mediaProperties == null)
            {
                return false;
            }

            IPresenterItemScene scene = match.PresenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempScene(true);
            // An empty or null match name leaves the scene with the name the factory gave it.
            if (!String.IsNullOrEmpty(match.Name))
            {
                scene.Name = match.Name;
            }
            // The scene joins the match before its device track is added from the file's URI and
            // the properties just read.
            match.AddScene(scene);
            scene.AddDeviceTrack(new Uri(mediaPath), mediaProperties);

            using (IPresenterItemThumbnailCreator thumbnailCreator = videoComponentFactory.CreatePresenterItemThumbnailCreator())
            {
                // The thumbnail is taken at position 0 of the new scene.
                thumbnailCreator.CreateThumbnail(scene, MediaHelper.CreateThumbnailDescriptor(scene, 0, false));
            }

            // A single sub-structure update saves the added scene together with its track and
            // thumbnail.
            match.UpdateDB(PresenterItemPropertyEnum.SubStructure);
            return true;
        }

        #endregion Add scene

        #region Fields

        /// <summary>
        /// Stored from the configuration and left for derived classes; the current document below
        /// starts null until SetDocument is called.
        /// </summary>
        protected IPresenterItemDocument m_initialPresenterItemDocument;
        protected IPresenterItemDocument m_currentPresenterItemDocument;
        protected IVideoPlayerViewModel m_documentPlayerViewModel;
        protected IDrawingViewModel m_drawingViewModel;
        protected ITaggerSettings m_taggerSettings;
        protected IDocumentFastUpdateHintFactory m_fastUpdateHintFactory;
        /// <summary>
        /// Written by SetDrawingDocument and reset to null by CloseDocument.
        /// </summary>
        protected IMultiViewDrawingDocumentOwner m_visibleDrawingDocumentOwner;

        private ITaggingViewModel m_taggingViewModel;
        private ITaggerViewModelStringProvider m_stringProvider;
        private bool m_isNewMode;
        private bool m_isActive;
        private bool m_isTemporaryDocument;
        private bool m_isEditable;
        private bool m_isDrawingEnabled;
        private bool m_isSplitscreenEnabled;
        /// <summary>
        /// Initialized from the tagger settings in the constructor, changed through
        /// SetPauseOnKeyPosition.
        /// </summary>
        private bool m_pauseOnKeyPosition;
        private bool m_useSingleSectorMode;
        /// <summary>
        /// Shared between the player's position handler, which chooses the next key position, and
        /// the play-to handler, which presents it once playback reaches it.
        /// </summary>
        private IPresenterItemSector m_playToSector;

        #endregion Fields
    }
}
