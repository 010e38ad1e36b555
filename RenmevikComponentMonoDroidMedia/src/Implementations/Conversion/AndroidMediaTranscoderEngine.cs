/*
 * Transcodes one media file into an MPEG-4 file using Android's MediaExtractor and MediaMuxer.
 * Transcode opens both, reads rotation and duration metadata and works out the length of the cue
 * window. It builds one transcoder per used track, all feeding a shared QueuedMuxer, and positions
 * the extractor at the cue-in point. It then steps the track pipelines until they finish, pass
 * cue-out or the thread is interrupted, and stops the muxer. All components are released in
 * finally, the output is deleted unless the run succeeded, and duration and progress are reported
 * through two events.
 */
using Android.App;
using Android.Media;
using Android.OS;
using System;
using System.Text;
using Java.Lang;
using Java.IO;
using Java.Math;
using System.Security.Cryptography;
using Renmevik.Component.Media;
using Renmevik.Component.MonoDroidMedia.Implementations.AndroidComponents;

namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    class AndroidMediaTranscoderEngine
    {
        private string m_remoteTestUri = string.Empty;

        /// <summary>
        /// Holds the index, MIME type and format of the first video track and first audio track; an
        /// index of -1 means there is no such track.
        /// </summary>
        public class TrackResult
        {
            public int mVideoTrackIndex;
            public string mVideoTrackMime;
            public MediaFormat mVideoTrackFormat;
            public int mAudioTrackIndex;
            public string mAudioTrackMime;
            public MediaFormat mAudioTrackFormat;
        };

        MediaExtractor mMediaExtractor;
        MediaMuxer mMediaMuxer;
        /// <summary>
        /// Media length from metadata in microseconds, or -1 when it could not be parsed.
        /// </summary>
        long mDurationInUs;
        /// <summary>
        /// Length of the part between the cue points, used as the denominator for progress.
        /// </summary>
        long mTranscodeDurationInUs;

        /**
    * Report progress once every PROGRESS_INTERVAL_STEPS pipeline steps.
    */
        private const long PROGRESS_INTERVAL_STEPS = 10;

        /**
         * Milliseconds to sleep when no track transcoder could step.
         */
        private const long SLEEP_TO_WAIT_TRACK_TRANSCODERS = 10;

        public event TranscodeDurationPercentEventHandler transcodeDurationPercent;
        public event TranscodeProgressEventHandler transcodeProgress;

        public AndroidMediaTranscoderEngine()
        {
        }
        
        ITrackTranscoder mVideoTrackTranscoder;
        ITrackTranscoder mAudioTrackTranscoder;
        double mProgress;

        /// <summary>
        /// Returns true when the pipelines ran to the end or to cue-out, and false when the thread
        /// was interrupted. Runtime errors are rethrown after logging. The extractor, track
        /// transcoders and muxer are released in finally either way.
        /// </summary>
        public bool Transcode(string inPath, string outputPath,
            long cueInInUs, long cueOutInUs,
            IVideoMediaFormatStrategy videoFormatStrategy,
            IAudioMediaFormatStrategy audioFormatStrategy)
        {
            if (string.IsNullOrEmpty(inPath))
            {
                throw new System.ArgumentNullException("Input path cannot be null");
            }
            if (string.IsNullOrEmpty(outputPath))
            {
                throw new System.ArgumentNullException("Output path cannot be null");
            }
            
            bool success = false;         
            try
            {
                mMediaExtractor = AndroidComponentsFactory.CreateMediaExtractorFor(inPath);
                mMediaMuxer = new MediaMuxer(outputPath, MuxerOutputType.Mpeg4);

                // This runs after the muxer exists because it sets the muxer's orientation hint,
                // which MediaMuxer accepts only before it starts.
                SetupMetadata(inPath);

                // A negative cue-in becomes 0, and a cue-out of 0 means no end trim.
                if (cueInInUs < 0)
                {
                    cueInInUs = 0;
                }
                if (cueOutInUs == 0)
                {
                    cueOutInUs = long.MaxValue;
                }

                // Example: a duration of 60 s with cue-in 10 s and cue-out 40 s gives 60 − 10 −
                // (60 − 40) = 30 s, reported as 0.5. A cue-out beyond the duration removes nothing
                // from the end.
                mTranscodeDurationInUs = mDurationInUs;
                if (cueInInUs > 0)
                {
                    mTranscodeDurationInUs -= cueInInUs;
                }
                if (cueOutInUs != long.MaxValue
                    && cueOutInUs <= mDurationInUs)
                {
                    mTranscodeDurationInUs -= mDurationInUs - cueOutInUs;
                }

                if (transcodeDurationPercent != null)
                {
                    double durPercent = (double)mTranscodeDurationInUs / (double)mDurationInUs;
                    transcodeDurationPercent(this, durPercent);
                }

                TrackResult trackResult = SetupTrackTranscoders(videoFormatStrategy, audioFormatStrategy);

                // A track is used only when it exists and its strategy is non-null;
                // SetupTrackTranscoders applies the same test when it builds transcoders.
                bool videoTrackIsValid = videoFormatStrategy != null
                    && trackResult.mVideoTrackIndex >= 0;
                bool audioTrackIsValid = audioFormatStrategy != null
                    && trackResult.mAudioTrackIndex >= 0;

                // Without a cue-in, selecting the tracks is enough, since the extractor starts at
                // the beginning.
                if (cueInInUs <= 0)
                {
                    if (videoTrackIsValid)
                    {
                        mMediaExtractor.SelectTrack(trackResult.mVideoTrackIndex);
                    }
                    if (audioTrackIsValid)
                    {
                        mMediaExtractor.SelectTrack(trackResult.mAudioTrackIndex);
                    }
                }
                else if (videoTrackIsValid)
                {
                    // With video, the cut starts at the last sync sample at or before cue-in, so
                    // decoding begins on a key frame. Its time, taken from SampleTime, becomes the
                    // cue-in used for audio, for progress and for the cue-out check.
                    mMediaExtractor.SelectTrack(trackResult.mVideoTrackIndex);
                    mMediaExtractor.SeekTo(cueInInUs, MediaExtractorSeekTo.PreviousSync);
                    long cueInBasedOnVideoInUs = mMediaExtractor.SampleTime;

                    if (audioTrackIsValid)
                    {
                        mMediaExtractor.SelectTrack(trackResult.mAudioTrackIndex);
                        mMediaExtractor.SeekTo(cueInBasedOnVideoInUs, MediaExtractorSeekTo.PreviousSync);

                        // Drops the audio samples that come before the next video sample, so both
                        // tracks begin at the key frame's position.
                        while (mMediaExtractor.SampleTrackIndex == trackResult.mAudioTrackIndex)
                        {//i.e. speed up for audio
                            mMediaExtractor.Advance();
                        }
                    }

                    cueInInUs = cueInBasedOnVideoInUs;
                }
                else if (audioTrackIsValid)
                {
                    // Audio only: seek straight to the previous sync sample before cue-in.
                    mMediaExtractor.SelectTrack(trackResult.mAudioTrackIndex);
                    mMediaExtractor.SeekTo(cueInInUs, MediaExtractorSeekTo.PreviousSync);
                }


                // Stop finalises the MP4. It is also reached after an interrupt, when success is
                // false and the file is then deleted in finally.
                success = RunPipelines(cueInInUs, cueOutInUs);
                mMediaMuxer.Stop();
            }
            catch (RuntimeException e)
            {
                Logger.LogError("Exception caught: " + e.StackTrace);
                throw e;
            }
            catch (Java.Lang.InterruptedException e)
            {
                // An InterruptedException counts as a cancelled run: success stays false, so the
                // output is removed.
                success = false;
            }
            finally
            {
                try
                {
                    // Track transcoders are released before the extractor they read from. A
                    // failure here is escalated to a Java Error, while a muxer release failure
                    // below is only logged.
                    if (mVideoTrackTranscoder != null)
                    {
                        mVideoTrackTranscoder.Release();
                        mVideoTrackTranscoder = null;
                    }
                    if (mAudioTrackTranscoder != null)
                    {
                        mAudioTrackTranscoder.Release();
                        mAudioTrackTranscoder = null;
                    }
                    if (mMediaExtractor != null)
                    {
                        mMediaExtractor.Release();
                        mMediaExtractor = null;
                    }
                }
                catch (RuntimeException e)
                {
                    throw new Java.Lang.Error("Could not shutdown extractor, codecs and muxer pipeline.", e);
                }
                try
                {
                    if (mMediaMuxer != null)
                    {
                        mMediaMuxer.Release();
                        mMediaMuxer = null;
                    }
                }
                catch (RuntimeException e)
                {
                    Logger.Log("Failed to release muxer: " + e.Cause);
                }
                if (!success) //if transcoding ends successfully file remains (and file will be updated by subsequent conversion)
                {
                    // Removes the partial output after an interrupt or a rethrown runtime
                    // exception.
                    File outpFile = new File(outputPath);
                    bool deleted = outpFile.Delete();
                    Logger.Log("File " + outputPath + " was deleted");
                }
            }
            return success;
        }

        /// <summary>
        /// Attached to the QueuedMuxer's video check; throws a RuntimeException for any output MIME
        /// type other than AVC or HEVC.
        /// </summary>
        public static void ValidateVideoOutputFormat(object sender, MediaFormat format)
        {
            string mime = format.GetString(MediaFormat.KeyMime);
            // Refer: http://developer.android.com/guide/appendix/media-formats.html#70
            // Refer: http://en.wikipedia.org/wiki/MPEG-4_Part_14#Data_streams
            // Refer: http://stackoverflow.com/questions/3131006/android-avc-level-and-profile
            if (!MediaFormatExtraConstants.MIMETYPE_VIDEO_AVC.Equals(mime) &&
                !MediaFormatExtraConstants.MIMETYPE_VIDEO_HEVC.Equals(mime))
            {
                throw new RuntimeException("Video codecs other than AVC and HEVC are not supported, actual mime type: " + mime);
            }
        }

        /// <summary>
        /// Attached to the QueuedMuxer's audio check; throws a RuntimeException for any output MIME
        /// type other than AAC.
        /// </summary>
        public static void ValidateAudioOutputFormat(object sender, MediaFormat format)
        {
            string mime = format.GetString(MediaFormat.KeyMime);
            if (!MediaFormatExtraConstants.MIMETYPE_AUDIO_AAC.Equals(mime))
            {
                throw new RuntimeException("Audio codecs other than AAC is not supported, actual mime type: " + mime);
            }
        }


        private Java.IO.FileDescriptor GetFileDescriptorFor(string filePath)
        {
            FileInputStream fin = null;
            Java.IO.FileDescriptor pFd = null;
            try
            {
                if (!filePath.StartsWith("http")
                    && !filePath.StartsWith("https"))
                {
                    if (filePath.StartsWith("content:"))
                    {
                        filePath = MediaPropertiesRetriever.GetFixedContentPath(filePath);

                        Android.OS.ParcelFileDescriptor pFD = global::Android.App.Application.Context.ContentResolver.
                            OpenFileDescriptor(Android.Net.Uri.Parse(filePath), "r");
                        pFd = pFD.FileDescriptor;
                    }
                    else
                    {
                        fin = new FileInputStream(filePath);
                        pFd = fin.FD;
                    }                    
                }
            }
            catch (Java.IO.IOException e)
            {
                Logger.Log(string.Format(
                    "Can't extract file descriptor for {0}. Reason: {1}",
                    filePath, e.Cause));
            }
            return pFd;
        }

        /// <summary>
        /// Reads rotation and duration with a metadata retriever and releases the retriever in
        /// finally. A rotation that does not parse leaves the orientation hint unset. A duration in
        /// milliseconds such as 12500 becomes 12,500,000 µs; one that does not parse becomes -1,
        /// which turns off periodic progress in RunPipelines.
        /// </summary>
        private void SetupMetadata(string path)
        {
            MediaMetadataRetriever mediaMetadataRetriever =
                AndroidComponentsFactory.CreateMediaMetadataRetrieverFor(path);

            string rotationString = mediaMetadataRetriever.ExtractMetadata(MetadataKey.VideoRotation);
            try
            {
                mMediaMuxer.SetOrientationHint(Java.Lang.Integer.ParseInt(rotationString));
            }
            catch (NumberFormatException e)
            {
                Logger.Log("Exception caught:" + e.Cause);
            }

            try
            {
                string durationStr = mediaMetadataRetriever.ExtractMetadata(MetadataKey.Duration);
                mDurationInUs = Java.Lang.Long.ParseLong(durationStr) * 1000;
            }
            catch (NumberFormatException e)
            {
                Logger.Log("Exception caught:" + e.Cause);
                mDurationInUs = -1;
            }
            finally
            {
                if (mediaMetadataRetriever != null)
                {
                    mediaMetadataRetriever.Release();
                }
            }
        }

        /// <summary>
        /// Builds one transcoder per usable track. A strategy that returns a null output format
        /// gets a pass-through transcoder; otherwise the track is re-encoded to the returned
        /// format. Both transcoders share one QueuedMuxer, which is told which tracks to expect and
        /// checks their output formats through the attached handlers. Throws when no track has both
        /// a source track and a strategy.
        /// </summary>
        private TrackResult SetupTrackTranscoders(
            IVideoMediaFormatStrategy videoFormatStrategy,
            IAudioMediaFormatStrategy audioFormatStrategy)
        {
            TrackResult trackResult = getFirstVideoAndAudioTrack(mMediaExtractor);

            MediaFormat videoOutputFormat = null;
            bool isVideoOutputFormatAvailable = false;
            if (videoFormatStrategy != null && trackResult.mVideoTrackIndex >= 0)
            {
                isVideoOutputFormatAvailable = true;
                videoOutputFormat = videoFormatStrategy
                    .CreateVideoOutputFormat(trackResult.mVideoTrackFormat);
            }

            MediaFormat audioOutputFormat = null;
            bool isAudioOutputFormatAvailable = false;
            if (audioFormatStrategy != null && trackResult.mAudioTrackIndex >= 0)
            {
                isAudioOutputFormatAvailable = true;
                audioOutputFormat = audioFormatStrategy
                    .CreateAudioOutputFormat(trackResult.mAudioTrackFormat);
            }

            if (!isVideoOutputFormatAvailable && !isAudioOutputFormatAvailable)
            {
                throw new RuntimeException("No format strategy specified.");
            }

            QueuedMuxer queuedMuxer = new QueuedMuxer(mMediaMuxer,
                isVideoOutputFormatAvailable,
                isAudioOutputFormatAvailable);
            if (isVideoOutputFormatAvailable)
            {
                queuedMuxer.validateVideoOutputFormat += ValidateVideoOutputFormat;
                if (videoOutputFormat == null)
                {
                    mVideoTrackTranscoder = new PassThroughTrackTranscoder(mMediaExtractor,
                        trackResult.mVideoTrackIndex,
                        queuedMuxer,
                        QueuedMuxer.SampleType.VIDEO);
                }
                else
                {
                    mVideoTrackTranscoder = new VideoTrackTranscoder(mMediaExtractor,
                        trackResult.mVideoTrackIndex,
                        videoOutputFormat,
                        queuedMuxer);
                }
                // Setup is called right after construction, before the first pipeline step.
                mVideoTrackTranscoder.Setup();
            }
            if (isAudioOutputFormatAvailable)
            {
                queuedMuxer.validateAudioOutputFormat += ValidateAudioOutputFormat;
                if (audioOutputFormat == null)
                {
                    mAudioTrackTranscoder = new PassThroughTrackTranscoder(mMediaExtractor,
                        trackResult.mAudioTrackIndex,
                        queuedMuxer,
                        QueuedMuxer.SampleType.AUDIO);
                }
                else
                {
                    mAudioTrackTranscoder = new AudioTrackTranscoder(mMediaExtractor,
                        trackResult.mAudioTrackIndex,
                        audioOutputFormat,
                        queuedMuxer);
                }
                mAudioTrackTranscoder.Setup();
            }
            return trackResult;
        }
        
        /// <summary>
        /// Loops until every present track transcoder reports finished, cue-out is passed, or the
        /// thread is interrupted. Returns false only on interrupt.
        /// </summary>
        private bool RunPipelines(long cueInInUs, long cueOutInUs)
        {
            Android.Util.Log.Debug("AndroidMediaTranscoderEngine",
                "RunPipelines with cuein at " + (cueInInUs / 1000000.0).ToString()
                + " secs and cueout at " + (cueOutInUs / 1000000.0).ToString()
                + " secs for a media of duration " + (mDurationInUs / 1000000.0).ToString() + " secs");

            // When the duration is unknown, progress is reported once as 0 and the periodic
            // reports below are skipped.
            if (mDurationInUs <= 0)
            {
                double prog = (double)0;
                mProgress = prog;
                if (transcodeProgress != null)
                {
                    transcodeProgress(this, prog);
                }
            }

            Android.Util.Log.Debug("AndroidMediaTranscoderEngine",
                " performing transcoding on duration " + (mTranscodeDurationInUs / 1000000.0).ToString() + " secs");

            long loopCount = 0;
            while ((mVideoTrackTranscoder != null && !mVideoTrackTranscoder.IsFinished())
                || (mAudioTrackTranscoder != null && !mAudioTrackTranscoder.IsFinished()))
            {
                // The || short-circuits: when video steps, audio is not stepped in that iteration,
                // so audio advances only when video could not.
                bool stepped = (mVideoTrackTranscoder != null && mVideoTrackTranscoder.StepPipeline())
                    || (mAudioTrackTranscoder != null && mAudioTrackTranscoder.StepPipeline());
                loopCount++;
                // Every 10 iterations, progress is the mean of both tracks. Each track's value is
                // its written time since cue-in divided by the window, capped at 1, and a finished
                // or missing track counts as 1. Example: video written to 25 s with cue-in 10 s
                // and a 30 s window gives 0.5; with audio finished, 0.75 is reported.
                if (mDurationInUs > 0 && (loopCount % PROGRESS_INTERVAL_STEPS == 0))
                {
                    double videoProgress = mVideoTrackTranscoder == null ? 1.0 : mVideoTrackTranscoder.IsFinished()
                        ? 1.0 : Java.Lang.Math.Min(1.0, (double)(mVideoTrackTranscoder.GetWrittenPresentationTimeUs() - cueInInUs)
                        / (double)mTranscodeDurationInUs);
                    double audioProgress = mAudioTrackTranscoder == null ? 1.0 : mAudioTrackTranscoder.IsFinished()
                        ? 1.0 : Java.Lang.Math.Min(1.0, (double)(mAudioTrackTranscoder.GetWrittenPresentationTimeUs() - cueInInUs)
                        / (double)mTranscodeDurationInUs);
                    double progress = (videoProgress + audioProgress) / 2.0;
                    mProgress = progress;
                    if (transcodeProgress != null)
                    {
                        transcodeProgress(this, progress);
                    }
                }

                // Once every present track has written beyond cue-out, the loop ends with true, so
                // Transcode stops the muxer and keeps the output.
                if (cueOutInUs != long.MaxValue)
                {
                    if ((mVideoTrackTranscoder == null
                        || mVideoTrackTranscoder.GetWrittenPresentationTimeUs() > cueOutInUs)
                        && (mAudioTrackTranscoder == null
                        || mAudioTrackTranscoder.GetWrittenPresentationTimeUs() > cueOutInUs))
                    {
                        if (mVideoTrackTranscoder != null)
                        {
                            Android.Util.Log.Debug("AndroidMediaTranscoderEngine",
                                "Exiting with written video duration at "
                                + ((mVideoTrackTranscoder.GetWrittenPresentationTimeUs() - cueInInUs) / 1000000.0).ToString() + "secs");
                        }
                        if (mAudioTrackTranscoder != null)
                        {
                            Android.Util.Log.Debug("AndroidMediaTranscoderEngine",
                                "Exiting with written audio duration at "
                                + ((mAudioTrackTranscoder.GetWrittenPresentationTimeUs() - cueInInUs) / 1000000.0).ToString() + " secs");
                        }
                        break; //i.e. stop at cue out
                    }
                }

                // When no transcoder could step, the loop waits 10 ms instead of spinning. An
                // interrupt during the sleep is set again on the thread so the check below ends
                // the loop.
                if (!stepped)
                {
                    try
                    {
                        Thread.Sleep(SLEEP_TO_WAIT_TRACK_TRANSCODERS);
                    }
                    catch (InterruptedException e)
                    {
                        Logger.Log("Got interrupted exception: " + e.Cause);
                        Thread.CurrentThread().Interrupt();
                    }
                }

                // Cancel interrupts this thread; returning false makes Transcode delete the
                // output.
                if (Thread.CurrentThread().IsInterrupted)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Picks the first track whose MIME type starts with video/ and the first starting with
        /// audio/, and stops once both are found. Throws when the file has neither; having only one
        /// is allowed.
        /// </summary>
        private static TrackResult getFirstVideoAndAudioTrack(MediaExtractor mediaExtractor)
        {
            TrackResult result = new TrackResult();
            result.mVideoTrackIndex = -1;
            result.mAudioTrackIndex = -1;
            int trackCount = mediaExtractor.TrackCount;
            for (int i = 0; i < trackCount; i++)
            {
                MediaFormat format = mediaExtractor.GetTrackFormat(i);
                string mime = format.GetString(MediaFormat.KeyMime);
                if (result.mVideoTrackIndex < 0 && mime.StartsWith("video/"))
                {
                    result.mVideoTrackIndex = i;
                    result.mVideoTrackMime = mime;
                    result.mVideoTrackFormat = format;
                }
                else if (result.mAudioTrackIndex < 0 && mime.StartsWith("audio/"))
                {
                    result.mAudioTrackIndex = i;
                    result.mAudioTrackMime = mime;
                    result.mAudioTrackFormat = format;
                }
                if (result.mVideoTrackIndex >= 0 && result.mAudioTrackIndex >= 0)
                {
                    break;
                }
            }
            if (result.mVideoTrackIndex < 0 && result.mAudioTrackIndex < 0)
            {
                throw new System.ArgumentException("Extractor does not contain video and/or audio tracks.");
            }
            return result;
        }
    };
}
