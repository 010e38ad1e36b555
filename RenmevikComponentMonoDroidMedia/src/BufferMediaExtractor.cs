/*
 * Implements the media-extractor interface over an in-memory buffer source that is looked up by
 * URL in a shared pool. SetSource finds the source and connects to its video buffer and optional
 * audio buffer, either at once or when the source raises MediaReady; WaitForMediaReady blocks
 * until that connection or an interrupt. Each track registers as a consumer of its circular
 * buffer: SeekTo positions the consumer and restores the matching sample from a sample store,
 * Advance consumes the next element, and ReadSampleData copies the current sample into a Java
 * ByteBuffer. Seek, advance, read and the sample queries must run on the thread recorded by
 * OnStartThread; RequestExit does no thread check and sets a flag that makes the one-millisecond
 * polling loops give up.
 */
using System;
using System.Threading;
using Android.Content;
using Android.Media;
using Java.Nio;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.Component.MonoDroidMedia;

namespace Renmevik.Component.MonoDroidMedia {
  // ----------------------------------------------------------------------------------------
  public class BufferMediaExtractor : IMediaExtractor {
    // ----------------------------------------------------------------------------------------
    class BufferTrack {
      /// <summary>
      /// 0 for video and 1 for audio, as assigned in ConnectToMedia; used here only in exception
      /// messages.
      /// </summary>
      public int TrackIndex;
      /// <summary>
      /// Buffer index of the element last consumed by this track; stays -1 until a seek succeeds,
      /// and Advance and ReadSampleData throw while it is negative.
      /// </summary>
      public int CurrentMediaIndex = -1;
      public IMediaCircularBufferAccessor CircularBuffer;
      /// <summary>
      /// Identifies this track's consumer registration; it is passed to every consume call, and its
      /// Id is used when restoring samples.
      /// </summary>
      public ConsumerRegistrationToken CircularBufferAccessToken;
      /// <summary>
      /// Manual-reset event registered with this consumer; once RequestExit sets it, it stays
      /// signaled.
      /// </summary>
      public EventWaitHandle ExitEvent;
      /// <summary>
      /// Assigned from the buffer source on the first SeekTo, not in the constructor.
      /// </summary>
      public IMediaSampleStore SampleStore = null;
      /// <summary>
      /// Sample restored for the last consumed element; the track owns it and releases it before
      /// storing a replacement.
      /// </summary>
      public AMMediaSample CurrentMediaSample = null;
      // ----------------------------------------------------------------------------------------
      public BufferTrack(int trackIndex, IMediaCircularBufferAccessor circularBuffer,
                         string clientName) {
        this.TrackIndex = trackIndex;
        this.CircularBuffer = circularBuffer;

        // register into buffer
        this.CircularBufferAccessToken = this.CircularBuffer.GetRegistrationToken(clientName);
        // The event starts unsignaled and is reset again before it is attached to this track's
        // registration, so a new track never begins in the exit state.
        this.ExitEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
        this.ExitEvent.Reset();
        this.CircularBuffer.AddEventToConsumer(this.CircularBufferAccessToken, this.ExitEvent);
      }
      // ----------------------------------------------------------------------------------------
      public long CurrentNativePosition {
        get {
          // Advance compares these positions across the video and audio tracks to decide which
          // track to read next.
          long currentPosition = CircularBuffer.IndexToNativePosition(CurrentMediaIndex);
          return currentPosition;
        }
      }
      // ----------------------------------------------------------------------------------------
      public void Release() {
        // The sample is released before the registration token it was restored under.
        this.ReleaseCurrentMediaSample();

        if (this.CircularBuffer != null) {
          if (this.ExitEvent != null) {
            // The event is removed while the token is still registered, and the token is released
            // last; nulling the fields makes a second Release do nothing.
            this.CircularBuffer.RemoveEventFromConsumer(this.CircularBufferAccessToken,
                                                        this.ExitEvent);
            this.ExitEvent = null;
          }
          this.CircularBuffer.ReleaseRegistrationToken(this.CircularBufferAccessToken);

          this.CircularBuffer = null;
          this.CircularBufferAccessToken = null;
        }
      }
      // ----------------------------------------------------------------------------------------
      public void ReleaseCurrentMediaSample() {
        if (CurrentMediaSample != null) {
          CurrentMediaSample.Release();
          CurrentMediaSample = null;
        }
      }
      // ----------------------------------------------------------------------------------------
      public void RequestExit() {
        // Reads the field once into a local, so a Release that nulls ExitEvent between the check
        // and the Set cannot cause a null reference.
        EventWaitHandle exitEvent = this.ExitEvent;
        if (exitEvent != null)
          exitEvent.Set();
      }
    }
    /// <summary>
    /// Track whose sample is reported and read; SeekTo sets it to video and Advance may switch it.
    /// </summary>
    BufferTrack m_currentTrack = null;
    BufferTrack m_videoTrack = null;
    BufferTrack m_audioTrack = null;
    bool m_isVideoTrackEnabled = false;
    /// <summary>
    /// Set by SelectTrack; the audio flag decides whether SeekTo and Advance include the audio
    /// track.
    /// </summary>
    bool m_isAudioTrackEnabled = false;

