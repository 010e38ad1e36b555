/*
 * Wraps an ICorePlayer as a video composer. Almost every transport, range, capability and audio
 * member passes straight to the core player, and the core player's events are raised again through
 * this object's own events. The real work is rendering: the core player calls FillBuffer with a
 * time, and FillBuffer walks the current drawing document with visitors into the given device.
 * Drawing objects are kept in a string-keyed map that lives as long as the document.
 * SetDrawingDocument swaps documents under the shared lock, tearing down the engine, caches and
 * timer before building new ones. When the core player has no timed render loop, an animation
 * detection device and a 40 ms timer render off-screen while playing and request a repaint when
 * something changed.
 */
using System;
using System.Collections.Generic;

using Renmevik.Model.Drawing;
using Renmevik.Component.Media;
using Renmevik.Common;

using Renmevik.Component.MediaCore.Utilities;


namespace Renmevik.Component.MediaCore
{
    /// <summary>
    /// Facade for the Composer
    ///
    /// Frame-accurate seek, forward and backwards
    /// Visual Composition
    /// Video Looping
    /// </summary>
    public class VideoComposer : RefCountedDisposableObject, IVideoComposer, IFillBufferCallback
    {
        #region IVideoComposer Members

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="corePlayer"></param>
        public VideoComposer(ICorePlayer corePlayer)
        {
            // FillBuffer returns false whenever the lock object is null, so it is created before
            // this object is registered as the fill buffer callback below.
            m_lockObject = new Object();
            m_corePlayer = corePlayer;

            // Only players without their own timed render loop get the animation detection device.
            // A non-null device is what turns on the repaint timer and the extra off-screen pass
            // in FillBuffer and the timer tick.
            if (!m_corePlayer.HasTimedRenderLoop)
            {
                m_animationDetectionDrawingDevice = new AnimationDetectionDrawingDevice();
            }

            // Initialize the virtual composer position to -1 so it is in an invalid state
            m_virtualComposerPosition = -1;

            // From here the core player may call FillBuffer; until a document is set, FillBuffer
            // returns false.
            m_corePlayer.SetFillBufferCallback(this);

            // The handlers attached here raise each core player event again on this composer.
            RegisterEvents(m_corePlayer);
        }

        protected override void DisposeDerived()
        {
            // Events are detached first, so nothing is forwarded while the player is being torn
            // down.
            UnregisterEvents(m_corePlayer);

            // Passing null runs only the teardown branch of SetDrawingDocument: the timer is
            // cancelled, the engine is stopped and reset, and cached drawing objects are detached
            // and disposed.
            SetDrawingDocument(null);

            m_corePlayer.SetFillBufferCallback(null);
            // m_corePlayer is nulled inside the lock. A FillBuffer already running therefore
            // finishes with a valid player, and any later call sees null and returns false. The
            // local copy keeps the player reachable for Dispose, which runs outside the lock.
            ICorePlayer corePlayer = m_corePlayer;
            lock (m_lockObject)
            {
                m_corePlayer = null;
            }
            corePlayer.Dispose();

            // With the lock object null, FillBuffer returns false before locking. It reads the
            // field once into a local, so this assignment cannot land between its null check and
            // its lock.
            m_lockObject = null;
        }

        /// <summary>
        /// Sets the rendering document the Composer uses
        /// </summary>
        /// <param name="drawingDocument"></param>
        public void SetDrawingDocument(IDocument drawingDocument)
        {
            // The whole swap runs under the same lock FillBuffer takes, so a render never sees a
            // half-built document, map or section list.
            lock (m_lockObject)
            {
                // Teardown of the current document, skipped when none is set, as on the first
                // call.
                if (m_drawingDocument != null)
                {
                    // Stop the timer, if any
                    if (m_animationDetectionDrawingDevice != null && m_repaintTimer != null)
                    {
                        // Cancelled and dropped first; the tick returns at once when
                        // m_repaintTimer is null, so a tick already in flight does nothing.
                        m_repaintTimer.Cancel();
                        m_repaintTimer = null;
                    }

                    // Force the engine to stop while the references to the timeline objects
                    // are removed
                    m_corePlayer.StopEngine();

                    // Clear the played back document
                    m_corePlayer.Reset();

                    // The engine is stopped and reset before the cached drawing objects are
                    // disposed, so no render can still be using them. Each object's visuals are
                    // first detached from their parents on the core player's device.
                    DisposeDrawingObjectMap(m_drawingObjectMap, m_corePlayer.DrawingDevice);
                    m_drawingObjectMap = null;

                    // m_activeSections is null whenever no document is set.
                    m_activeSections.Clear();
                    m_activeSections = null;

                    if (m_animationDetectionDrawingDevice != null)
                    {
                        // The detection map holds objects drawn on the detection device, so they
                        // are detached from that device rather than the core player's.
                        DisposeDrawingObjectMap(m_animationDetectionDrawingObjectMap, m_animationDetectionDrawingDevice);
                        m_animationDetectionDrawingObjectMap = null;
                    }

                    // StopEngine2 is the last teardown step, after every reference to the old
                    // timeline objects has been released.
                    m_corePlayer.StopEngine2();
                }

                // A null document leaves the composer empty: FillBuffer then returns false and no
                // repaint timer runs.
                m_drawingDocument = drawingDocument;

                if (m_drawingDocument != null)
                {
                    // Fresh caches for the new document. The dirty flag makes the first FillBuffer
                    // hand true to its DrawingVisitor together with the new, empty section list.
                    m_drawingObjectMap = new Dictionary<string, DrawingObject>();
                    m_activeSections = new List<INode>();
                    m_isActiveSectionsDirty = true;

                    if (m_animationDetectionDrawingDevice != null)
                    {
                        m_animationDetectionDrawingObjectMap = new Dictionary<string, DrawingObject>();
                    }

                    // Timeline objects are built from the document before the engine starts;
                    // FillBuffer returns false while TimelineObjects is null.
                    m_corePlayer.CreateTimelineObjects(m_drawingDocument);

                    m_corePlayer.StartEngine();

                    if (m_animationDetectionDrawingDevice != null)
                    {
                        // 1000 / 25 gives a 40 ms interval. The tick does work only while the
                        // transport state is Playing.
                        int timerInterval = (int)(1000.0 / 25.0);

                        m_repaintTimer = new IntervalDispatcherTimer(timerInterval, m_repaintTimer_Tick);
                    }
                }
            }
        }

