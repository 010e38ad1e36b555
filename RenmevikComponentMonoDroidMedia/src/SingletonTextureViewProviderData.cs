using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Renmevik.Math;

namespace Renmevik.Component.MonoDroidMedia
{
    /// <summary>
    /// What the SingletonTextureViewProvider handles share: one TextureView in one anchor, its
    /// surface, where it is laid out and whether it shows, and how many providers hold it. Every
    /// field is read and written under m_lock.
    /// </summary>
    public class SingletonTextureViewProviderData
    {
        public readonly object m_lock = new object();
        public int m_refCount;
        /// <summary>
        /// The providers connected and not destroyed; the view's surface events go to each.
        /// </summary>
        public readonly List<SingletonTextureViewProvider> m_providers = new List<SingletonTextureViewProvider>();

        public ViewGroup m_anchor;
        public TextureView m_textureView;
        public SurfaceTexture m_surfaceTexture;
        public Surface m_surface;

        public Rect2 m_rect = Rect2.Invalid();
        public Rect2 m_clipRect = Rect2.Invalid();
        public bool m_isVisible;
        /// <summary>
        /// The surface size the layout was last made for.
        /// </summary>
        public int m_surfaceWidth;
        public int m_surfaceHeight;
    }
}