    /// <summary>
    /// 0 until ConnectToMedia runs, then 1 with video only or 2 with video and audio.
    /// </summary>
    int m_trackCount = 0;
    string m_sourceUrl = null;
    /// <summary>
    /// Pooled source; AddRef is called in SetSource and it is disposed in Release.
    /// </summary>
    IMediaBufferSourceAccessor m_bufferSource = null;

    /// <summary>
    /// Signaled by ConnectToMedia; auto-reset, so each signal ends one WaitForMediaReady.
    /// </summary>
    AutoResetEvent m_mediaReadyEvent = new AutoResetEvent(false);
    AutoResetEvent m_interruptMediaReadyEvent = new AutoResetEvent(false); // for shutting down

    /// <summary>
    /// Keeps ConnectToMedia from running twice and tells Release whether the MediaReady handler is
    /// still subscribed.
    /// </summary>
    int m_connectToMediaCount = 0;
    /// <summary>
    /// -1 until the first SeekTo; ReadSampleData throws when it is outside 0 to m_trackCount-1.
    /// </summary>
    int m_currentTrackIndex = -1;
    long m_offset = 0;

    /// <summary>
    /// 0.2 seconds in reference time; the drift beyond which Advance switches between audio and
    /// video.
    /// </summary>
    long MaxStreamDelta = TimeConversion.SecondsToReferenceTime(0.2);
    /// <summary>
    /// Set only by RequestExit and not cleared anywhere here, so once set, every wait loop returns
    /// at its next check.
    /// </summary>
    bool m_exitRequested = false;

    // as long as all public functions are called in the same thread, we do not need synchronization
    // checked via CheckThreadAccess
    int m_extractorThreadId = -1;

    // ----------------------------------------------------------------------------------------
    public BufferMediaExtractor() {
    }

    // ----------------------------------------------------------------------------------------
    public void Release() {
      // The tracks drop their buffer registrations before the source they came from is disposed.
      if (m_videoTrack != null) {
        m_videoTrack.Release();
        m_videoTrack = null;
      }
      if (m_audioTrack != null) {
        m_audioTrack.Release();
        m_audioTrack = null;
      }
      if (m_bufferSource != null) {
        // While the count is 0 the handler is still attached; once ConnectToMedia has run, both
        // paths have already detached it.
        if (m_connectToMediaCount == 0)
          m_bufferSource.MediaReady -= BufferSource_MediaReady;

        m_bufferSource.Dispose();
        m_bufferSource = null;
      }
    }

    // ----------------------------------------------------------------------------------------
    public void SetSource(string url) {
      // A source can be set only once per instance.
      if (m_sourceUrl != null)
        throw new MediaComponentException("BufferMediaExtractor: Changing source is not supported.");
      if (!MediaDescriptor.IsBuffer(url))
        throw new MediaComponentException("BufferMediaExtractor: Only buffer sources are supported.");

      m_sourceUrl = url;
      // Cleared again here so TrackCount reads 0 until the connection is made.
      m_trackCount = 0;
      // find buffer source
      IMediaBufferSourceAccessor mediaBufferSourceAccessor = MediaBufferSourcePool.Instance.GetMediaBufferSource(url);
      if (mediaBufferSourceAccessor == null)
        throw new MediaFailedException(MediaFailedErrorType.MediaFailedNotStarted, string.Format("BufferMediaExtractor: Buffer with path {0} not found", url));
      m_bufferSource = mediaBufferSourceAccessor;
      // Takes a reference on the pooled source, which Release balances with Dispose.
      m_bufferSource.AddRef();
      // subscribe to MediaReady "event"
      m_bufferSource.MediaReady += BufferSource_MediaReady;
      // Subscribing before testing AreMediaReady means a readiness that arrives in between still
      // reaches the handler; if both paths fire, the counter in ConnectToMedia turns the second
      // call into a no-op.
      if (m_bufferSource.AreMediaReady) {
        ConnectToMedia();
        m_bufferSource.MediaReady -= BufferSource_MediaReady;
      }
    }