        /// <summary>
        /// Update the timeline management
        /// </summary>
        public void UpdateTimeline(bool isShiftingTimelineObjects)
        {

            // Needs a document to have been set, because m_activeSections is non-null only between
            // SetDrawingDocument with a document and the next teardown. It does not take the lock.
            // It empties the section list and raises the dirty flag so the next FillBuffer's
            // visitor gets true, then has the core player update its timeline objects from the
            // same document.
            m_activeSections.Clear();
            m_isActiveSectionsDirty = true;
            m_corePlayer.UpdateTimelineObjects(m_drawingDocument, isShiftingTimelineObjects);
        }

        public void UpdateTimelineObjectFlags()
        {
            // Passes the current document, which is null when none is set.
            m_corePlayer.UpdateTimelineObjectFlags(m_drawingDocument);
        }

        public void RepaintVideo()
        {
            m_corePlayer.RepaintVideo();
        }

        /// <summary>
        /// Overload that passes the async flag through; the repaint timer tick uses the
        /// parameterless form.
        /// </summary>
        public void RepaintVideo(bool bAsync)
        {
            m_corePlayer.RepaintVideo(bAsync);
        }

        public bool IsVideoReady()
        {
            return m_corePlayer.IsVideoReady();
        }

        public void PreloadMedia(MediaDescriptor mediaDescriptor)
        {
            m_corePlayer.PreloadMedia(mediaDescriptor);
        }

        public FrameRate FrameRate
        {
            get
            {
                // Frame rate is stored only on the core player; the composer keeps no copy.
                return m_corePlayer.FrameRate;
            }

            set
            {
                m_corePlayer.FrameRate = value;
            }
        }

        public IProgressiveDownloadManager GetProgressiveDownloadManager(string id)
        {
            return m_corePlayer.GetProgressiveDownloadManager(id);
        }

        /// <summary>
        /// Raised by the handlers registered in the constructor, with the core player's arguments
        /// passed on unchanged.
        /// </summary>
        public event SectionBoundaryCrossedHandler SectionBoundaryCrossed;
        public event TimelineObjectChangedHandler TimelineObjectChanged;

        #endregion

        #region IDocumentLocking Members

        public void LockDocument(IObjectBase obj)
        {
            // Document locking belongs entirely to the core player; the composer's own lock object
            // is separate and not taken here.
            m_corePlayer.LockDocument(obj);
        }

        public void UnlockDocument(IObjectBase obj)
        {
            m_corePlayer.UnlockDocument(obj);
        }

        #endregion

        #region IFillBufferCallback Members

