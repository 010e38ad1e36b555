/*
 * Encodes H.264 video on Android with MediaCodec, taking frames drawn into an input Surface and
 * writing the encoded samples to one track of an IMediaMuxer. Create configures the codec and
 * returns the surface to draw into. DoEncodingLoopWithInputSurface then starts the codec, drains
 * output until an exit condition is met, and stops it. SignalEndOfInputStream, called from another
 * thread, sets the end time that the drain loop reads on each pass. The loop leaves once a sample
 * reaching that time has been written. An error on the ThreadManager also ends the loop, and
 * either exit signals end of input to the muxer.
 */
using System;
using System.Linq;
using AM = Android.Media;

namespace Renmevik.Component.MonoDroidMedia
{
	public class VideoEncoder : IMediaCodecCallbackListener
	{
		/// <summary>
		/// Used both to create the encoder and to pick which codec capabilities get queried.
		/// </summary>
		string MIME_TYPE = "video/avc";

		AM.MediaCodec m_encoder;
		IMediaMuxer m_muxer;
		int m_trackIndex;
		MediaCodecCallback m_callback;
		Android.Views.Surface m_inputSurface;
		/// <summary>
		/// Reset in Create; only the first format change of a run adds a muxer track.
		/// </summary>
		int m_outputFormatChangedCount;

		int m_videoKbps = 5000;
		float m_frameRate = 30;
		float m_iFrameIntervalSecs = 1;

		int m_width = 1920;
		int m_height = 1080;

		int m_bufferWidth = 1920;
		/// <summary>
		/// Create sets these equal to the frame size; only the memory-buffer branch pads them to
		/// multiples of 16.
		/// </summary>
		int m_bufferHeight = 1088;

		ThreadManager m_threadManager;
		/// <summary>
		/// Output dequeue timeout for the surface loop, converted from seconds by Util.SecsToUs.
		/// </summary>
		long m_dequeueTimeoutUs;
		/// <summary>
		/// A value of -1 means no end time has been signalled; DrainEncoder compares any other
		/// value with sample times in microseconds.
		/// </summary>
		long m_eosSampleTimeUs = -1;
		/// <summary>
		/// Presentation time of the last sample written to the muxer; it stays -1 until one is
		/// written.
		/// </summary>
		long m_lastEncodedSampleTimeUs = -1;
		public VideoEncoder(IMediaMuxer muxer, ThreadManager threadManager,
			double dequeueTimeoutSecs)
		{
			m_muxer = muxer;
			// Stays -1 until the first output format change registers the track with the muxer.
			m_trackIndex = -1;
			m_threadManager = threadManager;
			m_dequeueTimeoutUs = Util.SecsToUs(dequeueTimeoutSecs);
		}

		public void Destroy()
		{
			if (m_encoder != null)
			{
				m_encoder.Release();
				m_encoder = null;
			}
			m_muxer = null;
		}

		public int TrackIndex
		{
			get
			{
				return m_trackIndex;
			}
		}