    // ----------------------------------------------------------------------------------------
    void BufferSource_MediaReady(IMediaBufferSource sender) {
      // Detaches first so the handler acts at most once.
      m_bufferSource.MediaReady -= BufferSource_MediaReady;
      ConnectToMedia();
    }

    // ----------------------------------------------------------------------------------------
    void ConnectToMedia() {
      // Only the first call does any work; later calls return at once.
      if (m_connectToMediaCount > 0)
        return;
      m_connectToMediaCount++;

      // The source must be a video buffer source; audio is optional and checked separately below.
      IVideoBufferSource videoBufferSource = m_bufferSource as IVideoBufferSource;
      if (videoBufferSource == null)
        throw new MediaFailedException(MediaFailedErrorType.MediaFailedFormatError,
                                       "BufferMediaExtractor. The buffer source is not of the expected type. Only MediaCore.IVideoBufferSource is currently supported.");

      m_trackCount = 0;
      // analyze video track
      if (videoBufferSource.VideoBuffer == null)
        throw new MediaFailedException(MediaFailedErrorType.MediaFailedNotStarted,
                                       string.Format("BufferVideoElement. Buffer with path {0} is returning a null buffer", m_bufferSource.Path));
      // Video is always track 0, and its registration is made under this client name.
      m_videoTrack = new BufferTrack(0, videoBufferSource.VideoBuffer as IMediaCircularBufferAccessor, "BufferMediaExtractor.Video");
      m_trackCount++;

      // analyze audio track
      IAudioBufferSource audioBufferSource = m_bufferSource as IAudioBufferSource;
      // Audio becomes track 1 only when the source is an audio source and its buffer is non-null,
      // which raises the count to 2.
      if (audioBufferSource != null && audioBufferSource.AudioBuffer != null) {
        m_audioTrack = new BufferTrack(1, audioBufferSource.AudioBuffer as IMediaCircularBufferAccessor, "BufferMediaExtractor.Audio");
        m_trackCount++;
      }
      else
        m_audioTrack = null;

      // Wakes a caller blocked in WaitForMediaReady with a true result.
      m_mediaReadyEvent.Set();
    }

