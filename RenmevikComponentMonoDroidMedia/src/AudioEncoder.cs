/*
 * Encodes raw PCM audio with an Android MediaCodec and passes each encoded buffer to a shared
 * muxer as the audio track. Create configures the codec, then one of the encoding loops starts it
 * and runs DrainEncoder on its thread until the end time set by SignalEndOfInputStream has been
 * reached. Input reaches the codec either from another thread through
 * EnqueueAudioSamplesForEncoding, which waits on the started event, or from a callback called on
 * every drain iteration. The ThreadManager's error state lets each waiting loop give up, and each
 * way out of DrainEncoder tells the muxer that the audio track has ended.
 */
using System;
using System.Threading;
using AM = Android.Media;

using Java.Interop;
using AJNI = Java.Nio;
using System.Linq;
using System.Collections.Generic;


namespace Renmevik.Component.MonoDroidMedia
{
	public class AudioEncoder: IMediaCodecCallbackListener
	{
		private AM.MediaCodec m_encoder;
		private IMediaMuxer m_muxer;
		/// <summary>
		/// Stays -1 until the codec reports its first output format and the muxer assigns a track.
		/// </summary>
		private int m_trackIndex;
		private int m_outputFormatChangedCount;

		private string MIME_TYPE = "audio/mp4a-latm";
		private int m_audioKbps = 128;
		private int m_sampleRate = 22050;
		private int m_channelCount = 2;

		private ThreadManager m_threadManager;

