/*
 * Wraps an Android MediaExtractor behind IMediaExtractor and converts times between microseconds
 * and the player's reference time. SetSource creates the extractor and turns on a seek workaround
 * for remote sources. BeforePrepareDecoders records the video and audio track indexes, so the
 * workaround in SeekTo can replace the extractor with a fresh one for the same URL and reselect
 * those tracks. GetDownloadProgress and that replacement share a lock, so a progress query and an
 * extractor swap do not interleave. Other members forward to the current extractor.
 */
using System;
using Android.Media;
using Android.Views;
using Renmevik.Common;
using Renmevik.Component.Media;
using Java.Nio;

namespace Renmevik.Component.MonoDroidMedia
{
    public class SystemMediaExtractor : IMediaExtractor
    {
        private static int g_nextId = 0;
        private int __AAID;
        
        private MediaExtractor m_mediaExtractor;
        private bool m_isRemoteVideo;
        
        private object m_mediaExtractorLock = new object();
        
        /// <summary>
        /// Position requested by the last SeekTo, in reference time, or -1 before any seek. It is
        /// used only in log output.
        /// </summary>
        private long m_lastSeekToPosition = -1;
        /// <summary>
        /// Where the extractor actually landed after the last SeekTo, in reference time. It starts
        /// at 0, which is within the 5-second limit, so the first forward seek with the workaround
        /// on always replaces the extractor.
        /// </summary>
        private long m_lastSeekToExtractorPos;

        /// <summary>
        /// Highest progress returned since the last reset, or -1. GetDownloadProgress never reports
        /// less than this.
        /// </summary>
        private double m_lastDownloadProgress = -1;

        private LogInfoHandler LogInfo;
        /// <summary>
        /// Set by SetSource for remote URLs; it enables the extractor checks and extra logging in
        /// SeekTo.
        /// </summary>
        private bool m_mustApplyMediaExtractorFix;
        private string m_sourceUrl;
        
        /// <summary>
        /// Track indexes found by BeforePrepareDecoders, or -1 when none was found;
        /// GetFreshMediaExtractor selects these on a replacement extractor.
        /// </summary>
        private int m_videoTrackIndex = -1;
        private int m_audioTrackIndex = -1;

        public SystemMediaExtractor(LogInfoHandler logInfo)
        {
            __AAID = g_nextId++;
            LogInfo = logInfo;
        }

        public void Release()
        {
            if (m_mediaExtractor != null)
            {
                m_mediaExtractor.Release();
                m_mediaExtractor = null;
            }
        }

        /// <summary>
        /// The URL is stored only after creation succeeds. A failed creation leaves the URL and the
        /// extractor null and passes the exception on.
        /// </summary>
        public void SetSource(String url)
        {
            m_isRemoteVideo = MediaPathList.IsRemote(url);
            m_sourceUrl = null;
            if (m_isRemoteVideo)
            {
                // update: it is not the source that breaks but the sink, so we must apply the video extractor fix!
                m_mustApplyMediaExtractorFix = true;
            }

            try
            {
                
                Logger.LogInfo(string.Format("BEFORE CreateMediaExtractorFor ID={0} url={1}", this.__AAID, url));
                m_mediaExtractor = AndroidComponentsFactory.CreateMediaExtractorFor(url);
                Logger.LogInfo(string.Format("AFTER  CreateMediaExtractorFor ID={0} url={1}", this.__AAID, url));
            }
            catch (System.Exception)
            {
                m_mediaExtractor = null;
                throw;
            }
            m_sourceUrl = url;
        }

        public int TrackCount
        {
            get { return m_mediaExtractor.TrackCount; }
        }

        public int SampleTrackIndex
        {
            get { return m_mediaExtractor.SampleTrackIndex; }
        }
        
        /// <summary>
        /// MediaExtractor reports sample time in microseconds, and this converts it to reference
        /// time.
        /// </summary>
        public long NativeSampleTime
        {
            get 
            {
                long t = ExtractorMediaPlayer.USecsToReferenceTime(m_mediaExtractor.SampleTime);
                return t;
            }
        }

        public long VideoSpanIn
        {
            get { return 0; }
        }

        public long VideoSpanOut
        {
            get { throw new NotImplementedException(); }
        }

        public long VideoSpanDuration
        {
            get { throw new NotImplementedException(); }
        }

        public long AudioSpanIn
        {
            get { return 0; }
        }

        public long AudioSpanOut
        {
            get { throw new NotImplementedException(); }
        }

        public long AudioSpanDuration
        {
            get { throw new NotImplementedException(); }
        }

        public long NativeVideoDuration
        {
            get { return -1; }
        }

        public long NativeAudioDuration
        {
            get { return -1; }
        }