        /// <summary>
        /// The Fill Buffer callback is called by the engine to request a render from the application.
        /// A synchronization lock is held while inside this callback, so simultaneous calls across threads 
        /// are blocked.
        /// </summary>
        /// <param name="time">time of the sample, in 100ns units (0.1 micro seconds)</param>
        /// <returns>True if the bitmap in the back buffer should be displayed, false otherwise. If false, the engine won't display.</returns>
        public bool FillBuffer(IDrawingDevice drawingDevice, long time)
        {
            // The field is read once into a local because DisposeDerived nulls it; locking on a
            // null field would throw.
            object lockObject = m_lockObject;
            if (lockObject == null)
                return false;

            lock (lockObject)
            {
                // m_corePlayer is nulled under this same lock during disposal, so inside the lock
                // this check is reliable.
                if (m_corePlayer == null)
                    // We may get called back after disposal, due to threading interaction. In that case, we return false.
                    return false;

                // A non-negative virtual position replaces the engine's requested time; it starts
                // at -1, which leaves the engine's time in use.
                if (m_virtualComposerPosition >= 0)
                {
                    time = m_virtualComposerPosition;
                }

                if (m_drawingDocument == null)
                    return false;

                // The core player doubles as the factory that creates visual objects for the
                // visitors.
                IVisualObjectFactory visualObjectFactory = m_corePlayer;

                List<ITimelineObject> timelineObjects = m_corePlayer.TimelineObjects;

                if (timelineObjects == null)
                    return false;

                // Preloading runs only when the platform supports it and there are at least two
                // timeline objects.
                if (m_corePlayer.PlatformVideoCapabilities.SupportsPreloading)
                {
                    if (timelineObjects.Count > 1)
                    {
                        // Determine if there are non-overlapping timeline objects (that also have a unique start time)
                        // As long as there are some non-overlapping timeline objects, the preloading will never preload into a currently playing timeline object.
                        bool hasNonOverlappingTimelineObjects = true;
                        // Compares each object only with the next one in list order. Example:
                        // [0,10] then [10,20] passes, because an End of 10 is not greater than a
                        // Start of 10. [0,12] then [10,20] fails, and no preload happens this
                        // frame.
                        for (int i = 0; i < timelineObjects.Count - 1; i++)
                        {
                            ITimelineObject currObj = timelineObjects[i];
                            ITimelineObject nextObj = timelineObjects[i + 1];
                            if (currObj.End > nextObj.Start)
                            {
                                hasNonOverlappingTimelineObjects = false;
                                break;
                            }
                        }

                        if (hasNonOverlappingTimelineObjects)
                        {
                            // The preload visitor shares the main drawing object map, so objects
                            // it prepares are in the cache when the drawing visitor reaches them.
                            PreloadVisitor preloadVisitor = new PreloadVisitor(drawingDevice, visualObjectFactory, timelineObjects, m_drawingObjectMap, time);

                            m_drawingDocument.Accept(preloadVisitor);
                        }
                    }
                }

                // The detection device renders the same document at the same time as the main
                // render. This keeps its state in step with the frame on screen before the timer
                // tick renders it again at m_lastRenderTime.
                if (m_animationDetectionDrawingDevice != null)
                {
                    DrawingVisitor animationDetectionDrawingVisitor = new DrawingVisitor(m_animationDetectionDrawingDevice, m_animationDetectionDrawingDevice, timelineObjects, m_animationDetectionDrawingObjectMap, null, false, time, long.MinValue, false, false, false, false);

                    // When BeginDrawing returns false the visit is skipped, but EndDrawing is
                    // still called to close the pass.
                    bool skipDrawing = !m_animationDetectionDrawingDevice.BeginDrawing();

                    if (!skipDrawing)
                    {
                        animationDetectionDrawingVisitor.VisitDocument(m_drawingDocument);
                    }

                    m_animationDetectionDrawingDevice.EndDrawing();

                    bool animationDetectionHasChanged = m_animationDetectionDrawingDevice.HasChanges;
                }

                bool disableRemovalOfUnusedVisualObjects = true;
                bool bForceNodeLockUpdate = false;

                // m_ticks counts completed renders, so a forced node lock update happens on the
                // first render and then on every 25th: ticks 0, 25, 50 and so on.
                if (m_ticks % 25 == 0)
                {
                    bForceNodeLockUpdate = true;
                }

                // A document can also ask for a node lock update through its temp flags. The flag
                // is cleared here, so one request forces exactly one update.
                if ((m_drawingDocument.TempFlags & TempNodeFlags.UpdateDocumentNodeLocking) != 0)
                {
                    bForceNodeLockUpdate = true;
                    m_drawingDocument.TempFlags &= ~TempNodeFlags.UpdateDocumentNodeLocking;
                }

                // The main visitor draws into the caller's device and receives the shared cache,
                // the active section list and the current dirty flag.
                DrawingVisitor drawingVisitor = new DrawingVisitor(drawingDevice, visualObjectFactory, timelineObjects, m_drawingObjectMap, m_activeSections, m_isActiveSectionsDirty, time, long.MinValue, true, bForceNodeLockUpdate, disableRemovalOfUnusedVisualObjects, m_corePlayer.PlatformVideoCapabilities.SupportsPreviewImage);

                // Cleared right after the visitor has been handed the flag, so later frames pass
                // false until UpdateTimeline or a new document raises it again.
                m_isActiveSectionsDirty = false;

                // As with the detection pass, EndDrawing is called even when BeginDrawing declines
                // and the visit is skipped.
                bool skipDrawing2 = !drawingDevice.BeginDrawing();

                if (!skipDrawing2)
                {
                    drawingVisitor.VisitDocument(m_drawingDocument);
                }

                drawingDevice.EndDrawing();

                // Kept so the repaint timer tick can render the detection pass at the time of the
                // last real frame.
                m_lastRenderTime = time;

                m_ticks++;

                // The near-end check runs after every successful render. Example: for a 60 second
                // composition, every frame past the 50 second mark raises
                // PreloadNextDocumentSuggested again.
                if (m_corePlayer.PlatformVideoCapabilities.SupportsPreloading)
                {
                    long videoPosition = VideoPosition;
                    long videoDuration = VideoDuration;
                    // Ten seconds is converted to reference time before it is subtracted from the
                    // composition duration.
                    long secondsToEnd = videoDuration - TimeConversion.SecondsToReferenceTime(10);

                    if (videoPosition > secondsToEnd)
                    {
                        RaiseEvent(PreloadNextDocumentSuggested, this, null);
                    }
                }

                // Reached only after a full render pass, so true tells the engine to show the back
                // buffer.
                return true;
            }
        }

