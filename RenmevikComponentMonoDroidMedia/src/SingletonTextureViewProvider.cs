/*
 * Lets several video consumers share one TextureView placed in one anchor ViewGroup. Every
 * instance built over the same SingletonTextureViewProviderData shares its lock, reference count,
 * provider list, view, surface and layout rectangles. The first Connect creates the view and hooks
 * its texture events to that instance, which passes each event on to every connected provider as
 * SurfaceCreated, SurfaceChanged or SurfaceDestroyed. SetRect stores the target and clip
 * rectangles, and ResizeTextureView maps them onto the view with a scale-then-translate transform.
 * The last Destroy detaches the view and releases the surface.
 */
using System.Linq;
using Renmevik.Component.Media;
using Android;
using Android.App;
using Android.Net;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using Renmevik.Math;
using Color = Android.Graphics.Color;
using Renmevik.Common;

namespace Renmevik.Component.MonoDroidMedia
{
    public class SingletonTextureViewProvider : IVideoViewProvider
    {
        /// <summary>
        /// A 1x1 rectangle at the origin that SetRect treats as "hide". OnSurfaceTextureSizeChanged
        /// forces a hidden view back to it when the texture reports any other size.
        /// </summary>
        public static Rect2 InvisibleRect = new Rect2(0, 0, 1, 1);

        /// <summary>
        /// Shared by every provider built over the same data object; m_data.m_lock guards its
        /// reference count, provider list and view references.
        /// </summary>
        private SingletonTextureViewProviderData m_data;
        /// <summary>
        /// Last surface size this provider was told about. SetRect compares it with the size stored
        /// in the shared data to decide whether a new layout is needed.
        /// </summary>
        public int m_surfaceWidth;
        public int m_surfaceHeight;
        /// <summary>
        /// Per-instance number from a static counter, used only to tell providers apart in the log.
        /// </summary>
        public int AAID;
        private static int g_nextId = 0;

        public event SurfaceCreatedHandler SurfaceCreated;
        public event SurfaceChangedHandler SurfaceChanged;
        public event SurfaceDestroyedHandler SurfaceDestroyed;

        /// <summary>
        /// Each provider takes one reference on the shared data, and Destroy gives it back. A
        /// negative count means there were more Destroy calls than constructions, and it is
        /// rejected.
        /// </summary>
        public SingletonTextureViewProvider(SingletonTextureViewProviderData data)
        {
            AAID = g_nextId++;
            m_data = data;
            lock (m_data.m_lock)
            {
                if (m_data.m_refCount < 0)
                {
                    throw new MediaComponentException("SingletonSurfaceViewProvider.ctr: m_refCount = " + m_data.m_refCount);
                }
                m_data.m_refCount++;
            }
        }

        /// <summary>
        /// Removes this provider from the list and gives back its reference. Only the call that
        /// takes the count from 1 to 0 tears down: it detaches the view, releases the Surface and
        /// clears the view and anchor, so the next Connect builds a fresh view. A count already at
        /// zero throws.
        /// </summary>
        public void Destroy()
        {
            lock (m_data.m_lock)
            {
                if (m_data.m_refCount <= 0)
                {
                    throw new MediaComponentException("SingletonSurfaceViewProvider.Destroy: m_refCount = " + m_data.m_refCount);
                }
                m_data.m_providers.Remove(this);
                if (m_data.m_refCount == 1)
                {
                    // remove from the anchor but do not destroy
                    if (m_data.m_anchor != null)
                    {
                        // The view may already have left the anchor, so it is removed only while
                        // it is still a child.
                        if (m_data.m_anchor.IndexOfChild(m_data.m_textureView) >= 0)
                        {
                            m_data.m_anchor.RemoveView(m_data.m_textureView);
                        }
                    }

                    if (m_data.m_surface != null)
                    {
                        m_data.m_surface.Release();
                        m_data.m_surface = null;
                    }

                    m_data.m_textureView = null;
                    m_data.m_anchor = null;
                }
                m_data.m_refCount--;
            }
        }

