/*
 * Holds an in-memory image under an id and, once the image has been written to disk, the URL of
 * that file. The URL is set only when a JPEG or PNG write reports success, and IsInFile is derived
 * from it.
 */
using System;
using Renmevik.Component.Media;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.MediaCore
{
    public class ImageMemoryResource : IMemoryImageResource
    {
        public ImageMemoryResource(IImage image, string id)
        {
            m_image = image;
            m_id = id;
        }

        #region IMemoryImageResource Members

        public string Id
        {
            get { return m_id; }
        }

        public string Url
        {
            get { return m_url; }
            protected set { m_url = value; }
        }

        #endregion


        #region ICloneable Members

        public object Clone()
        {
            // The clone shares the same IImage object and id, and it copies the URL string.
            ImageMemoryResource outImageResource = new ImageMemoryResource(m_image, m_id);
            outImageResource.m_url = m_url;

            return outImageResource;
        }

        #endregion

        protected string m_url;

        protected IImage m_image;

        private string m_id;

        #region IMemoryImageResource Members

        public virtual bool IsInMemory
        {
            get { return m_image != null; }
        }

        public virtual bool IsInFile
        {
            get { return !string.IsNullOrEmpty(m_url); }
        }

        public bool PushToJPEGFile(string url, double quality)
        {
            // Without an image nothing is written and false is returned, which leaves Url
            // unchanged.
            if (!IsInMemory)
                return false;

            // A failed write leaves the previous Url in place.
            bool success = m_image.WriteJPG(new Uri(url), quality);

            if (success)
                m_url = url;

            return success;
        }

        public bool PushToPNGFile(string url)
        {
            if (!IsInMemory)
                return false;

            bool success = m_image.WritePNG(new Uri(url));

            if (success)
                m_url = url;

            return success;
        }

        #endregion
    }
}