        #endregion

        #region IVideoPlayerTransportBasic Members

        /// <summary>
        /// Transport and position members forward to the core player. The composer position members
        /// are the exception: they honor a non-negative virtual position.
        /// </summary>
        public TransportState TransportState
        {
            get
            {
                return m_corePlayer.TransportState;
            }
        }

        public TransportState LastPlayPauseState
        {
            get
            {
                return m_corePlayer.LastPlayPauseState;
            }
        }

        public PreviewSource PreviewSource
        {
            get
            {
                return m_corePlayer.PreviewSource;
            }
        }

        /// <summary>
        /// Aliases ComposerPosition, so the virtual position override applies here too.
        /// </summary>
        public long VideoPosition
        {
            get
            {
                return ComposerPosition;
            }
        }

        /// <summary>
        /// Returns the virtual position while it is non-negative; otherwise it asks the core
        /// player.
        /// </summary>
        public long ComposerPosition
        {
            get
            {
                if (m_virtualComposerPosition >= 0)
                {
                    return m_virtualComposerPosition;
                }
                return m_corePlayer.ComposerPosition;
            }
        }

        /// <summary>
        /// Same override as ComposerPosition, applied to the field position.
        /// </summary>
        public long ComposerFieldPosition
        {
            get
            {
                if (m_virtualComposerPosition >= 0)
                {
                    return m_virtualComposerPosition;
                }
                return m_corePlayer.ComposerFieldPosition;
            }
        }

        /// <summary>
        /// Unlike the composer position members, this never looks at the virtual position.
        /// </summary>
        public long SmartVideoPosition
        {
            get
            {
                return m_corePlayer.SmartVideoPosition;
            }
        }

        /// <summary>
        /// Aliases CompositionDuration; FillBuffer uses it in the near-end preload check.
        /// </summary>
        public long VideoDuration
        {
            get
            {
                return CompositionDuration;
            }
        }

        public long CompositionDuration
        {
            get
            {
                return m_corePlayer.CompositionDuration;
            }
        }

        public double PlaybackRate
        {
            get
            {
                return m_corePlayer.PlaybackRate;
            }
            set
            {
                m_corePlayer.PlaybackRate = value;
            }
        }

        public FrameRate CompositionFrameRate
        {
            get
            {
                return m_corePlayer.CompositionFrameRate;
            }
        }

        public bool HasPendingVideoPosition
        {
            get
            {
                return m_corePlayer.HasPendingVideoPosition;
            }
        }

        public double BufferingProgress
        {
            get
            {
                return m_corePlayer.BufferingProgress;
            }
        }

        public double DownloadProgress
        {
            get
            {
                return m_corePlayer.DownloadProgress;
            }
        }

        public bool IsReady
        {
            get
            {
                return m_corePlayer.IsReady;
            }
        }

        public bool CanPlay
        {
            get
            {
                return m_corePlayer.CanPlay;
            }
        }

        public bool CanPause
        {
            get
            {
                return m_corePlayer.CanPause;
            }
        }

        public bool CanTogglePlayPause
        {
            get
            {
                return m_corePlayer.CanTogglePlayPause;
            }
        }

        public bool CanStop
        {
            get
            {
                return m_corePlayer.CanStop;
            }
        }

        /// <summary>
        /// Whether stepping by nFrames is possible is decided by the core player, including for
        /// negative counts if it allows them.
        /// </summary>
        public bool CanStepFrames(int nFrames)
        {
            return m_corePlayer.CanStepFrames(nFrames);
        }

        public void Play()
        {
            m_corePlayer.Play();
        }

        public void PlayTo(long composerPosition)
        {
            m_corePlayer.PlayTo(composerPosition);
        }

        public void Pause()
        {
            m_corePlayer.Pause();
        }

        public void TogglePlayPause()
        {
            m_corePlayer.TogglePlayPause();
        }

        public void Stop()
        {
            m_corePlayer.Stop();
        }

