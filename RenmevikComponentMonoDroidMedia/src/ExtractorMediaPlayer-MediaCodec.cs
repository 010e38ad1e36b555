using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Android.Media;
using Java.Nio;
using Android.Runtime;
using Renmevik.Common;
using Renmevik.Component.Media;
using Android.Content;
using Android.Net;

namespace Renmevik.Component.MonoDroidMedia
{
	/// <summary>
    /// A simple media player based on the Android MediaExtractor and MediaCodec APIs
    /// </summary>
    public partial class ExtractorMediaPlayer : IMediaPlayerInternal
    {
        public class ErrorEventArgs : EventArgs
        {
            public enum ErrorCodeEnum
            {
                /// <summary>
                /// Unknown error.
                /// </summary>
                Unknown,
                /// <summary>
                /// Fatal error. The player session has to be closed.
                /// </summary>
                Fatal,
                /// <summary>
                /// The specified url is invalid.
                /// </summary>
                InvalidUrl,
                /// <summary>
                /// An InvalidProgramException occurred.
                /// </summary>
                InvalidProgramException
            }

            private ErrorCodeEnum m_errorCode;
            public ErrorCodeEnum ErrorCode
            {
                get { return m_errorCode; }
            }

            private Exception m_error;
            public Exception Error
            {
                get { return m_error; }
            }

            public ErrorEventArgs(ErrorCodeEnum errorCode)
            {
                m_errorCode = errorCode;
            }

            public ErrorEventArgs(ErrorCodeEnum errorCode, Exception error)
            {
                m_errorCode = errorCode;
                m_error = error;
            }
        }

        public event EventHandler<MediaFailedException> MediaFailed;
        public event EventHandler MediaPrepared;
        public event EventHandler<InternalState> StateChanged;
        public event EventHandler EndOfStreamReached;
        public event EventHandler VideoPositionChanged;
        public event VideoEventHandler DownloadProgressChanged;
		public event EventHandler PositioningModeChanged;

		/// <summary>
		/// Indicates the player's position when it was last set by one of the extractor calls. The position
		/// includes the current span in.
		/// </summary>
		private long m_extractorPosition = -1;

		/// <summary>
		/// The position the video renderer had last rendered. This timestamp includes the current span in if it exists.
		/// </summary>
		private long m_videoRendererPosition = -1;

        /// <summary>
        /// The position the video renderer had last rendered. This timestamp does not always include the current span in.
        /// </summary>
        private long m_uncorrectedVideoRendererPosition = -1;

        /// <summary>
        /// The starting timestamp for the sample the video renderer had last rendered.
        /// </summary>
        private long m_videoRendererPositionSampleStart = -1;

		/// <summary>
		/// The ending timestamp for the sample the video renderer had last rendered.
		/// </summary>
		private long m_videoRendererPositionSampleEnd = -1;

		/// <summary>
		/// The position the audio track had when the player was last set in Playing state, or -1. This
        /// timestamp includes the current span in if it exists.
		/// </summary>
		private long m_videoBasePosition = -1;

        /// <summary>
        /// The position to seek to, including the current span-in timestamp offset.
        /// </summary>
        private long m_seekToPosition = -1;

        /// <summary>
        /// The position to go to next, including the current span-in timestamp offset, or -1.
        /// </summary>
        private long m_stepToPosition = -1;

        /// <summary>
        /// The last time (device time) the player was set in Playing state, or -1.
        /// </summary>
        private long m_playStartTime = -1;

        /// <summary>
        /// The last time a video sample was rendered.
        /// </summary>
        private long m_videoRenderTicks = -1;

        /// <summary>
        /// The last note audio track position when the player was set in Playing state, or -1.
        /// This position does not include the current video span in.
        /// </summary>
        private long m_playStartAudioTrackPosition = -1;

        /// <summary>
        /// The position to jog to within a span (= excluding the begin of the timespan), including the current span-in timestamp offset, or -1.
        /// </summary>
        private long m_joggingToPosition = -1;

        /// <summary>
        /// The timestamp of the first released video sample, including the current span-in timestamp offset, or -1
        /// if nothing has been rendered yet.
        /// </summary>
        private long m_firstReleasedVideoSampleTime = -1;

        /// <summary>
        /// The timestamp of the last released video sample, including the current span-in timestamp offset, or -1
        /// if nothing has been rendered yet.
        /// </summary>
        private long m_lastReleasedVideoSampleTime = -1;

		/// <summary>
		/// The starting timestamp of the last released video sample, including the current span-in timestamp offset, or -1
		/// if nothing has been rendered yet.
		/// </summary>
		private long m_lastReleasedVideoSampleStart = -1;
		
        /// <summary>
        /// The ending timestamp of the last released video sample, including the current span-in timestamp offset, or -1
        /// if nothing has been rendered yet.
        /// </summary>
        private long m_lastReleasedVideoSampleEnd = -1;

