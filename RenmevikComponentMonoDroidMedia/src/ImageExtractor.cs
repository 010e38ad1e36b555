/*
 * Decodes one video frame at a given position into a Bitmap. ExtractImage runs the work on a new
 * thread prepared with an Android Looper, blocks until that thread sets m_finishedEvent, and takes
 * the result from m_bitmap. On the worker, ExtractImagePrivate opens a buffer or system extractor,
 * selects the video track, configures a MediaCodec decoder onto an OutputSurface sized for the
 * orientation, seeks to the previous sync sample, then feeds samples through DecoderState temp
 * buffers into the decoder until a frame that is not late for the position is rendered and copied
 * to a bitmap. Only one extraction may run per instance at a time.
 */
using System;
using System.Windows;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Util;
using Android.Views;
using Java.Nio;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Component.MonoDroidMedia.Implementations.AndroidComponents;

namespace Renmevik.Component.MonoDroidMedia
{
	public class ImageExtractor : DisposableObject
	{
		IMediaExtractor m_mediaExtractor;
		DecoderState m_videoDecoderState;
		int m_videoWidth;
		int m_videoHeight;
		long m_videoDuration;

		string m_url;
		string decoderType = "ImageExtractor";

		long m_position;
		VideoOrientationEnum m_videoOrientation;
		Bitmap m_bitmap;

		System.Threading.EventWaitHandle m_finishedEvent;

		private bool m_isRunning;
		private object m_runningLock;

		/// <summary>
		/// Starting size of the reusable sample read buffer; ReadSampleDataToTempBuffer grows it
		/// when a read fails.
		/// </summary>
		private int m_byteBufferSize = 800000;
		private Java.Nio.ByteBuffer m_byteBuffer;

		FrameRate m_frameRate = new FrameRate(0, 0);
		public ImageExtractor()
		{
			m_runningLock = new object();
		}

		protected override void DisposeDerived()
		{
		}

		public Bitmap ExtractImage(string url, long position, VideoOrientationEnum videoOrientation)
		{
			// The flag rejects a second concurrent call, because the call's url, position, event
			// and result live in fields shared with the worker thread.
			lock (m_runningLock)
			{
				if (m_isRunning)
				{
					throw new MediaComponentException("ImageExtractor.ExtractImage can only be called from one client at a time");
				}
				else
				{
					m_isRunning = true;
				}
			}

			m_finishedEvent = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.AutoReset);
			m_url = url;
			m_position = position;
			m_videoOrientation = videoOrientation;

			var thread = new System.Threading.Thread(new System.Threading.ThreadStart(DoExtractImage));
			thread.Start();

			// Blocks until the finally block in DoExtractImage signals, which happens on success
			// and failure alike, so a failed extraction returns null.
			m_finishedEvent.WaitOne();
			thread = null;

			var resultBitmap = m_bitmap;
			m_bitmap = null;
			m_finishedEvent = null;
			m_isRunning = false;
			return resultBitmap;
		}

		private void DoExtractImage()
		{
			// Prepare gives the worker thread a looper, needed by the Looper.Loop call that waits
			// for the output surface's frame.
			Android.OS.Looper.Prepare();

			try
			{
				m_bitmap = ExtractImagePrivate(m_url, m_position, m_videoOrientation);
			}
			catch (Exception e)
			{
				m_bitmap = null;
				LogError("ExtractImagePrivate failed for " + m_url + " with exception " + e.Message);
			}
			finally
			{
				m_finishedEvent.Set();
			}
		}