        /// <summary>
        /// The anchor is fixed by the first Connect after a teardown, and any other anchor throws.
        /// Connecting twice adds no duplicate list entry.
        /// </summary>
        public void Connect(ViewGroup anchor)
        {
            bool surfaceCreatedIsRequired = false;
            lock (m_data.m_lock)
            {
                LogInfo("===================== ");
                LogInfo("===================== SingletonTextureViewProvider.Connect ID={0}", AAID);
                LogInfo("===================== ");
                if (m_data.m_anchor != null)
                {
                    if (anchor != m_data.m_anchor)
                    {
                        throw new MediaComponentException("SingletonSurfaceViewProvider: anchor must always be the same");
                    }
                }
                if (!m_data.m_providers.Contains(this))
                {
                    m_data.m_providers.Add(this);
                }

                // The rectangles start invalid, so the first SetRect never hits its
                // unchanged-input early return. The initial Layout call is replaced by the first
                // ResizeTextureView.
                if (m_data.m_anchor == null)
                {
                    m_data.m_anchor = anchor;
                    m_data.m_rect = Rect2.Invalid();
                    m_data.m_clipRect = Rect2.Invalid();
                    m_data.m_isVisible = true;
                    // The first Connect builds the view and wires the callbacks to this instance.
                    // Later providers reuse it; this instance passes the texture events on to
                    // every connected provider.
                    m_data.m_textureView = new TextureView(m_data.m_anchor.Context);
                    m_data.m_textureView.SurfaceTextureAvailable += m_textureView_SurfaceTextureAvailable;
                    m_data.m_textureView.SurfaceTextureUpdated += m_textureView_SurfaceTextureUpdated;
                    m_data.m_textureView.SurfaceTextureDestroyed += m_textureView_SurfaceTextureDestroyed;
                    m_data.m_textureView.SurfaceTextureSizeChanged += m_textureView_SurfaceTextureSizeChanged;
                    m_data.m_textureView.Layout(0, 0, 500, 300);
                    m_data.m_anchor.AddView(m_data.m_textureView);
                }
                else if (m_data.m_surface != null)
                {
                    // the surfaceview is already there, callback SurfaceCreated should be called again
                    surfaceCreatedIsRequired = true;
                }
            }

            // This is raised outside the lock and through the dispatcher. Only this provider is
            // notified, because the others received SurfaceCreated when the surface first
            // appeared.
            if (surfaceCreatedIsRequired)
            {
                ExtendedDispatcher.Dispatcher.BeginInvoke(() => 
                {
                    if (SurfaceCreated != null)
                    {
                        SurfaceCreated(this);
                    }
                });
            }
        }

        /// <summary>
        /// The providers the view's surface events go to, taken under the lock.
        /// </summary>
        private SingletonTextureViewProvider[] ConnectedProviders
        {
            get
            {
                lock (m_data.m_lock)
                {
                    // A snapshot copy, so handlers raised during iteration can connect or destroy
                    // providers without changing the loop.
                    return m_data.m_providers.ToArray();
                }
            }
        }

        /// <summary>
        /// These handlers are attached only on the instance that made the first Connect, and they
        /// forward to the On... methods, which notify all providers.
        /// </summary>
        private void m_textureView_SurfaceTextureSizeChanged(object sender, TextureView.SurfaceTextureSizeChangedEventArgs e)
        {
            this.OnSurfaceTextureSizeChanged(e.Surface, e.Width, e.Height);
        }

        private void m_textureView_SurfaceTextureDestroyed(object sender, TextureView.SurfaceTextureDestroyedEventArgs e)
        {
            this.OnSurfaceTextureDestroyed(e.Surface);
        }

        private void m_textureView_SurfaceTextureUpdated(object sender, TextureView.SurfaceTextureUpdatedEventArgs e)
        {
            this.OnSurfaceTextureUpdated(e.Surface);
        }

        private void m_textureView_SurfaceTextureAvailable(object sender, TextureView.SurfaceTextureAvailableEventArgs e)
        {
            this.OnSurfaceTextureAvailable(e.Surface, e.Width, e.Height);
        }

        /// <summary>
        /// Raises SurfaceDestroyed for this provider only. It stays in the shared list, and the
        /// view and surface remain, so a later Connect can announce the existing surface to it
        /// again.
        /// </summary>
        public void Disconnect()
        {
            lock (m_data.m_lock)
            {
                LogInfo("===================== ");
                LogInfo("===================== SingletonTextureViewProvider.Disconnect ID={0}", AAID);
                LogInfo("===================== ");
            }

            if (this.SurfaceDestroyed != null)
            {
                this.SurfaceDestroyed(this);
            }
        }