        /// <summary>
        /// True if at least one video sample has been rendered since the player has been created, or
        /// Jogging or Outpointing with Exact mode stopped.
        /// </summary>
        private bool m_hasRenderedAtLeastOneVideoSample = true;

        /// <summary>
        /// The position to jog to next. The position will become the jogging-to position once at least
        /// one video sample has been rendered after the last seek.
        /// </summary>
        private long m_pendingJoggingToPosition = -1;

        /// <summary>
        /// The position we last successfully seeked to using the MediaExtractor, including the current
        /// span-in timestamp offset, or -1 if no seek has been performed.
        /// </summary>
        private long m_extractorSeekToPosition = -1;

        /// <summary>
        /// If false, then we are currently rendering video frames that were already rendered before an interrupt. True before an interrupt.
        /// </summary>
        private bool m_mustRenderFramesDuringCatchup = true;

		/// <summary>
        /// The position corresponding to the start time of the first audio sample including the possible span in position.
		/// </summary>
        private long m_audioBasePosition = -1;

        /// <summary>
        /// Optional additional span in position corresponding to the current span in used when the audio base position is not defined.
        /// This happens for instance when the span in of the video does not line with the first audio sample (that is always the case).
        /// </summary>
        private long m_spanInAudioBasePosition = -1;

        /// <summary>
        /// The audio position of the last written audio sample, including the possible span in position.
        /// </summary>
        private long m_maxAudioTrackWrittenPosition = -1;

        /// <summary>
        /// The number of silence bytes written after the last audio sample. -1 if not applicable.
        /// </summary>
        private int m_totalSilenceBytesWrittenAfterAudioLastSampleReached = -1;

        /// <summary>
        /// The volume level. 1 = unmuted, 0 = muted.
        /// </summary>
        private float m_volume = 1f; 

		/// <summary>
		/// If true, this player is currently performing synchronous jogging, and internal means
		/// are used to prevent jogging at a speed higher than two frames per second.
		/// </summary>
		private bool m_limitJoggingSpeed = true;

        /// <summary>
		/// Used to indicate the time of the last jog by stepping event to determine
		/// when the player can switch back to normal playback mode.
		/// </summary>
		private LastActionDispatcherTimer m_endJoggingTimer = new LastActionDispatcherTimer();

        /// <summary>
        /// The position of the last seek.
        /// </summary>
        private long m_lastSeekToPosition = -1;

        /// <summary>
        /// The audio latency in reference time units that is used to synchronize audio and video.
        /// </summary>
        private static long MinAudioLatency = TimeConversion.SecondsToReferenceTime(0.1);
        private static long MaxAudioLatency = TimeConversion.SecondsToReferenceTime(0.35);
        private long m_audioLatency = TimeConversion.SecondsToReferenceTime(0.2);

		private static int g_nextId = 0;

        private static int m_audioTrackCount = 0;

        private int m_videoTrackIndex = -1; // -1 means unknown track index because it has not been set yet
        private int m_audioTrackIndex = -1; // -1 means unknown track index because it has not been set yet
        private int m_byteBufferSize = 800000;

        private long[] m_catchupTicks = new long[10];

        private float m_audioTrackVolume = 1f; 

        /// <summary>
        /// The last audio position written to the console by LogAudioTime.
        /// </summary>
        private long m_lastAudioTimeForLogging = -1;

        /// <summary>
        /// Measures the keyframe spacing of the video track by seeking to the sync sample at or
        /// before the span in, then to the next sync sample after it. The default of 1.2 seconds
        /// stays when no video track exists or the measured gap is not above 1 ms.
        /// </summary>
        private void ComputeVideoKeyFrameInterval ()
        {
            m_videoKeyFrameInterval = TimeConversion.SecondsToReferenceTime (1.2);

            bool found = false;

            for (int i = 0; i < m_mediaExtractor.TrackCount; i++)
            {
                var format = m_mediaExtractor.GetTrackFormat(i);
                var mime = format.GetString(MediaFormat.KeyMime);
                if (mime.StartsWith("video/"))
                {
                    m_mediaExtractor.SelectTrack (i);
                    found = true;
                    break;
                }
            }
            if (!found)
                return;

            DateTime t0 = DateTime.UtcNow;

            // set the position on spanIn because when we are coming back from app sleep, m_mediaExtractor.NativeSampleTime will return garbage value
            var offset = m_mediaExtractor.VideoSpanIn;
            m_mediaExtractor.SeekToRaw (offset, SeekMode.AbsolutePrevSync);

            int trackIndex = m_mediaExtractor.SampleTrackIndex;
            var position1 = m_mediaExtractor.NativeSampleTime;
            // The +100 reference units push the target just past the current sync sample, so
            // AbsoluteNextSync lands on the following keyframe instead of returning the same one.
            m_mediaExtractor.SeekToRaw (position1 + 100, SeekMode.AbsoluteNextSync);
            var position2 = m_mediaExtractor.NativeSampleTime;
            var interval = position2 - position1;

            DateTime t1 = DateTime.UtcNow;
            LogInfo("ComputeVideoKeyFrameInterval: pos0={0} pos1={1} interval={2}   time to compute that={3}sec", RefToSec(position1), RefToSec(position2), RefToSec(interval), (t1-t0).TotalSeconds);

            // A gap of 1 ms or less means both seeks returned the same sample (for example a
            // single-keyframe stream), so the default interval is kept.
            if (interval > TimeConversion.SecondsToReferenceTime(0.001))
            {
                m_videoKeyFrameInterval = interval;
            }
            // The potential interval is 1.8 times the measured one. For example, a 2 s keyframe
            // gap gives 3.6 s. It is the margin used to decide whether a jog target is still
            // reachable without a flush.
            m_potentialVideoKeyFrameInterval = (long)(1.8*m_videoKeyFrameInterval);
        }

