/*
 * Draws a playback timeline for a video player: a thin progress bar, a download-progress fill, a
 * playhead marker and a strip of sector views placed by their relative cue positions. Changes from
 * the video player, filter stats, playback controls and the current timeline section view models
 * reach it through PropertyChanged handlers, which recompute section cue fractions, rebuild or
 * re-lay-out the sector views and move the playhead. All horizontal placement uses fractions from
 * 0 to 1 of the whole composition, multiplied by a child view's pixel width. Touches either seek
 * to the touched fraction or, for a tap that barely moves, select the closest sector.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Runtime;
using Android.Util;
using Android.App;
using Android.Graphics;
using System.ComponentModel;
using System.Linq;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel.Tagger;
using Renmevik.Component.Media;
using Renmevik.Common;
using Renmevik.ViewModel;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.Application.EasyCapture {
    public class TimelineView : FrameLayout {
        #region Fields
        IVideoPlayerViewModel m_videoPlayerViewModel = null;
        IFilterStatsViewModel m_filterStatsViewModel = null;
        IPlaybackControlsViewModel m_playbackControlsViewModel = null;
        /// <summary>
        /// Only one section view model is observed at a time; RegisterToTimelineSectionViewModel
        /// swaps it so download progress follows the current section.
        /// </summary>
        ITimelineSectionViewModel m_currentTimelineSectionViewModel = null;

        View m_timelinePlayheadBarView = null;
        View m_timelineBarView = null;
        View m_progressBarView = null;
        PlayheadView m_playheadView = null;
        View m_largeTimelineBgView = null;
        ViewGroup m_segmentContainerView = null;

        /// <summary>
        /// Raised above its siblings through Elevation while selected; set only through the
        /// SelectedSectorView property so the previous view is lowered again.
        /// </summary>
        SectorView m_selectedSectorView = null;
        /// <summary>
        /// Reused single view that stands in for all sectors when there are too many to draw one
        /// view each.
        /// </summary>
        SectorView m_specialSectorView = null;

        /// <summary>
        /// Playhead position as a fraction of the composition; set both from the view model and
        /// directly by touch so the playhead can move before the model reports a new position.
        /// </summary>
        double m_relativePosition = 0.0;
        bool m_userSeeking = false;
        /// <summary>
        /// True when CreateSectorViews chose the single special sector view, which switches layout
        /// and selection to that one view.
        /// </summary>
        bool m_mustUseSpecialSectorView = false;
        /// <summary>
        /// Duration used for the last sector relayout, so small duration changes during live replay
        /// can be ignored.
        /// </summary>
        long m_lastDuration = 0;
        /// <summary>
        /// Width from the last layout; sector views are rebuilt only when it changes, because their
        /// count and style depend on width.
        /// </summary>
        int m_width = 0;
        bool m_hasMovedSignificantly = false;
        bool m_hasMoved = false;
        /// <summary>
        /// Touch-down x in pixels, compared with later moves to decide whether the gesture is a
        /// drag or a tap.
        /// </summary>
        float m_xDown = 0;
        public static float LARGE_TIMELINE_HEIGHT = 21;
        #endregion
        #region HIGHLIGHT
        public const float PLAYBACK_TOOLBAR_HEIGHT = 42;
        public const float TIMELINE_BAR_HEIGHT = 21;
        public const float THIN_TIMELINE_HEIGHT = 3;
        public const float TIMECODE_WIDTH = 82;
        public const float TIMECODE_HEIGHT = 24;
        public const float VIDEOCOMPOSITION_TIMELINE_HEIGHT = 6;
        public const float TIMELINE_SLIDER_HEIGHT = 20;
        public const float SEGMENT_PLAYHEAD_HEIGHT = 20;
        public const float TIMELINE_SLIDER_HEIGHT_IOS7 = 20;
        public const float SEGMENT_PLAYHEAD_HEIGHT_IOS7 = 20;
        public const float SEGMENT_MARKER_WIDTH = 11;
        public const float SEGMENT_MARKER_HEIGHT = 24;
        public const float SEGMENT_MARKER_CIRCLE_DIAMETER = 7;
        public const float DRAWING_TOOLBAR_OFFSET_FROM_TIMELINE = 3;
        #endregion

		#region Constructors
		public TimelineView (Context context) : base (context) {
			Initialize (context);
		}

		public TimelineView (Context context, IAttributeSet attrs) : base (context, attrs) {
			Initialize (context);
		}

		public TimelineView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) {
			Initialize (context);
		}

		protected TimelineView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {
		}

		void Initialize (Context context) {
			// Children are added in drawing order, so later views draw over earlier ones and the
			// segment container ends up on top of the bars and playhead.
			m_timelineBarView = new FrameLayout (Context);
            m_timelineBarView.SetBackgroundColor(UIHelper.ColorFromWhiteAlpha(0.1f, 0.8f));
            AddView (m_timelineBarView);

			m_progressBarView = new FrameLayout (Context);
            Color highlightColor = TaggerViewExtensionMethod.HighlightColor(this);
            // Same highlight colour as the playhead bar but with alpha 96 of 255, so the
            // downloaded range shows fainter than the played range.
            highlightColor.A = 96;
            m_progressBarView.SetBackgroundColor (highlightColor);
            AddView (m_progressBarView);

			m_timelinePlayheadBarView = new FrameLayout (Context);
            m_timelinePlayheadBarView.SetBackgroundColor (TaggerViewExtensionMethod.HighlightColor(this));
            AddView (m_timelinePlayheadBarView);

			m_playheadView = new PlayheadView (Context);
			AddView (m_playheadView);

            m_largeTimelineBgView = new FrameLayout(Context);
            m_largeTimelineBgView.SetBackgroundColor(UIHelper.ColorFromWhiteAlpha(0, 0));
            AddView(m_largeTimelineBgView);

			m_segmentContainerView = new FrameLayout (Context);
            m_segmentContainerView.SetBackgroundColor(UIHelper.ColorFromWhiteAlpha(0, 0));
            AddView (m_segmentContainerView);

            // Created here but added to the segment container only when CreateSectorViews switches
            // to special mode.
            m_specialSectorView = new SectorView(Context, true);
        }
		public void Create () {
		}
		#endregion

		#region Properties
		public IVideoPlayerViewModel VideoPlayerViewModel {
			private get { 
				return m_videoPlayerViewModel; 
			}
			// Moves the event subscription from the old model to the new one so no handler stays
			// attached to a replaced model.
			set {
				if (m_videoPlayerViewModel != null) {
					m_videoPlayerViewModel.PropertyChanged -= VideoPlayerViewModel_PropertyChanged;
				}
				m_videoPlayerViewModel = value;
				if (m_videoPlayerViewModel != null) {
					m_videoPlayerViewModel.PropertyChanged += VideoPlayerViewModel_PropertyChanged;
				}
				RegisterToTimelineSectionViewModel ();
				// The full refresh is queued through the dispatcher instead of running inside the
				// setter.
				ExtendedDispatcher.Dispatcher.BeginInvoke (new Action (delegate {
					ViewModelToView();
				}));
			}
		}

		public IFilterStatsViewModel FilterStatsViewModel {
			get {
				return m_filterStatsViewModel;
			}
			set {
				if (m_filterStatsViewModel != null) {
					m_filterStatsViewModel.PropertyChanged -= FilterStatsViewModel_PropertyChanged;
				}
				m_filterStatsViewModel = value;
				if (m_filterStatsViewModel != null) {
					m_filterStatsViewModel.PropertyChanged += FilterStatsViewModel_PropertyChanged;
				}
			}
		}
		public IPlaybackControlsViewModel PlaybackControlsViewModel {
			get {
				return m_playbackControlsViewModel; 
			}
			set {
				if (m_playbackControlsViewModel != null) {
					m_playbackControlsViewModel.PropertyChanged -= PlaybackControlsViewModel_PropertyChanged;
				}
				m_playbackControlsViewModel = value;
				if (m_playbackControlsViewModel != null) {
					m_playbackControlsViewModel.PropertyChanged += PlaybackControlsViewModel_PropertyChanged;
				}
			}
		}

		SectorView SelectedSectorView {
			get {
				return m_selectedSectorView;
			}
			// The outgoing view is updated and dropped back to elevation 0 before the new one is
			// raised, so at most one sector view sits above the others.
			set {
				if (m_selectedSectorView != null) {
					m_selectedSectorView.Update ();
                    m_selectedSectorView.Elevation = 0;
				}
				m_selectedSectorView = value;
				if (m_selectedSectorView != null) {
					m_selectedSectorView.Update ();
                    m_selectedSectorView.Elevation = 1;
				}
			}
		}
		#endregion

		/// <summary>
		/// Order matters: cue fractions are computed and sector views rebuilt before the playhead
		/// and current section read them.
		/// </summary>
		void ViewModelToView(){
			if (m_videoPlayerViewModel == null) {
				return;
			}
			UpdateTimelineViewModelList ();
			UpdatePlayhead ();
			UpdateCurrentSection ();
		}

		public void UpdatePlayhead () {
			if (m_videoPlayerViewModel == null) {
				return;
			}
			// A zero section duration leaves the playhead where it was instead of taking a
			// position that cannot be scaled.
			if (m_videoPlayerViewModel.SectionDuration != 0){
				var pos = (float)m_videoPlayerViewModel.RelativeVideoPosition;
				m_relativePosition = pos;
				UpdatePlayheadPrivate ();
			}
		}

		/// <summary>
		/// Places the played-range bar from the left edge to the playhead and centres the playhead
		/// marker on the same x; both use m_relativePosition, so callers set that first.
		/// </summary>
		void UpdatePlayheadPrivate () {
			if (m_playbackControlsViewModel == null) {
				return;
			}
            float h = 1;
            if(!m_playbackControlsViewModel.IsLargeTimelineExpanded){
               h = 0;
            }
            var w = m_timelineBarView.Width;
			var x = (float)(w * m_relativePosition);
			float y = Height;
            // The played bar occupies a strip of StaticThinTimelineHeight at the bottom of the
            // view.
            var top = y - (int)m_playbackControlsViewModel.StaticThinTimelineHeight;
            m_timelinePlayheadBarView.Layout(0, (int)top,
                                             (int)x, (int)y);
            m_timelinePlayheadBarView.Invalidate();

            // The marker is as wide as twice the view height, centred on x; for a 40-pixel-high
            // view at x = 300 it spans 260 to 340.
            m_playheadView.Layout((int)(x - y), (int)(0),
                                  (int)(x + y), (int)y);
			m_playheadView.Invalidate ();

		}
		/// <summary>
		/// Re-lays out sector views for a growing live replay; it does nothing until the container
		/// has a real size and the player is in live replay.
		/// </summary>
		void UpdateSectorViews () {
			if (m_segmentContainerView == null ||
				m_segmentContainerView.Width <= 0 || m_segmentContainerView.Height <= 0) {
				return;
			}
			if (m_videoPlayerViewModel == null) {
				return;
			}
			if (!m_videoPlayerViewModel.IsLiveReplay) {
				return;
			}
			var	duration = m_videoPlayerViewModel.SectionDuration;
			// Changes smaller than 0.1 seconds in reference time are skipped, so a steadily
			// growing duration does not trigger a relayout on every tick.
			if (System.Math.Abs(duration - m_lastDuration) < TimeConversion.SecondsToReferenceTime (0.1)) {
				return;
			}
			UpdateRelativeSectorPositions ();
			LayoutSectorViews (m_segmentContainerView.Width, m_segmentContainerView.Height);
			m_lastDuration = duration;
		}

		/// <summary>
		/// Maps the end of the last downloaded segment, a fraction within the current section, into
		/// the composition by interpolating between the section's cue fractions.
		/// </summary>
		double	DownloadProgress {
			get{
				if (m_videoPlayerViewModel == null || !m_videoPlayerViewModel.IsActivated) {
					return (0);
				}
				var sectionIndex = m_videoPlayerViewModel.CurrentTimelineSectionIndex;
				var sectionCount = m_videoPlayerViewModel.TimelineSectionViewModelList.Count;
				if (sectionIndex < 0 || sectionIndex >= sectionCount) {
					return (0);
				}
				var section = m_videoPlayerViewModel.TimelineSectionViewModelList [sectionIndex];
				var progressiveDownloadManager = section.ProgressiveDownloadManager;
				if (progressiveDownloadManager != null) {
					var segment = progressiveDownloadManager.GetLastSegment ();
					// Example: a section with RelativeCueIn 0.25 and RelativeCueOut 0.75 and a
					// segment ending at 0.5 gives 0.25 + 0.5 × 0.5 = 0.5 of the timeline.
					var start = section.RelativeCueIn + segment.m_start * (section.RelativeCueOut - section.RelativeCueIn);
					var end = section.RelativeCueIn + segment.m_end * (section.RelativeCueOut - section.RelativeCueIn);
					var ret = end;
					return (ret);
				} else {
					return (0);
				}
			}
		}

		/// <summary>
		/// Draws the download fill in the same bottom strip as the played bar, from the left edge
		/// to the downloaded fraction of the bar width.
		/// </summary>
		void UpdateDownloadProgress () {
			var progress = DownloadProgress;
			var w = m_timelineBarView.Width;
			var x = (float)(w * progress);
			float y = Height;
            var top = y - (int)m_playbackControlsViewModel.StaticThinTimelineHeight;
            m_progressBarView.Layout(0, (int)top,
                                     (int)x, (int)y);
            m_progressBarView.Invalidate();
		}

		/// <summary>
		/// Always detaches from the previously observed section first, then attaches to the current
		/// section only when the player is activated and the index is in range.
		/// </summary>
		void RegisterToTimelineSectionViewModel () {
			if (m_currentTimelineSectionViewModel != null) {
				m_currentTimelineSectionViewModel.PropertyChanged -= TimelineSectionViewModel_PropertyChanged;
				m_currentTimelineSectionViewModel = null;
			}
			if (m_videoPlayerViewModel == null || !m_videoPlayerViewModel.IsActivated) {
				return;
			}
			var sectionIndex = m_videoPlayerViewModel.CurrentTimelineSectionIndex;
			if (sectionIndex >= 0 && sectionIndex < m_videoPlayerViewModel.TimelineSectionViewModelList.Count) {
				m_currentTimelineSectionViewModel = m_videoPlayerViewModel.TimelineSectionViewModelList [sectionIndex];
				m_currentTimelineSectionViewModel.PropertyChanged += TimelineSectionViewModel_PropertyChanged;
			}
		}

		/// <summary>
		/// Gives each section a slice of 0 to 1 proportional to its duration; sections of 10, 30
		/// and 60 get 0 to 0.1, 0.1 to 0.4 and 0.4 to 1.0.
		/// </summary>
		void UpdateTimelineViewModelList () {
			var compositionDuration = 0L;
			foreach (var viewModel in m_videoPlayerViewModel.TimelineSectionViewModelList) {
				compositionDuration += viewModel.Duration;
			}

			var currentDurationSum = 0L;
			foreach (var viewModel in m_videoPlayerViewModel.TimelineSectionViewModelList) {
				// The running sum makes each section's cue-in equal the previous section's
				// cue-out, so slices never overlap or leave gaps.
				viewModel.RelativeCueIn = currentDurationSum / (double)compositionDuration;
				currentDurationSum += viewModel.Duration;
				viewModel.RelativeCueOut = currentDurationSum / (double)compositionDuration;
			}

			UpdatePlayhead ();
			CreateSectorViews ();
		}

		/// <summary>
		/// Rebuilds the sector strip from scratch; how it is built depends on how many sectors fit
		/// in the current width.
		/// </summary>
		void CreateSectorViews () {
			// Clearing the selection first lowers the selected view before it is removed, and the
			// loop below detaches every old view from its sector.
			SelectedSectorView = null;
            for (int i = 0; i < m_segmentContainerView.ChildCount; i ++){
                SectorView item = m_segmentContainerView.GetChildAt(i) as SectorView;
                if (item!=null){
                    item.Sector = null;
                }
            }
			m_segmentContainerView.RemoveAllViews ();

			// Translate pixel unit to point unit
            var width = UIHelper.PixelsToPoints(Context, Width);
			// Allows one sector view per 5 points and a full-style view per 20 points; at 400
			// points wide that is 80 views, of which up to 20 fit in full style.
			var maxSectorViewCount = (int)(width / 5);
			var maxFullSectorViewCount = (int)(width / 20);

			var sectorCount = m_filterStatsViewModel != null ? m_filterStatsViewModel.SectorCount : 0;
			// With more sectors than fit, no per-sector views are made; only the special view is
			// shown, for the selected sector if there is one.
			if (sectorCount > maxSectorViewCount) {
				m_mustUseSpecialSectorView = true;
				m_segmentContainerView.AddView (m_specialSectorView);
				UpdateSelectedSectorView ();
				return;
			} else if (m_videoPlayerViewModel.IsSingleSectorMode) {
				m_mustUseSpecialSectorView = false;
				var sector = m_videoPlayerViewModel.SingleSector;
				var extension = (sector as IPresenterItem).Extension as IPresenterItemSectorViewModel;
				if (extension.IsExpanded) {
					var sectorView = new SectorView (Context, true);
					var currentSectionIndex = m_videoPlayerViewModel.CurrentTimelineSectionIndex;
					sectorView.RelativeCueIn = m_videoPlayerViewModel.GetRelativeVideoPosition (currentSectionIndex, sector.CueIn);
					sectorView.RelativeCueOut = m_videoPlayerViewModel.GetRelativeVideoPosition (currentSectionIndex, sector.CueOut);
					sectorView.Sector = sector;
					sectorView.Enabled = true;
					sectorView.Update ();
					m_segmentContainerView.AddView (sectorView);
				}
			} else {
				m_mustUseSpecialSectorView = false;
				// Otherwise one view per expanded sector across all sections, placed by its own
				// section index; full style only when the total count allows it.
				var useFullSectorViews = sectorCount <= maxFullSectorViewCount;
				for (var sectionIndex = 0; sectionIndex < m_videoPlayerViewModel.TimelineSectionViewModelList.Count; sectionIndex++) {
					var sectionViewModel = m_videoPlayerViewModel.TimelineSectionViewModelList [sectionIndex];
					var section = sectionViewModel.Section;
					for (int i = 0; i < section.SectorList.Count; i++) {
						var sector = section.SectorList [i];
						var extension = (sector as IPresenterItem).Extension as IPresenterItemSectorViewModel;
						if (extension.IsExpanded) {
							var sectorView = new SectorView (Context, useFullSectorViews);
							sectorView.RelativeCueIn = m_videoPlayerViewModel.GetRelativeVideoPosition (sectionIndex, sector.CueIn);
						    sectorView.RelativeCueOut = m_videoPlayerViewModel.GetRelativeVideoPosition (sectionIndex, sector.CueOut);
							sectorView.Sector = sector;
							sectorView.Enabled = false;
							sectorView.Update ();
							m_segmentContainerView.AddView (sectorView);
						}
					}
				}
			}

			m_segmentContainerView.Invalidate ();

			// Selection is restored after the rebuild because the new views are different objects
			// from the old selected one.
			UpdateSelectedSectorView ();
		}

		void UpdateVisibilities(){
            float h = 1;
			for (int i = 0; i < m_segmentContainerView.ChildCount; i++){
				SectorView sectorView = m_segmentContainerView.GetChildAt (i) as SectorView;
				if (sectorView != null){
					sectorView.Alpha = h;
				}
			}
			m_timelineBarView.Alpha = h;
            m_timelinePlayheadBarView.Alpha = h;
            m_playheadView.Alpha = h;
			m_specialSectorView.Alpha = h;
		}

		void DoUpdateVisibilities(){
		}

		/// <summary>
		/// With no special sector the selection is cleared and the special view hidden; in special
		/// mode that view is moved onto the sector; otherwise the existing view for that sector is
		/// selected.
		/// </summary>
		void UpdateSelectedSectorView () {
			var sector = m_videoPlayerViewModel.SpecialSector;
			if (sector == null) {
				if (m_mustUseSpecialSectorView) {
					m_specialSectorView.Visibility = ViewStates.Invisible;
				}
				SelectedSectorView = null;
			} else if (m_mustUseSpecialSectorView) {
				// The special view must be laid out here because its cue fractions change with
				// each selected sector.
				var sectionIndex = m_videoPlayerViewModel.VideoPlayerInterfaceProvider.SectionNavigation.GetSectionIndex (sector.ParentSection);
				m_specialSectorView.Visibility = ViewStates.Visible;
				m_specialSectorView.RelativeCueIn = m_videoPlayerViewModel.GetRelativeVideoPosition (sectionIndex, sector.CueIn);
				m_specialSectorView.RelativeCueOut = m_videoPlayerViewModel.GetRelativeVideoPosition (sectionIndex, sector.CueOut);
				m_specialSectorView.Sector = sector;
				LayoutSectorView (m_specialSectorView, m_segmentContainerView.Width, m_segmentContainerView.Height);
				SelectedSectorView = m_specialSectorView;
			} else {
				for (int i = 0; i < m_segmentContainerView.ChildCount; i ++){
					SectorView item = m_segmentContainerView.GetChildAt(i) as SectorView;
					if (item != null && item.Sector == sector){
						SelectedSectorView = item;
						break;
					}
				}
			}
		}
		void UpdateCurrentSection(){
			if (m_videoPlayerViewModel == null || m_videoPlayerViewModel.TimelineSectionViewModelList == null || m_videoPlayerViewModel.TimelineSectionViewModelList.Count <= 1)
				return;
			IPresenterItemSection currentSection = m_videoPlayerViewModel.CurrentSection;
			if (currentSection != null){
				int sectionIndex = m_videoPlayerViewModel.GetSectionIndex (currentSection);
				float relativeCueIn = (float)m_videoPlayerViewModel.GetRelativeVideoPosition (sectionIndex, currentSection.CueIn);
				float relativeCueOut = (float)m_videoPlayerViewModel.GetRelativeVideoPosition (sectionIndex, currentSection.CueOut);
			}
		}
		void UpdateCurrentKeyPosition(){
			if (m_videoPlayerViewModel == null) {
				return;
			}
			var sector = m_videoPlayerViewModel.SpecialSector;

			if (sector != null){
				var parentSection = sector.ParentSection;
				int sectionIndex = m_videoPlayerViewModel.GetSectionIndex(parentSection);
				var positionInSection = m_videoPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayerTransportBasic.RoundVideoPosition (sector.CueIn, VideoPositionRoundingMode.Nearest);
				var relativeVideoPosition = (float)m_videoPlayerViewModel.GetRelativeVideoPosition (sectionIndex, positionInSection);
			}
		}

		/// <summary>
		/// Lays out children only once a playback controls view model is set, since all heights
		/// come from it.
		/// </summary>
		protected override void OnLayout (bool changed, int left, int top, int right, int bottom) {
			if (m_playbackControlsViewModel == null) {
				return;
			}
			int width = right - left;
			int height = bottom - top;
			int segmentContainerTop = 0;

			// An expanded large timeline gives the segment container the full view; otherwise it
			// gets a thin strip of StaticThinTimelineHeight at the top.
			if (m_playbackControlsViewModel.IsLargeTimelineExpanded){
				m_segmentContainerView.Layout(0, 0, width, height);
				segmentContainerTop = height;
			}
			else{
				m_segmentContainerView.Layout(0, 0, width, (int)m_playbackControlsViewModel.StaticThinTimelineHeight);
			}

			// When the thin timeline is expanded the bar and played range fill a strip at the
			// bottom; otherwise they are laid out with bottom 0 and so get no visible height when
			// the top is 0.
			if (m_playbackControlsViewModel.IsThinTimelineExpanded){
				segmentContainerTop = height - (int)m_playbackControlsViewModel.StaticThinTimelineHeight;
                m_timelineBarView.Layout(0, segmentContainerTop,
                                         width, height);
                float maxX = (float)(width * m_relativePosition);
                m_timelinePlayheadBarView.Layout(0, segmentContainerTop,
                                                 (int)maxX, height);
            }
			else{
                m_timelineBarView.Layout(0, segmentContainerTop,
                                         width, 0);
                float maxX = (float)(width * m_relativePosition);
                m_timelinePlayheadBarView.Layout(0, segmentContainerTop,
                                                 (int)maxX, segmentContainerTop);
            }
			UpdateDownloadProgress ();

			// Sector views are rebuilt only on a width change, then laid out in either mode below.
			if (width != m_width) {
				CreateSectorViews ();
				m_width = width;
			}
			if (m_mustUseSpecialSectorView) {
				// Just move the sector. The segment container view does not really scroll
				LayoutSectorView (m_specialSectorView, m_segmentContainerView.Width, m_segmentContainerView.Height);
			} else {
				LayoutSectorViews (m_segmentContainerView.Width, m_segmentContainerView.Height);
			}

			UpdatePlayhead ();
		}

		/// <summary>
		/// Recomputes cue fractions of existing sector views from the current section, used when
		/// the live replay duration changes.
		/// </summary>
		void UpdateRelativeSectorPositions () {
			var currentSectionIndex = m_videoPlayerViewModel.CurrentTimelineSectionIndex;
			if (currentSectionIndex < 0) {
				return;
			}
			for (int i = 0; i < m_segmentContainerView.ChildCount; i ++){
				var sectorView = m_segmentContainerView.GetChildAt (i) as SectorView;
				if (sectorView != null && sectorView.Sector != null){
					sectorView.RelativeCueIn = m_videoPlayerViewModel.GetRelativeVideoPosition (currentSectionIndex, sectorView.Sector.CueIn);
					sectorView.RelativeCueOut = m_videoPlayerViewModel.GetRelativeVideoPosition (currentSectionIndex, sectorView.Sector.CueOut);
				}
			}
		}

		void LayoutSectorViews (float w, float h) {
            for (int i = 0; i < m_segmentContainerView.ChildCount; i ++){
                var sectorView = m_segmentContainerView.GetChildAt(i) as SectorView;
                if (sectorView != null)
                {
                    LayoutSectorView(sectorView, w, h);
                }
			}
		}

		/// <summary>
		/// Widens each sector view by half a marker width on both sides so markers at cue-in and
		/// cue-out stay inside the view.
		/// </summary>
		void LayoutSectorView (SectorView sectorView, float w, float h) {
			var points1Pixels = UIHelper.PointsToPixels (Context, 1);
			// Example: at 3 pixels per point the border is ceil(3 × 11 / 2) = 17 pixels.
			var leftBorder = (float)System.Math.Ceiling (points1Pixels * SEGMENT_MARKER_WIDTH / 2f);

			// With w = 1000, cue-in 0.2 and cue-out 0.25: range width 50, left 200 − 17 = 183 and
			// total width 50 + 34 = 84 pixels.
			var realRangeWidth = (float)System.Math.Round (w * (sectorView.RelativeCueOut - sectorView.RelativeCueIn));
			var realLeft = (float)System.Math.Round (w * sectorView.RelativeCueIn) - leftBorder;
			float realWidth = realRangeWidth + 2 * leftBorder;
			// A zero-length sector still gets one point of range width plus both borders, so it
			// stays visible and touchable.
			realWidth = (float)System.Math.Max(realWidth, 1*points1Pixels + 2*leftBorder);
			sectorView.Layout ((int)realLeft, 0, (int)(realLeft + realWidth), (int)h);

			sectorView.LeftBorder = leftBorder;
			sectorView.RangeWidth = realRangeWidth;

		}

		/// <summary>
		/// The play mode is fixed at MediumToFast, so multi-play is always turned off before a
		/// sector is presented.
		/// </summary>
		void PresentSector (IPresenterItemSector sector) {
			var playMode = PlayModeEnum.MediumToFast;
            
			//check with selective playback mode and avoid to go beyond
			bool verify = (playMode == PlayModeEnum.MediumToFast);
			if (verify){ //if true : reset to single play.
				m_videoPlayerViewModel.IsMultiPlay = false;
			}

			// A null sector clears the special sector; single-sector mode replaces the single
			// sector instead of navigating to it.
			if (sector == null) {
				m_videoPlayerViewModel.ClearSpecialSector ();
				return;
			}
			if (m_videoPlayerViewModel.IsSingleSectorMode) {
				m_videoPlayerViewModel.SetSingleSector(sector, playMode);
				return;
			}
			m_videoPlayerViewModel.GotoSector (sector, playMode);
		}

		/// <summary>
		/// Hit-tests a touched fraction against sectors; returns true when a sector was found and
		/// presented.
		/// </summary>
		bool	TryPresentSector (float relativePosition) {
			int sectionIndex;
			double relativeSectionPosition;
			long sectionPosition;
			m_videoPlayerViewModel.GetSectionIndexFromRelativeVideoPosition (relativePosition, out sectionIndex, out relativeSectionPosition, out sectionPosition);
			var retVal = false;

			// A 15-point radius as a fraction of the container width; at 300 points wide that is
			// 0.05, scaled below into the units of CompositionDuration.
			var hitTestRadius = 15f / UIHelper.PixelsToPoints (Context, m_segmentContainerView.Width);
			long hitTestRadiusSeconds = (long)(m_videoPlayerViewModel.CompositionDuration * hitTestRadius);
			var mySelectedSector = m_videoPlayerViewModel.VideoPlayerInterfaceProvider.SectionNavigation.GetClosestSectorFromVideoPosition (sectionIndex, sectionPosition, hitTestRadiusSeconds, (ISectorNavigationFilter)m_videoPlayerViewModel);
			if (mySelectedSector != null) {
				PresentSector (mySelectedSector);
				retVal = true;
			}

			return retVal;
		}

		/// <summary>
		/// Clamps t to 0..1 and seeks the model, then moves the playhead right away instead of
		/// waiting for a position change event.
		/// </summary>
		void SetRelativePosition (float t, bool animated) {
			// Multi-play is turned off before seeking.
			if (m_videoPlayerViewModel.IsMultiPlay) { //if it is in mutliplay, will reset the playback mode to single to avoid to play beyond the current section; not supported
				m_videoPlayerViewModel.IsMultiPlay = false;
			}
			if (t < 0) {
				t = 0f;
			}
			if (t > 1) {
				t = 1f;
			}
			m_videoPlayerViewModel.SetRelativeVideoPosition (t, PositioningMode.AfterPositionChangePlayReset);
			m_relativePosition = t;
			UpdatePlayheadPrivate ();
		}
		#region Mouse events
		/// <summary>
		/// Returning true consumes the down event, which Android requires for the move and up
		/// events of the same gesture to be delivered here.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent e) 
		{
			float x = e.GetX();
            float y = e.GetY();
			if (e.Action == MotionEventActions.Down){
				DoMouseDown(x, y);
			}
			else if (e.Action == MotionEventActions.Move){
				DoMouseMove(x, y);
			}
			else if (e.Action == MotionEventActions.Up){
				DoMouseUp(x, y);
			}
			return true;
		}

		/// <summary>
		/// Down only previews: the playhead moves to the touched fraction but the model is not
		/// seeked until a move or the up event.
		/// </summary>
		void DoMouseDown (float x, float y) {
			m_userSeeking = true;
			m_hasMoved = false;
			m_hasMovedSignificantly = false;
			float t = (x - m_segmentContainerView.Left) / m_segmentContainerView.Width;
			m_xDown = x;
            m_relativePosition = t;
            UpdatePlayheadPrivate ();
        }

		/// <summary>
		/// Each move seeks the model; a drag counts as significant once it is more than 5 points
		/// from the down position.
		/// </summary>
		void DoMouseMove (float x, float y) {
			if (!m_userSeeking || m_videoPlayerViewModel == null) {
				return;
			}
		    float t = (x - m_segmentContainerView.Left) / m_segmentContainerView.Width;
            SetRelativePosition (t, true);
			m_hasMoved = true;

			if (System.Math.Abs(UIHelper.PixelsToPoints (Context, x - m_xDown)) > 5) {
				m_hasMovedSignificantly = true;
			}
		}

		/// <summary>
		/// A tap or a move of at most 5 points first tries to select a nearby sector; a touch with
		/// no move and no sector hit seeks to the touched fraction.
		/// </summary>
		void DoMouseUp (float x, float y) {
			m_userSeeking = false;
			float t = (x - m_segmentContainerView.Left) / m_segmentContainerView.Width;

			var seekToFrame = true;
			if (!m_hasMovedSignificantly) { 
				if (m_segmentContainerView.ChildCount > 0){
					if (TryPresentSector (t)) {
						seekToFrame = false;
					}
				}
			}
			if (!m_hasMoved && seekToFrame) {
				SetRelativePosition (t, true);
				return;
			}

			// In other cases the playhead is reset from the model, undoing the down preview when a
			// sector was presented.
			UpdatePlayhead ();
		}
		#endregion

		void VideoPlayerViewModel_PropertyChanged (object sender, PropertyChangedEventArgs e) {

			if (BindableObject.IsProperty (sender, e, "VideoDuration")) {
				UpdateSectorViews ();
				UpdatePlayhead ();
			} else if (BindableObject.IsProperty (sender, e, "VideoPosition")){
				UpdatePlayhead ();
			} else if (BindableObject.IsProperty (sender, e, "SpecialSector")){
				UpdateCurrentKeyPosition ();
				UpdateSelectedSectorView ();
			} else if (BindableObject.IsProperty (sender, e,"TimelineSectionViewModelList")){
				// The section list changed, so the observed section and all cue fractions and
				// sector views are refreshed.
				RegisterToTimelineSectionViewModel ();
				UpdateTimelineViewModelList ();
			} else if (BindableObject.IsProperty (sender, e, "CurrentSection")){
				UpdateCurrentSection ();
				RegisterToTimelineSectionViewModel ();
			} else if (BindableObject.IsProperty (sender, e, "IsActivated")) {
				RegisterToTimelineSectionViewModel ();
			}
		}

		void PlaybackControlsViewModel_PropertyChanged (object sender, PropertyChangedEventArgs e) {
			if (BindableObject.IsProperty (sender, e, "AreJoggingDependentControlsVisible")) {
				DoUpdateVisibilities ();
			}
		}

		void FilterStatsViewModel_PropertyChanged (object sender, PropertyChangedEventArgs e) {
			// Negative counts are ignored; any other count change rebuilds the sector views, since
			// the choice of special, full or compact views depends on it.
			if (BindableObject.IsProperty (sender, e, "SectorCount") && m_filterStatsViewModel.SectorCount >= 0) {
				CreateSectorViews ();
			}
		}

		void TimelineSectionViewModel_PropertyChanged (object sender, PropertyChangedEventArgs e) {
			// Only a new download manager on the current section moves the download fill.
			if (BindableObject.IsProperty (sender, e, "ProgressiveDownloadManager")) {
				UpdateDownloadProgress ();
			}
		}
	}
}