        public void Stop(long stopPosition)
        {
            m_corePlayer.Stop(stopPosition);
        }

        public void StepFrames(int nFrames, PositioningMode positioningMode)
        {
            m_corePlayer.StepFrames(nFrames, positioningMode);
        }

        /// <summary>
        /// Returns the core player's result. The virtual position is not changed by seeking.
        /// </summary>
        public bool SetVideoPosition(long videoPosition, SetPositionPlayMode newPlayMode, PositioningMode positioningMode, VideoPositionRoundingMode vprm)
        {
            return m_corePlayer.SetVideoPosition(videoPosition, newPlayMode, positioningMode, vprm);
        }

        public long RoundVideoPosition(long videoPosition, VideoPositionRoundingMode vprm)
        {
            return m_corePlayer.RoundVideoPosition(videoPosition, vprm);
        }

        public long GetFieldIndex(long videoPosition, VideoPositionRoundingMode vprm)
        {
            return m_corePlayer.GetFieldIndex(videoPosition, vprm);
        }

        #endregion

        #region IVideoPlayRange Members

        /// <summary>
        /// Play and stepping ranges are stored and checked by the core player; the composer keeps
        /// no range state of its own.
        /// </summary>
        public void SetPlayRange(long start, long end, bool checkPosition)
        {
            m_corePlayer.SetPlayRange(start, end, checkPosition);
        }

        public void GetPlayRange(ref long start, ref long end)
        {
            m_corePlayer.GetPlayRange(ref start, ref end);
        }

        public bool IsPlayRangeValid
        {
            get
            {
                return m_corePlayer.IsPlayRangeValid;
            }
        }

        public void ResetPlayRange()
        {
            m_corePlayer.ResetPlayRange();
        }

        public void SetSteppingRange(long start, long end)
        {
            m_corePlayer.SetSteppingRange(start, end);
        }

        public void GetSteppingRange(ref long start, ref long end)
        {
            m_corePlayer.GetSteppingRange(ref start, ref end);
        }

        public bool IsSteppingRangeValid
        {
            get
            {
                return m_corePlayer.IsSteppingRangeValid;
            }
        }

        public void ResetSteppingRange()
        {
            m_corePlayer.ResetSteppingRange();
        }

        /// <summary>
        /// Read and written straight through to the core player.
        /// </summary>
        public long SpecialPosition
        {
            get
            {
                return m_corePlayer.SpecialPosition;
            }
            set
            {
                m_corePlayer.SpecialPosition = value;
            }
        }

        #endregion

        #region IVideoPlayerSettings Members

        public void SetPlayerPoolSettings(PreviewSource previewSource)
        {
            // Player pool settings for the given preview source are applied by the core player.
            m_corePlayer.SetPlayerPoolSettings(previewSource);
        }

        #endregion

        #region IVideoPlayerCapabilities Members

        /// <summary>
        /// Capability flags and timing constants below are reported as-is by the core player.
        /// </summary>
        public bool SupportsInPlacePlayback
        {
            get
            {
                return m_corePlayer.SupportsInPlacePlayback;
            }
        }

        public bool SupportsExactPositioning
        {
            get
            {
                return m_corePlayer.SupportsExactPositioning;
            }
        }

        public bool SupportsImmediatePositioning
        {
            get
            {
                return m_corePlayer.SupportsImmediatePositioning;
            }
        }

        public int NativeSteppingVideoPositionDelayMS
        {
            get
            {
                return m_corePlayer.NativeSteppingVideoPositionDelayMS;
            }
        }

        public long SectionExtension
        {
            get
            {
                return m_corePlayer.SectionExtension;
            }
        }

        public long MinSectorIntervalForPlaying
        {
            get
            {
                return m_corePlayer.MinSectorIntervalForPlaying;
            }
        }

        public long PlayToOffset
        {
            get
            {
                return m_corePlayer.PlayToOffset;
            }
        }

        public bool HasRealCompositionTimeline
        {
            get
            {
                return m_corePlayer.HasRealCompositionTimeline;
            }
        }

        #endregion

        #region IAudioPlayback Members

        /// <summary>
        /// Audio state lives only on the core player; the composer's VolumeChanged event just
        /// forwards the core player's event.
        /// </summary>
        public double Volume
        {
            get
            {
                return m_corePlayer.Volume;
            }
            set
            {
                m_corePlayer.Volume = value;
            }
        }

        public bool IsMute
        {
            get
            {
                return m_corePlayer.IsMute;
            }
            set
            {
                m_corePlayer.IsMute = value;
            }
        }

        public void ToggleVolumeOnOff()
        {
            m_corePlayer.ToggleVolumeOnOff();
        }

        #endregion

        #region IVideoElementFullscreen Members

        /// <summary>
        /// Fullscreen state is read from the core player; changes arrive through the forwarded
        /// VideoElementFullscreenChanged event.
        /// </summary>
        public bool IsVideoElementFullscreen
        {
            get
            {
                return m_corePlayer.IsVideoElementFullscreen;
            }
        }