        /// <summary>
        /// Selects every audio and video track, creates and configures one decoder per track, and
        /// starts them. Returns true when the extraction thread must exit (an exit was requested or
        /// no track was found), and false when decoding can begin. An unsupported codec throws
        /// MediaComponentException.
        /// </summary>
        private bool PrepareExtractorAndDecoders()
        {
            m_audioDecoderState = null;
            m_videoDecoderState = null;
            m_videoTrackIndex = -1;
            m_audioTrackIndex = -1;
            m_videoDuration = -1;
            m_audioDuration = -1;
            m_duration = long.MaxValue;


            // This must run before the track loop, because it selects the video track and seeks
            // the extractor itself.
            ComputeVideoKeyFrameInterval ();

            var exitRequested = HandleErrorAndExtractionExitRequest();
            if (exitRequested)
				return true;

            m_mediaExtractor.BeforePrepareDecoders();

            for (int i = 0; i < m_mediaExtractor.TrackCount; i++)
            {
                var format = m_mediaExtractor.GetTrackFormat(i);
                var mime = format.GetString(MediaFormat.KeyMime);
                if (mime.StartsWith("video/"))
                {
                    m_mediaExtractor.SelectTrack(i);
                    m_videoTrackIndex = i;

                    MediaCodec codec = null;
                    try
                    {
                        codec = MediaCodec.CreateDecoderByType(mime);
                    }
                    catch
                    {
                        throw new MediaComponentException(string.Format("Video tracks of format {0} are not supported.", mime));
                    }

                    bool configOk = false;
                    // Configuring against the surface is retried every 500 ms until it succeeds,
                    // for instance while the surface is not yet usable. The loop only ends early
                    // through an exit request, which releases the half-built codec.
                    while (!configOk)
                    {
                        try
                        {
                            codec.Configure(format, m_surfaceWrapper.Surface, null, MediaCodecConfigFlags.None);
                            configOk = true;
                        }
                        catch (Exception)
                        {
                            var exitRequested_ = HandleErrorAndExtractionExitRequest();
                            if (exitRequested_)
                            {
                                try
                                {
                                    codec.Release();
                                }
                                catch (Exception)
                                {
                                    // ignore the exception
                                }
                                return true;
                            }
                            configOk = false;
                            Thread.Sleep(500);
                        }
                    }

                    var decoderState = new DecoderState (codec);
					decoderState.m_isVideo = true;
					m_decoderStateMap.Add (i, decoderState	);

                    m_videoWidth  = format.GetInteger(MediaFormat.KeyWidth);
                    m_videoHeight = format.GetInteger(MediaFormat.KeyHeight);

                    // For sources with a variable duration, the format duration is not used. The
                    // durations stay at -1, and the duration properties ask the extractor instead.
                    if (!m_mediaExtractor.HasVariableDuration)
                    {
                        m_videoDuration = USecsToReferenceTime(format.GetLong(MediaFormat.KeyDuration));
                        m_duration = System.Math.Min(m_duration, m_videoDuration);
                        decoderState.m_duration = m_videoDuration;
                    }
                    else
                    {
                        m_videoDuration = -1;
                        decoderState.m_duration = -1;
                    }
                    if (m_frameRate.IsValid)
                    {
                        decoderState.m_sampleDuration = m_frameRate.AverageTimePerFrameRoundedAsLong;
                    }

                    m_videoDecoderState = decoderState;
                }
                else if (mime.StartsWith("audio/"))
                {
                    m_mediaExtractor.SelectTrack(i);
                    m_audioTrackIndex = i;

                    MediaCodec codec = null;
                    try
                    {
                        codec = MediaCodec.CreateDecoderByType(mime);
                        codec.Configure(format, null, null, MediaCodecConfigFlags.None);
                    }
                    catch
                    {
                        throw new MediaComponentException(string.Format("Audio tracks of format {0} are not supported.", mime));
                    }
                    m_audioSampleRate   = format.GetInteger(MediaFormat.KeySampleRate);
                    m_audioChannelCount = format.GetInteger(MediaFormat.KeyChannelCount);

                    var decoderState = new DecoderState (codec);
					decoderState.m_isVideo = false;
					m_decoderStateMap.Add (i, decoderState);

                    if (!m_mediaExtractor.HasVariableDuration)
                    {
                        m_audioDuration = USecsToReferenceTime (format.GetLong (MediaFormat.KeyDuration));
                        m_duration = System.Math.Min (m_duration, m_audioDuration);
                        decoderState.m_duration = m_audioDuration;
                    }
                    else
                    {
                        m_audioDuration = -1;
                        decoderState.m_duration = -1;
                    }

                    m_audioDecoderState = decoderState;
                }
            }
            // The audio duration is capped at the video duration, so audio end-of-stream handling
            // never waits past the last video frame.
            if (m_videoDecoderState != null && m_audioDecoderState != null && m_audioDecoderState.m_duration > m_videoDecoderState.m_duration)
            {
                m_audioDecoderState.m_duration = m_videoDecoderState.m_duration;
            }

            if (m_decoderStateMap.Count == 0) // = no audio and no video track available
                return true;

            exitRequested = HandleErrorAndExtractionExitRequest();
			if (exitRequested)
				return true;

            foreach (DecoderState decoderState in m_decoderStateMap.Values)
            {
                decoderState.Start ();
            }

            return false;
        }