		// Create
		public Android.Views.Surface Create(int width, int height, float frameRate,
			float iFrameIntervalSecs, int videoKbps)
		{
			// Update input params
			m_width = width;
			m_height = height;
			m_frameRate = frameRate;
			m_iFrameIntervalSecs = iFrameIntervalSecs;
			m_videoKbps = videoKbps;
			// The end-of-stream time is cleared here, before the encoding thread starts, so a value
			// left from an earlier run cannot end this one at once, and one signalled before the
			// encoding loop is reached is kept.
			m_eosSampleTimeUs = -1;

			var mimeType = MIME_TYPE;

			// List the codecs
			var codecList = new AM.MediaCodecList(AM.MediaCodecListKind.RegularCodecs);
			// Queries each codec's capabilities for the MIME type; failures are swallowed inside
			// DumpMediaCodecInfo.
			foreach (var info in codecList.GetCodecInfos())
			{
				DumpMediaCodecInfo(info, mimeType);
			}

			// Color format used when encoding from memory buffers
			var colorFormat = AM.MediaCodecCapabilities.Formatyuv420planar;

			// Create media format
			var format = AM.MediaFormat.CreateVideoFormat(MIME_TYPE, m_width, m_height);

			// Encoder properties
			format.SetInteger(AM.MediaFormat.KeyColorFormat, (int)AM.MediaCodecCapabilities.Formatsurface);
			// The rate is given in kilobits with 1024 as the multiplier, so 5000 becomes 5,120,000
			// bits per second.
			format.SetInteger(AM.MediaFormat.KeyBitRate, m_videoKbps * 1024);
			try
			{
				// If setting a float frame rate throws, the rate is stored as a rounded integer
				// instead, so 29.97 becomes 30.
				format.SetFloat(AM.MediaFormat.KeyFrameRate, m_frameRate);
			}
			catch (Exception)
			{
				format.SetInteger(AM.MediaFormat.KeyFrameRate,
					(int)System.Math.Round(m_frameRate));
			}

			// Intervals below 1 are raised to 1 before rounding, so 0.4 gives 1 rather than 0,
			// while 1.6 rounds to 2.
			if (m_iFrameIntervalSecs < 1)
			{
				m_iFrameIntervalSecs = 1;
			}
			format.SetInteger(AM.MediaFormat.KeyIFrameInterval,
				(int)System.Math.Round(m_iFrameIntervalSecs));

			// Create encoder
			m_callback = new MediaCodecCallback(this);

			m_bufferWidth = m_width;
			m_bufferHeight = m_height;

			// Cleared so that the first format change of this run adds the muxer track.
			m_outputFormatChangedCount = 0;

			// Fixed at 2, so the surface-input branch runs and a surface is returned; the other
			// branches leave the returned surface null.
			int category = 2;
			{
				Android.Views.Surface inputSurface = null;

				if (category == 2)
				{
					format.SetInteger(AM.MediaFormat.KeyColorFormat,
						(int)AM.MediaCodecCapabilities.Formatsurface);

					m_encoder = AM.MediaCodec.CreateEncoderByType(mimeType);

					m_encoder.Configure(format, (Android.Views.Surface)null, (Android.Media.MediaCrypto)null,
						Android.Media.MediaCodecConfigFlags.Encode);
					// Android requires CreateInputSurface to come after Configure and before the
					// codec is started.
					inputSurface = m_encoder.CreateInputSurface();
					m_inputSurface = inputSurface;
				}
				else if (category == 1)
				{
					format.SetInteger(AM.MediaFormat.KeyColorFormat, (int)colorFormat);

					var encoderName = codecList.FindEncoderForFormat(format);

					// Rounds up to a multiple of 16: (1080 + 15) / 16 = 68, and 68 * 16 = 1088.
					m_bufferWidth = (m_width + 15) / 16 * 16;
					m_bufferHeight = (m_height + 15) / 16 * 16;

					format.SetInteger(AM.MediaFormat.KeyStride, m_bufferWidth);
					format.SetInteger(AM.MediaFormat.KeySliceHeight, m_bufferHeight);

					m_encoder = AM.MediaCodec.CreateByCodecName(encoderName);

					m_encoder.Configure(format, (Android.Views.Surface)null, (Android.Media.MediaCrypto)null,
						Android.Media.MediaCodecConfigFlags.Encode);
				}
				else
				{
					m_encoder = AM.MediaCodec.CreateEncoderByType(mimeType);

					m_encoder.Configure(format, (Android.Views.Surface)null,
						(Android.Media.MediaCrypto)null, Android.Media.MediaCodecConfigFlags.Encode);

				}

				DumpMediaCodecInfo(m_encoder.CodecInfo, mimeType);

				// The caller renders frames into this surface, and the encoder consumes them from
				// there.
				return inputSurface;
			}
		}

		public void Start()
		{
			m_eosSampleTimeUs = -1;
			m_encoder.Start();
		}

		public void Stop()
		{
			m_encoder.Stop();
		}

		public void SignalEndOfInputStream_UNUSED()
		{
			m_encoder.SignalEndOfInputStream();
		}

