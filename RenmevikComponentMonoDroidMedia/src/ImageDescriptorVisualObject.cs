/*
 * A visual object that carries only an image path, set once at construction and exposed read-only
 * through Path. Disposal drops the path, and invalidation has nothing to redraw, so both derived
 * hooks stay minimal.
 */
using Renmevik.Common;
using Renmevik.LibraryCore;
using Renmevik.Math;
using Renmevik.Component.MediaCore;
using Android.Util;
using Android.Content;
using Android.Graphics;

namespace Renmevik.Component.MonoDroidMedia
{
     public class ImageDescriptorVisualObject : VisualObjectBase, IImageVisualObject
     {
        #region IImageVisualObject Members

        public string Path
        {
            get { return m_path; }
        }

        #endregion

        private string m_path;

        public ImageDescriptorVisualObject(string id, string path) : base(id)
        {
            m_path = path;
        }

        #region VisualObjectBase Derivation

        protected override void DisposeDerived()
        {
            m_path = null;
        }

        protected override void Invalidate()
        {
        }

        #endregion
    }
}