        /// <summary>
        /// Drains the decoder's free input buffers until none is left, checking the flush request
        /// after each one. Returns true when a flush was handled, so the caller restarts its loop
        /// on the flushed decoder.
        /// </summary>
        private bool DequeueInputBuffers(DecoderState decoderState, long timeOutInUSecs)
        {
            char prefix = decoderState.m_isVideo ? 'V' : 'A';

            int inputBufferIndex = 0;
            while (inputBufferIndex >= 0)
            {
                try
                {
                    inputBufferIndex = decoderState.DequeueInputBuffer(timeOutInUSecs);
                    if (!decoderState.m_isVideo)
                    {
                    	var exitRequested = HandleAudioFlushRequest();
						if (exitRequested)
							return true;
                    }
                    else
                    {
                    	var exitRequested = HandleVideoFlushRequest();
						if (exitRequested)
							return true;	
                    }
				}
                catch (Exception)
                {
                	inputBufferIndex = -1;
				    throw;
				}
			}

			return false;
		}
		
        /// <summary>
        /// Reads the current extractor sample into the decoder's temp queue. The shared byte buffer
        /// grows in 50,000-byte steps while ReadSampleData throws, up to a 20,000,000-byte ceiling.
        /// Returns true when the extractor has no more data.
        /// </summary>
        private bool ReadSampleDataToTempBuffer(DecoderState decoderState)
        {
            char prefix = decoderState.m_isVideo ? 'V' : 'A';

            bool isEosReached;
            long maxSampleTime;
            decoderState.GetEosReachedAndMaxSampleTime(out isEosReached, out maxSampleTime);
            int receivedSize = 0;
            if (m_byteBuffer == null)
            {
                m_byteBuffer = ByteBuffer.Allocate (m_byteBufferSize);
            }
            m_byteBuffer.Rewind();

            bool done = true;
            do
            {
                try
                {
                    receivedSize = m_mediaExtractor.ReadSampleData (m_byteBuffer, 0);
                    done = true;
                }
                catch (Exception)
                {
                    // The method ReadSampleData could throw an exception with the byte buffer being too small.
                    // In this case re-allocate the byte buffer and try again.
                    m_byteBufferSize += 50000;
                    if (m_byteBufferSize > 20000000)
                        throw new MediaComponentException ("m_byteBufferSize > " + "20000000");

                    m_byteBuffer = ByteBuffer.Allocate (m_byteBufferSize);
                    done = false;
                }
            } while (!done);

            if (receivedSize <= 0)
            {
                // The condition here implicitly assumes that a stream reaches its "real" EOS only when requested
                // to by the extractor seek method.
                return true;
            }

            long sampleTime = m_mediaExtractor.NativeSampleTime;
            m_extractorPosition = sampleTime;
            MediaExtractorSampleFlags sampleFlags = m_mediaExtractor.SampleFlags;
            var isVideo = decoderState.m_isVideo;
            var oldSampleDuration = decoderState.m_sampleDuration;
            // AddTempBuffer can update the decoder's duration and sample duration. The checks
            // below copy any such change into the player-wide fields.
            TempBuffer tempBuffer = decoderState.AddTempBuffer(sampleTime, m_byteBuffer, receivedSize, sampleFlags);
            if (decoderState.m_isVideo)
            {
                if (decoderState.m_duration != m_videoDuration && decoderState.m_duration > 0)
                {
                    m_videoDuration = decoderState.m_duration;
                }
            }
            else
            {
                if (decoderState.m_duration != m_audioDuration && decoderState.m_duration > 0)
                {
                    m_audioDuration = decoderState.m_duration;
                }
            }
            if (decoderState.m_sampleDuration != oldSampleDuration && decoderState.m_sampleDuration > 0 && decoderState.m_isVideo)
            {
                // The frame rate is rebuilt from the observed sample duration: reference units per
                // second over units per frame.
                m_frameRate = new Renmevik.Component.Media.FrameRate((int)TimeConversion.ReferenceTimeUnitsPerSecond, (int)decoderState.m_sampleDuration);
            }

            decoderState.GetEosReachedAndMaxSampleTime(out isEosReached, out maxSampleTime);

            bool sampleAvailable = m_mediaExtractor.Advance();
            if (! sampleAvailable)
            {
                // The condition here implicitly assumes that a stream reaches its "real" EOS only when requested
                // to by the extractor seek method.
                return true;
            }
            return false;
        }

