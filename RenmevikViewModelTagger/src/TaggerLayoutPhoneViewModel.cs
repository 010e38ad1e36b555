/*
 * Computes the phone tagger page as a set of rectangles in a frame whose origin is the tagger's
 * top-left corner. Update reads the orientation and areas from the layout info provider and the
 * panel states from the tagger view model. It then places the match navigator, playback view,
 * playback controls, presenter item info, search, composition view and text property editor, in
 * that order, because later areas are cut from earlier ones. Hidden panels keep their size but are
 * pushed just past an edge instead of collapsing. DisplayMatchNavigatorToolbar decides whether a
 * strip is reserved above the navigator.
 */
using System;
using System.Linq;
using Renmevik.Math;
using Renmevik.Common;
using Renmevik.Math;
using Renmevik.ViewModel.Tagger;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Tagger
{
    public class TaggerLayoutPhoneViewModel : ViewModel.Tagger.TaggerLayoutBaseViewModel
    {
        public TaggerLayoutPhoneViewModel()
        {
        }

        public override void Update()
        {
            bool isDeviceLandscape = m_taggerLayoutInfoProvider.IsDeviceLandscape;

            Rect2 taggerRect = m_taggerLayoutInfoProvider.TaggerRect;
            // Shifting by minus its top-left corner moves the rect to the origin, so every
            // rectangle below is relative to the tagger rather than the screen.
            Rect2 taggerRectShifted = taggerRect.Shift(-taggerRect.P00);

            m_taggerViewRect = taggerRectShifted;

            m_navigationBarRect = m_taggerLayoutInfoProvider.NavigationBarRect;
            // Each area starts as the whole tagger and is trimmed later. The edit key position and
            // document editor areas are not touched again, so they cover the full tagger. The
            // navigator toolbar starts empty, so it has no size in landscape.
            m_playbackViewRect = taggerRectShifted;
            m_playbackControlRect = taggerRectShifted;
            m_matchNavigatorViewRect = taggerRectShifted;
            m_matchNavigatorToolbarRect = new Rect2(0, 0, 0, 0);
            m_compositionViewRect = taggerRectShifted;
            m_searchViewRect = taggerRectShifted;
            m_editKeyPositionViewRect = taggerRectShifted;
            m_documentEditorRect = taggerRectShifted;
            m_presenterItemInfoViewRect = taggerRectShifted;
            m_textPropertyEditorRect = taggerRectShifted;

            // Checking the status of the UI
            bool isMatchNavigatorVisible = (m_taggerViewModel != null) && m_taggerViewModel.IsMatchNavigatorVisible;
            bool isNavigationBarVisible = (m_taggerViewModel != null) && m_taggerViewModel.IsNavigationBarVisible;
            // Search counts as visible only outside full view, when the navigator and its search
            // model exist and search is expanded. A null at any step yields false rather than an
            // exception.
            bool isSearchVisible = (m_taggerViewModel != null) && (!m_taggerViewModel.IsFullView) && (m_taggerViewModel.PresenterItemNavigatorViewModel != null) && (m_taggerViewModel.PresenterItemNavigatorViewModel.SearchViewModel != null) && m_taggerViewModel.PresenterItemNavigatorViewModel.SearchViewModel.IsSearchExpanded;
            bool isSearchColorFilterVisible = (m_taggerViewModel != null) && (!m_taggerViewModel.IsFullView) && (m_taggerViewModel.PresenterItemNavigatorViewModel != null) && (m_taggerViewModel.PresenterItemNavigatorViewModel.SearchViewModel != null) && ((ISearchFilterMaskViewModel)m_taggerViewModel.PresenterItemNavigatorViewModel.SearchViewModel).HasColorFiltering;
            bool isPlaybackControlVisible = (m_taggerViewModel != null) && (m_taggerViewModel.PlaybackControlsViewModel != null) && (m_taggerViewModel.PlaybackControlsViewModel.IsExpanded);
            bool isPresenterItemInfoVisible = (m_taggerViewModel != null) && (m_taggerViewModel.PresenterItemInfoViewModel != null) && (m_taggerViewModel.PresenterItemInfoViewModel.IsExpanded);
            bool isSectorEditModeVisible = (m_taggerViewModel != null) && m_taggerViewModel.IsInSectorEditMode;	
            bool isTextPropertyEditorVisible = (m_taggerViewModel != null) && m_taggerViewModel.IsTextPropertyEditorVisible;	

            // This is set only in portrait when the navigator and search are both visible. It
            // later pushes the presenter item info off the top.
            bool isMatchNavigatorSlidingOverSearch = false;

            // Determine the search height
            double searchHeight = 0;
            if (isSearchVisible)
            {
                searchHeight = m_navigationBarRect.Height;
                if (isSearchColorFilterVisible)
                {
                    // The color filter row adds 50 to the search height. Example: a 44-high
                    // navigation bar gives 94.
                    double extraHeight = 50;
                    searchHeight += extraHeight;
                }
            }

            // The top band is never shorter than the navigation bar. It is 44 with search closed
            // and 94 with search and a color filter, using the numbers above.
            double heightInfoAndSearch = System.Math.Max(searchHeight, m_navigationBarRect.Height);

            // Playback View
            if (isDeviceLandscape)
            {
                // In landscape this value is used as an x coordinate. The navigator's left edge
                // sits at 55% of the tagger width, for example 440 on an 800-wide tagger, and its
                // top sits under the top band.
                double playbackViewHeightToUse = taggerRectShifted.Width * 0.55;
                {
                    m_matchNavigatorViewRect.P00 = new Vector2(playbackViewHeightToUse, heightInfoAndSearch);
                }
                if (isMatchNavigatorVisible)
                {
                    if (!MatchNavigatorSlideOver)
                    {
                        // Without slide-over, the playback view's far corner moves to the
                        // navigator's lower-left corner, so playback ends where the navigator
                        // starts. With slide-over, playback keeps the full tagger and the
                        // navigator covers its right part.
                        m_playbackViewRect.P11 = m_matchNavigatorViewRect.P01;
                    }
                }
                else
                {
                    // A hidden navigator moves right by its own width, past the tagger's right
                    // edge, keeping its size for when it returns.
                    m_matchNavigatorViewRect = m_matchNavigatorViewRect.Shift(m_matchNavigatorViewRect.P10 - m_matchNavigatorViewRect.P00);
                }
            }
            else
            {
                // In portrait, playback height follows the video's aspect ratio. Example: a
                // 400-wide tagger with a 16/9 video gives 225.
                double playbackViewHeightToUse = taggerRectShifted.Width / VideoAspectRatio;
                double playbackViewHeightLimit = taggerRectShifted.Height * 0.65;

                if (IsVideoLandscape)
                {
                    // This toolbar height is used only when there is no playback controls view
                    // model. Otherwise it is the controls' toolbar height plus the navigation bar
                    // height, for example 44 + 44 = 88, giving 313 in the example.
                    double toolbarHeight = 86;

                    if (m_taggerViewModel?.PlaybackControlsViewModel != null)
                        toolbarHeight = m_taggerViewModel.PlaybackControlsViewModel.StaticToolbarHeight + m_navigationBarRect.Height;

                    playbackViewHeightToUse += toolbarHeight;
                }
                // The height is capped at 65% of the tagger, 520 on an 800-high tagger, so the
                // navigator keeps at least 35%.
                if (playbackViewHeightToUse > playbackViewHeightLimit)
                {
                    playbackViewHeightToUse = playbackViewHeightLimit;
                }

                // The navigator's top edge is placed at the playback view's bottom edge. Its far
                // corner stays at the tagger's bottom-right.
                m_matchNavigatorViewRect.P00 = new Vector2(0, playbackViewHeightToUse);

                if (isMatchNavigatorVisible)
                {
                    if (!MatchNavigatorSlideOver)
                    {
                        m_playbackViewRect.P11 = m_matchNavigatorViewRect.P10;
                    }

                    if (isSearchVisible)
                    {
                        {
                            // With search open, the navigator rises to just below the top band and
                            // overlaps the playback view. Playback's height was fixed on the lines
                            // above, so it is not reduced.
                            m_matchNavigatorViewRect.P00 = new Vector2(0, heightInfoAndSearch);
                            isMatchNavigatorSlidingOverSearch = true;
                        }
                    }
                }
                else
                {
                    // A hidden navigator moves down by its own height, past the tagger's bottom
                    // edge.
                    m_matchNavigatorViewRect = m_matchNavigatorViewRect.Shift(m_matchNavigatorViewRect.P01 - m_matchNavigatorViewRect.P00);
                }

                m_matchNavigatorToolbarRect.P00 = m_matchNavigatorViewRect.P00;

                // The strip is one navigation bar high when shown and zero otherwise, so the two
                // lines after it leave the navigator unchanged at zero.
                double matchNavigatorToolbarHeight = (this.DisplayMatchNavigatorToolbar ? m_navigationBarRect.Height : 0);
                m_matchNavigatorToolbarRect.P11 = m_matchNavigatorToolbarRect.P00 + new Vector2(m_matchNavigatorViewRect.Width, matchNavigatorToolbarHeight);

                m_matchNavigatorViewRect = m_matchNavigatorViewRect.Shift(new Vector2(0, m_matchNavigatorToolbarRect.Height));
                // After shifting down by the strip height, pulling the far corner back up by the
                // same amount moves only the top edge. The navigator's bottom stays at the
                // tagger's bottom.
                m_matchNavigatorViewRect.P11 = m_matchNavigatorViewRect.P11 - new Vector2(0, m_matchNavigatorToolbarRect.Height);
            }

            // Playback Controls
            double playbackControlHeight = m_taggerViewModel.PlaybackControlsViewModel.DynamicHeight;
            // The controls are built just below the playback view and, when expanded, lifted by
            // their own height so they overlap its bottom. Example: a 313-high playback view with
            // 120-high controls spans 193 to 313.
            m_playbackControlRect = new Rect2(0, m_playbackViewRect.Height, m_playbackViewRect.Width, playbackControlHeight);
            if (isPlaybackControlVisible)
            {
                m_playbackControlRect = m_playbackControlRect.Shift(new Vector2(0, -playbackControlHeight));
            }

            // Presenter Item Info
            double presenterItemInfoDynamicWidth = m_taggerViewModel.PresenterItemInfoViewModel.DynamicWidth;
            double presenterItemInfoDynamicHeight = m_taggerViewModel.PresenterItemInfoViewModel.DynamicHeight;

            // The info panel spans the playback width at the top before any shift.
            m_presenterItemInfoViewRect = new Rect2(0, 0, m_playbackViewRect.Width, presenterItemInfoDynamicHeight);
            if (isMatchNavigatorSlidingOverSearch)
            {
                // When the navigator covers the search area, the info panel is moved above the top
                // edge and out of view.
                m_presenterItemInfoViewRect = m_presenterItemInfoViewRect.Shift(new Vector2(0, -presenterItemInfoDynamicHeight));
            }
            else if (isNavigationBarVisible || ((!isDeviceLandscape) && (isSearchVisible)))
            {
                // Otherwise, if a top band is shown, the panel is moved down to sit just under it.
                m_presenterItemInfoViewRect = m_presenterItemInfoViewRect.Shift(new Vector2(0, (heightInfoAndSearch)));
            }

            // Camera view
            m_compositionViewRect = m_playbackViewRect;

            // Search
            m_searchViewRect.P00 = new Vector2(m_matchNavigatorViewRect.P00.X, 0);
            // Search spans the navigator's horizontal extent and the top band's height. In
            // portrait the navigator starts at x 0, so search covers the full width.
            m_searchViewRect.P11 = new Vector2(m_matchNavigatorViewRect.P10.X, heightInfoAndSearch);
            if (!isSearchVisible)
            {
                // Hidden search moves up by its own height, just above the tagger.
                m_searchViewRect = m_searchViewRect.Shift(m_searchViewRect.P00 - m_searchViewRect.P01);
            }

            // Split screen mode
            if (m_taggerViewModel.IsInSplitScreenMode)
            {
                if (isDeviceLandscape)
                {
                    // Split screen keeps the composition view's top-left corner from the playback
                    // view and limits its far corner to half the tagger. Landscape uses half the
                    // width and portrait uses half the height.
                    m_compositionViewRect.P11 = new Vector2(taggerRectShifted.Width * 0.5, taggerRectShifted.Height);
                }
                else
                {
                    m_compositionViewRect.P11 = new Vector2(taggerRectShifted.Width, taggerRectShifted.Height * 0.5);
                }
            }

            // Text property editor
            m_textPropertyEditorRect = m_taggerViewRect;
            if (!isTextPropertyEditorVisible)
            {
                // A hidden editor covers the whole tagger but sits one tagger height above it.
                m_textPropertyEditorRect = m_textPropertyEditorRect.Shift(new Vector2(0, -m_textPropertyEditorRect.Height));
            }

            // Save the parameters
            m_isDeviceLandscape = isDeviceLandscape;
            // The inputs of this pass are stored in the base-class fields.
            m_taggerRect = taggerRect;
        }

        public override bool DisplayMatchNavigatorToolbar
        {
            // Landscape always returns false. In portrait the strip is shown when the video player
            // can play several streams or the navigator has stillshots.
            get
            {
                // The toolbar is not shown when the device is in landscape
                if (m_taggerLayoutInfoProvider.IsDeviceLandscape)
                    return false;

                // Two mode where the navigator toolbar is shown
                if (m_taggerViewModel?.VideoPlayerViewModel != null && m_taggerViewModel.VideoPlayerViewModel.CanMultiPlay)
                    return true;

                if (m_taggerViewModel?.PresenterItemNavigatorViewModel != null && m_taggerViewModel.PresenterItemNavigatorViewModel.HasStillshots)
                    return true;

                return false;
            }
        }
    }
}
