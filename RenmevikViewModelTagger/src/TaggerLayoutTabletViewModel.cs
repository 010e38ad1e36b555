/*
 * Computes the tablet tagger page as rectangles relative to the tagger's top-left corner, using
 * the same visibility inputs and placement order as the phone layout but different proportions. In
 * landscape the navigator takes the right third. In portrait the playback view follows the video
 * aspect ratio up to 75% of the height. No navigator toolbar strip is ever reserved. The
 * composition view is raised when the text property editor is open in sector edit mode, and also
 * whenever that editor is open in landscape.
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
    /// <summary>
    /// A class that computes the layout of the tagger page. The components are resized to best fit within the available space.
    /// </summary>
    public class TaggerLayoutTabletViewModel : TaggerLayoutBaseViewModel
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public TaggerLayoutTabletViewModel()
        {
        }

        /// <summary>
        /// Updates the tagger view to its current layout.
        /// </summary>
        public override void Update()
        {
            // Getting layout information
            bool isDeviceLandscape = m_taggerLayoutInfoProvider.IsDeviceLandscape;

            Rect2 taggerRect = m_taggerLayoutInfoProvider.TaggerRect;
            // Shifting by minus its top-left corner puts the tagger at the origin. All areas below
            // use that frame.
            Rect2 taggerRectShifted = taggerRect.Shift(-taggerRect.P00);

            m_taggerViewRect = taggerRectShifted;

            m_navigationBarRect = m_taggerLayoutInfoProvider.NavigationBarRect;
            m_playbackViewRect = taggerRectShifted;
            m_playbackControlRect = taggerRectShifted;
            m_matchNavigatorViewRect = taggerRectShifted;
            m_compositionViewRect = taggerRectShifted;
            m_searchViewRect = taggerRectShifted;
            m_editKeyPositionViewRect = taggerRectShifted;
            m_documentEditorRect = taggerRectShifted;
            // Every area starts as the whole tagger. The edit key position and document editor
            // areas are not trimmed afterwards.
            m_presenterItemInfoViewRect = taggerRectShifted;

            // Checking the status of the UI
            bool isMatchNavigatorVisible = (m_taggerViewModel != null) && m_taggerViewModel.IsMatchNavigatorVisible;
            bool isNavigationBarVisible = (m_taggerViewModel != null) && m_taggerViewModel.IsNavigationBarVisible;
            // This is false whenever any link from the tagger view model to the search model is
            // null, or when the tagger is in full view.
            bool isSearchVisible = (m_taggerViewModel != null) && (!m_taggerViewModel.IsFullView) && (m_taggerViewModel.PresenterItemNavigatorViewModel != null) && (m_taggerViewModel.PresenterItemNavigatorViewModel.SearchViewModel != null) && m_taggerViewModel.PresenterItemNavigatorViewModel.SearchViewModel.IsSearchExpanded;
            bool isSearchColorFilterVisible = (m_taggerViewModel != null) && (!m_taggerViewModel.IsFullView) && (m_taggerViewModel.PresenterItemNavigatorViewModel != null) && (m_taggerViewModel.PresenterItemNavigatorViewModel.SearchViewModel != null) && ((ISearchFilterMaskViewModel)m_taggerViewModel.PresenterItemNavigatorViewModel.SearchViewModel).HasColorFiltering;
            bool isPlaybackControlVisible = (m_taggerViewModel != null) && (m_taggerViewModel.PlaybackControlsViewModel != null) && (m_taggerViewModel.PlaybackControlsViewModel.IsExpanded);
            bool isPresenterItemInfoVisible = (m_taggerViewModel != null) && (m_taggerViewModel.PresenterItemInfoViewModel != null) && (m_taggerViewModel.PresenterItemInfoViewModel.IsExpanded);
            bool isSectorEditModeVisible = (m_taggerViewModel != null) && m_taggerViewModel.IsInSectorEditMode;	
            bool isTextPropertyEditorVisible = (m_taggerViewModel != null) && m_taggerViewModel.IsTextPropertyEditorVisible;	

            // Determine the search height
            double searchHeight = 0;
            if (isSearchVisible)
            {
                searchHeight = m_navigationBarRect.Height;
                if (isSearchColorFilterVisible)
                {
                    // On tablet the color filter row adds 60. Example: a 50-high navigation bar
                    // gives a 110-high search band.
                    double extraHeight = 60;
                    searchHeight += extraHeight;
                }
            }

            // The top band is the larger of the search height and the navigation bar height.
            double heightInfoAndSearch = System.Math.Max(searchHeight, m_navigationBarRect.Height);

            // Playback View
            if (isDeviceLandscape)
            {
                // The navigator's left edge sits at two thirds of the width, about 682.7 on a
                // 1024-wide tagger. It starts below the top band.
                double playbackViewWidthToUse = taggerRectShifted.Width * 0.666667;
                {
                    m_matchNavigatorViewRect.P00 = new Vector2(playbackViewWidthToUse, heightInfoAndSearch);
                }
                if (isMatchNavigatorVisible)
                {
                    if (!MatchNavigatorSlideOver)
                    {
                        {
                            // Without slide-over, playback shrinks to end at the navigator's left
                            // edge. With slide-over it keeps the full width under the navigator.
                            m_playbackViewRect.P11 = m_matchNavigatorViewRect.P01;
                        }
                    }
                }
                else
                {
                    // A hidden navigator moves right by its width, just beyond the tagger.
                    m_matchNavigatorViewRect = m_matchNavigatorViewRect.Shift(m_matchNavigatorViewRect.P10 - m_matchNavigatorViewRect.P00);
                }
            }
            else
            {
                // Example: a 768-wide tagger with a 16/9 video gives 432. This is under the 768
                // cap for a 1024-high tagger, so it is kept.
                double playbackViewHeightToUse = taggerRectShifted.Width / VideoAspectRatio;
                double playbackViewHeightLimit = taggerRectShifted.Height * 0.75;
                if (playbackViewHeightToUse > playbackViewHeightLimit)
                {
                    playbackViewHeightToUse = playbackViewHeightLimit;
                }

                // The navigator starts at the playback view's bottom edge and runs to the tagger's
                // bottom.
                m_matchNavigatorViewRect.P00 = new Vector2(0, playbackViewHeightToUse);

                if (isMatchNavigatorVisible)
                {
                    if (!MatchNavigatorSlideOver)
                    {
                        // Playback's far corner becomes the navigator's top-right corner, so
                        // playback takes the full width above it.
                        m_playbackViewRect.P11 = m_matchNavigatorViewRect.P10;
                    }
                }
                else
                {
                    // A hidden navigator moves down by its height, below the tagger.
                    m_matchNavigatorViewRect = m_matchNavigatorViewRect.Shift(m_matchNavigatorViewRect.P01 - m_matchNavigatorViewRect.P00);
                }
            }

            // Playback Controls
            double playbackControlHeight = m_taggerViewModel.PlaybackControlsViewModel.DynamicHeight;
            // The controls start just under the playback view and, when expanded, move up by their
            // height to overlay its bottom.
            m_playbackControlRect = new Rect2(0, m_playbackViewRect.Height, m_playbackViewRect.Width, playbackControlHeight);
            if (isPlaybackControlVisible)
            {
                m_playbackControlRect = m_playbackControlRect.Shift(new Vector2(0, -playbackControlHeight));
            }

            // Presenter Item Info
            double presenterItemInfoDynamicWidth = m_taggerViewModel.PresenterItemInfoViewModel.DynamicWidth;
            double presenterItemInfoDynamicHeight = m_taggerViewModel.PresenterItemInfoViewModel.DynamicHeight;

            m_presenterItemInfoViewRect = new Rect2(0, 0, m_playbackViewRect.Width, presenterItemInfoDynamicHeight);

            if (isNavigationBarVisible || ((!isDeviceLandscape) && (isSearchVisible)))
            {
                // The info panel drops below the top band when the navigation bar is shown or
                // portrait search is open. Otherwise it stays at the top.
                m_presenterItemInfoViewRect = m_presenterItemInfoViewRect.Shift(new Vector2(0, (heightInfoAndSearch)));
            }

            // Camera view
            m_compositionViewRect = m_playbackViewRect;

            // Search
            m_searchViewRect.P00 = new Vector2(m_matchNavigatorViewRect.P00.X, 0);
            // Search covers the navigator's horizontal extent and the top band's height: the right
            // third in landscape, the full width in portrait.
            m_searchViewRect.P11 = new Vector2(m_matchNavigatorViewRect.P10.X, heightInfoAndSearch);
            if (!isSearchVisible)
            {
                // Hidden search sits one band height above the tagger.
                m_searchViewRect = m_searchViewRect.Shift(m_searchViewRect.P00 - m_searchViewRect.P01);
            }

            // Split screen mode
            if (m_taggerViewModel.IsInSplitScreenMode)
            {
                if (isDeviceLandscape)
                {
                    // Split screen limits the composition view to the left half in landscape and
                    // the top half in portrait.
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
                // A hidden editor is moved up by the tagger height, out of view.
                m_textPropertyEditorRect = m_textPropertyEditorRect.Shift(new Vector2(0, -m_textPropertyEditorRect.Height));
            }
            else if (isSectorEditModeVisible)
            {
                if (isDeviceLandscape)
                {
                    // With the editor open in sector edit mode, the composition view rises by 12%
                    // of its height in landscape, for example 84 for a 700-high view, and by 6.6%
                    // in portrait.
                    m_compositionViewRect = m_compositionViewRect.Shift(new Vector2(0, -m_compositionViewRect.Height * 0.12));
                }
                else
                {
                    m_compositionViewRect = m_compositionViewRect.Shift(new Vector2(0, -m_compositionViewRect.Height * 0.066));
                }
            }
            else if (isDeviceLandscape)
            {
                // With the editor open outside sector edit mode, only landscape raises the
                // composition view, by 12%.
                m_compositionViewRect = m_compositionViewRect.Shift(new Vector2(0, -m_compositionViewRect.Height * 0.12));
            }

            // Save the parameters
            m_isDeviceLandscape = isDeviceLandscape;
            // The orientation and tagger rect of this pass are stored in the base-class fields.
            m_taggerRect = taggerRect;
        }

        public override bool DisplayMatchNavigatorToolbar
        {
            // The tablet layout always returns false, so no strip is reserved above the navigator.
            get
            {
                //The toolbar is not shown on the tablet.
                return false;
            }
        }
    }
}