		private Android.Graphics.Bitmap ExtractImagePrivate(string url, long position, VideoOrientationEnum videoOrientationEnum)
		{
			Bitmap imageBitmap = null;

			bool useBufferExtractor = false;
			// Buffer-backed sources use BufferMediaExtractor; any other url goes to
			// SystemMediaExtractor with LogInfo as its info handler.
			if (MediaDescriptor.IsBuffer(url))
			{
				m_mediaExtractor = new BufferMediaExtractor();
				useBufferExtractor = true;
			}
			else
			{
				m_mediaExtractor = new SystemMediaExtractor(new LogInfoHandler(LogInfo));
			}

			try
			{
				m_mediaExtractor.SetSource(url);
			}
			catch (Exception e)
			{
				m_mediaExtractor.Release();
				m_mediaExtractor = null;
				LogError("ExtractorMediaPlayer.SetSource failed for " + url + "with exception " + e.Message);
				return null;
			}

			// A source with no tracks cannot yield a frame, so the extractor is released and null
			// is returned.
			if (m_mediaExtractor.TrackCount == 0)
			{
				m_mediaExtractor.Release();
				m_mediaExtractor = null;
				LogError("ExtractorMediaPlayer.SetSource m_mediaExtractor.TrackCount == 0 for " + url);
				return null;
			}

			m_mediaExtractor.OnStartThread();

			// select all the tracks (types are found later)
			DecoderState decoderState = null;

			OutputSurface outputSurface = null;

			for (int i = 0; i < m_mediaExtractor.TrackCount; i++)
			{
				var mediaFormat = m_mediaExtractor.GetTrackFormat(i);
				var mime = mediaFormat.GetString(MediaFormat.KeyMime);

				// Tracks whose MIME type starts with video/ are selected and given a decoder;
				// other tracks stay unselected.
				if (mime.StartsWith("video/"))
				{
					m_videoWidth = mediaFormat.GetInteger(MediaFormat.KeyWidth);
					m_videoHeight = mediaFormat.GetInteger(MediaFormat.KeyHeight);
					m_mediaExtractor.SelectTrack(i);

					var decoder = MediaCodec.CreateDecoderByType(mime);

					// create an output surface decode a single frame
					decoderState = new DecoderState(decoder);
					decoderState.m_isVideo = true;

				    VideoOrientation videoOrientaion = new VideoOrientation(videoOrientationEnum);
				    // The surface takes the track size after the orientation transform; Abs keeps
				    // both sizes positive whatever sign the transformed point has.
				    System.Windows.Point newDimension = videoOrientaion.GetTransformedSize(new System.Windows.Size(m_videoWidth, m_videoHeight));
				    int newWidth = (int) System.Math.Abs(newDimension.X);
				    int newHeight = (int) System.Math.Abs(newDimension.Y);

                    outputSurface = new OutputSurface(newWidth, newHeight);
					// The FrameAvailable handler quits the looper, which ends the Looper.Loop call
					// in the render step.
					outputSurface.FrameAvailable += OutputSurface_FrameAvailable;
					var surface = outputSurface.GetSurface();


					bool success = false;
					// Configure is retried every second while it fails for a transient reason
					// (the codec's resources busy); any other failure ends the call with no image.
					while (!success)
					{
						try
						{
							decoder.Configure(mediaFormat, surface, null, 0);
							success = true;
						}
						catch (MediaCodec.CodecException e) when (e.IsTransient)
						{
							success = false;
							System.Threading.Thread.Sleep(1000);
						}
					}

					// For buffer sources the duration comes from the extractor and the position is
					// shifted by VideoSpanIn before seeking; file sources take the duration from
					// the track format, converted from microseconds to reference time.
					if (useBufferExtractor)
					{
						m_videoDuration = m_mediaExtractor.NativeVideoDuration;
						position += m_mediaExtractor.VideoSpanIn;
					}
					else
					{
						m_videoDuration = ExtractorMediaPlayer.USecsToReferenceTime(mediaFormat.GetLong(MediaFormat.KeyDurationUs));
					}
					decoderState.m_duration = m_videoDuration;

					// decoder now owned by VideoInfo decoderState
					m_videoDecoderState = decoderState;

				}
			}

			// No video track means no decoder, so null is returned.
			if (decoderState == null)
			{
				return null;
			}
			decoderState.Start();

			// Seeking to the sync sample at or before the position lets decoding start from a key
			// frame; frames that are late for the position are released unrendered in
			// RenderVideoAndReleaseOutputBuffer.
			m_mediaExtractor.SeekToRaw(position, SeekMode.AbsolutePrevSync);

			do
			{
				DequeueInputBuffers(decoderState);

				// read bytes from the source into the temp buffer
				var readEOS = ReadSampleDataToTempBufferAndHandleEOS(decoderState);

				// and then enqueue one to the decoder
				var queueResult = true;
				// Temp buffers are handed to free decoder input buffers until either kind runs
				// out.
				while (queueResult)
				{
					queueResult = QueueInputBufferFromTempBuffer(decoderState);
				}

				bool hasOutput = true;
				bool consumedOutput = false;
				// Output is drained while RenderVideoAndReleaseOutputBuffer finds a buffer to
				// consider; a late frame is dropped and the next one tried.
				while (hasOutput)
				{
					DequeueOutputBuffer(decoderState);

					consumedOutput = false;
					var rendered = RenderVideoAndReleaseOutputBuffer(decoderState, position, out consumedOutput);
					// No output to consider: back to feed the decoder its next sample.
					hasOutput = consumedOutput;
					if (rendered)
					{
						// Loop blocks until the FrameAvailable handler quits it; the frame is then
						// awaited, drawn and copied to a bitmap, which also ends the outer loop.
						Android.OS.Looper.Loop();

						outputSurface.AwaitNewImage();
						outputSurface.DrawImage(true);
						imageBitmap = outputSurface.CreateBitmap();
						break;
					}
				}
			} while (imageBitmap == null);

			// Extractor, decoder and surface are released only once a bitmap exists; an exception
			// in the loop goes up to DoExtractImage instead.
			m_mediaExtractor.Release();
			m_mediaExtractor = null;

            decoderState.Reset(true);
            decoderState = null;
            m_videoDecoderState = null;

			outputSurface.FrameAvailable -= OutputSurface_FrameAvailable;
			outputSurface.Release();
			outputSurface= null;

			return imageBitmap;
		}

