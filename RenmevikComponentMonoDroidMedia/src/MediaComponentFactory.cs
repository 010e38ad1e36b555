/*
 * Factory classes that supply the media layer with its Android implementations.
 * BasicVideoComponentFactory builds core players and timeline object factories around one shared
 * PlatformVideoCapabilites instance, and VideoComponentFactory adds an Android Context for image,
 * conversion, property and stream components. CaptureComponentFactory picks a recorder from the
 * capture document's first device, and StreamingComponentFactory makes sample stores over a
 * FileBackedMemory.
 */
using System;
using System.Windows;
using Android.Content;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.Component.MonoDroidMedia.Glx;
using IMediaStreamComposer = Renmevik.Component.Media.IMediaStreamComposer;

namespace Renmevik.Component.MonoDroidMedia
{
	public class BasicVideoComponentFactory : IPlatformBasicVideoComponentFactory
	{
		private IPlatformVideoCapabilities m_videoCapabilities;

		public BasicVideoComponentFactory()
		{
			m_videoCapabilities = new PlatformVideoCapabilites();
		}

		public ICorePlayer CreateCorePlayer(ICompositionView compositionView)
		{
			var timelineObjectFactory = new TimelineObjectFactory(m_videoCapabilities);

			// The static surface type picks the player: OpenGL gets the GL core player bound to
			// the static frame renderer pool, anything else a bitmap player whose DrawingDevice
			// fills both of its device arguments.
			if (PlatformVideoCapabilites.VideoSurfaceType == VideoSurfaceType.OpenGL)
			{
				var corePlayerGLx = new Glx.GlGenericCorePlayer(timelineObjectFactory, compositionView, m_videoCapabilities, Glx.FrameRendererPool.StaticFrameRendererPool);
				return corePlayerGLx;
			}

			var drawingDevice = new Classic.DrawingDevice(compositionView, PlatformVideoCapabilites.VideoPlayerType, PlatformVideoCapabilites.VideoSurfaceType);
			var corePlayerBitmap = new Renmevik.Component.MediaCore.GenericCorePlayer(timelineObjectFactory, drawingDevice, drawingDevice, m_videoCapabilities);
			return corePlayerBitmap;
		}

		public ITimelineObjectFactory CreateTimelineObjectFactory()
		{
			// Each call returns a new TimelineObjectFactory that shares the capabilities object
			// with the core players.
			return new TimelineObjectFactory(m_videoCapabilities);
		}

		public IAudioElement CreateAudioElement(ICompositionView compositionView)
		{
			return new AudioElement();
		}
	}

	public class CaptureComponentFactory : IPlatformCaptureComponentFactory
	{
		private ICaptureDeviceEnumerator m_captureDeviceEnumerator;
		private IEncodingProfileEnumerator m_encodingProfileEnumerator;

		public ICaptureDeviceEnumerator CreateCaptureDeviceEnumerator()
		{
			return m_captureDeviceEnumerator;
		}

		/// <summary>
		/// Created on the first call and cached, so later calls return the same enumerator.
		/// </summary>
		public IEncodingProfileEnumerator CreateCaptureEncodingProfileEnumerator()
		{
			if (m_encodingProfileEnumerator == null)
				m_encodingProfileEnumerator = new CaptureEncodingProfileEnumerator();
			return m_encodingProfileEnumerator;
		}

		public IVideoRecorder CreateVideoRecorder(ICaptureDocument captureDocument)
		{
            IVideoRecorder videoRecorder = null;

            bool isDataCaptureDeviceAvailable = false;
            if (captureDocument != null
                && captureDocument.CaptureDevices != null)
            {
                foreach(var captureDevice in captureDocument.CaptureDevices)
                {
                    var dataCaptureDevice = captureDevice as IDataCaptureDevice;
                    if (dataCaptureDevice != null)
                    {
                        isDataCaptureDeviceAvailable = true;
                    }
                }
            }

			// for now we only have one capture device
			var captureDevice1 = (captureDocument != null && captureDocument.CaptureDevices != null && captureDocument.CaptureDevices.Count >= 1) ? captureDocument.CaptureDevices[0] : null;
			if (captureDevice1 is MediaBufferCaptureDevice)
			{
				videoRecorder = new MediaBufferRecorder(captureDocument);
            }
            else if (captureDevice1 is ScreenCaptureDevice)
            {
                var renderer = new ScreenRecorder(captureDocument);
                videoRecorder = renderer;
                // The screen recorder is also added to the static frame renderer pool that the
                // OpenGL core player is built with.
                FrameRendererPool.StaticFrameRendererPool.AddRenderer(renderer);
            }

			return videoRecorder;
		}