		/// <summary>
		/// Moves one temp buffer into a free codec input buffer. Returns false when either a temp
		/// buffer or an input index is missing, which ends the caller's queue loop.
		/// </summary>
		private bool QueueInputBufferFromTempBuffer (DecoderState decoderState)
		{
			char prefix = decoderState.m_isVideo ? 'V' : 'A';

			TempBuffer tempBuffer = null;
			int inputBufferIndex = -1;
			bool queueInputBufferIndexAvailable = decoderState.DequeueTempBufferAndInputBufferIndex (out tempBuffer, out inputBufferIndex);
			if (! queueInputBufferIndexAvailable)
			{
				// Returning false here is ok because this method is always called again until queueInputBufferIndexAvailable
                return false;
            }

            bool isEosReached;
            long maxSampleTime;
            decoderState.GetEosReachedAndMaxSampleTime(out isEosReached, out maxSampleTime);
            long sampleTime = tempBuffer.m_sampleTime;
            long sampleTimeUSecs = ReferenceTimeToUSecs(tempBuffer.m_sampleTime);
            int sampleSize = tempBuffer.m_size; // -1 means eos
            MediaCodecBufferFlags bufferFlags = MediaCodecBufferFlags.None;
            tempBuffer.CopyTo(decoderState.m_inputBuffers[inputBufferIndex]);
            decoderState.ReleaseTempBuffer(tempBuffer);
            tempBuffer = null;

            // The end-of-stream flag goes only on the sample whose time equals the recorded
            // maximum sample time, once end of stream has been reached.
            if (isEosReached && sampleTime == maxSampleTime)
            {
                bufferFlags = MediaCodecBufferFlags.EndOfStream;
            }

            try
            {
                decoderState.m_decoder.QueueInputBuffer(inputBufferIndex, 0, sampleSize, sampleTimeUSecs, bufferFlags);
            }
            catch (Exception)
            {
            	throw;
            }
            return true;
        }

		/// <summary>
		/// Polls one output buffer without waiting. A non-negative index is recorded in the decoder
		/// state. A negative value is a MediaCodec status that the caller's loop tests.
		/// </summary>
		private int DequeueOutputBuffer(DecoderState decoderState)
		{
			char prefix = decoderState.m_isVideo ? 'V' : 'A';

            var info = decoderState.GetBufferInfo();
            var timeoutUs = 0L;
            int outerIndex = -1;
            try
            {
                outerIndex = decoderState.m_decoder.DequeueOutputBuffer(info, timeoutUs);
            }
            catch (Exception)
            {
                throw;
            }
            if (outerIndex >= 0)
            {
                decoderState.AddOutputBuffer(outerIndex, info);
                return outerIndex;
            }

            MediaCodecInfoState codecInfoState = (MediaCodecInfoState)outerIndex;
            if (codecInfoState == MediaCodecInfoState.OutputBuffersChanged)
            {
                // "The output buffers have changed, the client must refer to the new output buffers."
                decoderState.RefreshOutputBuffers();
            }

            return outerIndex;
		}

