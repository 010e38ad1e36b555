/*
 * Drives SectorTimelineViewModel against a fake player that runs at 25 frames a second. The tests
 * pin down how the view model picks and limits a zoom range around a sector and how it maps
 * relative cues (fractions of that range) to reference time. They also check that setting a cue
 * moves the playhead and that saving writes back frame-rounded cues. Each test builds a sector
 * inside a scene of a given length that belongs to a match, assigns it to Sector, then reads or
 * edits through the view model.
 */
using System;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Media;
using Xunit;

namespace Renmevik.Tests.MediaViewModel
{
    public class SectorTimelineViewModelTests
    {
        /// <summary>
        /// Converts seconds to reference time, so expected values use the same units as the view
        /// model.
        /// </summary>
        static long S(double seconds)
        {
            return TimeConversion.SecondsToReferenceTime(seconds);
        }

        /// <summary>
        /// Builds a segment from cueIn to cueOut inside a scene running from 0 to sectionSeconds.
        /// The scene is added to a match first, so the segment has a full parent chain. The scene's
        /// length is the bound the zoom range is shifted into and limited by.
        /// </summary>
        static IPresenterItemSector Sector(double sectionSeconds, double cueIn, double cueOut)
        {
            var context = new PresenterData("en-US", new string[0]);
            IPresenterItemFactory factory = context.GlobalCacheManager.PresenterItemFactory;
            IPresenterItemMatch match = factory.CreateTempMatch(false);
            IPresenterItemScene scene = factory.CreateTempScene(false);
            match.AddScene(scene);
            scene.CueIn = 0;
            scene.CueOut = S(sectionSeconds);
            return factory.CreateSegment(scene, S(cueIn), S(cueOut), "tag");
        }

        [Fact]
        public void SectorOpensAtTheZoomWhereItFillsAQuarterAroundItsCentre()
        {
            var timeline = new SectorTimelineViewModel(new FramePlayer());
            timeline.Sector = Sector(3600, 100, 110);

            // 10 s: the first level of at least 40 s is 60 s, centred on 105 s.
            Assert.Equal(S(75), timeline.ZoomRangeCueIn);
            // The 60 s window runs from 105 - 30 to 105 + 30.
            Assert.Equal(S(135), timeline.ZoomRangeCueOut);
            // Assigning a sector is enough to expand the timeline.
            Assert.True(timeline.IsExpanded);
        }

        [Fact]
        public void ZoomInStopsBeforeTheSectorLeavesTheRange()
        {
            var timeline = new SectorTimelineViewModel(new FramePlayer());
            timeline.Sector = Sector(3600, 100, 110);

            timeline.ZoomRangeZoomIn();   // 30 s
            timeline.ZoomRangeZoomIn();   // 15 s: 97.5 to 112.5 still holds 100 to 110
            Assert.Equal(S(97.5), timeline.ZoomRangeCueIn);
            Assert.False(timeline.CanZoomRangeZoomIn);   // 8 s would cut it
        }

        [Fact]
        public void RangeIsShiftedIntoTheSectionAndZoomOutStopsAtItsEnds()
        {
            var timeline = new SectorTimelineViewModel(new FramePlayer());
            // A 1 s sector near the start of a 20 s scene.
            timeline.Sector = Sector(20, 5, 6);

            // The range is shifted so that it starts at the scene's cue in, 0, and ends 15 s
            // later.
            Assert.Equal(0, timeline.ZoomRangeCueIn);
            Assert.Equal(S(15), timeline.ZoomRangeCueOut);
            // Zooming out once reaches the whole 20 s scene, and no further zoom out is allowed.
            timeline.ZoomRangeZoomOut();
            Assert.Equal(S(20), timeline.ZoomRangeCueOut);
            Assert.False(timeline.CanZoomRangeZoomOut);
        }

        [Fact]
        public void RelativeCuesMapToTheZoomRangeAndMoveThePlayhead()
        {
            var player = new FramePlayer();
            var timeline = new SectorTimelineViewModel(player);
            timeline.Sector = Sector(3600, 100, 110);   // zoom 75 s to 135 s

            // 0.25 of the 60 s range starting at 75 s is 75 + 15 = 90 s; the fake player's
            // position follows it.
            timeline.RelativeCueIn = 0.25;
            Assert.Equal(S(90), timeline.CueIn);
            Assert.Equal(S(90), player.VideoPosition);

            // Half of 60 s past 75 s puts cue in at 105 s, and cue out keeps the 20 s distance it
            // had (90 s to 110 s), giving 125 s.
            timeline.RelativeCueInOut = 0.5;            // the span of 20 s moves with it
            Assert.Equal(S(105), timeline.CueIn);
            Assert.Equal(S(125), timeline.CueOut);
            // The span may start no later than 1 - 20/60 of the range, about 0.667, or its cue out
            // would pass the range's end.
            Assert.Equal(1 - (S(20) / (double)S(60)), timeline.MaxRelativeCueInOut, 9);
            // 0.25 of the range is 90 s, which lies before cue in at 105 s, so this cue out is
            // refused.
            Assert.False(timeline.CanSetRelativeCueOut(0.25));
        }