		private void OutputSurface_FrameAvailable(OutputSurface outputSurface)
		{
			Android.OS.Looper.MyLooper().Quit();
		}

		private bool ReadSampleDataToTempBufferAndHandleEOS(DecoderState decoderState)
		{
			// A SampleTrackIndex of -1 means the extractor has no more samples, so end of stream
			// is recorded on the decoder state.
			var trackIndex = m_mediaExtractor.SampleTrackIndex;
			bool readEOS = false;

			if (trackIndex == -1)
			{
				readEOS = true;
				bool eosReached;
				long maxSampleTime;
				decoderState.GetEosReachedAndMaxSampleTime(out eosReached, out maxSampleTime);

				decoderState.SetEosReached();
			}

			var tempBufferAvailable = false;
			const int MAX_TEMP_BUFFERS = 10;
			var tempBufferCount = decoderState.TempBufferCount;
			// Reading pauses while 10 or more temp buffers are waiting, which limits how far the
			// extractor runs ahead of the decoder.
			tempBufferAvailable = tempBufferCount >= MAX_TEMP_BUFFERS;

			// read a source bytes into the temp buffer
			if (!tempBufferAvailable && !readEOS)
			{
				readEOS = ReadSampleDataToTempBuffer(decoderState);
			}
			return readEOS;
		}


		private void DequeueInputBuffers(DecoderState decoderState)
		{
			var decoderType = this.decoderType;
			int inputBufferIndex = 0;
			const long WAIT_FOR_INPUT_BUFFER = 0;
			// Dequeues with zero timeout until the decoder reports no free input buffer;
			// DecoderState keeps the indices so QueueInputBufferFromTempBuffer can pair them with
			// temp buffers.
			do
			{
				try
				{
					inputBufferIndex = decoderState.DequeueInputBuffer(WAIT_FOR_INPUT_BUFFER);
				}
				catch (Exception ) // usually trans failure
				{
					inputBufferIndex = -1;
					throw;
				}
			}	while (inputBufferIndex >= 0);
		}

