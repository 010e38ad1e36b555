/*
 * Builds capture-side components for a capture document on top of a platform factory and a video
 * factory supplied at construction. Recorders and streamers are created fresh on every call.
 * Device and encoding-profile enumerators are created lazily, once per factory instance, and then
 * handed back on later calls, so all callers of one factory share the same enumerator objects. The
 * platform factory supplies most concrete pieces, while the IP enumerator and the data source
 * recorder are built here directly.
 */
using Renmevik.Component.Media;
using System;

namespace Renmevik.Component.MediaCore
{
    /// <summary>
    /// Main capture component factory class.
    /// </summary>
    public class CaptureComponentFactory : ICaptureComponentFactory
    {
        /// <summary>
        /// Supplies the platform-specific objects; it is stored without a null check, so a null
        /// here surfaces only when a Create method uses it.
        /// </summary>
        private IPlatformCaptureComponentFactory m_platformCaptureComponentFactory;
        private IVideoComponentFactory m_videoComponentFactory;

        //Used to create singleton instances of capture device enumerators
        private ICaptureDeviceEnumerator m_captureDeviceEnumerator = null;
        private IEncodingProfileEnumerator m_encodingProfileEnumerator = null;
        /// <summary>
        /// Built here directly, not through the platform factory like the source and data
        /// enumerators.
        /// </summary>
        private IPCaptureDeviceEnumerator m_ipCaptureDeviceEnumerator = null;
        private IDataCaptureDeviceEnumerator m_dataCaptureDeviceEnumerator = null;

        public CaptureComponentFactory(IPlatformCaptureComponentFactory platformCaptureComponentFactory, IVideoComponentFactory videoComponentFactory)
        {
            m_platformCaptureComponentFactory = platformCaptureComponentFactory;
            m_videoComponentFactory = videoComponentFactory;
        }

        #region ICaptureComponentFactory Implementation

        /// <summary>
        /// A new recorder is built per call, so two calls for the same document give two
        /// independent recorders.
        /// </summary>
        public ISceneRecorder CreateSceneRecorder(ICaptureDocument captureDocument)
        {
            ISceneRecorder recorder = new SceneRecorder(m_platformCaptureComponentFactory, this ,m_videoComponentFactory, captureDocument);
            return recorder;
        }

        public INetworkMediaStreamer CreateNetworkMediaStreamer(ICaptureDocument captureDocument)
        {
            return new NetworkMediaStreamer(m_platformCaptureComponentFactory, captureDocument);
        }

        public IAudioAnnotationRecorder CreateAudioAnnotationRecorder(ICaptureDocument captureDocument)
        {
            IAudioAnnotationRecorder recorder = new AudioAnnotationRecorder(m_platformCaptureComponentFactory, captureDocument);
            return recorder;
        }

        /// <summary>
        /// Returns one cached enumerator per kind, so the default call and an explicit
        /// SourceCaptureDevice call get the same object; a kind outside the three handled ones
        /// throws NotImplementedException.
        /// </summary>
        public ICaptureDeviceEnumerator CreateCaptureDeviceEnumerator(CaptureDeviceEnumeratorKindEnum kind = CaptureDeviceEnumeratorKindEnum.SourceCaptureDevice)
        {
            if (kind == CaptureDeviceEnumeratorKindEnum.SourceCaptureDevice)
            {
                //return singleton instance
                if (m_captureDeviceEnumerator == null)
                {
                    m_captureDeviceEnumerator = m_platformCaptureComponentFactory.CreateCaptureDeviceEnumerator();
                }
                return m_captureDeviceEnumerator;
            }
            else if (kind == CaptureDeviceEnumeratorKindEnum.IPCaptureDevice)
            {
                //return singleton instance
                if (m_ipCaptureDeviceEnumerator == null)
                {
                    // Needs nothing from the platform factory, so it is created with no arguments.
                    m_ipCaptureDeviceEnumerator = new IPCaptureDeviceEnumerator();
                }
                return m_ipCaptureDeviceEnumerator;
            }
            else if (kind == CaptureDeviceEnumeratorKindEnum.DataCaptureDevice)
            {
                if (m_dataCaptureDeviceEnumerator == null)
                {
                    m_dataCaptureDeviceEnumerator = m_platformCaptureComponentFactory.CreateDataCaptureDeviceEnumerator();
                }
                return m_dataCaptureDeviceEnumerator;
            }
            else
            {
                throw new NotImplementedException("kind value not yet implemented");
            }
        }

        public IEncodingProfileEnumerator CreateCaptureEncodingProfileEnumerator()
        {
            //singleton instance is used because encoding profiles are created by querying output formats (which never changes) 
            //on the capture device from various platforms lik Microsoft for example
            if (m_encodingProfileEnumerator == null)
            {
                // A null from the platform factory is not cached, so the platform factory is asked
                // again on the next call.
                m_encodingProfileEnumerator = m_platformCaptureComponentFactory.CreateCaptureEncodingProfileEnumerator();
            }
            return m_encodingProfileEnumerator;
        }

        public IDataSourceRecorder CreateDataSourceRecorder()
        {
            // Takes no dependencies and is new on every call.
            return new DataSourceRecorder();
        }
       
        #endregion ICaptureComponentFactory Implementation
    }
}
