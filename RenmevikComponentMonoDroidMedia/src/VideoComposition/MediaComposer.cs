/*
 * Combines two source videos into one MPEG-4 file. Each source has an extractor/decoder that draws
 * its video frames onto the encoder's input surface and supplies 16-bit PCM audio, which is summed
 * and clipped. Start checks the cue points against the source durations, works out the output
 * format, then starts video-composition, audio-composition and muxing threads; each composition
 * thread creates its encoder and then its own encoding thread. Encoders call back through the
 * IMediaMuxer members, which copy encoded samples into a queue under a lock and wake the muxing
 * thread through an auto-reset event. A shared ThreadManager carries cancellation and error state
 * to every thread.
 */
using System;
using System.Threading;
using System.Linq;

using Android.Graphics;

using Android.Media;

using Android.Media.Effect;
using Java.Nio;

namespace Renmevik.Component.MonoDroidMedia.VideoComposition
{
    public class MediaComposer : IMediaMuxer
    {
        /// <summary>
        /// Raised once by the muxing thread, after every worker thread has signalled its exit
        /// event, with the cancel flag and any error recorded by the ThreadManager.
        /// </summary>
        public event MediaComposerFinishedEvent Finished;
        private VideoEncoder m_videoEncoder;
        private AudioEncoder m_audioEncoder;
        /// <summary>
        /// Created in Start before any thread runs, because WriteEncodedSample and SignalEndOfInput
        /// enqueue into it from the encoder threads and DoMuxing drains it.
        /// </summary>
        private MediaSampleSmartQueue m_mediaSampleSmartQueue;
        private Android.Media.MediaMuxer m_muxer;
        private ThreadManager m_threadManager;
        /// <summary>
        /// Fixed at two entries: index 0 and 1 are the two sources, and every per-source array
        /// below uses the same index.
        /// </summary>
        private MediaExtractorAndDecoder[] m_mediaExtractorAndDecoders = new MediaExtractorAndDecoder[2];
        private MediaDecoderState[] m_videoDecoderStates = new MediaDecoderState[2];
        private MediaDecoderState[] m_audioDecoderStates = new MediaDecoderState[2];
        /// <summary>
        /// Cue-in times per source, in microseconds; Start shifts both by the same amount so
        /// neither is negative, and composition seeks each source to its cue plus the current
        /// output time.
        /// </summary>
        private string[] m_sourcePaths = new string[2];
        private long[] m_cueInsUs = new long[2];
        private string m_outputPath;
        private int m_videoWidth;
        private int m_videoHeight;
        private int m_keyFrameInterval;
        private double m_frameRate;
        private double m_iFrameIntervalSecs;
        private int m_videoKbps;
        private int m_audioSampleRate;
        private int m_audioChannelCount;
        private int m_audioKbps;
        private ICanvasRenderer m_canvasRenderer;
        /// <summary>
        /// Output length in microseconds, reduced in Start by any cue correction; both composition
        /// loops stop once their next frame or block time reaches it.
        /// </summary>
        private long m_outputDurationUs;
        /// <summary>
        /// How much decoded audio the decoders buffer; half of it is also the most the video output
        /// time may run ahead of the audio output time.
        /// </summary>
        private long m_audioBufferDurationUs;
        private Thread m_videoCompositionThread;
        private Thread m_videoEncodingThread;
        private Thread m_audioCompositionThread;
        private Thread m_audioEncodingThread;
        private Thread m_muxerThread;

        /// <summary>
        /// Auto-reset wake-up for the muxing thread. It is set for each enqueued encoded sample,
        /// when either composition loop sends its final input, and on the composition error paths.
        /// </summary>
        private AutoResetEvent m_sampleEnqueuedEvent = new AutoResetEvent(false);
        /// <summary>
        /// The four exit events below, plus each decoder's extraction exit event, are what DoMuxing
        /// waits on before raising Finished.
        /// </summary>
        private AutoResetEvent m_videoCompositionThreadExitEvent = new AutoResetEvent(false);
        private AutoResetEvent m_videoEncodingThreadExitEvent = new AutoResetEvent(false);
        private AutoResetEvent m_audioCompositionThreadExitEvent = new AutoResetEvent(false);
        private AutoResetEvent m_audioEncodingThreadExitEvent = new AutoResetEvent(false);

        private InputSurface m_inputSurface;
        /// <summary>
        /// Set in AddTrack when the second track arrives and exposed through IsMuxerStarted.
        /// </summary>
        private bool m_isMuxerStarted;

        /// <summary>
        /// Output timestamp of the most recent video frame handed to the encoder. It drives
        /// Progress and the check that keeps video from running too far ahead of audio.
        /// </summary>
        private long m_videoSampleTimeSentToEncoderUs;
        private long m_audioSampleTimeSentToEncoderUs;

        /// <summary>
        /// -1 means the video stream has not ended. Once set, it holds the timestamp of the final
        /// frame, and WriteEncodedSample compares each encoded video sample against it to recognise
        /// the last one.
        /// </summary>
        private long m_lastVideoSampleTimeSentToEncoderUs = -1;
        /// <summary>
        /// -1 until audio composition sends its final block. The video pacing loop also stops
        /// waiting once this is set, so video is not held back behind finished audio.
        /// </summary>
        private long m_lastAudioSampleTimeSentToEncoderUs = -1;
        private bool m_lastEncodedVideoSampleReceived; // whether a sample that we sent to the encoder actually got all the way to the muxer
        private bool m_lastEncodedAudioSampleReceived;

        /// <summary>
        /// Serialises muxer track registration and queue access between the audio and video encoder
        /// threads.
        /// </summary>
        private object m_muxerLock = new object();
        /// <summary>
        /// Counts the tracks added to the muxer; when it reaches two, the muxer is started.
        /// </summary>
        private int m_trackAddedCount;

        public MediaComposer()
        {
        }

