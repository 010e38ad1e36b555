/*
 * Video visual object: a decoder renders into a Surface backed by a SurfaceTexture, and the latest
 * decoded frame is drawn as a textured rectangle on the GL thread. The constructor builds the
 * external-texture program, a rect sprite bound to a new texture, the SurfaceTexture and Surface
 * over it, a frame-available observer, and a SurfaceWrapper that pairs the Surface with an
 * auto-reset event. It then hands the wrapper to the video element. OnFrameAvailable only raises a
 * flag. The next UpdateFrameTexture, which Draw calls, latches the frame, queues a post-render
 * action that sets the event, and queues VideoReady on the first frame.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using Android.Graphics;
    using Renmevik.Math;
    using Renmevik.Component.Media;
    using AndroidSurface = Android.Views.Surface;
    using Renmevik.Component.MediaCore;
    using System.Threading;
    using Renmevik.Component.MonoDroidMedia.Classic;
    using Renmevik.Component.MonoDroidMedia.VideoComposition;
    using Renmevik.Component.MonoDroidMedia.Implementations.AndroidComponents;

    public class GlVideoVisualObject : GlVisualObjectBase, IVideoVisualObject, IFrameAvailableCallback, IManagedGlObject
    {
        #region Private members

        SurfaceWrapper m_decodedVideoSurfaceWrapper;
        /// <summary>
        /// Created signaled, then set once more per latched frame after rendering; it is handed to
        /// the SurfaceWrapper together with the Surface.
        /// </summary>
        AutoResetEvent m_textureUpdatedEvent;
        SurfaceTexture m_decodedVideoSurfaceTexture;
        AndroidSurface m_decodedVideoSurface;
        Renmevik.Component.MonoDroidMedia.Classic.Drawable2d m_rectDrawable;
        Renmevik.Component.MonoDroidMedia.Classic.Sprite2d m_decodedVideoSprite;
        Renmevik.Component.MonoDroidMedia.Classic.Texture2dProgram m_program;
        /// <summary>
        /// 4x4 texture transform, refilled from the SurfaceTexture before every draw.
        /// </summary>
        float[] m_decodedVideoMatrix = new float[16];
        int m_decodedVideoTextureId;
        /// <summary>
        /// Set by OnFrameAvailable and cleared when UpdateFrameTexture latches the frame.
        /// </summary>
        bool m_isNewDecodedFrameAvailable = false;
        FrameAvailableObserver m_frameAvailableObserver;

        /// <summary>
        /// Makes UpdateFrameTexture queue VideoReady only once per object.
        /// </summary>
        bool m_isFirstFrame = true;

        VideoOrientationEnum m_videoOrientation;

        GlVideoElement m_videoElement;

        #endregion Private members

        #region Constructor

        public GlVideoVisualObject(string id, GlVideoElement videoElement, IGlObjectManager glObjectManager)
            : base(id, glObjectManager)
        {
            m_program = new Renmevik.Component.MonoDroidMedia.Classic.Texture2dProgram(Renmevik.Component.MonoDroidMedia.Classic.Texture2dProgram.ProgramType.TEXTURE_EXT);
            m_rectDrawable = new Renmevik.Component.MonoDroidMedia.Classic.Drawable2d(Renmevik.Component.MonoDroidMedia.Classic.Drawable2d.Prefab.RECT);
            m_decodedVideoSprite = new Renmevik.Component.MonoDroidMedia.Classic.Sprite2d(m_rectDrawable);
            // This texture id backs both the sprite and the SurfaceTexture made next, so the
            // frames the decoder renders show up as the sprite's texture; it must exist before the
            // SurfaceTexture.
            m_decodedVideoTextureId = m_program.createTextureObject();
            m_decodedVideoSprite.setTexture(m_decodedVideoTextureId);
            m_decodedVideoSurfaceTexture = new SurfaceTexture(m_decodedVideoTextureId);
            m_decodedVideoSurface = new AndroidSurface(m_decodedVideoSurfaceTexture);
            m_frameAvailableObserver = new FrameAvailableObserver(this, m_decodedVideoSurfaceTexture);
            m_videoElement = videoElement;
            m_videoOrientation = VideoOrientationEnum.VideoOrientationNone;

            m_textureUpdatedEvent = new AutoResetEvent(true);

            m_decodedVideoSurfaceWrapper = new SurfaceWrapper(m_decodedVideoSurface, m_textureUpdatedEvent);

            // Done last, so the element receives the wrapper only after the texture, surface,
            // observer and event all exist.
            m_videoElement.SetDecodingSurface(m_decodedVideoSurfaceWrapper);
        }

        #endregion Constructor

        protected override void DisposeDerived()
        {
            // Stops frame callbacks and detaches the decoding surface from the element before the
            // base asks the manager to release the GL objects.
            m_frameAvailableObserver.Destroy();
            m_videoElement.SetDecodingSurface(null);
            m_videoElement = null;
            base.DisposeDerived();
        }

        protected override void Invalidate()
        {
        }

        public override void ReleaseGlObjects()
        {
            // Frees the program, the Surface, the SurfaceTexture and then the texture they were
            // built on; the texture id becomes -1.
            m_program.release();
            m_program = null;

            m_decodedVideoSurfaceWrapper = null;

            m_decodedVideoSurface.Release();
            m_decodedVideoSurface = null;

            m_decodedVideoSurfaceTexture.Release();
            m_decodedVideoSurfaceTexture = null;

            GlUtil.deleteTexture(m_decodedVideoTextureId);
            m_decodedVideoTextureId = -1;
        }

        #region IVideoVisualObject

        public VideoOrientationEnum VideoOrientation
        {
            get
            {
                return m_videoOrientation;
            }
            set
            {
                m_videoOrientation = value;
            }
        }

        #endregion IVideoVisualObject

        /// <summary>
        /// Latches any pending frame, sizes the rectangle to destRect, then draws with the
        /// SurfaceTexture's transform, read after the latch so that it matches the new frame.
        /// </summary>
        public void Draw(Rect2 destRect, float[] vpMatrix)
        {
            UpdateFrameTexture(0);
            m_rectDrawable.setRect(destRect);
            m_decodedVideoSurfaceTexture.GetTransformMatrix(m_decodedVideoMatrix);
            m_decodedVideoSprite.draw(m_program, vpMatrix, m_decodedVideoMatrix);
        }
        /// <summary>
        /// Needs the GL context that owns the texture to be current, since UpdateTexImage updates
        /// that texture; with no new frame it does nothing.
        /// </summary>
        public void UpdateFrameTexture(double surfaceTextureTimestamp)
        {
            if (m_isNewDecodedFrameAvailable)
            {
                GlRenderer.w11.Stop();
                m_isNewDecodedFrameAvailable = false;
                m_decodedVideoSurfaceTexture.UpdateTexImage();

                // The event is set from the manager's post-render queue, not here at the latch.
                m_glObjectManager.QueuePostRenderAction(() =>
                {
                    m_textureUpdatedEvent.Set();
                });

                if (m_isFirstFrame)
                {
                    var eglMessage = new GlMessage();
                    eglMessage.EventType = GlEventTypeEnum.VideoReady;
                    m_glObjectManager.QueueMessage(eglMessage);
                    m_isFirstFrame = false;
                }
            }
        }

        #region IFrameAvailableCallback
        /// <summary>
        /// Only raises the flag; the frame is latched by the GL thread's next UpdateFrameTexture.
        /// </summary>
        public void OnFrameAvailable(SurfaceTexture surfaceTexture)
        {
            GlRenderer.w10.Stop();
            GlRenderer.w11.Start();
            m_isNewDecodedFrameAvailable = true;
        }
        #endregion IFrameAvailableCallback
    }
}