		/// <summary>
		/// Decides whether the head output buffer is rendered, dropped or kept for later, by
		/// comparing its playback range to the target position. bOutputBufferAvailable is false
		/// only when no output buffer is queued. bDroppedSample is true when the buffer was
		/// consumed without being shown, so the caller tries the next one right away.
		/// </summary>
		private void RenderVideoAndReleaseOutputBuffer(DecoderState decoderState, long position, out bool bDroppedSample, out bool bOutputBufferAvailable)
		{
			bDroppedSample = false;
			bOutputBufferAvailable = false;
			
            var item = decoderState.PeekOutputBuffer();
            if (item == null)
            {
            	return;
			}
			
			bOutputBufferAvailable = true;
			
            // Get output buffer and buffer info
            bool isEosReached;
            long maxSampleTime;
            decoderState.GetEosReachedAndMaxSampleTime(out isEosReached, out maxSampleTime);
            // After end of stream, the target is clamped to the last sample, so the final frame is
            // still rendered when the position runs past it.
            if (isEosReached && position > maxSampleTime)
            {
                position = maxSampleTime;
            }
            int index = item.m_bufferIndex;
            var info = item.m_bufferInfo;
            var presentationTime = USecsToReferenceTime(info.PresentationTimeUs);
            var sampleTime = presentationTime;

            // resetAllowed is computed but not read in this method.
            bool resetAllowed = (info.Flags == MediaCodecBufferFlags.KeyFrame || m_firstReleasedVideoSampleTime < 0);

            long sampleStart = decoderState.m_minSampleTime;
			// Special case: if the extractor has been seeking to a sample prior to the first sample of the stream,
			// then make sure the beginning of the playback range starts at the beginning of the first sample. Otherwise,
			// we would possibly start playback at a position greater than the source film span in.
			if (m_extractorSeekToPosition >= 0 && m_extractorSeekToPosition < sampleStart)
			{
				sampleStart = m_extractorSeekToPosition;
			}
			// Before any frame has been released after a flush, the first frame is treated as
			// starting at the seek start. This way a seek that lands between keyframes still shows
			// it.
			if (m_firstReleasedVideoSampleTime < 0 && presentationTime > sampleStart)
			{
				presentationTime = sampleStart;
			}

			long sampleDuration = AverageTimePerFrame;
            // Each frame covers one frame duration, centred on its timestamp. For example, at 25
            // fps (400,000 reference units per frame), a frame at 10,000,000 covers 9,800,100 to
            // 10,200,100.
            long playbackRangeStart = presentationTime - sampleDuration/2 + 100; // +100 to avoid rounding errors
            long playbackRangeEnd = playbackRangeStart + sampleDuration; // we currently assume the next sample starts at the middle of the current one
			var isPlaying = m_internalState == InternalState.Playing;
			
			if (m_lastReleasedVideoSampleEnd >= 0 && m_lastReleasedVideoSampleEnd < playbackRangeStart)
            {
                // make sure two consecutive frames do not leave a gap between their time intervals
				long delta = playbackRangeStart - m_lastReleasedVideoSampleEnd;
			    playbackRangeStart = m_lastReleasedVideoSampleEnd;
			}
			// Backward jog, before anything is rendered: the decoded frame already lies past the
			// target, so it is shown anyway to end the jog instead of waiting for an earlier frame
			// that will never come.
			if (m_joggingDir != 0 && playbackRangeStart > position && !m_hasRenderedAtLeastOneVideoSample && !isPlaying)
            {
				// The frame starts after the requested timestamp.
				// This situation occurs for instance if all of the following are satisfied:
				// 1. Starting a paused jogging, the current frame is considered the requested position
				// 2. AudioPosition has not caught up with the position yet
				// 3. Jogging from the last frame (younger than the requested position) goes backwards.

				// Release the output buffer
				decoderState.ReleaseOutputBuffer(index, true);
				if (m_firstReleasedVideoSampleTime < 0)
				{
					m_firstReleasedVideoSampleTime = presentationTime;
				}
				m_lastReleasedVideoSampleTime  = presentationTime;
                m_lastReleasedVideoSampleStart = playbackRangeStart;
                m_lastReleasedVideoSampleEnd   = playbackRangeEnd;
                m_hasRenderedAtLeastOneVideoSample = true;
                m_hasRenderedAtLeastOneVideoSampleSinceInit = true;
				m_stepToPosition = -1; // Indicate completion of stepping
				
				// Register the episode of jogging as ended as soon as a frame is actually rendered to the screen
				m_videoRendererPosition = presentationTime;
                m_uncorrectedVideoRendererPosition = sampleTime;
                m_videoRendererPositionSampleStart = playbackRangeStart;
                m_videoRendererPositionSampleEnd = playbackRangeEnd;
				DispatchEndJogging(false);
				
                NotifyVideoPositionChanged();
				return; // Next frames will be rendered						
			}
			
			// The frame ends at or before the target while not playing. It is either shown as the
			// one frame-step result or dropped while decoding up to the target.
			if (playbackRangeEnd <= position && ! isPlaying)
            {
				if (m_joggingDir > 0 && (m_positioningMode == PositioningMode.FrameByFrame || m_positioningMode == PositioningMode.Exact && !m_hasRenderedAtLeastOneVideoSample))
                {
                	decoderState.ReleaseOutputBuffer (index, true);
                    m_hasRenderedAtLeastOneVideoSample = true;
                    m_hasRenderedAtLeastOneVideoSampleSinceInit = true;
					m_videoRendererPosition = presentationTime;
	                m_uncorrectedVideoRendererPosition = sampleTime;
                    m_videoRendererPositionSampleStart = playbackRangeStart;
	                m_videoRendererPositionSampleEnd = playbackRangeEnd;
                    if (m_positioningMode == PositioningMode.FrameByFrame)
                    {
                        StartEndJoggingTimer();
                    }
                    else
                    {
                        DispatchEndJogging(false);
                    }
					NotifyVideoPositionChanged();
				}
				else
				{
	                // just drop the frame
					decoderState.ReleaseOutputBuffer (index, false);

	                // if we need to jog backward, differentiate the fact that we are asleep or waiting somewhere else...
	                if (m_joggingDir < 0 && presentationTime + 2 * m_potentialVideoKeyFrameInterval < position)
	                {
	                    // we are here because we are waiting somewhere to reach a keyframe
	                    m_hasRenderedAtLeastOneVideoSample = true;
	                    m_hasRenderedAtLeastOneVideoSampleSinceInit = true;
	                    DispatchEndJogging(true);
	                }
	                else if (m_joggingDir != 0)
	                {
	                    StartEndJoggingTimer();
	                }
				}

                if (m_firstReleasedVideoSampleTime < 0)
                {
                    m_firstReleasedVideoSampleTime = presentationTime;
                }
                m_lastReleasedVideoSampleTime  = presentationTime;
                m_lastReleasedVideoSampleStart = playbackRangeStart;
                m_lastReleasedVideoSampleEnd   = playbackRangeEnd;
                bDroppedSample = true;
				return; // Next frames will be rendered					
				
			}
			
			// The target lies inside or past this frame's range, so the frame is due now. The
			// second clause catches frames that are late during playback.
			if (playbackRangeStart <= position || (playbackRangeEnd <= position && isPlaying))
            {
                // Render the frame now
				var ticks2 = m_playerClock.Ticks;

				// Playing and already past the frame's end: this is a catch-up.
				if (position >= playbackRangeEnd && isPlaying)
                {
					if (m_mustRenderFramesDuringCatchup)
                    {
	                    // This rendering is required during a short time where the player is waiting for a I-frame
	                    // In this situation the I-frame arrives exactly when we are trying to render the first
	                    // P-frames, so this could possibly cause an infinite loop. So to avoid the infinite loop, we
	                    // let the player catchup, but there will be a very brief flickering.
						decoderState.ReleaseOutputBuffer (index, true);
					}
					else if (! m_mustApplyCatchupDeblocking)
					{
						decoderState.ReleaseOutputBuffer (index, false);						
					}
					else
					{
						bool mustDeblock = false;
						// m_catchupTicks is a 10-slot ring of catch-up times. When the slot about
						// to be reused holds a tick less than 10,000,000 clock ticks old, 10
						// catch-ups happened within that span. Playback is then paused and resumed
						// 200 ms later to reset the decoders. The index is -1 until that restart
						// completes, which keeps the check off meanwhile.
						if (m_catchupIndex >= 0)
						{
							m_catchupTicks[m_catchupIndex] = ticks2;
							m_catchupCount++;
							var previousCatchupIndex = (m_catchupIndex + 1) % m_catchupTicks.Length;
							if (m_catchupCount >= m_catchupTicks.Length)
							{
								var catchupTick = m_catchupTicks[previousCatchupIndex];
								var deltaTicks = ticks2 - catchupTick;
								if (deltaTicks < 10 * 1000 * 1000)
								{
									mustDeblock = true;
								}
							}
							m_catchupIndex = previousCatchupIndex;
						}

						if (mustDeblock)
						{
							m_catchupIndex = -1;
							LogInfo("  V *--X {0} [{1}] catchup video      refpos={2}   eosReached={3}", 
								Renmevik.Common.TimeConversion.ReferenceTimeToSeconds (presentationTime), index, Renmevik.Common.TimeConversion.ReferenceTimeToSeconds (position), isEosReached);
							LogInfo("  V *--X ************** TOO MANY CATCHUPS IN LAST SECOND detected");
							// too many catchups in a short span. Do a full reset of the decoder
							ExtendedDispatcher.Dispatcher.BeginInvoke (new Action(() =>{
								LogInfo("  V *--X ************** TOO MANY CATCHUPS IN LAST SECOND before Pause");
								bool paused = this.Pause();
								if (paused)
								{
									ExtendedDispatcher.Dispatcher.TimedInvoke (200,new Action(() =>{
										LogInfo("  V *--X ************** TOO MANY CATCHUPS IN LAST SECOND before Play");
										this.Play();
										LogInfo("  V *--X ************** TOO MANY CATCHUPS IN LAST SECOND after Play");
										m_catchupIndex = 0;
									}));
								}
							}));
						}
						else
						{
							LogInfo("  V *--X {0} [{1}] catchup video      refpos={2}   eosReached={3}", 
								Renmevik.Common.TimeConversion.ReferenceTimeToSeconds (presentationTime), index, Renmevik.Common.TimeConversion.ReferenceTimeToSeconds (position), isEosReached);
							decoderState.ReleaseOutputBuffer (index, false);
						}
					}
					
                }
                else
                {
					// Waits at most 2 s so that an absent renderer cannot block the video thread
					// indefinitely.
					if (m_surfaceWrapper.TextureUpdatedEvent != null)
					{
						// wait until the previous frame has been taken by the renderer before releasing the next one
						m_surfaceWrapper.TextureUpdatedEvent.WaitOne(2000);
					}

                    decoderState.ReleaseOutputBuffer (index, true);
                }
                Glx.GlRenderer.w10.Start ();

                if (m_firstReleasedVideoSampleTime < 0)
                {
                    m_firstReleasedVideoSampleTime = presentationTime;
                }
                m_lastReleasedVideoSampleTime  = presentationTime;
				m_lastReleasedVideoSampleStart = playbackRangeStart;
				m_lastReleasedVideoSampleEnd   = playbackRangeEnd;
                m_hasRenderedAtLeastOneVideoSample = true;
                m_hasRenderedAtLeastOneVideoSampleSinceInit = true;
				m_stepToPosition = -1;
				
                m_videoRendererPosition = presentationTime;
                m_uncorrectedVideoRendererPosition = sampleTime;
                m_videoRendererPositionSampleStart = playbackRangeStart;
                m_videoRendererPositionSampleEnd = playbackRangeEnd;
                if (m_joggingDir != 0)
                {
                    StartEndJoggingTimer();
                }
				NotifyVideoPositionChanged();
                // Rendering the last sample ends playback: the player pauses and raises
                // EndOfStreamReached. Not in a jog, which may go on past it: its end does, on that frame.
                if (isEosReached && presentationTime == maxSampleTime && m_joggingDir == 0)
                {
                    State = InternalState.Paused;
					if (EndOfStreamReached != null)
					{
						EndOfStreamReached (this, new EventArgs());
					}
                }
				m_videoRenderTicks = ticks2;
				return;
			}

			if (m_joggingDir > 0 && playbackRangeStart > position && !m_hasRenderedAtLeastOneVideoSample && !isPlaying)
			{
				// Nothing to render yet
				return;
			}
			
			// Forward frame stepping after a seek to an off-grid time, such as 5.5 s instead of
			// 5.56 s: the next frame starts past the target. The target then becomes the position
			// as if that frame had been rendered, so the next step goes forward from it. The
			// buffer itself stays queued.
			if (m_joggingDir > 0 &&  m_positioningMode == PositioningMode.FrameByFrame &&
					playbackRangeStart > position && m_videoRendererPositionSampleEnd >= 0 &&
					m_videoRendererPositionSampleEnd < position &&
					playbackRangeStart > position && !isPlaying)
			{
				// 1. goto a wrong frame time position (say 5.5 instead of 5.56)
				// 2. press right arrow to jog forward by step by frame
				// We want to jog to the next frame RIGHT AFTER the bad seek position. But because of (1) we did not render that next frame.
				// So let's render it (several times if needed).

                presentationTime = position;
				playbackRangeStart = presentationTime - sampleDuration/2 + 100; // +100 to avoid rounding errors
			    playbackRangeEnd   = playbackRangeStart + sampleDuration;
				sampleTime = presentationTime;				
			    
			    if (m_firstReleasedVideoSampleTime < 0)
			    {
				    m_firstReleasedVideoSampleTime = presentationTime;
			    }
			    m_lastReleasedVideoSampleTime  = presentationTime;
			    m_lastReleasedVideoSampleStart = playbackRangeStart;
			    m_lastReleasedVideoSampleEnd   = playbackRangeEnd;
			    m_hasRenderedAtLeastOneVideoSample = true;
			    m_hasRenderedAtLeastOneVideoSampleSinceInit = true;
			    m_stepToPosition = -1;

				// if we were already directed to jog to a specific position (because of stepping), make sure we stick to that position
				if (m_joggingToPosition < presentationTime)
				{
					m_joggingToPosition = presentationTime;
				}
				if (m_seekToPosition < presentationTime)
				{
					m_seekToPosition = presentationTime;
				}
				
				m_videoRendererPosition = presentationTime;
		        m_uncorrectedVideoRendererPosition = sampleTime;
				m_videoRendererPositionSampleEnd = playbackRangeEnd;
		        if (m_joggingDir != 0)
		        {
		            StartEndJoggingTimer();
		        }
			    if (isEosReached && presentationTime == maxSampleTime)
			    {
		        	State = InternalState.Paused;
				    if (EndOfStreamReached != null)
				    {
					    EndOfStreamReached (this, new EventArgs());
				    }
			    }
			}
        }

		private void NotifyVideoPositionChanged()
        {
        	if (VideoPositionChanged != null)
	        {
				VideoPositionChanged (this, null);
	        }
        }
	}
}