        /// <summary>
        /// Releases decoders, encoders, the input surface and the muxer in that order, nulling each
        /// field except the decoder array entries. Exceptions from the muxer's Release are
        /// discarded so the field is still cleared. Safe to call after Start returned false, since
        /// each field is null-checked.
        /// </summary>
        public void Destroy()
        {
            for (int i = 0; i < m_mediaExtractorAndDecoders.Length; i++)
            {
                if (m_mediaExtractorAndDecoders[i] != null)
                {
                    m_mediaExtractorAndDecoders[i].Destroy();
                }
            }
            if (m_videoEncoder != null)
            {
                m_videoEncoder.Destroy();
                m_videoEncoder = null;
            }
            if (m_audioEncoder != null)
            {
                m_audioEncoder.Destroy();
                m_audioEncoder = null;
            }

            if (m_inputSurface != null)
            {
                m_inputSurface.Release();
                m_inputSurface = null;
            }
            if (m_muxer != null)
            {
                try
                {
                    m_muxer.Release();
                }
                catch (Exception e)
                {
                    
                }
                m_muxer = null;
            }
            m_canvasRenderer = null;
        }

        // configure the framegrabbers and the encoders
        public void SetEncodingParameters(
            int width,
            int height,
            int keyFrameInterval,
            int videoKbps,
            int audioKbps,
            ICanvasRenderer canvasRenderer)
        {
            m_videoWidth = width;
            m_videoHeight = height;
            m_keyFrameInterval = keyFrameInterval;
            m_videoKbps = videoKbps;
            m_audioKbps = audioKbps;
            m_canvasRenderer = canvasRenderer;
        }


        /// <summary>
        /// Returns false when either source cannot be opened or when cue trimming leaves no output
        /// time; the objects already created are left for Destroy. On true, the work continues on
        /// background threads and completion is reported only through Finished.
        /// </summary>
        public bool Start(
            string sourcePath0, long cueIn0Us, string sourcePath1, long cueIn1Us, string outputPath,
            long outputDurationUs)
        {
            m_threadManager = new ThreadManager();

            m_outputPath = outputPath;
            // The muxer is not started here; AddTrack starts it once both encoders have registered
            // their tracks.
            m_muxer = new Android.Media.MediaMuxer(m_outputPath, Android.Media.MuxerOutputType.Mpeg4);
            m_isMuxerStarted = false;

            // The encoders receive this composer, which implements IMediaMuxer, so their output
            // comes back through AddTrack and WriteEncodedSample.
            m_videoEncoder = new VideoEncoder(this, m_threadManager, 0.1);
            m_audioEncoder = new AudioEncoder(this, m_threadManager);

            m_outputDurationUs = outputDurationUs;

            for (int i = 0; i < m_mediaExtractorAndDecoders.Length; i++)
            {
                // Each decoder gets its index and the shared ThreadManager, so cancellation and
                // errors reach the extraction threads as well.
                m_mediaExtractorAndDecoders[i] = new MediaExtractorAndDecoder(i, m_threadManager);
                m_mediaExtractorAndDecoders[i].SetDrawingParameters(m_canvasRenderer);
                
                // reset decoding state
                m_videoDecoderStates[i] = new MediaDecoderState();
                m_audioDecoderStates[i] = new MediaDecoderState();
            }
            m_sourcePaths[0] = sourcePath0;
            m_sourcePaths[1] = sourcePath1;
            m_cueInsUs[0] = cueIn0Us;
            m_cueInsUs[1] = cueIn1Us;

            // Both sources must open before any duration or format is read;
            // ComputeEncodingParameters reads properties from both decoders.
            bool ok = m_mediaExtractorAndDecoders[0].Create(sourcePath0);
            if (ok == false)
            {
                return false;
            }
            ok = m_mediaExtractorAndDecoders[1].Create(sourcePath1);
            if (ok == false)
            {
                return false;
            }

            long video0DurationUs = m_mediaExtractorAndDecoders[0].VideoDurationUs;
            long video1DurationUs = m_mediaExtractorAndDecoders[1].VideoDurationUs;

            // since extractors can't go into the past, we have to make cueIn positive.
            if (cueIn0Us < 0 || cueIn1Us < 0)
            {
                // Shifts both cues by the most negative one and shortens the output by the same
                // amount. Example: cues of -2 s and 1 s give a correction of 2 s, cues of 0 s and
                // 3 s, and an output 2 s shorter.
                long cueInCorrUs = -System.Math.Min(cueIn0Us, cueIn1Us);
                if (cueInCorrUs<= 0)
                {
                    try
                    {
                        throw new Exception("MediaComposer.Start cueInCorrUs <= 0");
                    }
                    catch (Exception e)
                    {
                        
                    }
                }
                m_cueInsUs[0] += cueInCorrUs;
                m_cueInsUs[1] += cueInCorrUs;
                m_outputDurationUs -= cueInCorrUs;
                // The output can vanish entirely if the negative cue was at least as long as the
                // requested duration.
                if ( m_outputDurationUs <= 0)
                {
                    return false;
                }
            }


            // The input videos seem to overshoot. so truncate to a little less than the video 

            // duration, just to give us a bit of EOS buffer.    
            // It seems that the sersor timestamps sometimes overshoot their actual duration.
            // This can cause errors in the extraction and decode processes.

            long videoUsAccuracy = Util.SecsToUs(0.0);
            long rightTailMarginDurUs = videoUsAccuracy;

            // apply right tail margin 
            long edit0DurationUs = video0DurationUs - rightTailMarginDurUs;
            // Usable length of each source once the tail margin is subtracted; these values bound
            // the cue-out check below.
            long edit1DurationUs = video1DurationUs - rightTailMarginDurUs;

            // in case cues are beyond the end of the edit, shift them temporarily. only chop outputduration.
            long cueOut0Us = m_cueInsUs[0] + m_outputDurationUs;
            // End of the output span in each source's own timeline.
            long cueOut1Us = m_cueInsUs[1] + m_outputDurationUs;
            if (cueOut0Us > edit0DurationUs || cueOut1Us > edit1DurationUs)
            {
                // The larger overshoot is removed from the output duration, so both sources end
                // inside their media. Example: source 0 is 10 s long with cue 3 s and output 9 s,
                // giving cue-out 12 s (2 s over); source 1 is 20 s long with cue 0 and cue-out 9
                // s. The correction is 2 s, so the output becomes 7 s.
                long cueOutCorrUs = System.Math.Max(cueOut0Us - edit0DurationUs, cueOut1Us - edit1DurationUs);
                cueOut0Us -= cueOutCorrUs;
                cueOut1Us -= cueOutCorrUs;
                m_outputDurationUs -= cueOutCorrUs;
                if (m_outputDurationUs <= 0)
                {
                    return false;
                }
            }

            Util.Log("**************************** MediaComposer START");
            Util.Log("**************************** MediaComposer START");
            Util.Log("**************************** MediaComposer START");
            Util.Log("**************************** MediaComposer START");
            Util.Log("Duration0={0}", Util.UsToSecs(video0DurationUs));
            Util.Log("CueIn0   ={0}", Util.UsToSecs(cueIn0Us));
            Util.Log("CueOut0  ={0} {1}", Util.UsToSecs(cueOut0Us), cueOut0Us > video0DurationUs ? "*overshoot*" : "");
            Util.Log("Duration1={0}", Util.UsToSecs(video1DurationUs));
            Util.Log("CueIn1   ={0}", Util.UsToSecs(cueIn1Us));
            Util.Log("CueOut1  ={0} {1}", Util.UsToSecs(cueOut1Us), cueOut1Us > video1DurationUs ? "*overshoot*" : "");
            Util.Log("**************************** MediaComposer START");
            Util.Log("**************************** MediaComposer START");
            Util.Log("**************************** MediaComposer START");
            Util.Log("**************************** MediaComposer START");


            // Has to run after both decoders are created, because it reads their video and audio
            // properties.
            ComputeEncodingParameters();

            long videoDurationMergeUs = Util.SecsToUs(0.5);
            long audioDurationMergeUs = Util.SecsToUs(0.3);
            // With a 0.6 s buffer, DoVideoComposition lets video lead audio by at most 0.3 s.
            m_audioBufferDurationUs = Util.SecsToUs(0.6);
            m_mediaSampleSmartQueue = new MediaSampleSmartQueue(2, videoDurationMergeUs, audioDurationMergeUs);

            // Both composition threads and the muxing thread start together; the encoding threads
            // are started later by the composition threads once their encoders and decoders are
            // ready.
            m_videoCompositionThread = new Thread(new ParameterizedThreadStart(DoVideoComposition));
            m_videoCompositionThread.Name = "DoVideoComposition";
            m_videoCompositionThread.Start();


            m_audioCompositionThread = new Thread(new ParameterizedThreadStart(DoAudioComposition));
            m_audioCompositionThread.Name = "DoAudioComposition";
            m_audioCompositionThread.Start();

            m_muxerThread = new Thread(new ParameterizedThreadStart(DoMuxing));
            m_muxerThread.Name = "DoMuxing";
            m_muxerThread.Start();


            return true;
        }