    // ----------------------------------------------------------------------------------------
    public int TrackCount {
      // No thread check, so it can be polled from any thread; it stays 0 until the connection is
      // made.
      get { return m_trackCount; }
    }
    // ----------------------------------------------------------------------------------------
    public int SampleTrackIndex {
      get {
        CheckThreadAccess();
        // 0 for video, 1 for audio, -1 before the first seek.
        return m_currentTrackIndex;
      }
    }
    // ----------------------------------------------------------------------------------------
    AMMediaSample CurrentMediaSample {
      get {
        CheckThreadAccess();
        if (m_currentTrack == null)
          return null;
        AMMediaSample currentMediaSample = m_currentTrack.CurrentMediaSample;
        return currentMediaSample;
      }
    }
    // ----------------------------------------------------------------------------------------
    public long NativeSampleTime {
      get {
        CheckThreadAccess();
        AMMediaSample currentMediaSample = CurrentMediaSample;
        // Returns 0 when no sample is held, which looks the same as a sample stamped at time 0.
        if (currentMediaSample == null)
          return 0;
        long nativePosition = currentMediaSample.PresentationTimeStamp;
        return nativePosition;
      }
    }
    // ----------------------------------------------------------------------------------------
    public long VideoSpanIn {
      get {
        // This and the other span getters return 0 when the track is absent or Release has cleared
        // its buffer.
        if (m_videoTrack == null || m_videoTrack.CircularBuffer == null)
          return 0;
        long spanIn = m_videoTrack.CircularBuffer.SpanIn;
        return spanIn;
      }
    }
    // ----------------------------------------------------------------------------------------
    public long VideoSpanOut {
      get {
        if (m_videoTrack == null || m_videoTrack.CircularBuffer == null)
          return 0;
        long spanOut = m_videoTrack.CircularBuffer.SpanOut;
        return spanOut;
      }
    }
    // ----------------------------------------------------------------------------------------
    public long VideoSpanDuration {
      get {
        if (m_videoTrack == null || m_videoTrack.CircularBuffer == null)
          return 0;
        long duration = m_videoTrack.CircularBuffer.Duration;
        return duration;
      }
    }
    // ----------------------------------------------------------------------------------------
    public long AudioSpanIn {
      get {
        if (m_audioTrack == null || m_audioTrack.CircularBuffer == null)
          return 0;
        long spanIn = m_audioTrack.CircularBuffer.SpanIn;
        return spanIn;
      }
    }
    // ----------------------------------------------------------------------------------------
    public long AudioSpanOut {
      get {
        if (m_audioTrack == null || m_audioTrack.CircularBuffer == null)
          return 0;
        long spanOut = m_audioTrack.CircularBuffer.SpanOut;
        return spanOut;
      }
    }
    // ----------------------------------------------------------------------------------------
    public long AudioSpanDuration {
      get {
        if (m_audioTrack == null || m_audioTrack.CircularBuffer == null)
          return 0;
        long duration = m_audioTrack.CircularBuffer.Duration;
        return duration;
      }
    }
    // ----------------------------------------------------------------------------------------
    public long NativeVideoDuration {
      get {
        // for serial buffer use span-in==start-offset, span-out==end-offset and duration
        if (m_videoTrack == null || m_videoTrack.CircularBuffer == null)
          return 0;
        // Reports SpanOut, not Duration: with SpanIn at 2 s and SpanOut at 10 s the result is 10
        // s, not the 8 s between them.
        long nativeDuration = m_videoTrack.CircularBuffer.SpanOut;
        return nativeDuration;
      }
    }
    // ----------------------------------------------------------------------------------------
    public long NativeAudioDuration {
      get {
        // for serial buffer use span-in==start-offset, span-out==end-offset and duration
        if (m_audioTrack == null || m_audioTrack.CircularBuffer == null)
          return 0;
        long nativeDuration = m_audioTrack.CircularBuffer.SpanOut;
        return nativeDuration;
      }
    }
    // ----------------------------------------------------------------------------------------
    public bool HasVariableDuration {
      // Constant true for every source.
      get {
        // currently, the buffer source does not give a guarantee that the buffer queue is
        // not growing from behind
        return true;
      }
    }
    // ----------------------------------------------------------------------------------------
    public MediaExtractorSampleFlags SampleFlags {
      get {
        CheckThreadAccess();
        // No per-sample flags are reported for any sample.
        return MediaExtractorSampleFlags.None;
      }
    }

    // ----------------------------------------------------------------------------------------
    public MediaFormat GetTrackFormat(int trackIndex) {
      // Track 0 yields the Android MediaFormat held in the source's video format, which must be an
      // AMVideoFormat.
      if (trackIndex == 0) {
        IVideoBufferSource videoBufferSource = m_bufferSource as IVideoBufferSource;
        AMVideoFormat videoFormat = videoBufferSource.VideoFormat as AMVideoFormat;
        MediaFormat mediaFormat = videoFormat.MediaFormat;
        return mediaFormat;
      }
      // Track 1 is accepted only when an audio track exists; any other index throws
      // NotImplementedException.
      if ((trackIndex == 1) && (m_trackCount >= 2)) {
        IAudioBufferSource audioBufferSource = m_bufferSource as IAudioBufferSource;
        AMAudioFormat audioFormat = audioBufferSource.AudioFormat as AMAudioFormat;
        MediaFormat mediaFormat = audioFormat.MediaFormat;
        return mediaFormat;
      }
      throw new NotImplementedException("BufferMediaExtractor: invalid trackIndex");
    }

    // ----------------------------------------------------------------------------------------
    public void SelectTrack(int trackIndex) {
      //Just select the track indication that we want to read
      if (trackIndex == 0)
        m_isVideoTrackEnabled = true;

      // Other indices are ignored, as is index 1 when there is no audio track, so SelectTrack
      // never throws.
      if ((trackIndex == 1) && (m_trackCount >= 2))
        m_isAudioTrackEnabled = true;
    }

