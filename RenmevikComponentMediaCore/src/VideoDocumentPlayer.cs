/*
 * Turns a presenter document (a match, a playlist or a direct storyboard) into a single
 * composition timeline for a video composer, and exposes that composer as a section-aware player.
 * Loading lays the document's sections end to end as VideoCompositionSection objects whose Start
 * and End are composer positions, indexes them through m_sectionIndexMap and m_sectors, and hands
 * the drawing document to the composer. Transport calls go on to the composer, with
 * section-relative positions shifted by the current section's Start. Composer events are relayed,
 * and model change events grow, shrink, move or refresh sections on the timeline. Reset has to run
 * before SetDocument, because it creates the section collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Model.Presenter;
using Renmevik.Model.Drawing;
using Renmevik.Model.Data;
using Renmevik.Library.Base;
using Renmevik.Math;
using Renmevik.Model.Session;
using IDocument = Renmevik.Model.Drawing.IDocument;

namespace Renmevik.Component.MediaCore
{
    public partial class VideoDocumentPlayer : DisposableObject, IVideoPlayerInterfaceProvider, IVideoPlayer, IDocumentLocking, IVideoPlayerTransportBasic, IVideoPlayerEvents, IVideoControlEvents, IVideoElementEvents, ISectionNavigation, ISectionPlayRange, IVideoPlayerLive, IVideoElementFullscreen
    {
        /// <summary>
        /// The composer is stored twice, once as IVideoComposer and once as the basic transport, so
        /// the assignment to m_transportBasic compiles only because IVideoComposer also provides
        /// IVideoPlayerTransportBasic. m_sections, m_sectionIndexMap and m_sectors stay null here.
        /// ResetInternal creates them, and the loaders add to them, so a Reset comes before the
        /// first SetDocument.
        /// </summary>
        public VideoDocumentPlayer(IVideoComposer videoComposer, ICompositionView compositionView)
        {
            m_videoComposer = videoComposer;
            m_transportBasic = videoComposer;
            m_compositionView = compositionView;

            // The live video map is created once, here, and ResetInternal never replaces it.
            // Capture devices enabled through EnableLiveVideo therefore stay enabled across Reset
            // and across document changes.
            m_liveVideoNodeMap = new Dictionary<string, ILiveVideoNode>();
            m_virtualComposerPosition = -1;
        }

        #region IDisposable Members

        protected override void DisposeDerived()
        {
            // The composer's drawing document is detached before the handlers and section state
            // are removed. The composer is disposed last, after any disconnect.
            m_videoComposer.SetDrawingDocument(null);

            // Handlers are removed while the collections still exist, because
            // UnregisterSectorEvents walks m_sectors and UnregisterSectionEvents walks m_sections.
            // If the maps were cleared first, these loops would find nothing and the model objects
            // would keep calling into this player.
            UnregisterSectorEvents();
            UnregisterSectionEvents();
            UnregisterDocumentEvents();

            // After the maps are set to null, the late-event guards in sector_PropertyChanged,
            // sector_ViewPropertyChanged and section_PropertyChanged see null and return.
            // ComputeSectionIndexMap also returns early on a null map.
            if (m_sectors is not null)
            {
                m_sectors.Clear();
                m_sectors = null;
            }
            if (m_sections is not null)
            {
                m_sections.Clear();
                m_sections = null;
            }
            if (m_sectionIndexMap is not null)
            {
                m_sectionIndexMap.Clear();
                m_sectionIndexMap = null;
            }
            if (m_isConnected)
            {
                Disconnect();
            }
            m_videoComposer.Dispose();
            // Both references to the composer are cleared together, because they point at the same
            // object. Any later transport call then fails on the null field and never reaches the
            // disposed composer.
            m_videoComposer = null;
            m_transportBasic = null;
        }

        #endregion

        /// <summary>
        /// Returns null when there is no current section (index -1) or when no document has been
        /// loaded.
        /// </summary>
        public VideoCompositionSection GetCurrentVideoCompositionSection()
        {
            return GetVideoCompositionSection(m_currentSectionIndex);
        }

        /// <summary>
        /// The bounds check lets callers pass the -1 that GetSectionIndex returns for an unknown
        /// section and get null back, so a lookup chain such as
        /// GetVideoCompositionSection(GetSectionIndex(section)) needs only one null test at its
        /// end.
        /// </summary>
        protected VideoCompositionSection GetVideoCompositionSection(int sectionIndex)
        {
            if (m_sections is null)
            {
                return null;
            }
            if (sectionIndex < 0 || sectionIndex >= m_sections.Count)
            {
                return null;
            }
            return m_sections[sectionIndex];
        }

        #region Events, including from IVideoPlayerEvents

        /// <summary>
        /// These four events are raised by the player itself, and CreateVideoEventArgs gives them
        /// null args. The events declared below them are relays of the composer's events and carry
        /// the composer's args, with this player as the sender.
        /// </summary>
        public event VideoEventHandler SectionCountChanged;
        public event VideoEventHandler SectionDurationChanged;
        public event VideoEventHandler CurrentSectionChanged;
        public event VideoEventHandler CurrentSectorChanged;
        
        // From IVideoPlayerEvents
        public event VideoEventHandler VolumeChanged;
        public event VideoEventHandler PreloadNextDocumentSuggested;

        
        // --------- From IVideoControlEvents
        
        public event VideoEventHandler TimelineChanged;
        public event VideoEventHandler VideoPositionChanged;
        public event VideoEventHandler VideoDurationChanged;
        public event VideoEventHandler InvalidVideoPositionRequested;
        public event VideoEventHandler PendingVideoPositionReached;
        public event VideoEventHandler PlayToVideoPositionReached;
        public event VideoEventHandler SectionCueOutReached;


        // --------- From IVideoElementEvents

        public event VideoEventHandler MediaReady;
        public event VideoEventHandler MediaOpened;
        /// <summary>
        /// MediaFailed uses an exception-carrying delegate type, so its forwarder invokes it
        /// directly and does not go through RaiseEvent, which accepts only VideoEventHandler.
        /// </summary>
        public event VideoExceptionEventHandler MediaFailed;
        public event VideoEventHandler TransportStateChanged;
        public event VideoEventHandler BufferingProgressChanged;
        public event VideoEventHandler DownloadProgressChanged;

        #endregion

        #region From IVideoPlayer, also see below

        
        /// <summary>
        /// Both Connect and Disconnect delegate to virtual methods, so a derived player can attach
        /// or detach extra handlers around the ones set up here.
        /// </summary>
        public void Connect()
        {
            ConnectInternal();
        }
        
        public void Disconnect()
        {
            DisconnectInternal();
        }
         
        /// <summary>
        /// Most transport getters below test this flag and return fixed defaults while
        /// disconnected, so callers can query the player at any time without reaching the composer.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return m_isConnected;
            }
        }

        #endregion

        /// <summary>
        /// Called by Reset. It leaves the composer and live video nodes alone and puts the player
        /// back to "no document, no sections, no current section or sector".
        /// </summary>
        private void ResetInternal()
        {
            // The drawing document is detached both before and after the state is cleared, so the
            // composer never keeps a document whose sections are gone.
            if (IsConnected)
            {
                m_videoComposer.SetDrawingDocument(null);
            }
            // The three unregister calls run before m_document and the collections are replaced,
            // because each one walks the current document or section list to find what to detach
            // from.
            UnregisterSectionEvents();
            UnregisterSectorEvents();
            UnregisterDocumentEvents();
            m_document = null;
            // Fresh, empty collections are created here and not set to null. Every loader and
            // lookup after a Reset therefore finds usable containers.
            m_sections = new List<VideoCompositionSection>();
            m_sectionIndexMap = new Dictionary<IPresenterItemSection, int>();
            m_sectors = new Dictionary<IPresenterItemSector, VideoCompositionSector>();
            // The trailer flag steers m_videoComposer_VideoDurationChanged into its trailer
            // branch, so it is cleared together with the document it described.
            m_documentIsTrailer = false;
            m_currentSectionIndex = -1;
            // ClearCurrentSector also resets the composer's SpecialPosition. It touches the
            // composer even when the player is disconnected.
            ClearCurrentSector();
            m_drawingDocument = null;
            if (IsConnected)
            {
                m_videoComposer.SetDrawingDocument(null);
            }
        }

        /// <summary>
        /// Adds the notifications to ResetInternal. Listeners are told that the section count and
        /// the current sector changed, both with null args, after the state is already empty.
        /// </summary>
        public void Reset()
        {
            ResetInternal();
            RaiseEvent(SectionCountChanged, this, null);
            RaiseEvent(CurrentSectorChanged, this, null);
        }
        
        /// <summary>
        /// A null document matches none of the type tests and ends in the final exception. When a
        /// document implements more than one of these interfaces, the first matching branch wins,
        /// so a match is never loaded as a playlist.
        /// </summary>
        public void SetDocument(IPresenterItemDocument document)
        {
            // A match that holds a storyboard is rejected. The storyboard types are checked after
            // the match type.
            if (document is IPresenterItemMatch)
            {
                IPresenterItemMatch match = document as IPresenterItemMatch;
                if (match.IsContainerForStoryboard)
                {
                    throw new MediaComponentException("VideoDocumentPlayer.SetDocument: match.IsContainerForStoryboard");
                }
                SetMatch(match);
            }
			else if (document is IDirectStoryboard)
			{
                IDirectStoryboard storyboard = document as IDirectStoryboard;
                SetDirectStoryboard(storyboard);
            }
            else if (document is Model.Presenter.IStoryboard)
            {
                Model.Presenter.IStoryboard storyboard = document as Model.Presenter.IStoryboard;
                SetStoryboard(storyboard);
            }
            else if (document is IPlaylistBase)
            {
                IPlaylistBase playlistBase = document as IPlaylistBase;
                SetPlaylistBase(playlistBase);
            }
            else
            {
                throw new MediaComponentException("VideoDocumentPlayer.SetDocument: Match or Storyboard or DirectStoryboard expected");
            }
        }
        /// <summary>
        /// Only matches are preloaded, and only their first scene is prepared in the composer. Any
        /// other document type is ignored without an error.
        /// </summary>
        public void PreloadDocument(IPresenterItemDocument document)
        {
            if (document is IPresenterItemMatch)
            {
                PreloadMatch((document as IPresenterItemMatch));
            }
        }
        /// <summary>
        /// A null configuration is ignored before anything is touched. A negative section index
        /// applies the configuration to each loaded section in turn; otherwise only the given
        /// section changes.
        /// </summary>
        public void SetViewConfiguration(int sectionIndex, ViewConfiguration viewConfiguration)
        {
            if (viewConfiguration is null)
            {
                return;
            }
            if (sectionIndex < 0)
            {
                for (int i = 0; i < m_sections.Count; i++)
                {
                    VideoCompositionSection videoCompositionSection = GetVideoCompositionSection(i);
                    videoCompositionSection.SetViewConfiguration(viewConfiguration);
                }
            }
            else
            {
                VideoCompositionSection videoCompositionSection = GetVideoCompositionSection(sectionIndex);
                videoCompositionSection.SetViewConfiguration(viewConfiguration);
            }

            // After a view change the composer's frame rate is recomputed and its timeline object
            // flags are refreshed. UpdateCompositionFrameRate picks the rate from the number of
            // views in the current section.
            UpdateCompositionFrameRate();
            m_videoComposer.UpdateTimelineObjectFlags();
        }

        /// <summary>
        /// returns -1 if there is no section
        /// </summary>
        public int GetEnabledViewIndex(IPresenterItemSection section)
        {
            int sectionIndex = GetSectionIndex(section);
            VideoCompositionSection videoCompositionSection = GetVideoCompositionSection(sectionIndex);
            if (videoCompositionSection is not null)
            {
                // An unknown section gives index -1, then a null composition section, and the
                // method falls through to -1.
                int viewIndex = videoCompositionSection.GetEnabledSectionViewIndex();
                return viewIndex;
            }
            return -1;
        }

        /// <summary>
        /// The section is taken from the sector's ParentSection. A sector whose section is not
        /// loaded in this player yields null and not an exception.
        /// </summary>
        public IDocument GetCompositionDrawingDocument(IPresenterItemSector sector, int viewIndex, bool absoluteTimeline)
		{
            IPresenterItemSection section = sector.ParentSection;
            int sectionIndex= GetSectionIndex(section);
            VideoCompositionSection vcSection = GetVideoCompositionSection(sectionIndex);
            if (vcSection is not null)
            {
                IDocument document = vcSection.GetCompositionDrawingDocument(sector, viewIndex, absoluteTimeline);
                return document;
            }
            return null;
		}

        /// <summary>
        /// Repaint requests are dropped while disconnected, so a model change arriving after
        /// Disconnect cannot make the composer draw.
        /// </summary>
        public void RepaintVideo()
        {
            if (IsConnected)
            {
                m_videoComposer.RepaintVideo();
            }
        }

        public void RepaintVideo(bool bAsync)
        {
            if (IsConnected)
            {
                m_videoComposer.RepaintVideo(bAsync);
            }
        }

        /// <summary>
        /// The &amp;&amp; short-circuit keeps the composer from being asked while the player is
        /// disconnected.
        /// </summary>
        public bool IsVideoReady()
        {
            return IsConnected && m_videoComposer.IsVideoReady();
        }

		/// <summary>
		/// Only sections built as VideoCompositionScene can have a default video node. A section of
		/// another composition type, or a scene without that node, yields null, as does an unknown
		/// section.
		/// </summary>
		public IProgressiveDownloadManager GetProgressiveDownloadManager(IPresenterItemSection section)
		{
            int sectionIndex = GetSectionIndex(section);
            VideoCompositionSection videoCompositionSection = GetVideoCompositionSection(sectionIndex);
            VideoCompositionScene videoCompositionScene = videoCompositionSection as VideoCompositionScene;
            if (videoCompositionScene is not null && videoCompositionScene.DefaultVideoNodeId is not null)
            {
                IProgressiveDownloadManager progressiveDownloadManager = m_videoComposer.GetProgressiveDownloadManager(videoCompositionScene.DefaultVideoNodeId);
                return progressiveDownloadManager;
            }
			return null;
		}

        /// <summary>
        /// Lock the document in order to ensure that only 1 drawing thread can interact with the document at a time
        /// </summary>
        /// <param name="obj">You can specify null if this is your generic lock for updating part of the doc</param>
        public void LockDocument(IObjectBase obj)
        {
            (m_videoComposer as IDocumentLocking).LockDocument(obj);
        }

        /// <summary>
        /// Pairs with LockDocument. Both go to the composer through its IDocumentLocking interface,
        /// so each LockDocument needs a matching UnlockDocument with the same object.
        /// </summary>
        public void UnlockDocument(IObjectBase obj)
        {
            (m_videoComposer as IDocumentLocking).UnlockDocument(obj);
        }


        // --------------------- IVideoPlayer more

        public bool IsVideoElementFullscreen
        {
            get
            {
                // The fullscreen state is read live from the composer and is not cached here. The
                // changed event is relayed by m_videoComposer_VideoElementFullscreenChanged.
                return (m_videoComposer as IVideoElementFullscreen).IsVideoElementFullscreen;
            }
        }

        public event VideoElementFullscreenChangedHandler VideoElementFullscreenChanged;

        /// <summary>
        /// Attaches a forwarder to each composer event, plus the view-box handler on the
        /// composition view. The connected flag is set only after all handlers are in place, so the
        /// getters start reporting live composer values only once events can arrive.
        /// </summary>
        public virtual void ConnectInternal()
        {
            m_videoComposer.VolumeChanged += new VideoEventHandler(m_videoComposer_VolumeChanged);
            m_videoComposer.PreloadNextDocumentSuggested += new VideoEventHandler(m_videoComposer_PreloadNextDocumentSuggested);

            m_videoComposer.TimelineChanged += new VideoEventHandler(m_videoComposer_TimelineChanged);
            m_videoComposer.VideoPositionChanged += new VideoEventHandler(m_videoComposer_VideoPositionChanged);
            m_videoComposer.VideoDurationChanged += new VideoEventHandler(m_videoComposer_VideoDurationChanged);
            m_videoComposer.InvalidVideoPositionRequested += new VideoEventHandler(m_videoComposer_InvalidVideoPositionRequested);
            m_videoComposer.PendingVideoPositionReached += new VideoEventHandler(m_videoComposer_PendingVideoPositionReached);
            m_videoComposer.PlayToVideoPositionReached += new VideoEventHandler(m_videoComposer_PlayToVideoPositionReached);
            m_videoComposer.SectionCueOutReached += new VideoEventHandler(m_videoComposer_SectionCueOutReached);

            m_videoComposer.MediaReady += new VideoEventHandler(m_videoComposer_MediaReady);
            m_videoComposer.MediaOpened += new VideoEventHandler(m_videoComposer_MediaOpened);
            m_videoComposer.MediaFailed += new VideoExceptionEventHandler(m_videoComposer_MediaFailed);
            m_videoComposer.TransportStateChanged += new VideoEventHandler(m_videoComposer_TransportStateChanged);
            m_videoComposer.BufferingProgressChanged += new VideoEventHandler(m_videoComposer_BufferingProgressChanged);
            m_videoComposer.DownloadProgressChanged += new VideoEventHandler(m_videoComposer_DownloadProgressChanged);

            // SectionBoundaryCrossed is what keeps m_currentSectionIndex in step during playback.
            // Without it, VideoPosition would keep subtracting the Start of a section the composer
            // has already left.
            m_videoComposer.SectionBoundaryCrossed += new SectionBoundaryCrossedHandler(m_videoComposer_SectionBoundaryCrossed);
			m_videoComposer.TimelineObjectChanged += new TimelineObjectChangedHandler(m_videoComposer_TimelineObjectChanged);

            m_videoComposer.VideoElementFullscreenChanged += new VideoElementFullscreenChangedHandler(m_videoComposer_VideoElementFullscreenChanged);
            // ViewBox0Changed drives UpdateSceneFrames. section_PropertyChanged detaches and
            // reattaches this same handler around a view-box reset.
            m_compositionView.ViewBoxManager.ViewBox0Changed += new ViewBoxManagerChangedHandler(ViewBoxManager_ViewBox0Changed);

            m_isConnected = true;
        }

        public virtual void DisconnectInternal()
        {
            // The flag is cleared first, so property getters report the disconnected defaults
            // while the handlers are being removed.
            m_isConnected = false;
            
            // Each removal builds a new delegate. It still removes the handler added in
            // ConnectInternal, because delegates compare equal when both target and method match.
            m_videoComposer.VolumeChanged -= new VideoEventHandler(m_videoComposer_VolumeChanged);
            m_videoComposer.PreloadNextDocumentSuggested -= new VideoEventHandler(m_videoComposer_PreloadNextDocumentSuggested);

            m_videoComposer.TimelineChanged -= new VideoEventHandler(m_videoComposer_TimelineChanged);
            m_videoComposer.VideoPositionChanged -= new VideoEventHandler(m_videoComposer_VideoPositionChanged);
            m_videoComposer.VideoDurationChanged -= new VideoEventHandler(m_videoComposer_VideoDurationChanged);
            m_videoComposer.InvalidVideoPositionRequested -= new VideoEventHandler(m_videoComposer_InvalidVideoPositionRequested);
            m_videoComposer.PendingVideoPositionReached -= new VideoEventHandler(m_videoComposer_PendingVideoPositionReached);
            m_videoComposer.PlayToVideoPositionReached -= new VideoEventHandler(m_videoComposer_PlayToVideoPositionReached);
            m_videoComposer.SectionCueOutReached -= new VideoEventHandler(m_videoComposer_SectionCueOutReached);
            
            m_videoComposer.MediaReady -= new VideoEventHandler(m_videoComposer_MediaReady);
            m_videoComposer.MediaOpened -= new VideoEventHandler(m_videoComposer_MediaOpened);
            m_videoComposer.MediaFailed -= new VideoExceptionEventHandler(m_videoComposer_MediaFailed);
            m_videoComposer.TransportStateChanged -= new VideoEventHandler(m_videoComposer_TransportStateChanged);
            m_videoComposer.BufferingProgressChanged -= new VideoEventHandler(m_videoComposer_BufferingProgressChanged);
            m_videoComposer.DownloadProgressChanged -= new VideoEventHandler(m_videoComposer_DownloadProgressChanged);

            m_videoComposer.SectionBoundaryCrossed -= new SectionBoundaryCrossedHandler(m_videoComposer_SectionBoundaryCrossed);
			m_videoComposer.TimelineObjectChanged -= new TimelineObjectChangedHandler(m_videoComposer_TimelineObjectChanged);

            m_videoComposer.VideoElementFullscreenChanged -= new VideoElementFullscreenChangedHandler(m_videoComposer_VideoElementFullscreenChanged);
			// The view-box handler is detached last, matching the order of ConnectInternal.
			m_compositionView.ViewBoxManager.ViewBox0Changed -= new ViewBoxManagerChangedHandler(ViewBoxManager_ViewBox0Changed);
		}
        #region IVideoPlayerInterfaceProvider Members

        public virtual IVideoPlayer VideoPlayer
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Settings, capabilities and audio playback hand out the composer itself. Calls through
        /// them skip this player's connection checks and its section-relative position mapping,
        /// while VideoPlayer, transport, events and navigation return this.
        /// </summary>
        public virtual IVideoPlayerSettings VideoPlayerSettings
        {
            get
            {
                return m_videoComposer;
            }
        }

        public virtual IVideoPlayerCapabilities VideoPlayerCapabilities
        {
            get
            {
                return m_videoComposer;
            }
        }

        public virtual IVideoPlayerTransportBasic VideoPlayerTransportBasic
        {
            get
            {
                return this;
            }
        }

        public virtual IAudioPlayback AudioPlayback
        {
            get
            {
                return m_videoComposer;
            }
        }

        public virtual IVideoPlayerEvents VideoPlayerEvents
        {
            get
            {
                return this;
            }
        }
        

        public virtual ISectionNavigation SectionNavigation
        {
            get
            {
                return this;
            }
        }

        public virtual ISectionPlayRange SectionPlayRange
        {
            get
            {
                return this;
            }
        }
        public virtual IVideoElementFullscreen VideoElementFullscreen
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Protected access to the same composer the provider properties hand out. The loaders use
        /// it for rounding, frame rate and SetDrawingDocument.
        /// </summary>
        protected IVideoComposer VideoComposer
        {
            get
            {
                return m_videoComposer;
            }
        }
        #endregion

        #region IVideoPlayerTransportBasic Members

        /// <summary>
        /// While disconnected the transport state reads as Unknown, so callers such as
        /// GetAutoCurrentSector never see Playing from a disconnected player.
        /// </summary>
        public TransportState TransportState
        {
            get
            {
                if (IsConnected)
                {
                    return m_transportBasic.TransportState;
                }
                return TransportState.Unknown;
            }
        }

        /// <summary>
        /// Paused is the disconnected default for the last play/pause state.
        /// </summary>
        public TransportState LastPlayPauseState
        {
            get
            {
                if (IsConnected)
                {
                    return m_transportBasic.LastPlayPauseState;
                }
                return TransportState.Paused;
            }
        }

        /// <summary>
        /// Match is the preview source reported while disconnected.
        /// </summary>
        public PreviewSource PreviewSource
        {
            get
            {
                if (IsConnected)
                {
                    return m_transportBasic.PreviewSource;
                }
                return PreviewSource.Match;
            }
        }

        public long VideoPosition
        {
            get
            {
                if (IsConnected)
                {
                    // The current section comes from m_currentSectionIndex and is not looked up
                    // from the composer position. The result is right only while SetCurrentSection
                    // and SectionBoundaryCrossed keep that index in step. Example: composer at
                    // 1050 with a current section starting at 1000 gives 50.
                    VideoCompositionSection section = GetCurrentVideoCompositionSection();
                    long videoPosition = 0;
                    if (section is not null)
                    {
                        long composerPosition = ComposerPosition;
                        // VideoPosition is relative to the current section: composer position
                        // minus the section Start. It is 0 with no current section.
                        videoPosition = composerPosition - section.Start;
                    }
                    return videoPosition;
                }
                return 0;
            }
        }

        public long ComposerPosition
        {
            get
            {
                if (IsConnected)
                {
                    // A non-negative virtual position overrides the composer's position. -1 set in
                    // the constructor means none.
                    if (m_virtualComposerPosition >= 0)
                    {
                        return m_virtualComposerPosition;
                    }
                    // Without a virtual position, the composer's own absolute position is returned
                    // unchanged.
                    long p = m_videoComposer.ComposerPosition;
                    return p;
                }
                return 0;
            }
        }

        /// <summary>
        /// Like ComposerPosition, but it reads the composer's field position. A virtual position
        /// overrides it in the same way, and 0 is returned while disconnected.
        /// </summary>
        public long ComposerFieldPosition
        {
            get
            {
                if (IsConnected)
                {
                    if (m_virtualComposerPosition >= 0)
                    {
                        return m_virtualComposerPosition;
                    }
                    long p = m_videoComposer.ComposerFieldPosition;
                    return p;
                }
                return 0;
            }
        }

        /// <summary>
        /// Here this is simply the section-relative VideoPosition.
        /// </summary>
        public long SmartVideoPosition
        {
            get
            {
                long p = VideoPosition;
                return p;
            }
        }

        /// <summary>
        /// Durations are passed through from the composer as they are, with no section mapping, and
        /// read 0 while disconnected.
        /// </summary>
        public long VideoDuration
        {
            get
            {
                if (IsConnected)
                {
                    return m_transportBasic.VideoDuration;
                }
                return 0;
            }
        }

        public long CompositionDuration
        {
            get
            {
                if (IsConnected)
                {
                    return m_transportBasic.CompositionDuration;
                }
                return 0;
            }
        }

        /// <summary>
        /// Unlike most members, the playback rate has no connection check. It reads and writes the
        /// composer even when the player is disconnected.
        /// </summary>
        public double PlaybackRate
        {
            get
            {
                return m_transportBasic.PlaybackRate;
            }
            set
            {
                m_transportBasic.PlaybackRate = value;
            }
        }

        /// <summary>
        /// Also unguarded: the composition frame rate is read from the composer whatever the
        /// connection state. UpdateCompositionFrameRate and the loaders set it.
        /// </summary>
        public FrameRate CompositionFrameRate
        {
            get
            {
                return m_transportBasic.CompositionFrameRate;
            }
        }

        /// <summary>
        /// False while disconnected, and the composer is not queried then.
        /// </summary>
        public bool HasPendingVideoPosition
        {
            get
            {
                return IsConnected && m_transportBasic.HasPendingVideoPosition;
            }
        }

        /// <summary>
        /// Progress values read 0 while disconnected.
        /// </summary>
        public double BufferingProgress
        {
            get
            {
                if (IsConnected)
                {
                    return m_transportBasic.BufferingProgress;
                }
                return 0;
            }
        }

        public double DownloadProgress
        {
            get
            {
                if (IsConnected)
                {
                    return m_transportBasic.DownloadProgress;
                }
                return 0;
            }
        }

        /// <summary>
        /// Readiness and every Can* capability below are false while disconnected, and the composer
        /// is asked only when connected.
        /// </summary>
        public bool IsReady
        {
            get
            {
                return IsConnected && m_transportBasic.IsReady;
            }
        }

        public bool CanPlay
        {
            get
            {
                return IsConnected && m_transportBasic.CanPlay;
            }
        }

        public bool CanPause
        {
            get
            {
                return IsConnected && m_transportBasic.CanPause;
            }
        }

        public bool CanTogglePlayPause
        {
            get
            {
                return IsConnected && m_transportBasic.CanTogglePlayPause;
            }
        }

        public bool CanStop
        {
            get
            {
                return IsConnected && m_transportBasic.CanStop;
            }
        }

        public bool CanStepFrames(int nFrames)
        {
            return IsConnected && m_transportBasic.CanStepFrames(nFrames);
        }

        /// <summary>
        /// Play, Pause, TogglePlayPause and StepFrames are forwarded unchanged. While disconnected
        /// they do nothing and report nothing.
        /// </summary>
        public void Play()
        {
            if (IsConnected)
            {
                m_transportBasic.Play();
            }
        }
        
        /// <summary>
        /// The target is passed as it is, with no section Start added, unlike SetVideoPosition.
        /// </summary>
        public void PlayTo(long playToComposerPosition)
        {
            if (IsConnected)
            {
                m_transportBasic.PlayTo(playToComposerPosition);
            }
        }
        public void Pause()
        {
            if (IsConnected)
            {
                m_transportBasic.Pause();
            }
        }

        public void TogglePlayPause()
        {
            if (IsConnected)
            {
                m_transportBasic.TogglePlayPause();
            }
        }

        public void Stop()
        {
            if (IsConnected)
            {
                // With no current section, Stop goes to composer position 0. Otherwise it goes to
                // the section's Start, which is already an absolute composer position. Example: a
                // current section starting at 1000 stops at 1000.
                VideoCompositionSection section = GetCurrentVideoCompositionSection();
                if (section is not null)
                {
                    long videoPosition = section.Start;
                    if (m_videoComposer.IsPlayRangeValid)
                    {
                        // cueIn and cueOut are primed before GetPlayRange fills them. Stop then
                        // lands at the play-range start in place of the section start.
                        long cueIn = Cue.CueIn;
                        long cueOut = Cue.CueIn;
                        // The composer's play range was stored in absolute composer positions by
                        // SetPlayRange, so the cue-in read back is used as the stop position
                        // without any mapping.
                        m_videoComposer.GetPlayRange(ref cueIn, ref cueOut);
                        videoPosition = cueIn;
                    }
                    m_transportBasic.Stop(videoPosition);
                }
                else
                {
                    m_transportBasic.Stop(0);
                }
            }
        }

        public void StepFrames(int nFrames, PositioningMode positioningMode)
        {
            if (IsConnected)
            {
                m_transportBasic.StepFrames(nFrames, positioningMode);
            }
        }

        /// <summary>
        /// Maps a section-relative position to an absolute one by adding the current section's
        /// Start. Example: Start 1000 and videoPosition 250 give 1250. With no current section the
        /// value is taken as absolute. The method returns false while disconnected.
        /// </summary>
        public bool SetVideoPosition(long videoPosition, SetPositionPlayMode newPlayMode, PositioningMode positioningMode, VideoPositionRoundingMode vprm)
        {
            if (IsConnected)
            {
                VideoCompositionSection section = GetCurrentVideoCompositionSection();
                long videoPosition2 = videoPosition;
                if (section is not null)
                {
                    videoPosition2 = section.Start + videoPosition;
                }
                // While a virtual position is active, the request only moves the virtual position
                // and the composer is not asked to seek.
                if (m_virtualComposerPosition >= 0)
                {
                    SetVirtualComposerPosition(videoPosition2);
                    return true;
                }
                return m_transportBasic.SetVideoPosition(videoPosition2, newPlayMode, positioningMode, vprm);
            }
            return false;
        }
        
        /// <summary>
        /// While disconnected the position is returned unrounded, so callers always get a usable
        /// value.
        /// </summary>
        public long RoundVideoPosition(long videoPosition, VideoPositionRoundingMode vprm)
        {
            if (IsConnected)
            {
                return m_transportBasic.RoundVideoPosition(videoPosition, vprm);
            }
            return videoPosition;
        }

        /// <summary>
        /// -1 is the disconnected result.
        /// </summary>
        public long GetFieldIndex(long videoPosition, VideoPositionRoundingMode vprm)
        {
            if (IsConnected)
            {
                return m_transportBasic.GetFieldIndex(videoPosition, vprm);
            }
            return -1;
        }

        #endregion

        #region ISectionNavigation Members

        /// <summary>
        /// Single-section mode blocks only the CanGoto* checks and therefore GotoFirstSection,
        /// GotoNextSection and GotoPrevSection. GotoSection and GotoSector do not read it.
        /// </summary>
        public bool IsSingleSectionMode
        {
            get
            {
                return m_isSingleSectionMode;
            }
            set
            {
                m_isSingleSectionMode = value;
            }
        }

        public bool IsSingleSectorMode
        {
            get
            {
                return m_isSingleSectorMode;
            }
            set
            {
                m_isSingleSectorMode = value;
            }
        }

        public ISectorNavigationFilter SectorNavigationFilter
        {
            get
            {
                return m_sectorNavigationFilter;
            }
            set
            {
                m_sectorNavigationFilter = value;
            }
        }

        /// <summary>
        /// -1 means no current section, which is the state after Reset and after the current
        /// section is removed.
        /// </summary>
        public int GetCurrentSectionIndex()
        {
            return m_currentSectionIndex;
        }

        /// <summary>
        /// GetSection returns null outside the valid range, so in the last section the result is
        /// null. With no current section (-1) the "next" section is section 0.
        /// </summary>
        public IPresenterItemSection GetNextSection()
        {
            return GetSection(m_currentSectionIndex + 1);
        }

        /// <summary>
        /// From section 0, or with no current section, the index goes negative and the result is
        /// null.
        /// </summary>
        public IPresenterItemSection GetPrevSection()
        {
            return GetSection(m_currentSectionIndex - 1);
        }

        public IPresenterItemSector GetCurrentSector()
        {
            return m_currentSector;
        }

        /// <summary>
        /// long.MinValue is the "no marker" value for SpecialPosition. SetCurrentSector uses it too
        /// when there is no current section.
        /// </summary>
        public void ClearCurrentSector()
        {
            m_currentSector = null;
            m_videoComposer.SpecialPosition = long.MinValue;
        }


        /// <summary>
        /// Finds the sector under the playhead. It rounds the section-relative position to the
        /// nearest frame, then uses the full CueIn..CueOut containment test, not the cue-in-only
        /// test. With no sections it returns null at once.
        /// </summary>
        public IPresenterItemSector GetAutoCurrentSector()
        {
            if (GetSectionCount() == 0)
            {
                return null;
            }
            long videoPosition = VideoPosition;
            long roundedVideoPosition = RoundVideoPosition(videoPosition, VideoPositionRoundingMode.Rounded);
            long minTolerance = 0;
            if (TransportState == TransportState.Playing)
            {
                // While playing, the match tolerance is raised to at least 0.1 s, so a sector is
                // still found although the reported position lags.
                minTolerance = TimeConversion.SecondsToReferenceTime(0.1);
            }
            IPresenterItemSector sector = GetSectorFromVideoPosition(GetCurrentSectionIndex(), roundedVideoPosition, false, minTolerance);
            return sector;
        }

        public bool CanGotoFirstSection
        {
            get
            {
                int count = GetSectionCount();
                return
                    !IsSingleSectionMode &&
                    count > 0;
            }
        }

        /// <summary>
        /// Example: with 3 sections, index 2 gives false and index 1 gives true. With no current
        /// section (-1) the check passes, and GotoNextSection goes to section 0.
        /// </summary>
        public bool CanGotoNextSection
        {
            get
            {
                int count = GetSectionCount();
                return
                    !IsSingleSectionMode &&
                    count > 0 &&
                    m_currentSectionIndex < count - 1;
            }
        }

        /// <summary>
        /// With no current section (-1), or at section 0, going back is not allowed.
        /// </summary>
        public bool CanGotoPrevSection
        {
            get
            {
                int count = GetSectionCount();
                return
                    !IsSingleSectionMode &&
                    count > 0 &&
                    m_currentSectionIndex > 0;
            }
        }

        /// <summary>
        /// videoPosition is in the section's cue terms, which SetCurrentSection maps through the
        /// section's CueIn. Backward rounding is used. An unknown section returns false and changes
        /// nothing.
        /// </summary>
        public bool GotoSection(IPresenterItemSection section, long videoPosition, bool bPlay, PositioningMode positioningMode)
        {
            int sectionIndex = GetSectionIndex(section);
            if (sectionIndex >= 0)
            {
                SetCurrentSection(sectionIndex, videoPosition, bPlay, positioningMode, VideoPositionRoundingMode.Backward);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Cue.CueIn asks SetCurrentSection to use the section's own cue-in, so the jump lands at
        /// the section start.
        /// </summary>
        public bool GotoSection(IPresenterItemSection section, bool bPlay, PositioningMode positioningMode)
        {
            int sectionIndex = GetSectionIndex(section);
            if (sectionIndex >= 0)
            {
                SetCurrentSection(sectionIndex, Cue.CueIn, bPlay, positioningMode, VideoPositionRoundingMode.Backward);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// GotoFirstSection, GotoNextSection and GotoPrevSection return silently when navigation is
        /// not allowed. They always jump to the target's cue-in with frame positioning and backward
        /// rounding.
        /// </summary>
        public void GotoFirstSection(bool bPlay)
        {
            if (!CanGotoFirstSection)
            {
                return;
            }
            SetCurrentSection(0, Cue.CueIn, bPlay, PositioningMode.Frames, VideoPositionRoundingMode.Backward);
        }

        public void GotoNextSection(bool bPlay)
        {
            if (!CanGotoNextSection)
            {
                return;
            }
            SetCurrentSection(m_currentSectionIndex + 1, Cue.CueIn, bPlay, PositioningMode.Frames, VideoPositionRoundingMode.Backward);
        }
        public void GotoPrevSection(bool bPlay)
        {
            if (!CanGotoPrevSection)
            {
                return;
            }
            SetCurrentSection(m_currentSectionIndex - 1, Cue.CueIn, bPlay, PositioningMode.Frames, VideoPositionRoundingMode.Backward);
        }

        /// <summary>
        /// A null sector clears the current sector and its composer marker and returns false. Any
        /// other sector returns true after the section switch, if needed, and the sector update.
        /// </summary>
        public bool GotoSector(IPresenterItemSector sector, bool bPlay, bool bNavigate, bool bSetPosition)
        {
            if (sector is null)
            {
                ClearCurrentSector();
                return false;
            }
            Logger.Log("VDP.GotoSector " + sector.CueIn.ToString());
            int sectionIndex = GetSectionIndex(sector.ParentSection);
            // Switching section positions the composer at the sector's CueIn, so the sector is
            // then set without a second navigation and with position handling forced on.
            if (sectionIndex != m_currentSectionIndex)
            {
                SetCurrentSection(sectionIndex, sector.CueIn, bPlay, PositioningMode.Frames, VideoPositionRoundingMode.Exact);
                SetCurrentSector(sector, bPlay, false, true);
            }
            else
            {
                SetCurrentSector(sector, bPlay, bNavigate, bSetPosition);
            }
            return true;
        }
        /// <summary>
        /// The current sector is returned only if the filter accepts it. A null filter accepts all.
        /// </summary>
        public IPresenterItemSector GetCurrentSector(ISectorNavigationFilter sectorNavigationFilter)
        {
            if (m_currentSector is not null &&
                    IsSectorAccepted(m_currentSector, sectorNavigationFilter))
            {
                return m_currentSector;
            }
            return null;
        }
        /// <summary>
        /// Searches from section 0 unless bCurrentSectionOnly is set. In that case only the current
        /// section is searched, and with no current section (-1) the result is null because
        /// GetSectorMap(-1) returns null.
        /// </summary>
        public IPresenterItemSector GetFirstSector(bool bCurrentSectionOnly, ISectorNavigationFilter sectorNavigationFilter)
        {
            IPresenterItemSector retval = GetFirstSectorInternal(m_currentSectionIndex, bCurrentSectionOnly, sectorNavigationFilter);
            return retval;
        }
        /// <summary>
        /// Anchors on the current sector and passes false for the position check. When a current
        /// sector exists, the playhead position is not used at all. It is used only when there is
        /// no current sector.
        /// </summary>
        public IPresenterItemSector GetNextSector(bool bCurrentSectionOnly, ISectorNavigationFilter sectorNavigationFilter)
        {
            IPresenterItemSector retval = GetNextSectorInternal(m_currentSectionIndex, ProtectedVideoPlayerTransportBasic.VideoPosition, m_currentSector, bCurrentSectionOnly, false, sectorNavigationFilter);
            return retval;
        }
        /// <summary>
        /// This overload has no anchor sector, so the result is the first accepted sector whose
        /// CueIn is at or after videoPosition in the given section, and if allowed, in later
        /// sections.
        /// </summary>
        public IPresenterItemSector GetNextSector(int sectionIndex, long videoPosition, bool bCurrentSectionOnly, ISectorNavigationFilter sectorNavigationFilter)
        {
            IPresenterItemSector retval = GetNextSectorInternal(sectionIndex, videoPosition, null, bCurrentSectionOnly, false, sectorNavigationFilter);
            return retval;
        }
        /// <summary>
        /// Mirror of GetNextSector. It steps back from the current sector, or scans back from the
        /// current section-relative position when there is no current sector.
        /// </summary>
        public IPresenterItemSector GetPrevSector(bool bCurrentSectionOnly, ISectorNavigationFilter sectorNavigationFilter)
        {
            IPresenterItemSector retval = GetPrevSectorInternal(m_currentSectionIndex, ProtectedVideoPlayerTransportBasic.VideoPosition, m_currentSector, bCurrentSectionOnly, false, sectorNavigationFilter);
            return retval;
        }
        public IPresenterItemSector GetPrevSector(int sectionIndex, long videoPosition, bool bCurrentSectionOnly, ISectorNavigationFilter sectorNavigationFilter)
        {
            IPresenterItemSector retval = GetPrevSectorInternal(sectionIndex, videoPosition, null, bCurrentSectionOnly, false, sectorNavigationFilter);
            return retval;
        }

        /// <summary>
        /// long.MinValue and, in GetSectionEnd, long.MaxValue mark an unknown section as unbounded.
        /// Range checks built on them therefore accept any position for it.
        /// </summary>
        public long GetSectionStart(IPresenterItemSection section)
        {
            int sectionIndex = GetSectionIndex(section);
            VideoCompositionSection videoCompositionSection = GetVideoCompositionSection(sectionIndex);
            if (videoCompositionSection is not null)
            {
                return videoCompositionSection.Start;
            }
            return long.MinValue;
        }

        public long GetSectionEnd(IPresenterItemSection section)
        {
            int sectionIndex = GetSectionIndex(section);
            VideoCompositionSection videoCompositionSection = GetVideoCompositionSection(sectionIndex);
            if (videoCompositionSection is not null)
            {
                return videoCompositionSection.End;
            }
            return long.MaxValue;
        }

        /// <summary>
        /// Returns -1 when the composer position falls in no section, for example before the first
        /// Start or at or after the last End.
        /// </summary>
        public int GetSectionIndex(long composerPosition)
        {
            int sectionIndex = GetSectionIndexFromComposerPosition(composerPosition);
            return sectionIndex;
        }

        #endregion

        #region Specific methods

        /// <summary>
        /// Moves the composer into a section at a position given in that section's cue terms. While
        /// disconnected, or for an index with no section, it does nothing and raises no events.
        /// </summary>
        protected void SetCurrentSection(int sectionIndex, long videoPosition, bool bPlay, PositioningMode positioningMode, VideoPositionRoundingMode vprm)
        {
            if (!IsConnected)
            {
                return;
            }
            Logger.Log(string.Format("===================================== VDP.SetCurrentSection: sectionIndex={0} pos={1} bPlay={2}", sectionIndex, videoPosition, bPlay));
            VideoCompositionSection section = GetVideoCompositionSection(sectionIndex);
            if (section is not null)
            {
                // Cue.CueIn works as a "use the section's own cue-in" marker, so the jump lands on
                // the section start.
                if (videoPosition == Cue.CueIn)
                {
                    videoPosition = section.CueIn;
                }
                // Maps a section-relative video position to an absolute composer position. For
                // example, with Start=1000, Section.CueIn=200 and videoPosition=250, the composer
                // position is 1050.
                long newComposerPosition = section.Start + (videoPosition - section.Section.CueIn);

                // Pause comes before the stepping range and position are set, so playback does not
                // run on in the old section while the new position is applied.
                if (!bPlay)
                {
                    Logger.Log("VDP.SetCurrentSection: calling Pause()");
                    ProtectedVideoPlayerTransportBasic.Pause();
                }
                if (IsConnected)
                {
                    // An explicit stepping range is stored on the section in cue terms and mapped
                    // with the same Start + (cue - Section.CueIn) formula. Example: Start 1000,
                    // Section.CueIn 200 and stepping 300..700 give a composer stepping range of
                    // 1100..1500.
                    if (section.IsSteppingRangeValid)
                    {
                        long sectionSteppingStart = section.Start + (section.SteppingCueIn - section.Section.CueIn);
                        long sectionSteppingEnd = section.Start + (section.SteppingCueOut - section.Section.CueIn);
                        m_videoComposer.SetSteppingRange(sectionSteppingStart, sectionSteppingEnd);
                    }
                    else
                    {
                        // With no explicit stepping range, stepping ends m_minOffsetFromSectionEnd
                        // before the section end, but never before its Start. For example,
                        // Start=1000, duration=500 and offset=40 give an end of 1460.
                        long sectionDuration = section.Section.CueOut - section.Section.CueIn;
                        long sectionSteppingEnd = section.Start + sectionDuration - m_minOffsetFromSectionEnd;
                        if (sectionSteppingEnd < section.Start)
                        {
                            sectionSteppingEnd = section.Start;
                        }
                        m_videoComposer.SetSteppingRange(section.Start, sectionSteppingEnd);
                    }
                    Logger.Log("VDP.SetCurrentSection: m_videoComposer.SetVideoPosition " + newComposerPosition.ToString());
                    SetPositionPlayMode newPlayMode = bPlay ? SetPositionPlayMode.Play : SetPositionPlayMode.Pause;
                    // The composer is called directly with the absolute position. Going through
                    // this player's SetVideoPosition would add the current section's Start a
                    // second time, or be diverted to the virtual position.
                    m_videoComposer.SetVideoPosition(newComposerPosition, newPlayMode, positioningMode, vprm);
                }
                if (bPlay)
                {
                    Logger.Log("VDP.SetCurrentSection: calling Play()");
                    // Play is started only after the position is set, so playback begins in the
                    // new section.
                    ProtectedVideoPlayerTransportBasic.Play();
                }
                // CurrentSectionChanged is raised only on a real index change.
                // TransportStateChanged is raised every time, because the play mode may have
                // changed even within the same section.
                if (sectionIndex != m_currentSectionIndex)
                {
                    m_currentSectionIndex = sectionIndex;
                    // The frame rate is recomputed after the index changes, because
                    // UpdateCompositionFrameRate reads m_currentSectionIndex to pick the section
                    // whose views and media decide the rate.
                    UpdateCompositionFrameRate();
                    RaiseEvent(CurrentSectionChanged, this, CreateVideoEventArgs());
                }
                RaiseTransportStateChangedEvent();
            }
        }

        /// <summary>
        /// Records the current sector and its composer marker, and optionally moves the transport
        /// to it. CurrentSectorChanged is raised on each call with a non-null sector, even when it
        /// is already the current one.
        /// </summary>
        protected void SetCurrentSector(IPresenterItemSector sector, bool bPlay, bool bNavigate, bool bSetPosition)
        {
            if (sector is null)
            {
                ClearCurrentSector();
                return;
            }

            Logger.Log($"---------------------------VDP.SetCurrentSector: sector.cueIn={sector.CueIn} bPlay={bPlay}");
            m_currentSector = sector;

            VideoCompositionSection section = GetCurrentVideoCompositionSection();
            if (section is not null)
            {
                // SpecialPosition marks the sector's CueIn on the composer timeline. long.MinValue
                // is used when there is no current section, the same value ClearCurrentSector
                // uses.
                m_videoComposer.SpecialPosition = section.Start + (sector.CueIn - section.Section.CueIn);
            }
            else
            {
                m_videoComposer.SpecialPosition = long.MinValue;
            }
            // With bNavigate false, only the sector and the marker change, and the transport is
            // left untouched. bSetPosition matters only when bNavigate is set.
            if (bNavigate)
            {
                if (bSetPosition)
                {
                    Logger.Log("VDP.SetCurrentSector: m_videoComposer.SetVideoPosition(sector.CueIn) " + sector.CueIn.ToString());
                    SetPositionPlayMode newPlayMode = bPlay ? SetPositionPlayMode.Play : SetPositionPlayMode.Pause;
                    // The transport here is this player, so sector.CueIn is taken as
                    // section-relative and shifted by the section Start inside SetVideoPosition.
                    ProtectedVideoPlayerTransportBasic.SetVideoPosition(sector.CueIn, newPlayMode, PositioningMode.Frames, VideoPositionRoundingMode.Exact);
                }
                // Play or Pause is applied after the optional seek, so the transport ends in the
                // requested state whether or not it moved.
                if (bPlay)
                {
                    ProtectedVideoPlayerTransportBasic.Play();
                }
                else
                {
                    ProtectedVideoPlayerTransportBasic.Pause();
                }
            }
            RaiseEvent(CurrentSectorChanged, this, CreateVideoEventArgs());
        }

        private bool IsSectorAccepted(IPresenterItemSector sector, ISectorNavigationFilter sectorNavigationFilter)
        {
            if (sectorNavigationFilter is null)
            {
                return true;
            }
            return sectorNavigationFilter.AcceptsSector(sector);
        }

        /// <summary>
        /// Walks the sections in order and each section's sectors in list order, and returns the
        /// first one the filter accepts. With no sections the range is empty and the result is
        /// null. Outside current-only mode the currentSectionIndex argument is not read.
        /// </summary>
        private IPresenterItemSector GetFirstSectorInternal(int currentSectionIndex, bool bCurrentSectionOnly, ISectorNavigationFilter sectorNavigationFilter)
        {
            int s = 0;
            int e = m_sections.Count - 1;
            if (bCurrentSectionOnly)
            {
                s = currentSectionIndex;
                e = currentSectionIndex;
            }
            for (int sectionIndex = s; sectionIndex <= e; sectionIndex++)
            {
                ReadOnlyObservableCollection<IPresenterItemSector> list = GetSectorMap(sectionIndex);
                if (list is not null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        IPresenterItemSector sector = list[i];
                        if (IsSectorAccepted(sector, sectorNavigationFilter))
                        {
                            return sector;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Searches forward one section at a time, starting with the given section and moving on to
        /// later ones unless bCurrentSectionOnly is set. A section with no sector list, including
        /// index -1, ends the search with null.
        /// </summary>
        private IPresenterItemSector GetNextSectorInternal(int sectionIndex, long position, IPresenterItemSector currentSector, bool bCurrentSectionOnly, bool bConsiderVideoPositionIfCurrentSectorNotNull, ISectorNavigationFilter sectorNavigationFilter)
        {
            while (true)
            {
                ReadOnlyObservableCollection<IPresenterItemSector> list = GetSectorMap(sectionIndex);
                if (list is null)
                {
                    return null;
                }

                IPresenterItemSector retval = null;
                if (currentSector is not null)
                {
                    bool bMustTryToFindCurrentSector = true;
                    // When set, the current sector is used as the anchor only if the position
                    // rounds to the same frame as its CueIn. Otherwise the search falls back to
                    // the position scan below.
                    if (bConsiderVideoPositionIfCurrentSectorNotNull)
                    {
                        long rp = ProtectedVideoPlayerTransportBasic.RoundVideoPosition(position, VideoPositionRoundingMode.Forward);
                        long rp2 = ProtectedVideoPlayerTransportBasic.RoundVideoPosition(currentSector.CueIn, VideoPositionRoundingMode.Forward);
                        bMustTryToFindCurrentSector = rp == rp2;
                    }
                    if (bMustTryToFindCurrentSector)
                    {
                        // When the anchor sector is not in this section's list and positions are
                        // not considered, this section yields nothing, and the search moves on to
                        // the next section.
                        int index = list.IndexOf(currentSector);
                        if (index != -1)
                        {
                            for (int i = index + 1; i < list.Count; i++)
                            {
                                IPresenterItemSector sector = list[i];
                                if (IsSectorAccepted(sector, sectorNavigationFilter))
                                {
                                    retval = sector;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Position scan: the first accepted sector whose CueIn is at or after the
                // position. It runs when there is no current sector, or when the anchor was
                // skipped or found nothing.
                if (retval is null && (currentSector is null || bConsiderVideoPositionIfCurrentSectorNotNull))
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        IPresenterItemSector sector = list[i];
                        if (sector.CueIn >= position && IsSectorAccepted(sector, sectorNavigationFilter))
                        {
                            retval = sector;
                            break;
                        }
                    }
                }
                if (retval is not null)
                {
                    return retval;
                }

                if (bCurrentSectionOnly)
                {
                    return null;
                }
                // Past the last section the loop ends and the method returns null.
                if (sectionIndex >= GetSectionCount() - 1)
                {
                    break;
                }
                sectionIndex++;
                // In the following sections every sector qualifies, so the position is reset to
                // long.MinValue and the anchor sector is dropped.
                position = long.MinValue;
                currentSector = null;
                bConsiderVideoPositionIfCurrentSectorNotNull = false;
            }
            return null;
        }
        /// <summary>
        /// Backward mirror of GetNextSectorInternal. The anchor moves to the nearest accepted
        /// sector before the current one, the position scan runs from the last sector downward, and
        /// the search then steps to earlier sections.
        /// </summary>
        private IPresenterItemSector GetPrevSectorInternal(int sectionIndex, long position, IPresenterItemSector currentSector, bool bCurrentSectionOnly, bool bConsiderVideoPositionIfCurrentSectorNotNull, ISectorNavigationFilter sectorNavigationFilter)
        {
            while (true)
            {
                ReadOnlyObservableCollection<IPresenterItemSector> list = GetSectorMap(sectionIndex);
                if (list is null)
                {
                    return null;
                }

                IPresenterItemSector retval = null;
                if (currentSector is not null)
                {
                    bool bMustTryToFindCurrentSector = true;
                    if (bConsiderVideoPositionIfCurrentSectorNotNull)
                    {
                        long rp = ProtectedVideoPlayerTransportBasic.RoundVideoPosition(position, VideoPositionRoundingMode.Forward);
                        long rp2 = ProtectedVideoPlayerTransportBasic.RoundVideoPosition(currentSector.CueIn, VideoPositionRoundingMode.Forward);
                        bMustTryToFindCurrentSector = rp == rp2;
                    }
                    if (bMustTryToFindCurrentSector)
                    {
                        int index = list.IndexOf(currentSector);
                        if ( index != -1 )
                        {
                            for (int i = index - 1; i >= 0; i--)
                            {
                                IPresenterItemSector sector = list[i];
                                if (IsSectorAccepted(sector, sectorNavigationFilter))
                                {
                                    retval = sector;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (retval is null && (currentSector is null || bConsiderVideoPositionIfCurrentSectorNotNull))
                {
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        IPresenterItemSector sector = list[i];
                        // The 0.01 s margin keeps a sector whose CueIn sits right at the position
                        // from being returned as "previous", so stepping back from a sector start
                        // reaches the one before it.
                        long epsilon = TimeConversion.SecondsToReferenceTime(0.01);
                        if (sector.CueIn + epsilon < position && IsSectorAccepted(sector, sectorNavigationFilter))
                        {
                            retval = sector;
                            break;
                        }
                    }
                }
                if (retval is not null)
                {
                    return retval;
                }

                if (bCurrentSectionOnly)
                {
                    return null;
                }
                // Section 0 is the lower bound, so the search stops there with null.
                if (sectionIndex <= 0)
                {
                    break;
                }
                sectionIndex--;
                // In the earlier sections every sector qualifies, so the position is reset to
                // long.MaxValue.
                position = long.MaxValue;
                currentSector = null;
                bConsiderVideoPositionIfCurrentSectorNotNull = false;
            }
            return null;
        }

        /// <summary>
        /// Example: Start 1000, section CueIn 200 and a cue range of 300..500 send 1100..1300 to
        /// the composer. An unknown section changes nothing.
        /// </summary>
        public void SetPlayRange(IPresenterItemSection section, long cueIn, long cueOut, bool checkPosition)
        {
            int sectionIndex = GetSectionIndex(section);
            VideoCompositionSection videoCompositionSection = GetVideoCompositionSection(sectionIndex);
            if (videoCompositionSection is not null)
            {
                videoCompositionSection.SetPlayRange(cueIn, cueOut);
                // The play range is stored section-relative on the section and converted to
                // absolute composer positions for the composer, using the same Start + (cue -
                // CueIn) mapping.
                long composerCueIn = videoCompositionSection.Start + (cueIn - section.CueIn);
                long composerCueOut = videoCompositionSection.Start + (cueOut - section.CueIn);
                m_videoComposer.SetPlayRange(composerCueIn, composerCueOut, checkPosition);
            }
        }

        /// <summary>
        /// The range comes back in the section's own cue terms. For an unknown section the ref
        /// arguments are left as the caller passed them.
        /// </summary>
        public void GetPlayRange(IPresenterItemSection section, ref long cueIn, ref long cueOut)
        {
            int sectionIndex = GetSectionIndex(section);
            VideoCompositionSection videoCompositionSection = GetVideoCompositionSection(sectionIndex);
            if (videoCompositionSection is not null)
            {
                cueIn = videoCompositionSection.CueIn;
                cueOut = videoCompositionSection.CueOut;
            }
        }

        public bool IsPlayRangeValid(IPresenterItemSection section)
        {
            int sectionIndex = GetSectionIndex(section);
            VideoCompositionSection videoCompositionSection = GetVideoCompositionSection(sectionIndex);
            return videoCompositionSection is not null && videoCompositionSection.IsPlayRangeValid;
        }

        /// <summary>
        /// The composer call carries no section, so it clears whatever play range the composer
        /// holds, even one set through another section.
        /// </summary>
        public void ResetPlayRange(IPresenterItemSection section)
        {
            int sectionIndex = GetSectionIndex(section);
            VideoCompositionSection videoCompositionSection = GetVideoCompositionSection(sectionIndex);
            if (videoCompositionSection is not null)
            {
                videoCompositionSection.ResetPlayRange();
                m_videoComposer.ResetPlayRange();
            }
        }

        /// <summary>
        /// Each section's stored range is cleared first, then the composer's once.
        /// </summary>
        public void ResetPlayRangeOnAllSections()
        {
            for (int sectionIndex = 0; sectionIndex < GetSectionCount(); sectionIndex++)
            {
                VideoCompositionSection videoCompositionSection = GetVideoCompositionSection(sectionIndex);
                if (videoCompositionSection is not null)
                {
                    videoCompositionSection.ResetPlayRange();
                }
            }
            m_videoComposer.ResetPlayRange();
        }

        public void SetSteppingRange(IPresenterItemSection section, long cueIn, long cueOut)
        {
            int sectionIndex = GetSectionIndex(section);
            VideoCompositionSection videoCompositionSection = GetVideoCompositionSection(sectionIndex);
            if (videoCompositionSection is not null)
            {
                // The stepping range is also kept on the section. SetCurrentSection reads
                // IsSteppingRangeValid and SteppingCueIn/Out from it, so the range is applied
                // again each time this section is entered.
                videoCompositionSection.SetSteppingRange(cueIn, cueOut);
                long composerCueIn = videoCompositionSection.Start + (cueIn - section.CueIn);
                long composerCueOut = videoCompositionSection.Start + (cueOut - section.CueIn);
                m_videoComposer.SetSteppingRange(composerCueIn, composerCueOut);
            }
        }

        public void GetSteppingRange(IPresenterItemSection section, ref long cueIn, ref long cueOut)
        {
            int sectionIndex = GetSectionIndex(section);
            VideoCompositionSection videoCompositionSection = GetVideoCompositionSection(sectionIndex);
            if (videoCompositionSection is not null)
            {
                cueIn = videoCompositionSection.SteppingCueIn;
                cueOut = videoCompositionSection.SteppingCueOut;
            }
        }

        /// <summary>
        /// After a reset the section no longer has a valid stepping range. The next
        /// SetCurrentSection then uses the default range that ends m_minOffsetFromSectionEnd before
        /// the section end.
        /// </summary>
        public void ResetSteppingRange(IPresenterItemSection section)
        {
            int sectionIndex = GetSectionIndex(section);
            VideoCompositionSection videoCompositionSection = GetVideoCompositionSection(sectionIndex);
            if (videoCompositionSection is not null)
            {
                videoCompositionSection.ResetSteppingRange();
                m_videoComposer.ResetSteppingRange();
            }
        }

        public void ResetSteppingRangeOnAllSections()
        {
            for (int sectionIndex = 0; sectionIndex < GetSectionCount(); sectionIndex++)
            {
                VideoCompositionSection videoCompositionSection = GetVideoCompositionSection(sectionIndex);
                if (videoCompositionSection is not null)
                {
                    videoCompositionSection.ResetSteppingRange();
                }
            }
            m_videoComposer.ResetSteppingRange();
        }

        /// <summary>
        /// A single value shared by all sections. The section argument is not used.
        /// </summary>
        public void SetMinOffsetFromSectionEnd(IPresenterItemSection section, long minOffsetFromSectionEnd)
        {
            // The offset is read when SetCurrentSection builds a default stepping range and when a
            // duration change lengthens a section. A new value takes effect at the next of those
            // events, not at once.
            m_minOffsetFromSectionEnd = minOffsetFromSectionEnd;
        }

        #endregion

        #region Live Video Specific methods

        /// <summary>
        /// Enabling is idempotent. A second call with the same device path keeps the existing node
        /// and its old DestRect. The node is only stored here; SetMatch attaches it to the drawing
        /// document.
        /// </summary>
        public void EnableLiveVideo(string captureDevicePath, Rect2 destRect)
        {
            if (!IsLiveVideoEnabled(captureDevicePath))
            {
                ILiveVideoNode liveVideoNode = new LiveVideoNode();
                m_liveVideoNodeMap[captureDevicePath] = liveVideoNode;
                liveVideoNode.DestRect = new Rect2ConstData(destRect);
            }
        }

        /// <summary>
        /// Only the map entry is removed. Any parent the node was already attached to is not
        /// changed here.
        /// </summary>
        public void DisableLiveVideo(string captureDevicePath)
        {
            if (IsLiveVideoEnabled(captureDevicePath))
            {
                m_liveVideoNodeMap.Remove(captureDevicePath);
            }
        }

        public bool IsLiveVideoEnabled(string captureDevicePath)
        {
            bool bRetVal = m_liveVideoNodeMap.ContainsKey(captureDevicePath);
            return bRetVal;
        }
        /// <summary>
        /// Showing or hiding an unknown device throws, whereas IsLiveVideoShown returns false for
        /// it.
        /// </summary>
        public void ShowLiveVideo(string captureDevicePath, long liveDelay)
        {
            if (!IsLiveVideoEnabled(captureDevicePath))
            {
                throw new MediaComponentException("VideoDocumentPlayer.ShowLiveVideo: !IsLiveVideoEnabled(captureDevicePath)");
            }
            ILiveVideoNode liveVideoNode = m_liveVideoNodeMap[captureDevicePath];
            liveVideoNode.IsVisible = true;
        }
        public void HideLiveVideo(string captureDevicePath)
        {
            if (!IsLiveVideoEnabled(captureDevicePath))
            {
                throw new MediaComponentException("VideoDocumentPlayer.ShowLiveVideo: !IsLiveVideoEnabled(captureDevicePath)");
            }
            ILiveVideoNode liveVideoNode = m_liveVideoNodeMap[captureDevicePath];
            liveVideoNode.IsVisible = false;
        }
        public bool IsLiveVideoShown(string captureDevicePath)
        {
            if (!IsLiveVideoEnabled(captureDevicePath))
            {
                return false;
            }
            ILiveVideoNode liveVideoNode = m_liveVideoNodeMap[captureDevicePath];
            return liveVideoNode.IsVisible;
        }

        #endregion

        #region General methods

        protected ReadOnlyObservableCollection<IPresenterItemSector> GetCurrentSectorMap()
        {
            return GetSectorMap(m_currentSectionIndex);
        }

        /// <summary>
        /// Gives the model section's own read-only sector list. Null is returned for an unknown
        /// index or for a composition section without a model section, and callers treat null as
        /// "stop searching".
        /// </summary>
        protected ReadOnlyObservableCollection<IPresenterItemSector> GetSectorMap(int sectionIndex)
        {
            VideoCompositionSection section = GetVideoCompositionSection(sectionIndex);
            if (section is null || section.Section is null)
            {
                return null;
            }
            return section.Section.SectorList;
        }

        /// <summary>
        /// 0 before the first Reset, when m_sections is still null.
        /// </summary>
        public int GetSectionCount()
        {
            if (m_sections is null)
            {
                return 0;
            }
            return m_sections.Count;
        }

        public IPresenterItemSection GetSection(int sectionIndex)
        {
            if (m_sections is null)
            {
                return null;
            }
            VideoCompositionSection section = GetVideoCompositionSection(sectionIndex);
            if (section is null)
            {
                return null;
            }
            return section.Section;
        }

        /// <summary>
        /// Uses the index map for a constant-time lookup. The map has to be rebuilt by
        /// ComputeSectionIndexMap whenever sections are removed or moved, or this method returns
        /// stale indices.
        /// </summary>
        public int GetSectionIndex(IPresenterItemSection section)
        {
            if (m_sections is null || section is null)
            {
                return -1;
            }
            int index = -1;
            if (m_sectionIndexMap.TryGetValue(section, out index))
            {
                return index;
            }
            return -1;
        }

        public IPresenterItemSection GetCurrentSection()
        {
            return GetSection(m_currentSectionIndex);
        }

        protected VideoCompositionSection GetVideoCompositionSection(IPresenterItemSection section)
        {
            int sectionIndex = GetSectionIndex(section);
            VideoCompositionSection retval = GetVideoCompositionSection(sectionIndex);
            return retval;
        }

        protected VideoCompositionSection GetVideoCompositionSectionFromComposerPosition(long composerPosition)
        {
            int sectionIndex = GetSectionIndexFromComposerPosition(composerPosition);
            VideoCompositionSection retval = GetVideoCompositionSection(sectionIndex);
            return retval;
        }

        /// <summary>
        /// Linear scan over the sections. Example: sections 0..1000 and 1000..2000 put position 999
        /// in section 0 and position 1000 in section 1. Position 2000, or anything negative, gives
        /// -1.
        /// </summary>
        protected int GetSectionIndexFromComposerPosition(long composerPosition)
        {
            if (m_sections is null)
            {
                return -1;
            }
            int count = m_sections.Count;
            for (int sectionIndex = 0; sectionIndex < count; sectionIndex++)
            {
                VideoCompositionSection section = GetVideoCompositionSection(sectionIndex);
                if (section is not null)
                {
                    long cs = section.Start;
                    long ce = section.End;
                    // End is exclusive. A section covers Start..End-1, so a position equal to End
                    // belongs to the next section.
                    ce--;
                    if (composerPosition >= cs && composerPosition <= ce)
                    {
                        return sectionIndex;
                    }
                }
            }
            return -1;
        }

        public IPresenterItemSector GetSectorFromVideoPosition(int sectionIndex, long videoPosition, bool bCompareCueInOnly)
        {
            return GetSectorFromVideoPosition(sectionIndex, videoPosition, bCompareCueInOnly, 0);
        }

        private IPresenterItemSector GetSectorFromVideoPosition(int sectionIndex, long videoPosition, bool bCompareCueInOnly, long minTolerance)
        {
            ReadOnlyObservableCollection<IPresenterItemSector> list = GetSectorMap(sectionIndex);
            if (list is null)
            {
                return null;
            }
            // The matching tolerance is one frame duration. For a cue-in-only match a quarter
            // frame is used; for example, at 25 fps 40 ms becomes 10 ms. A 0.01 s fallback is used
            // when the frame rate gives no duration.
            long sectorEpsilon = m_videoComposer.FrameRate.AverageTimePerFrameRoundedAsLong;
            if (bCompareCueInOnly)
            {
                long epsilon = sectorEpsilon/4;
                if (epsilon <= 0)
                {
                    epsilon = TimeConversion.SecondsToReferenceTime(0.01);
                }
                for (int i = 0; i < list.Count; i++)
                {
                    IPresenterItemSector sector = list[i];
                    if (sector is not null)
                    {
                        long cueIn = sector.CueIn;
                        // The cue-in window is half-open. Example: cueIn 1000 and epsilon 10 match
                        // positions 990 through 1009. The forward scan returns the first sector
                        // whose window matches.
                        if (videoPosition >= cueIn - epsilon && videoPosition < cueIn + epsilon)
                        {
                            return sector;
                        }
                    }
                }
            }
            else
            {
                long epsilon = sectorEpsilon;
                if (epsilon <= 0)
                {
                    epsilon = TimeConversion.SecondsToReferenceTime(0.04);
                }
                // While playing, GetAutoCurrentSector passes 0.1 s here, which widens the window
                // past one frame, as far as the tolerance reaches.
                if (epsilon < minTolerance)
                {
                    epsilon = minTolerance;
                }
                // The scan runs from the last sector backward, so when sectors overlap the later
                // one wins. Sectors shorter than epsilon are widened to epsilon so they can still
                // be hit.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    IPresenterItemSector sector = list[i];
                    if (sector is not null)
                    {
                        long cueIn = sector.CueIn;
                        long cueOut = sector.CueOut;
                        // Example: cueIn 500, cueOut 510 and epsilon 40 give an effective cueOut
                        // of 540, so positions 500..539 hit this sector.
                        if ( cueOut < cueIn + epsilon )
                        {
                            cueOut = cueIn + epsilon;
                        }
                        if (videoPosition >= cueIn && videoPosition < cueOut)
                        {
                            return sector;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The composer position is made relative to the containing section's Start before the
        /// sector search. A position that falls in no section yields null.
        /// </summary>
        public IPresenterItemSector GetClosestSectorFromComposerPosition(long composerPosition, long maxDelta, ISectorNavigationFilter sectorNavigationFilter)
		{
            int sectionIndex = this.GetSectionIndex(composerPosition);
            VideoCompositionSection section = this.GetVideoCompositionSection(sectionIndex);

            if (section == null) return null;

            long videoPositionInSection = composerPosition - section.Start;
            IPresenterItemSector sector = this.GetClosestSectorFromVideoPosition(sectionIndex, videoPositionInSection, maxDelta, sectorNavigationFilter);
            return sector;
        }

        public IPresenterItemSector GetClosestSectorFromVideoPosition(int sectionIndex, long videoPositionInSection, long maxDelta, ISectorNavigationFilter sectorNavigationFilter)
		{
			ReadOnlyObservableCollection<IPresenterItemSector> list = GetSectorMap(sectionIndex);
            if (list == null) return null;
            int Count = list.Count;
            if (Count == 0) return null;

            // The binary search needs the sector list ordered by CueIn. The distance logic below
            // relies on the same order.
            int indexOrGap = this.FindSectorOrGapIndex(list, videoPositionInSection);
            // Valid codes run from 0 (before the first sector) to 2*Count (after the last).
            // Anything outside that range means the search result cannot be used.
            if (indexOrGap < 0 || indexOrGap > 2 * Count) return null;

            int sectorIndex = -1;
            IPresenterItemSector foundSector = null;
            // An odd code is an exact CueIn hit. Its distance is 0, so it is kept without checking
            // maxDelta.
            if (indexOrGap % 2 == 1)
            {
                int index = (indexOrGap - 1) / 2;
                foundSector = list[index];
                sectorIndex = index;
                Logger.Log("         Exact match " + index.ToString());
            }
            else
            {
                IPresenterItemSector closestSector = null;
                // Before the first sector, or after the last, only one neighbour exists. It still
                // has to be within maxDelta. Example: CueIns {10, 20, 30}, position 35 and
                // maxDelta 4 give code 6 and sector 30, but its distance of 5 rejects it.
                if (indexOrGap == 0)
                {
                    closestSector = list[0];
                    sectorIndex = 0;
                }
                else if (indexOrGap == 2 * Count)
                {
                    closestSector = list[Count - 1];
                    sectorIndex = Count - 1;
                }
                else
                {
                    // A gap code 2*s lies between sectors s-1 and s. Example: CueIns {10, 20, 30}
                    // and position 27 give code 4. d1 = 7 and d2 = 3, so the sector at 30 is
                    // chosen.
                    int index = indexOrGap / 2;
                    int index1 = index - 1;
                    IPresenterItemSector sector1 = list[index1];
                    IPresenterItemSector sector2 = list[index];

                    long d1 = System.Math.Abs(videoPositionInSection - sector1.CueIn);
                    long d2 = System.Math.Abs(videoPositionInSection - sector2.CueIn);

                    // On a tie the earlier sector wins. For example, at 15 between CueIns 10 and
                    // 20 both distances are 5, so sector index1 is chosen.
                    if (d1 <= d2)
                    {
                        closestSector = sector1;
                        sectorIndex = index1;
                    }
                    else
                    {
                        closestSector = sector2;
                        sectorIndex = index;
                    }
                }

                long delta = System.Math.Abs(videoPositionInSection - closestSector.CueIn);
                if (delta <= maxDelta)
                {
                    foundSector = closestSector;
                }
            }

            // The closest sector was rejected by the filter. The search widens outward within
            // maxDelta: first the nearest accepted sector after it, then the nearest one before
            // it, and the earlier one replaces the later only if it is strictly closer.
            if (sectorNavigationFilter is not null && foundSector is not null && !sectorNavigationFilter.AcceptsSector(foundSector))
            {
                foundSector = null;
                long min = long.MaxValue;

                // Sectors are ordered by CueIn, so distances after the closest sector only grow.
                // The first sector beyond maxDelta ends the forward scan.
                for (int i = sectorIndex + 1; i < list.Count; i++)
                {
                    IPresenterItemSector sector = list[i];
                    long dd = System.Math.Abs(videoPositionInSection - sector.CueIn);
                    if (dd > maxDelta)
                    {
                        break;
                    }
                    if (sectorNavigationFilter.AcceptsSector(sector))
                    {
                        min = dd;
                        foundSector = sector;
                        break;
                    }
                }

                for (int i = sectorIndex - 1; i >= 0; i--)
                {
                    IPresenterItemSector sector = list[i];
                    long dd = System.Math.Abs(videoPositionInSection - sector.CueIn);
                    // Stopping at dd >= min keeps the later sector on equal distance and stops the
                    // scan once it can no longer find anything closer.
                    if (dd > maxDelta || dd >= min)
                    {
                        break;
                    }
                    if (sectorNavigationFilter.AcceptsSector(sector))
                    {
                        min = dd;
                        foundSector = sector;
                        break;
                    }
                }
            }

            return foundSector;
        }

        /// <summary>
        /// Binary search over sectors ordered by CueIn. It returns either an odd "sector" code or
        /// an even "gap" code, so the caller can tell an exact hit from a position between sectors
        /// with one integer.
        /// </summary>
        private int FindSectorOrGapIndex(ReadOnlyObservableCollection<IPresenterItemSector> list, long videoPosition)
        {
            // With duplicate CueIns, whichever duplicate the halving lands on is returned. Only
            // the ascending order of CueIn is required.
            int s = 0;
            int e = list.Count - 1;

            while (s <= e)
            {
                int c = (s + e) / 2;
                IPresenterItemSector sector = list[c];

                long cueIn = sector.CueIn;
                if (videoPosition > cueIn)
                {
                    s = c + 1;
                }
                else if (videoPosition < cueIn)
                {
                    e = c - 1;
                }
                else
                {
                    return c * 2 + 1;
                }
            }
            // Encoding of the search result: an odd value 2*c+1 means an exact CueIn match at
            // index c, and an even value 2*s means the gap before index s. For example, with
            // CueIns {10, 20, 30}, a position of 20 gives 3 (sector 1), 25 gives 4 (between
            // sectors 1 and 2), 5 gives 0 (before the first) and 35 gives 6 (after the last).
            return s * 2;
        }

        /// <summary>
        /// Returns this player, not the composer. Calls made through it get the connection checks
        /// and the section-Start offset, which is why SetCurrentSector positions through it with
        /// section-relative values.
        /// </summary>
        protected internal IVideoPlayerTransportBasic ProtectedVideoPlayerTransportBasic
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// The event's delegate is passed in as an argument, so the null test and the call use the
        /// same snapshot even if a subscriber detaches in between.
        /// </summary>
        protected void RaiseEvent(VideoEventHandler handler, object sender, VideoEventArgs e)
        {
            if (handler is not null)
            {
                handler(sender, e);
            }
        }

        protected void RaiseTimelineChangedEvent()
        {
            RaiseEvent(TimelineChanged, this, CreateVideoEventArgs());
        }

        protected void RaiseTransportStateChangedEvent()
        {
            RaiseEvent(TransportStateChanged, this, CreateVideoEventArgs());
        }

        /// <summary>
        /// All events raised by the player itself carry null args; events forwarded from the
        /// composer pass the composer's args through.
        /// </summary>
        protected VideoEventArgs CreateVideoEventArgs()
        {
            return null;
        }

        #endregion

        #region Event forwarding

        /// <summary>
        /// Each forwarder replaces the composer with this player as the sender and keeps the
        /// composer's args.
        /// </summary>
        void m_videoComposer_VolumeChanged(object sender, VideoEventArgs e)
        {
            RaiseEvent(VolumeChanged, this, e);
        }

        void m_videoComposer_PreloadNextDocumentSuggested(object sender, VideoEventArgs e)
        {
            RaiseEvent(PreloadNextDocumentSuggested, this, e);
        }

        void m_videoComposer_TimelineChanged(object sender, VideoEventArgs e)
        {
        }

        void m_videoComposer_VideoPositionChanged(object sender, VideoEventArgs e)
        {
            RaiseEvent(VideoPositionChanged, this, e);
        }

        void m_videoComposer_VideoDurationChanged(object sender, VideoEventArgs e)
        {
            // Args of another type skip all adjustment, but SectionDurationChanged is still raised
            // at the end.
            VideoDurationChangedEventArgs videoDurationChangedEventArgs = e as VideoDurationChangedEventArgs;
            if (videoDurationChangedEventArgs is not null)
            {
                if (m_documentIsTrailer)
                {
                    // This 0.1 s value is what gets reported when there is no first scene section
                    // to probe.
                    long videoTruncation = TimeConversion.SecondsToReferenceTime(0.1);

                    // For trailers, the first section's CueOut is probed with a very large value.
                    // The gap between the requested and the stored value is the amount the section
                    // clamps by, and it is reported as VideoTruncation.
                    VideoCompositionScene firstSection = GetVideoCompositionSection(0) as VideoCompositionScene;
                    if (firstSection is not null && firstSection.Section is not null)
                    {
                        // The old CueOut is saved before the probe overwrites it, because the
                        // growth below is measured from it.
                        long t1 = firstSection.Section.CueOut;
                        long t2 = 1000000000;
                        firstSection.Section.CueOut = t2;
                        long t3 = firstSection.Section.CueOut;
                        videoTruncation = t2 - t3;
                        long inf = videoDurationChangedEventArgs.NewDuration;
                        // The duration grows by the new media duration less the old CueOut plus
                        // the truncation, and CueOut is then set to the new duration.
                        long delta = inf - (t1 + videoTruncation);
                        firstSection.AddDuration(delta);
                        firstSection.Section.CueOut = inf;
                        // The media duration is filled in only when it is still unknown (0), so a
                        // known duration is never overwritten.
                        if (firstSection.Section.MediaProperties.Duration == 0)
                        {
                            firstSection.Section.MediaProperties.Duration = videoDurationChangedEventArgs.NewDuration;
                        }
                    }
                    videoDurationChangedEventArgs.VideoTruncation = videoTruncation;
                }
                else
                {
                    // Only the section whose default video node changed gets longer. Sections
                    // after it are shifted by the same delta, so the order of the loop matters.
                    long delta = videoDurationChangedEventArgs.NewDuration - videoDurationChangedEventArgs.OldDuration;
                    bool bChanged = false;
                    for (int sectionIndex = 0; sectionIndex < m_sections.Count; sectionIndex++)
                    {
                        VideoCompositionSection section = GetVideoCompositionSection(sectionIndex);
                        VideoCompositionScene sceneSoactionSection = section as VideoCompositionScene;
                        if (sceneSoactionSection is not null)
                        {
                            // Sections are matched by their default video node, so the composer's
                            // event is tied to the scene whose media reported the new duration.
                            if (sceneSoactionSection.DefaultVideoNodeId == videoDurationChangedEventArgs.VideoNodeId)
                            {
                                // If the section refuses the delta, bChanged stays false. Later
                                // sections are then not shifted, and the document and group ends
                                // are not touched.
                                if (section.CanAddDuration(delta))
                                {
                                    sceneSoactionSection.AddDuration(delta);

                                    // This is the same default stepping formula that
                                    // SetCurrentSection uses, so the two have to change together.
                                    // It is applied only when the section has no explicit stepping
                                    // range.
                                    if (!section.IsSteppingRangeValid)
                                    {
                                        long sectionDuration = sceneSoactionSection.Section.CueOut - sceneSoactionSection.Section.CueIn;
                                        long sectionSteppingEnd = sceneSoactionSection.Start + sectionDuration - m_minOffsetFromSectionEnd;
                                        if (sectionSteppingEnd < sceneSoactionSection.Start)
                                        {
                                            sectionSteppingEnd = sceneSoactionSection.Start;
                                        }
                                        m_videoComposer.SetSteppingRange(sceneSoactionSection.Start, sectionSteppingEnd);
                                    }

                                    bChanged = true;
                                }
                            }
                            else if (bChanged)
                            {
                                // Example: sections 0..1000 and 1000..2000, with the first growing
                                // by 200, move the second to 1200..2200.
                                sceneSoactionSection.Shift(delta);
                            }
                        }
                    }
                    // The containing nodes are stretched by the same delta so their End still
                    // matches the last section.
                    if (bChanged)
                    {
                        m_drawingDocument.End += delta;
                        m_sectionListGroup.End += delta;
                        if (m_matchProxyNode is not null)
                        {
                            m_matchProxyNode.End += delta;
                        }
                    }
                }
            }
            // Raised in every case, including when no section matched or the args were of another
            // type.
            RaiseEvent(SectionDurationChanged, this, CreateVideoEventArgs());
        }

        void m_videoComposer_InvalidVideoPositionRequested(object sender, VideoEventArgs e)
        {
            RaiseEvent(InvalidVideoPositionRequested, this, e);
        }

        void m_videoComposer_PendingVideoPositionReached(object sender, VideoEventArgs e)
        {
            RaiseEvent(PendingVideoPositionReached, this, e);
        }

        void m_videoComposer_PlayToVideoPositionReached(object sender, VideoEventArgs e)
        {
            RaiseEvent(PlayToVideoPositionReached, this, e);
        }

        void m_videoComposer_SectionCueOutReached(object sender, VideoEventArgs e)
        {
            RaiseEvent(SectionCueOutReached, this, e);
        }

        // -------- IVideoElementEvents
        public void m_videoComposer_MediaReady(object sender, VideoEventArgs e)
        {
            RaiseEvent(MediaReady, this, e);
        }

        void m_videoComposer_MediaOpened(object sender, VideoEventArgs e)
        {
            RaiseEvent(MediaOpened, this, e);
        }
        /// <summary>
        /// Raised inline because the exception args do not fit RaiseEvent's VideoEventHandler
        /// parameter.
        /// </summary>
        void m_videoComposer_MediaFailed(object sender, VideoExceptionEventArgs e)
        {
            if (MediaFailed is not null)
            {
                MediaFailed(this, e);
            }
        }

        void m_videoComposer_TransportStateChanged(object sender, VideoEventArgs e)
        {
            RaiseEvent(TransportStateChanged, this, e);
        }

        void m_videoComposer_BufferingProgressChanged(object sender, VideoEventArgs e)
        {
            RaiseEvent(BufferingProgressChanged, this, e);
        }

        void m_videoComposer_DownloadProgressChanged(object sender, VideoEventArgs e)
        {
            RaiseEvent(DownloadProgressChanged, this, e);
        }
        #endregion

        #region DrawingDocument event handling

        /// <summary>
        /// Subscribes to structure changes of the loaded document. It must be paired with
        /// UnregisterDocumentEvents on the same m_document, which is why ResetInternal unregisters
        /// before clearing that field.
        /// </summary>
        private void RegisterDocumentEvents()
        {
            if (m_document is not null)
            {
                m_document.ChildAdded += new PresenterItemAddedHandler(m_document_ChildAdded);
                m_document.ChildRemoved += new PresenterItemRemovedHandler(m_document_ChildRemoved);
                m_document.ChildMoved += new PresenterItemMovedHandler(m_document_ChildMoved);
            }

            // The smart-playlist test sits outside the null check because "as" on a null reference
            // yields null.
            ISmartPlaylist smartPlaylist = m_document as ISmartPlaylist;
            if (smartPlaylist is not null)
            {
                smartPlaylist.PropertyChanged += new PropertyChangedEventHandler(smartPlaylist_PropertyChanged);
            }
        }

        private void UnregisterDocumentEvents()
        {
            if (m_document is not null)
            {
                m_document.ChildAdded -= new PresenterItemAddedHandler(m_document_ChildAdded);
                m_document.ChildRemoved -= new PresenterItemRemovedHandler(m_document_ChildRemoved);
                m_document.ChildMoved -= new PresenterItemMovedHandler(m_document_ChildMoved);
            }

            ISmartPlaylist smartPlaylist = m_document as ISmartPlaylist;
            if (smartPlaylist is not null)
            {
                smartPlaylist.PropertyChanged -= new PropertyChangedEventHandler(smartPlaylist_PropertyChanged);
            }
        }

        /// <summary>
        /// Walks the loaded sections and subscribes to each model section. Sections added later are
        /// registered one by one in m_document_ChildAdded.
        /// </summary>
        private void RegisterSectionEvents()
        {
            for (int sectionIndex = 0; sectionIndex < GetSectionCount(); sectionIndex++)
            {
                VideoCompositionSection section = GetVideoCompositionSection(sectionIndex);
                if (section is not null)
                {
                    RegisterSectionEvents(section.Section);
                }
            }
        }

        private void UnregisterSectionEvents()
        {
            for (int sectionIndex = 0; sectionIndex < GetSectionCount(); sectionIndex++)
            {
                VideoCompositionSection section = GetVideoCompositionSection(sectionIndex);
                if (section is not null)
                {
                    UnregisterSectionEvents(section.Section);
                }
            }
        }

        private void RegisterSectionEvents(IPresenterItemSection section)
        {
            section.ChildAdded += new PresenterItemAddedHandler(section_ChildAdded);
            section.ChildRemoved += new PresenterItemRemovedHandler(section_ChildRemoved);
            section.ChildMoved += new PresenterItemMovedHandler(section_ChildMoved);

            section.PropertyChanged += new PropertyChangedEventHandler(section_PropertyChanged);

            section.ViewPropertyChanged += new SectionViewPropertyChangedHandler(section_ViewPropertyChanged);
        }

        private void UnregisterSectionEvents(IPresenterItemSection section)
        {
            section.ChildAdded -= new PresenterItemAddedHandler(section_ChildAdded);
            section.ChildRemoved -= new PresenterItemRemovedHandler(section_ChildRemoved);
            section.ChildMoved -= new PresenterItemMovedHandler(section_ChildMoved);

            section.PropertyChanged -= new PropertyChangedEventHandler(section_PropertyChanged);

            section.ViewPropertyChanged -= new SectionViewPropertyChangedHandler(section_ViewPropertyChanged);
        }

        /// <summary>
        /// Sector handlers are added one sector at a time in AddVideoCompositionSector, so this
        /// walk over m_sectors is their only bulk removal.
        /// </summary>
        private void UnregisterSectorEvents()
        {
            if (m_sectors is null)
            {
                return;
            }

            foreach (KeyValuePair<IPresenterItemSector, VideoCompositionSector> pair in m_sectors)
            {
                // Handlers are removed from every registered sector, including those added after
                // the document was loaded through AddVideoCompositionSector.
                IPresenterItemSector sector = pair.Value.Sector;

                sector.PropertyChanged -= new PropertyChangedEventHandler(sector_PropertyChanged);
                sector.ViewPropertyChanged -= new SectorViewPropertyChangedHandler(sector_ViewPropertyChanged);
            }
        }

        /// <summary>
        /// New sections are always appended at the end of m_sections, with the next free index, and
        /// laid out after the current end of the section group.
        /// </summary>
        private void m_document_ChildAdded(IPresenterItem presenterItem)
        {
            if (presenterItem is IPresenterItemScene)
            {
                IPresenterItemScene scene = presenterItem as IPresenterItemScene;
                int sectionIndex = m_sections.Count;
                FrameRate commonFrameRate = new FrameRate(0.0);
                Rect2 viewBox = AddVideoCompositionSectionFromScene(scene, sectionIndex, -1, commonFrameRate);
                // Only the first section sets the document's view box, matching what the full
                // loaders do.
                if (sectionIndex == 0)
                {
                    m_drawingDocument.ViewBox = viewBox;
                }
                UpdateCompositionFrameRate();
                RegisterSectionEvents(scene as IPresenterItemSection);
                // Scene additions rebuild the timeline at once, while playlist sections defer the
                // rebuild while a smart playlist is still adding items.
                m_videoComposer.UpdateTimeline(true);
            }
            else if (presenterItem is IPlaylistSection)
            {
                IPlaylistSection playlistSection = presenterItem as IPlaylistSection;
                int sectionIndex = m_sections.Count;
                FrameRate commonFrameRate = new FrameRate(0.0);
                Rect2 viewBox = AddVideoCompositionSectionFromPlaylistSection(playlistSection, sectionIndex, commonFrameRate);
                if (sectionIndex == 0)
                {
                    m_drawingDocument.ViewBox = viewBox;
                }
                UpdateCompositionFrameRate();
                RegisterSectionEvents(playlistSection as IPresenterItemSection);
                UpdateVideoComposerTimelineIfPossible(true);
            }
            else if (presenterItem is Model.Presenter.IStoryboardItem)
            {
                // A direct storyboard's timeline comes from its existing drawing document and
                // cannot take new items here, so the change is rejected.
                if (m_document is IDirectStoryboard)
                {
                    throw new MediaComponentException("VideoDocumentPlayer.m_document_ChildAdded: m_document is Model.Presenter.IDirectStoryboard");
                }

                Model.Presenter.IStoryboardItem storyboardItem = presenterItem as Model.Presenter.IStoryboardItem;
                int sbItemIndex = m_sections.Count;
                AddVideoCompositionSectionFromStoryboardItem(storyboardItem, sbItemIndex);
                RegisterSectionEvents(storyboardItem as IPresenterItemSection);
                m_videoComposer.UpdateTimeline(true);
            }
            else
            {
                throw new MediaComponentException("VideoDocumentPlayer.m_document_ChildAdded: presenterItem has unexpected type");
            }
        }

        /// <summary>
        /// The index2 argument is not used. The section's position is taken from the index map, and
        /// an unknown section throws.
        /// </summary>
        private void m_document_ChildRemoved(IPresenterItem presenterItem, int index2)
        {
            if (m_document is IDirectStoryboard)
            {
                throw new MediaComponentException("VideoDocumentPlayer.m_document_ChildRemoved: m_document is Model.Presenter.IDirectStoryboard");
            }

            if (presenterItem is null)
            {
                throw new MediaComponentException("VideoDocumentPlayer.m_document_ChildRemoved: presenterItem == null");
            }
            IPresenterItemSection section = presenterItem as IPresenterItemSection;
            if (section is null)
            {
                throw new MediaComponentException("VideoDocumentPlayer.m_document_ChildRemoved: section == null");
            }

            int index = GetSectionIndex(section);
            if (index < 0 || index >= m_sections.Count)
            {
                throw new MediaComponentException("VideoDocumentPlayer.m_document_ChildRemoved: index invalid");
            }

            VideoCompositionSection vcSection = m_sections[index];
            // The removed section's length is subtracted from every later section so the timeline
            // stays contiguous with no gap.
            long delta = vcSection.End - vcSection.Start;
            // Handlers are detached while the section object is still at hand, before it leaves
            // m_sections.
            UnregisterSectionEvents(vcSection.Section);

            m_sections.RemoveAt(index);
            // The index map is rebuilt because every section after the removed one now has a lower
            // index.
            ComputeSectionIndexMap();

            // Example: sections 0..1000, 1000..1500 and 1500..2500, with the middle one removed
            // (delta 500), leave the last at 1000..2000.
            for (int i = index; i < m_sections.Count; i++)
            {
                VideoCompositionSection vcSect = m_sections[i];
                vcSect.Start -= delta;
                vcSect.End -= delta;
            }

            // The section group's children run parallel to m_sections, because each loader adds
            // one group child per section in the same order. The same index therefore finds the
            // matching node.
            INode node = m_sectionListGroup.Children[index];
            m_sectionListGroup.RemoveChild(node);

            m_sectionListGroup.End -= delta;
            m_drawingDocument.End -= delta;
            if (m_matchProxyNode is not null)
            {
                m_matchProxyNode.End -= delta;
            }

            // The current index follows its section: it is cleared if that section was removed,
            // and moved down one if an earlier section was removed.
            if (index == m_currentSectionIndex)
            {
                m_currentSectionIndex = -1;
            }
            else if (index < m_currentSectionIndex)
            {
                m_currentSectionIndex--;
            }
            m_videoComposer.UpdateTimeline(true);
        }

        /// <summary>
        /// Both indices are checked against the count before removal, so newIndex may equal the
        /// last valid index but never the count.
        /// </summary>
        private void m_document_ChildMoved(IPresenterItem presenterItem, int oldIndex, int newIndex)
        {
            if (m_document is IDirectStoryboard)
            {
                throw new MediaComponentException("VideoDocumentPlayer.m_document_ChildMoved: m_document is Model.Presenter.IDirectStoryboard");
            }
            if (presenterItem is null)
            {
                throw new MediaComponentException("VideoDocumentPlayer.m_document_ChildMoved: presenterItem == null");
            }
            if (oldIndex < 0 || oldIndex >= m_sections.Count)
            {
                throw new MediaComponentException("VideoDocumentPlayer.m_document_ChildMoved: oldIndex invalid");
            }
            if (newIndex < 0 || newIndex >= m_sections.Count)
            {
                throw new MediaComponentException("VideoDocumentPlayer.m_document_ChildMoved: newIndex invalid");
            }
            if (newIndex == oldIndex)
            {
                return;
            }

            VideoCompositionSection vcSect2 = m_sections[oldIndex];
            long delta = vcSect2.End - vcSect2.Start;

            // A move is done as remove, close the gap, open a gap of the same length at the
            // target, then insert. Start and End stay contiguous throughout.
            m_sections.RemoveAt(oldIndex);

            for (int i = oldIndex; i < m_sections.Count; i++)
            {
                VideoCompositionSection vcSect = m_sections[i];
                vcSect.Start -= delta;
                vcSect.End -= delta;
            }

            // The moved section takes the Start of the section now at newIndex, or follows the
            // last section when moved to the end.
            if (newIndex < m_sections.Count)
            {
                VideoCompositionSection vcSect = m_sections[newIndex];
                vcSect2.Start = vcSect.Start;
                vcSect2.End = vcSect2.Start + delta;
            }
            else
            {
                VideoCompositionSection vcSect = m_sections[newIndex - 1];
                vcSect2.Start = vcSect.End;
                vcSect2.End = vcSect2.Start + delta;
            }

            for (int i = newIndex; i < m_sections.Count; i++)
            {
                VideoCompositionSection vcSect = m_sections[i];
                vcSect.Start += delta;
                vcSect.End += delta;
            }

            m_sections.Insert(newIndex, vcSect2);
            ComputeSectionIndexMap();

            // The group has not changed yet, so its child for the moved section is still at
            // oldIndex.
            INode node = m_sectionListGroup.Children[oldIndex];
            m_sectionListGroup.MoveChild(node, newIndex);

            if (m_currentSectionIndex == oldIndex)
            {
                m_currentSectionIndex = newIndex;
            }
            else
            {
                // Sections between the old and new slots shift by one, so the current index is
                // adjusted to keep pointing at the same section.
                if (oldIndex < m_currentSectionIndex && newIndex >= m_currentSectionIndex)
                {
                    m_currentSectionIndex--;
                }
                else if (oldIndex > m_currentSectionIndex && newIndex <= m_currentSectionIndex)
                {
                    m_currentSectionIndex++;
                }
            }
            UpdateVideoComposerTimelineIfPossible(true);
        }

        /// <summary>
        /// Runs on each change of IsAddingItems. UpdateVideoComposerTimelineIfPossible checks the
        /// flag itself, so only the change back to false rebuilds the timeline.
        /// </summary>
        void smartPlaylist_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "IsAddingItems"))
            {
                UpdateVideoComposerTimelineIfPossible(true);
            }
        }
        void sector_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Late events after dispose or reset are ignored, because the maps may already be
            // cleared.
            if (m_disposed || m_document is null || m_sectors is null)
            {
                return;
            }

            if (m_document is IDirectStoryboard)
            {
                throw new MediaComponentException("VideoDocumentPlayer.sector_PropertyChanged: m_document is Model.Presenter.IDirectStoryboard");
            }

            IPresenterItemSector sector = sender as IPresenterItemSector;
            if (sector is not null && m_sectors.ContainsKey(sector))
            {
                VideoCompositionSector vcSector = m_sectors[sector];
                if (vcSector is not null)
                {
                    // Only cue changes alter the sector's timeline range. Other sector properties
                    // are ignored here.
                    if (e.PropertyName == "CueIn" || e.PropertyName == "CueOut")
                    {
                        vcSector.UpdateRange();
                    }
                }
            }
        }

        /// <summary>
        /// A new view drawing document rebuilds that sector view in its section, while a changed
        /// drawing URL only triggers an asynchronous repaint.
        /// </summary>
        void sector_ViewPropertyChanged(IPresenterItemSector sector, int viewIndex, string propertyName)
        {
            if (m_disposed || m_document is null || m_sectors is null)
            {
                return;
            }
            if (sector is not null && m_sectors.ContainsKey(sector))
            {
                VideoCompositionSector vcSector = m_sectors[sector];
                if (vcSector is not null)
                {
                    if (propertyName == "DrawingDocument")
                    {
                        VideoCompositionSection vcSection = GetVideoCompositionSection(sector.ParentSection);
                        if (vcSection is not null)
                        {
                            vcSection.AddOrUpdateVideoCompositionSectorView(vcSector, viewIndex);
                        }
                    }
                    else if (propertyName == "DrawingUrl")
                    {
                        RepaintVideo(true);
                    }
                }
            }
        }


        void section_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (m_disposed || m_document is null || m_sections is null)
            {
                return;
            }

            // The order matters: the section views are rebuilt, the timeline is updated without
            // shifting objects, then the last view configuration is applied to the new views, and
            // finally the object flags are refreshed.
            if (e.PropertyName == "SectionViewMap")
            {
                IPresenterItemSection section = sender as IPresenterItemSection;
                if (section is not null)
                {
                    VideoCompositionSection vcSection = GetVideoCompositionSection(section);
                    if (vcSection is not null)
                    {
                        vcSection.AddOrUpdateVideoCompositionSectionViews(m_compositionView.ViewBoxManager);
                        m_videoComposer.UpdateTimeline(false);
                        vcSection.ApplyLastViewConfiguration();
                        m_videoComposer.UpdateTimelineObjectFlags();
                    }
                }
            }
            else if (e.PropertyName == "MediaProperties")
            {
                IPresenterItemSection section = sender as IPresenterItemSection;
                if (section is not null)
                {
                    MediaProperties mp = section.MediaProperties;
                    IViewBoxManager viewBoxManager = m_compositionView.ViewBoxManager;
                    Rect2 v = ViewBoxHelper.ComputeViewBoxFromMediaProperties(mp);

                    // The ViewBox0Changed handler is detached while the view box is reset, so the
                    // scene frames are not updated halfway through. It is attached again at the
                    // end.
                    viewBoxManager.ViewBox0Changed -= ViewBoxManager_ViewBox0Changed;
                    // ZoomFactor is reset before OriginalViewBox is set, so the new media size
                    // starts at the base zoom.
                    viewBoxManager.ZoomFactor = 0;
                    viewBoxManager.OriginalViewBox = v;

                    VideoCompositionSection vcSection = GetVideoCompositionSection(section);
                    if (vcSection is not null)
                    {
                        // This is the only UpdateSceneFrame call here with both flags true. The
                        // view-box handler path passes false for both.
                        vcSection.UpdateSceneFrame(viewBoxManager, true, true);
                        vcSection.UpdateFrameRateAndOrientation();
                    }

                    IPresenterItemScene scene = section as IPresenterItemScene;
                    if (scene is not null)
                    {
                        if (scene.MediaPath is not null)
                        {
                            Uri mediaUri = new Uri(scene.MediaPath);
                            // Only buffer-scheme media update the document view box directly.
                            if (mediaUri.Scheme == MediaSchemes.BufferScheme)
                            {
                                if (m_drawingDocument is not null)
                                {
                                    m_drawingDocument.ViewBox = v;
                                }
                            }
                        }
                    }

                    // The media properties can carry a new frame rate, so the composer's rate is
                    // recomputed before the view-box handler is attached again.
                    UpdateCompositionFrameRate();
                    viewBoxManager.ViewBox0Changed += ViewBoxManager_ViewBox0Changed;
                }
            }
			else if (e.PropertyName == "DeviceTrackList")
			{
                // When a scene's device tracks change, each view drawing document is reconnected
                // to the scene's data source and image resource managers.
                IPresenterItemScene scene = sender as IPresenterItemScene;
                if (scene is not null)
                {
                    int[] viewIndices = scene.ViewIndices;
                    foreach (int viewIndex in viewIndices)
                    {
                        IDocument viewDrawingDocument = scene.GetViewDrawingDocument(viewIndex);
                        if (viewDrawingDocument is not null)
                        {
                            scene.ConnectDataSourceManager(viewDrawingDocument);
                            scene.ConnectImageResourceManager(viewDrawingDocument);
                        }
                    }
                }
			}
        }

        void section_ViewPropertyChanged(IPresenterItemSection section, int viewIndex, string propertyName)
        {
            if (m_disposed || m_document is null || m_sections is null)
            {
                return;
            }

            // Only a new drawing document for a section view is acted on. Other view properties
            // are ignored.
            if (propertyName == "DrawingDocument")
            {
                if (m_document is IDirectStoryboard)
                {
                    throw new MediaComponentException("VideoDocumentPlayer.section_ViewPropertyChanged: m_document is Model.Presenter.IDirectStoryboard");
                }

                if (section is not null)
                {
                    VideoCompositionSection vcSection = GetVideoCompositionSection(section);
                    if (vcSection is not null)
                    {
                        vcSection.UpdateViewDrawingDocument(viewIndex);
                    }
                }
            }
        }

        void section_ChildAdded(IPresenterItem presenterItem)
        {
            if (m_document is IDirectStoryboard)
            {
                throw new MediaComponentException("VideoDocumentPlayer.section_ChildAdded: m_document is Model.Presenter.IDirectStoryboard");
            }

            // The sector's section is found through its Parent, not through the sender, and a
            // parent that is not a loaded section is ignored.
            IPresenterItem parent = presenterItem.Parent;
            IPresenterItemSection section = parent as IPresenterItemSection;
            if (section is not null)
            {
                VideoCompositionSection vcSection = GetVideoCompositionSection(section);
                if (vcSection is not null)
                {
                    IPresenterItemSector sector = presenterItem as IPresenterItemSector;

                    int sectionIndex = GetSectionIndex(section);
                    // The sector index is the child count, so the new sector is assumed to be the
                    // last child.
                    int sectorIndex = section.GetChildCount();
                    AddVideoCompositionSector(vcSection, sector, sectionIndex, sectorIndex);
                }
            }
        }

        void section_ChildRemoved(IPresenterItem presenterItem, int index)
        {
            if (m_document is IDirectStoryboard)
            {
                throw new MediaComponentException("VideoDocumentPlayer.section_ChildAdded: m_document is Model.Presenter.IDirectStoryboard");
            }

            // Any child other than a sector throws, because sections are expected to hold only
            // sectors.
            IPresenterItemSector sector = presenterItem as IPresenterItemSector;
            if (sector is null)
            {
                throw new MediaComponentException("VideoDocumentPlayer.section_ChildRemoved: sector == null");
            }

            IPresenterItem parent = presenterItem.Parent;
            IPresenterItemSection section = parent as IPresenterItemSection;
            if (section is not null)
            {
                VideoCompositionSection vcSection = GetVideoCompositionSection(section);
                RemoveVideoCompositionSector(vcSection, sector);
            }
        }

        /// <summary>
        /// Unknown sectors are ignored. For a known one, its composition sector is moved to the new
        /// index in its section.
        /// </summary>
        void section_ChildMoved(IPresenterItem presenterItem, int oldIndex, int newIndex)
        {
            IPresenterItemSector sector = presenterItem as IPresenterItemSector;
            if (sector is not null && m_sectors.ContainsKey(sector))
            {
                VideoCompositionSection vcSection = GetVideoCompositionSection(sector.ParentSection);
                if (vcSection is not null)
                {
                    VideoCompositionSector vcSector = m_sectors[sector];
                    vcSection.MoveSector(vcSector, newIndex);
                }
            }
        }

        void m_videoComposer_SectionBoundaryCrossed(object sender, long composerPosition, long boundaryPosition, int direction)
        {
            // When moving backward the crossed boundary is the Start of the section being left.
            // Stepping one tick back resolves to the previous section, because End is exclusive.
            if (direction < 0)
            {
                // Example: sections 0..1000 and 1000..2000. A forward crossing at 1000 looks up
                // 1000 and finds section 1, while a backward crossing looks up 999 and finds
                // section 0.
                boundaryPosition--;
            }

            VideoCompositionSection newVcSection = GetVideoCompositionSectionFromComposerPosition(boundaryPosition);
            if (newVcSection is not null)
            {
                int newSectionIndex = GetSectionIndex(newVcSection.Section);
                // In the last section, a boundary past its midpoint is taken as reaching the end
                // of the composition and not as entering it, so SectionCueOutReached is raised in
                // place of a section change.
                if (newSectionIndex == GetSectionCount() - 1)
                {
                    // Example: a last section 1000..2000 with midpoint 1500. A backward crossing
                    // at its End looks up 1999, which is past the midpoint, so
                    // SectionCueOutReached is raised.
                    long vcMiddle = (newVcSection.Start + newVcSection.End) / 2;
                    if (boundaryPosition > vcMiddle)
                    {
                        newVcSection = null;
                    }
                }
            }

            if (newVcSection is not null)
            {
                // The composer is already past the boundary, so only the index and the frame rate
                // are updated, and no seek is issued. CurrentSectionChanged is raised even if the
                // index did not change.
                m_currentSectionIndex = GetSectionIndex(newVcSection.Section);
                UpdateCompositionFrameRate();
                RaiseEvent(CurrentSectionChanged, this, CreateVideoEventArgs());
            }
            else
            {
                RaiseEvent(SectionCueOutReached, this, CreateVideoEventArgs());
            }
        }


        void m_videoComposer_VideoElementFullscreenChanged(object sender, bool isFullscreen)
        {
            if (VideoElementFullscreenChanged is not null)
            {
                VideoElementFullscreenChanged(this, isFullscreen);
            }
        }

        /// <summary>
        /// A change to the first view box invalidates every section's scene frame, so all of them
        /// are recomputed.
        /// </summary>
        void ViewBoxManager_ViewBox0Changed(IViewBoxManager sender)
        {
            UpdateSceneFrames();
            UpdateLiveVideoNodes();
        }

        #endregion


        #region General video points

        /// <summary>
        /// Each section's scene frame is recomputed from the composition view's view-box manager
        /// with both flags false. Before the first Reset, m_sections is null and nothing runs.
        /// </summary>
        void UpdateSceneFrames()
        {
            if (m_sections is null)
            {
                return;
            }
            for (int i = 0; i < m_sections.Count; i++)
            {
                VideoCompositionSection vcSection = GetVideoCompositionSection(i);
                vcSection.UpdateSceneFrame(m_compositionView.ViewBoxManager, false, false);
            }
        }

        void UpdateLiveVideoNodes()
        {

        }
        #endregion

        #region Internal methods

        void ComputeSectionIndexMap()
        {
            // Disposal sets the map to null, so a rebuild after that does nothing.
            if (m_sectionIndexMap is null)
            {
                return;
            }
            // Dictionary.Add throws ArgumentException for a key already present, so two
            // composition sections sharing one model section fail here.
            m_sectionIndexMap.Clear();
            for (int i = 0; i < m_sections.Count; i++)
            {
                VideoCompositionSection section = m_sections[i];
                m_sectionIndexMap.Add(section.Section, i);
            }
        }

        void UpdateVideoComposerTimelineIfPossible(bool isShiftingTimelineObjects)
        {
            bool bUpdate = true;
            ISmartPlaylist smartPlaylist = m_document as ISmartPlaylist;
            if (smartPlaylist is not null)
            {
                // Timeline rebuilds are put off while a smart playlist is adding items. The
                // IsAddingItems property-change handler triggers the update once adding ends.
                bUpdate = !smartPlaylist.IsAddingItems;
            }
            if (bUpdate)
            {
                m_videoComposer.UpdateTimeline(isShiftingTimelineObjects);
            }
        }

        /// <summary>
        /// Uses the storyboard's existing drawing document as the composer document and does not
        /// build one. The two checks together require exactly one storyboard item, and its Start
        /// and End are copied from the drawing node and not laid out.
        /// </summary>
        void SetDirectStoryboard(IDirectStoryboard storyboard)
        {
            if (storyboard == null)
            {
                throw new PresenterModelException("VideoDocumentPlayer.SetDirectStoryboard: storyboard == null");
            }
            IDocument document = storyboard.DrawingDocument;

            if (document == null || document.ChildCount != 1)
            {
                throw new PresenterModelException("VideoDocumentPlayer.SetDirectStoryboard: drawingDocument == null || drawingDocument.ChildCount != 1");
            }
            if (document.ChildCount != storyboard.GetChildCount())
            {
                throw new PresenterModelException("VideoDocumentPlayer.SetDirectStoryboard: drawingDocument.ChildCount != storyboard.GetChildCount()");
            }
            Model.Drawing.IStoryboard storyboardGroup = document.Children[0] as Model.Drawing.IStoryboard;
            if (storyboardGroup == null)
            {
                throw new PresenterModelException("VideoDocumentPlayer.SetDirectStoryboard: storyboardNode == null");
            }
            m_document = storyboard;
            m_drawingDocument = document;
            m_sectionListGroup = storyboardGroup;

            for (int sbItemIndex = 0; sbItemIndex < storyboard.GetChildCount(); sbItemIndex++)
            {
                Model.Presenter.IStoryboardItem storyboardItem = storyboard.GetChild(sbItemIndex) as Model.Presenter.IStoryboardItem;
                // Children[0] is read on every loop pass. The checks above allow exactly one
                // child, so only index 0 exists.
                Model.Drawing.IStoryboardItem storyboardItemNode = storyboardGroup.Children[0] as Model.Drawing.IStoryboardItem;
                if (storyboardItemNode == null)
                {
                    throw new PresenterModelException("VideoDocumentPlayer.SetDirectStoryboard: storyboardItemNode == null");
                }

                VideoCompositionStoryboardItem videoCompositionStoryboardItem = new VideoCompositionStoryboardItem(storyboardItem, sbItemIndex, -1, TempNodeFlags.None);

                // The timeline positions come from the drawing node, so this path does not apply
                // SectionExtension or frame rounding.
                videoCompositionStoryboardItem.Start = storyboardItemNode.Start;
                videoCompositionStoryboardItem.End = storyboardItemNode.End;
                videoCompositionStoryboardItem.StoryboardItemNode = storyboardItemNode;

                Rect2 viewBox = videoCompositionStoryboardItem.UpdateSceneFrame(m_compositionView.ViewBoxManager, false, false);

                m_sections.Add(videoCompositionStoryboardItem);
                m_sectionIndexMap.Add(videoCompositionStoryboardItem.Section, sbItemIndex);
            }
            // Only when connected are the frame rate and the document handed to the composer.
            // Handlers are registered in either case.
            if (IsConnected)
            {
                UpdateFrameRateForDirectStoryboard();
                VideoComposer.SetDrawingDocument(m_drawingDocument);
            }
            RegisterSectionEvents();
            RegisterDocumentEvents();
        }

        /// <summary>
        /// The first video node the visitor collects decides the composer's frame rate, taken from
        /// its numerator and denominator.
        /// </summary>
        void UpdateFrameRateForDirectStoryboard()
        {
            List<IVideoNode> videoNodeList = new List<IVideoNode>();
            FindVideoNodesVisitor findVideoNodesVisitor = new FindVideoNodesVisitor(videoNodeList);
            m_drawingDocument.Accept(findVideoNodesVisitor);
            if (videoNodeList.Count > 0)
            {
                IVideoNode videoNode = videoNodeList[0];
                VideoComposer.FrameRate = new FrameRate(videoNode.FrameRateNumerator, videoNode.FrameRateDenominator);
            }
            else
            {
                // With no video node found, 25 fps is used as the default.
                VideoComposer.FrameRate = new FrameRate(25);
            }
        }

        /// <summary>
        /// Builds a new root document holding a SectionGroup and, if the playlist has its own
        /// drawing document, a ProxyNode wrapping it. All of them start at 0 and are extended
        /// section by section. A null playlist or section list skips the build, but TimelineChanged
        /// is still raised.
        /// </summary>
        void SetPlaylistBase(IPlaylistBase playlistBase)
        {
            if(playlistBase is not null && playlistBase.PlaylistSectionList is not null)
            {
                m_drawingDocument = null;
                m_documentIsTrailer = false;

                Model.Drawing.Document document = new Model.Drawing.Document();
                document.Start = 0;
                document.End = 0;

                SectionGroup list = new SectionGroup();
                list.Start = 0;
                list.End = 0;
                document.AddChild(list);

                int totalCount = playlistBase.PlaylistSectionList.Count;

                IDocument drawingDocument = playlistBase.DrawingDocument;
                ProxyNode proxyNode = null;
                if(drawingDocument is not null)
                {
                    proxyNode = new ProxyNode(drawingDocument);
                    proxyNode.Start = 0;
                    proxyNode.End = 0;
                    document.AddChild(proxyNode);
                }
                // These fields are assigned before any section is added, because
                // AddVideoCompositionSectionFromPlaylistSection checks m_document's type and
                // extends m_sectionListGroup, m_drawingDocument and m_matchProxyNode.
                m_document = playlistBase;
                m_drawingDocument = document;
                m_matchProxyNode = proxyNode;
                m_sectionListGroup = list;

                FrameRate commonFrameRate = new FrameRate(0.0);

                // A single common frame rate is used only when the composer has a real timeline,
                // so section boundaries can be rounded to frames.
                if (VideoComposer.HasRealCompositionTimeline)
                {
                    // video rendering only supports one frame rate
                    // new FrameRate(0) is interpreted ad "do not care"
                    // new FrameRate(n) is interpreted as a specific frame rate
                    commonFrameRate = GetCommonFrameRate(playlistBase);
                }

                for (int sectionIndex = 0; sectionIndex < totalCount; sectionIndex++)
                {
                    IPlaylistSection section = playlistBase.PlaylistSectionList[sectionIndex];
                    Rect2 viewBox = AddVideoCompositionSectionFromPlaylistSection(section, sectionIndex, commonFrameRate);

                    // The first section's view box becomes the document's view box. The view boxes
                    // of later sections are not used.
                    if (sectionIndex == 0)
                    {
                        m_drawingDocument.ViewBox = viewBox;
                    }
                }
                // The frame rate is set once, after all sections exist, from section 0, because no
                // section is current yet.
                UpdateCompositionFrameRate();

                if (IsConnected)
                {
                    VideoComposer.SetDrawingDocument(m_drawingDocument);
                }
                RegisterSectionEvents();
                RegisterDocumentEvents();
            }
            RaiseTimelineChangedEvent();
        }

        private Rect2 AddVideoCompositionSectionFromPlaylistSection(IPlaylistSection playlistSection, int sectionIndex, FrameRate commonFrameRate)
        {
            if (!(m_document is IPlaylistBase))
            {
                throw new PresenterModelException("VideoDocumentPlayer.AddVideoCompositionSectionFromPlaylistSection: !(m_document is Model.Presenter.IPlaylistBase)");
            }

            // Example: group End 2000, CueIn 100, CueOut 1100 and a SectionExtension of 0 give a
            // section of 2000..3000.
            long sectionExtension = VideoPlayerCapabilities.SectionExtension;
            // Each section takes its cue span plus the composer's SectionExtension and is appended
            // after the current end of the section group.
            long duration = playlistSection.CueOut - playlistSection.CueIn + sectionExtension;

            long cs = m_sectionListGroup.End;

            long cue = cs + duration;

            // Section bounds are rounded to frames only when one common frame rate exists.
            // Otherwise raw positions are kept.
            if (VideoComposer.HasRealCompositionTimeline && commonFrameRate.IsValid) // the standard case
            {
                // Both ends are rounded separately and the duration is taken from the rounded
                // values, so the next section starts exactly on this section's rounded end.
                cs = VideoComposer.RoundVideoPosition(cs, VideoPositionRoundingMode.Rounded);
                cue = VideoComposer.RoundVideoPosition(cue, VideoPositionRoundingMode.Rounded);
                duration = cue - cs;
            }

            VideoCompositionScene vcSectionScene = new VideoCompositionScene(playlistSection, sectionIndex, -1, TempNodeFlags.None);
            vcSectionScene.Start = cs;
            vcSectionScene.End = cue;

            vcSectionScene.CreateSectionViewListGroup();
            Rect2 viewBox = vcSectionScene.AddOrUpdateVideoCompositionSectionViews(m_compositionView.ViewBoxManager);
            // The group child is added in the same order as m_sections, which the removal and move
            // handlers rely on when they index both with the same number.
            m_sectionListGroup.AddChild(vcSectionScene.SectionViewListGroup as INode);

            for (int sectorIndex = 0; sectorIndex < playlistSection.PlaylistSectorList.Count; sectorIndex++)
            {
                IPlaylistSector playlistSector = playlistSection.PlaylistSectorList[sectorIndex];
                AddVideoCompositionSector(vcSectionScene, playlistSector, sectionIndex, sectorIndex);
            }

            // A section already present in the index map is a duplicate, and it is rejected.
            VideoCompositionSection vcSection3 = GetVideoCompositionSection(playlistSection);
            if (vcSection3 is not null)
            {
                throw new MediaComponentException("VideoDocumentPlayer.AddVideoCompositionSectionFromPlaylistSection: vcSection2 != null");
            }

            int i3 = m_sections.Count;
            m_sections.Add(vcSectionScene);
            m_sectionIndexMap.Add(vcSectionScene.Section, i3);

            // Setting the group's End moves the start point for the next section. The document and
            // the proxy node are stretched to the same end.
            m_sectionListGroup.End = cue;
            m_drawingDocument.End = cue;
            if (m_matchProxyNode is not null)
            {
                m_matchProxyNode.End = cue;
            }

            return viewBox;
        }

        void SetMatch(IPresenterItemMatch match)
        {
            if ( match is not null && match.SceneList is not null)
            {
                m_drawingDocument = null;
                // The trailer flag is read by the duration-change handler, which treats the first
                // scene of a trailer specially.
                m_documentIsTrailer = match.IsTrailer;

                Model.Drawing.Document document = new Model.Drawing.Document();
                document.Start = 0;
                document.End = 0;

                SectionGroup list = new SectionGroup();
                list.Start = 0;
                list.End = 0;
                document.AddChild(list);

                int totalCount = match.SceneList.Count;
                int recordingSceneIndex = -1;
                ObservableCollection<IPresenterItemStatusInfo> statusInfoList = match.StatusInfoList;
                // The first scene with a recording status is remembered, and the search runs only
                // when the match has a status list. Its index is passed to every scene's
                // composition object.
                if (statusInfoList is not null)
                {
                    for (int index = 0; index < totalCount; index++)
                    {
                        IPresenterItemScene scene = match.SceneList[index];

                        bool isRecording = SceneStatusInfo.HasMatchStatusInfo(scene, PresenterItemStatusInfoEnum.IsRecording);
                        if (isRecording)
                        {
                            recordingSceneIndex = index;
                            break;
                        }
                    }
                }
                // Live video nodes are attached to the document only when no scene is recording.
                // They are first taken off any earlier parent, since a node has only one parent.
                if (recordingSceneIndex < 0)
                {
                    foreach (KeyValuePair<string, ILiveVideoNode> pair in m_liveVideoNodeMap)
                    {
                        ILiveVideoNode liveVideoNode = pair.Value;
                        if (liveVideoNode.Parent is not null)
                        {
                            liveVideoNode.Parent.RemoveChild(liveVideoNode);
                        }
                        document.AddChild(liveVideoNode);
                    }
                }

                IDocument drawingDocument = match.DrawingDocument;
                ProxyNode proxyNode = drawingDocument is null ? null : new ProxyNode(drawingDocument);
                if (proxyNode is not null)
                {
                    proxyNode.Start = 0;
                    proxyNode.End = 0;
                    document.AddChild(proxyNode);
                }
                // As in SetPlaylistBase, state is assigned before the scenes are added, because
                // AddVideoCompositionSectionFromScene requires m_document to be a match and
                // extends these nodes.
                m_document = match;
                m_drawingDocument = document;
                m_matchProxyNode = proxyNode;
                m_sectionListGroup = list;

                FrameRate commonFrameRate = new FrameRate(0.0);

                if (VideoComposer.HasRealCompositionTimeline)
                {
                    // video rendering only supports one frame rate
                    // new FrameRate(0) is interpreted ad "do not care"
                    // new FrameRate(n) is interpreted as a specific frame rate
                    commonFrameRate = GetCommonFrameRate(match);
                }

                for (int sectionIndex = 0; sectionIndex < totalCount; sectionIndex++)
                {
                    IPresenterItemScene scene = match.SceneList[sectionIndex];
                    Rect2 viewBox = AddVideoCompositionSectionFromScene(scene, sectionIndex, recordingSceneIndex, commonFrameRate);

                    if (sectionIndex == 0)
                    {
                        m_drawingDocument.ViewBox = viewBox;
                    }
                } 
                UpdateCompositionFrameRate();

                if (IsConnected)
                {
                    VideoComposer.SetDrawingDocument(m_drawingDocument);
                }
                RegisterSectionEvents();
                RegisterDocumentEvents();
            }
            RaiseTimelineChangedEvent();
        }

        /// <summary>
        /// The first section sets the reference, and a later section whose rounded frame duration
        /// differs sets FrameRate(0, 0). Example: 25 fps and 50 fps sections differ, so the result
        /// is FrameRate(0, 0). An empty list returns FrameRate(0.0).
        /// </summary>
        FrameRate GetCommonFrameRate(IPresenterItemDocument document)
        {
            FrameRate commonFrameRate = new FrameRate(0.0);
            for (int sectionIndex = 0; sectionIndex < document.SectionList.Count; sectionIndex++)
            {
                IPresenterItemSection section = document.SectionList[sectionIndex];
                MediaProperties mp = section.MediaProperties;
                FrameRate fr = new FrameRate(mp);
                if (sectionIndex == 0)
                {
                    commonFrameRate = fr;
                }
                else
                {
                    // Sections are compared by rounded frame duration. Any mismatch gives
                    // FrameRate(0,0), which means no common rate.
                    if (fr.AverageTimePerFrameRoundedAsLong != commonFrameRate.AverageTimePerFrameRoundedAsLong)
                    {
                        commonFrameRate = new FrameRate(0, 0);
                    }
                }
            }
            return commonFrameRate;
        }

		/// <summary>
		/// Picks the current section, or section 0 when none is current. While disconnected, with
		/// no sections, or with a null view map, the composer's frame rate is left as it is.
		/// </summary>
		void UpdateCompositionFrameRate()
		{
            if (IsConnected)
            {
                if (m_sections.Count > 0)
                {
                    int sectionIndex = 0;
                    if (m_currentSectionIndex >= 0 && m_currentSectionIndex < m_sections.Count)
                    {
                        sectionIndex = m_currentSectionIndex;
                    }


                    IPresenterItemSection section = m_sections[sectionIndex].Section;
                    Dictionary<int, SectionView> sectionViewMap = section.SectionViewMap;
                    if (sectionViewMap is null)
                    {
                        return;
                    }
                    int viewCount = sectionViewMap.Keys.Count;
                    // With two or more views the composer is given FrameRate(0); a single view
                    // uses the section's own media frame rate.
                    if (viewCount >= 2)
                    {
                        VideoComposer.FrameRate = new FrameRate(0);
                    }
                    else
                    {
                        // With one view or none, the media frame rate is used. A null
                        // MediaProperties leaves the composer's rate unchanged.
                        MediaProperties mp = section.MediaProperties;
                        if (mp is not null)
                        {
                            FrameRate fr = new FrameRate(mp);
                            VideoComposer.FrameRate = fr;
                        }
                    }
                }
            }
		}

        private Rect2 AddVideoCompositionSectionFromScene(IPresenterItemScene scene, int sectionIndex, int recordingSceneIndex, FrameRate commonFrameRate)
        {
            if (!(m_document is IPresenterItemMatch))
            {
                throw new PresenterModelException("VideoDocumentPlayer.SetStoryboard: !(m_document is Model.Presenter.IPresenterItemMatch)");
            }

            // The cues are repaired before the duration is computed, so a scene with missing or
            // inverted cues still gets a positive span.
            UpdateSceneCueInOut(scene);

            if (scene is not null)
            {
                // Each view drawing document is connected to the scene's data source and image
                // resource managers before the section views are built from them.
                int[] viewIndices = scene.ViewIndices;
                foreach (int viewIndex in viewIndices)
                {
                    IDocument doc = scene.GetViewDrawingDocument(viewIndex);
                    if (doc is not null)
                    {
                        scene.ConnectDataSourceManager(doc);
                        scene.ConnectImageResourceManager(doc);
                    }
                }
            }

            long sectionExtension = VideoPlayerCapabilities.SectionExtension;
            long duration = scene.CueOut - scene.CueIn + sectionExtension;

            long cs = m_sectionListGroup.End;
            long cue = cs + duration;

            if (VideoComposer.HasRealCompositionTimeline && commonFrameRate.IsValid) // standard case
            {
                cs = VideoComposer.RoundVideoPosition(cs, VideoPositionRoundingMode.Rounded);
                cue = VideoComposer.RoundVideoPosition(cue, VideoPositionRoundingMode.Rounded);
                duration = cue - cs;
            }

            // Scene sections get the IsScene node flag, whereas playlist sections use None.
            VideoCompositionScene vcSectionScene = new VideoCompositionScene(scene, sectionIndex, recordingSceneIndex, TempNodeFlags.IsScene);
            vcSectionScene.Start = cs;
            vcSectionScene.End = cue;

            vcSectionScene.CreateSectionViewListGroup();
            Rect2 viewBox = vcSectionScene.AddOrUpdateVideoCompositionSectionViews(m_compositionView.ViewBoxManager);
            m_sectionListGroup.AddChild(vcSectionScene.SectionViewListGroup as INode);

            // Each segment of the scene becomes a sector, with its position in SegmentList as the
            // sector index.
            for (int sectorIndex = 0; sectorIndex < scene.SegmentList.Count; sectorIndex++)
            {
                IPresenterItemSegment segment = scene.SegmentList[sectorIndex];
                AddVideoCompositionSector(vcSectionScene, segment, sectionIndex, sectorIndex);
            }

            VideoCompositionSection vcSection3 = GetVideoCompositionSection(scene);
            if (vcSection3 is not null)
            {
                throw new MediaComponentException("VideoDocumentPlayer.AddVideoCompositionSectionFromScene: vcSection2 != null");
            }

            int i3 = m_sections.Count;
            m_sections.Add(vcSectionScene);
            m_sectionIndexMap.Add(vcSectionScene.Section, i3);

            m_sectionListGroup.End = cue;
            m_drawingDocument.End = cue;
            if (m_matchProxyNode is not null)
            {
                m_matchProxyNode.End = cue;
            }

            return viewBox;
        }

        /// <summary>
        /// Prepares only the first scene. It repairs the scene's cues in place, then describes its
        /// media to the composer, with a media duration equal to the cue span.
        /// </summary>
        void PreloadMatch(IPresenterItemMatch match)
        {
            if (match is not null && match.SceneList is not null && match.SceneList.Count > 0)
            {
                IPresenterItemScene scene = match.SceneList[0];
                UpdateSceneCueInOut(scene);

                MediaProperties mp = scene.MediaProperties;
                // The orientation is derived from the media's width and height, and the frame rate
                // from the same MediaProperties.
                VideoOrientationEnum orientation = VideoOrientation.GetVideoOrientationFromTransformedSize(mp.Width, mp.Height);

                MediaDescriptor mediaDescriptor = new MediaDescriptor();
                mediaDescriptor.CueIn = scene.CueIn;
                mediaDescriptor.CueOut = scene.CueOut;
                mediaDescriptor.SyncOffset = 0;
                mediaDescriptor.IsMedialess = false;
                mediaDescriptor.MediaPath = scene.MediaPath;
                mediaDescriptor.PreviewPath = scene.PreviewPath;
                mediaDescriptor.PDPreviewPath = scene.PDPreviewPath;
                mediaDescriptor.MediaDuration = scene.CueOut - scene.CueIn;
                mediaDescriptor.VideoOrientation = orientation;
                mediaDescriptor.FrameRate = new FrameRate(mp);
                mediaDescriptor.FrameType = FrameType.Automatic;
                mediaDescriptor.PixelAspectRatio = mp.PixelAspectRatio;

                m_videoComposer.PreloadMedia(mediaDescriptor);
            }
        }

        private void AddVideoCompositionSector(VideoCompositionSection vcSection, IPresenterItemSector sector, int sectionIndex, int sectorIndex)
        {
            IPresenterItemSection section = vcSection.Section;
            // The sector's views are built before it is registered, so the section receives a
            // sector that can already be drawn.
            VideoCompositionSector vcSector = new VideoCompositionSector(sector, sectionIndex, sectorIndex);
            vcSector.CreateOrUpdateVideoCompositionSectorViews();
            // The sector map is keyed by the model sector, so adding the same sector again
            // replaces its composition entry.
            m_sectors[sector] = vcSector;
            vcSection.AddSector(vcSector);
            sector.PropertyChanged += new PropertyChangedEventHandler(sector_PropertyChanged);
            sector.ViewPropertyChanged += new SectorViewPropertyChangedHandler(sector_ViewPropertyChanged);

            // Only scene sections connect sector view documents to their managers. Playlist
            // sections skip this step.
            IPresenterItemScene scene = section as IPresenterItemScene;
            if (scene is not null)
            {
                // ensure the document event are there
                int[] viewIndices = sector.ViewIndices;
                foreach (int viewIndex in viewIndices)
                {
                    IDocument doc = sector.GetViewDrawingDocument(viewIndex);
                    if (doc is not null)
                    {
                        scene.ConnectDataSourceManager(doc);
                        scene.ConnectImageResourceManager(doc);
                    }
                }
            }
        }
        private void RemoveVideoCompositionSector(VideoCompositionSection vcSection, IPresenterItemSector sector)
        {
            if (sector is not null && m_sectors.ContainsKey(sector))
            {
                // Handlers are detached before the map entry goes, so no property change can reach
                // a sector that is only partly removed.
                sector.PropertyChanged -= new PropertyChangedEventHandler(sector_PropertyChanged);
                sector.ViewPropertyChanged -= new SectorViewPropertyChangedHandler(sector_ViewPropertyChanged);
                VideoCompositionSector vcSector = m_sectors[sector];
                vcSection.RemoveSector(vcSector);
                m_sectors.Remove(sector);
            }
            else
            {
                // Removing an unknown sector throws, because the map and the event handlers would
                // otherwise fall out of step.
                throw new MediaComponentException("VideoDocumentPlayer.RemoveVideoCompositionSector: !(sector != null && m_sectors.ContainsKey(sector))");
            }
        }
        protected void UpdateSceneCueInOut(IPresenterItemScene scene)
        {
            // Missing or inverted cues are filled in from the media duration. An unknown
            // (MinValue) duration gives a zero-length scene, and no media info gives a 14400 s (4
            // h) span.
            if (scene.CueOut <= scene.CueIn || scene.CueIn == long.MinValue)
            {
                // Example: CueIn 500, CueOut 0 and a media duration of 9000 give CueIn = Cue.CueIn
                // and CueOut 9000. A duration of 0, or a negative one other than MinValue, falls
                // through to the 14400 s branch.
                if (scene.MediaProperties is not null && scene.MediaProperties.Duration > 0)
                {
                    scene.CueIn = Cue.CueIn;
                    scene.CueOut = scene.MediaProperties.Duration;
                }
                else if (scene.MediaProperties is not null && scene.MediaProperties.Duration == long.MinValue)
                {
                    scene.CueIn = Cue.CueIn;
                    scene.CueOut = 0;
                    scene.MediaProperties.Duration = 0;
                }
                else
                {
                    scene.CueIn = Cue.CueIn;
                    scene.CueOut = TimeConversion.SecondsToReferenceTime(14400);
                }
            }
        }

        #endregion

        #region Member data
        // reference member data
        IVideoComposer m_videoComposer;
        /// <summary>
        /// Source of the view-box manager used for scene frames and view layout. Its
        /// ViewBox0Changed event is subscribed while connected.
        /// </summary>
        ICompositionView m_compositionView;
        /// <summary>
        /// Root drawing document handed to the composer. It is built here for matches and playlists
        /// and taken as it is from a direct storyboard.
        /// </summary>
        IDocument m_drawingDocument;
        /// <summary>
        /// Wraps the document's own drawing document, if it has one. Its End is kept equal to the
        /// section group's End.
        /// </summary>
        INode m_matchProxyNode;
        /// <summary>
        /// Holds one child per section, in m_sections order. Its End is the end of the last section
        /// and the start for the next appended section.
        /// </summary>
        ISectionGroup m_sectionListGroup;
        /// <summary>
        /// Live video nodes keyed by capture device path. The map is kept across Reset and attached
        /// to the document by SetMatch.
        /// </summary>
        Dictionary<string, ILiveVideoNode> m_liveVideoNodeMap;
        /// <summary>
        /// Same object as m_videoComposer, seen through its basic transport interface.
        /// </summary>
        protected IVideoPlayerTransportBasic m_transportBasic;

        // member data
        bool m_isConnected;

        /// <summary>
        /// The loaded model document. Its type decides which loader ran and which change handlers
        /// reject changes.
        /// </summary>
        protected IPresenterItemDocument m_document;
        /// <summary>
        /// For matches and playlists, sections are contiguous: each Start equals the previous End.
        /// The add, remove, move and duration handlers all preserve this.
        /// </summary>
        protected List<VideoCompositionSection> m_sections;
        /// <summary>
        /// Inverse of m_sections, from model section to list index. It is rebuilt after each
        /// removal or move.
        /// </summary>
        Dictionary<IPresenterItemSection, int> m_sectionIndexMap;
        /// <summary>
        /// Composition sectors keyed by their model sector. It is the registry used to detach
        /// sector handlers.
        /// </summary>
        Dictionary<IPresenterItemSector, VideoCompositionSector> m_sectors;
        /// <summary>
        /// Index into m_sections, or -1 for none. It is updated by SetCurrentSection, boundary
        /// crossings, removals and moves.
        /// </summary>
        int m_currentSectionIndex;
        /// <summary>
        /// Set by SetCurrentSector. It is not cleared when its section is removed.
        /// </summary>
        IPresenterItemSector m_currentSector;
        bool m_isSingleSectionMode;
        bool m_isSingleSectorMode;
        /// <summary>
        /// Set from the match by SetMatch and cleared by SetPlaylistBase and ResetInternal.
        /// </summary>
        bool m_documentIsTrailer;
        ISectorNavigationFilter m_sectorNavigationFilter;
        /// <summary>
        /// -1 means inactive. A non-negative value overrides ComposerPosition and
        /// ComposerFieldPosition and redirects SetVideoPosition.
        /// </summary>
        long m_virtualComposerPosition;

        /// <summary>
        /// 0 until SetMinOffsetFromSectionEnd is called, so by default stepping may reach the
        /// section end.
        /// </summary>
        long m_minOffsetFromSectionEnd;

        protected static int g_nextId = 1;
        #endregion
    }
}
