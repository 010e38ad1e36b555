/*
 * Binds a presenter-item video player to a view model. The constructor has the derived class
 * create the player, registers itself as the sector navigation filter, subscribes to the player's
 * events and sets up command bindings; DisposeDerived undoes all of that. Opening a document
 * resets the player, hands it the document, renews the view box store and rebuilds the per-section
 * timeline view models before navigating. Transport, navigation and play range calls all go
 * through the player interfaces, and player events come back as property change notifications.
 * Section cue outs drive the presented sector's end, multi play and the pause at the last section.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Media
{
    using Math = System.Math;

    /// <summary>
    /// Viewmodel for video players of presenter item documents. It drives the player that
    /// CreateVideoPlayer makes through the player's interfaces: the transport (play, pause, seek,
    /// step), the section navigation (sections and sectors, the latter through this view model as
    /// the navigation filter) and the play ranges; it keeps one timeline view model per section.
    /// </summary>
    public abstract class VideoPlayerViewModel : PlayerViewModelBase, IVideoPlayerViewModel, ISectorNavigationFilter, IDocumentLocking
    {
        /// <summary>The player's interfaces; CreateVideoPlayer sets it.</summary>
        protected IVideoPlayerInterfaceProvider m_videoPlayerInterfaceProvider;

        private ICompositionView m_compositionView;
        private IPlaybackSettings m_playbackSettings;
        private IPresenterItemDocument m_document;
        /// <summary>
        /// Play mode of the last opened document; None before any document and after CloseDocument,
        /// and SetSingleSector reuses it when it is a playing mode.
        /// </summary>
        private PlayModeEnum m_playMode = PlayModeEnum.None;
        /// <summary>
        /// The sector presented by GotoSector; while set, Play keeps the play ranges, and a cue out
        /// is handled as the end of this sector.
        /// </summary>
        private IPresenterItemSector m_specialSector;
        private IPresenterItemSector m_singleSector;
        /// <summary>
        /// One entry per section in the player's section order, rebuilt on open and on section
        /// count changes; entries are disposed whenever the list is cleared.
        /// </summary>
        private ObservableCollection<ITimelineSectionViewModel> m_timelineSectionViewModelList = new ObservableCollection<ITimelineSectionViewModel>();
        private bool m_isActivated;
        private bool m_isJogging;
        private bool m_isLiveReplay;
        private bool m_isMultiPlay;
        /// <summary>
        /// LiveOffset and LiveOffsetTolerance are in the same units as video positions, since
        /// IsLive compares their sum with the distance to the section's CueOut.
        /// </summary>
        private long m_liveOffset;
        private long m_liveOffsetTolerance;
        private int m_enabledSectionViewIndex;
        /// <summary>
        /// At least 1: SetMaxViewCount clamps smaller values, and AvailableSectionViews truncates
        /// the section's views to this count.
        /// </summary>
        private int m_maxViewCount = 1;
        /// <summary>
        /// Holds the zoom of each section and view pair; OpenDocument replaces it, so zooms never
        /// carry over from another document.
        /// </summary>
        private ViewBoxManagerStore m_viewBoxManagerStore = new ViewBoxManagerStore();
        /// <summary>
        /// Key of the view currently loaded into the view box manager; null means nothing is
        /// loaded, so UpdateViewBox saves nothing before loading the next key.
        /// </summary>
        private string m_viewBoxKey;

        public event VideoExceptionEventHandler ErrorOccurred;
        public event CueOutReachedHandler LastSectionCueOutReached;
        public event CueOutReachedHandler CurrentSectorCueOutReached;
        public event PlayToSectorReachedHandler PlayToSectorReached;

        /// <summary>Creates the player with the factory and binds this view model to it.</summary>
        protected VideoPlayerViewModel(IBasicVideoComponentFactory videoComponentFactory, ICompositionView compositionView, IPlaybackSettings playbackSettings)
        {
            m_compositionView = compositionView;
            m_playbackSettings = playbackSettings;
            // The call runs before the derived constructor body, so the override can use only
            // arguments and field initializers; it must set m_videoPlayerInterfaceProvider, which
            // every following line reads.
            CreateVideoPlayer(videoComponentFactory, compositionView);

            // With this view model as filter, the player's sector navigation passes through
            // AcceptsSector.
            SectionNavigation.SectorNavigationFilter = this;
            IVideoPlayerEvents events = m_videoPlayerInterfaceProvider.VideoPlayerEvents;
            events.VideoPositionChanged += OnVideoPositionChanged;
            events.TransportStateChanged += OnTransportStateChanged;
            events.CurrentSectionChanged += OnCurrentSectionChanged;
            events.SectionCountChanged += OnSectionCountChanged;
            events.SectionCueOutReached += OnSectionCueOutReached;
            events.PlayToVideoPositionReached += OnPlayToVideoPositionReached;
            events.MediaFailed += OnMediaFailed;

            // Bindings come last because their CanExecute handlers read the transport and
            // navigation, which exist only once the player is created.
            InitCommandBindings();
        }

        /// <summary>Unbinds from the player and disposes it.</summary>
        protected override void DisposeDerived()
        {
            // After the first call the provider is null, so a second dispose skips the unbinding
            // and goes straight to the base class.
            if (m_videoPlayerInterfaceProvider != null)
            {
                IVideoPlayerEvents events = m_videoPlayerInterfaceProvider.VideoPlayerEvents;
                events.VideoPositionChanged -= OnVideoPositionChanged;
                events.TransportStateChanged -= OnTransportStateChanged;
                events.CurrentSectionChanged -= OnCurrentSectionChanged;
                events.SectionCountChanged -= OnSectionCountChanged;
                events.SectionCueOutReached -= OnSectionCueOutReached;
                events.PlayToVideoPositionReached -= OnPlayToVideoPositionReached;
                events.MediaFailed -= OnMediaFailed;
                // Timeline entries are disposed before the player they got their download managers
                // from.
                ClearTimelineSectionViewModels();
                m_videoPlayerInterfaceProvider.Dispose();
                m_videoPlayerInterfaceProvider = null;
            }
            base.DisposeDerived();
        }

        /// <summary>Creates the player and stores it in m_videoPlayerInterfaceProvider.</summary>
        protected abstract void CreateVideoPlayer(IBasicVideoComponentFactory videoComponentFactory, ICompositionView compositionView);

        /// <summary>Performs actions when entering editing mode.</summary>
        protected virtual void EnterEditingModeDerived()
        {
        }

        /// <summary>Performs actions when leaving editing mode.</summary>
        protected virtual void LeaveEditingModeDerived()
        {
        }

        /// <summary>Determines if a sector has a type this player navigates to.</summary>
        protected virtual bool SectorHasCorrectType(IPresenterItemSector sector)
        {
            // The base accepts any sector; AcceptsSector applies this before the single-section
            // rule.
            return true;
        }

        /// <summary>Enters editing mode: playback is paused while a sector is edited.</summary>
        public void EnterEditingMode()
        {
            // Pause only acts if the transport can pause; the derived hook runs either way.
            Pause();
            EnterEditingModeDerived();
        }

        /// <summary>Leaves editing mode.</summary>
        public void LeaveEditingMode()
        {
            LeaveEditingModeDerived();
        }

        #region Player interfaces

        public IVideoPlayerInterfaceProvider VideoPlayerInterfaceProvider
        {
            get { return m_videoPlayerInterfaceProvider; }
        }

        private IVideoPlayerTransportBasic Transport
        {
            // Transport and SectionNavigation read the provider on every access, so after
            // DisposeDerived sets it to null they must not be used.
            get { return m_videoPlayerInterfaceProvider.VideoPlayerTransportBasic; }
        }

        private ISectionNavigation SectionNavigation
        {
            get { return m_videoPlayerInterfaceProvider.SectionNavigation; }
        }

        public IViewBoxManager ViewBoxManager
        {
            // Null without a composition view, in which case UpdateViewBox returns without
            // changing anything.
            get { return m_compositionView == null ? null : m_compositionView.ViewBoxManager; }
        }

        #endregion

        #region ISectorNavigationFilter, IDocumentLocking

        /// <summary>
        /// The sectors the navigation goes to: those of the right type and, when single sector
        /// navigation is constrained to one section, those of the current section.
        /// </summary>
        public bool AcceptsSector(IPresenterItemSector sector)
        {
            if (sector == null || !SectorHasCorrectType(sector))
            {
                return false;
            }
            // With both the constraint and single sector mode on, a sector of any other section is
            // rejected, so previous and next sector navigation stays inside CurrentSection.
            if (MustConstrainSingleSectorNavigationToSingleSection && IsSingleSectorMode)
            {
                return sector.ParentSection == CurrentSection;
            }
            return true;
        }

        public void LockDocument(IObjectBase obj)
        {
            // When the provider does not implement IDocumentLocking, locking and unlocking do
            // nothing.
            IDocumentLocking locking = m_videoPlayerInterfaceProvider as IDocumentLocking;
            if (locking != null)
            {
                locking.LockDocument(obj);
            }
        }

        public void UnlockDocument(IObjectBase obj)
        {
            IDocumentLocking locking = m_videoPlayerInterfaceProvider as IDocumentLocking;
            if (locking != null)
            {
                locking.UnlockDocument(obj);
            }
        }

        #endregion

        #region State

        public bool IsActivated
        {
            get { return m_isActivated; }
        }

        public bool IsReady
        {
            get { return m_document != null && Transport.IsReady; }
        }

        public bool IsBusy
        {
            // Busy while a position change is pending or the transport is seeking, even if the
            // position already shows the target.
            get { return Transport.HasPendingVideoPosition || Transport.TransportState == TransportState.Seeking; }
        }

        public bool IsDocumentLoaded
        {
            get { return m_document != null; }
        }

        public bool IsPlaying
        {
            get
            {
                TransportState state = Transport.TransportState;
                // Both Playing and Play count as playing, which also drives PlayPauseState and
                // TogglePlayPause.
                return state == TransportState.Playing || state == TransportState.Play;
            }
        }

        public bool IsPaused
        {
            get { return Transport.TransportState == TransportState.Paused; }
        }

        public int PlayPauseState
        {
            get { return IsPlaying ? 1 : 0; }
        }

        public bool PlayPauseStateBool
        {
            get { return IsPlaying; }
        }

        public bool CanTogglePlayPause
        {
            get { return m_document != null && Transport.CanTogglePlayPause; }
        }

        public ICommand TogglePlayPauseCommand
        {
            get { return PlayerCommands.TogglePlayPauseCommand; }
        }

        public ICommand GotoPrevSectorCommand
        {
            get { return PlayerCommands.GotoPrevSectorCommand; }
        }

        public ICommand GotoNextSectorCommand
        {
            get { return PlayerCommands.GotoNextSectorCommand; }
        }

        public double Volume
        {
            // Reads and writes go straight to the player's audio; no range is enforced here.
            get { return m_videoPlayerInterfaceProvider.AudioPlayback.Volume; }
            set
            {
                m_videoPlayerInterfaceProvider.AudioPlayback.Volume = value;
                RaisePropertyChanged("Volume");
            }
        }

        public bool IsMute
        {
            get { return m_videoPlayerInterfaceProvider.AudioPlayback.IsMute; }
            set
            {
                m_videoPlayerInterfaceProvider.AudioPlayback.IsMute = value;
                RaisePropertyChanged("IsMute");
                // MuteState is derived from IsMute, so both are notified on every set.
                RaisePropertyChanged("MuteState");
            }
        }

        public int MuteState
        {
            get { return IsMute ? 1 : 0; }
        }

        public double PlaybackRate
        {
            get { return Transport.PlaybackRate; }
            set
            {
                // The rate goes to the transport unchanged; the getter reports what the transport
                // holds afterwards.
                Transport.PlaybackRate = value;
                RaisePropertyChanged("PlaybackRate");
            }
        }

        public bool IsJogging
        {
            get { return m_isJogging; }
            set
            {
                m_isJogging = value;
                RaisePropertyChanged("IsJogging");
            }
        }

        /// <summary>Playing the accepted sectors one after the other.</summary>
        public bool IsMultiPlay
        {
            get { return m_isMultiPlay; }
            set
            {
                m_isMultiPlay = value;
                RaisePropertyChanged("IsMultiPlay");
            }
        }

        public bool CanMultiPlay
        {
            // True only when the filter accepts at least one sector from the start, so multi play
            // has something to begin with.
            get { return m_document != null && SectionNavigation.GetFirstSector(false, this) != null; }
        }

        /// <summary>Set while the player follows a live recording (the live replay screen sets it, and clears it for review).</summary>
        public bool IsLiveReplay
        {
            get { return m_isLiveReplay; }
            set
            {
                m_isLiveReplay = value;
                RaisePropertyChanged("IsLiveReplay");
            }
        }

        /// <summary>Playing at the live edge: within LiveOffset plus LiveOffsetTolerance of the section's end.</summary>
        public bool IsLive
        {
            get
            {
                IPresenterItemSection section = CurrentSection;
                if (!IsLiveReplay || section == null || !IsPlaying)
                {
                    return false;
                }
                // Example: CueOut 10000, position 9500, LiveOffset 300 and tolerance 250 give 500
                // <= 550, so the player counts as live; at position 9400 the gap of 600 is too
                // large.
                return section.CueOut - VideoPosition <= m_liveOffset + m_liveOffsetTolerance;
            }
        }

        /// <summary>
        /// Stored without notification; JumpInCurrentSection takes its own live offset argument
        /// instead of this one.
        /// </summary>
        public long LiveOffset
        {
            get { return m_liveOffset; }
            set { m_liveOffset = value; }
        }

        public long LiveOffsetTolerance
        {
            get { return m_liveOffsetTolerance; }
            set { m_liveOffsetTolerance = value; }
        }

        public double VideoAspectRatio
        {
            get
            {
                IPresenterItemSection section = CurrentSection;
                MediaProperties properties = section == null ? null : section.MediaProperties;
                if (properties == null || properties.Width <= 0 || properties.Height <= 0)
                {
                    // Without a section or with missing dimensions the ratio falls back to 16:9.
                    return 16.0 / 9.0;
                }
                // Example: 1440 x 1080 with a pixel aspect ratio of 4/3 gives 1920 / 1080, about
                // 1.78.
                return properties.Width * properties.PixelAspectRatio / properties.Height;
            }
        }

        public bool IsVideoLandscape
        {
            // A square picture (ratio 1.0) counts as landscape.
            get { return VideoAspectRatio >= 1.0; }
        }

        /// <summary>
        /// On by default: Play then clears all play ranges unless a sector is presented.
        /// </summary>
        public bool IsResetPlayRangeOnPlayEnabled { get; set; } = true;

        /// <summary>
        /// Read only when play ranges are not reset, that is when resetting is off or a special
        /// sector is presented.
        /// </summary>
        public bool MustConstrainVideoPositionToPlayRangeOnPlay { get; set; }

        /// <summary>
        /// On by default; the LastSectionCueOutReached event fires whether or not it pauses.
        /// </summary>
        public bool PauseOnLastSectionCueOutReached { get; set; } = true;

        public bool KeepSpecialSectorWhenAddingSector { get; set; }

        public bool MustShowTemporarySectorDrawingOnPlaySector { get; set; }

        public bool MustConstrainSingleSectorNavigationToSingleSection { get; set; }

        #endregion

        #region Positions and sections

        public long VideoPosition
        {
            get { return Transport.VideoPosition; }
        }

        public long VideoFieldPosition
        {
            // Same position rounded to the closest field, as done by the transport.
            get { return Transport.RoundVideoPosition(Transport.VideoPosition, VideoPositionRoundingMode.RoundToClosestField); }
        }

        /// <summary>The position on the whole composition; setting it goes to the section that holds it.</summary>
        public long ComposerPosition
        {
            get { return Transport.ComposerPosition; }
            set
            {
                int sectionIndex = SectionNavigation.GetSectionIndex(value);
                IPresenterItemSection section = SectionNavigation.GetSection(sectionIndex);
                if (section == null)
                {
                    return;
                }
                // Example: a section starting at 500 on the composition with CueIn 2000 maps
                // composition position 650 to video position 2150; a position that yields no
                // section is ignored.
                long videoPosition = section.CueIn + value - SectionNavigation.GetSectionStart(section);
                // The false argument goes to the section without playing.
                SectionNavigation.GotoSection(section, videoPosition, false, PositioningMode.MainNavigation);
            }
        }

        public long ComposerFieldPosition
        {
            get { return Transport.ComposerFieldPosition; }
        }

        public long CompositionDuration
        {
            get { return Transport.CompositionDuration; }
        }

        public IPresenterItemSection CurrentSection
        {
            get { return SectionNavigation.GetCurrentSection(); }
        }

        public int CurrentSectionIndex
        {
            get { return SectionNavigation.GetCurrentSectionIndex(); }
        }

        /// <summary>The timeline list holds one entry a section, in the sections' order.</summary>
        public int CurrentTimelineSectionIndex
        {
            get { return SectionNavigation.GetCurrentSectionIndex(); }
        }

        public bool CanGotoNextSection
        {
            get { return SectionNavigation.CanGotoNextSection; }
        }

        public ObservableCollection<ITimelineSectionViewModel> TimelineSectionViewModelList
        {
            get { return m_timelineSectionViewModelList; }
        }

        public long SectionDuration
        {
            get
            {
                IPresenterItemSection section = CurrentSection;
                // Zero without a current section.
                return section == null ? 0 : section.CueOut - section.CueIn;
            }
        }

        public double RelativeVideoPosition
        {
            get { return GetRelativeVideoPosition(CurrentSectionIndex, VideoPosition); }
        }

        /// <summary>The position as a fraction of the section's duration, clamped to 0 to 1.</summary>
        public double GetRelativeVideoPosition(int sectionIndex, long videoPosition)
        {
            IPresenterItemSection section = SectionNavigation.GetSection(sectionIndex);
            if (section == null)
            {
                return 0;
            }
            // The duration is at least 1 so an empty section cannot divide by zero; example: CueIn
            // 100, CueOut 300 and position 200 give 0.5, and position 400 is clamped to 1.
            long duration = Math.Max(section.CueOut - section.CueIn, 1);
            double relative = (double)(videoPosition - section.CueIn) / duration;
            return Math.Min(Math.Max(relative, 0), 1);
        }

        public int GetSectionIndex(IPresenterItemSection section)
        {
            return SectionNavigation.GetSectionIndex(section);
        }

        /// <summary>
        /// Maps a fraction of the whole timeline (all sections end to end, by duration) to a
        /// section, the fraction of that section and the position in it.
        /// </summary>
        public void GetSectionIndexFromRelativeVideoPosition(double relativeVideoPosition, out int sectionIndex, out double relativeSectionPosition, out long sectionPosition)
        {
            int count = SectionNavigation.GetSectionCount();
            long total = 0;
            for (int i = 0; i < count; i++)
            {
                IPresenterItemSection s = SectionNavigation.GetSection(i);
                // Sections with CueOut before CueIn add nothing instead of shortening the total.
                total += Math.Max(s.CueOut - s.CueIn, 0);
            }
            // One section or none keeps the current section index; several sections start at 0 and
            // are walked below.
            sectionIndex = count > 1 ? 0 : CurrentSectionIndex;
            relativeSectionPosition = relativeVideoPosition;
            sectionPosition = 0;
            // With a single section or a zero total, the fraction is applied to one section
            // directly and is neither clamped nor split.
            if (count <= 1 || total <= 0)
            {
                IPresenterItemSection current = SectionNavigation.GetSection(sectionIndex);
                if (current != null)
                {
                    sectionPosition = current.CueIn + (long)Math.Round((current.CueOut - current.CueIn) * relativeVideoPosition);
                }
                return;
            }
            // Example: durations 100 and 300 give a total of 400; 0.5 makes target 200, which
            // passes section 0 (200 - 100 = 100) and lands in section 1 at CueIn + 100, a third of
            // it.
            long target = (long)Math.Round(total * Math.Min(Math.Max(relativeVideoPosition, 0), 1));
            for (int i = 0; i < count; i++)
            {
                IPresenterItemSection s = SectionNavigation.GetSection(i);
                long duration = Math.Max(s.CueOut - s.CueIn, 0);
                // A target exactly at a section's end stays in that section; the last section
                // takes any remainder, capped to its duration.
                if (target <= duration || i == count - 1)
                {
                    sectionIndex = i;
                    long offset = Math.Min(target, duration);
                    sectionPosition = s.CueIn + offset;
                    relativeSectionPosition = duration == 0 ? 0 : (double)offset / duration;
                    return;
                }
                target -= duration;
            }
        }

        public int GetEnabledViewIndex(IPresenterItemSection section)
        {
            return m_videoPlayerInterfaceProvider.VideoPlayer.GetEnabledViewIndex(section);
        }

        /// <summary>The view indices of the current section, at most SetMaxViewCount of them.</summary>
        public int[] AvailableSectionViews
        {
            get
            {
                IPresenterItemSection section = CurrentSection;
                int[] views = section == null ? new int[0] : section.ViewIndices;
                // Example: views [0, 1, 2] with a maximum of 2 give [0, 1]; with no current
                // section the result is empty.
                if (views.Length <= m_maxViewCount)
                {
                    return views;
                }
                int[] result = new int[m_maxViewCount];
                Array.Copy(views, result, m_maxViewCount);
                return result;
            }
        }

        public int EnabledSectionViewIndex
        {
            get { return m_enabledSectionViewIndex; }
            set
            {
                m_enabledSectionViewIndex = value;
                RaisePropertyChanged("EnabledSectionViewIndex");
            }
        }

        public void SetMaxViewCount(int maxViewCount)
        {
            // Any value below 1, such as 0 or -3, becomes 1.
            m_maxViewCount = Math.Max(maxViewCount, 1);
            RaisePropertyChanged("AvailableSectionViews");
        }

        #endregion

        #region Document

        public void Activate(bool activate)
        {
            // Repeating the current value does nothing, so Connect and Disconnect run only on a
            // real change.
            if (m_isActivated == activate)
            {
                return;
            }
            m_isActivated = activate;
            if (activate)
            {
                m_videoPlayerInterfaceProvider.VideoPlayer.Connect();
            }
            else
            {
                m_videoPlayerInterfaceProvider.VideoPlayer.Disconnect();
            }
            RaisePropertyChanged("IsActivated");
        }

        public void OpenDocument(IPresenterItemDocument document)
        {
            OpenDocument(document, null, PlayModeEnum.Normal);
        }

        /// <summary>
        /// Loads the document into the player and goes to the item the reference names (a sector
        /// or a section; else its first section), playing when the mode or the playback settings say so.
        /// </summary>
        public void OpenDocument(IPresenterItemDocument document, DCPReference initContentReference, PlayModeEnum playMode)
        {
            // The special sector is cleared before the document is swapped, so its play range is
            // reset on the old document's section.
            ClearSpecialSector();
            m_document = document;
            m_playMode = playMode;
            // The player builds its section and sector maps on Reset, so each document starts on a reset player.
            m_videoPlayerInterfaceProvider.VideoPlayer.Reset();
            m_videoPlayerInterfaceProvider.VideoPlayer.SetDocument(document);
            // A fresh store and a null key make UpdateViewBox load the new document's first view
            // without saving the old view into the new store.
            m_viewBoxManagerStore = new ViewBoxManagerStore();
            m_viewBoxKey = null;
            UpdateViewBox();
            RebuildTimelineSectionViewModels();

            // The reference is resolved only when both a document and a reference are given.
            IPresenterItem item = (document == null || initContentReference == null) ? null : PIHelper.FindPresenterItem(initContentReference, document);
            if (item is IPresenterItemSector)
            {
                // The filter is bypassed, so the referenced sector opens even if AcceptsSector
                // would reject it.
                GotoSector((IPresenterItemSector)item, playMode, false);
            }
            else if (item is IPresenterItemSection)
            {
                GotoSection((IPresenterItemSection)item, playMode);
            }
            else if (document != null && document.SectionList != null && document.SectionList.Count > 0)
            {
                // A reference to no section or sector opens on the first section (the current
                // section that positions are relative to).
                GotoSection(document.SectionList[0], playMode);
            }
            else if (document != null && (playMode == PlayModeEnum.AutoPlayWholeDocument || playMode == PlayModeEnum.LoopPlay ||
                     playMode == PlayModeEnum.FollowLive || (m_playbackSettings != null && m_playbackSettings.AutoPlay)))
            {
                // Reached only for a document without sections: then the auto-play modes and the
                // playback setting start playback directly.
                Play();
            }
            RaisePropertyChanged("IsDocumentLoaded");
            RaisePropertyChanged("IsReady");
            RaisePropertyChanged("CurrentSection");
        }

        public void CloseDocument()
        {
            if (m_document == null)
            {
                return;
            }
            // Stop comes before the player reset, and single sector mode is switched off so the
            // next document starts without it.
            Stop();
            ClearSpecialSector();
            m_singleSector = null;
            SectionNavigation.IsSingleSectorMode = false;
            m_videoPlayerInterfaceProvider.VideoPlayer.Reset();
            m_document = null;
            m_playMode = PlayModeEnum.None;
            ClearTimelineSectionViewModels();
            RaisePropertyChanged("IsDocumentLoaded");
            RaisePropertyChanged("IsReady");
            RaisePropertyChanged("CurrentSection");
        }

        /// <summary>
        /// The view box manager shows the current section's enabled view: each view keeps its zoom in
        /// the store, its original view box being its drawing document's (else its media's).
        /// </summary>
        private void UpdateViewBox()
        {
            IViewBoxManager viewBoxManager = ViewBoxManager;
            IPresenterItemSection section = CurrentSection;
            if (viewBoxManager == null || section == null)
            {
                return;
            }
            int viewIndex = GetEnabledViewIndex(section);
            string key = m_viewBoxManagerStore.ComputeKey(CurrentSectionIndex, viewIndex);
            // A null key, or the key already loaded, leaves the view box manager as it is, so
            // repeated section events keep the current zoom.
            if (key == null || key == m_viewBoxKey)
            {
                return;
            }
            if (m_viewBoxKey != null)
            {
                // The outgoing view's zoom is saved under its own key before the new one is
                // loaded, so returning to it later restores that zoom.
                m_viewBoxManagerStore.Save(m_viewBoxKey, viewBoxManager);
            }
            // A new entry starts from the view's drawing document, else from the media properties;
            // an existing entry keeps its saved zoom.
            m_viewBoxManagerStore.CreateEntryIfRequired(key, section.GetViewDrawingDocument(viewIndex), section.MediaProperties);
            m_viewBoxManagerStore.Load(key, viewBoxManager);
            m_viewBoxKey = key;
        }

        public void RepaintVideo()
        {
            m_videoPlayerInterfaceProvider.VideoPlayer.RepaintVideo();
        }

        #endregion

        #region Transport

        /// <summary>
        /// Plays; outside a presented sector the play ranges are reset first (when enabled), and a
        /// position outside the current play range goes to its start (when constrained).
        /// </summary>
        public void Play()
        {
            IPresenterItemSection section = CurrentSection;
            if (section != null)
            {
                ISectionPlayRange playRange = m_videoPlayerInterfaceProvider.SectionPlayRange;
                // With no presented sector the play ranges are cleared; with one, the range
                // GotoSector set for it stays in force.
                if (IsResetPlayRangeOnPlayEnabled && m_specialSector == null)
                {
                    playRange.ResetPlayRangeOnAllSections();
                }
                else if (MustConstrainVideoPositionToPlayRangeOnPlay && playRange.IsPlayRangeValid(section))
                {
                    // The extreme defaults are what the position is compared against if
                    // GetPlayRange leaves them unchanged.
                    long cueIn = long.MinValue, cueOut = long.MaxValue;
                    playRange.GetPlayRange(section, ref cueIn, ref cueOut);
                    long position = VideoPosition;
                    // The range is half-open: with a range of 100 to 500, position 500 or 50 goes
                    // back to 100, while 499 plays on.
                    if (position < cueIn || position >= cueOut)
                    {
                        Transport.SetVideoPosition(cueIn, SetPositionPlayMode.None, PositioningMode.MainNavigation, VideoPositionRoundingMode.Fine);
                    }
                }
            }
            // If the transport cannot play, the call does nothing, though a play range reset above
            // has already taken effect.
            if (Transport.CanPlay)
            {
                Transport.Play();
            }
        }

        public void Pause()
        {
            if (Transport.CanPause)
            {
                Transport.Pause();
            }
        }

        public void Stop()
        {
            if (Transport.CanStop)
            {
                Transport.Stop();
            }
        }

        public void TogglePlayPause()
        {
            if (IsPlaying)
            {
                Pause();
            }
            else
            {
                Play();
            }
        }

        public void StepFrames(int frameCount, PositioningMode positioningMode)
        {
            // Steps only when the transport allows that frame count; otherwise the call does
            // nothing.
            if (Transport.CanStepFrames(frameCount))
            {
                Transport.StepFrames(frameCount, positioningMode);
            }
        }

        public void SetVideoPosition(long videoPosition, SetPositionPlayMode playMode)
        {
            // Defaults to main navigation; both overloads position with fine rounding.
            SetVideoPosition(videoPosition, playMode, PositioningMode.MainNavigation);
        }

        public void SetVideoPosition(long videoPosition, SetPositionPlayMode playMode, PositioningMode positioningMode)
        {
            Transport.SetVideoPosition(videoPosition, playMode, positioningMode, VideoPositionRoundingMode.Fine);
        }

        public void SetRelativeVideoPosition(double relativeVideoPosition, PositioningMode positioningMode)
        {
            IPresenterItemSection section = CurrentSection;
            if (section == null)
            {
                return;
            }
            // Example: CueIn 0, CueOut 1000 and 0.5 give 500; a fraction of 1 gives 1000, which
            // the next line pulls back to the last frame.
            long videoPosition = section.CueIn + (long)Math.Round((section.CueOut - section.CueIn) * relativeVideoPosition);
            // The section's end is past its last frame (the player takes no position there), so 1
            // is the last frame (Floor takes a position one short of a frame as that frame).
            videoPosition = Math.Min(videoPosition, Transport.RoundVideoPosition(section.CueOut - 2, VideoPositionRoundingMode.Floor));
            Transport.SetVideoPosition(videoPosition, SetPositionPlayMode.None, positioningMode, VideoPositionRoundingMode.Fine);
        }

        /// <summary>
        /// Moves by offset, kept inside the current section; in a live replay the position stays
        /// liveOffset behind the section's end.
        /// </summary>
        public void JumpInCurrentSection(long offset, long liveOffset, PlayModeEnum playMode)
        {
            IPresenterItemSection section = CurrentSection;
            if (section == null)
            {
                return;
            }
            // Example: CueIn 0, CueOut 1000, live offset 200, position 700 and offset 300 give a
            // wanted 1000, capped at end 800.
            long end = IsLiveReplay ? section.CueOut - liveOffset : section.CueOut;
            // An offset of long.MaxValue (the tagger's jump to live) goes to the end, without the sum overflowing.
            long wanted = offset > 0 && VideoPosition > long.MaxValue - offset ? long.MaxValue : VideoPosition + offset;
            // Taking the larger of end and CueIn keeps the bound inside the section when the live
            // offset exceeds the section's length; the target then becomes CueIn.
            long target = Math.Max(section.CueIn, Math.Min(wanted, Math.Max(end, section.CueIn)));
            Transport.SetVideoPosition(target, SetPositionPlayMode.None, PositioningMode.MainNavigation, VideoPositionRoundingMode.Fine);
        }

        #endregion

        #region Navigation

        public IPresenterItemSector SpecialSector
        {
            get { return m_specialSector; }
        }

        public IPresenterItemSector SingleSector
        {
            get { return m_singleSector; }
        }

        public bool IsSingleSectorMode
        {
            get { return SectionNavigation.IsSingleSectorMode; }
        }

        public void GotoSection(IPresenterItemSection section, PlayModeEnum playMode)
        {
            if (section == null)
            {
                return;
            }
            ClearSpecialSector();
            // Clearing the special sector first resets its play range before the navigation moves
            // away.
            SectionNavigation.GotoSection(section, IsPlayingMode(playMode), PositioningMode.MainNavigation);
        }

        /// <summary>
        /// Presents the sector: the player goes to it (playing it in a playing mode) and it becomes
        /// the special sector, its section's play range set to it while it plays.
        /// </summary>
        public void GotoSector(IPresenterItemSector sector, PlayModeEnum playMode, bool useNavigationFilter = true)
        {
            if (sector == null || (useNavigationFilter && !AcceptsSector(sector)))
            {
                return;
            }
            bool play = IsPlayingMode(playMode);
            // The sector becomes the special sector even when not playing; its play range is set
            // only when playing, with a nonzero duration and a parent section.
            m_specialSector = sector;
            if (play && sector.IsDurationNotZero && sector.ParentSection != null)
            {
                m_videoPlayerInterfaceProvider.SectionPlayRange.SetPlayRange(sector.ParentSection, sector.CueIn, sector.CueOut, false);
            }
            SectionNavigation.GotoSector(sector, play, true, true);
            RaisePropertyChanged("SpecialSector");
            RaiseCanExecuteChanged(GotoPrevSectorCommand);
            RaiseCanExecuteChanged(GotoNextSectorCommand);
        }

        public void SetSingleSector(IPresenterItemSector sector, PlayModeEnum playMode)
        {
            m_singleSector = sector;
            // A null sector turns single sector mode off; the GotoSector call below then returns
            // at once.
            SectionNavigation.IsSingleSectorMode = sector != null;
            RaisePropertyChanged("SingleSector");
            RaisePropertyChanged("IsSingleSectorMode");
            // A document opened to play plays its single sector (a playlist its first item).
            GotoSector(sector, IsPlayingMode(m_playMode) ? m_playMode : playMode, false);
        }

        public void ClearSpecialSector()
        {
            if (m_specialSector == null)
            {
                return;
            }
            // The parent section is taken before the field is cleared, so its play range can still
            // be reset.
            IPresenterItemSection section = m_specialSector.ParentSection;
            m_specialSector = null;
            SectionNavigation.ClearCurrentSector();
            if (section != null)
            {
                m_videoPlayerInterfaceProvider.SectionPlayRange.ResetPlayRange(section);
            }
            RaisePropertyChanged("SpecialSector");
        }

        /// <summary>The next sector that the navigation filter accepts, after the current position.</summary>
        public bool CanGotoNextSector
        {
            get { return m_document != null && SectionNavigation.GetNextSector(false, this) != null; }
        }

        public bool CanGotoPrevSector
        {
            get { return m_document != null && SectionNavigation.GetPrevSector(false, this) != null; }
        }

        public void GotoNextSector()
        {
            // Keeps playing when already playing, else only shows the sector's frame; with no next
            // sector GotoSector returns and nothing changes.
            GotoSector(SectionNavigation.GetNextSector(false, this), IsPlaying ? PlayModeEnum.Play : PlayModeEnum.PlayFrame);
        }

        public void GotoPrevSector()
        {
            GotoSector(SectionNavigation.GetPrevSector(false, this), IsPlaying ? PlayModeEnum.Play : PlayModeEnum.PlayFrame);
        }

        public void SetPlayRange(IPresenterItemSection section, long cueIn, long cueOut)
        {
            m_videoPlayerInterfaceProvider.SectionPlayRange.SetPlayRange(section, cueIn, cueOut, true);
            int index = GetSectionIndex(section);
            // The timeline entry is updated only when the section's index lies within the list;
            // the player's range is set either way.
            if (index >= 0 && index < m_timelineSectionViewModelList.Count)
            {
                m_timelineSectionViewModelList[index].PlayRangeCueIn = cueIn;
                m_timelineSectionViewModelList[index].PlayRangeCueOut = cueOut;
            }
        }

        public void GetPlayRange(IPresenterItemSection section, ref long cueIn, ref long cueOut)
        {
            m_videoPlayerInterfaceProvider.SectionPlayRange.GetPlayRange(section, ref cueIn, ref cueOut);
        }

        private static bool IsPlayingMode(PlayModeEnum playMode)
        {
            switch (playMode)
            {
                // These modes only position or display; any other value, such as Play, PlayMulti
                // or LoopPlay, counts as playing.
                case PlayModeEnum.None:
                case PlayModeEnum.PlayFrame:
                case PlayModeEnum.SetPosition:
                case PlayModeEnum.Select:
                case PlayModeEnum.DisplayDocument:
                case PlayModeEnum.DrawingDocument:
                    return false;
                default:
                    return true;
            }
        }

        #endregion

        #region Timeline sections

        private void RebuildTimelineSectionViewModels()
        {
            // Old entries are disposed first; without a document the list stays empty.
            ClearTimelineSectionViewModels();
            if (m_document == null)
            {
                return;
            }
            int count = SectionNavigation.GetSectionCount();
            for (int i = 0; i < count; i++)
            {
                IPresenterItemSection section = SectionNavigation.GetSection(i);
                // Each entry is given the download manager the player keeps for its section.
                IProgressiveDownloadManager downloadManager = m_videoPlayerInterfaceProvider.VideoPlayer.GetProgressiveDownloadManager(section);
                m_timelineSectionViewModelList.Add(new TimelineSectionViewModel(section, downloadManager));
            }
        }

        private void ClearTimelineSectionViewModels()
        {
            foreach (ITimelineSectionViewModel timelineSection in m_timelineSectionViewModelList)
            {
                timelineSection.Dispose();
            }
            m_timelineSectionViewModelList.Clear();
        }

        #endregion

        #region Commands

        private void InitCommandBindings()
        {
            // Each execute handler marks the command handled, and CanExecute mirrors the matching
            // Can property.
            AddLocalCommandBinding(PlayerCommands.TogglePlayPauseCommand, (s, e) => { TogglePlayPause(); e.Handled = true; }, (s, e) => e.CanExecute = CanTogglePlayPause);
            AddLocalCommandBinding(PlayerCommands.GotoNextSectorCommand, (s, e) => { GotoNextSector(); e.Handled = true; }, (s, e) => e.CanExecute = CanGotoNextSector);
            AddLocalCommandBinding(PlayerCommands.GotoPrevSectorCommand, (s, e) => { GotoPrevSector(); e.Handled = true; }, (s, e) => e.CanExecute = CanGotoPrevSector);
        }

        #endregion

        #region Player events

        private void OnVideoPositionChanged(object sender, VideoEventArgs e)
        {
            // One position change refreshes every property derived from the position.
            RaisePropertyChanged("VideoPosition");
            RaisePropertyChanged("VideoFieldPosition");
            RaisePropertyChanged("ComposerPosition");
            RaisePropertyChanged("RelativeVideoPosition");
        }

        private void OnTransportStateChanged(object sender, VideoEventArgs e)
        {
            RaisePropertyChanged("IsPlaying");
            RaisePropertyChanged("IsPaused");
            RaisePropertyChanged("IsReady");
            RaisePropertyChanged("PlayPauseState");
            RaisePropertyChanged("PlayPauseStateBool");
            RaisePropertyChanged("CanTogglePlayPause");
            RaiseCanExecuteChanged(TogglePlayPauseCommand);
        }

        private void OnCurrentSectionChanged(object sender, VideoEventArgs e)
        {
            // The view box follows the new section's enabled view before the section properties
            // are announced.
            UpdateViewBox();
            RaisePropertyChanged("CurrentSection");
            RaisePropertyChanged("SectionDuration");
            RaisePropertyChanged("AvailableSectionViews");
            RaiseCanExecuteChanged(GotoPrevSectorCommand);
            RaiseCanExecuteChanged(GotoNextSectorCommand);
        }

        private void OnSectionCountChanged(object sender, VideoEventArgs e)
        {
            // Rebuilding disposes the old entries, so holders of earlier entries must take the new
            // list.
            RebuildTimelineSectionViewModels();
            RaisePropertyChanged("TimelineSectionViewModelList");
        }

        /// <summary>
        /// The end of a presented sector ends it (or, in multi play, goes on to the next accepted
        /// one); the end of the last section pauses when asked to.
        /// </summary>
        private void OnSectionCueOutReached(object sender, VideoEventArgs e)
        {
            if (m_specialSector != null)
            {
                // The event is copied to a local before the null check, so a handler removed in
                // between is not invoked.
                CueOutReachedHandler sectorHandler = CurrentSectorCueOutReached;
                if (sectorHandler != null)
                {
                    sectorHandler();
                }
                if (m_isMultiPlay)
                {
                    // In multi play the next accepted sector is presented; GotoSector replaces the
                    // special sector and sets the new range.
                    IPresenterItemSector next = SectionNavigation.GetNextSector(false, this);
                    if (next != null)
                    {
                        GotoSector(next, PlayModeEnum.PlayMulti);
                        return;
                    }
                }
                // With no next sector, or outside multi play, the player pauses and the special
                // sector stays set.
                Pause();
                return;
            }
            // Without a special sector only the end of the last section matters; cue outs of
            // earlier sections pass on.
            if (!SectionNavigation.CanGotoNextSection)
            {
                if (PauseOnLastSectionCueOutReached)
                {
                    Pause();
                }
                CueOutReachedHandler handler = LastSectionCueOutReached;
                if (handler != null)
                {
                    handler();
                }
            }
        }

        private void OnPlayToVideoPositionReached(object sender, VideoEventArgs e)
        {
            PlayToSectorReachedHandler handler = PlayToSectorReached;
            // Raised only while a sector is presented, and passes that sector.
            if (handler != null && m_specialSector != null)
            {
                handler(m_specialSector);
            }
        }

        private void OnMediaFailed(object sender, VideoExceptionEventArgs e)
        {
            VideoExceptionEventHandler handler = ErrorOccurred;
            if (handler != null)
            {
                // The player's arguments are passed on unchanged, with this view model as sender.
                handler(this, e);
            }
        }

        #endregion
    }
}