    // ----------------------------------------------------------------------------------------
    public void SeekToRaw(long nativePositionOrOffsetFromEnd, SeekMode seekMode) {
      // Behaves the same as SeekTo.
      SeekTo(nativePositionOrOffsetFromEnd, seekMode);
    }
    // ----------------------------------------------------------------------------------------
    public void SeekTo(long nativePositionOrOffsetFromEnd, SeekMode seekMode) {
      CheckThreadAccess();
      if (m_videoTrack == null)
        throw new Exception("BufferMediaExtractor.SeekTo: m_videoStream==null");
      
      // Sample stores are fetched on the first seek, after connection, and kept from then on.
      if (m_videoTrack.SampleStore == null) {
        IVideoBufferSource videoBufferSource = m_bufferSource as IVideoBufferSource;
        m_videoTrack.SampleStore = videoBufferSource.VideoSampleStore;
      }
      
      if ((m_audioTrack != null) && (m_audioTrack.SampleStore == null)) {
        IAudioBufferSource audioBufferSource = m_bufferSource as IAudioBufferSource;
        m_audioTrack.SampleStore = audioBufferSource.AudioSampleStore;
      }
      
      // Video seeks land only on elements flagged as I-frames, so decoding starts at a sync frame.
      Predicate<MediaBufferElementInfo> isSyncFrame = cbe => ((((MediaBufferElementInfo)cbe).Flags & MediaElementFlag.IsIFrameFlag) != 0);
      MediaBufferElementInfo actualElementInfo = SeekToPrivate(m_videoTrack, nativePositionOrOffsetFromEnd, seekMode, isSyncFrame);
      
      if (m_audioTrack != null && m_isAudioTrackEnabled) {
        Predicate<MediaBufferElementInfo> isNothing = cbe => (true);
        // Audio follows the video element's presentation time with a predicate that accepts any
        // element, moving to the previous element at or before that time.
        MediaBufferElementInfo audioElementInfo = SeekToPrivate(m_audioTrack, actualElementInfo.PresentationTime, SeekMode.AbsolutePrevSync, isNothing);
      }
      // hopefully audio and video elements are exactly an aligned clock-level
      m_currentTrack = m_videoTrack;
      // After any seek, reading starts with video; Advance may then move to audio.
      m_currentTrackIndex = 0;
    }
    // ----------------------------------------------------------------------------------------
    MediaBufferElementInfo SeekToPrivate(BufferTrack track,
                                         long nativePositionOrOffsetFromEnd, SeekMode seekMode,
                                         Predicate<MediaBufferElementInfo> condition) {
      // A default info is invalid; it is returned unchanged when an exit interrupts before
      // anything is consumed.
      MediaBufferElementInfo consumedElementInfo = new MediaBufferElementInfo();
      // Producer-relative modes count back from the newest element, either as an element count or
      // as a duration.
      if ((seekMode == SeekMode.OffsetFromProducer) || (seekMode == SeekMode.OffsetFromProducerAsElementCount)) {
        // either number of elements back or a duration back
        long explicitProducerPosition = nativePositionOrOffsetFromEnd;
        uint elementOffset = 0;
        // A duration is turned into an element count by integer division: 1 s back with a 40 ms
        // average element gives 25 elements.
        if (seekMode == SeekMode.OffsetFromProducerAsElementCount) {
          elementOffset = (uint)explicitProducerPosition;
        }
        else {
          // find element index for additional offset
          elementOffset = (uint)(explicitProducerPosition / track.CircularBuffer.AverageElementDuration);
        }
        // This path makes a single consume attempt with NextSync and no force, and it does not
        // poll as the absolute path does.
        consumedElementInfo = track.CircularBuffer.ConsumeFirstElement(track.CircularBufferAccessToken /* AccessToken */,
                                                                       ref elementOffset,
                                                                       condition,
                                                                       false /* no force */,
                                                                       PositionConstraint.NextSync,
                                                                       null /* no limit */);
        // An invalid result counts as an interruption only when an exit has been requested.
        if (!consumedElementInfo.IsValid && m_exitRequested) {
          track.ReleaseCurrentMediaSample();
          return consumedElementInfo;
        }
        track.CurrentMediaIndex = (int)consumedElementInfo.MbIndex;
      }
      else {
        // explicit requested position
        long explicitProducerPosition = nativePositionOrOffsetFromEnd;
        // convert to index
        int index = -1;
        // Polls every millisecond until the buffer maps the position to an index (index >= 0).
        // RequestExit ends the wait and returns an invalid info with no current sample.
        while (index < 0) {
          index = track.CircularBuffer.NativePositionToIndex(explicitProducerPosition);
          if (index < 0) {
            if (m_exitRequested) {
              track.ReleaseCurrentMediaSample();
              return consumedElementInfo;
            }
            Thread.Sleep(1);
          }
        }
        // seek through buffer with defined constraints
        PositionConstraint positionConstraint = ((int)seekMode == (int)SeekMode.AbsolutePrevSync) ? PositionConstraint.PrevSync : PositionConstraint.NextSync;

        // AbsolutePrevSync maps to PrevSync and every other absolute mode to NextSync; the index
        // is retried every millisecond until the buffer returns a valid element or an exit is
        // requested.
        uint elementIndex = (uint)index;
        while (!consumedElementInfo.IsValid) {
          consumedElementInfo = track.CircularBuffer.ConsumeFirstElement(track.CircularBufferAccessToken /* AccessToken */,
                                                                         ref elementIndex,
                                                                         condition,
                                                                         positionConstraint,
                                                                         null /* no limit */);
          if (!consumedElementInfo.IsValid) {
            if (m_exitRequested) {
              track.ReleaseCurrentMediaSample();
              return consumedElementInfo;
            }
            Thread.Sleep(1);
          }
        }
        if (consumedElementInfo.MbIndex != elementIndex) {
          //Suprising that we reported the wrong index
          try {
            throw new Exception();
          }
          catch (Exception) {
          }
        }
        // The track's index is taken from the element the buffer actually returned.
        track.CurrentMediaIndex = (int)consumedElementInfo.MbIndex;
      }

      // The old sample is released before the new one is restored under this consumer's Id and
      // stored on the track.
      track.ReleaseCurrentMediaSample();
      AMMediaSample mediaSample = (AMMediaSample)track.SampleStore.RestoreMediaSample(consumedElementInfo, track.CircularBufferAccessToken.Id);
      track.CurrentMediaSample = mediaSample;

      return consumedElementInfo;
    }
    // ----------------------------------------------------------------------------------------
    public bool Advance() {
      CheckThreadAccess();
      // Drift is video position minus audio position. While reading video at 1.5 s with audio at
      // 1.2 s, drift is 0.3 s, more than 0.2 s, so reading moves to audio; it moves back once
      // audio leads video by more than 0.2 s, so each track is read in runs.
      if (m_audioTrack != null && m_isAudioTrackEnabled) {

        long nextVideoNativePosition = m_videoTrack.CurrentNativePosition;
        long nextAudioNativePosition = m_audioTrack.CurrentNativePosition;
        long drift = nextVideoNativePosition - nextAudioNativePosition;
        if (m_currentTrackIndex == 0 && drift > MaxStreamDelta) {
          m_currentTrack = m_audioTrack;
          m_currentTrackIndex = 1;
        }
        else if (m_currentTrackIndex == 1 && -drift > MaxStreamDelta) {
          m_currentTrack = m_videoTrack;
          m_currentTrackIndex = 0;
        }
      }
      // Without audio, or with audio not selected, this always advances the current track, which
      // is video after a seek.
      return Advance(m_currentTrack);
    }

