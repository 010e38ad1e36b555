using Renmevik.Component.Media;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Media
{
    /// <summary>
    /// Viewmodel for video players with match functionality.
    /// </summary>
    public class MatchPlayerViewModel : VideoPlayerViewModel, IMatchPlayerViewModel
    {
        private bool m_showNormalSegments = true;
        private bool m_showAnnotationSegments = true;

        /// <summary>
        /// Creates a new viewmodel that wraps a VideoDocumentPlayer player.
        /// </summary>
        public MatchPlayerViewModel(IBasicVideoComponentFactory videoComponentFactory, ICompositionView compositionView, IPlaybackSettings playbackSettings)
            : base(videoComponentFactory, compositionView, playbackSettings)
        {
        }

		/// <summary>The ViewModelLocator calls this method to report when the view model is no longer needed and can be disposed.</summary>
		protected override void DisposeDerived()
		{
			base.DisposeDerived();
		}

		/// <summary>Gets the media player interface that provides all relevant object interfaces.</summary>
		public IMatchPlayerInterfaceProvider MatchPlayerInterfaceProvider
        {
            get
            {
                return m_videoPlayerInterfaceProvider as IMatchPlayerInterfaceProvider;
            }
        }

        /// <summary>
        /// Creates the MatchPlayer.
        /// </summary>
        /// <param name="videoComponentFactory">The factory to use for creating the video component.</param>
        /// <param name="compositionView">The video presenter that is used for rendering the video.</param>
        protected override void CreateVideoPlayer(IBasicVideoComponentFactory videoComponentFactory, ICompositionView compositionView)
        {
            // The document player is stored as the base interface provider, and
            // MatchPlayerInterfaceProvider casts it back.
            m_videoPlayerInterfaceProvider = videoComponentFactory.CreateVideoDocumentPlayer(compositionView);
        }

        /// <summary>
        /// Performs actions when entering editing mode.
        /// </summary>
        protected override void EnterEditingModeDerived()
        {
        }

        /// <summary>
        /// Performs actions when leaving editing mode.
        /// </summary>
        protected override void LeaveEditingModeDerived()
        {
        }

        /// <summary>
        /// Determines if a sector has an acceptable type.
        /// </summary>
        protected override bool SectorHasCorrectType(IPresenterItemSector sector)
        {
            // Playlist sectors are always accepted, whatever the segment visibility flags say.
            if (sector as IPlaylistSector != null)
            {
                return true;
            }

            IPresenterItemSegment segment = sector as IPresenterItemSegment;
            if (segment == null)
            {
                // defensive programming
                return true;
            }

            // A segment of any other type is rejected.
            bool acceptSectorType =
                (segment.SegmentType == SegmentTypeEnum.NormalSegment && ShowNormalSegments) ||
                (segment.SegmentType == SegmentTypeEnum.AnnotationSegment && ShowAnnotationSegments);

            return acceptSectorType;
        }

        /// <summary>
        /// Are normal segments visible?
        /// </summary>
        public bool ShowNormalSegments
        {
            get
            {
                return m_showNormalSegments;
            }
            set
            {
                m_showNormalSegments = value;
                RaisePropertyChanged("ShowNormalSegments");
                // Sector navigation depends on the visibility flags, so the Goto commands are
                // requeried whenever a flag changes.
                RaiseCanExecuteChanged(this.GotoPrevSectorCommand);
                RaiseCanExecuteChanged(this.GotoNextSectorCommand);
            }
        }

        /// <summary>
        /// Are annotation segments visible?
        /// </summary>
        public bool ShowAnnotationSegments
        {
            get
            {
                return m_showAnnotationSegments;
            }
            set
            {
                m_showAnnotationSegments = value;
                RaisePropertyChanged("ShowAnnotationSegments");
                RaiseCanExecuteChanged(this.GotoPrevSectorCommand);
                RaiseCanExecuteChanged(this.GotoNextSectorCommand);
            }
        }
    }
}