        /// <summary>
        /// Raised with this composer as sender, unlike most forwarded events.
        /// </summary>
        public event VideoElementFullscreenChangedHandler VideoElementFullscreenChanged;

        #endregion

        #region IVideoPlayerEvents Members

        public event VideoEventHandler SectionCountChanged;
        public event VideoEventHandler SectionDurationChanged;
        public event VideoEventHandler CurrentSectionChanged;
        public event VideoEventHandler CurrentSectorChanged;
        public event VideoEventHandler VolumeChanged;
        /// <summary>
        /// Raised by FillBuffer itself, with this composer as sender and null arguments.
        /// </summary>
        public event VideoEventHandler PreloadNextDocumentSuggested;
        #endregion

        #region IVideoControlEvents Members

        /// <summary>
        /// Each of these is raised again from the core player event of the same name, with its
        /// sender and arguments unchanged.
        /// </summary>
        public event VideoEventHandler TimelineChanged;
        public event VideoEventHandler VideoPositionChanged;
        public event VideoEventHandler VideoDurationChanged;
        public event VideoEventHandler InvalidVideoPositionRequested;
        public event VideoEventHandler PendingVideoPositionReached;
        public event VideoEventHandler PlayToVideoPositionReached;
        public event VideoEventHandler SectionCueOutReached;

        #endregion

        #region IVideoElementEvents Members

        /// <summary>
        /// Forwarded from the matching core player events; MediaFailed carries exception arguments.
        /// </summary>
        public event VideoEventHandler MediaReady;
        public event VideoEventHandler MediaOpened;
        public event VideoExceptionEventHandler MediaFailed;
        public event VideoEventHandler TransportStateChanged;
        public event VideoEventHandler BufferingProgressChanged;
        public event VideoEventHandler DownloadProgressChanged;
        #endregion

        /// <summary>
        /// Every subscription here needs a matching removal in UnregisterEvents; otherwise the core
        /// player keeps referring to this composer after disposal.
        /// </summary>
        private void RegisterEvents(ICorePlayer corePlayer)
        {
            corePlayer.MediaReady += new VideoEventHandler(OnMediaReady);
            corePlayer.MediaOpened += new VideoEventHandler(OnMediaOpened);
            corePlayer.MediaFailed += new VideoExceptionEventHandler(OnMediaFailed);

            corePlayer.TimelineChanged += new VideoEventHandler(OnTimelineChanged);
            corePlayer.TransportStateChanged += new VideoEventHandler(OnTransportStateChanged);
            corePlayer.VideoPositionChanged += new VideoEventHandler(OnVideoPositionChanged);
            corePlayer.VideoDurationChanged += new VideoEventHandler(OnVideoDurationChanged);
            corePlayer.BufferingProgressChanged += new VideoEventHandler(OnBufferingProgressChanged);
            corePlayer.DownloadProgressChanged += new VideoEventHandler(OnDownloadProgressChanged);
            corePlayer.InvalidVideoPositionRequested += new VideoEventHandler(OnInvalidVideoPositionRequested);
            corePlayer.PendingVideoPositionReached += new VideoEventHandler(OnPendingVideoPositionReached);
            corePlayer.PlayToVideoPositionReached += new VideoEventHandler(OnPlayToVideoPositionReached);
            corePlayer.SectionCueOutReached += new VideoEventHandler(OnSectionCueOutReached);
            corePlayer.VolumeChanged += new VideoEventHandler(OnVolumeChanged);
            corePlayer.SectionBoundaryCrossed += new SectionBoundaryCrossedHandler(corePlayer_SectionBoundaryCrossed);
            corePlayer.TimelineObjectChanged += new TimelineObjectChangedHandler(corePlayer_TimelineObjectChanged);

            corePlayer.VideoElementFullscreenChanged += new VideoElementFullscreenChangedHandler(corePlayer_VideoElementFullscreenChanged);
        }
        
