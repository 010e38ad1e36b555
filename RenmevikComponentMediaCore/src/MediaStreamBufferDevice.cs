using Renmevik.Component.Media;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Renmevik.Common;

namespace Renmevik.Component.MediaCore
{
	/// <summary>
	/// The MediaStreamBufferDevice implements an IMediaBufferDevice that receives media samples coming from the media stream composer and stores it into a circular buffer
	/// When the device is disposed, the media stream composer is disconnected
	/// </summary>
	public class MediaStreamBufferDevice : RefCountedDisposableObject, IMediaBufferDevice, IMediaBufferSink, IMediaBufferSource, IAudioVideoBufferSource, IVideoBufferSource, IAudioBufferSource, IMediaSampleSink
	{
		// Declare private members
		private bool m_areMediaReady = false;

		/// <summary>
		/// With a period of 100, disk space is checked on video samples 0, 100, 200 and so on,
		/// which keeps the device query off most samples.
		/// </summary>
		private const int checkDiskSpacePeriod = 100;	// Number of media samples between disk space checks

		// We should stop the recording when the amount of free space falls below this threshold
		private const UInt64 MinFreeSpace = 100 * 1024 * 1024;

		#region Constructor

		// Default size of the video circular buffer
		const uint nbrOfBufferElements = 900000;

		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="MediaStreamBufferDevice"/> class
		/// </summary>
		public MediaStreamBufferDevice(IPlatformStreamingComponentFactory StreamingComponentFactory)
		{
			// The clock exists before any media is identified, so Clock is never null; its Time
			// reads 0 until an arrival offset is estimated.
			m_streamingComponentFactory = StreamingComponentFactory;
			// Create the virtual clock now so that we get a basic timestamp before the media source is associated
			m_bufferClock = new BufferClock(this);
		}

		/// <summary>
		/// Creates the media buffer accessor.
		/// </summary>
		/// <returns></returns>
		public IMediaBufferSourceAccessor CreateMediaBufferAccessor()
		{
			return new MediaBufferSourceAccessor(this);
		}

		#endregion Constructor

		#region Properties

		/// <summary>
		/// The media stream composer to read the media samples from
		/// </summary>
		public Media.IMediaStreamComposer MediaStreamComposer
		{
			get { return m_mediaStreamComposer; }
			set
			{
				var msc = value as IMediaStreamComposer;
				if (null == msc)
				{
					throw new ArgumentException("The media stream composer should derive from MediaCore.IMediaStreamComposer");
				}

				// The composer can only be swapped before media are identified; afterwards the
				// circular buffers are tied to its formats.
				if (AreMediaReady)
				{
					throw new NotSupportedException("Changing the media stream composer is not permitted because streaming has already started");
				}

				// Release any residual resource
				if (m_mediaStreamComposer != null)
				{
					m_mediaStreamComposer.ErrorReported -= OnMediaStreamComposerError;
					m_mediaStreamComposer.MediaIdentified -= OnMediaStreamComposerMediaIdentified;
					m_mediaStreamComposer.MediaSampleSink = null;
					m_mediaStreamComposer.Dispose();
				}

				// Use the new media stream composer
				m_mediaStreamComposer = msc;

				if (m_mediaStreamComposer != null)
				{
					m_mediaStreamComposer.ErrorReported += new ErrorReportedHandler(OnMediaStreamComposerError);
					m_mediaStreamComposer.MediaIdentified += OnMediaStreamComposerMediaIdentified;
				}
			}
		}

		/// <summary>
		/// Starts the media self
		/// </summary>
		public async Task StartAsync()
		{
			if (m_mediaStreamComposer == null)
				throw new InvalidOperationException("The media stream composer has not been specified.");
			await DoConnectAsync();
		}

		/// <summary>
		/// Gets the clock.
		/// </summary>
		/// <value>
		/// The clock.
		/// </value>
		public IClock Clock
		{
			get { return m_bufferClock; }
		}