        public bool HasVariableDuration
        {
            get { return false; }
        }

        /// <summary>
        /// Only the sync flag is carried over; any other Android sample flags are dropped.
        /// </summary>
        public MediaExtractorSampleFlags SampleFlags
        {
            get
            {
                MediaExtractorSampleFlags flags = MediaExtractorSampleFlags.None;
                Android.Media.MediaExtractorSampleFlags f = m_mediaExtractor.SampleFlags;
                if ((f & Android.Media.MediaExtractorSampleFlags.Sync) != 0)
                {
                    flags |= MediaExtractorSampleFlags.Sync;
                }
                return flags;
            }
        }


        /// <summary>
        /// Returns how much of duration is covered by the current sample time plus the cached
        /// duration, clamped to 0..1 and never lower than the last value since
        /// ResetDownloadProgress. A negative sample time, a negative cached duration, a
        /// non-positive duration, no extractor or any exception gives 0 and leaves the stored
        /// maximum untouched. Example: sample 20 plus cache 10 with duration 100 gives 0.3, and a
        /// later reading of 0.25 still returns 0.3.
        /// </summary>
        public double GetDownloadProgress(long duration)
        { 
            lock (m_mediaExtractorLock)
            {
                try
                {
                    if (m_mediaExtractor != null)
                    {
                        // http://developer.android.com/reference/android/media/MediaExtractor.html#getCachedDuration()

                        long localSampleTime = m_mediaExtractor.SampleTime;
                        if (localSampleTime < 0)
                        {
                            return 0.0;
                        }
                        long cachedDuration = m_mediaExtractor.CachedDuration;
                        if (cachedDuration < 0)
                        {
                            return 0.0;
                        }

                        if (duration <= 0)
                        {
                            return 0.0;
                        }

                        long pos = ExtractorMediaPlayer.USecsToReferenceTime(localSampleTime) + ExtractorMediaPlayer.USecsToReferenceTime(cachedDuration);

                        double result = (double)pos / (double)duration;
                        result = System.Math.Max(0.0, System.Math.Min(1.0, result));

                        if (m_lastDownloadProgress >= 0 && result < m_lastDownloadProgress)
                        {
                            result = m_lastDownloadProgress;
                        }
                        m_lastDownloadProgress = result;

                        return result;
                    }
                }
                catch (Exception)
                {
                    return 0.0;
                }            
            }
            return 0.0;
        }

        public MediaFormat GetTrackFormat(int trackIndex)
        {
            MediaFormat fmt = m_mediaExtractor.GetTrackFormat(trackIndex);
            return fmt;
        }

        public void SelectTrack(int trackIndex)
        {
            m_mediaExtractor.SelectTrack(trackIndex);
        }

        public void SeekToRaw(long position, SeekMode seekMode)
        {
            // This performs the seek without the workaround and without updating the last-seek
            // bookkeeping. AbsolutePrevSync maps to the previous sync frame and anything else maps to
            // the next.
            m_mediaExtractor.SeekTo(ExtractorMediaPlayer.ReferenceTimeToUSecs(position), seekMode == SeekMode.AbsolutePrevSync ? MediaExtractorSeekTo.PreviousSync : MediaExtractorSeekTo.NextSync);
        }