        private void UnregisterEvents(ICorePlayer corePlayer)
        {
            // Removal with new delegate instances works because .NET delegates compare equal when
            // their target and method match.
            corePlayer.MediaReady -= new VideoEventHandler(OnMediaReady);
            corePlayer.MediaOpened -= new VideoEventHandler(OnMediaOpened);
            corePlayer.MediaFailed -= new VideoExceptionEventHandler(OnMediaFailed);

            corePlayer.TimelineChanged -= new VideoEventHandler(OnTimelineChanged);
            corePlayer.TransportStateChanged -= new VideoEventHandler(OnTransportStateChanged);
            corePlayer.VideoPositionChanged -= new VideoEventHandler(OnVideoPositionChanged);
            corePlayer.VideoDurationChanged -= new VideoEventHandler(OnVideoDurationChanged);
            corePlayer.BufferingProgressChanged -= new VideoEventHandler(OnBufferingProgressChanged);
            corePlayer.DownloadProgressChanged -= new VideoEventHandler(OnDownloadProgressChanged);
            corePlayer.InvalidVideoPositionRequested -= new VideoEventHandler(OnInvalidVideoPositionRequested);
            corePlayer.PendingVideoPositionReached -= new VideoEventHandler(OnPendingVideoPositionReached);
            corePlayer.PlayToVideoPositionReached -= new VideoEventHandler(OnPlayToVideoPositionReached);
            corePlayer.SectionCueOutReached -= new VideoEventHandler(OnSectionCueOutReached);
            corePlayer.VolumeChanged -= new VideoEventHandler(OnVolumeChanged);
            corePlayer.SectionBoundaryCrossed -= new SectionBoundaryCrossedHandler(corePlayer_SectionBoundaryCrossed);
            corePlayer.TimelineObjectChanged -= new TimelineObjectChangedHandler(corePlayer_TimelineObjectChanged);

            corePlayer.VideoElementFullscreenChanged -= new VideoElementFullscreenChangedHandler(corePlayer_VideoElementFullscreenChanged);
        }

        private void m_repaintTimer_Tick()
        {
            // After SetDrawingDocument cancels and drops the timer, a tick already in flight stops
            // here.
            if (m_repaintTimer == null)
            {
                return;
            }

            // Detection runs only while playing; when paused or stopped, frames change only
            // through explicit repaints.
            TransportState transportState = this.TransportState;
            if (transportState != TransportState.Playing)
            {
                return;
            }

            try
            {
                // Read before taking the lock; the null check on it is made inside the lock.
                List<ITimelineObject> timelineObjects = m_corePlayer.TimelineObjects;

                bool animationDetectionHasChanged = false;

                lock (m_lockObject)
                {
                    if (m_animationDetectionDrawingDevice != null)
                    {
                        if (timelineObjects == null)
                            return;

                        // Renders at m_lastRenderTime rather than at a new time, so any change the
                        // device reports comes from the document and not from the clock moving.
                        DrawingVisitor animationDetectionDrawingVisitor = new DrawingVisitor(m_animationDetectionDrawingDevice, m_animationDetectionDrawingDevice, timelineObjects, m_animationDetectionDrawingObjectMap, null, false, m_lastRenderTime, long.MinValue, false, false, false, false);

                        bool skipDrawing = !m_animationDetectionDrawingDevice.BeginDrawing();

                        if (!skipDrawing)
                        {
                            animationDetectionDrawingVisitor.VisitDocument(m_drawingDocument);
                        }

                        m_animationDetectionDrawingDevice.EndDrawing();

                        // The result is copied out so the repaint can be requested after the lock
                        // is released. The lock is then not held while the core player repaints.
                        animationDetectionHasChanged = m_animationDetectionDrawingDevice.HasChanges;
                    }
                }

                if (animationDetectionHasChanged)
                {
                    RepaintVideo();
                }
            }
            catch (Exception)
            {
            }
        }

        private void DisposeDrawingObjectMap(Dictionary<string, DrawingObject> drawingObjectMap, IDrawingDevice drawingDevice)
        {
            // A null map, as when no document was ever set, is ignored.
            if (drawingObjectMap == null)
                return;

            foreach (KeyValuePair<string, DrawingObject> pair in drawingObjectMap)
            {
                DrawingObject drawingObject = pair.Value;

                // With a null device the visuals are not detached, but each drawing object is
                // still disposed.
                if (drawingDevice != null)
                {
                    for (int i = 0; i < drawingObject.VisualObjects.Count; i++)
                    {
                        IVisualObject visualObject = drawingObject.VisualObjects[i];
                        drawingDevice.RemoveVisualObjectFromParent(visualObject, null);
                    }
                }

                // Disposed after its visuals are detached, so no parent keeps a visual of a
                // disposed object.
                drawingObject.Dispose();
            }

            // The caller's map is emptied; callers also null their own field afterwards.
            drawingObjectMap.Clear();
            drawingObjectMap = null;
        }

        #region Event handlers

        /// <summary>
        /// The sender is passed through unchanged, so subscribers see the core player as sender,
        /// not this composer.
        /// </summary>
        public void OnMediaReady(object sender, VideoEventArgs e)
        {
            RaiseEvent(MediaReady, sender, e);
        }

        public void OnMediaOpened(object sender, VideoEventArgs e)
        {
            RaiseEvent(MediaOpened, sender, e);
        }

        public void OnMediaFailed(object sender, VideoExceptionEventArgs e)
        {
            RaiseEvent(MediaFailed, sender, e);
        }

        public void OnTimelineChanged(object sender, VideoEventArgs e)
        {
            RaiseEvent(TimelineChanged, sender, e);
        }

        public void OnTransportStateChanged(object sender, VideoEventArgs e)
        {
            RaiseEvent(TransportStateChanged, sender, e);
        }

        public void OnVideoPositionChanged(object sender, VideoEventArgs e)
        {
            RaiseEvent(VideoPositionChanged, sender, e);
        }