        public bool IsConnected
        {
            get { return true; }
        }

        public ViewGroup Anchor
        {
            get { return m_data.m_anchor; }
        }

        public View View
        {
            get { return m_data.m_textureView; }
        }

        public Surface Surface
        {
            get { return m_data.m_surface; }
        }

        /// <summary>
        /// Returns early when rect, clipRect and this provider's surface size all match the stored
        /// values, and ignores invalid or zero-area rects. Passing InvisibleRect marks the view
        /// hidden, and any other rect marks it visible. Otherwise it stores the values for all
        /// providers and lays the view out again.
        /// </summary>
        public void SetRect(Rect2 rect, Rect2 clipRect)
        {
            Vector2 size = m_data.m_rect.Size;

            bool ok1 = (rect == m_data.m_rect);
            bool ok2 = (clipRect == m_data.m_clipRect);
            // The size takes part in the comparison so that a size change from
            // OnSurfaceTextureSizeChanged triggers a new layout even when the rectangles are
            // unchanged.
            bool ok3 = (m_surfaceWidth == m_data.m_surfaceWidth);
            bool ok4 = (m_surfaceHeight == m_data.m_surfaceHeight);

            if (ok1 && ok2 && ok3 && ok4)
            {
                return;
            }

            if (rect.IsValid == false || rect.HasZeroArea)
            {
                return;
            }

            var wasVisible = m_data.m_isVisible;
            if (rect == InvisibleRect)
            {
                m_data.m_isVisible = false;
            }
            else
            {
                m_data.m_isVisible = true;
            }

            LogInfo("===================== ");
            LogInfo("===================== ID={0} IsVisible={1} SetRect  old={2} new={3}", AAID, m_data.m_isVisible, m_data.m_rect, rect);
            LogInfo("===================== ID={0} IsVisible={1} clipRect old={2} new={3}", AAID, m_data.m_isVisible, m_data.m_clipRect, clipRect);
            LogInfo("===================== ID={0} IsVisible={1} size     old={2}/{3} new={4}/{5} wasVisible={6}", AAID, m_data.m_isVisible, m_data.m_surfaceWidth, m_data.m_surfaceHeight, m_surfaceWidth, m_surfaceHeight, wasVisible);
            LogInfo("===================== ok1={0} ok2={1} ok3={2} ok4={3}", ok1, ok2, ok3, ok4);
            LogInfo("===================== ");

            // Built once, so the delayed resizes log the values from the call that scheduled them.
            string debugMessage = string.Format(" ID={0} wasVisible={6} IsVisible={1} old={2}/{3} new={4}/{5} RECT={7}", AAID, m_data.m_isVisible, m_data.m_surfaceWidth, m_data.m_surfaceHeight, m_surfaceWidth, m_surfaceHeight, wasVisible, rect);

            lock (m_data.m_lock)
            {
                m_data.m_rect = rect;
                m_data.m_clipRect = clipRect;
                m_data.m_surfaceWidth = m_surfaceWidth;
                m_data.m_surfaceHeight = m_surfaceHeight;
            }

            // The resize runs at once and is scheduled again through two timers given 250 and
            // 1000. Each run reads the rectangles stored at the time it runs.
            ResizeTextureView("D-0" + debugMessage);
            m_surfaceViewMediumResizeTimer.TimedInvoke(250, () =>
            {
                ResizeTextureView("D-250" + debugMessage);
            });
            m_surfaceViewSlowResizeTimer.TimedInvoke(1000, () =>
            {
                ResizeTextureView("D-1000" + debugMessage);
            });
        }

        private LastActionDispatcherTimer m_surfaceViewMediumResizeTimer = new LastActionDispatcherTimer();
        private LastActionDispatcherTimer m_surfaceViewSlowResizeTimer = new LastActionDispatcherTimer();