		public void SignalEndOfInputStream(long eosSampleTimeUs)
		{
			Log("      ********* VideoEncoder.SignalEndOfInputStream eosSampleTimeUs={0}   m_lastEncodedSampleTimeUs={1}",
				eosSampleTimeUs, m_lastEncodedSampleTimeUs);
			// Only stored here; the drain loop picks up the value on its next pass.
			m_eosSampleTimeUs = eosSampleTimeUs;
		}
		public void DoEncodingLoop_UNUSED()
		{
			// Test - Encoding from memory buffer
			var pixels = new byte[m_bufferWidth * m_bufferHeight * 3 / 2];

			var inputDone = false;
			var bufferInfo = new AM.MediaCodec.BufferInfo();
			long sampleTimeUs = 0;
			// At 30 fps this is 33333 microseconds per frame.
			var frameDurationUs = (long)(1000000 / m_frameRate);
			int N_FRAMES = 500;
			int TIMEOUT_US = 10000;
			int counter = 0;
			while (!inputDone)
			{
				// Fill input buffer
				var inputBufferIndex = m_encoder.DequeueInputBuffer(-1);
				if (inputBufferIndex >= 0)
				{
					// Frames 0 to 500 are queued, 501 in all; then an empty buffer flagged end of
					// stream is sent and the output is drained one last time.
					if (counter > N_FRAMES)
					{
						m_encoder.QueueInputBuffer(inputBufferIndex, 0, 0,
							sampleTimeUs, AM.MediaCodecBufferFlags.EndOfStream);
						DrainEncoder(true, bufferInfo, TIMEOUT_US);
						inputDone = true;
					}
					else
					{
						FillBuffer(counter, pixels);

						var inputBuffer = m_encoder.GetInputBuffer(inputBufferIndex);
						inputBuffer.Clear();
						inputBuffer.Put(pixels);
						m_encoder.QueueInputBuffer(inputBufferIndex, 0, pixels.Length,
							sampleTimeUs, 0);

						// Harvest output buffers
						DrainEncoder(false, bufferInfo, TIMEOUT_US);

						++counter;
						sampleTimeUs += frameDurationUs;
					}
				}
			}
		}

		// DoEncodingLoopWithInputSurface
		public void DoEncodingLoopWithInputSurface()
		{
			// The encoding loop becomes fully asynchronous.
			var bufferInfo = new AM.MediaCodec.BufferInfo();

			// Start, drain and stop run in sequence on the calling thread; DrainEncoder blocks
			// until one of its exit conditions is met.
			m_encoder.Start();
			DrainEncoder(false, bufferInfo, m_dequeueTimeoutUs);
			m_encoder.Stop();

			Log("@@@@@@@@@@@@@@@@@@@@@@@@@ @@@@@@@@@@@@@@@@@@@@@@@@@ VideoEncoder.DoEncodingLoopWithInputSurface EXIT");
		}

		// FillBuffer
		void FillBuffer(int index, byte[] pixels)
		{
			// Each frame starts from a different value; index 40 gives 320 % 255 = 65, and the
			// byte counters wrap past 255.
			byte u = (byte)(index * 8 % 255);
			byte v = 0;
			byte y = 0;
			byte a = 255;

			for (int i = 0; i < pixels.Length; i += 4)
			{
				pixels[i] = a;
				pixels[i + 1] = u++;
				pixels[i + 2] = v++;
				pixels[i + 3] = y++;
			}
		}