        private void OnVideoDurationChanged(object sender, VideoEventArgs e)
        {
            RaiseEvent(VideoDurationChanged, sender, e);
        }

        public void OnInvalidVideoPositionRequested(object sender, VideoEventArgs e)
        {
            RaiseEvent(InvalidVideoPositionRequested, sender, e);
        }

        public void OnPendingVideoPositionReached(object sender, VideoEventArgs e)
        {
            RaiseEvent(PendingVideoPositionReached, sender, e);
        }

        public void OnPlayToVideoPositionReached(object sender, VideoEventArgs e)
        {
            RaiseEvent(PlayToVideoPositionReached, sender, e);
        }

        public void OnSectionCueOutReached(object sender, VideoEventArgs e)
        {
            RaiseEvent(SectionCueOutReached, sender, e);
        }

        private void OnVolumeChanged(object sender, VideoEventArgs e)
        {
            RaiseEvent(VolumeChanged, sender, e);
        }

        public void OnBufferingProgressChanged(object sender, VideoEventArgs e)
        {
            RaiseEvent(BufferingProgressChanged, sender, e);
        }

        public void OnDownloadProgressChanged(object sender, VideoEventArgs e)
        {
            RaiseEvent(DownloadProgressChanged, sender, e);
        }

        void corePlayer_SectionBoundaryCrossed(object sender, long composerPosition, long boundaryPosition, int direction)
        {
            // The null check covers the case where nothing has subscribed to the composer's event.
            if (SectionBoundaryCrossed != null)
            {
                SectionBoundaryCrossed(sender, composerPosition, boundaryPosition, direction);
            }
        }

        void corePlayer_TimelineObjectChanged(string id, long deltaDuration)
        {
            if (TimelineObjectChanged != null)
            {
                // The id and duration change come from the core player and are passed on
                // unchanged.
                TimelineObjectChanged(id, deltaDuration);
            }
        }

        void corePlayer_VideoElementFullscreenChanged(object sender, bool isFullscreen)
        {
            if (VideoElementFullscreenChanged != null)
            {
                // Unlike the other forwards, this one puts this composer in place of the original
                // sender.
                VideoElementFullscreenChanged(this, isFullscreen);
            }
        }
        #endregion

        /// <summary>
        /// Builds fresh arguments with this composer as sender; the other overloads pass on exactly
        /// what they are given.
        /// </summary>
        private void RaiseEvent(VideoEventHandler handler)
        {
            if (handler != null)
            {
                handler(this, new VideoEventArgs());
            }
        }

        private void RaiseEvent(VideoEventHandler handler, object sender, VideoEventArgs e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void RaiseEvent(VideoExceptionEventHandler handler, object sender, VideoExceptionEventArgs e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Set in the constructor and nulled during disposal; after that only FillBuffer guards
        /// against null.
        /// </summary>
        ICorePlayer m_corePlayer;

        // Drawing management
        IDocument m_drawingDocument;
        /// <summary>
        /// Cache of drawing objects for the main device, keyed by string and shared by the preload
        /// and drawing visitors. It exists only while a document is set.
        /// </summary>
        Dictionary<String, DrawingObject> m_drawingObjectMap;
        /// <summary>
        /// Section list handed to the main drawing visitor; it is emptied whenever the timeline is
        /// updated or the document changes.
        /// </summary>
        List<INode> m_activeSections;
        /// <summary>
        /// True until the next FillBuffer hands it to its visitor; UpdateTimeline and
        /// SetDrawingDocument set it again.
        /// </summary>
        bool m_isActiveSectionsDirty;

        /// <summary>
        /// Non-null only while a document is set and the detection device exists.
        /// </summary>
        IntervalDispatcherTimer m_repaintTimer;
        /// <summary>
        /// Null when the core player has its own timed render loop, which turns off all animation
        /// detection.
        /// </summary>
        AnimationDetectionDrawingDevice m_animationDetectionDrawingDevice;
        /// <summary>
        /// Drawing object cache for the detection device, kept apart from the main cache because
        /// its objects belong to a different device.
        /// </summary>
        Dictionary<String, DrawingObject> m_animationDetectionDrawingObjectMap = null;

        /// <summary>
        /// Guards the document, the caches, the section list and the core player reference shared
        /// between FillBuffer, the timer tick and document swaps.
        /// </summary>
        object m_lockObject;

        /// <summary>
        /// -1 means no override; a non-negative value replaces both the render time and the
        /// reported composer position.
        /// </summary>
        long m_virtualComposerPosition;

        /// <summary>
        /// Incremented after each completed render; drives the every-25th-frame node lock update.
        /// </summary>
        int m_ticks;
        /// <summary>
        /// Time of the last completed render; the repaint tick renders at it. It stays 0 before the
        /// first render.
        /// </summary>
        long m_lastRenderTime = 0;
    } // class VideoComposer
}