		private bool ReadSampleDataToTempBuffer(DecoderState decoderState)
		{
			bool eosReached;
			long maxSampleTime;
			decoderState.GetEosReachedAndMaxSampleTime(out eosReached, out maxSampleTime);
			if (eosReached)
			{
				return true;
			}

			int sampleSize = 0;
			if (m_byteBuffer == null)
			{
				m_byteBuffer = ByteBuffer.Allocate(m_byteBufferSize);
			}

			// One buffer is reused for every sample; Rewind resets its position before each read.
			m_byteBuffer.Rewind();
			bool bSuccess = true;
			do
			{
				try
				{
					sampleSize = m_mediaExtractor.ReadSampleData(m_byteBuffer, 0);
					bSuccess = true;
				}
				catch(System.Exception)
				{
					m_byteBufferSize += 50000;
					if (m_byteBufferSize > 20000000)
					{
						throw new MediaComponentException("m_byteBufferSize > 2000000");
					}

					m_byteBuffer = ByteBuffer.Allocate(m_byteBufferSize);
					bSuccess = false;
				}
			} while(bSuccess == false);

			if (sampleSize <= 0)
			{
				return true;
			}

			var sampleTime = m_mediaExtractor.NativeSampleTime;
			var sampleFlags = m_mediaExtractor.SampleFlags;
			var sampleDuration = decoderState.m_sampleDuration;

			// Only the Sync flag is carried into the temp buffer; other sample flags are dropped.
			var tempBuffer = decoderState.AddTempBuffer(sampleTime, m_byteBuffer, sampleSize, (sampleFlags & MediaExtractorSampleFlags.Sync) != 0 ? MediaExtractorSampleFlags.Sync : 0);

			decoderState.GetEosReachedAndMaxSampleTime(out eosReached, out maxSampleTime);

			// End of stream is reported when Advance fails or the next sample belongs to no
			// selected track.
			var haveMoreData = m_mediaExtractor.Advance();
			if (!haveMoreData)
			{
				return true;
			}

			if (m_mediaExtractor.SampleTrackIndex < 0)
			{
				return true;
			}

			return false;
		}

		// return true to loop
		private bool QueueInputBufferFromTempBuffer(DecoderState decoderState)
		{
			TempBuffer tempBuffer = null;
			var inputBufferIndex = -1;
			// Needs both a waiting temp buffer and a free input buffer; false ends the caller's
			// queue loop.
			var haveBuffers = decoderState.DequeueTempBufferAndInputBufferIndex(out tempBuffer, out inputBufferIndex);
			if (!haveBuffers)
			{
				return false;
			}

			bool eosReached;
			long maxSampleTime;
			decoderState.GetEosReachedAndMaxSampleTime(out eosReached, out maxSampleTime);

			var sampleTimeLog = tempBuffer.m_sampleTime;
			// Temp buffers hold sample times in reference time, converted back to microseconds for
			// the decoder.
			var sampleTime = ExtractorMediaPlayer.ReferenceTimeToUSecs(tempBuffer.m_sampleTime);
			var sampleSize = tempBuffer.m_size;

			tempBuffer.CopyTo(decoderState.m_inputBuffers[inputBufferIndex]);

			decoderState.ReleaseTempBuffer(tempBuffer);
			tempBuffer = null;

			var flags = MediaCodecBufferFlags.None;

			// Once end of stream is known, the sample whose time equals the largest sample time
			// carries EndOfStream so the decoder emits its remaining frames.
			if (eosReached && sampleTimeLog == maxSampleTime)
			{
				flags = MediaCodecBufferFlags.EndOfStream;
			}

			try
			{
				decoderState.m_decoder.QueueInputBuffer(inputBufferIndex, 0, sampleSize, sampleTime, flags);
			}
			catch (Exception)
			{
				throw;
			}

			return true;
		}

		// return index if a buffer with data was dequeued
		private int DequeueOutputBuffer(DecoderState decoderState)
		{
			var bufferInfo = decoderState.GetBufferInfo();
			// Zero timeout makes the call return at once, with a negative status when no output is
			// ready.
			var timeoutUs = 0; // no wait

			int outputBufferIndex = (int)MediaCodecInfoState.TryAgainLater;
			try
			{
				outputBufferIndex = decoderState.m_decoder.DequeueOutputBuffer(bufferInfo, timeoutUs);
			}
			catch (Exception)
			{
				throw;
			}
			// A decoded buffer is recorded in the decoder state for
			// RenderVideoAndReleaseOutputBuffer to pick up.
			if (outputBufferIndex >= 0)
			{
				decoderState.AddOutputBuffer(outputBufferIndex, bufferInfo);
				return outputBufferIndex;
			}
			MediaCodecInfoState outputInfoState = (MediaCodecInfoState)outputBufferIndex;
			switch (outputInfoState)
			{
			case MediaCodecInfoState.TryAgainLater:                 // -1
				break;

			// OutputBuffersChanged makes the cached output buffer array stale, so it is refreshed.
			case MediaCodecInfoState.OutputBuffersChanged:          // -3
				decoderState.RefreshOutputBuffers();
				break;

			case MediaCodecInfoState.OutputFormatChanged:           // -2
				break;

			default:
				break;
			}
			return outputBufferIndex;
		}