		// DrainEncoder
		void DrainEncoder(bool eos, AM.MediaCodec.BufferInfo bufferInfo, long timeoutUs)
		{
			// Counts a sample as having reached the end time when it is within 10 microseconds of
			// it; for an end time of 1,000,000, a sample at 999,990 is enough.
			long notificationSampleTimeMargin = 10;

			// Set after the first output buffer that is not codec config, so neither exit test can
			// pass before a real frame has been handled.
			var allRequiredSamplesSentToMuxer = false;

			while (true)
			{
				// Get output buffer
				var encoderStatus = m_encoder.DequeueOutputBuffer(bufferInfo, timeoutUs);
				if (Util.Prob()) { 
					throw new Exception("VideoEncoder.DrainEncoder m_encoder.DequeueOutputBuffer"); 
				}

				// Checked on every pass so that an error raised elsewhere stops this loop; the
				// muxer is still told this track's input has ended.
				if (m_threadManager.Error != null)
				{
					Log("**************  VideoEncoder.DrainEncoder EXITING m_threadManager.Error != null");
					m_muxer.SignalEndOfInput(m_trackIndex);
					return;
				}

				// Read once per pass, so both exit tests use the same value even if
				// SignalEndOfInputStream runs meanwhile.
				var eosSampleTimeUs = m_eosSampleTimeUs;

				if (encoderStatus == (int)AM.MediaCodecInfoState.TryAgainLater)
				{
					// no output available yet
					if ((eosSampleTimeUs >= 0) && (m_lastEncodedSampleTimeUs >= (eosSampleTimeUs - notificationSampleTimeMargin)) && allRequiredSamplesSentToMuxer)
					{
						Log("@@@@@@@@@@@@@@@@@@@@@@@@@ VideoEncoder EXIT 1");
						Log("@@@@@@@@@@@@@@@@@@@@@@@@@ VideoEncoder all required samples sent to muxer, EXITING");
						Log("@@@@@@@@@@@@@@@@@@@@@@@@@ m_lastEncodedSampleTimeUs={0} eosSampleTimeUs={1}", m_lastEncodedSampleTimeUs, eosSampleTimeUs);


						m_muxer.SignalEndOfInput(m_trackIndex);
						break; // out of while
					}
				}
				else if (encoderStatus == (int)AM.MediaCodecInfoState.OutputBuffersChanged)
				{
					// not expected if API_LEVEL >= 21
				}
				else if (encoderStatus == (int)AM.MediaCodecInfoState.OutputFormatChanged)
				{
					Log("============ VideoEncoder OutputFormatChanged");
					m_outputFormatChangedCount++;

					// A second or later format change adds no further track; the throw and catch
					// simply continue the loop.
					if (m_outputFormatChangedCount > 1)
					{
						Log("============ VideoEncoder OutputFormatChanged TWICE");
						try
						{
							throw new Exception();
						}
						catch (Exception)
						{
							continue;
						}
					}

					var newFormat = m_encoder.OutputFormat;
					// The muxer needs this track index before any sample for the track can be
					// written.
					m_trackIndex = m_muxer.AddTrack(MediaType.Video, newFormat);
				}
				else if (encoderStatus >= 0)
				{
					var encodedData = encoderStatus;
					var encoderOutputBuffer = m_encoder.GetOutputBuffer(encodedData);
					if (Util.Prob()) { 
						throw new Exception("VideoEncoder.DrainEncoder m_encoder.GetOutputBuffer"); 
					}

					if (encoderOutputBuffer == null)
					{
						throw new Exception("encoderOutputBuffer " + encodedData +
							" was null");
					}

					if ((bufferInfo.Flags & AM.MediaCodecBufferFlags.CodecConfig) != 0)
					{
						// The codec config data was pulled out and fed to the muxer when we got
						// the INFO_OUTPUT_FORMAT_CHANGED status.  Ignore it.
						bufferInfo.Size = 0;
					}

					if (bufferInfo.Size != 0)
					{
						// Polls every 100 ms until the muxer reports it has started or an error is
						// set.
						while (!m_muxer.IsMuxerStarted && m_threadManager.Error == null)
						{
							System.Threading.Thread.Sleep(100); 
						}

						if (!m_muxer.IsMuxerStarted && m_threadManager.Error != null)
						{
							Log("**************  VideoEncoder.DrainEncoder EXITING !m_muxer.IsMuxerStarted && m_threadManager.Error != null");
							m_muxer.SignalEndOfInput(m_trackIndex);
							return;
						}

						// adjust the ByteBuffer values to match BufferInfo
						encoderOutputBuffer.Position(bufferInfo.Offset);
						encoderOutputBuffer.Limit(bufferInfo.Offset + bufferInfo.Size);

						m_lastEncodedSampleTimeUs = bufferInfo.PresentationTimeUs;

						m_muxer.WriteEncodedSample(MediaType.Video, m_trackIndex,
							encoderOutputBuffer, bufferInfo);
					}

					// Every output buffer is handed back to the codec, including those with
					// nothing written; false means it is not rendered.
					m_encoder.ReleaseOutputBuffer(encodedData, false);

					if ((bufferInfo.Flags & AM.MediaCodecBufferFlags.EndOfStream) != 0)
					{
						// The codec's own end-of-stream flag raises an exception; this loop ends
						// on the signalled time instead.
						throw new Exception("(bufferInfo.Flags & AM.MediaCodecBufferFlags.EndOfStream) != 0");
					}

					if ((bufferInfo.Flags & AM.MediaCodecBufferFlags.CodecConfig) == 0)
					{
						allRequiredSamplesSentToMuxer = true;
					}

					// Same exit test as the timeout branch, but against this buffer's time, which
					// has just been written.
					if ((eosSampleTimeUs >= 0) && (bufferInfo.PresentationTimeUs >= (eosSampleTimeUs - notificationSampleTimeMargin)) && allRequiredSamplesSentToMuxer)
					{
						Log("@@@@@@@@@@@@@@@@@@@@@@@@@ VideoEncoder EXIT 2");
						Log("@@@@@@@@@@@@@@@@@@@@@@@@@ VideoEncoder all required samples sent to muxer, EXITING");
						Log("@@@@@@@@@@@@@@@@@@@@@@@@@ sampleTime={0} eosSampleTimeUs={1}", bufferInfo.PresentationTimeUs, eosSampleTimeUs);

						m_muxer.SignalEndOfInput(m_trackIndex);
						break; // out of while
					}
				}
			}
		}

