/*
 * A visual object that wraps a media descriptor for video. The descriptor is given at
 * construction, exposed through MediaDescriptor and dropped when the base class disposes the
 * object. Invalidate has nothing to redraw.
 */
using System;

using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;

namespace Renmevik.Component.MonoDroidMedia
{
    public class VideoDescriptorVisualObject : VisualObjectBase, IVideoVisualObject
    {
        private IMediaDescriptor m_mediaDescriptor;

        /// <summary>
        /// The descriptor is stored as given; null is not checked here.
        /// </summary>
        public VideoDescriptorVisualObject(string id, IMediaDescriptor mediaDescriptor) : base(id)
        {
            m_mediaDescriptor = mediaDescriptor;
        }
        #region VisualObjectBase Derivation

        protected override void DisposeDerived()
        {
            m_mediaDescriptor = null;
        }

        protected override void Invalidate()
        {
        }

        public VideoOrientationEnum VideoOrientation
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }        
        
        #endregion

        public IMediaDescriptor MediaDescriptor
        {
            get { return m_mediaDescriptor; }
        }
    }
}