        /// <summary>
        /// Lays the view out at the clip rectangle. Its content is scaled by rect/clipRect and
        /// shifted by rect's origin minus clipRect's origin. Example: rect at (100,50) sized
        /// 400x200 and clipRect at (80,40) sized 200x100 give scale (2,2), translation (20,10) and
        /// bounds (80,40)-(280,140). It does nothing when no view exists.
        /// </summary>
        private void ResizeTextureView(string infoForDebugging)
        {
            lock (m_data.m_lock)
            {
                if (m_data.m_textureView != null)
                {
                    Rect2 rect = m_data.m_rect;
                    Rect2 clipRect = m_data.m_clipRect;

                    int width = (int)clipRect.Width;
                    int height = (int)clipRect.Height;
                    int x = (int)clipRect.P00.X;
                    int y = (int)clipRect.P00.Y;

                    Vector2 offset = clipRect.P00;
                    Vector2 dest = rect.P00;

                    Matrix destMatrix = new Matrix();
                    destMatrix.SetTranslate((float)(dest.X - offset.X),
                                            (float)(dest.Y - offset.Y));

                    Matrix sourceMatrix = new Matrix();
                    float scaleX = (float)(rect.Width / clipRect.Width);
                    float scaleY = (float)(rect.Height / clipRect.Height);
                    sourceMatrix.SetScale(scaleX,
                                          scaleY);

                    // PostConcat applies each matrix after the previous one, so points are scaled
                    // first and translated second. The reverse order would scale the translation
                    // as well.
                    Matrix matrix = new Matrix();
                    matrix.PostConcat(sourceMatrix);
                    matrix.PostConcat(destMatrix);

                    LogInfo("===================== RESIZE: ID={4} {0}x{1}  s=({2},{3}) caller={5}", width, height, scaleX, scaleY, AAID, infoForDebugging);

                    // This method can be called outside the UI thread
                    m_data.m_textureView.SetTransform(matrix);
                    m_data.m_textureView.Layout(
                        x, y,
                        x + width, y + height);

                    // PostInvalidate queues the redraw for the view's thread, so it is used
                    // whenever this runs off the dispatcher thread.
                    if (ExtendedDispatcher.Dispatcher.CheckAccess())
                    {
                        m_data.m_textureView.Invalidate();
                    }
                    else
                    {
                        m_data.m_textureView.PostInvalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Walks n steps up the Parent chain and returns the view reached, or null if the chain
        /// ends first. An n of 0 returns view itself.
        /// </summary>
        private View GetParent(View view, int n)
        {
            View v = view;
            for (int i = 0; i < n && v != null; i++, v = v.Parent as View)
            {
            }
            return v;
        }

        /// <summary>
        /// Logs the hierarchy below view, one line per view with three spaces of indent per level,
        /// recursing into each ViewGroup's children in order.
        /// </summary>
        private void DumpTree(View view, int level)
        {
            string s = "";
            for (int i = 0; i < level; i++)
            {
                s += "   ";
            }
            this.LogInfo(s + view.ToString());

            if (view is ViewGroup)
            {
                ViewGroup vg = view as ViewGroup;
                for (int i = 0; i < vg.ChildCount; i++)
                {
                    View v = vg.GetChildAt(i);
                    this.DumpTree(v, level + 1);
                }
            }
        }

        /// <summary>
        /// Records the size on this provider. Only when the texture differs from the stored one
        /// does it wrap the texture in a new shared Surface and, for each provider, set the size
        /// and raise SurfaceCreated.
        /// </summary>
        public void OnSurfaceTextureAvailable(SurfaceTexture surfaceTexture, int width, int height)
        {
            LogInfo("===================== ");
            LogInfo("===================== ID={0} IsVisible={1} ID=OnSurfaceTextureAvailable new={2}  {3}x{4}", AAID, m_data.m_isVisible, surfaceTexture, width, height);
            LogInfo("===================== ");

            m_surfaceWidth = width;
            m_surfaceHeight = height;

            if (surfaceTexture != m_data.m_surfaceTexture)
            {
                m_data.m_surfaceTexture = surfaceTexture;
                m_data.m_surface = new Surface(m_data.m_surfaceTexture);

                foreach (SingletonTextureViewProvider provider in ConnectedProviders)
                {
                    provider.m_surfaceWidth = width;
                    provider.m_surfaceHeight = height;
                    if (provider.SurfaceCreated != null)
                    {
                        provider.SurfaceCreated(provider);
                    }
                }
            }
        }

        /// <summary>
        /// Every provider is notified before the shared Surface is released, so handlers can stop
        /// using it while it is still valid. Clearing the stored texture makes the next available
        /// texture count as new.
        /// </summary>
        public bool OnSurfaceTextureDestroyed(SurfaceTexture surfaceTexture)
        {
            LogInfo("===================== ");
            LogInfo("===================== ID={0} IsVisible={1} OnSurfaceTextureDestroyed new={2}", AAID, m_data.m_isVisible, surfaceTexture);
            LogInfo("===================== ");
            foreach (SingletonTextureViewProvider provider in ConnectedProviders)
            {
                if (provider.SurfaceDestroyed != null)
                {
                    provider.SurfaceDestroyed(provider);
                }
            }
            lock (m_data.m_lock)
            {
                if (m_data.m_surface != null)
                {
                    m_data.m_surface.Release();
                    m_data.m_surface = null;
                }
                m_data.m_surfaceTexture = null;
            }
            return true;
        }

        /// <summary>
        /// Sets the new size on every provider and raises SurfaceChanged for each. A hidden view
        /// that reports a size other than 1x1 gets a dispatcher action. If the view is still hidden
        /// when it runs, the action clears the stored rectangles and sizes, so SetRect cannot
        /// return early, and then re-applies InvisibleRect.
        /// </summary>
        public void OnSurfaceTextureSizeChanged(SurfaceTexture surfaceTexture, int width, int height)
        {
            LogInfo("===================== ");
            LogInfo("===================== ID={3} IsVisible={4} OnSurfaceTextureSizeChanged new={0}  {1}x{2}",
                surfaceTexture, width, height,
                AAID, m_data.m_isVisible);
            LogInfo("===================== ");

            m_surfaceWidth = width;
            m_surfaceHeight = height;
            if (!m_data.m_isVisible)
            {
                if (width != 1 || height != 1)
                {
                    this.LogInfo("========WRONG SIZE FOR INVISIBLE TEXTURE DETECTED ID={3} IsVisible={4} OnSurfaceTextureSizeChanged new={0}  {1}x{2}",
                        surfaceTexture, width, height,
                        AAID, m_data.m_isVisible);

                    ExtendedDispatcher.Dispatcher.BeginInvoke(() =>
                    {
                        lock (m_data.m_lock)
                        {
                            if (m_data.m_isVisible)
                            {
                                this.LogInfo("========RESTORING SIZE NOT REQUIRED ID={3} IsVisible={4} OnSurfaceTextureSizeChanged new={0}  {1}x{2}",
                                    surfaceTexture, width, height,
                                    AAID, m_data.m_isVisible);
                                return;
                            }
                            this.LogInfo("========RESTORING SIZE FOR INVISIBLE TEXTURE ID={3} IsVisible={4} OnSurfaceTextureSizeChanged new={0}  {1}x{2}",
                                surfaceTexture, width, height,
                                AAID, m_data.m_isVisible);
                            m_data.m_rect = Rect2.Invalid();
                            m_data.m_clipRect = Rect2.Invalid();
                            m_data.m_surfaceWidth = 0;
                            m_data.m_surfaceHeight = 0;
                        }
                        this.SetRect(InvisibleRect, InvisibleRect);
                    });
                }
            }
            foreach (SingletonTextureViewProvider provider in ConnectedProviders)
            {
                provider.m_surfaceWidth = width;
                provider.m_surfaceHeight = height;
                if (provider.SurfaceChanged != null)
                {
                    provider.SurfaceChanged(provider);
                }
            }
        }

        /// <summary>
        /// SurfaceChanged is raised only when the texture differs from the stored one, so ordinary
        /// per-frame updates cost a single comparison.
        /// </summary>
        public void OnSurfaceTextureUpdated(SurfaceTexture surfaceTexture)
        {
            if (surfaceTexture != m_data.m_surfaceTexture)
            {
                LogInfo("===================== ");
                LogInfo("===================== ID={0} IsVisible={1} OnSurfaceTextureUpdated new={2} old={3}", AAID, m_data.m_isVisible, surfaceTexture, m_data.m_surfaceTexture);
                LogInfo("===================== ");

                foreach (SingletonTextureViewProvider provider in ConnectedProviders)
                {
                    if (provider.SurfaceChanged != null)
                    {
                        provider.SurfaceChanged(provider);
                    }
                }
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The message always goes through string.Format, so braces in a message are parsed as
        /// placeholders even when there are no arguments.
        /// </summary>
        private void LogInfo(string format, params object[] args)
        {
            string s = string.Format(format, args);
            Logger.LogInfo(s);
        }
    }
}
