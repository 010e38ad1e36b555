/*
 * Exposes one track of a video composition timeline. Every value is read on demand from the shared
 * timeline view model using the stored track index. The track therefore holds no time state of its
 * own and always reflects the current timeline.
 */
using Renmevik.ViewModel;

namespace Renmevik.ViewModel.Tagger
{
    #region VideoTrackViewModel: Implements the IVideoTrackViewModel

    class VideoTrackViewModel : DisposableViewModelBase, IVideoTrackViewModel
    {
        IVideoCompositionTimelineViewModel m_videoCompositionTimelineViewModel;
        int m_trackIndex;

        #region Constructors

        public VideoTrackViewModel(int trackIndex, IVideoCompositionTimelineViewModel videoCompositionTimelineViewModel)
        {
            m_trackIndex = trackIndex;
            m_videoCompositionTimelineViewModel = videoCompositionTimelineViewModel;
        }

        #endregion

        /// <summary>
        /// Drops the timeline reference, so reading any property or calling ModifyStart after
        /// disposal would dereference null.
        /// </summary>
        protected override void DisposeDerived()
        {
            m_videoCompositionTimelineViewModel = null;

            base.DisposeDerived();
        }
        #region IVideoTrackViewModel members

        public long CompositionStart
        {
            get { return m_videoCompositionTimelineViewModel.Start; }
        }

        public long CompositionEnd
        {
            get { return m_videoCompositionTimelineViewModel.End; }
        }

        public long Start
        {
            get { return m_videoCompositionTimelineViewModel.GetTrackStart(m_trackIndex); }
        }

        public long End
        {
            get { return m_videoCompositionTimelineViewModel.GetTrackEnd(m_trackIndex); }
        }

        /// <summary>
        /// The timeline applies the frame delta; Start and End are both raised so that bindings
        /// re-read them from the timeline, whichever of the two the change affected.
        /// </summary>
        public void ModifyStart(int deltaFrames)
        {
            m_videoCompositionTimelineViewModel.ModifyTrackStart(m_trackIndex, deltaFrames);

            // Notify the subscribers of the change
            RaisePropertyChanged("Start");
            RaisePropertyChanged("End");
        }

        #endregion

    }

    #endregion
} 
