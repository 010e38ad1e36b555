/*
 * Loads an image in the background and turns it into an OpenGL ES texture drawn as a single
 * textured quad. The constructor starts a task that opens the path as a URL, decodes it into a
 * Bitmap and stores it under m_lock, but only while the object is still alive.
 * CreateOrUpdateShape2d returns null until that bitmap exists. On the first call after that, it
 * uploads the bitmap into a mipmapped texture, frees the bitmap and builds the quad list.
 * ReleaseGlObjects deletes the texture, and DisposeDerived frees any bitmap that was never
 * uploaded.
 */
using System;
using Android.Graphics;
using System.IO;
using System.Threading.Tasks;
using Android.Opengl;
using Renmevik.Component.MediaCore;

namespace Renmevik.Component.MonoDroidMedia.Glx
{
    public class GlImageVisualObject : GlVisualObjectBase, IImageVisualObject, IManagedGlObject
    {
        /// <summary>
        /// Guards m_bitmap, m_isAlive and m_quadList2d, which the fetch task, disposal and
        /// CreateOrUpdateShape2d touch from different threads.
        /// </summary>
        private object m_lock;
        private Bitmap m_bitmap;
        /// <summary>
        /// Cleared on dispose, so a fetch that finishes afterwards does not store its bitmap.
        /// </summary>
        private bool m_isAlive;
        /// <summary>
        /// -1 means no texture exists; ReleaseGlObjects deletes only ids of 0 or more and then puts
        /// -1 back.
        /// </summary>
        private int m_textureId = -1;
        private GlQuadList2d m_quadList2d;
        private Renmevik.Math.Rect2 m_destRect;

        public GlImageVisualObject(string id, string path, IGlObjectManager glObjectManager) :
            base(id, glObjectManager)
        {
            m_lock = new object();
            m_isAlive = true;
            // The constructor returns before the image is loaded, so callers must keep calling
            // CreateOrUpdateShape2d until it returns a non-null quad list.
            Task t = new Task(() =>
            {
                FetchBitmap(path);
            });
            t.Start();
        }

        protected override void DisposeDerived()
        {
            lock (m_lock)
            {
                if (m_bitmap != null)
                {
                    m_bitmap.Recycle();
                    m_bitmap.Dispose();
                    m_bitmap = null;
                }
                m_isAlive = false;
            }

            base.DisposeDerived();
        }

        protected override void Invalidate()
        {
        }

        public override void ReleaseGlObjects()
        {
            if (m_textureId >= 0)
            {
                GlUtil.deleteTexture(m_textureId);
            }
            m_textureId = -1;
        }

        public GlQuadList2d CreateOrUpdateShape2d(Renmevik.Math.Rect2 destRect)
        {
            lock (m_lock)
            {
                // The texture is built exactly once: the bitmap must have arrived and no quad list
                // may exist yet.
                if (m_bitmap != null && m_quadList2d == null)
                {
                    m_textureId = GlUtil.createTexture(GLES20.GlTexture2d, GLES20.GlLinearMipmapNearest, GLES20.GlLinear);
                    GlUtil.checkGlError("createTexture");
                    GLUtils.TexImage2D(GLES20.GlTexture2d, 0, m_bitmap, 0);
                    GlUtil.checkGlError("createTexture");

                    // The minification filter GlLinearMipmapNearest needs mipmap levels; without
                    // them the texture is not complete in OpenGL ES.
                    GLES20.GlGenerateMipmap(GLES20.GlTexture2d);
                    GlUtil.checkGlError("GlGenerateMipmap");

                    // The pixels now live in the GL texture, so the Java bitmap memory can be
                    // released right away.
                    m_bitmap.Recycle();
                    m_bitmap.Dispose();
                    m_bitmap = null;

                    m_quadList2d = new GlQuadList2d(m_textureId);
                    m_quadList2d.ResizeBuffers(1);
                }
            }

            if (m_quadList2d != null && destRect != m_destRect)
            {
                // Texture coordinates 0 to 1 on both axes map the whole image onto destRect.
                var texRect = new Renmevik.Math.Rect2(0, 0, 1,1);
                m_quadList2d.UpdateBuffers(destRect, texRect);
            }

            return m_quadList2d;
        }


        void FetchBitmap(string path)
        {
            try
            {
                // The path is parsed as an absolute URI, so the same code handles any scheme that
                // Java.Net.URL can open.
                Uri ui = new Uri(path);
                Java.Net.URL url = new Java.Net.URL(ui.AbsoluteUri);
                Bitmap bm;
                using (var str = url.OpenStream())
                {
                    bm = BitmapFactory.DecodeStream(str);
                }
                lock (m_lock)
                {
                    if (m_isAlive)
                    {
                        m_bitmap = bm;
                    }
                }
                Android.Util.Log.Info("GlImageVisualObject", "Successfully fetched image with path " + path);
            }
            catch (Java.IO.IOException e)
            {
                string errorMessage = String.Format("Failed to load image {0}. Reason: {1}", path, e.Message);
                Android.Util.Log.Error("GlImageVisualObject", errorMessage);
            }
        }

    }
}
