using Renmevik.ViewModel.Tagger;
using Renmevik.Math;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Shared state and read-only rectangles for the tagger layout. Subclasses compute every
    /// rectangle in Update, and the getters return whatever the last Update stored.
    /// </summary>
    public abstract class TaggerLayoutBaseViewModel : ITaggerLayoutViewModel
    {
        /// <summary>
        /// The tagger view model.
        /// </summary>
        protected ITaggerViewModel m_taggerViewModel;

        /// <summary>
        /// The tagger layout info provider.
        /// </summary>
        protected ITaggerLayoutInfoProvider m_taggerLayoutInfoProvider;

        protected bool m_isDeviceLandscape;

        /// <summary>
        /// Gets or sets a value indicating whether the match navigator slides over the playback view.
        /// </summary>
        protected bool m_matchNavigatorSlideOver;

        /// <summary>
        /// Tagger rect.
        /// </summary>
        protected Rect2 m_taggerRect;

        /// <summary>
        /// Bounding rectangle of the tagger view.
        /// </summary>
        protected Rect2 m_taggerViewRect;

        /// <summary>
        /// Bounding rectangle of the playback view.
        /// </summary>
        protected Rect2 m_playbackViewRect;

        /// <summary>
        /// Bounding rectangle of the playback controls.
        /// </summary>
        protected Rect2 m_playbackControlRect;

        /// <summary>
        /// Bounding rectangle of the composition view.
        /// </summary>
        protected Rect2 m_compositionViewRect;

        /// <summary>
        /// Bounding rectangle of the match navigator.
        /// </summary>
        protected Rect2 m_matchNavigatorViewRect;

        /// <summary>
        /// Bounding rectangle of the match navigator toolbar.
        /// </summary>
        protected Rect2 m_matchNavigatorToolbarRect;

        /// <summary>
        /// Bounding rectangle of the search view.
        /// </summary>
        protected Rect2 m_searchViewRect;

        /// <summary>
        /// Bounding rectangle of the document editor view.
        /// </summary>
        protected Rect2 m_documentEditorRect;

        /// <summary>
        /// Bounding rectangle of the edit key position view.
        /// </summary>
        protected Rect2 m_editKeyPositionViewRect;

        /// <summary>
        /// Bounding rectangle of the TextPropertyEditor.
        /// </summary>
        protected Rect2 m_textPropertyEditorRect;

        /// <summary>
        /// Bounding rectangle of the navigation bar.
        /// </summary>
        protected Rect2 m_navigationBarRect;

        /// <summary>
        /// Bounding rectangle of the drawing toolbar.
        /// </summary>
        protected Rect2 m_drawingToolbarRect;

        /// <summary>
        /// Bounding rectangle of the presenter item info view.
        /// </summary>
        protected Rect2 m_presenterItemInfoViewRect;

        /// <summary>
        /// Constructor.
        /// </summary>
        protected TaggerLayoutBaseViewModel()
        {
            m_matchNavigatorSlideOver = false;
        }

        /// <summary>
        /// Gets or sets the tagger view model.
        /// </summary>
        public ITaggerViewModel TaggerViewModel
        {
            get { return m_taggerViewModel; }
            set { m_taggerViewModel = value; }
        }

        /// <summary>
        /// Gets or sets the tagger layout info provider.
        /// </summary>
        public ITaggerLayoutInfoProvider TaggerLayoutInfoProvider
        {
            get { return m_taggerLayoutInfoProvider; }
            set { m_taggerLayoutInfoProvider = value; }
        }

        /// <summary>
        /// Get the video aspect ratio.
        /// </summary>
        public double VideoAspectRatio
        {
            get
            {
                double aspectRatio = 0;
                // Without a video player, or when the player reports zero, the ratio falls back to
                // 16:9, so callers never divide by zero here.
                if (m_taggerViewModel?.VideoPlayerViewModel != null)
                {
                    aspectRatio = m_taggerViewModel.VideoPlayerViewModel.VideoAspectRatio;
                }
                if (aspectRatio == 0)
                {
                    aspectRatio = 16.0 / 9;
                }
                return aspectRatio;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the video is landscape.
        /// </summary>
        public bool IsVideoLandscape
        {
            get
            {
                double aspectRatio = VideoAspectRatio;
                // A square video (ratio exactly 1) counts as landscape.
                return (aspectRatio >= 1);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the match navigator slides over the playback view.
        /// </summary>
        public bool MatchNavigatorSlideOver
        {
            get { return m_matchNavigatorSlideOver; }
            set
            {
                // Skips Update when the value is unchanged, so setting the same value never
                // triggers a relayout.
                if (m_matchNavigatorSlideOver == value)
                {
                    return;
                }

                m_matchNavigatorSlideOver = value;
                // Update reads the layout info provider without a null check, so the provider must
                // be set before this flag changes.
                Update();
            }
        }

        #region Properties
        public Rect2 TaggerViewRect
        {
            get { return m_taggerViewRect; }
        }
        public Rect2 PlaybackViewRect
        {
            get { return m_playbackViewRect; }
        }
        public Rect2 PlaybackControlRect
        {
            get { return m_playbackControlRect; }
        }
        public Rect2 CompositionViewRect
        {
            get { return m_compositionViewRect; }
        }
        public Rect2 MatchNavigatorViewRect
        {
            get { return m_matchNavigatorViewRect; }
        }
        public Rect2 MatchNavigatorToolbarRect
        {
            get { return m_matchNavigatorToolbarRect; }
        }
        public Rect2 SearchViewRect
        {
            get { return m_searchViewRect; }
        }
        public Rect2 DocumentEditorRect
        {
            get { return m_documentEditorRect; }
        }
        public Rect2 EditKeyPositionViewRect
        {
            get { return m_editKeyPositionViewRect; }
        }
        public Rect2 TextPropertyEditorRect
        {
            get { return m_textPropertyEditorRect; }
        }
        public Rect2 NavigationBarRect
        {
            get { return m_navigationBarRect; }
        }
        public Rect2 DrawingToolbarRect
        {
            get { return m_drawingToolbarRect; }
        }
        public Rect2 PresenterItemInfoViewRect
        {
            get { return m_presenterItemInfoViewRect; }
        }
        #endregion

        /// <summary>
        /// Recomputes all rectangles in tagger-local coordinates, with the origin at the tagger's
        /// top-left corner.
        /// </summary>
        public abstract void Update();

        /// <summary>
        /// Whether a toolbar strip is reserved above the match navigator.
        /// </summary>
        public abstract bool DisplayMatchNavigatorToolbar
        {
            get;
        }
    }
}