        /// <summary>
        /// With the workaround off, this is SeekToRaw plus bookkeeping. With it on and the target
        /// ahead of the current sample, the extractor may first be replaced. If the last seek
        /// landed at or before 5 seconds, it is replaced at once. Otherwise a seek to 0 is tried,
        /// and the extractor is replaced if the cached duration did not drop. Example: last landing
        /// at 20 s with a cache of 10 s before and 12 s after the seek to 0 leads to a replacement.
        /// </summary>
        public void SeekTo(long position, SeekMode seekMode)
        {
          
            #region fix for m_mustApplyMediaExtractorFix
            if (m_mustApplyMediaExtractorFix)
            {
                // A negative cached duration counts as zero, so the before/after comparison still
                // works.
                long cachedDuration = m_mediaExtractor.CachedDuration;
                if (cachedDuration < 0)
                {
                    cachedDuration = 0;
                }
                long localCachedDuration = ExtractorMediaPlayer.USecsToReferenceTime(cachedDuration);
    
                long localSampleTime = ExtractorMediaPlayer.USecsToReferenceTime(m_mediaExtractor.SampleTime);
                if (position > localSampleTime)
                {
                    bool fix = (m_lastSeekToExtractorPos <= TimeConversion.SecondsToReferenceTime(5));
                    if (!fix)
                    {
                        LogInfo("*** MUST APPLY SOFT FIX seekTo(0) arm64-v8a seeking bug requestedPosition={0} extractorPosition={1} m_lastSeekToPosition={2} m_lastSeekToExtractorPos={3} cachedDuration={4} (NuCachedSource2)",
                            TimeConversion.ReferenceTimeToSeconds(position),
                            TimeConversion.ReferenceTimeToSeconds(localSampleTime),
                            TimeConversion.ReferenceTimeToSeconds(m_lastSeekToPosition),
                            TimeConversion.ReferenceTimeToSeconds(m_lastSeekToExtractorPos),
                            TimeConversion.ReferenceTimeToSeconds(localCachedDuration));

                        m_mediaExtractor.SeekTo(0, MediaExtractorSeekTo.PreviousSync);
                        long localCachedDurationAfterSeek = ExtractorMediaPlayer.USecsToReferenceTime(m_mediaExtractor.CachedDuration);

                        LogInfo("*** AFTER APPLYING SOFT FIX FOR   arm64-v8a seeking bug requestedPosition={0} extractorPosition={1} m_lastSeekToPosition={2} m_lastSeekToExtractorPos={3} cachedDuration={4} (NuCachedSource2)",
                            TimeConversion.ReferenceTimeToSeconds(position),
                            ExtractorMediaPlayer.USecsToSeconds(m_mediaExtractor.SampleTime),
                            TimeConversion.ReferenceTimeToSeconds(m_lastSeekToPosition),
                            TimeConversion.ReferenceTimeToSeconds(m_lastSeekToExtractorPos),
                            ExtractorMediaPlayer.USecsToSeconds(m_mediaExtractor.CachedDuration));

                        if (localCachedDurationAfterSeek >= localCachedDuration)
                        {
                            LogInfo("*** AFTER APPLYING SOFT FIX: CACHE NOT CLEARED!!! arm64-v8a seeking bug requestedPosition={0} extractorPosition={1} m_lastSeekToPosition={2} m_lastSeekToExtractorPos={3} cachedDuration={4} (NuCachedSource2)",
                                TimeConversion.ReferenceTimeToSeconds(position),
                                ExtractorMediaPlayer.USecsToSeconds(m_mediaExtractor.SampleTime),
                                TimeConversion.ReferenceTimeToSeconds(m_lastSeekToPosition),
                                TimeConversion.ReferenceTimeToSeconds(m_lastSeekToExtractorPos),
                                TimeConversion.ReferenceTimeToSeconds(localCachedDurationAfterSeek));
                            fix = true;
                            localCachedDuration = localCachedDurationAfterSeek;
                        }

    
                    }
                    if (fix)
                    {
                        LogInfo("*** MUST APPLY HARD FIX (reallocate) arm64-v8a seeking bug requestedPosition={0} extractorPosition={1} m_lastSeekToPosition={2} m_lastSeekToExtractorPos={3} cachedDuration={4} (NuCachedSource2)",
                            TimeConversion.ReferenceTimeToSeconds(position),
                            ExtractorMediaPlayer.USecsToSeconds(m_mediaExtractor.SampleTime),
                            TimeConversion.ReferenceTimeToSeconds(m_lastSeekToPosition),
                            TimeConversion.ReferenceTimeToSeconds(m_lastSeekToExtractorPos),
                            TimeConversion.ReferenceTimeToSeconds(localCachedDuration));

                        // The new extractor is built before the old one is released, and both
                        // steps happen under the lock GetDownloadProgress holds. The replacement
                        // reopens the stored URL with the recorded tracks selected, and the seek
                        // below positions it.
                        lock (m_mediaExtractorLock)
                        {
                            var newExtractorSource = GetFreshMediaExtractor();

                            m_mediaExtractor.Release();
                            m_mediaExtractor = newExtractorSource;
                        }

                        LogInfo("*** AFTER APPLYING HARD FIX FOR      arm64-v8a seeking bug requestedPosition={0} extractorPosition={1} m_lastSeekToPosition={2} m_lastSeekToExtractorPos={3} cachedDuration={4} (NuCachedSource2)",
                            TimeConversion.ReferenceTimeToSeconds(position),
                            ExtractorMediaPlayer.USecsToSeconds(m_mediaExtractor.SampleTime),
                            TimeConversion.ReferenceTimeToSeconds(m_lastSeekToPosition),
                            TimeConversion.ReferenceTimeToSeconds(m_lastSeekToExtractorPos),
                            ExtractorMediaPlayer.USecsToSeconds(m_mediaExtractor.CachedDuration));
                    }
                }
            }
            #endregion

            // Log current extractor status before seeking
            try
            {
                // Diagnostics only: any exception from the cache queries is swallowed, so the seek
                // itself still runs.
                if (m_mustApplyMediaExtractorFix)
                {
                    LogInfo("***************** before m_mediaExtractor.SeekTo {0} CACHE={1} cacheAtEos={2} lastSeekPos={3} extractorPos={4} (NuCachedSource2)",
                        TimeConversion.ReferenceTimeToSeconds(position),
                        ExtractorMediaPlayer.USecsToSeconds(m_mediaExtractor.CachedDuration),
                        m_mediaExtractor.HasCacheReachedEndOfStream,
                        TimeConversion.ReferenceTimeToSeconds(m_lastSeekToPosition),
                        ExtractorMediaPlayer.USecsToSeconds(m_mediaExtractor.SampleTime));
                }
            }
            catch (Exception)
            {
            }

            // The landing position is read back because a sync-frame seek can stop away from
            // position. The next SeekTo uses it to decide how to replace the extractor.
            m_mediaExtractor.SeekTo(ExtractorMediaPlayer.ReferenceTimeToUSecs(position), seekMode == SeekMode.AbsolutePrevSync ? MediaExtractorSeekTo.PreviousSync : MediaExtractorSeekTo.NextSync);
            m_lastSeekToExtractorPos = ExtractorMediaPlayer.USecsToReferenceTime(m_mediaExtractor.SampleTime);
            m_lastSeekToPosition = position;

            // Log current extractor status after seeking
            try
            {
                if (m_mustApplyMediaExtractorFix)
                {
                    LogInfo("***************** after  m_mediaExtractor.SeekTo {0} CACHE={1} cacheAtEos={2} lastSeekPos={3} extractorPos={4} (NuCachedSource2)",
                        TimeConversion.ReferenceTimeToSeconds(position),
                        ExtractorMediaPlayer.USecsToSeconds(m_mediaExtractor.CachedDuration),
                        m_mediaExtractor.HasCacheReachedEndOfStream,
                        TimeConversion.ReferenceTimeToSeconds(m_lastSeekToPosition),
                        ExtractorMediaPlayer.USecsToSeconds(m_mediaExtractor.SampleTime));
                }
            }
            catch (Exception)
            {
            }
        }