        [Fact]
        public void SavingWritesOnlyCuesThatDifferAfterRounding()
        {
            var timeline = new SectorTimelineViewModel(new FramePlayer());
            IPresenterItemSector sector = Sector(3600, 100, 110);
            timeline.Sector = sector;

            // This fraction of the 60 s range maps back to one reference unit past 120 s, which
            // the player's frame rounding turns into 120 s.
            timeline.RelativeCueOut = (S(120) + 1 - S(75)) / (double)S(60);   // one unit past a frame
            Assert.True(timeline.IsDirty);
            PresenterItemPropertyEnum changed = PresenterItemPropertyEnum.Name;
            // changed starts with Name set, and the assertion below shows that saving adds CueOut
            // to it rather than replacing it.
            timeline.SaveEditedContent(ref changed);

            Assert.Equal(S(120), sector.CueOut);
            // Cue in was never edited, so it keeps 100 s and is not among the changed flags.
            Assert.Equal(S(100), sector.CueIn);
            Assert.Equal(PresenterItemPropertyEnum.Name | PresenterItemPropertyEnum.CueOut, changed);
            // Once saved, the view model matches the sector again.
            Assert.False(timeline.IsDirty);
        }

        /// <summary>A player at 25 frames a second that only keeps its position.</summary>
        class FramePlayer : IVideoPlayerInterfaceProvider, IVideoPlayerTransportBasic, IVideoPlayerEvents
        {
            /// <summary>
            /// The last position handed to SetVideoPosition; every position getter returns it.
            /// </summary>
            long m_position;
            /// <summary>
            /// One frame at 25 frames a second is 0.04 s in reference time.
            /// </summary>
            static readonly long Frame = TimeConversion.SecondsToReferenceTime(0.04);

            /// <summary>
            /// This object serves only the basic transport and the events; every other interface
            /// comes back null.
            /// </summary>
            public IVideoPlayer VideoPlayer { get { return null; } }
            public IVideoPlayerSettings VideoPlayerSettings { get { return null; } }
            public IVideoPlayerCapabilities VideoPlayerCapabilities { get { return null; } }
            public IVideoPlayerTransportBasic VideoPlayerTransportBasic { get { return this; } }
            public IAudioPlayback AudioPlayback { get { return null; } }
            public IVideoPlayerEvents VideoPlayerEvents { get { return this; } }
            public ISectionNavigation SectionNavigation { get { return null; } }
            public ISectionPlayRange SectionPlayRange { get { return null; } }
            public IVideoElementFullscreen VideoElementFullscreen { get { return null; } }
            public void Dispose() { }

            /// <summary>
            /// Rounds to the nearest whole frame whatever mode is asked for; for example, a
            /// position one unit past 120 s comes back as 120 s.
            /// </summary>
            public long RoundVideoPosition(long videoPosition, VideoPositionRoundingMode vprm)
            {
                return (long)System.Math.Round((double)videoPosition / Frame) * Frame;
            }
            /// <summary>
            /// Stores the position exactly as given and always reports success, ignoring the play,
            /// positioning and rounding modes.
            /// </summary>
            public bool SetVideoPosition(long videoPosition, SetPositionPlayMode newPlayMode, PositioningMode positioningMode, VideoPositionRoundingMode vprm)
            {
                m_position = videoPosition;
                return true;
            }
            public long VideoPosition { get { return m_position; } }
            public long SmartVideoPosition { get { return m_position; } }

            public TransportState TransportState { get { return TransportState.Paused; } }
            public TransportState LastPlayPauseState { get { return TransportState.Paused; } }
            public PreviewSource PreviewSource { get { return default(PreviewSource); } }
            public long ComposerPosition { get { return m_position; } }
            public long ComposerFieldPosition { get { return m_position; } }
            public long VideoDuration { get { return 0; } }
            public long CompositionDuration { get { return 0; } }
            public double PlaybackRate { get; set; }
            public FrameRate CompositionFrameRate { get { return new FrameRate(25, 1); } }
            public bool HasPendingVideoPosition { get { return false; } }
            public double BufferingProgress { get { return 1; } }
            public double DownloadProgress { get { return 1; } }
            public bool IsReady { get { return true; } }
            public bool CanPlay { get { return false; } }
            public bool CanPause { get { return false; } }
            public bool CanTogglePlayPause { get { return false; } }
            public bool CanStop { get { return false; } }
            public bool CanStepFrames(int nFrames) { return false; }
            public void Play() { }
            public void PlayTo(long composerPosition) { }
            public void Pause() { }
            public void TogglePlayPause() { }
            public void Stop() { }
            public void Stop(long stopPosition) { }
            public void StepFrames(int nFrames, PositioningMode positioningMode) { }
            public long GetFieldIndex(long videoPosition, VideoPositionRoundingMode vprm) { return 0; }

            /// <summary>
            /// The events are declared to satisfy IVideoPlayerEvents; nothing in this class raises
            /// them.
            /// </summary>
            public event VideoEventHandler SectionCountChanged;
            public event VideoEventHandler SectionDurationChanged;
            public event VideoEventHandler CurrentSectionChanged;
            public event VideoEventHandler CurrentSectorChanged;
            public event VideoEventHandler VolumeChanged;
            public event VideoEventHandler PreloadNextDocumentSuggested;
            public event VideoEventHandler TimelineChanged;
            public event VideoEventHandler VideoPositionChanged;
            public event VideoEventHandler VideoDurationChanged;
            public event VideoEventHandler InvalidVideoPositionRequested;
            public event VideoEventHandler PendingVideoPositionReached;
            public event VideoEventHandler PlayToVideoPositionReached;
            public event VideoEventHandler SectionCueOutReached;
            public event VideoEventHandler MediaReady;
            public event VideoEventHandler MediaOpened;
            public event VideoExceptionEventHandler MediaFailed;
            public event VideoEventHandler TransportStateChanged;
            public event VideoEventHandler BufferingProgressChanged;
            public event VideoEventHandler DownloadProgressChanged;
        }
    }
}