		public IAudioRecorder CreateAudioRecorder(ICaptureDocument captureDocument)
		{
				return null;
        }

        public IDataCaptureDeviceEnumerator CreateDataCaptureDeviceEnumerator()
        {
            return null;
        }

        public INetworkMediaStreamer CreateNetworkMediaStreamer(ICaptureDocument captureDocument)
        {
            return null;
        }
    }

	public class StreamingComponentFactory : IPlatformStreamingComponentFactory
	{
		public IMediaSampleStore CreateVideoSampleStore(FileBackedMemory fbm, IVideoFormat videoFormat)
		{
			// Video and audio stores are both a MediaSampleStore over the given FileBackedMemory.
			return new MediaSampleStore(fbm);
		}

		public IMediaSampleStore CreateAudioSampleStore(FileBackedMemory fbm, IAudioFormat audioFormat)
		{
			return new MediaSampleStore(fbm);
		}
	}

	public class VideoComponentFactory : BasicVideoComponentFactory, IPlatformVideoComponentFactory
	{
		private Context m_context;
		/// <summary>
		/// One StreamingComponentFactory is shared by every media buffer device this factory
		/// creates.
		/// </summary>
		private StreamingComponentFactory m_streamingComponentFactory = new StreamingComponentFactory();

		public VideoComponentFactory(Context context)
		{
			m_context = context;
		}

		public IImageDrawingDevice CreateImageDrawingDevice()
		{
			return new Classic.ImageDrawingDevice(m_context);
		}

		public IImageCreator CreateImageCreator()
		{
			return new ImageFromFileCreator(m_context);
		}

		public IImageConverter CreateImageConverter()
		{
			return new ImageConverter();
		}

		/// <summary>
		/// Builds a UniversalVideoConverter from a decoder, a trimmer and a composition file
		/// renderer, with no stitcher.
		/// </summary>
		public IVideoConverter CreateVideoConverter()
		{
			var videoDecoder = new VideoConverter();
			var videoTrimmer = new Implementations.Conversion.VideoTrimmer();
			IVideoConverter videoStitcher = null; // not supported
			var videoRenderer = new VideoCompositionFileRenderer();
			return new UniversalVideoConverter(videoDecoder, videoTrimmer, videoStitcher, videoRenderer);
		}

		public IAudioConverter CreateAudioConverter()
		{
			var audioDecoder = new AudioConverter();
			IAudioConverter audioTrimmer = null; // not supported
			IAudioConverter audioStitcher = null; // not supported
			return new UniversalAudioConverter(audioDecoder, audioTrimmer, audioStitcher);
		}

		public IEncodingProfileEnumerator CreateConversionEncodingProfileEnumerator()
		{
			return new ConversionEncodingProfileEnumerator();
		}

		public IMediaPropertiesRetriever CreateMediaPropertiesRetriever()
		{
			return new MediaPropertiesRetriever();
		}
        public IMediaStreamComposer CreateMediaStreamComposer(ICaptureDevice captureDevice)
        {
            // Only IP capture devices get a composer, an RTSP feed composer; any other device
            // throws NotImplementedException.
            if (captureDevice is IIPCaptureDevice)
            {
                return new RTSPFeedStreamComposer(captureDevice);
            }
            throw new NotImplementedException();
        }

        public IMediaBufferDevice CreateMediaBufferDevice()
        {
			return new MediaCore.MediaStreamBufferDevice(m_streamingComponentFactory);
        }
	}
}