		public AudioEncoder(IMediaMuxer muxer, ThreadManager threadManager)
		{
			m_muxer = muxer;
			m_trackIndex = -1;
			m_threadManager = threadManager;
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

		public void Create(
			int sampleRate, int channelCount, int audioKbps)
		{
			m_sampleRate = sampleRate;
			m_channelCount = channelCount;
			m_audioKbps = audioKbps;

			// we don't the need the format that will be created after encoding finishes,
			// ie, passed to OutputFormatChanged
			string mimeType = MIME_TYPE;

			var mcl = new AM.MediaCodecList(AM.MediaCodecListKind.RegularCodecs);
			foreach (var ai in mcl.GetCodecInfos())
			{
				DumpMediaCodecInfo(ai, mimeType);
			}

			// Reset so that the first OutputFormatChanged of this session adds a muxer track.
			m_outputFormatChangedCount = 0;

			{
				var format = AM.MediaFormat.CreateAudioFormat(MIME_TYPE, m_sampleRate, m_channelCount);
				// The bit rate is kbps times 1024, e.g. 128 gives 131072 bits per second.
				format.SetInteger(
					AM.MediaFormat.KeyBitRate, (int)(m_audioKbps * 1024));

				m_encoder = AM.MediaCodec.CreateEncoderByType(
					mimeType);
				// With no surface and no crypto, input is fed as byte buffers, and the Encode flag
				// makes this codec an encoder.
				m_encoder.Configure(
					 format,
					 null,
					 null,
					AM.MediaCodecConfigFlags.Encode);
				DumpMediaCodecInfo(m_encoder.CodecInfo, mimeType);
			}
		}

		public void Start()
		{
			// Clears an end time left from an earlier run, which could otherwise end the drain
			// loop at once.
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
			Log("      ********* AudioEncoder.SignalEndOfInputStream eosSampleTimeUs={0}   m_lastEncodedSampleTimeUs={1}",
				eosSampleTimeUs, m_lastEncodedSampleTimeUs);
			// Only records the target time and does not tell the codec; the drain loop reads this
			// field on each iteration to decide when all audio up to this time has been written.
			m_eosSampleTimeUs = eosSampleTimeUs;
		}

		public void DoEncodingLoop_UNUSED()
		{
			var outputDone = false;
			var bufferInfo = new AM.MediaCodec.BufferInfo();
			long timestampUs = 0;

			int inputBufferCount = 0;
			// the wait = 10ms
			long timeoutUs = 10 * 1000;

			while (!outputDone)
			{
				// will block until something is available
				int inputBufferIndex = m_encoder.DequeueInputBuffer(-1);
				if (inputBufferIndex >= 0)
				{
					var audioSampleBytesPerChannel = 2; // ie, 16bit
					// Zero-filled buffers of 1024 16-bit values are queued, with the timestamp
					// advancing by 1024 / m_sampleRate seconds per buffer, e.g. 1024 / 22050 s at
					// the default rate.
					byte[] audioSamples = new byte[1024 * audioSampleBytesPerChannel];
					var inputBuffer = m_encoder.GetInputBuffer(inputBufferIndex);
					inputBuffer.Clear();
					inputBuffer.Put(audioSamples);
					m_encoder.QueueInputBuffer(
						inputBufferIndex, 0,
						audioSamples.Length, timestampUs,
						0);

					// will get various kinds of event notification here
					DrainEncoder(false, bufferInfo, timeoutUs, null);
					inputBufferCount++;

					double thisLengthInSeconds = ((double)(audioSamples.Length/ audioSampleBytesPerChannel) )/ ((double)m_sampleRate);
					long sampleLengthUs = Util.SecsToUs(thisLengthInSeconds);
					timestampUs += sampleLengthUs;
				}
			}
		}

		public void DoEncodingLoopWithClientSideEnqueue()
		{
			var bufferInfo = new AM.MediaCodec.BufferInfo();
			long timeoutUs = Util.SecsToUs(0.1);

			m_eosSampleTimeUs = -1;

			m_encoder.Start();
			// Enqueuing threads may dequeue input buffers only after Start; the event is reset
			// before Stop so later enqueues wait again.
			m_encoderStarted.Set();

			DrainEncoder(false, bufferInfo, timeoutUs, null);

			m_encoderStarted.Reset();
			m_encoder.Stop();

			Log("@@@@@@@@@@@@@@@@@@@@@@@@@ @@@@@@@@@@@@@@@@@@@@@@@@@ AudioEncoder.DoEncodingLoopWithClientSideEnqueue EXIT");
		}

		public void DoEncodingLoopWithInputCallback(IAudioEncoderInputCallback callback)
		{
			var bufferInfo = new AM.MediaCodec.BufferInfo();
			long timeoutUs = Util.SecsToUs(0.1);

			m_eosSampleTimeUs = -1;

			m_encoder.Start();

			// The callback gets the codec on every drain iteration and queues its own input there.
			DrainEncoder(false, bufferInfo, timeoutUs, callback);

			m_encoder.Stop();

			Log("@@@@@@@@@@@@@@@@@@@@@@@@@ @@@@@@@@@@@@@@@@@@@@@@@@@ AudioEncoder.DoEncodingLoopWithClientSideEnqueue EXIT");
		}

		public void EnqueueAudioSamplesForEncoding(byte[] audioSamples, long presentationTimeUs)
		{
			// The encoding thread starts the codec: samples wait for it (or for an error).
			while (!m_encoderStarted.Wait(100) && m_threadManager.Error == null)
			{
			}
			if (Util.Prob())
			{
				throw new Exception("AudioEncoder.EnqueueAudioSamplesForEncoding m_encoder.DequeueInputBuffer");
			}
			// Blocks until the codec frees an input buffer; a negative index is raised as a
			// failure below.
			int inputBufferIndex = m_encoder.DequeueInputBuffer(-1);
			if (inputBufferIndex >= 0)
			{
				if (Util.Prob())
				{
					throw new Exception("AudioEncoder.EnqueueAudioSamplesForEncoding m_encoder.GetInputBuffer");
				}
				var inputBuffer = m_encoder.GetInputBuffer(inputBufferIndex);
				inputBuffer.Clear();
				// The whole array is copied and its full length queued as one sample with the
				// caller's timestamp.
				inputBuffer.Put(audioSamples);
				m_encoder.QueueInputBuffer(
					inputBufferIndex, 0,
					audioSamples.Length, presentationTimeUs,
					0);
			}
			else
			{
				throw new Exception($"EnqueueAudioSamplesForEncoding inputBufferIndex={inputBufferIndex}");
			}
		}

		// end of stream sample time, set by SignalEndOfInputStream
		private long m_eosSampleTimeUs = -1;

		// set while the client side enqueue loop has the codec started
		private readonly System.Threading.ManualResetEventSlim m_encoderStarted = new System.Threading.ManualResetEventSlim(false);
		// time of the last sample passed to m_muxer.WriteEncodedSample
		// introduced against missing audio on video capture
		private long m_lastEncodedSampleTimeUs = -1;

		private void DrainEncoder(bool eos, AM.MediaCodec.BufferInfo bufferInfo, long timeoutUs, IAudioEncoderInputCallback inputCallback)
		{
			// against missing audio on video capture
			var EosSampleTimeThreshold = 10;
			// Despite its prefix this is a local, reset on each call; it turns true once an output
			// buffer without the codec-config flag has been handled, so neither exit can fire
			// before real audio arrives.
			var m_eosAudioEncoded = false;
			long eosSampleTimeUs;
			while (true)
			{
				if( inputCallback != null )
				{
					inputCallback.QueueInputAudioSamples(m_encoder);
				}

				// returns outputBufferIndex -
				// The index of an output buffer, or one of the INFO_* constants.
				var encoderStatus = m_encoder.DequeueOutputBuffer( bufferInfo, timeoutUs );
				if (Util.Prob())
				{
					throw new Exception("AudioEncoder.DrainEncoder m_encoder.DequeueOutputBuffer");
				}

				// give up if the muxer thread ended with an error
				if (m_threadManager.Error != null)
				{
					Log("**************  AudioEncoder.DrainEncoder EXITING m_threadManager.Error != null");
					m_muxer.SignalEndOfInput(m_trackIndex);
					return;
				}

				// Read once per iteration so both exit checks use the same value while
				// SignalEndOfInputStream may run on another thread.
				eosSampleTimeUs = m_eosSampleTimeUs;

				if (encoderStatus == (int)AM.MediaCodecInfoState.TryAgainLater)
				{
					// no output available yet
					if ( (eosSampleTimeUs >= 0) && (m_lastEncodedSampleTimeUs >= (eosSampleTimeUs - EosSampleTimeThreshold)) && m_eosAudioEncoded)
					{
						Log("@@@@@@@@@@@@@@@@@@@@@@@@@ AudioEncoder EXIT 1");
						Log("@@@@@@@@@@@@@@@@@@@@@@@@@ AudioEncoder all required samples sent to muxer, EXITING");
						Log("@@@@@@@@@@@@@@@@@@@@@@@@@ m_lastEncodedSampleTimeUs={0} eosSampleTimeUs={1}",
							m_lastEncodedSampleTimeUs, eosSampleTimeUs);
						m_muxer.SignalEndOfInput(m_trackIndex);
						return;
					}
				}
				else if (encoderStatus == (int)AM.MediaCodecInfoState.OutputFormatChanged)
				{
					Log("============ AudioEncoder OutputFormatChanged");
					m_outputFormatChangedCount++;
					// Only the first format change adds a muxer track; later ones are skipped so
					// the track index stays fixed.
					if (m_outputFormatChangedCount > 1)
					{
						Log("============ AudioEncoder OutputFormatChanged TWICE");
						try
						{
							throw new Exception();
						}
						catch (Exception)
						{
						}
						continue;
					}
					var newFormat = m_encoder.OutputFormat;
					m_trackIndex = m_muxer.AddTrack(MediaType.Audio, newFormat);
				}
				else if (encoderStatus == (int)AM.MediaCodecInfoState.OutputBuffersChanged)
				{
					// m_output_buffers[] - not used in this code, as we use buffer indexing
					continue;
				}

				if (encoderStatus >= 0)
				{
					var outputBufferIndex = encoderStatus;
					var encodedSample = m_encoder.GetOutputBuffer(outputBufferIndex);
					if (Util.Prob())
					{
						throw new Exception("AudioEncoder.DrainEncoder m_encoder.GetOutputBuffer");
					}
					if (encodedSample == null)
					{
						throw new Exception("encoderOutputBuffer " + outputBufferIndex + " was null");
					}

					// Ignore codec data!!!!
					if ((bufferInfo.Flags & AM.MediaCodecBufferFlags.CodecConfig) != 0)
					{
						// The codec config data was pulled out and fed to the muxer when we got
						// the INFO_OUTPUT_FORMAT_CHANGED status.  Ignore it.
						bufferInfo.Size = 0;
					}

					if (bufferInfo.Size != 0)
					{
						// wait until the muxer is ready
						while ((!m_muxer.IsMuxerStarted) && (m_threadManager.Error == null))
						{
							// Samples cannot be written before the muxer has started, so this
							// polls every 100 ms; the error check keeps it from waiting forever.
							Thread.Sleep(100);
						}

						// give up if the muxer thread ended with an error
						if ((!m_muxer.IsMuxerStarted) && (m_threadManager.Error != null))
						{
							Log("**************  AudioEncoder.DrainEncoder EXITING !m_muxer.IsMuxerStarted && m_threadManager.Error != null");
							m_muxer.SignalEndOfInput(m_trackIndex);
							return;
						}

						// Position and Limit cut the buffer to the bytes the codec filled, e.g.
						// offset 0 and size 372 expose bytes 0 to 371.
						encodedSample.Position(bufferInfo.Offset);
						// The limit is the index of the first element that should not be read or written.
						encodedSample.Limit(bufferInfo.Offset + bufferInfo.Size);

						// Recorded before writing so the no-output exit check compares against the
						// newest time sent to the muxer.
						m_lastEncodedSampleTimeUs = bufferInfo.PresentationTimeUs;

						m_muxer.WriteEncodedSample(MediaType.Audio, m_trackIndex,
							encodedSample, bufferInfo);
					}

					// Every dequeued buffer is handed back, written or not; false means it is not
					// rendered to a surface.
					m_encoder.ReleaseOutputBuffer(outputBufferIndex, false);
					if ((bufferInfo.Flags & AM.MediaCodecBufferFlags.EndOfStream) != 0)
					{
						// The end of this track is decided by timestamp, so an output carrying the
						// end-of-stream flag is raised as an error.
						throw new Exception("(bufferInfo.Flags & AM.MediaCodecBufferFlags.EndOfStream) != 0");
					}

					if ((bufferInfo.Flags & AM.MediaCodecBufferFlags.CodecConfig) == 0)
					{
						m_eosAudioEncoded = true;
					}

					// The second exit: the buffer just handled reaches the end time within the
					// tolerance.
					if (((eosSampleTimeUs >= 0) && (bufferInfo.PresentationTimeUs >= eosSampleTimeUs - EosSampleTimeThreshold )) && m_eosAudioEncoded) 
					{
						break;
					}
				}
			}
			Log("@@@@@@@@@@@@@@@@@@@@@@@@@ AudioEncoder EXIT 2");
			Log("@@@@@@@@@@@@@@@@@@@@@@@@@ AudioEncoder all required samples sent to muxer, EXITING");
			Log("@@@@@@@@@@@@@@@@@@@@@@@@@ sampleTime={0} eosSampleTimeUs={1}",
				bufferInfo.PresentationTimeUs, eosSampleTimeUs);
			// Reached by the break above; like the other exits, it marks the audio track finished
			// in the muxer.
			m_muxer.SignalEndOfInput(m_trackIndex);
		}

		/// <summary>
		/// These callbacks are left empty, because this class drives the codec by polling the
		/// Dequeue calls.
		/// </summary>
		public void OnError(AM.MediaCodec codec, AM.MediaCodec.CodecException e)
		{

		}
		public void OnInputBufferAvailable(AM.MediaCodec codec, int index)
		{

		}
		public void OnOutputBufferAvailable(AM.MediaCodec codec, int index, AM.MediaCodec.BufferInfo info)
		{

		}
		public void OnOutputFormatChanged(AM.MediaCodec codec, Android.Media.MediaFormat format)
		{

		}

		private static void DumpMediaCodecInfo(
			AM.MediaCodecInfo mediaCodecInfo, string mimeType)
		{
			string[] types = mediaCodecInfo.GetSupportedTypes();
			if (types.Contains(mimeType))
			{
				var caps = mediaCodecInfo.GetCapabilitiesForType(mimeType);
				IList<AM.MediaCodecInfo.CodecProfileLevel> profileLevels = caps.ProfileLevels;
				var audioCaps = caps.AudioCapabilities;
				Range audioBitRate = audioCaps.BitrateRange.ToRange();
				var encoderCaps = caps.EncoderCapabilities;
				if (encoderCaps != null)
				{
					var cbrSupported = encoderCaps.IsBitrateModeSupported(AM.BitrateMode.Cbr);
					var vbrSupported = encoderCaps.IsBitrateModeSupported(AM.BitrateMode.Vbr);
				}
			}
		}

		public static void Log(string format, params object[] args)
		{
			string s = string.Format(format, args);
			global::Renmevik.Component.Media.Logger.LogInfo(s);
		}
	}
}