        /// <summary>
        /// Only records the request in the ThreadManager. The composition loops see it at their
        /// next frame or block, finish their streams normally and let the muxer close the file.
        /// Does nothing before Start.
        /// </summary>
        public void Cancel()
        {
            Util.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            Util.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            Util.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            Util.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            Util.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> MediaComposer.Cancel");
            Util.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            Util.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            Util.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            Util.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            if (m_threadManager != null)
            {
                m_threadManager.Cancel();
            }
        }

        /// <summary>
        /// Based on video output time only: the fraction of the output duration already sent to the
        /// video encoder, capped at 1. Example: 3.5 s sent of a 7 s output gives 0.5.
        /// </summary>
        public double Progress
        {
            get
            {
                if (m_outputDurationUs <= 0)
                {
                    return 0;
                }
                double progress = ((double)m_videoSampleTimeSentToEncoderUs) / ((double)m_outputDurationUs);
                if (progress >= 1.0)
                {
                    progress = 1.0;
                }
                return progress;
            }
        }


        // if output dimensions are not set, choose the maximum video size of the inputs
        // if output frame rate is not set, choose the mimimum frame rate of the inputs
        // if audio sample rate is not set, choose the maximum sample rate of the inputs
        // if audio chanel count is not set, choose the maximum of the inputs
        private void ComputeEncodingParameters()
        {
            // Resolution is picked by area, not by width or height alone. Inputs of 1280x720 and
            // 1920x1080 give 1920x1080; equal areas keep the first input, because the comparison
            // is strict.
            long maxArea = 0; // chose resolution with most pixels
            int outputWidth = 0;
            int outputHeight = 0;

            // Starts at the maximum double so the first input's frame rate always replaces it.
            double outputFrameRate = Double.MaxValue;

            int outputAudioSampleRate = 0;
            int outputAudioChannelCount = 0;

            for (int i = 0; i < m_mediaExtractorAndDecoders.Length; i++)
            {
                int width = m_mediaExtractorAndDecoders[i].VideoWidth;
                int height = m_mediaExtractorAndDecoders[i].VideoHeight;
                long area = (long)width * (long)height;
                double frameRate = m_mediaExtractorAndDecoders[i].FrameRate;
                if (area > maxArea)
                {
                    maxArea = area;
                    outputWidth = width;
                    outputHeight = height;
                }
                // Example: inputs at 30 and 25 fps give a 25 fps output.
                outputFrameRate = System.Math.Min(outputFrameRate, frameRate);
                if (m_mediaExtractorAndDecoders[i].HasAudio)
                {
                    int sampleRate = m_mediaExtractorAndDecoders[i].AudioSampleRate;
                    int channelCount = m_mediaExtractorAndDecoders[i].AudioChannelCount;
                    // Only inputs with audio take part, so a silent input does not lower the rate
                    // or the channel count.
                    outputAudioSampleRate = System.Math.Max(sampleRate, outputAudioSampleRate);
                    outputAudioChannelCount = System.Math.Max(channelCount, outputAudioChannelCount);
                }
            }

            if (m_videoWidth == 0 || m_videoHeight == 0)
            {
                m_videoWidth = outputWidth;
                m_videoHeight = outputHeight;
            }

            m_frameRate = outputFrameRate;

            m_iFrameIntervalSecs = 1.0;
            if (m_keyFrameInterval > 0)
            {
                // The key-frame interval is given in frames and converted to seconds at the output
                // frame rate. Example: 50 frames at 25 fps gives 2 s. With 0 or a negative value,
                // the 1 s default stays.
                m_iFrameIntervalSecs = ((double)m_keyFrameInterval) / m_frameRate;
            }

            m_audioSampleRate = outputAudioSampleRate;
            m_audioChannelCount = outputAudioChannelCount;

            // When neither input has audio, an audio track is still produced, at these defaults.
            // This keeps the track count at two, which AddTrack needs before it starts the muxer.
            if (m_audioSampleRate == 0)
            {
                m_audioSampleRate = 44100;
                m_audioChannelCount = 2; // stereo
            }

        }