    // ----------------------------------------------------------------------------------------
    bool Advance(BufferTrack track) {
      // A successful seek must come first, because the index starts at -1.
      if (track.CurrentMediaIndex < 0)
        throw new ArgumentOutOfRangeException(string.Format("BufferMediaExtractor.Advance: track.TrackIndex={0} track.CurrentMediaIndex={1}", track.TrackIndex, track.CurrentMediaIndex));
      MediaBufferElementInfo consumedElementInfo = new MediaBufferElementInfo();
      // Polls every millisecond until the producer supplies the next element, or returns false
      // when an exit is requested.
      while (!consumedElementInfo.IsValid) {
        consumedElementInfo = track.CircularBuffer.ConsumeNextElement(track.CircularBufferAccessToken /* AccessToken */);
        if (!consumedElementInfo.IsValid) {
          if (m_exitRequested) {
            track.ReleaseCurrentMediaSample();
            return false;
          }
          Thread.Sleep(1);
        }
      }
      // The index moves forward one step per consumed element rather than being taken from
      // MbIndex.
      track.CurrentMediaIndex++; 
      track.ReleaseCurrentMediaSample();
      AMMediaSample mediaSample = (AMMediaSample)track.SampleStore.RestoreMediaSample(consumedElementInfo, track.CircularBufferAccessToken.Id);
      track.CurrentMediaSample = mediaSample;

      return true;
    }

