/*
 * Abstract trimmer view model that shows a video asset in an owned match player while the cue-in
 * and cue-out points are edited. The constructor creates the player and subscribes to its error
 * and section-end events. Activate(true) wraps AssetURL in a temporary match, connects the player
 * and opens that match; Activate(false) disconnects, closes and deletes it. The CueIn and CueOut
 * setters push the new bound into the play range of the player's current section and keep the
 * value the player actually applied. Derived classes supply the asset URL, the conversion document
 * and the finish step.
 */
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Math;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Media;
using Renmevik.Windows.Input;
using System;

namespace Renmevik.ViewModel.Tagger
{
    public abstract class InteractiveVideoTrimmerViewModel : VideoTrimmerViewModel
        , IInteractiveVideoTrimmerViewModel
    {
        /// <summary>
        /// Owned player for the preview; it is created in the constructor and disposed and nulled
        /// in DisposeDerived.
        /// </summary>
        IMatchPlayerViewModel m_matchPlayerViewModel;
        IPresenterItemMatch m_previewMatch;

        protected InteractiveVideoTrimmerViewModel(IVideoComponentFactory videoComponentFactory,
                                                   ICompositionView compositionView,
                                                   IPresenterContext presenterContext,
                                                   IPlaybackSettings playbackSettings)
            : base(videoComponentFactory, presenterContext)
        {
            // Built from the factory held by the base class, so the base constructor must have run
            // first, which the constructor chain guarantees.
            m_matchPlayerViewModel = new MatchPlayerViewModel(m_videoComponentFactory,
                                                              compositionView,
                                                              playbackSettings);

            RegisterMatchPlayerErrorHandler();
        }

        protected override void DisposeDerived()
        {
            base.DisposeDerived();
            // Unsubscribing reads m_matchPlayerViewModel, so it must run before the player is
            // disposed and nulled below.
            UnregisterMatchPlayerErrorHandler();

            if (m_matchPlayerViewModel != null)
            {
                m_matchPlayerViewModel.Dispose();
                m_matchPlayerViewModel = null;
            }

            // This only drops the reference; deleting the temporary match is done in ClosePreview.
            if (m_previewMatch != null)
            {
                m_previewMatch = null;
            }
        }

        public override long CueIn
        {
            get { return m_cueIn; }
            set
            {
                // Note pausing will cause us delete the drawings and reload them: we do not need to do it here directly
                if (m_matchPlayerViewModel.IsPlaying)
                    m_matchPlayerViewModel.Pause();

                // These starting values are only placeholders, because GetPlayRange overwrites
                // both through ref.
                long playRangeStart = long.MinValue, playRangeEnd = long.MaxValue;
                m_matchPlayerViewModel.GetPlayRange(m_matchPlayerViewModel.CurrentSection,
                    ref playRangeStart, ref playRangeEnd);

                // Only the start changes; the end is passed back unchanged from the range just
                // read.
                m_matchPlayerViewModel.SetPlayRange(m_matchPlayerViewModel.CurrentSection, value, playRangeEnd);

                // read back the real play range
                m_matchPlayerViewModel.GetPlayRange(m_matchPlayerViewModel.CurrentSection,
                    ref playRangeStart, ref playRangeEnd);

                // The cue is taken from the range read back, not from value, so it matches
                // whatever the player accepted.
                m_cueIn = playRangeStart;

                // Show the start of the section - this also provides drawing updates
                m_matchPlayerViewModel.SetVideoPosition(playRangeStart,
                    SetPositionPlayMode.None, PositioningMode.EnsureNewStillImage);
            }
        }

        public override long CueOut
        {
            get { return m_cueOut; }
            set
            {
                // Note pausing will cause us delete the drawings and reload them: we do not need to do it here directly
                if (m_matchPlayerViewModel.IsPlaying)
                    m_matchPlayerViewModel.Pause();

                long playRangeStart = long.MinValue, playRangeEnd = long.MaxValue;
                m_matchPlayerViewModel.GetPlayRange(m_matchPlayerViewModel.CurrentSection,
                    ref playRangeStart, ref playRangeEnd);

                // Mirror of CueIn: the start is kept and only the end is replaced.
                m_matchPlayerViewModel.SetPlayRange(m_matchPlayerViewModel.CurrentSection, playRangeStart, value);

                // read back the real play range
                m_matchPlayerViewModel.GetPlayRange(m_matchPlayerViewModel.CurrentSection,
                    ref playRangeStart, ref playRangeEnd);

                // As with CueIn, this stores the end the player reports after the update.
                m_cueOut = playRangeEnd;

                // Show the end of the section - this also provides drawing updates
                m_matchPlayerViewModel.SetVideoPosition(playRangeEnd,
                    SetPositionPlayMode.None, PositioningMode.EnsureNewStillImage);
            }
        }

        /// <summary>
        /// Starting is allowed in any state; Start pauses the preview first if it is playing.
        /// </summary>
        public override bool CanStart
        {
            get { return true; }
        }

        public override void Start()
        {
            // Playback is paused before the base start runs, so the preview is not left running
            // during that work.
            if (m_matchPlayerViewModel != null && m_matchPlayerViewModel.IsPlaying)
            {
                m_matchPlayerViewModel.Pause();
            }
            base.Start();
        }

        /// <summary>
        /// Resumes previous playback seen by user if play has been stopped meanwhile
        /// </summary>
        public void TogglePlayPause()
        {
            long currentVideoPosition = m_matchPlayerViewModel.VideoPosition;
            // If play, check if it has been stopped at cue in before and resume
            if (!m_matchPlayerViewModel.IsPlaying)
            {
                long playRangeStart = long.MinValue, playRangeEnd = long.MaxValue;

                m_matchPlayerViewModel.GetPlayRange(m_matchPlayerViewModel.CurrentSection, ref playRangeStart, ref playRangeEnd);
                // Resume rule: if playback is stopped before the range start, or within 0.2 s of
                // the end, it rewinds to the start first. For example, with a range of 10 s to 20
                // s, a stop at 19.9 s is at or past 19.8 s, so playback restarts from 10 s.
                long delta = TimeConversion.SecondsToReferenceTime(0.2);
                if (currentVideoPosition < playRangeStart)
                {
                    m_matchPlayerViewModel.SetVideoPosition(playRangeStart, SetPositionPlayMode.None);
                }
                else if (currentVideoPosition >= playRangeEnd - delta)
                {
                    m_matchPlayerViewModel.SetVideoPosition(playRangeStart, SetPositionPlayMode.None);
                }
            }

            // Toggles in every case; the rewind above only applies when starting from a stopped
            // state.
            m_matchPlayerViewModel.TogglePlayPause();

        }


        /// <summary>
        /// Exposes the owned player under the video player interface, so views can bind to it.
        /// </summary>
        public IVideoPlayerViewModel VideoPlayerViewModel
        {
            get { return m_matchPlayerViewModel; }
        }

        public override void Activate(bool activate)
        {
            if (activate)
            {
                // If the match cannot be created, LastError has already been set or the exception
                // reported, and no preview is loaded.
                m_previewMatch = CreateMatchForPreview(AssetURL, "Preview");
                if (m_previewMatch != null)
                    LoadPreview();
                base.Activate(activate);
            }
            else
            {
                // The null check skips closing when activation did not produce a preview match.
                if (m_previewMatch != null)
                    ClosePreview();
                base.Activate(activate);
            }
        }

        protected abstract override string AssetURL { get; }

        protected abstract override IConversionDocument CreateConversionDocument();

        protected abstract override void OnFinish(IConversionDocument conversionDocument);

        IPresenterItemMatch CreateMatchForPreview(string url, string name)
        {
            try
            {
                IPresenterItemMatch match = m_presenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(true);
                match.Name = name;

                // When the scene cannot be added, the half-built temporary match is deleted so no
                // empty match is left behind, and null tells Activate to skip loading.
                if (!TaggerViewModelBase.StaticAddScene(match, url, m_videoComponentFactory))
                {
                    LastError = new MediaFailedException(MediaFailedErrorType.FileNotFound);
                    match.DeleteMatch();
                    return null;
                }

                return match;
            }
            catch (Exception ex)
            {
                // Exceptions are reported only when a SystemUIHandler is present; in every case
                // the method then returns null.
                if (SystemUIHandler != null)
                    SystemUIHandler.ReportException(new Exception("Cannot create match", ex));
            }
            return null;
        }

        protected void LoadPreview()
        {
            // Connect is outside the try block, so a connection failure reaches the caller instead
            // of being reported here.
            m_matchPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayer.Connect();

            try
            {
                // With no scene, the view box and cues are left as they are, but the match is
                // still opened.
                if (m_previewMatch.SceneList.Count > 0)
                {
                    IPresenterItemScene scene = (IPresenterItemScene)m_previewMatch.SceneList[0];

                    IDocument viewDrawingDocument = scene.GetViewDrawingDocument(0);

                    Rect2 sceneViewBox = new Rect2(false);
                    if (viewDrawingDocument != null)
                    {
                        sceneViewBox = viewDrawingDocument.ViewBox;
                    }

                    // When there is no drawing document, or its stored box is not valid, the box
                    // is computed from the media properties and written back to the document if
                    // one exists.
                    if (!sceneViewBox.IsValid)
                    {
                        //The video didn't have the view box stored, we must compute it
                        sceneViewBox = ViewBoxHelper.ComputeViewBoxFromMediaProperties(scene.MediaProperties);
                        if (viewDrawingDocument != null)
                        {
                            viewDrawingDocument.ViewBox = sceneViewBox;
                        }
                    }

                    m_matchPlayerViewModel.ViewBoxManager.OriginalViewBox = sceneViewBox;
                    // The cues start out spanning the whole media, from 0 to its duration.
                    m_cueIn = 0;
                    m_cueOut = scene.MediaProperties.Duration;
                }
                m_matchPlayerViewModel.OpenDocument(m_previewMatch, m_previewMatch.ContentReference, PlayModeEnum.AutoPlayWholeDocument);
            }
            catch (Exception ex)
            {
                if (SystemUIHandler != null)
                    SystemUIHandler.ReportException(new Exception("Cannot open match", ex));
            }
        }

        protected void ClosePreview()
        {
            // The player is disconnected before the document is closed and the temporary match is
            // deleted.
            m_matchPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayer.Disconnect();

            if (m_matchPlayerViewModel != null)
            {
                m_matchPlayerViewModel.CloseDocument();
            }
            try
            {
                // A failure to delete the match is recorded in LastError instead of being thrown,
                // so deactivation still completes.
                m_previewMatch.DeleteMatch();
            }
            catch (Exception ex)
            {
                this.LastError = ex;
            }
        }

        void RegisterMatchPlayerErrorHandler()
        {
            // Must match UnregisterMatchPlayerErrorHandler exactly, so that disposal detaches the
            // same two handlers.
            m_matchPlayerViewModel.ErrorOccurred += MatchPlayerViewModel_ErrorOccurred;
            m_matchPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayerEvents.SectionCueOutReached += VideoPlayerEvents_SectionCueOutReached;
        }

        void UnregisterMatchPlayerErrorHandler()
        {
            m_matchPlayerViewModel.ErrorOccurred -= MatchPlayerViewModel_ErrorOccurred;
            m_matchPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayerEvents.SectionCueOutReached -= VideoPlayerEvents_SectionCueOutReached;
        }

        void MatchPlayerViewModel_ErrorOccurred(object sender, VideoExceptionEventArgs e)
        {
            // The as cast turns any error that is not a MediaFailedException into null, so
            // LastError is set to null in that case.
            MediaFailedException mediaFailedException = e.ErrorException as MediaFailedException;
            LastError = mediaFailedException;
        }

        void VideoPlayerEvents_SectionCueOutReached(object sender, VideoEventArgs e)
        {
            // Playback stops when the end of the section is reached; TogglePlayPause then sees the
            // position at the end and rewinds to the start on the next play.
            if (m_matchPlayerViewModel.IsPlaying)
                m_matchPlayerViewModel.Stop();
        }
    }
}