        // input=surface
        private void DoVideoEncoding(object parameters)
        {
            try
            {
                m_videoEncoder.DoEncodingLoopWithInputSurface();
            }
            catch(Exception e)
            {
                Util.Log("????????????????????????? MediaComposer.DoVideoEncoding e={0}", e);
                SignalEndOfInput(m_videoEncoder.TrackIndex); // not really large data, so no client enqueue involved
                m_threadManager.HandleError(e);
            }
            Util.Log("**********************");
            Util.Log("**********************     MediaComposer.DoVideoEncoding exiting");
            Util.Log("**********************");
            m_videoEncodingThreadExitEvent.Set();
        }

        /// <summary>
        /// Drives the video timeline. It creates the encoder and its input surface on this thread
        /// and makes the surface current, which is why the decoders' Draw calls run here. It then
        /// starts all decoders and spawns the encoding thread. Each iteration waits for a decoded
        /// frame from every live source, draws them, stamps and submits the surface, then seeks
        /// each source to the next output time or marks it finished.
        /// </summary>
        private void DoVideoComposition(object parameters)
        {
            try
            {
                Android.Views.Surface encoderInputSurface = m_videoEncoder.Create(
                    m_videoWidth, m_videoHeight, (float)m_frameRate, (float)m_iFrameIntervalSecs, m_videoKbps);
                m_inputSurface = new InputSurface(encoderInputSurface);
                m_inputSurface.MakeCurrent();

                double outputFrameTimeSecs = 1.0 / m_frameRate;


                for (int i = 0; i < m_mediaExtractorAndDecoders.Length; i++)
                {
                    // Each decoder is started with its cue-in and cue-out, the audio buffer length
                    // and the output audio format. This also starts the audio decoding that
                    // DoAudioComposition waits for.
                    m_mediaExtractorAndDecoders[i].Start(i, m_cueInsUs[i], m_cueInsUs[i] + m_outputDurationUs, m_audioBufferDurationUs, m_audioSampleRate, m_audioChannelCount);
                }

                for (int i = 0; i < m_mediaExtractorAndDecoders.Length; i++)
                {
                    // The encoding thread is started only after both decoders report their video
                    // threads ready.
                    m_mediaExtractorAndDecoders[i].WaitForVideoDecodingThreadReady();
                }

                m_videoEncodingThread = new Thread(new ParameterizedThreadStart(DoVideoEncoding));
                m_videoEncodingThread.Name = "DoVideoEncoding";
                m_videoEncodingThread.Start();

                double outputTimeSecs = 0;
                double frameInterval = 1.0 / m_frameRate;

                // Half a frame earlier, for example -20,000 us at 25 fps, applied to every seek
                // target below.
                long correctionUs = Util.SecsToUs(frameInterval);
                long manualShiftUs = Util.SecsToUs(-frameInterval * 0.5); // shift frame selection back a half frame: seems more accurate like this


                while (true)
                {

                    bool cancelRequested = m_threadManager.IsCancelRequested();
                    if ( cancelRequested )
                    {
                        Util.Log("**************  VideoComposer.DoVideoComposition CANCEL REQUEST DETECTED");
                    }

                    bool decoder0EOS = m_videoDecoderStates[0].IsEndOfStream;
                    bool decoder1EOS = m_videoDecoderStates[1].IsEndOfStream;
                    // Only live sources are waited on. The array is never empty here: the
                    // iteration that saw both sources at end of stream broke out of the loop
                    // first.
                    int decoderCount = (decoder0EOS == false ? 1 : 0) + (decoder1EOS == false ? 1 : 0);
                    WaitHandle[] events = new WaitHandle[decoderCount];

                    int e = 0;
                    if (decoder0EOS == false)
                    {
                        events[e++] = m_mediaExtractorAndDecoders[0].VideoSampleReadySyncEvent;
                    }
                    if (decoder1EOS == false)
                    {
                        events[e++] = m_mediaExtractorAndDecoders[1].VideoSampleReadySyncEvent;
                    }

                    // wait until samples are ready
                    WaitHandle.WaitAll(events);



                    bool terminateDueToVideoError = false;
                    // grab samples from extractor (thread would have been waiting for this)
                    for (int i = 0; i < m_mediaExtractorAndDecoders.Length; i++)
                    {
                        if (m_videoDecoderStates[i].IsEndOfStream == false)
                        {
                            // End of stream is read before drawing, so a source's last frame is
                            // still drawn in the same iteration that marks it ended.
                            m_videoDecoderStates[i].IsEndOfStream = m_mediaExtractorAndDecoders[i].HasReadToEndOfVideoStream();
                            if (m_mediaExtractorAndDecoders[i].HasErrorOccured() == false)
                            {

                                bool isFirst = i == 0;
                                // The isFirst flag is true only for source 0; the two sources are
                                // drawn in index order onto the same surface.
                                m_mediaExtractorAndDecoders[i].Draw(isFirst);
                            }
                            else
                            {
                                terminateDueToVideoError = true;
                            }
                        }
                    }


                    // Output timestamps come from a running frame count rather than from source
                    // timestamps. At 25 fps, frames are stamped 0, 40,000, 80,000 us and so on;
                    // the surface expects nanoseconds, so 40,000 us becomes 40,000,000.
                    long outputFrameTimeUsCorr = Util.SecsToUs(outputTimeSecs);

                    m_videoSampleTimeSentToEncoderUs = outputFrameTimeUsCorr;
                    m_inputSurface.SetPresentationTime(outputFrameTimeUsCorr * 1000); // Set in nanoseconds
                    m_inputSurface.SwapBuffers();

                    Util.Log("                                                                                       **** Enqueue Video to encoder {0} {1}", outputFrameTimeUsCorr, Util.UsToSecs(outputFrameTimeUsCorr));

                    outputTimeSecs += outputFrameTimeSecs;


                    bool setVideoFinished = false;
                    long nextFrameUs = Util.SecsToUs(outputTimeSecs);

                    // Compares the next frame's start, not the current one's, so no frame is
                    // stamped at or past the output duration. Example: with a 7 s output at 25
                    // fps, the frame at 6.96 s is the last one.
                    if (nextFrameUs >= m_outputDurationUs)
                    {
                        setVideoFinished = true;
                    }
                    if (cancelRequested || terminateDueToVideoError)
                    {
                        setVideoFinished = true;
                    }
                    bool allDecodersReadyToStop = true;
                    // seek extractor to new sample position
                    for (int i = 0; i < m_mediaExtractorAndDecoders.Length; i++)
                    {

                        // position is already shifted. so, where are we in the source?

                        long nextFrameInSourceUs = m_cueInsUs[i] + nextFrameUs;
                        // Each decoder's position or finish flag is set before its
                        // composition-done signal is raised, so when the signal comes the decoder
                        // already has its next instruction. A source that ended is always told to
                        // finish, even while the other continues.
                        if (setVideoFinished || m_videoDecoderStates[i].IsEndOfStream)
                        {
                            m_mediaExtractorAndDecoders[i].SetVideoFinished();
                        }
                        else
                        {
                            // Seek target in source time. Example: cue 3 s, next output 40,000 us,
                            // shift -20,000 us gives 3,020,000 us.
                            m_mediaExtractorAndDecoders[i].SetPosition(nextFrameInSourceUs + manualShiftUs);
                        }

                        m_mediaExtractorAndDecoders[i].SignalVideoCompositionDone();


                        // are both decoders at the end?
                        if (m_videoDecoderStates[i].IsEndOfStream == false)
                        {
                            allDecodersReadyToStop = false;
                        }
                    }
                    if ((allDecodersReadyToStop) || setVideoFinished)
                    {
                        Util.Log("VideoComposer signaling input EOS to encoder");
                        // The final timestamp is recorded before the encoder is told the input has
                        // ended. WriteEncodedSample compares encoded samples against it, so the
                        // encoder's last frame can be recognised.
                        m_sampleEnqueuedEvent.Set();
                        m_lastVideoSampleTimeSentToEncoderUs = outputFrameTimeUsCorr;
                        m_videoEncoder.SignalEndOfInputStream(outputFrameTimeUsCorr);
                        break;
                    }

                    // wait if video is too far ahead
                    long syncDurationUs = m_audioBufferDurationUs / 2;
                    while( m_videoSampleTimeSentToEncoderUs >= m_audioSampleTimeSentToEncoderUs + syncDurationUs &&
                        m_lastAudioSampleTimeSentToEncoderUs < 0 && 
                        m_threadManager.Error == null)
                    {
                        Util.Log("*************** -----------------------------------** VideoComposer.DoVideoComposition waiting for AudioComposition thread to catch up. video={0} audio={1}",m_videoSampleTimeSentToEncoderUs,m_audioSampleTimeSentToEncoderUs);
                        Thread.Sleep(100);
                    }
                }
            }
            catch (Exception e)
            {
                Util.Log("????????????????????????? MediaComposer.DoVideoComposition e={0}", e);
                // On failure, every decoder is released the same way a normal finish does. The
                // video track is then ended in the queue so the muxer can complete, and the event
                // is set to wake the muxer.
                for (int i = 0; i < m_mediaExtractorAndDecoders.Length; i++)
                {
                    m_mediaExtractorAndDecoders[i].SetVideoFinished();
                    m_mediaExtractorAndDecoders[i].SignalVideoCompositionDone();
                }
                SignalEndOfInput(m_videoEncoder.TrackIndex); // not really large data, so no client enqueue involved
                m_threadManager.HandleError(e);
                m_sampleEnqueuedEvent.Set();
            }
            Util.Log("**********************");
            Util.Log("**********************     MediaComposer.DoVideoComposition exiting");
            Util.Log("**********************");
            m_videoCompositionThreadExitEvent.Set();
           
        }