		/// <summary>
		/// Gets the live position
		/// </summary>
		public long LivePosition
		{
			get
			{
				if (m_videoCircularBuffer == null)
				{
					return 0;
				}
				// Until the first media are identified there is no buffer, so position and
				// duration read as 0.
				return m_videoCircularBuffer.SpanOut;
			}
		}

		/// <summary>
		/// Gets the buffer duration
		/// </summary>
		public long Duration
		{
			get
			{
				if (m_videoCircularBuffer == null)
				{
					return 0;
				}
				return m_videoCircularBuffer.Duration;
			}
		}

		/// <summary>
		/// Gets the samples rate (sample per second)
		/// </summary>
		public FrameRate SampleRate
		{
			get { lock (m_lock) return m_mediaStreamComposer?.FrameRate ?? new FrameRate(0); }
		}

		/// <summary>
		/// Gets the width of the video image in pixels
		/// </summary>
		public int Width
		{
			get
			{
				// Without a format, 2 x 1 is reported as width and height.
				return VideoFormat != null ? VideoFormat.Width : 2;
			}
		}

		/// <summary>
		/// Gets the height of the video image in pixels
		/// </summary>
		public int Height
		{
			get
			{
				return VideoFormat != null ? VideoFormat.Height : 1;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this device is connected and started to the media source (and as such was able to retrieve information about the media)
		/// </summary>
		public bool AreMediaReady
		{
			get { return m_areMediaReady; }
			set
			{
				// MediaReady fires only on a false-to-true change, so repeated identification does
				// not raise it twice.
				if (value == m_areMediaReady)
				{
					return;
				}
				m_areMediaReady = value;
				if (m_areMediaReady)
				{
					MediaReady?.Invoke(this);
				}
			}
		}

		/// <summary>
		/// Gets the properties of this video.
		/// </summary>
		public Library.Base.MediaProperties MediaProperties
		{
			get
			{
				Library.Base.MediaProperties mediaProps = new Library.Base.MediaProperties();
				// The duration is long.MinValue because a live buffer has no fixed length.
				mediaProps.Duration = long.MinValue;
				mediaProps.FrameRateDenominator = SampleRate.Denominator;
				mediaProps.FrameRateNumerator = SampleRate.Numerator;
				mediaProps.AverageTimePerFrame = SampleRate.AverageTimePerFrameRoundedAsLong;
				mediaProps.Width = Width;
				mediaProps.Height = Height;
				mediaProps.FrameType = Library.Base.MediaProperties.FrameTypeKind.Uncompressed;
				mediaProps.PixelAspectRatio = 1;
				return mediaProps;
			}
		}
		#endregion

		#region Events
		/// <see cref="Renmevik.Component.Media.IMediaBufferSource" />
		public event MediaReadyHandler MediaReady;
		/// <summary>
		/// Occurs when there is a connection error with the media stream composer
		/// </summary>
		public event MediaStreamComposerConnectionErrorHandler MediaStreamComposerConnectionError;
		/// <summary>
		/// Occurs when there is an error when streaming samples to or from buffer
		/// </summary>
		public event StreamingErrorHandler StreamingError;
		#endregion

		#region Public methods
		/// <summary>
		/// The media format associated to this buffer
		/// </summary>
		public IVideoFormat VideoFormat { get; private set; }

		/// <summary>
		/// Gets the video circular buffer
		/// </summary>
		public IMediaCircularBuffer VideoBuffer { get { return m_videoCircularBuffer; } }

		/// <summary>
		/// Gets the sample store for video media sample
		/// </summary>
		public IMediaSampleStore VideoSampleStore { get { return m_videoSampleStore; } }

		/// <summary>
		/// The media format associated to this buffer
		/// </summary>
		public IAudioFormat AudioFormat { get; private set; }

		/// <summary>
		/// Gets the audio circular buffer
		/// </summary>
		public IMediaCircularBuffer AudioBuffer { get { return m_audioCircularBuffer; } }

		/// <summary>
		/// Gets the sample store for audio media sample
		/// </summary>
		public IMediaSampleStore AudioSampleStore { get { return m_audioSampleStore; } }

		#endregion

		#region Methods

		/// <summary>
		/// Receive a video media sample
		/// </summary>
		/// <param name="mediaSample"></param>
		public void AddVideoSample(IMediaSample mediaSample, bool isIFrame)
		{
			// Handle any exception here because the caller is the media streaming component
			try
			{
				var format = VideoFormat; // Thread safe reference to format
				// A sample without a format is only logged; m_videoCircularBuffer is then still
				// null and the following access throws into the catch below.
				if (format == null)
				{
					Renmevik.Component.Media.Logger.LogError("Unexpected sample received in MediaStreamBufferDevice.AddVideoSample");
				}

				// The first video sample starts the buffer clock; Start itself ignores later
				// calls.
				if (m_firstVideoSample)
				{
					m_bufferClock.Start();
					m_firstVideoSample = false;
				}
				m_bufferClock.AddToEstimation((long)((double)mediaSample.DecodeTimeStamp * (double)Common.TimeConversion.SecondToReferenceTimeFactor / Common.TimeConversion.SecondToReferenceTimeFactor), DateTime.Now.Ticks);

				// Check we have enough disk space to record another sample
				if (m_videoCircularBuffer.ProducerIndex % checkDiskSpacePeriod == 0)
				{
					this.CheckDiskSpace();
				}

				// Store the sample into memory and get the element to store into the circular buffer
				MediaBufferElementInfo mediaBufferElementInfo = m_videoSampleStore.StoreMediaSample(mediaSample, isIFrame ? MediaElementFlag.Reference : MediaElementFlag.None);

				// Add the element to the circular buffer, it will take care of releasing and memory
				m_videoCircularBuffer.ProduceNextElement(mediaBufferElementInfo);
			}
			catch (System.Exception ex)
			{
				// Errors are reported through events instead of thrown back into the media
				// streaming component that calls this method.
				HandleStreamingError(ex);
			}
			// We should not dispose the media sample object because it would also release memory we will access later, so we let the component disposing them
			// (it is also disposing them when this method completes anyway)
		}

		/// <summary>
		/// Receive an audio media sample
		/// </summary>
		/// <param name="mediaSample"></param>
		public void AddAudioSample(IMediaSample mediaSample)
		{
			try
			{
				var format = AudioFormat; // Thread safe reference to format

				// Store the sample into memory and get the element to store into the circular buffer
				MediaBufferElementInfo mediaBufferElementInfo = m_audioSampleStore.StoreMediaSample(mediaSample, MediaElementFlag.None);

				// Add the element to the circular buffer, it will take care of releasing and memory
				m_audioCircularBuffer.ProduceNextElement(mediaBufferElementInfo);
			}
			catch (System.Exception ex)
			{
				HandleStreamingError(ex);
			}
			// We should not dispose the media sample object because it would also release memory we will access later, so we let the component disposing them
			// (it is also disposing it when this method completes anyway)
		}

		/// <summary>
		/// Releases the unmanaged resources and optionally release the managed resources
		/// </summary>
		protected override void DisposeDerived()
		{
			// Disconnect runs before the composer is disposed; the file-backed memory is released
			// last, after nothing can write samples into it.
			DoDisconnect();

			// Free the media stream composer
			lock(m_lock)
			{
				if (m_mediaStreamComposer != null)
				{
					m_mediaStreamComposer.ErrorReported -= OnMediaStreamComposerError;
					m_mediaStreamComposer.MediaIdentified -= OnMediaStreamComposerMediaIdentified;
					m_mediaStreamComposer.MediaSampleSink = null;
					m_mediaStreamComposer.Dispose();
					m_mediaStreamComposer = null;
				}
			}

			if (m_videoFbm != null)
			{
				m_videoFbm.Dispose();
				m_videoFbm = null;
			}

			if (m_audioFbm != null)
			{
				m_audioFbm.Dispose();
				m_audioFbm = null;
			}
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Connects this video recorder to its video and media source.
		/// </summary>
		async private Task DoConnectAsync()
		{
			// Checked again because DoConnectAsync does not take the lock and the composer may
			// change in between.
			if (m_mediaStreamComposer == null)
			{
				throw new MediaRecorderException(MediaRecorderErrorType.NoMediaSource, "The media stream composer has not been set");
			}

			// Connect asynchronously with the media stream composer so that when we are notified of new media sample
			// it is not too late to start the capture
			await m_mediaStreamComposer.ConnectAsync();

			// Set this instance as a consumer of samples from the media stream composer
			m_mediaStreamComposer.MediaSampleSink = this;

			// Start capturing
			m_mediaStreamComposer.Start();
		}

		/// <summary>
		/// A media source was identified (likely asynchronously), so we can construct the capturers
		/// </summary>
		private void OnMediaStreamComposerMediaIdentified(object sender, IVideoFormat video, IAudioFormat audio)
		{
			// Buffers are created once per media type; a second identification keeps the existing
			// buffer and format.
			if (video != null && m_videoCircularBuffer == null)
			{
				this.VideoFormat = video;
				// Each buffer holds up to 900000 elements, backed by the file-backed memory passed
				// to the sample store.
				m_videoCircularBuffer = new MediaCircularBuffer(nbrOfBufferElements, MediaType.Video);
				m_videoSampleStore = m_streamingComponentFactory.CreateVideoSampleStore(m_videoFbm, this.VideoFormat);
			}
			if (audio != null && m_audioCircularBuffer == null)
			{
				this.AudioFormat = audio;
				m_audioCircularBuffer = new MediaCircularBuffer(nbrOfBufferElements, MediaType.Audio);
				m_audioSampleStore = m_streamingComponentFactory.CreateAudioSampleStore(m_audioFbm, this.AudioFormat);
			}

			Renmevik.Component.Media.Logger.ComponentLogger.LogInfo($"MediaStreamBufferDevice: Media are ready. Has video: {m_videoCircularBuffer != null}, Has audio: {m_audioCircularBuffer != null}");
			// Signal that the media stream composer is ready
			AreMediaReady = true;
		}

		/// <summary>
		/// The media stream composer reported an error
		/// </summary>
		private void OnMediaStreamComposerError(object sender, Exception ex)
		{
			if (ex == null)
			{
				return;
			}

			// Exceptions that are not MediaRecorderException are wrapped as MediaSourceError,
			// keeping only the message.
			MediaRecorderException mre = ex as MediaRecorderException;

			if (mre == null)
			{
				mre = new MediaRecorderException(MediaRecorderErrorType.MediaSourceError, ex.Message);
			}

			MediaStreamComposerConnectionError?.Invoke(this, mre);
		}

		/// <summary>
		/// Disconnects this video recorder from its media source.
		/// </summary>
		private void DoDisconnect()
		{

		}

		private void HandleStreamingError(Exception ex)
		{
			// Any storing failure stops the composer, so no more samples arrive after an error.
			m_mediaStreamComposer.Stop();
			Exception convertedException = ex;
			// I/O failures, such as a full disk, are reported as InternalFileIoError.
			if (ex is System.IO.IOException)
			{
				convertedException = new MediaRecorderException(MediaRecorderErrorType.InternalFileIoError, ex.Message);
			}
			StreamingError?.Invoke(this, convertedException);
		}

		// Check if we have enough disk space
		private void CheckDiskSpace()
		{
			// Throws once free space drops below MinFreeSpace; the caller turns this into a
			// streaming error.
			if (this.GetDiskFreeSpace() < MinFreeSpace)
			{
				throw new MediaRecorderException(MediaRecorderErrorType.InternalFileIoError);
			}
		}

		// Return the free disk space  in bytes
		private UInt64 GetDiskFreeSpace()
		{
			var free = Common.PlatformCommonFactorySupplier.Factory.CreateDeviceInfo().InternalFreeDiskSpace;
			Logger.ComponentLogger.LogInfo($"Free disk space is {free / (1024f * 1024f)} MB");
			return free;
		}
		#endregion

		#region Private members
		private bool m_firstVideoSample = true;

		/// <summary>
		/// A lock for the instance state (media source...)
		/// </summary>
		private object m_lock = new object();

		/// <summary>
		/// The media stream composer to write the media samples to
		/// </summary>
		private IMediaStreamComposer m_mediaStreamComposer;

		private IPlatformStreamingComponentFactory m_streamingComponentFactory;

		/// <summary>
		/// The media buffer device used to store samples
		/// </summary>
		private Common.FileBackedMemory m_videoFbm = new Common.FileBackedMemory();

		/// <summary>
		/// The video sample store used to store samples
		/// </summary>
		private IMediaSampleStore m_videoSampleStore;

		/// <summary>
		/// The video circular buffer 
		/// </summary>
		private MediaCircularBuffer m_videoCircularBuffer;

		/// <summary>
		/// The media buffer device used to store samples
		/// </summary>
		private Common.FileBackedMemory m_audioFbm = new Common.FileBackedMemory();

		/// <summary>
		/// The audio sample store used to store samples
		/// </summary>
		private IMediaSampleStore m_audioSampleStore;

		/// <summary>
		/// The audio circular buffer 
		/// </summary>
		private MediaCircularBuffer m_audioCircularBuffer;

		/// <summary>
		/// The virtual clock created for this buffer
		/// </summary>
		private BufferClock m_bufferClock;
		#endregion
	}


	/// <summary>
	/// Clock used by the media buffer to estimate arrival time or timestamp 0 and derive position in the file
	/// </summary>
	class BufferClock : IClock
	{
		MediaStreamBufferDevice m_streamBufferDevice;
		private DateTime m_videoStartTime = DateTime.MaxValue;
		private object m_cs = new object();

		// The amount of time, in reference clock before our first sample arrived in the buffer, to be able to play from position 0
		private long m_ArrivalTimeAt0 = -1;
		int m_minNbrOfSamples = 25;
		List<Tuple<long, long>> m_samples = new List<Tuple<long, long>>();

		internal BufferClock(MediaStreamBufferDevice streamBufferDevice)
		{
			m_streamBufferDevice = streamBufferDevice;
		}

		internal void Start()
		{
			lock (m_cs)
			{
				if (m_videoStartTime != DateTime.MaxValue)
				{
					// Already started
					return;
				}
				m_videoStartTime = DateTime.Now;
			}
		}

		internal void AddToEstimation(long timestamp, long arrivalTime)
		{
			// The estimate is made once; after it is set, later samples are ignored.
			if (m_ArrivalTimeAt0 != -1)
				return;

			m_samples.Add(new Tuple<long, long>(timestamp, arrivalTime));
			// The estimate runs on the 26th sample, since the count must exceed 25. For example,
			// arrivals always 1,000 ticks after their timestamps give an offset of 1,000.
			if (m_samples.Count > m_minNbrOfSamples)
				EstimateArrivalTimeAt0();
		}

		private void EstimateArrivalTimeAt0()
		{
			double totalTimeStamps = 0;
			double totalArrivalTimes = 0;
			foreach (var sample in m_samples)
			{
				totalTimeStamps += sample.Item1;
				totalArrivalTimes += sample.Item2;
			}

			lock (m_cs)
			{
				// Only the offset is written under the lock, because Time reads it from other
				// threads.
				m_ArrivalTimeAt0 = (long)((totalArrivalTimes - totalTimeStamps) / m_samples.Count);
			}
			// The list is cleared because no more samples are added once the offset is set.
			m_samples.Clear();
		}

		/// <summary>
		/// Gets the current time.
		/// </summary>
		public long Time
		{
			get
			{
				lock (m_cs)
				{
					// -1 marks "not estimated yet", so Time reads 0 until about 26 video samples
					// have arrived.
					if (m_ArrivalTimeAt0 == -1)
					{
						return 0;
					}
					return DateTime.Now.Ticks - m_ArrivalTimeAt0;
				}
			}
		}
	}

}
