using System;
using System.Linq;

using System.ComponentModel;

using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Math;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Media;


namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// View model for a two-track split-screen composition: it keeps the two clips in sync in time,
    /// routes zoom, pan and drawing to the track under the pointer, and exports the composition to
    /// a new MP4 added as a temporary match. It assumes exactly two tracks throughout, since
    /// SectionViews, OpenDocument and the range math all index tracks 0 and 1 directly.
    /// </summary>
    public class VideoCompositionViewModel : DisposableViewModelBase, IVideoCompositionViewModel, IMainViewModel, IUIEventListener, IVideoCompositionExportViewModel
    {
        public event ExportFinishedHandler ExportFinished;
        // Called when the video composition export finished.

        public event ExportCancelledHandler ExportCancelled;
        // Called when the video composition export is cancelled.

        public event ExportFailedHandler ExportFailed;
        // Called when the video composition export fails.

        public VideoCompositionViewModel(IVideoComponentFactory videoComponentFactory, ICompositionView compositionView, IPresenterContext presenterContext, IPlaybackSettings playbackSettings, IDrawingSettings drawingSettings, ITaggerSettings taggerSettings, ICaptureComponentFactory captureComponentFactory)
            : this(videoComponentFactory, compositionView, presenterContext, playbackSettings, drawingSettings, taggerSettings, null, captureComponentFactory)
        {
        }

        /// <param name="videoPlayerViewModel">
        /// If this parameter is different from null, then the disposing of the VideoCompositionViewModel must not dispose this shared videoPlayerViewModel.
        /// </param>
        public VideoCompositionViewModel(IVideoComponentFactory videoComponentFactory, ICompositionView compositionView, IPresenterContext presenterContext, IPlaybackSettings playbackSettings, IDrawingSettings drawingSettings, ITaggerSettings taggerSettings, IVideoPlayerViewModel videoPlayerViewModel, ICaptureComponentFactory captureComponentFactory)
        {
            m_videoComponentFactory = videoComponentFactory;
            m_presenterContext = presenterContext;
            m_taggerSettings = taggerSettings;

            // When a player view model is passed in, it is shared: this instance neither
            // activates, deactivates nor disposes it. It only subscribes to it and unsubscribes
            // again on dispose.
            if (videoPlayerViewModel != null)
            {
                m_isOwnerOfVideoPlayerViewModel = false;
                m_videoPlayerViewModel = videoPlayerViewModel;
            }
            else
            {
                m_isOwnerOfVideoPlayerViewModel = true;
                m_videoPlayerViewModel = new MatchPlayerViewModel(videoComponentFactory, compositionView, playbackSettings);
                // An owned player keeps the play range that UpdatePlayRange sets and clamps the
                // position into it on play, so playback stays inside the window computed from both
                // tracks.
                m_videoPlayerViewModel.IsResetPlayRangeOnPlayEnabled = false;
                m_videoPlayerViewModel.MustConstrainVideoPositionToPlayRangeOnPlay = true;
                if (m_taggerSettings != null)
                    m_videoPlayerViewModel.PlaybackRate = m_taggerSettings.PlaybackRate;
            }

            // Forwards PlaybackRate changes back into the tagger settings, so a rate the user
            // picks is restored the next time the player is created.
            m_videoPlayerViewModel.PropertyChanged += new PropertyChangedEventHandler(m_videoPlayerViewModel_PropertyChanged);

            m_drawingViewModel = new DrawingViewModel(null, drawingSettings, m_videoPlayerViewModel, captureComponentFactory);
            // Drawing coordinates are expressed in composition space, so the drawing view model is
            // parented to the player's whole-composition view box manager. SetCurrentTrackIndex
            // later narrows it to one track's manager.
            m_drawingViewModel.ParentViewBoxManager = m_videoPlayerViewModel.ViewBoxManager;

            m_videoTrackViewModels = new IVideoTrackViewModel[2];
            for (int i = 0; i < m_videoTrackViewModels.Length; ++i)
                m_videoTrackViewModels[i] = new VideoTrackViewModel(i, this);
            // -1 means no track is selected yet. OpenDocument selects track 0, and pointer-driven
            // selection updates it afterwards.
            m_currentTrackIndex = -1;

            // One converter is created for the lifetime of the view model and reused for every
            // export. CreateMatchAndStartWriting resets it before each start.
            m_videoCompositionFileWriter = videoComponentFactory.CreateVideoConverter();
            m_videoCompositionFileWriter.StateChanged += new MediaConverterStateChangedHandler(VideoCompositionFileWriter_StateChanged);
            m_videoCompositionFileWriter.ProgressChanged += new MediaConverterProgressChangedHandler(VideoCompositionFileWriter_ProgressChanged);
        }

        protected override void DisposeDerived()
        {
            base.DisposeDerived();

            m_presenterContext = null;
            m_videoComponentFactory = null;
            m_taggerSettings = null;

            // Handlers are removed before the writer is disposed, so a late state or progress
            // callback cannot reach this half-disposed object.
            if (m_videoCompositionFileWriter != null)
            {
                m_videoCompositionFileWriter.StateChanged -= new MediaConverterStateChangedHandler(VideoCompositionFileWriter_StateChanged);
                m_videoCompositionFileWriter.ProgressChanged -= new MediaConverterProgressChangedHandler(VideoCompositionFileWriter_ProgressChanged);
                m_videoCompositionFileWriter.Dispose();
                m_videoCompositionFileWriter = null;
            }

            if (m_videoCompositionForExport != null)
            {
                m_videoCompositionForExport.Dispose();
                m_videoCompositionForExport = null;
            }

            // The parent view box manager is detached before the player that owns it is released
            // below.
            if (m_drawingViewModel != null)
            {
                m_drawingViewModel.ParentViewBoxManager = null;
                m_drawingViewModel.Dispose();
                m_drawingViewModel = null;
            }

            if (m_videoPlayerViewModel != null)
            {
                m_videoPlayerViewModel.PropertyChanged -= new PropertyChangedEventHandler(m_videoPlayerViewModel_PropertyChanged);
                // Only a player created by this instance is disposed here; a shared one is just
                // unsubscribed.
                if (m_isOwnerOfVideoPlayerViewModel)
                    m_videoPlayerViewModel.Dispose();
                m_videoPlayerViewModel = null;
            }

            if (m_videoTrackViewModels != null)
            {
                for (int i = 0; i < m_videoTrackViewModels.Length; ++i)
                {
                    m_videoTrackViewModels[i].Dispose();
                    m_videoTrackViewModels[i] = null;
                }

                m_videoTrackViewModels = null;
            }

            if (m_videoComposition != null)
            {
                m_videoComposition.Dispose();
                m_videoComposition = null;
            }
        }

        public int CurrentTrackIndex
        {
            get
            {
                return m_currentTrackIndex;
            }
        }

        public bool IsLocked
        {
            get
            {
                return m_isLocked;
            }
            set
            {
                m_isLocked = value;
                RaisePropertyChanged("IsLocked");
            }
        }

        public ViewBoxConstraintMode ViewBoxConstraintModeForShiftAndZoom
        {
            get
            {
                return m_viewBoxConstraintModeForShiftAndZoom;
            }
            set
            {
                m_viewBoxConstraintModeForShiftAndZoom = value;
            }
        }


        public StretchMode StretchModeForInitialZoom
        {
            get
            {
                return m_stretchModeForInitialZoom;
            }
            set
            {
                m_stretchModeForInitialZoom = value;
            }
        }

        public SectionView[] SectionViews
        {
            get
            {
                return m_sectionViews;
            }
            set
            {
                // Replacing the sections while active closes the current document first. Setting
                // null while active closes it and leaves nothing open.
                if (m_isActive && (m_sectionViews != null))
                    m_videoPlayerViewModel.CloseDocument();

                m_sectionViews = value;
                // Exactly one section view per track is required; any other length throws. Note
                // that the field has already been assigned by the time the check runs.
                if ((m_sectionViews != null) && (m_sectionViews.Length != m_videoTrackViewModels.Length))
                    throw new MediaComponentException("VideoCompositionViewModel.SectionViews.set: m_sectionViews != null && m_sectionViews.Length != m_videoTrackViewModels.Length");

                // While inactive, the sections are only stored; Activate(true) opens them later.
                if (m_isActive && (m_sectionViews != null))
                {
                    OpenDocument(m_sectionViews[0], m_sectionViews[1]);
                }
                RaisePropertyChanged("SectionViews");
            }
        }

        public IPresenterItemDocument Document
        {
            get
            {
                if (m_videoComposition == null)
                    return null;
                return m_videoComposition.Document;
            }
        }

        public IDrawingViewModel DrawingViewModel
        {
            get
            {
                return m_drawingViewModel;
            }
        }

        public IVideoPlayerViewModel VideoPlayerViewModel
        {
            get
            {
                return m_videoPlayerViewModel;
            }
        }

        public IVideoTrackViewModel[] VideoTrackViewModels
        {
            get
            {
                return m_videoTrackViewModels;
            }
        }

        public IPresenterContext PresenterContext
        {
            get
            {
                return m_presenterContext;
            }
        }

        public void OpenDocument()
        {
            // These negative ids are fixed placeholder ids passed to the player for this
            // composition document. The values are not derived from any library item.
            var pDummy = new DCPReference(-1001L, -1002L, -1003L);
            m_videoPlayerViewModel.OpenDocument(m_videoComposition.Document, pDummy, PlayModeEnum.LoopPlay);

            // Raise the events because the PlayRange may have not changed, but the x coordinates of the tracks may have changed
            RaisePropertyChanged("Start");
            RaisePropertyChanged("End");
            for (int i = 0; i < m_videoTrackViewModels.Length; ++i)
            {
                m_videoTrackViewModels[i].RaisePropertyChangedEx("CompositionStart");
                m_videoTrackViewModels[i].RaisePropertyChangedEx("CompositionEnd");
                m_videoTrackViewModels[i].RaisePropertyChangedEx("Start");
                m_videoTrackViewModels[i].RaisePropertyChangedEx("End");
            }

            // Reset the play range and position 
            UpdatePlayRange();
            long s0 = GetTrackStart(0);
            long s1 = GetTrackStart(1);
            // The initial position is the later of the two track starts, so both videos have
            // content at the sync point.
            long max = System.Math.Max(s0, s1);
            // Make a one frame shift so that the position realy falls inside the intersection of the play ranges
            max += m_videoComposition.FrameRate.AverageTimePerFrameRoundedAsLong;
            m_videoPlayerViewModel.SetVideoPosition(max, SetPositionPlayMode.NoPlay);
            // The sync position is what export later passes on as SpecialPosition.
            m_syncPosition = max;

            // Selecting track 0 also points the drawing view model at track 0's view box manager
            // and drawing group.
            SetCurrentTrackIndex(0);
        }

        public void CloseDocument()
        {
            m_videoPlayerViewModel.CloseDocument();
        }

        /// <summary>
        /// Rebuilds the split-screen composition from the two section views. Any composition built
        /// earlier is disposed first, because a new one is created on every call.
        /// </summary>
        private void OpenDocument(SectionView sectionView0, SectionView sectionView1)
        {
            if (m_videoComposition != null)
            {
                m_videoComposition.Dispose();
                m_videoComposition = null;
            }

            // A reopen resets the exporting flag; an export that is already running keeps its own
            // cloned composition.
            IsExporting = false;

            string path0 = null;
            string path1 = null;
            MediaProperties properties0 = null;
            MediaProperties properties1 = null;
            long syncOffset0 = 0L;
            long syncOffset1 = 0L;
            // A null section view still gets a 1 fps frame rate. It then contributes only to the
            // slower-rate comparison below and has a null path.
            FrameRate frameRate0 = new FrameRate(1.0);
            FrameRate frameRate1 = new FrameRate(1.0);

            if (sectionView0 != null)
            {
                // The preview path is preferred over the original media path. A section view with
                // neither path throws.
                if (!string.IsNullOrEmpty(sectionView0.PDPreviewPath))
                    path0 = sectionView0.PDPreviewPath;
                else if (!string.IsNullOrEmpty(sectionView0.MediaPath))
                    path0 = sectionView0.MediaPath;
                else
                    throw new MediaComponentException("VideoCompositionViewModel.OpenDocument(): MediaPath0 == null && PDPreviewPath0 == null");

                properties0 = sectionView0.MediaProperties;
                syncOffset0 = sectionView0.SyncOffset;

                frameRate0 = new FrameRate(properties0);
            }

            if (sectionView1 != null)
            {
                if (!string.IsNullOrEmpty(sectionView1.PDPreviewPath))
                    path1 = sectionView1.PDPreviewPath;
                else if (!string.IsNullOrEmpty(sectionView1.MediaPath))
                    path1 = sectionView1.MediaPath;
                else
                    throw new MediaComponentException("VideoCompositionViewModel.OpenDocument(): MediaPath1 == null && PDPreviewPath1 == null");

                properties1 = sectionView1.MediaProperties;
                syncOffset1 = sectionView1.SyncOffset;

                frameRate1 = new FrameRate(properties1);
            }

            // Here we take the smallest frame rate for both videos, to avoid sampling problem.
            // This may be even preferable from the user's point of view because if the camera  have
            // synchronized well then this will avoid one frame difference for one of the two videos
            FrameRate frameRate;
            // The larger time per frame, meaning the lower frame rate, wins. For example, 25 fps
            // (400000 per frame) against 50 fps (200000 per frame) gives a 25 fps composition.
            if (frameRate0.AverageTimePerFrame >= frameRate1.AverageTimePerFrame)
                frameRate = frameRate0;
            else
                frameRate = frameRate1;

            m_videoComposition = VideoComposition.CreateSplitScreenComposition( m_presenterContext.GlobalCacheManager.PresenterItemFactory, m_videoPlayerViewModel.ViewBoxManager,
                                                                                path0, properties0, syncOffset0,
                                                                                path1, properties1, syncOffset1,
                                                                                frameRate,
                                                                                m_stretchModeForInitialZoom);

            OpenDocument();
        }

        public bool ConstrainTrackRangeByCompositionPosition
        {
            get
            {
                return m_constrainTrackRangeByCompositionPosition;
            }
            set
            {
                m_constrainTrackRangeByCompositionPosition = value;
            }
        }

        public FrameRate FrameRate
        {
            get
            {
                // With no composition this returns a zero frame rate rather than null, so callers
                // must not divide by it.
                if (m_videoComposition == null)
                    return new FrameRate(0, 0);
                return m_videoComposition.FrameRate;
            }
        }

        // IVideoCompositionTimelineViewModel Members

        public long Start
        {
            get
            {
                return 0L;
            }
        }

        public long End
        {
            get
            {
                if (m_videoComposition == null)
                    return 0L;
                return m_videoComposition.Duration;
            }
        }

        /// <summary>
        /// Determines the intersection of the play ranges and return the smallest time.
        /// </summary>
        public long PlayRangeStart
        {
            get
            {
                // Both play range accessors read section 0 only. They return 0 when there is no
                // composition, no document or no section.
                if ((m_videoComposition == null) ||
                    (m_videoComposition.Document == null) ||
                    (m_videoComposition.Document.SectionList.Count == 0))
                    return 0L;

                var section = m_videoComposition.Document.SectionList[0];
                long from = 0L, to = 0L;
                m_videoPlayerViewModel.GetPlayRange(section, ref from, ref to);

                return from;
            }
        }

        /// <summary>
        /// Determines the intersection of the play ranges and return the largest time.
        /// </summary>
        public long PlayRangeEnd
        {
            get
            {
                if ((m_videoComposition == null) ||
                    (m_videoComposition.Document == null) ||
                    (m_videoComposition.Document.SectionList.Count == 0))
                    return 0L;

                var section = m_videoComposition.Document.SectionList[0];
                long from = 0L, to = 0L;
                m_videoPlayerViewModel.GetPlayRange(section, ref from, ref to);

                return to;
            }
        }

        public long GetTrackStart(int trackIndex)
        {
            if (m_videoComposition == null)
                return 0L;

            long midCrop, visibleDuration, minOverlapDuration;
            // The out parameters here are named differently from those in GetTrackEnd, but the
            // first out value is the track start in both.
            m_videoComposition.GetTime(trackIndex, out long result, out midCrop, out visibleDuration, out minOverlapDuration);
            return result;
        }

        public long GetTrackEnd(int trackIndex)
        {
            if (m_videoComposition == null)
                return 0L;

            m_videoComposition.GetTime(trackIndex, out long start, out long end, out long midCrop, out long visibleDuration);
            return end;
        }

        public void ModifyTrackStart(int trackIndex, int deltaFrames)
        {
            if (m_videoComposition == null)
                throw new Exception("VideoCompositionViewModel.ModifyTrackStart: m_videoComposition == null");

            // -1 means the currently selected track.
            if (trackIndex == -1 )
                trackIndex = m_currentTrackIndex;

            // The constraints apply relative to this start value
            var position0 = m_videoPlayerViewModel.ComposerPosition;
            var tpf = m_videoComposition.FrameRate.AverageTimePerFrameRoundedAsLong;
            // deltaFrames may be negative; the shift is a whole number of composition frames. For
            // example, -2 frames at tpf 400000 moves the track 800000 units earlier.
            var delta = deltaFrames * tpf;

            m_videoComposition.GetTime(trackIndex, out var start, out var end, out var midCrop, out var visibleDuration);

            start += delta;
            end += delta;
            // With the constraint on, the whole range is slid back so that [start, end) still
            // covers the current position plus one frame. The track duration never changes.
            if (m_constrainTrackRangeByCompositionPosition)
            {
                // First we constrain the starting point by the composition position
                // if necessary we shift the both values
                if (start > position0)
                {
                    // if the composition start point is too far to the right
                    // make sure the position is still inside
                    var dd = position0 - start;
                    start += dd;
                    end += dd;
                }
                else if (end < position0 + tpf)
                {
                    // if the composition end point is too far to the left
                    // make sure the position is still inside
                    var dd = position0 + tpf - end;
                    start += dd;
                    end += dd;
                }
            }
            // MinOverlapDuration is passed to SetTime here. Normalize passes long.MinValue
            // instead.
            m_videoComposition.SetTime(trackIndex, start, end, midCrop, visibleDuration, MinOverlapDuration);
            // Unlike the absolute overload, this resyncs from the player position after SetTime
            // rather than from the value read before it.
            m_syncPosition = m_videoPlayerViewModel.ComposerPosition;

            UpdatePlayRange();
            RaisePropertyChanged("PlayRangeStart");
            RaisePropertyChanged("PlayRangeEnd");
        }

        public void ModifyTrackStart(int trackIndex, long newStart)
        {
            if (m_videoComposition == null)
                throw new Exception("VideoCompositionViewModel.ModifyTrackStart: m_videoComposition == null");

            if (trackIndex == -1)
                trackIndex = m_currentTrackIndex;

            // The constraints apply relative to this start value
            var position0 = m_videoPlayerViewModel.ComposerPosition;
            var tpf = m_videoComposition.FrameRate.AverageTimePerFrameRoundedAsLong;

            // First we make sure that the duration will not change
            m_videoComposition.GetTime(trackIndex, out var start, out var end, out var midCrop, out var visibleDuration);
            // Only the start is chosen by the caller; end is derived so that the track keeps its
            // length.
            var dur = end - start;
            start = newStart;
            end = start + dur;
            if (m_constrainTrackRangeByCompositionPosition)
            {
                // First we constrain the starting point by the composition position
                // if necessary we shift the both values
                if (start > position0)
                {
                    // if the composition start point is too far to the right
                    // make sure the position is still inside
                    var dd = position0 - start;
                    start += dd;
                    end += dd;
                }
                else if (end < position0 + tpf)
                {
                    // if the composition end point is too far to the left
                    // make sure the position is still inside
                    var dd = position0 + tpf - end;
                    start += dd;
                    end += dd;
                }
            }
            m_videoComposition.SetTime(trackIndex, start, end, midCrop, visibleDuration, MinOverlapDuration);
            m_syncPosition = position0;

            UpdatePlayRange();
            RaisePropertyChanged("PlayRangeStart");
            RaisePropertyChanged("PlayRangeEnd");
        }

        /// <summary>
        /// Clamps the current position into the overlap of both tracks. It then shifts both tracks
        /// by the same amount, so the clamped position minus and plus each track duration fits in
        /// [0, Duration]. It returns the resulting sync position. It requires an open composition.
        /// </summary>
        public long Normalize()
        {
            long position = m_videoPlayerViewModel.ComposerPosition;
            long position0 = position;
            // We need a tpf to ensure that the shifted position actually stays inside
            long tpf = m_videoComposition.FrameRate.AverageTimePerFrameRoundedAsLong;


            // First we make sure the sync position is still inside the overlap range
            long s00 = GetTrackStart(0);
            long s10 = GetTrackStart(1);

            long e00 = GetTrackEnd(0);
            long e10 = GetTrackEnd(1);

            long d00 = e00 - s00;
            long d10 = e10 - s10;

            long overlap0 = System.Math.Max(s00, s10);
            // The overlap's upper bound is one frame before the earlier end, because ranges are
            // closed-open.
            long overlap1 = System.Math.Min(e00, e10) - tpf;

            if (position0 < overlap0)
            {
                position0 = overlap0;
            }
            else if (position0 > overlap1)
            {
                position0 = overlap1;
            }

            // Then we make sure that neither track is starting before the 0 or ending after the end of the document
            long start0 = position0 - d00;
            long start1 = position0 - d10;
            long minStart = System.Math.Min(start0, start1);

            long end0 = position0 + d00;
            long end1 = position0 + d10;
            long maxEnd = System.Math.Max(end0, end1);

            long duration2 = m_videoComposition.Duration;

            long shift = 0L;

            // Shifting for a negative start wins over the end check. If both bounds are exceeded,
            // the shift only clears the start.
            if (minStart < 0)
                shift = -minStart;
            else if (maxEnd > duration2)
                shift = duration2 - maxEnd;

            // Both tracks and the position move by the same shift, so their relative sync is
            // unchanged.
            if (shift != 0L)
            {
                position0 += shift;

                for (int i = 0; i < m_videoComposition.VideoCount; ++i)
                {
                    m_videoComposition.GetTime(i, out var start, out var end, out var midCrop, out var visibleDuration);
                    start += shift;
                    end += shift;
                    // For some reason we must set long.MinValue or stuff like double changes are not correct in VideoCompositionTimingViewBox.Extend()
                    m_videoComposition.SetTime(i, start, end, midCrop, visibleDuration, long.MinValue);
                }
            }
            m_syncPosition = position0;

            UpdatePlayRange();
            RaisePropertyChanged("PlayRangeStart");
            RaisePropertyChanged("PlayRangeEnd");

            return position0;
        }

        /// <summary>
        /// Play range = union of both track ranges, trimmed by one frame at the start and by 0.16 s
        /// at the end, and widened to at least 0.2 s. The stepping range reaches one frame beyond
        /// the play range. With no composition, document or section, nothing is done.
        /// </summary>
        private void UpdatePlayRange()
        {
            if ((m_videoComposition == null) ||
                (m_videoComposition.Document == null) ||
                (m_videoComposition.Document.SectionList.Count == 0))
                return;

            IPresenterItemSection section = m_videoComposition.Document.SectionList[0];

            // Find the union of the two video ranges to define the play range

            long s0 = GetTrackStart(0);
            long s1 = GetTrackStart(1);
            long from = System.Math.Min(s0, s1);

            long e0 = GetTrackEnd(0);
            long e1 = GetTrackEnd(1);
            long to = System.Math.Max(e0, e1);

            long tpf = m_videoComposition.FrameRate.AverageTimePerFrameRoundedAsLong;

            // First of all, we add one frame shift to make the video actually play
            // on the intersection of the two videos. Otherwise it would start playing 
            // outside of the intersection of the video ranges because the video range 
            // are CLOSED-OPEN intervals.
            long fromShift = tpf;

            // Also what happens in practice when playing on a closed-open range,
            // is that the video may stop when touching the end of the range already.
            // In practice the range is not really closed-open. If you try to put the
            // upper limit in the fully closed range, some problems happen because:
            // - in some case we actually hit a discontinuity between two files,
            //   and the engine keeps running
            // - in some cases we can be not in a discontinuity and the engine
            //   gets stopped by the end of the file.
            // To analyse the code, I've noticed this:
            // - the reported playing times are always outside of the range
            // - the reported playing times decompose in k*delta+0.4apf and k*delta-0.6apf
            //   where apf is the average time per frame, and delta is a small constant
            //   delta~1/100 sec and k are positive integers
            //   (the precise values may differ depending on rounding problems)
            // So finally, we use these constants to set up more secure play ranges 
            // avoiding the end and start of the range by a small amount.
            long toShift = TimeConversion.SecondsToReferenceTime(0.16);

            // The stepping range goes one frame beyond the play range.
            long stepShift = tpf;

            // When the player has no play-to offset, no shift is applied at all.
            if (m_videoPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayerCapabilities.PlayToOffset == 0L)
            {
                // A player that reports no play-to offset needs none of these margins, so the raw
                // union is used. The minimum duration still applies.
                fromShift = 0L;
                toShift = 0L;
                stepShift = 0L;
            }

            // Also, it should be checked that such that from<to
            long minPlayDuration = TimeConversion.SecondsToReferenceTime(0.2);

            from += fromShift;
            to -= toShift;
            // This guarantees from < to even when the tracks barely overlap or the trims cross
            // over. For example, from 1000000 and to 900000 become from 1000000 and to 1000000 +
            // 0.2 s.
            if (to - from < minPlayDuration)
                to = from + minPlayDuration;

            // Now set both the play range and the restricted play range
            m_videoPlayerViewModel.SetPlayRange(section, from, to);
            // The stepping range starts where the play range does, so frame stepping cannot go
            // behind the playable start.
            var stepFrom = from;
            var stepTo = to + stepShift;

            m_videoPlayerViewModel.VideoPlayerInterfaceProvider.SectionPlayRange.SetSteppingRange(section, stepFrom, stepTo);
        }

        // IVideoCompositionShiftAndZoomViewModel Members

        /// <summary>
        /// Activates or deactivates the VideoCompositionView.
        /// <param name="activate"> true to activate, false to deactivate </param>
        /// </summary>
        public void Activate(bool activate)
        {
            if (activate)
            {
                if (!m_isActive)
                {
                    // A shared player's activation belongs to its owner; only the open document is
                    // managed here.
                    if (m_isOwnerOfVideoPlayerViewModel)
                        m_videoPlayerViewModel.Activate(true);
                    m_isActive = true;

                    // Finally, if the multi sections were set, then open the document
                    if (m_sectionViews != null)
                    {
                        // SectionViews set while inactive are opened here on activation.
                        OpenDocument(m_sectionViews[0], m_sectionViews[1]);
                    }

                    RaisePropertyChanged("IsActive");
                }
            }
            else
            {
                // Deactivation always closes the document and raises IsActive, even when the view
                // model is already inactive.
                m_videoPlayerViewModel.CloseDocument();
                if (m_isOwnerOfVideoPlayerViewModel)
                    m_videoPlayerViewModel.Activate(false);
                m_isActive = false;

                RaisePropertyChanged("IsActive");
            }
        }

        public bool IsActive
        {
            get
            {
                return m_isActive;
            }
        }

        /// <summary>
        /// Indicates zooming start. Make sure it it always followed by EndZoom.
        /// </summary>
        /// <param name="posInViewSpace"></param>
        public void BeginZoom(Vector2 posInViewSpace)
        {
            // A second BeginZoom before EndZoom is ignored, so one gesture keeps one manager and a
            // single constraint-mode scope.
            if (m_videoPlayerViewModel == null || m_videoComposition == null || m_currentViewBoxManagerForZoom != null)
                return;

            // Update the current track if provided
            if (posInViewSpace.IsValid)
                UpdateCurrentTrackIndex(posInViewSpace);
            if (m_currentTrackIndex >= 0)
            {
                // If no track was ever selected, nothing starts. Zoom and EndZoom then do nothing
                // until a track is chosen.
                m_currentViewBoxManagerForZoom = m_videoComposition.GetViewBoxManager(m_currentTrackIndex);

                m_currentViewBoxManagerForZoom.BeginViewBoxConstraintMode(m_viewBoxConstraintModeForShiftAndZoom);
            }
        }

        /// <summary>
        /// Indicates zooming is ended.
        /// </summary>
        public void EndZoom()
        {
            if (m_videoPlayerViewModel == null || m_videoComposition == null || m_currentViewBoxManagerForZoom == null)
                return;

            // The mode passed here is read again at the end, so changing the property between
            // begin and end ends a different mode than the one that began.
            m_currentViewBoxManagerForZoom.EndViewBoxConstraintMode(m_viewBoxConstraintModeForShiftAndZoom);

            m_currentViewBoxManagerForZoom = null;
        }

        /// <summary>
        /// Indicates shifting start. Make sure it it always followed by EndShift.
        /// </summary>
        /// <param name="posInViewSpace"></param>
        public void BeginShift(Vector2 posInViewSpace)
        {
            if (m_videoPlayerViewModel == null || m_videoComposition == null || m_currentViewBoxManagerForShift != null)
                return;

            // Unlike zoom, shift always re-selects the track from the position, so the position
            // must be valid.
            UpdateCurrentTrackIndex(posInViewSpace);
            if (m_currentTrackIndex >= 0)
            {
                m_currentViewBoxManagerForShift = m_videoComposition.GetViewBoxManager(m_currentTrackIndex);

                m_currentViewBoxManagerForShift.BeginViewBoxConstraintMode(m_viewBoxConstraintModeForShiftAndZoom);
            }
        }

        /// <summary>
        /// Indicates shifting is ended.
        /// </summary>
        public void EndShift()
        {
            if (m_videoPlayerViewModel == null || m_videoComposition == null || m_currentViewBoxManagerForShift == null)
                return;

            m_currentViewBoxManagerForShift.EndViewBoxConstraintMode(m_viewBoxConstraintModeForShiftAndZoom);

            m_currentViewBoxManagerForShift = null;
        }

        /// <summary>
        /// By providing an ivalid coordinate in relativeZoomFactor (e.g double.NaN) we ask the zoom system to zoom around the center.
        /// </summary>
        /// <param name="centerInViewSpace"></param>
        /// <param name="relativeZoomFactor"></param>
        public void Zoom(Vector2 centerInViewSpace, double relativeZoomFactor)
        {
            if (m_videoPlayerViewModel == null || m_videoComposition == null || m_currentViewBoxManagerForZoom == null)
                return;

            if (centerInViewSpace.IsValid)
            {
                var center = TransformViewToTrackSpace(m_currentViewBoxManagerForZoom, centerInViewSpace);
                m_currentViewBoxManagerForZoom.Zoom(center, relativeZoomFactor, true);
            }
            else
            {
                var center = m_currentViewBoxManagerForZoom.ViewBoxCenter;
                m_currentViewBoxManagerForZoom.Zoom(center, relativeZoomFactor, true);
            }
        }

        /// <summary>
        /// We provide the positions in the View Space (e.g. UI coordinates). 
        /// These will be automatically transformed to the respective track space when the current track is known
        /// to make it easy.
        /// </summary>
        public void Shift(Vector2 deltaInViewSpace)
        {
            if (m_videoPlayerViewModel == null || m_videoComposition == null || m_currentViewBoxManagerForShift == null)
                return;

            // Mapping both the origin and the delta into track space and taking the difference
            // removes translation. Only the scale of the view-to-track mapping remains.
            var p0 = TransformViewToTrackSpace(m_currentViewBoxManagerForShift, new Vector2(0, 0));
            var p1 = TransformViewToTrackSpace(m_currentViewBoxManagerForShift, deltaInViewSpace);
            var delta = p1 - p0;
            // We must always scale because the p0 correspond to the same current viewport
            delta *= m_currentViewBoxManagerForShift.ZoomFactor * m_shiftMultiplier;
            // The delta is negated because dragging the content one way moves the view box the
            // other way.
            m_currentViewBoxManagerForShift.Shift(-delta, true);
        }

        /// <summary>
        /// Zooms alternatively 100% and 200% with a new zoom, or 100% if before it was not 100%.
        /// </summary>
        /// <param name="centerInViewSpace"></param>
        public void ToggleZoom100And200(Vector2 centerInViewSpace)
        {
            if (m_videoPlayerViewModel == null || m_videoComposition == null)
                return;

            UpdateCurrentTrackIndex(centerInViewSpace);
            if (m_currentTrackIndex >= 0)
            {
                var trackViewBoxManager = m_videoComposition.GetViewBoxManager(m_currentTrackIndex);

                double zoomFactor = trackViewBoxManager.ZoomFactor;
                // Any zoom at or below 1.0 zooms in; anything above resets to 1.0. The zoom-in
                // target is the track's initial zoom, but never less than 2.0.
                if (zoomFactor <= 1.0)
                {
                    // Set dynamic zoom around the clicked point
                    var center = TransformViewToTrackSpace(trackViewBoxManager, centerInViewSpace);
                    double maxZoomFactor = m_videoComposition.GetInitialZoom(m_currentTrackIndex);
                    if (maxZoomFactor < 2.0)
                        maxZoomFactor = 2.0;
                    trackViewBoxManager.SetZoom(center, maxZoomFactor, true);
                }
                else
                {
                    // Restore to the whole view box centered in the middle
                    trackViewBoxManager.SetZoom(trackViewBoxManager.ViewBox0.Center, 1.0, true);
                }
            }
        }

        /// <summary>
        /// Maximizes the width of the track with trackIndex.
        /// </summary>
        public void MaximizeWidth(int trackIndex)
        {
            if (m_videoPlayerViewModel == null || m_videoComposition == null)
                return;

            var trackViewBoxManager = m_videoComposition.GetViewBoxManager(trackIndex);
            if (trackViewBoxManager == null)
                return;

            trackViewBoxManager.MaximizeWidth();
        }

        /// <summary>
        /// Maximizes the height of the track with trackIndex.
        /// </summary>
        public void MaximizeHeight(int trackIndex)
        {
            if (m_videoPlayerViewModel == null || m_videoComposition == null)
                return;

            var trackViewBoxManager = m_videoComposition.GetViewBoxManager(trackIndex);
            if (trackViewBoxManager == null)
                return;

            trackViewBoxManager.MaximizeHeight();
        }

        /// <summary>
        /// Set a multiplier for Shift.
        /// 1.0 is default. Use 0.0 to cancel the shift. Use another value to change the exact behaviour.
        /// </summary>
        public double ShiftMultiplier
        {
            get
            {
                return m_shiftMultiplier;
            }
            set
            {
                m_shiftMultiplier = value;
            }
        }

        /// <summary>
        /// Used to guide drawing in a particular track when the mouse goes down.
        /// </summary>
        /// <param name="posInViewSpace"></param>
        public void RaiseMouseDown(Vector2 posInViewSpace)
        {
            // Keep track of the clicked position to always determine the current track index correctly.
            UpdateCurrentTrackIndex(posInViewSpace);

            // A press outside every track viewport leaves the selection as it was. Until a first
            // track has been selected it is not forwarded at all.
            if (m_currentTrackIndex >= 0)
            {
                // Drawing uses the composition coordinate but needs to know the current track
                var posInCompositionSpace = TransformViewToCompositionSpace(posInViewSpace);
                m_drawingViewModel.RaiseMouseDown(posInCompositionSpace);
            }
        }

        /// <summary>
        /// Move and up events are forwarded without re-selecting a track, so a stroke that leaves
        /// its track stays bound to the track it started on.
        /// </summary>
        public void RaiseMouseMove(Vector2 posInViewSpace)
        {
            // Drawing uses the composition coordinate but needs to know the current track
            var posInCompositionSpace = TransformViewToCompositionSpace(posInViewSpace);
            m_drawingViewModel.RaiseMouseMove(posInCompositionSpace);
        }

        public void RaiseMouseUp(Vector2 posInViewSpace)
        {
            // Drawing uses the composition coordinate but needs to know the current track
            Vector2 posInCompositionSpace = TransformViewToCompositionSpace(posInViewSpace);
            m_drawingViewModel.RaiseMouseUp(posInCompositionSpace);
        }

        public void CancelCurrentWork(Vector2 posInViewSpace)
        {
            var compositionPoint = TransformViewToCompositionSpace(posInViewSpace);
            m_drawingViewModel.CancelCurrentWork(compositionPoint);
        }

        public void RaiseKeyboardDisplayed(Rect2 keyboardRectInViewSpace)
        {
            // We need to disable pan and zoom events for the video composition
            // in order to prevent from weird behaviour of callout placement and resizing in this case.
            m_videoComposition.UnregisterViewBoxManagerEvents();

            // Only the two opposite corners are transformed, which assumes the view-to-composition
            // mapping keeps the rectangle axis-aligned.
            var keyboardPointInCompositionSpace = new Rect2(TransformViewToCompositionSpace(keyboardRectInViewSpace.P00),
                                                            TransformViewToCompositionSpace(keyboardRectInViewSpace.P11));
            m_drawingViewModel.RaiseKeyboardDisplayed(keyboardPointInCompositionSpace);

            m_videoComposition.RegisterViewBoxManagerEvents();
        }

        public void RaiseKeyboardHidden()
        {
            // We need to disable pan and zoom events for the video composition
            // in order to prevent from weird behaviour of callout placement and resizing in this case.
            m_videoComposition.UnregisterViewBoxManagerEvents();
            m_drawingViewModel.RaiseKeyboardHidden();
            m_videoComposition.RegisterViewBoxManagerEvents();
        }

        public void Export()
        {
            // The state is set before writing starts. A failure thrown synchronously while
            // preparing leaves it at Running.
            ExportState = VideoCompositionExportState.Running;
            // Selection is cleared first, so no selection decorations belong to the drawing that
            // is cloned for export.
            m_drawingViewModel.ClearSelection();
            CreateMatchAndStartWriting();
        }

        public void CancelExport()
        {
            // While running, cancellation is asynchronous; cleanup and events happen in the
            // Cancelled state callback. In states other than Running and Ready, nothing happens.
            if (m_videoCompositionFileWriter.State == MediaConverterState.Running)
            {
                m_videoCompositionFileWriter.Cancel();
            }
            // No need to do NewMatch.DeleteMatch() here, as well as to call m_exportCancelled.Invoke()
            // or to do ExportState = VideoCompositionExportState.Cancelled.
            // This will be already done in the callback of VideoCompositionFileWriterStateChanged()
            // when the file writer has ended the cancellation process.
            else if (m_videoCompositionFileWriter.State == MediaConverterState.Ready)
            {
                ExportState = VideoCompositionExportState.Cancelled;
                ExportCancelled?.Invoke();
            }
        }


        public IEncodingProfile EncodingProfile
        {
            get
            {
                return m_encodingProfile;
            }
            set
            {
                m_encodingProfile = value;
                RaisePropertyChanged("EncodingProfile");
            }
        }

        public IEncodingOptions EncodingOptions
        {
            get
            {
                return m_encodingOptions;
            }
            set
            {
                m_encodingOptions = value;
                RaisePropertyChanged("EncodingOptions");
            }
        }

        public bool IsExporting
        {
            get
            {
                return m_isExporting;
            }
            set
            {
                m_isExporting = value;
                RaisePropertyChanged("IsExporting");
            }
        }

        public double ExportProgress
        {
            get
            {
                return m_exportProgress;
            }
            set
            {
                m_exportProgress = value;
                RaisePropertyChanged("ExportProgress");
            }
        }

        public VideoCompositionExportState ExportState
        {
            get
            {
                return m_exportState;
            }
            set
            {
                m_exportState = value;
                RaisePropertyChanged("ExportState");
            }
        }

        public Exception LastError
        {
            get
            {
                return m_lastError;
            }
            private set
            {
                m_lastError = value;
            }
        }

        public bool MustHideTimeCodesForExport
        {
            get
            {
                return m_mustHideTimeCodesForExport;
            }
            set
            {
                m_mustHideTimeCodesForExport = value;
            }
        }

        /// <summary>
        /// Builds the export: it pauses playback, creates a temp match, clones the composition and
        /// computes cue points and output size. It then starts the converter on the clone.
        /// </summary>
        private void CreateMatchAndStartWriting()
        {
            if (m_videoPlayerViewModel != null)
            {
                if (m_videoPlayerViewModel.IsPlaying)
                    m_videoPlayerViewModel.Pause();
            }

            // The temp match owns the output folder. It is deleted if the export is cancelled or
            // fails.
            m_newMatch = m_presenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(true);
            // The file is written in the match's media folder, made here as the screen recorder makes its own.
            if (!System.IO.Directory.Exists(m_newMatch.MediaRootDir))
                System.IO.Directory.CreateDirectory(m_newMatch.MediaRootDir);

            // The export works on a clone, so hiding time codes and changing the viewport do not
            // touch the live composition on screen.
            m_videoCompositionForExport = (IVideoComposition)m_videoComposition.Clone();

            if (MustHideTimeCodesForExport)
            {
                HideAllTimeCodesVisitor visitor = new HideAllTimeCodesVisitor();
                ((INode)m_videoCompositionForExport.Document.DrawingDocument).Accept(visitor);
            }

            var conversionDocument = new ConversionDocument();
            conversionDocument.InputPath = null;
            conversionDocument.InputDrawingDocument = m_videoCompositionForExport.Document.DrawingDocument;
            DateTime dtNow = DateTime.Now;
            string shortName = DataFormatter.CreateUniversalSortableNameFromDateTime(dtNow);
            // The output name is built from the current local time.
            conversionDocument.OutputPath = MediaHelper.BuildMediaFileName(m_newMatch.MediaRootDir, shortName, ".mp4", true);

            long s0 = GetTrackStart(0);
            long s1 = GetTrackStart(1);
            // Export uses the intersection of the tracks, not the playback union, so every
            // exported frame shows both videos.
            long from = System.Math.Max(s0, s1);

            long e0 = GetTrackEnd(0);
            long e1 = GetTrackEnd(1);
            long to = System.Math.Min(e0, e1);

            long tpf = m_videoCompositionForExport.FrameRate.AverageTimePerFrameRoundedAsLong;
            long minOverlapDuration = TimeConversion.SecondsToReferenceTime(0.2);

            // One frame is trimmed at each end to stay inside the closed-open ranges. A too-short
            // or inverted overlap is widened to 0.2 s after from.
            from += tpf;
            to -= tpf;
            if (to - from < minOverlapDuration)
                to = from + minOverlapDuration;
            conversionDocument.CueIn = from;
            conversionDocument.CueOut = to;
            conversionDocument.SpecialPosition = m_syncPosition;

            // Get the width and height from the MediaProperties of the first video
            int videoTrackIndex = 0;
            MediaProperties videoMediaProperties = m_videoCompositionForExport.GetMediaProperties(videoTrackIndex);
            // Abs is taken because media properties may report a negative height or width, for
            // example for bottom-up frames.
            int videoWidth = System.Math.Abs(videoMediaProperties.Width);
            int videoHeight = System.Math.Abs(videoMediaProperties.Height);

            // Set the viewport of m_videoCompositionForExport in function of the view box.
            // If the view box is horizontal, we set the video viewport to an horizontal rectangle
            // with the bigger dimension of videoWidth/videoHeight in width. Conversly if the view box is vertical,
            // we set the video viewport to a vertical rectangle with the bigger dimension of videoWidth/videoHeight in height.
            // Morever, this make the export preview smaller in memory and in size (pixels).
            var viewBox = m_videoCompositionForExport.ViewBoxManager.ViewBox;
            int videoWidthToUse = 0, videoHeightToUse = 0;
            // The orientation follows the view box, and the longer side of the first video becomes
            // the longer side of the output. For example, a 1920x1080 source in a portrait view
            // box gives 1080x1920.
            if (viewBox.Width > viewBox.Height)
            {
                videoWidthToUse = System.Math.Max(videoWidth, videoHeight);
                videoHeightToUse = System.Math.Min(videoWidth, videoHeight);
            }
            else
            {
                videoWidthToUse = System.Math.Min(videoWidth, videoHeight);
                videoHeightToUse = System.Math.Max(videoWidth, videoHeight);
            }
            var videoPortCompositionSpaceOnExport = new Rect2(0, 0, videoWidthToUse, videoHeightToUse);
            m_videoCompositionForExport.SetViewPort(videoPortCompositionSpaceOnExport);

            if (m_encodingProfile != null)
            {
                if (m_encodingProfile is VideoAudioEncodingProfile vap)
                {
                    // A profile with a fixed size keeps that size. A zero width or height means
                    // the computed composition size is used. Profiles of any other type are
                    // ignored and replaced by the default below.
                    if ((vap.VideoSize.Width != 0) && (vap.VideoSize.Height != 0))
                    {
                        // Build new encoding profile with video width/height of the exported match.
                        conversionDocument.EncodingProfile = new VideoAudioEncodingProfile(vap.Id, vap.Name,
                                                                                           vap.MediaContainerType,
                                                                                           (int)vap.VideoSize.Width,
                                                                                           (int)vap.VideoSize.Height,
                                                                                           vap.VideoKbps, vap.AudioKbps,
                                                                                           vap.KeyFrameInterval);
                    }
                    else
                    {
                        // Build new encoding profile with video width/height of the video composition to export.
                        conversionDocument.EncodingProfile = new VideoAudioEncodingProfile(vap.Id, vap.Name,
                                                                                           vap.MediaContainerType,
                                                                                           videoWidthToUse, videoHeightToUse,
                                                                                           vap.VideoKbps, vap.AudioKbps,
                                                                                           vap.KeyFrameInterval);
                    }
                }
            }
            // The fallback is an MP4 profile at the computed size with fixed bitrates and a key
            // frame interval of 1.
            if (conversionDocument.EncodingProfile == null)
                conversionDocument.EncodingProfile = new VideoAudioEncodingProfile("XX", "XXX", MediaContainerType.Mp4, videoWidthToUse, videoHeightToUse, 10000, 100, 1);

            conversionDocument.EncodingOptions = EncodingOptions;

            // Reset is required because the same converter instance is reused across exports.
            m_videoCompositionFileWriter.Reset();
            m_videoCompositionFileWriter.Start(conversionDocument);

        }

        private void DeleteNewMatch()
        {
            // Deletion failures are swallowed so that cancel and fail handling always reaches its
            // state change and events.
            try
            {
                m_newMatch.DeleteMatch();
            }
            catch (Exception)
            {
            }
            m_newMatch = null;
            if (m_videoCompositionForExport != null)
            {
                m_videoCompositionForExport.Dispose();
                m_videoCompositionForExport = null;
            }
        }

            private void DoFinish(IConversionDocument conversionDocument)
        {
            // The scene is added before the match is registered in the global cache, so the match
            // is complete when it appears.
            TaggerViewModelBase.StaticAddScene(m_newMatch, conversionDocument.OutputPath.LocalPath, m_videoComponentFactory);
            m_newMatch.MediaAreLocal = true;

            m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache.AddPresenterItem(m_newMatch, true);

            var newMatch2 = m_newMatch;
            // The match is handed off here: the field is cleared so later cleanup cannot delete a
            // finished export.
            m_newMatch = null;

            ExportState = VideoCompositionExportState.Finished;
            ExportFinished?.Invoke(newMatch2);
            if (m_videoCompositionForExport != null)
            {
                m_videoCompositionForExport.Dispose();
                m_videoCompositionForExport = null;
            }
        }

        private void VideoCompositionFileWriter_ProgressChanged(IMediaConverter converter)
        {
            Console.WriteLine("VideoCompositionViewModel.Progress=" + converter.Progress.Ratio);
            ExportProgress = converter.Progress.Ratio;
        }

        /// <summary>
        /// Completed, Cancelled and Failed are terminal. Each sets ExportState and raises its
        /// event, then clears IsExporting last. Other states are only logged.
        /// </summary>
        private void VideoCompositionFileWriter_StateChanged(IMediaConverter converter, IConversionDocument conversionDocument, MediaConverterState oldState, MediaConverterState newState)
        {
            Console.WriteLine("VideoCompositionViewModel.OldState=" + oldState);
            Console.WriteLine("VideoCompositionViewModel.NewState=" + newState);

            if (newState == MediaConverterState.Completed)
            {
                DoFinish(conversionDocument);
                IsExporting = false;
            }
            else if (newState == MediaConverterState.Cancelled)
            {
                DeleteNewMatch();
                ExportState = VideoCompositionExportState.Cancelled;
                ExportCancelled?.Invoke();
                IsExporting = false;
            }
            else if (newState == MediaConverterState.Failed)
            {
                DeleteNewMatch();
                ExportState = VideoCompositionExportState.Failed;
                // LastError is set only when a handler is subscribed; otherwise it keeps the
                // previous error.
                if (ExportFailed != null)
                {
                    LastError = converter.Error;
                    ExportFailed.Invoke();
                }

                IsExporting = false;
            }
        }

        private void m_videoPlayerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "PlaybackRate"))
            {
                if (m_taggerSettings != null)
                {
                    m_taggerSettings.PlaybackRate = m_videoPlayerViewModel.PlaybackRate;
                }
            }
        }

        private Vector2 TransformViewToCompositionSpace(Vector2 pView)
        {
            var viewBoxManager = m_videoPlayerViewModel.ViewBoxManager;
            var pComposition = viewBoxManager.TransformViewToModel(pView);
            return pComposition;
        }

        /// <summary>
        /// Two-step mapping: view to composition through the player's manager, then composition to
        /// track through the track manager.
        /// </summary>
        private Vector2 TransformViewToTrackSpace(IViewBoxManager trackViewBoxManager, Vector2 pView)
        {
            var pComposition = TransformViewToCompositionSpace(pView);
            var pTrack = trackViewBoxManager.TransformViewToModel(pComposition);
            return pTrack;
        }

        /// <summary>
        /// Tries to update the current track index to the track at the position posInViewSpace,
        /// and returns true if the track was changed.
        /// </summary>
        /// <param name="posInViewSpace"></param>
        private bool UpdateCurrentTrackIndex(Vector2 posInViewSpace)
        {
            var posInModelSpace = m_videoPlayerViewModel.ViewBoxManager.TransformViewToModel(posInViewSpace);

            for (int i = 0; i < m_videoComposition.VideoCount; ++i)
            {
                var viewBoxManager = m_videoComposition.GetViewBoxManager(i);
                if (viewBoxManager.ViewPort.Contains(posInModelSpace))
                {
                    if (i != m_currentTrackIndex)
                    {
                        SetCurrentTrackIndex(i);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        private void SetCurrentTrackIndex(int i)
        {
            m_currentTrackIndex = i;

            var viewBoxManager = m_videoPlayerViewModel.ViewBoxManager;

            // Drawing is redirected to the track's view box manager and drawing group, so strokes
            // are stored per track.
            m_drawingViewModel.ViewBoxManager = m_videoComposition.GetViewBoxManager(m_currentTrackIndex);
            m_drawingViewModel.DrawingGroup = m_videoComposition.GetDrawingGroup(m_currentTrackIndex);
            RaisePropertyChanged("CurrentTrackIndex");
        }

        private IDrawingViewModel m_drawingViewModel;
        private IVideoPlayerViewModel m_videoPlayerViewModel;
        private IVideoTrackViewModel[] m_videoTrackViewModels;
        private IPresenterContext m_presenterContext;
        private ITaggerSettings m_taggerSettings;

        private IVideoComponentFactory m_videoComponentFactory;

        private IVideoComposition m_videoComposition;

        private bool m_isLocked;

        private int m_currentTrackIndex;

        // Interface to a live portion of the composition space.
        // The two view ports can be different typically when zooming or shifting.
        private IViewBoxManager m_currentViewBoxManagerForZoom;
        private IViewBoxManager m_currentViewBoxManagerForShift;

        private ViewBoxConstraintMode m_viewBoxConstraintModeForShiftAndZoom;

        private StretchMode m_stretchModeForInitialZoom = StretchMode.StretchToFitAndTrimOverflowing;

        private bool m_isActive = false;
        private SectionView[] m_sectionViews = null;
        private bool m_isOwnerOfVideoPlayerViewModel;

        private double m_shiftMultiplier = 1.0;

        // When set to true, this will constrain the tracks to overlap the list position.
        private bool m_constrainTrackRangeByCompositionPosition;

        private IVideoConverter m_videoCompositionFileWriter;
        private IEncodingProfile m_encodingProfile;		    //for the file writer
        private IEncodingOptions m_encodingOptions;	    //for the file writer

        private IVideoComposition m_videoCompositionForExport;

        private IPresenterItemMatch m_newMatch;
        private double m_exportProgress;
        private bool m_isExporting;
        private VideoCompositionExportState m_exportState;
        private Exception m_lastError;

        private bool m_mustHideTimeCodesForExport = true;
        private long m_syncPosition;

        /// <summary>
        /// Minimum track overlap passed to SetTime; it is 0.2 s, the same as the minimum play and
        /// export durations.
        /// </summary>
        private static long MinOverlapDuration = TimeConversion.SecondsToReferenceTime(0.200);
    }
}
