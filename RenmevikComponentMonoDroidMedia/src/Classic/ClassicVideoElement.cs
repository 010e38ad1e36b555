namespace Renmevik.Component.MonoDroidMedia.Classic
{
    using Android.Content;
    using Android.Views;
    using Renmevik.Component.Media;
    using Renmevik.Component.MediaCore;
    using Renmevik.Component.MonoDroidMedia.Glx;
    using Renmevik.Math;

    /// <summary>
    /// A video element of the classic drawing device: the extractor player of a GlVideoElement
    /// (on a wall clock) decoding into the surface of a view that a view provider places in the
    /// composition container. The view is connected when the element gets its anchor; a source
    /// set before the view's surface exists waits for it, since the player takes its surface when
    /// the source is loaded (and a source cleared before its load began would fail that load).
    /// </summary>
    public class ClassicVideoElement : GlVideoElement, IInternalVideoElement, IVideoElement
    {
        #region Private members

        IVideoViewProvider m_videoViewProvider;
        ViewGroup m_anchor;
        bool m_hasSurface;
        MediaPathList m_sourceWaitingForSurface;

        #endregion Private members

        #region Constructor

        public ClassicVideoElement(Context context, IVideoViewProvider videoViewProvider)
            : base(context, new ClassicPlayerClock())
        {
            m_videoViewProvider = videoViewProvider;
            m_videoViewProvider.SurfaceCreated += VideoViewProvider_SurfaceCreated;
            m_videoViewProvider.SurfaceDestroyed += VideoViewProvider_SurfaceDestroyed;
        }

        #endregion Constructor

        protected override void DisposeDerived()
        {
            base.DisposeDerived();

            if (m_videoViewProvider != null)
            {
                m_videoViewProvider.SurfaceCreated -= VideoViewProvider_SurfaceCreated;
                m_videoViewProvider.SurfaceDestroyed -= VideoViewProvider_SurfaceDestroyed;
                if (m_anchor != null)
                {
                    m_videoViewProvider.Disconnect();
                    m_anchor = null;
                }
                m_videoViewProvider.Destroy();
                m_videoViewProvider = null;
            }
        }

        #region IInternalVideoElement

        /// <summary>
        /// Both rectangles are in the anchor's pixels.
        /// </summary>
        public void SetRect(Rect2 rect, Rect2 clipRect)
        {
            if (m_videoViewProvider != null)
            {
                m_videoViewProvider.SetRect(rect, clipRect);
            }
        }

        public View VideoView
        {
            get { return m_videoViewProvider != null ? m_videoViewProvider.View : null; }
        }

        public ViewGroup Anchor
        {
            get { return m_anchor; }
            set
            {
                if (m_videoViewProvider == null || value == m_anchor)
                {
                    return;
                }
                if (m_anchor != null)
                {
                    m_videoViewProvider.Disconnect();
                }
                m_anchor = value;
                if (m_anchor != null)
                {
                    m_videoViewProvider.Connect(value);
                }
            }
        }

        #endregion IInternalVideoElement

        #region IVideoElement

        MediaPathList IVideoElement.Source
        {
            get { return m_hasSurface ? Source : (m_sourceWaitingForSurface ?? Source); }
            set
            {
                if (m_hasSurface)
                {
                    Source = value;
                    return;
                }
                m_sourceWaitingForSurface = value;
                if (value == null && Source != null)
                {
                    Source = null;
                }
            }
        }

        #endregion IVideoElement

        #region Private methods

        private void VideoViewProvider_SurfaceCreated(IVideoViewProvider videoViewProvider)
        {
            SetDecodingSurface(new SurfaceWrapper(videoViewProvider.Surface));
            m_hasSurface = true;

            var waitingSource = m_sourceWaitingForSurface;
            m_sourceWaitingForSurface = null;
            if (waitingSource != null)
            {
                Source = waitingSource;
                return;
            }
            var source = Source;
            if (source != null)
            {
                Source = null;
                Source = source;
            }
        }

        private void VideoViewProvider_SurfaceDestroyed(IVideoViewProvider videoViewProvider)
        {
            m_hasSurface = false;
            SetDecodingSurface(null);
        }

        #endregion Private methods
    }
}