		public void OnError(AM.MediaCodec codec, AM.MediaCodec.CodecException e)
		{
		}

		public void OnInputBufferAvailable(AM.MediaCodec codec, int index)
		{
		}

		public void OnOutputBufferAvailable(AM.MediaCodec codec, int index, AM.MediaCodec.BufferInfo info)
		{
		}

		public void OnOutputFormatChanged(AM.MediaCodec codec, AM.MediaFormat format)
		{
		}

		static void DumpMediaCodecInfo(AM.MediaCodecInfo mediaCodecInfo, string mimeType)
		{
			// Less relevant
			var supportedTypes = mediaCodecInfo.GetSupportedTypes();
			// Only codecs that list the MIME type are queried, and any exception from the queries
			// is ignored.
			if ((supportedTypes != null) && supportedTypes.Contains(mimeType))
			{
				try
				{
					var codecCaps = mediaCodecInfo.GetCapabilitiesForType(mimeType);

					var colorFormats = codecCaps.ColorFormats;
					var profileLevels = codecCaps.ProfileLevels;
					var videoCaps = codecCaps.VideoCapabilities;
					var bitrateRange = Util.ToRange(videoCaps.BitrateRange);
					var frameRateRange = Util.ToRange(videoCaps.SupportedFrameRates);
					var widthsRange = Util.ToRange(videoCaps.SupportedWidths);
					var heightsRange = Util.ToRange(videoCaps.SupportedHeights);

					{
						var encoderCaps = codecCaps.EncoderCapabilities;

						if (encoderCaps != null)
						{
							var cbr = encoderCaps.IsBitrateModeSupported(AM.BitrateMode.Cbr);
							var vbr = encoderCaps.IsBitrateModeSupported(AM.BitrateMode.Vbr);
						}
					}
				}
				catch (Exception)
				{

				}
			}
		}

		public static void Log(string format, params object[] args)
		{
			// Formats the message with its arguments and passes it to the media Logger at info
			// level.
			var message = string.Format(format, args);
			Component.Media.Logger.LogInfo(message);
		}
	}
}