    // ----------------------------------------------------------------------------------------
    public int ReadSampleData(ByteBuffer byteBuffer, int offset) {
      CheckThreadAccess();

      // Requires a prior seek, since the index is -1 until then.
      if (m_currentTrackIndex < 0 || m_currentTrackIndex >= m_trackCount)
        throw new Exception(string.Format("BufferMediaExtractor.ReadSampleData: m_currentTrackIndex={0}", m_currentTrackIndex));
      if (m_currentTrack == null)
        throw new Exception("BufferMediaExtractor.ReadSampleData: m_currentStream==null");
      
      int ret = ReadSampleData(m_currentTrack, byteBuffer, offset);
      return ret;
    }    

    // ----------------------------------------------------------------------------------------
    int ReadSampleData(BufferTrack track, ByteBuffer byteBuffer, int offset) {
      if (track.CurrentMediaIndex < 0)
        throw new Exception(string.Format("BufferMediaExtractor.ReadSampleData: track.TrackIndex={0} track.CurrentMediaIndex={1}", track.TrackIndex,  track.CurrentMediaIndex));
      AMMediaSample mediaSample = track.CurrentMediaSample;
      if (mediaSample == null)
        throw new Exception(string.Format("BufferMediaExtractor.ReadSampleData: track.TrackIndex={0} currentMediaSample==null", track.TrackIndex));
      // The whole sample must fit within the buffer's capacity, or a Java
      // IndexOutOfBoundsException is thrown.
      int len = mediaSample.Length;
      int targetCapacity = byteBuffer.Capacity();
      if (len > targetCapacity)
        throw new Java.Lang.IndexOutOfBoundsException(string.Format("BufferMediaExtractor.ReadSampleData: len={0} > targetCapacity={1}", len, targetCapacity));
      // Limit and the final Rewind leave the data between 0 and len: with a capacity of 4096 and a
      // 1500-byte sample, position is 0 and limit is 1500.
      byteBuffer.Limit(len);
      byteBuffer.Rewind();
      byteBuffer.Put(mediaSample.Buffer, 0, len);
      byteBuffer.Rewind();
      return len;
    }

    // ----------------------------------------------------------------------------------------
    public double GetDownloadProgress(long duration) {
      // Buffer sources report no download progress.
      return 0.0;
    }

    // ----------------------------------------------------------------------------------------
    public void ResetDownloadProgress() {
    }

    // ----------------------------------------------------------------------------------------
    public long GetThresholdSteps(bool isRemoteVideo) {
      // No threshold steps for any input.
      return 0;
    }

    //  ----------------------------------------------------------------------------------------------------------------------------  
    public bool WaitForMediaReady() {
      WaitHandle[] eventsToWatch = new WaitHandle[] { m_mediaReadyEvent,  m_interruptMediaReadyEvent };
      // Waits with no timeout; index 0 means media connected and gives true, and the interrupt
      // event gives false.
      int index = WaitHandle.WaitAny(eventsToWatch, Timeout.Infinite);
      if (index == 0)
        return true;
      else
        return false;
    }
    //  ----------------------------------------------------------------------------------------------------------------------------  
    public void InterruptWaitForMediaReady() {
      // Auto-reset: one Set ends one wait, and a Set with no waiter makes the next
      // WaitForMediaReady return false at once.
      m_interruptMediaReadyEvent.Set();
    }

    // ----------------------------------------------------------------------------------------
    public void OnStartThread() {
      // Must run on the extractor thread before any member that calls CheckThreadAccess, or those
      // members throw.
      m_extractorThreadId = Thread.CurrentThread.ManagedThreadId;
    }

    // ----------------------------------------------------------------------------------------
    public void BeforePrepareDecoders() {
    }

    // ----------------------------------------------------------------------------------------
    public void RequestExit() {
      // The flag is set before the track events are signaled, so a polling loop that wakes already
      // sees it.
      this.m_exitRequested = true;
      if (m_videoTrack != null) {
        m_videoTrack.RequestExit();
      }
      if (m_audioTrack != null) {
        m_audioTrack.RequestExit();
      }
    }

    void CheckThreadAccess() {
      // -1 means OnStartThread has not been called yet.
      if (m_extractorThreadId == -1)
        throw new Exception("CheckThreadAccess: -1");
      if (Thread.CurrentThread.ManagedThreadId != m_extractorThreadId)
        throw new Exception("CheckThreadAccess: not in Extractor thread!");
    }
  }
}