		// set consumedOutputBuffer to true if the output was considered
		// only returns true here (at least until we output audio)
		private bool RenderVideoAndReleaseOutputBuffer(DecoderState decoderState, long position, out bool bConsumedOutputBuffer)
		{
			bConsumedOutputBuffer = false;
			OutputBufferState outputBufferState = decoderState.PeekOutputBuffer();
			if (outputBufferState == null)
			{
				return false;
			}

			bConsumedOutputBuffer = true;

			bool eosReached;
			long maxSampleTime;
			decoderState.GetEosReachedAndMaxSampleTime(out eosReached, out maxSampleTime);
			// After end of stream the position is clamped to the last sample time, so a position
			// past the video's end still yields the final frame.
			if (eosReached)
			{
				if (position > maxSampleTime)
				{
					position = maxSampleTime;
				}
			}

			var outputBufferIndex = outputBufferState.m_bufferIndex;
			var outputBufferInfo = outputBufferState.m_bufferInfo;

			var bufferTime = ExtractorMediaPlayer.USecsToReferenceTime(outputBufferInfo.PresentationTimeUs); // ie time to play this buffer
			var ticksPerFrame = AverageTimePerFrame;

			var bufferHalfFrameTime = bufferTime - ticksPerFrame / 12;
			var bufferOneAndHalfFrameTime = bufferHalfFrameTime + ticksPerFrame;
			if (bufferOneAndHalfFrameTime <= position) // more than half a frame late
			{
				// we couldn't decode in time - skip this frame
				decoderState.ReleaseOutputBuffer(outputBufferIndex, false);
			}
			else
			{
				// Releasing with render set to true sends the frame to the output surface, which
				// then raises FrameAvailable.
				decoderState.ReleaseOutputBuffer(outputBufferIndex, true);
				return true;
			}
			return false;
		}


		long AverageTimePerFrame
		{
			get
			{
				// The frame time defaults to 0.04 seconds (25 frames per second), replaced by
				// m_frameRate when valid, otherwise by the decoder's sample duration when
				// positive.
				var ticksPerFrame = TimeConversion.SecondsToReferenceTime(0.04);
				FrameRate frameRate = m_frameRate;

				if (frameRate.IsValid)
				{
					ticksPerFrame = frameRate.AverageTimePerFrameRoundedAsLong;
				}
				else
				{
					// try and get a frame rate from mediaCodec
					if ((m_videoDecoderState != null) && (m_videoDecoderState.m_sampleDuration > 0))
					{
						ticksPerFrame = m_videoDecoderState.m_sampleDuration;
					}
				}

				return ticksPerFrame;
			}
		}

		private void LogInfo(string format, params object[] args)
		{
		}

		[System.Diagnostics.Conditional("DEBUG")]
		private void Log(string format, params object[] args) // internal log with same format as Debug.WriteLine
		{
			string msg = string.Format(format, args);
			Logger.LogInfo("ImageExtractor " + msg);
		}
		/// <summary>
		/// Errors go both to the component Logger, prefixed with ERROR, and to the Android log
		/// under the ImageExtractor tag.
		/// </summary>
		private void LogError(string format, params object[] args) // internal log with same format as Debug.WriteLine
		{
			string msg = string.Format(format, args);
			string error = "ERROR " + msg;

			Logger.LogError("ImageExtractor " + error);
			Android.Util.Log.Error("ImageExtractor", msg);
		}
	}
}