        /// <summary>
        /// Runs the audio encoder's client-enqueue loop, which DoAudioComposition feeds. A failure
        /// ends the audio track in the queue and records the error. The exit event is set either
        /// way.
        /// </summary>
        private void DoAudioEncoding(object parameters)
        {
            try
            {
                m_audioEncoder.DoEncodingLoopWithClientSideEnqueue();
            }
            catch (Exception e)
            {
                Util.Log("????????????????????????? MediaComposer.DoAudioEncoding e={0}", e);
                SignalEndOfInput(m_audioEncoder.TrackIndex); // not really large data, so no client enqueue involved
                m_threadManager.HandleError(e);
            }
            Util.Log("**********************");
            Util.Log("**********************     MediaComposer.DoAudioEncoding exiting");
            Util.Log("**********************");
            m_audioEncodingThreadExitEvent.Set();

        }

        /// <summary>
        /// Mixes both sources' PCM audio in fixed blocks of 1024 frames, which is about 23.2 ms at
        /// 44,100 Hz. It creates the audio encoder first and waits for every source that has audio
        /// to be ready. It then starts the encoding thread and loops: read one block per live
        /// source, sum and clip, stamp it from a running block count, and enqueue it until the
        /// output duration, cancellation or an error ends the stream.
        /// </summary>
        private void DoAudioComposition(object parameters)
        {
            try
            {
                m_audioEncoder.Create(m_audioSampleRate, m_audioChannelCount, m_audioKbps);



                for (int i = 0; i < m_mediaExtractorAndDecoders.Length; i++)
                {
                    if (m_mediaExtractorAndDecoders[i].HasAudio)
                    {
                        // These waits rely on the decoders started by the video composition
                        // thread; sources without audio are skipped.
                        m_mediaExtractorAndDecoders[i].WaitForAudioDecodingThreadReady();
                    }
                }

                m_audioEncodingThread = new Thread(new ParameterizedThreadStart(DoAudioEncoding));
                m_audioEncodingThread.Name = "DoAudioEncoding";
                m_audioEncodingThread.Start();




                double audioOutputTimeSecs = 0;

                int outputNumSamples = 1024;
                double outputTimeIntervalSecs = (double)outputNumSamples / (double)m_audioSampleRate;


                // from 16 bit to bytes
                int bytesPerInputSample = 2 * m_audioChannelCount;


                byte[][] sampleBuffers = new byte[m_mediaExtractorAndDecoders.Length][];
                // raw short buffer for mixing PCM
                int[] mixingBuffer = new int[outputNumSamples * m_audioChannelCount];



                // samplebuffers are in bytes
                int sampleBufferSize = outputNumSamples * 2 * m_audioChannelCount;
                for (int i = 0; i < m_mediaExtractorAndDecoders.Length; i++)
                {
                    sampleBuffers[i] = new byte[sampleBufferSize];
                }


                // output buffer 
                byte[] outputSampleBuffer = new byte[sampleBufferSize];


                // Each read waits up to 10 ms for decoded audio. A read that fails throws, which
                // leads to the error path that ends the audio track.
                int itemTimeoutMs = 10;

                while (true)   // per buffer-segment loop
                {
                    bool cancelRequested = m_threadManager.IsCancelRequested();
                    if ( cancelRequested ) {
                        Util.Log("**************  VideoComposer.DoAudioComposition CANCEL REQUEST DETECTED");
                    }

                    bool decoder0EOS = m_audioDecoderStates[0].IsEndOfStream;
                    bool decoder1EOS = m_audioDecoderStates[1].IsEndOfStream;
                    int audioComponentCount = 0;
                    for (int i = 0; i < m_mediaExtractorAndDecoders.Length; i++)
                    {
                        if (m_mediaExtractorAndDecoders[i].HasAudio && m_audioDecoderStates[i].IsEndOfStream == false)
                        {
                            ++audioComponentCount;
                        }
                    }


                    


                    // Cleared for every block, so a source that has ended or has no audio adds
                    // silence instead of stale samples.
                    for (int i = 0; i < mixingBuffer.Length; i++)
                    {
                        mixingBuffer[i] = 0;
                    }

                    ByteOrder nativeOrder = ByteOrder.NativeOrder(); // SMELL probably not the endian that we want to use for the buffer.

                    Util.Log("************************* AUDIO COMPOSITION audioOutputTimeSecs={0}", audioOutputTimeSecs);


                    bool terminateDueToAudioError = false;

                    // fill buffers with audio data
                    for (int i = 0; i < m_mediaExtractorAndDecoders.Length; i++)
                    {
                        if (m_mediaExtractorAndDecoders[i].HasAudio && m_audioDecoderStates[i].IsEndOfStream == false)
                        {
                      
                            bool isEndOfStream = false;
                            bool noChangedDetected = false;
                            byte[] sampleBuffer = sampleBuffers[i];

                            if (itemTimeoutMs > 0)
                            {
                                bool ok = m_mediaExtractorAndDecoders[i].TryReadAudioSamples(sampleBuffer, sampleBufferSize, itemTimeoutMs, out isEndOfStream, out noChangedDetected);
                                if (ok == false)
                                {
                                    throw new Exception("VideoComposer.DoAudioComposition: TryReadAudioSamples failed");
                                }
                            }
                            else
                            {
                                m_mediaExtractorAndDecoders[i].ReadAudioSamples(sampleBuffer, sampleBufferSize, out isEndOfStream);
                            }
                            if (noChangedDetected)
                            {
                                // A read that reports no change ends the audio stream through the
                                // same path as cancellation.
                                terminateDueToAudioError = true;
                            }
                            m_audioDecoderStates[i].IsEndOfStream = isEndOfStream;

                            ByteBuffer byteBuffer = ByteBuffer.Wrap(sampleBuffer);
                            // Source bytes are read as 16-bit values in the device's native order;
                            // the output is written back in that same order, so the round trip
                            // keeps the byte layout.
                            Java.Nio.ShortBuffer shortBuffer = byteBuffer.Order(nativeOrder).AsShortBuffer();
                            shortBuffer.Rewind();
                            // sampleBufferSize / 2 equals the accumulator length, so each 16-bit
                            // value adds into the matching sample slot.
                            for (int j = 0; j < (sampleBufferSize / 2); j++)
                            {
                                short s = shortBuffer.Get(j);
                                mixingBuffer[j] += s;
                            }
                        }
                    }
                    int mixingMode = 0;
                    if (mixingMode == 0) // Algo 1: Add and clip
                    {
                        int s = 0;
                        for (int i = 0; i < mixingBuffer.Length; i++)
                        {
                            int v = mixingBuffer[i];
                            // Sums beyond the 16-bit range are clipped. Example: 30,000 + 10,000 =
                            // 40,000 is stored as 32,767; -20,000 + -20,000 is stored as -32,768.
                            if (v < short.MinValue)
                            {
                                v = short.MinValue;
                            }
                            else if (v > short.MaxValue)
                            {
                                v = short.MaxValue;
                            }
                            // Splits the clipped value into its low and high bytes. Example: 300
                            // becomes 0x2C and 0x01, and -1 becomes 0xFF and 0xFF.
                            int b1 = v & 0xFF;
                            int b2 = (v >> 8) & 0xFF;
                            if (nativeOrder == ByteOrder.LittleEndian)
                            {
                                outputSampleBuffer[s++] = (byte)b1;
                                outputSampleBuffer[s++] = (byte)b2;
                            }
                            else
                            {
                                outputSampleBuffer[s++] = (byte)b2;
                                outputSampleBuffer[s++] = (byte)b1;
                            }
                        }
                    }
                    else
                    {
                        int s = 0;
                        for (int i = 0; i < mixingBuffer.Length; i++)
                        {
                            int v = audioComponentCount > 0 ? mixingBuffer[i] / audioComponentCount : mixingBuffer[i];

                            int b1 = v & 0xFF;
                            int b2 = (v >> 8) & 0xFF;
                            if (nativeOrder == ByteOrder.LittleEndian)
                            {
                                outputSampleBuffer[s++] = (byte)b1;
                                outputSampleBuffer[s++] = (byte)b2;
                            }
                            else
                            {
                                outputSampleBuffer[s++] = (byte)b2;
                                outputSampleBuffer[s++] = (byte)b1;
                            }
                        }
                    }

                    // Block timestamps come from the block count. At 44,100 Hz the blocks start at
                    // 0, about 23,220 us, about 46,440 us, and so on.
                    long outputAudioTimeUsCorr = Util.SecsToUs(audioOutputTimeSecs);

                    m_audioSampleTimeSentToEncoderUs = outputAudioTimeUsCorr;

                    Util.Log("                                                                                       **-- Enqueue Audio to encoder {0} {1}", outputAudioTimeUsCorr, Util.UsToSecs(outputAudioTimeUsCorr));

                    m_audioEncoder.EnqueueAudioSamplesForEncoding(outputSampleBuffer, outputAudioTimeUsCorr);




                    audioOutputTimeSecs += outputTimeIntervalSecs;


                    bool setAudioFinished = false;
                    long nextFrameUs = Util.SecsToUs(audioOutputTimeSecs);
                    // As with video, the next block's start time decides whether the stream is
                    // finished, so no block starts at or after the output duration.
                    if (nextFrameUs >= m_outputDurationUs)
                    {
                        setAudioFinished = true;
                    }
                    if (cancelRequested || terminateDueToAudioError)
                    {
                        setAudioFinished = true;
                    }
                    bool allDecodersReadyToStop = true;


                    // seek extractor to new sample position
                    for (int i = 0; i < m_mediaExtractorAndDecoders.Length; i++)
                    {

                        // position is already shifted. so, where are we in the source?

                        long nextFrameInSourceUs = m_cueInsUs[i] + nextFrameUs;



                        // Decoders are told to stop audio only when the output is finished; a
                        // source that simply reached its end is left alone here.
                        if (setAudioFinished)
                        {
                            m_mediaExtractorAndDecoders[i].SetAudioFinished();
                        }


                        // are both decoders at the end?
                        if (m_audioDecoderStates[i].IsEndOfStream == false)
                        {
                            allDecodersReadyToStop = false;
                        }
                    }
                    if (allDecodersReadyToStop || setAudioFinished)
                    {
                        Util.Log("AudioComposer signaling input EOS to encoder");
                        // The final block's timestamp is recorded before the encoder receives end
                        // of input. This lets WriteEncodedSample recognise the last encoded audio
                        // sample, and it also releases the video pacing wait.
                        m_sampleEnqueuedEvent.Set();
                        m_lastAudioSampleTimeSentToEncoderUs = outputAudioTimeUsCorr;
                        m_audioEncoder.SignalEndOfInputStream(outputAudioTimeUsCorr);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Util.Log("????????????????????????? DoAudioComposition e={0}", e);

                // Stops audio on every decoder, ends the audio track in the queue so the muxer is
                // not left waiting, records the error and wakes the muxing thread.
                for (int i = 0; i < m_mediaExtractorAndDecoders.Length; i++)
                {
                    m_mediaExtractorAndDecoders[i].SetAudioFinished();
                }

                SignalEndOfInput(m_audioEncoder.TrackIndex); // not really large data, so no client enqueue involved
                m_threadManager.HandleError(e);
                m_sampleEnqueuedEvent.Set();
            }
            Util.Log("**********************");
            Util.Log("**********************     MediaComposer.DoAudioComposition exiting");
            Util.Log("**********************");
            m_audioCompositionThreadExitEvent.Set();
        }


        /// <summary>
        /// Writes queued encoded samples to the file on its own thread. It wakes on the sample
        /// event or every 40 ms (WaitOne takes milliseconds), drains everything available, and
        /// exits the loop once the queue reports all tracks dequeued. After stopping the muxer it
        /// waits for all six worker exit events, then raises Finished.
        /// </summary>
        private void DoMuxing(object parameters)
        {
            try
            {
                // wait for initial signal
                m_sampleEnqueuedEvent.WaitOne(Timeout.Infinite);
                while (true)
                {
                    MediaSample mediaSample = null;
                    while ((mediaSample = m_mediaSampleSmartQueue.DequeueMediaSample()) != null)
                    {

                        m_muxer.WriteSampleData(mediaSample.TrackIndex, mediaSample.Buffer, mediaSample.BufferInfo);

                    }
                    // Checked only after a full drain, so samples enqueued before the end signals
                    // are written before the loop ends.
                    if (m_mediaSampleSmartQueue.IsAllDequeued)
                    {
                        break;
                    }
                    // wait for new signal
                    int waitDeltaSecs = 40;  // SMELL depending on message sizes, this needs to be adapted.
                    m_sampleEnqueuedEvent.WaitOne(waitDeltaSecs);
                }
                // Stop is reached only on the normal path; an exception skips it and is recorded
                // in the ThreadManager instead.
                m_muxer.Stop();
            }
            catch (Exception e)
            {
                Util.Log("????????????????????????? MediaComposer.DoMuxing e={0}", e);
                m_threadManager.HandleError(e);
            }
            if (m_threadManager.Error != null)
            {
                Util.Log("**********************     MediaComposer.DoMuxing exiting ERRORTHREAD={0} ERROR={1}", m_threadManager.ErrorThreadName , m_threadManager.Error );
            }
            else if (m_threadManager.IsCancelRequested())
            {
                Util.Log("**********************     MediaComposer.DoMuxing exiting, CANCELLED BY USER");
            }
            else
            {
                Util.Log("**********************     MediaComposer.DoMuxing exiting, SUCCESSFULLY FINISHED WRITING");
            }
            Util.Log("**********************     MediaComposer.DoMuxing exiting, waiting for other threads to terminate");

            
            WaitHandle[] events = new WaitHandle[] 
            {
                m_videoCompositionThreadExitEvent,
                m_videoEncodingThreadExitEvent,
                m_audioCompositionThreadExitEvent,
                m_audioEncodingThreadExitEvent,
                m_mediaExtractorAndDecoders[0].ExtractionThreadExitEvent,
                m_mediaExtractorAndDecoders[1].ExtractionThreadExitEvent
            };
            // Finished is raised only after every composition, encoding and extraction thread has
            // signalled its exit, so handlers can call Destroy.
            bool done = WaitHandle.WaitAll(events);
            if ( Finished != null)
            {
                this.Finished(this, m_threadManager.IsCancelRequested(), m_threadManager.Error);
            }
            Util.Log("**********************");
            Util.Log("**********************     MediaComposer.DoMuxing exiting");
            Util.Log("**********************");
        }
  







        #region IMediaMuxer Members

        /// <summary>
        /// Called by each encoder when its output format is known. The muxer is started once the
        /// second track is added, because every track must be registered before the muxer starts;
        /// the lock keeps two concurrent calls from both starting it or both missing the count.
        /// </summary>
        public int AddTrack(MediaType mediaType, Android.Media.MediaFormat format)
        {
            lock (m_muxerLock)
            {
                int trackIndex = m_muxer.AddTrack(format);
                m_trackAddedCount++;
                if (m_trackAddedCount == 2)
                {
                    m_isMuxerStarted = true;
                    m_muxer.Start();
                }
                return trackIndex;
            }
        }

        /// <summary>
        /// Copies the encoder's buffer and BufferInfo into new objects before queueing, because the
        /// codec reuses its buffers once this returns. An encoded sample whose time is within 10 us
        /// of the final timestamp sent for its track is marked as the last one for that track.
        /// Example: final video time 5,000,000 us and sample time 5,000,004 us.
        /// </summary>
        public void WriteEncodedSample(
            MediaType mediaType, 
            int trackIndex, 
            Java.Nio.ByteBuffer outputBuffer, 
            Android.Media.MediaCodec.BufferInfo bufferInfo)
        {
            lock (m_muxerLock)
            {
                // we don't trust MediaCodecBufferFlags.EndOfStream, its unreliable.
                // So we keep track of the last sent sample and see if we reach that
                long sampleTime = bufferInfo.PresentationTimeUs;

                // make a deep copy of the output buffer and info, so we don't have the underlying objects disappear as soon as the encoder gets rid of it.
                ByteBuffer outputBufferCopy = outputBuffer.Duplicate();
                outputBufferCopy.Rewind();
                // Copies Size bytes from the start of a duplicate, so the encoder's own buffer
                // position is not moved.
                byte[] outputBytes = new byte[bufferInfo.Size];
                outputBufferCopy.Get(outputBytes);


                ByteBuffer outputBufferAllocated = ByteBuffer.Allocate(bufferInfo.Size);
                outputBufferAllocated.Put(outputBytes);
                outputBufferAllocated.Rewind();

                MediaCodec.BufferInfo bufferInfoCopy = new MediaCodec.BufferInfo();
                bufferInfoCopy.Set(bufferInfo.Offset, bufferInfo.Size, bufferInfo.PresentationTimeUs, bufferInfo.Flags);



                MediaSample mediaSample = new MediaSample(mediaType, trackIndex, bufferInfoCopy, outputBufferAllocated);
                // Any sample that arrives with the end-of-stream flag throws instead of being
                // queued; the end is detected by the timestamp comparison below.
                if ((bufferInfoCopy.Flags & MediaCodecBufferFlags.EndOfStream) != 0)
                {
                    throw new Exception("Mediacomposer.WriteEncodedSample: bufferInfoCopy.Flags & Android.Media.MediaCodecBufferFlags.EndOfStream");
                }
                bufferInfoCopy.Flags = bufferInfoCopy.Flags & ~(Android.Media.MediaCodecBufferFlags.EndOfStream);

                bool isLastSample = false;

                // The last-sample timestamps are written by the composition threads, so they are
                // read once into locals and both comparisons use the same value.
                long localLastVideoSampleTime = m_lastVideoSampleTimeSentToEncoderUs;
                long localLastAudioSampleTime = m_lastAudioSampleTimeSentToEncoderUs;

                //because of rounding errors during the time-based muxing/encoding processes, there is an error in audio and video settings sent in and returned out.
                // we can't compare video time differences, because they are highly inaccurate.
                long acceptableErrorUs = 10;

                // video track does not really match encoder bufferinfo!?
                if (mediaType == MediaType.Video && localLastVideoSampleTime >= 0 && System.Math.Abs(sampleTime - localLastVideoSampleTime) < acceptableErrorUs)
                {
                    Util.Log("@@@@@@@@@@@@@@@@@@@@@@@ MediaComposer.WriteEncodedSample: m_lastEncodedVideoSampleReceived = true lastVideoSampleTimeSentToEncoderUs={0}",
                            localLastVideoSampleTime);
                    isLastSample = true;
                    m_lastEncodedVideoSampleReceived = true;
                }
                else if (mediaType == MediaType.Audio && localLastAudioSampleTime >= 0 && System.Math.Abs(sampleTime - localLastAudioSampleTime) < acceptableErrorUs)
                {
                    Util.Log("@@@@@@@@@@@@@@@@@@@@@@@ MediaComposer.WriteEncodedSample: m_lastEncodedAudioSampleReceived = true lastAudioSampleTimeSentToEncoderUs={0}",
                            localLastAudioSampleTime);
                    isLastSample = true;
                    m_lastEncodedAudioSampleReceived = true;
                }
                if (isLastSample)
                {
                    Util.Log("@@@@@@@@@@@@@@@@@@@@@@@ MediaComposer.WriteEncodedSample");
                    Util.Log("@@@@@@@@@@@@@@@@@@@@@@@ MediaComposer.WriteEncodedSample");
                    Util.Log("@@@@@@@@@@@@@@@@@@@@@@@ MediaComposer.WriteEncodedSample");
                    Util.Log("@@@@@@@@@@@@@@@@@@@@@@@ MediaComposer.WriteEncodedSample");
                    Util.Log("@@@@@@@@@@@@@@@@@@@@@@@ MediaComposer.WriteEncodedSample: isLastSample for {0} sammpleTime={1}", mediaType, mediaSample.SampleTimeUs);
                    Util.Log("@@@@@@@@@@@@@@@@@@@@@@@ MediaComposer.WriteEncodedSample");
                    Util.Log("@@@@@@@@@@@@@@@@@@@@@@@ MediaComposer.WriteEncodedSample");
                    Util.Log("@@@@@@@@@@@@@@@@@@@@@@@ MediaComposer.WriteEncodedSample");
                    
                }


                Util.Log("@@@@@ MediaComposer.WriteEncodedSample: Enqueue {0} sample to SmartQueue. sampleTime={1} ", mediaType, mediaSample.SampleTimeUs);

                // The last-sample flag lets the queue close this track. The event then wakes the
                // muxing thread to write the sample.
                m_mediaSampleSmartQueue.EnqueueMediaSample(mediaSample, isLastSample);
                m_sampleEnqueuedEvent.Set();

            }
        }

        /// <summary>
        /// Ends a track in the queue without an encoded sample. The error paths use it so that
        /// IsAllDequeued can still become true and the muxing thread can exit.
        /// </summary>
        public void SignalEndOfInput(int trackIndex)
        {
            lock (m_muxerLock)
            {
                m_mediaSampleSmartQueue.SignalEndOfInput(trackIndex);
            }
        }

        public bool IsMuxerStarted
        {
            get
            {
                return m_isMuxerStarted;
            }
        }

        #endregion
    }
}
