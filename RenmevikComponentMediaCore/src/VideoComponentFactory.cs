using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
    /// <summary>
    /// Main client side component factory class. This component handles video specific tasks
    /// </summary>
    public class VideoComponentFactory : BasicVideoComponentFactory, IVideoComponentFactory
    {
        //Used to create singleton instances of capture device enumerators
        private IEncodingProfileEnumerator m_encodingProfileEnumerator = null;

        /// <summary>
        /// Platform specific component factory that needs to be initiated by the platform specific client code
        /// </summary>
        protected static IPlatformVideoComponentFactory m_platformVideoComponentFactory = null;

        #region Public Members

        /// <summary>
        /// Initialization point for the platform specific component factory. To be called from the platform specific client code
        /// </summary>
        public static IPlatformVideoComponentFactory PlatformVideoComponentFactory
        {
            // Write-only. It must be set before any Create method is called, or the static field
            // is null and every call throws NullReferenceException.
            set
            {
                // Sets the BasicVideoComponentFactory
                PlatformBasicVideoComponentFactory = value;

                // Static, so it is shared by every VideoComponentFactory instance. The base
                // factory's copy is set first so the two stay in step.
                m_platformVideoComponentFactory = value;
            }
        }

        #endregion Public Members

        #region Constructors

        public VideoComponentFactory()
        {
        }

        #endregion Constructors

        #region IVideoComponentFactory

        public IImageComposer CreateImageComposer()
        {
            var timelineObjectFactory = m_platformVideoComponentFactory.CreateTimelineObjectFactory();
            var imageDrawingDevice = m_platformVideoComponentFactory.CreateImageDrawingDevice();
            var imageComposer = new ImageComposer(timelineObjectFactory, imageDrawingDevice);
            return imageComposer;
        }

        public IImageCreator CreateImageCreator()
        {
            var creator = m_platformVideoComponentFactory.CreateImageCreator();
            return creator;
        }

        /// <summary>
        /// Wraps a fresh platform image creator, not one shared with CreateImageCreator.
        /// </summary>
        public IPresenterItemThumbnailCreator CreatePresenterItemThumbnailCreator()
        {
            var creator = m_platformVideoComponentFactory.CreateImageCreator();
            var thumbnailCreator = new PresenterItemThumbnailCreator(creator);
            return thumbnailCreator;
        }

        public IImageConverter CreateImageConverter()
        {
            var converter = m_platformVideoComponentFactory.CreateImageConverter();
            return converter;
        }

        public IVideoConverter CreateVideoConverter()
        {
            var converter = m_platformVideoComponentFactory.CreateVideoConverter();
            return converter;
        }

        public IAudioConverter CreateAudioConverter()
        {
            var converter = m_platformVideoComponentFactory.CreateAudioConverter();
            return converter;
        }

        public IEncodingProfileEnumerator CreateConversionEncodingProfileEnumerator()
        {
            //singleton instance is used because encoding profiles are created by querying output formats (which never changes) 
            //on the encoding device from various platforms lik Microsoft for example
            if (m_encodingProfileEnumerator == null)
            {
                // Cached per instance, while the platform factory is static, so each
                // VideoComponentFactory instance queries the platform once.
                m_encodingProfileEnumerator = m_platformVideoComponentFactory.CreateConversionEncodingProfileEnumerator();
            }

            return m_encodingProfileEnumerator;
        }

        public IMediaPropertiesRetriever CreateMediaPropertiesRetriever()
        {
            var retriever = m_platformVideoComponentFactory.CreateMediaPropertiesRetriever();
            return retriever;
        }

        public Renmevik.Component.Media.IMediaStreamComposer CreateMediaStreamComposer(ICaptureDevice captureDevice)
        {
            return m_platformVideoComponentFactory.CreateMediaStreamComposer(captureDevice);
        }

        public IMediaBufferDevice CreateMediaBufferDevice ()
        {
            return m_platformVideoComponentFactory.CreateMediaBufferDevice ();
        }

        #endregion IVideoComponentFactory
    }
}