        public bool Advance()
        {
            bool result = m_mediaExtractor.Advance();
            return result;
        }

        /// <summary>
        /// Returns the number of bytes written at offset, as reported by MediaExtractor.
        /// </summary>
        public int ReadSampleData(ByteBuffer byteBuffer, int offset)
        {
            int sampleSize = m_mediaExtractor.ReadSampleData(byteBuffer, offset);

            return sampleSize;
        }
        
        /// <summary>
        /// Clearing to -1 lets the next GetDownloadProgress return less than the previous maximum.
        /// </summary>
        public void ResetDownloadProgress()
        {
            // Reset the download progress at the beginning of the video
            m_lastDownloadProgress = -1;
        }
        
        /// <summary>
        /// Returns 100 for remote videos and 10 otherwise, going by the argument rather than the
        /// stored m_isRemoteVideo.
        /// </summary>
        public long GetThresholdSteps(bool isRemoteVideo)
        {
            long step = 10;
            if (isRemoteVideo)
            {
                step = 100;
            }
            return step;
        }

        /// <summary>
        /// Readiness is reported at once, and the interrupt, thread-start and exit hooks do
        /// nothing.
        /// </summary>
        public bool WaitForMediaReady()
        {
            return true;
        }

        public void InterruptWaitForMediaReady()
        {
        }

        public void OnStartThread()
        {
        }

        /// <summary>
        /// Classifies every track by MIME prefix; when several tracks share a kind, the last one
        /// wins. This must run before a SeekTo that replaces the extractor, or the replacement gets
        /// no tracks selected.
        /// </summary>
        public void BeforePrepareDecoders()
        {
            for (int i = 0; i < m_mediaExtractor.TrackCount; i++)
            {
                MediaFormat format = m_mediaExtractor.GetTrackFormat(i);
                String mime = format.GetString(MediaFormat.KeyMime);
                if (mime.StartsWith("video/"))
                {
                    m_videoTrackIndex = i;
                }
                else if (mime.StartsWith("audio/"))
                {
                    m_audioTrackIndex = i;
                }
            }
        }

        public void RequestExit()
        {
        }

        /// <summary>
        /// Opens a new extractor on the URL stored by SetSource and selects the recorded tracks.
        /// </summary>
        private MediaExtractor GetFreshMediaExtractor()
        {
            var result = AndroidComponentsFactory.CreateMediaExtractorFor(m_sourceUrl);

            if (m_videoTrackIndex >= 0)
            {
                result.SelectTrack(m_videoTrackIndex);
            }
            if (m_audioTrackIndex >= 0)
            {
                result.SelectTrack(m_audioTrackIndex);
            }
            return result;
        }
    }
}
