using System.Collections.Generic;

using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.MediaCore
{
  public abstract class GenericCorePlayerBase : DisposableObject, ICorePlayer, ICorePlayerInternal
  {
    /// <summary>
    /// Unit is ms. -1 disables refresh, and 0 refreshes immediately.
    /// </summary>
    public static int RefreshPositionOnDisabledLocalTimelineObjectsDelayMs = -1;  // -1: no refreshing, 0 = immediate refresh, 100: (unit is ms) 100ms refreshing delay
    public static int RefreshPositionOnDisabledRemoteTimelineObjectsDelayMs = -1;  // -1: no refreshing, 0 = immediate refresh, 100: (unit is ms) 100ms refreshing delay

    //unique id
    protected static int g_nextAAID = 0;
    protected int __AAID = -1;

    protected GenericCorePlayerBase()
    {
      // The id counter is not synchronized, so ids are unique only when players are created on one
      // thread.
      __AAID = g_nextAAID++;
    }

    ///////////////////////////////////////////////////////////////////////////
    #region Internal methods

    protected void Init(ITimelineObjectFactory timelineObjectFactory, IVisualObjectFactory visualObjectFactory,
      IDrawingDevice drawingDevice, IPlatformVideoCapabilities platformVideoCapabilities)
    {
      m_timelineObjectFactory = timelineObjectFactory;
      m_visualObjectFactory = visualObjectFactory;
      m_drawingDevice = drawingDevice;
      m_platformVideoCapabilities = platformVideoCapabilities;

      // set defaults
      m_previewSource = PreviewSource.Normal;

      // timeline objects
      m_timelineObjects = new List<ITimelineObject>();
      m_timelineObjectMap = new Dictionary<string, ITimelineObject>();
      m_activeTimelineObjects = null;

      // initial states
      m_frameRate = new FrameRate(25, 1);  // frame rate is only used for invalid video positions
      m_playbackRate = 1.0;
      m_playRangeStart = long.MinValue;
      m_playRangeEnd = long.MaxValue;
      m_steppingRangeStart = long.MinValue;
      m_steppingRangeEnd = long.MaxValue;
      m_specialPosition = long.MinValue;
      m_playToVideoPosition = -1;
      m_virtualComposerPosition = -1;
      m_pendingVideoPositionAfterFirstMediaOpened = -1;
      m_pendingComposerPositionForActivate = -1;
    }

    protected override void DisposeDerived()
    {
      // The refresh timer is cancelled first so that a queued refresh does not run on disposed
      // objects.
      m_refreshPositionTimer.Cancel();

      // we first stop the rendering engine so that the following calls don't interfere with a timer...
      // Note: this call must never cause calls of CreateCompositionPlayerBase.Update()
      //       otherwise the application crashes!
      StopEngine();

      // Deactivate all active TLOs
      DeactivateAllTimelineObjects();

      // Now dispose all timeline objects

      for (int i = 0; i < m_timelineObjects.Count; ++i)
      {
        ITimelineObject timelineObject = m_timelineObjects[i];
        timelineObject.Dispose();

        // if we dispose the preload timeline object, we null it to avoid 
        // problems in the following disposing
        if (timelineObject == m_preloadVideoTimelineObject)
        {
          m_preloadVideoTimelineObject = null;
          m_preloadVideoVisualObject = null;
        }
      }

      // if the preview timeline object is still not disposed, we dispose it now ...
      if (m_preloadVideoTimelineObject != null)
      {
        m_preloadVideoTimelineObject.Dispose();
        m_preloadVideoTimelineObject = null;
      }

      // ... and also the visual object
      if (m_preloadVideoVisualObject != null)
      {
        m_preloadVideoVisualObject.Dispose();
        m_preloadVideoVisualObject = null;
      }

      m_timelineObjects.Clear();
      m_timelineObjects = null;

      m_timelineObjectMap.Clear();
      m_timelineObjectMap = null;

      // The active list may be null here, for example after OnTimelineChanged.
      // DeactivateAllTimelineObjects above rebuilds it, so it exists when this line runs.
      m_activeTimelineObjects.Clear();
      m_activeTimelineObjects = null;

      m_timelineObjectFactory.Dispose();
      m_timelineObjectFactory = null;

      m_visualObjectFactory = null;

      m_drawingDevice.Dispose();
      m_drawingDevice = null;

      m_fillBufferCallback = null;
    }

    public virtual void SetFillBufferCallback(IFillBufferCallback fillBufferCallback)
    {
      m_fillBufferCallback = fillBufferCallback;
    }

    protected virtual long UpdateInterval
    {
      // 40 ms expressed in 100 ns units, which is 400000.
      get { return (long)(10000000L * 0.040); }
    }

    public void Reset()
    {
      // we first stop the rendering engine so that the following calls don't interfere with a timer...
      StopEngine();

      // Dispose all timeline objects
      for (int i = 0; i < m_timelineObjects.Count; ++i)
      {
        ITimelineObject timelineObject = m_timelineObjects[i];

        if (timelineObject.IsActive)
        {
          DeactivateTimelineObject(timelineObject);
        }

        // dispose everything but the preload timeline object
        if (timelineObject != m_preloadVideoTimelineObject)
        {
          timelineObject.Dispose();
        }
      }

      // Clear timeline objects
      m_timelineObjects.Clear();
      m_timelineObjectMap.Clear();
      if (m_activeTimelineObjects != null)
        m_activeTimelineObjects.Clear();
      m_activeTimelineObjects = null;

      // reset some of the internal state
      m_position = 0;

      // we don't want searches to access valid MediaDescriptor objects using
      // invalid FrameRate objects (which might lead to exceptions during the search)
      m_frameRate = new FrameRate(0, 0);

      m_timelineDuration = 0;

      Logger.Log("=====================================================================================");
      Logger.Log(string.Format("****** Reset() setting m_lastComposerPosition old={0}  new={1}", m_lastComposerPosition, -1));
      m_lastComposerPosition = -1;

      ResetPlayToVideoPosition();
      ResetPlayRange();
      ResetSteppingRange();
    }

    #endregion

    ///////////////////////////////////////////////////////////////////////////
    #region CreateCompositionPlayerViewModel Member

    public void CreateTimelineObjects(IDocument drawingDocument)
    {
      // create a visitor that creates timeline objects for all visual objects... 
      TimelineObjectCreationVisitor timelineObjectCreationVisitor = new TimelineObjectCreationVisitor(m_timelineObjectFactory,
        m_previewSource, m_preloadVideoTimelineObject, m_timelineObjects, m_timelineObjectMap);
      // ...and now really create the timeline objects (posiiton, duration) for all visual objects 
      drawingDocument.Accept(timelineObjectCreationVisitor);

      // update variables (duration, nearestKeyFramePosition)
      m_timelineDuration = 0;

      m_primaryVideoTimelineObjectCount = 0;
      m_remoteVideoTimelineObjectCount = 0;

      for (int i = 0; i < m_timelineObjects.Count; ++i)
      {
        ITimelineObject timelineObject = m_timelineObjects[i];
        m_timelineDuration = System.Math.Max(m_timelineDuration, timelineObject.End);
        IGenericVideoTimelineObject videoTimelineObject = timelineObject as IGenericVideoTimelineObject;

        // update playback rate of video time objects
        if (videoTimelineObject != null)
        {
          videoTimelineObject.PlaybackRate = m_playbackRate;

          m_primaryVideoTimelineObjectCount++;

          if (videoTimelineObject.MediaDescriptor != null)
          {
            MediaPathList mediaPath = videoTimelineObject.MediaDescriptor.GetMediaPath(m_previewSource);

            if (mediaPath != null && mediaPath.IsAnyRemote)
            {
              m_remoteVideoTimelineObjectCount++;
            }
          }
        }
      }

      UpdateVolume();
    }

    public void UpdateTimelineObjects(IDocument drawingDocument, bool isShiftingTimelineObjects)
    {
      // The current object's Start and CueIn are taken before the visitor runs. The visitor reuses
      // this same object and may change both values.
      long oldComposerPosition = long.MinValue;
      long oldVideoPosition = long.MinValue;

      long composerPosition = ComposerPosition;

      IGenericVideoTimelineObject cvtlo = CurrentVideoTimelineObject;
      if (cvtlo != null)
      {
        oldComposerPosition = cvtlo.Start;
        oldVideoPosition = (cvtlo.MediaDescriptor != null) ? cvtlo.MediaDescriptor.CueIn : 0;
      }

      // create a visitor that creates timeline objects for all visual objects... 
      TimelineObjectCreationVisitor timelineObjectCreationVisitor = new TimelineObjectCreationVisitor(m_timelineObjectFactory,
        m_previewSource, m_preloadVideoTimelineObject, m_timelineObjects, m_timelineObjectMap);
      // ...and now really create the timeline objects (posiiton, duration) for all visual objects 
      drawingDocument.Accept(timelineObjectCreationVisitor);

      if (cvtlo != null)
      {
        long newComposerPosition = cvtlo.Start;
        long newVideoPosition = (cvtlo.MediaDescriptor != null) ? cvtlo.MediaDescriptor.CueIn : 0;

        long deltaComposerPosition = newComposerPosition - oldComposerPosition;
        long deltaVideoPosition = newVideoPosition - oldVideoPosition;

        // When shifting, every stored absolute position that holds a real value moves by the
        // current object's shift. Sentinel values (negative, long.MinValue, long.MaxValue) stay as
        // they are.
        if (isShiftingTimelineObjects && deltaComposerPosition != 0)
        {
          if (m_lastComposerPosition >= 0 && m_lastComposerPosition != long.MaxValue)
            m_lastComposerPosition += deltaComposerPosition;

          if (m_playRangeStart >= 0 && m_playRangeStart != long.MaxValue)
            m_playRangeStart += deltaComposerPosition;
          if (m_playRangeEnd >= 0 && m_playRangeEnd != long.MaxValue)
            m_playRangeEnd += deltaComposerPosition;

          if (m_playToVideoPosition >= 0 && m_playToVideoPosition != long.MaxValue)
            m_playToVideoPosition += deltaComposerPosition;
          if (m_position >= 0 && m_position != long.MaxValue)
            m_position += deltaComposerPosition;
          if (m_specialPosition >= 0 && m_specialPosition != long.MaxValue)
            m_specialPosition += deltaComposerPosition;

          if (m_steppingRangeStart >= 0 && m_steppingRangeStart != long.MaxValue)
            m_steppingRangeStart += deltaComposerPosition;
          if (m_steppingRangeEnd >= 0 && m_steppingRangeEnd != long.MaxValue)
            m_steppingRangeEnd += deltaComposerPosition;

          if (m_virtualComposerPosition >= 0 && m_virtualComposerPosition != long.MaxValue)
            m_virtualComposerPosition += deltaComposerPosition;
        }
        else if (!isShiftingTimelineObjects)
        {
          // When not shifting, any change to the current object's Start or CueIn re-seeks it so
          // that the composer position stays the same.
          if (deltaComposerPosition != 0 || deltaVideoPosition != 0)
          {
            long videoPosition = composerPosition - cvtlo.Start;

            Logger.Log(string.Format("GenericCorePlayer.UpdateTimelineObjects. composerPosition={0}. adjusting currentVideoTimelineObject.SetVideoPosition to {1}", composerPosition, videoPosition));

            cvtlo.SetVideoPosition(videoPosition, PositioningMode.Exact, VideoPositionRoundingMode.Exact);
          }
        }
      }

      // Deactivate all unused timeline objects
      List<ITimelineObject> unusedOriginalTimelineObjects = timelineObjectCreationVisitor.UnusedOriginalTimelineObjects;
      if (unusedOriginalTimelineObjects.Count > 0)
      {
        for (int i = 0; i < unusedOriginalTimelineObjects.Count; ++i)
        {
          ITimelineObject timelineObject = unusedOriginalTimelineObjects[i];

          // Unused objects are deactivated and removed from the active list before Dispose, so the
          // active list never holds disposed objects.
          if (timelineObject.IsActive)
          {
            DeactivateTimelineObject(timelineObject);

            if (!timelineObject.IsActive)
            {
              if (m_activeTimelineObjects != null)
              {
                if (m_activeTimelineObjects.Contains(timelineObject))
                {
                  m_activeTimelineObjects.Remove(timelineObject);
                }
              }
            }
          }

          timelineObject.Dispose();
        }
      }

      // update variables (duration, nearestKeyFramePosition)
      m_timelineDuration = 0;

      m_primaryVideoTimelineObjectCount = 0;
      m_remoteVideoTimelineObjectCount = 0;

      for (int i = 0; i < m_timelineObjects.Count; ++i)
      {
        ITimelineObject timelineObject = m_timelineObjects[i];
        m_timelineDuration = System.Math.Max(m_timelineDuration, timelineObject.End);
        IGenericVideoTimelineObject videoTimelineObject = timelineObject as IGenericVideoTimelineObject;

        // update playback rate of video time objects
        if (videoTimelineObject != null)
        {
          videoTimelineObject.PlaybackRate = m_playbackRate;

          m_primaryVideoTimelineObjectCount++;

          if (videoTimelineObject.MediaDescriptor != null)
          {
            MediaPathList mediaPath = videoTimelineObject.MediaDescriptor.GetMediaPath(m_previewSource);

            if (mediaPath != null && mediaPath.IsAnyRemote)
            {
              m_remoteVideoTimelineObjectCount++;
            }
          }
        }
      }

      UpdateVolume();
    }

    public void UpdateTimelineObjectFlags(IDocument drawingDocument)
    {
      long composerPosition = ComposerPosition;
      bool bPlay = (m_lastPlayPauseState == TransportState.Playing);

      IGenericVideoTimelineObject oldVideoTimelineObject = CurrentVideoTimelineObject;

      // parse the drawing document an set the enable flag for all visual objects
      VideoTimelineObjectEnableVisitor timelineObjectEnableVisitor = new VideoTimelineObjectEnableVisitor(m_timelineObjects, m_timelineObjectMap);
      drawingDocument.Accept(timelineObjectEnableVisitor);

      // if the old video TLO isn't enabled, we need to pause it
      if (oldVideoTimelineObject != null && !oldVideoTimelineObject.IsEnabled)
      {
        oldVideoTimelineObject.Pause();
      }

      // if the position is not inside the range of any video TLO, we set the pending position...
      IGenericVideoTimelineObject newVideoTimelineObject = GetVideoTimelineObjectFromPosition(composerPosition);

      // IsInitialized is read under the object's lock. The other state used below is read without
      // it.
      bool isInitialized = false;
      if (newVideoTimelineObject != null)
      {
        lock (newVideoTimelineObject.LockObject)
        {
          isInitialized = (newVideoTimelineObject.IsInitialized);
        }
      }
      if (isInitialized)
      {
        // if it is also active (i.e. connected!), we set the position directly
        if (newVideoTimelineObject.IsConnected)
        {
          // compute the video position
          long videoPosition = composerPosition - newVideoTimelineObject.Start;

          // flag defining whether seeking is required or not
          bool isSeekingRequired = IsSeekingRequired(oldVideoTimelineObject, newVideoTimelineObject, videoPosition);
          // Seeking only when the exact windows no longer overlap avoids needless seeks after a
          // flag change.
          if (isSeekingRequired)
          {
            videoPosition = newVideoTimelineObject.RoundVideoPosition(videoPosition, VideoPositionRoundingMode.Exact);
            Logger.Log(string.Format("GenericCorePlayer.UpdateTimelineObjectFlags, videoTimelineObject.SetVideoPosition videoPos={0} composerPos={1}", videoPosition, composerPosition));
            newVideoTimelineObject.SetVideoPosition(videoPosition, PositioningMode.Exact, VideoPositionRoundingMode.Exact);
          }
          else
          {
            Logger.Log(string.Format("GenericCorePlayer.UpdateTimelineObjectFlags, NO videoTimelineObject.SetVideoPosition required! videoPos={0} composerPos={1}", videoPosition, composerPosition));
          }

          // start playing if required
          if (bPlay)
          {
            newVideoTimelineObject.Play();
          }

        }
        // ...otherwise we don't know that we are in position yet, but we just remember
        // the composer position and go on seeking as needed
        else
        {
          // A pending position is set even for an initialized object when it is not connected, so
          // ComposerPosition keeps reporting the same value.
          m_pendingComposerPositionForActivate = composerPosition;
        }
      }
      else
      {
        // Note: we're FORCING PEOPLE TO SET THE VideoPosition to a valid position after this
        // function is called! See DocumentPresenterControllerViewModelAdapter.ProcessTimelineChanged !!!
        // if the position is not inside the range of a video TLO, we set the pending position...
        m_pendingComposerPositionForActivate = composerPosition;
      }

      // the VideoPosition stays the same, but some other info might have changed, so we RAISE an event anyway...
      RaiseEvent(VideoPositionChanged, this, null);
    }

    private void FindTimelineObjects(List<ITimelineObject> timelineObjects, long position, List<ITimelineObject> matchingTimelineObjects)
    {
      // do a binary search to find any matching timeline object
      int min = 0, max = timelineObjects.Count - 1;
      int index = -1;
      while (min <= max)
      {
        // compute center of search range
        int mid = (min + max) / 2;

        // if found, return
        ITimelineObject timelineObject = timelineObjects[mid];
        if (position < timelineObject.Start)
        {
          max = mid - 1;
        }
        else if (position > timelineObject.Start)
        {
          min = mid + 1;
        }
        else
        {
          index = mid;
          break;
        }
      }

      // if nothing was found, we use the end of the range
      if (index < 0)
      {
        // When there is no exact match, min-1 is the last object whose Start is below position.
        // The result is -1 when position comes before every object or the list is empty, and then
        // nothing is added.
        index = min - 1;
      }

      // if there is a match, we go down as far as possible
      if (index >= 0)
      {
        // Walks backward only while the previous object still contains position. An earlier object
        // that also contains it, but sits behind a non-containing one, is not reached.
        while (index > 0 && position >= timelineObjects[index - 1].Start && position < timelineObjects[index - 1].End)
        {
          index--;
        }

        // now go up as far as possible
        for (int i = index; i < timelineObjects.Count; i++)
        {
          ITimelineObject timelineObject = timelineObjects[i];
          // The forward scan stops at the first object that does not contain position, so the
          // matches are one contiguous run.
          if (position < timelineObject.Start || position >= timelineObject.End)
            break;

          matchingTimelineObjects.Add(timelineObject);
        }
      }
    }

    private bool IsSeekingRequired(IGenericVideoTimelineObject oldVideoTimelineObject, IGenericVideoTimelineObject newVideoTimelineObject, long videoPosition)
    {
      long oldVideoPositionMinExact = long.MinValue;
      // Both bounds start at long.MinValue so that a missing old object forces a seek in the
      // overlap test below.
      long oldVideoPositionMaxExact = long.MinValue; ;
      if (oldVideoTimelineObject != null)
      {
        oldVideoPositionMinExact = oldVideoTimelineObject.RoundVideoPosition(videoPosition, VideoPositionRoundingMode.Exact);
        oldVideoPositionMaxExact = oldVideoTimelineObject.RoundVideoPosition(videoPosition, VideoPositionRoundingMode.ExactUp);
      }

      long newVideoPositionActual = newVideoTimelineObject.VideoPosition;
      long newVideoPositionMinExact = newVideoTimelineObject.RoundVideoPosition(newVideoPositionActual, VideoPositionRoundingMode.Exact);
      long newVideoPositionMaxExact = newVideoTimelineObject.RoundVideoPosition(newVideoPositionActual, VideoPositionRoundingMode.ExactUp);

      // this ensures a lazy position update which should always work
      if (newVideoPositionMinExact >= oldVideoPositionMaxExact || newVideoPositionMaxExact <= oldVideoPositionMinExact)
      {
        return true;
      }

      return false;
    }

    #endregion

    #region ICorePlayer Member

    #region Timeline objects

    public void AddTimelineObject(ITimelineObject timelineObject)
    {
      throw new System.NotImplementedException();
    }

    public void RemoveTimelineObject(ITimelineObject timelineObject)
    {
      throw new System.NotImplementedException();
    }

    public void SetVirtualComposerPosition(long composerPosition)
    {
      throw new System.NotImplementedException();
    }

    #endregion

    #region Client controlled drawing / coupling

    public void RepaintVideo()
    {
      // This is a no-op now because render loop support mode is now Always on any platform!
    }

    public void RepaintVideo(bool bAsync)
    {
      // This is a no-op now because render loop support mode is now Always on any platform!
    }

    public bool IsVideoReady()
    {
      return true;
    }

    #endregion

    #region Preloading

    public void PreloadMedia(MediaDescriptor mediaDescriptor)
    {
      if (!m_platformVideoCapabilities.SupportsPreloading)
      {
        throw new System.NotSupportedException("GenericCorePlayer.PreloadMedia: not supported on this platform");
      }

      if (m_preloadVideoTimelineObject != null)
      {
        m_preloadVideoTimelineObject.Dispose();
        m_preloadVideoTimelineObject = null;
      }

      if (m_preloadVideoVisualObject != null)
      {
        m_preloadVideoVisualObject.Dispose();
        m_preloadVideoVisualObject = null;
      }

      if (mediaDescriptor != null)
      {
        m_preloadVideoTimelineObject = (IGenericVideoTimelineObject)m_timelineObjectFactory.CreateVideoTimelineObject(
          m_preloadId, mediaDescriptor, m_previewSource);
        // The preload object is placed at the very end of the timeline, so position searches never
        // match it.
        m_preloadVideoTimelineObject.Start = long.MaxValue - 1;
        m_preloadVideoTimelineObject.End = long.MaxValue;

        m_preloadVideoVisualObject = m_visualObjectFactory.CreateVideoVisualObject(m_preloadVideoTimelineObject);

        m_preloadVideoTimelineObject.PreloadIfRequired();
      }
    }

    #endregion

    #region Progressive downloads

    public Renmevik.Component.Media.IProgressiveDownloadManager GetProgressiveDownloadManager(string id)
    {
      if (id == null)
      {
        return null;
      }

      ITimelineObject timelineObject;
      if (m_timelineObjectMap.TryGetValue(id, out timelineObject))
      {
        IGenericVideoTimelineObject videoTimelineObject = timelineObject as IGenericVideoTimelineObject;
        // The Id is checked as well as the map key, so a non-video or differently named object
        // gives null.
        if (videoTimelineObject != null && videoTimelineObject.Id == id)
        {
          return videoTimelineObject.ProgressiveDownloadManager;
        }
      }

      return null;
    }

    #endregion

    public List<ITimelineObject> TimelineObjects
    {
      get { return m_timelineObjects; }
    }

    public FrameRate FrameRate
    {
      get { return m_frameRate; }
      set { m_frameRate = value; }
    }

    public IDrawingDevice DrawingDevice
    {
      get { return m_drawingDevice; }
    }

    public IPlatformVideoCapabilities PlatformVideoCapabilities
    {
      get { return m_platformVideoCapabilities; }
    }

    public bool IsVideoElementFullscreen
    {
      get
      {
        IVideoElementFullscreen cvtlo = CurrentVideoTimelineObject;
        if (cvtlo != null)
        {
          bool result = cvtlo.IsVideoElementFullscreen;
          return result;
        }
        return false;
      }
    }

    public event VideoElementFullscreenChangedHandler VideoElementFullscreenChanged;
    public event SectionBoundaryCrossedHandler SectionBoundaryCrossed;
    public event TimelineObjectChangedHandler TimelineObjectChanged;

    #endregion

    ///////////////////////////////////////////////////////////////////////////
    #region IMeediaCore Member

    public void SetLastPlayPauseState(TransportState state)
    {
      if (state == TransportState.Playing || state == TransportState.Paused)
      {
        if (state != m_lastPlayPauseState)
        {
          Logger.Log("XXXX SetLastPlayPauseState " + state.ToString());
        }
        m_lastPlayPauseState = state;
      }
    }

    public TransportState TransportState
    {
      get
      {
        IGenericVideoTimelineObject cvtlo = CurrentVideoTimelineObject;
        if (cvtlo != null)
        {
          return cvtlo.TransportState;
        }
        else
        {
          return TransportState.Undefined;
        }
      }
    }

    public TransportState LastPlayPauseState
    {
      get { return m_lastPlayPauseState; }
    }

    public PreviewSource PreviewSource
    {
      get { return m_previewSource; }
    }

    public long VideoPosition
    {
      get
      {
        long position = ComposerPosition;
        return position;
      }
    }

    public long ComposerPosition
    {
      get
      {
        // A virtual composer position of 0 or more is not supported. Every getter that checks it
        // throws.
        if (m_virtualComposerPosition >= 0)
        {
          throw new System.NotImplementedException();
        }

        // A pending activation position wins over the object's own position. The reported position
        // then stays at the seek target until an object activates.
        if (m_pendingComposerPositionForActivate >= 0)
          return m_pendingComposerPositionForActivate;

        IGenericVideoTimelineObject cvtlo = CurrentVideoTimelineObject;
        if (cvtlo != null)
        {
          long position = cvtlo.VideoPosition;
          position += cvtlo.Start;
          return position;
        }

        ITimelineObject ctlo = CurrentTimelineObject;
        if (ctlo != null)
        {
          long position = ctlo.TimelinePosition;
          position += ctlo.Start;
          return position;
        }

        return m_position;
      }
    }

    public long ComposerFieldPosition
    {
      get
      {
        long position = GetComposerFieldPosition(false);
        return position;
      }
    }

    // if this is called by the FillBuffer routine of a VideoComposer, we apply clipToTLORange=true so that
    // we avoid a weird wrap-around of the position in the following scenarios:
    // 1) play 2 overlaying TLOs, after A00A they get switched presumably at A01A or A02A. this function then
    //    returns a position of A01A or A02A, e.g. with a frame rate of 2fps.
    // 2) a playone program (CSSVSRangeMode.IJK) yields a current TLO duration of zero when we approach the end of the TLO because
    //    of the rounding mode and the clipToTLorange=true clipping
    private long GetComposerFieldPosition(bool clipToTLORange)
    {
      if (m_virtualComposerPosition >= 0)
      {
        throw new System.NotImplementedException();
      }

      IGenericVideoTimelineObject cvtlo = CurrentVideoTimelineObject;
      if (cvtlo != null)
      {
        long videoPosition = cvtlo.VideoPosition;
        long fieldPosition = cvtlo.RoundVideoPosition(videoPosition, VideoPositionRoundingMode.Round);

        // Used by FillBuffer. The position is clamped to duration-1 so that rounding up at the end
        // of an object does not yield its End, which belongs to the next object.
        if (clipToTLORange)
        {
          // With Start=0, End=1000 and a rounded position of 1000, this gives 999.
          long duration = cvtlo.End - cvtlo.Start;
          if (fieldPosition >= duration)
          {
            fieldPosition = duration - 1;
          }
        }

        fieldPosition += cvtlo.Start;
        return fieldPosition;
      }

      ITimelineObject ctlo = CurrentTimelineObject;
      if (ctlo != null)
      {
        long fieldPosition = ctlo.TimelinePosition;
        fieldPosition += ctlo.Start;
        return fieldPosition;
      }

      return m_position;
    }

    public long SmartVideoPosition
    {
      get
      {
        if (m_virtualComposerPosition >= 0)
        {
          throw new System.NotImplementedException();
        }

        IGenericVideoTimelineObject cvtlo = CurrentVideoTimelineObject;
        if (cvtlo != null)
        {
          long position = cvtlo.SmartVideoPosition;
          position += cvtlo.Start;
          return position;
        }

        return m_position;
      }
    }

    public long VideoDuration
    {
      get { return CompositionDuration; }
    }

    public long CompositionDuration
    {
      get { return m_timelineDuration; }
    }

    public double PlaybackRate
    {
      get { return m_playbackRate; }

      set
      {
        m_playbackRate = value;

        // update the values for all video TLOs
        for (int i = 0; i < m_timelineObjects.Count; ++i)
        {
          IGenericVideoTimelineObject videoTimelineObject = m_timelineObjects[i] as IGenericVideoTimelineObject;
          if (videoTimelineObject != null)
          {
            videoTimelineObject.PlaybackRate = m_playbackRate;
          }
        }
      }
    }

    public FrameRate CompositionFrameRate
    {
      get { return GetFrameRate(); }
    }

    public bool HasPendingVideoPosition
    {
      get
      {
        if (m_virtualComposerPosition >= 0)
        {
          throw new System.NotImplementedException();
        }        
        
        IGenericVideoTimelineObject cvtlo = CurrentVideoTimelineObject;
        bool result = (cvtlo != null && cvtlo.HasPendingVideoPosition);
        return result;
      }
    }

    public double BufferingProgress
    {
      get
      {
        IGenericVideoTimelineObject cvtlo = CurrentVideoTimelineObject;
        if (cvtlo != null)
        {
          return cvtlo.BufferingProgress;
        }
        else
        {
          return 0.0;
        }
      }
    }

    public double DownloadProgress
    {
      get
      {
        IGenericVideoTimelineObject cvtlo = CurrentVideoTimelineObject;
        if (cvtlo != null)
        {
          return cvtlo.DownloadProgress;
        }
        else
        {
          return 0.0;
        }
      }
    }

    public bool IsReady
    {
      get
      {
        TransportState transportState = TransportState;
        // Undefined and Media_Ready both count as not ready.
        bool result =
          (transportState != TransportState.Undefined) &&
          (transportState != TransportState.Media_Ready);
        return result;
      }
    }

    public bool CanPlay
    {
      get
      {
        TransportState transportState = TransportState;
        bool result = (transportState == TransportState.Paused);
        return result;
      }
    }

    public bool CanPause
    {
      get { return true; }
    }

    public bool CanTogglePlayPause
    {
      get
      {
        IGenericVideoTimelineObject cvtlo = CurrentVideoTimelineObject;
        // Media that is ready but not opened yet can always toggle, so the first Play can open it.
        if (cvtlo != null && cvtlo.IsMediaReadyButNotOpenedYet)
        {
          Logger.Log("CanTogglePlayPause: videoTimelineObject.IsMediaReadyButNotOpenedYet=true");
          return true;
        }

        if (CanInitialPlay)
          return true;

        // When a video position is asynchronously requested (outside of timer thread)
        // we don't allow anyone to toggle the play pause before the async request has returned
        // to avoid strange behaviors
        if (HasPendingVideoPosition)
        {
          return false;
        }

        TransportState transportState = TransportState;
        if (transportState == TransportState.Playing)
          return true;

        bool result = CanPlay;
        return result;
      }
    }

    public bool CanStop
    {
      get
      {
        // even if we are playing also provide stop option, it is interpreted as seek to 0 and pause
        bool result = (IsReady && !HasPendingVideoPosition);
        return result;
      }
    }

    public bool CanStepFrames(int nFrames)
    {
      if (IsReady)
      {
        TransportState transportState = TransportState;
        if (transportState == TransportState.Recording)
          return false;

        // Similar to what is described above. 
        // We don't allow frame setpping before any pending video position has been reached
        if (HasPendingVideoPosition)
        {
          return false;
        }

        long steppingRangeStart = m_steppingRangeStart;
        long steppingRangeEnd = m_steppingRangeEnd;
        long specialPosition = m_specialPosition;

        long currentPosition = VideoPosition;

        IGenericVideoTimelineObject cvtlo = CurrentVideoTimelineObject;
        if (cvtlo != null)
        {
          currentPosition -= cvtlo.Start;
          if (steppingRangeStart != long.MinValue)
            steppingRangeStart -= cvtlo.Start;

          if (steppingRangeEnd != long.MaxValue)
          {
            steppingRangeEnd -= cvtlo.Start;
            long duration = cvtlo.End - cvtlo.Start;
            // The stepping end is capped at one object duration past the stepping start, both
            // relative to the current object.
            if (steppingRangeStart + duration < steppingRangeEnd)
              steppingRangeEnd = steppingRangeStart + duration;
          }

          if (specialPosition != long.MinValue)
            specialPosition -= cvtlo.Start;
        }

        long currentPositionRounded = RoundVideoPosition(currentPosition, VideoPositionRoundingMode.Round);

        // Frames are counted as two fields each, so nFrames=1 asks for a two-field step.
        // ComputeSteppingVideoPosition may shorten that to one field so an odd special position
        // can be reached.
        long steppingPosition = ComputeSteppingVideoPosition(currentPositionRounded, (2 * nFrames),
          specialPosition, steppingRangeStart, steppingRangeEnd);
        if (steppingPosition == long.MinValue || steppingPosition == long.MaxValue)
        {
          return false;
        }

        // we only allow real stepping
        if (nFrames > 0 && steppingPosition > currentPositionRounded)
        {
          return true;
        }

        if (nFrames < 0 && steppingPosition < currentPositionRounded)
        {
          return true;
        }
      }
      
      return false;
    }

    public void StepFrames(int nFrames, PositioningMode positioningMode)
    {
      if (!CanStepFrames(nFrames))
      {
        return;
      }

      ResetPlayToVideoPosition();

      IGenericVideoTimelineObject cvtlo = CurrentVideoTimelineObject;
      if (cvtlo != null)
      {
        long steppingRangeStart = m_steppingRangeStart;
        long steppingRangeEnd = m_steppingRangeEnd;
        long specialPosition = m_specialPosition;

        long currentPosition = VideoPosition;
        long specialPositionFieldIndex = long.MinValue;

        currentPosition -= cvtlo.Start;
        if (steppingRangeStart != long.MinValue)
          steppingRangeStart -= cvtlo.Start;

        if (steppingRangeEnd != long.MaxValue)
        {
          steppingRangeEnd -= cvtlo.Start;
          long duration = cvtlo.End - cvtlo.Start;
          if (steppingRangeStart + duration < steppingRangeEnd)
            steppingRangeEnd = steppingRangeStart + duration;
        }

        if (specialPosition != long.MinValue)
        {
          specialPosition -= cvtlo.Start;
          specialPositionFieldIndex = GetFieldIndex(specialPosition, VideoPositionRoundingMode.Round);
        }

        long currentPositionRounded = RoundVideoPosition(currentPosition, VideoPositionRoundingMode.Round);

        long steppingPosition = ComputeSteppingVideoPosition(currentPositionRounded, (2 * nFrames),
          specialPosition, steppingRangeStart, steppingRangeEnd);
        if (steppingPosition == long.MinValue || steppingPosition == long.MaxValue)
        {          
          return;
        }

        if (m_platformVideoCapabilities.SupportsNativeStepping)
        {
          long currentPositionFieldIndex = GetFieldIndex(currentPositionRounded, VideoPositionRoundingMode.Round);
          long steppingPositionFieldIndex = GetFieldIndex(steppingPosition, VideoPositionRoundingMode.Round);

          // Native stepping normally lands on the neighbouring field, which can miss the odd
          // special field. When the target or the current field is that odd special field, a
          // one-frame step that moves exactly one field index is done as an exact seek. Every
          // other step goes through the timeline object's own StepFrames.
          if (steppingPositionFieldIndex == specialPositionFieldIndex && (steppingPositionFieldIndex % 2 == 1)
            || currentPositionFieldIndex == specialPositionFieldIndex && (currentPositionFieldIndex % 2 == 1))
          {
            // most     frequent:  xxx1 -> xxx2
            // next     frequent:  xxx2 -> xxx1
            // less     frequent:  xxx1 -> xxx0
            // even less frequent: xxx2 -> xxx3
            if ((nFrames == 1 && steppingPositionFieldIndex == currentPositionFieldIndex + 1)
              || (nFrames == -1 && steppingPositionFieldIndex == currentPositionFieldIndex - 1))
            {
              long videoPosition = steppingPosition + cvtlo.Start;
              SetVideoPosition(videoPosition, SetPositionPlayMode.KeepPlayMode, PositioningMode.Exact, VideoPositionRoundingMode.Default);
              return;
            }
          }

          cvtlo.StepFrames(nFrames, positioningMode);
        }
        else
        {
          long videoPosition = steppingPosition + cvtlo.Start;
          SetVideoPosition(videoPosition, SetPositionPlayMode.KeepPlayMode, positioningMode, VideoPositionRoundingMode.Default);
        }
      }
    }

    public void Play()
    {
      ResetPlayToVideoPosition();

      IGenericVideoTimelineObject cvtlo = CurrentVideoTimelineObject;
      if (cvtlo != null)
      {
        // The first Play on platforms that need an initial play uses ForcePlay, and later ones use
        // the normal Play.
        if (CanInitialPlay)
        {
          cvtlo.ForcePlay();
          m_initialPlayExecuted = true;
        }
        else
        {
          cvtlo.Play();
        }
      }
      else
      {
        TransportState transportState = TransportState;

        Logger.Log(".......................GenericCorePlayer.Play setting m_pendingPlayPauseStateForActivate = playing: ts = " + transportState.ToString());
        m_pendingPlayPauseStateForActivate = TransportState.Playing;
      }

      SetLastPlayPauseState(TransportState.Playing);
    }

    public void PlayTo(long composerPosition)
    {
      if (TransportState != TransportState.Playing)
        Play();
      // Set after Play, because Play resets the play-to position.
      m_playToVideoPosition = composerPosition;
      // Negative targets are clamped to 0, because -1 means "no play-to target".
      if (m_playToVideoPosition < 0)
        m_playToVideoPosition = 0;
    }

    public void Pause()
    {
      if (!CanPause)
      {
        return;
      }

      ResetPlayToVideoPosition();

      IGenericVideoTimelineObject cvtlo = CurrentVideoTimelineObject;
      if (cvtlo != null)
      {
        cvtlo.Pause();
      }
      else
      {
        TransportState transportState = TransportState;
        
        Logger.Log(".......................GenericCorePlayer.Pause setting m_pendingPlayPauseStateForActivate = paused: ts = " + transportState.ToString());
        m_pendingPlayPauseStateForActivate = TransportState.Paused;
      }

      SetLastPlayPauseState(TransportState.Paused);
    }

    public void TogglePlayPause()
    {
      if (!CanTogglePlayPause)
      {
        return;
      }

      ResetPlayToVideoPosition();

      IGenericVideoTimelineObject cvtlo = CurrentVideoTimelineObject;
      if (cvtlo != null)
      {
        cvtlo.TogglePlayPause();
      }
    }

    public void Stop()
    {
      // it doesn't make sense to stop at the current position, so we throw an exception
      throw new System.NotImplementedException();
    }

    public void Stop(long stopPosition)
    {
      ResetPlayToVideoPosition();

      IGenericVideoTimelineObject cvtlo = CurrentVideoTimelineObject;
      if (cvtlo != null)
      {
        // The stop position is a composer position and is converted to the object's own time.
        cvtlo.Stop(stopPosition - cvtlo.Start);
      }
    }

    public bool SetVideoPosition(long videoPosition, SetPositionPlayMode newPlayMode, PositioningMode positioningMode,
      VideoPositionRoundingMode vprm)
    {
      // check the timeline objects around the current position to see if there is
      // timeline object that is already in position so that we can avoid seeking
      IGenericVideoTimelineObject oldVideoTimelineObject = CurrentVideoTimelineObject;
      Logger.Log("GenericCorePlayer.SetVideoPosition position=" + videoPosition + " m_pendingVideoPositionAfterFirstMediaOpened=" + m_pendingVideoPositionAfterFirstMediaOpened);
      if (oldVideoTimelineObject != null)
        Logger.Log("GenericCorePlayer.SetVideoPosition videoTimelineObject0.IsMediaReadyButNotOpenedYet=" + oldVideoTimelineObject.IsMediaReadyButNotOpenedYet);

      // EVIL HACK FOR IPHONE!!! the LAST seek after Play on IPHONE returns FALSE and doesn't go through
      // MediaReady NOR MediaOpened! If we set a pending video position now, it never gets executed... 
      // SO: we need to play even the iPhone and after MediaOpened is received, we need to issue a seek
      // that causes the ready event to occur BUT we also need to do TurnOFF logic because we want
      // to play but don't actually want to keep playing after that seek (and the last one is actually
      // ignored on iPhone)
      if (oldVideoTimelineObject != null && oldVideoTimelineObject.IsMediaReadyButNotOpenedYet)
      {
        // set the following values
        // 1) position (after MediaOpened)
        // 2) newVideoTimelineObject
        // 3) oldVideoTimelineObject
        // 4) the pause&seek must wait until OnMediaReady is called
        if (m_platformVideoCapabilities.SupportsInPlacePlayback)
        {
          m_pendingVideoPositionAfterFirstMediaOpened = videoPosition;
          m_pendingVprm = vprm;

          Logger.Log(">>>>>>>>>>>>>>>>>>>>>>");
          Logger.Log(">>>>>>>>>>>>>>>>>>>>>>");
          Logger.Log(">>>>>>>>>>>>>>>>>>>>>>");
          Logger.Log(">>>>>>>>>>>>>>>>>>>>>>");
          Logger.Log(">>>>>>>>>>>>>>>>>>>>>>");
          Logger.Log(">>>>>>>>>>>>>>>>>>>>>> GenericCorePlayer.SetVideoPosition, triggering initial play: m_pendingVideoPositionAfterFirstMediaOpened=" + m_pendingVideoPositionAfterFirstMediaOpened);
          Logger.Log(">>>>>>>>>>>>>>>>>>>>>>");
          Logger.Log(">>>>>>>>>>>>>>>>>>>>>>");
          Logger.Log(">>>>>>>>>>>>>>>>>>>>>>");
          Logger.Log(">>>>>>>>>>>>>>>>>>>>>>");
          Logger.Log(">>>>>>>>>>>>>>>>>>>>>>");

          oldVideoTimelineObject.Play();
        }
        else
        {
          // Clears any stored post-open seek so that OnMediaOpened does not replay an old
          // position.
          m_pendingVideoPositionAfterFirstMediaOpened = -1;

          Logger.Log(">>>>>>>>>>>>>>>>>>>>>> GenericCorePlayer.SetVideoPosition, NOT triggering initial play: m_pendingVideoPositionAfterFirstMediaOpened=" + m_pendingVideoPositionAfterFirstMediaOpened);

          ResetPlayToVideoPosition();
          m_position = videoPosition;

          // if the position is inside the range of a video TLO, we set the position directly...
          IGenericVideoTimelineObject videoTimelineObject = GetVideoTimelineObjectFromPosition(videoPosition);
          if (videoTimelineObject != null && videoTimelineObject.IsActive)
          {
            long timelineObjectPosition = videoPosition - videoTimelineObject.Start;
            Logger.Log("GenericCorePlayer.SetVideoPosition, videoTimelineObject2.SetVideoPosition to " + timelineObjectPosition);
            return videoTimelineObject.SetVideoPosition(timelineObjectPosition, positioningMode, vprm);
          }

          // ...otherwise we update the list of active video TLOs and seek all active ones.
          bool bPlay = (m_lastPlayPauseState == TransportState.Playing);

          // This logs the current object's Start. On this path the current object is the
          // not-yet-opened one, so it is not null here.
          Logger.Log("GenericCorePlayer.SetVideoPosition, current active TLO starts at " + CurrentVideoTimelineObject.Start);
          Logger.Log("GenericCorePlayer.SetVideoPosition, activating another TLO bPlay=" + bPlay);

          UpdateTimelineObjectDurations();
          DeactivateTimelineObjects(videoPosition);
          ActivateTimelineObjects(videoPosition, bPlay, vprm, true);

          IGenericVideoTimelineObject newVideoTimelineObject = CurrentVideoTimelineObject;
          if (newVideoTimelineObject != null)
          {
            Logger.Log("GenericCorePlayer.SetVideoPosition, new active TLO starts at " + newVideoTimelineObject.Start);
          }
          else
          {
            Logger.Log("!!!!!!!!!!!!!!!!!!!!!!!!!! GenericCorePlayer.SetVideoPosition, NO ACTIVE TLO ");
          }

          return true;
        }
        
        // Unreachable. Both branches above return or are followed by a return.
        return false;
      }

      // update playback positions (which are set to the desired position after the seek is complete)
      ResetPlayToVideoPosition(); 
      // m_position is the fallback position used while no video object is active. Update also
      // drives activation from it.
      m_position = videoPosition;

      // if the position is inside the range of a video TLO, we set the position directly...
      IGenericVideoTimelineObject genericVideoTimelineObject = GetVideoTimelineObjectFromPosition(videoPosition);
      // A direct seek is used only when the enabled object that contains the position is already
      // active. Otherwise objects are switched and activated at the new position.
      if (genericVideoTimelineObject != null && genericVideoTimelineObject.IsActive)
      {
        long timelineObjectPosition = videoPosition - genericVideoTimelineObject.Start;
        bool result = genericVideoTimelineObject.SetVideoPosition(timelineObjectPosition, positioningMode, vprm);
        return result;
      }

      // ...otherwise we update the list of active video TLOs and seek all active ones.
      bool bPlay2 = (m_lastPlayPauseState == TransportState.Playing);

      // update composer/timeline/video position used as fallback whenever no TLO is active
      m_pendingComposerPositionForActivate = videoPosition;

      // On platforms that need an initial play, a paused cue starts the old object once with
      // ForcePlay. m_initialPlayExecuted stops this from happening again.
      if (CanInitialPlay && newPlayMode == SetPositionPlayMode.CuePaused && oldVideoTimelineObject != null)
      {
        Logger.Log(">>>>>>>>>>>>>>>>>>>>>>");
        Logger.Log(">>>>>>>>>>>>>>>>>>>>>>");
        Logger.Log("GenericCorePlayer.SetVideoPosition for iPhone and co: before INITIAL PLAY");
        oldVideoTimelineObject.ForcePlay();
        m_initialPlayExecuted = true;
        Logger.Log("GenericCorePlayer.SetVideoPosition for iPhone and co: after INITIAL PLAY");
        Logger.Log(">>>>>>>>>>>>>>>>>>>>>>");
        Logger.Log(">>>>>>>>>>>>>>>>>>>>>>");
      }

      UpdateTimelineObjectDurations();
      DeactivateTimelineObjects(videoPosition);
      ActivateTimelineObjects(videoPosition, bPlay2, vprm, true);

      return true;
    }

    public long RoundVideoPosition(long videoPosition, VideoPositionRoundingMode vprm)
    {
      FrameRate frameRate = GetFrameRate();
      VideoPositionRoundingMode vprmFixed = GetFixedVideoPositionRoundMode(vprm, frameRate);
      return VideoPositionHelper.RoundVideoPosition(videoPosition, frameRate, vprmFixed);
    }

    public long GetFieldIndex(long videoPosition, VideoPositionRoundingMode vprm)
    {
      FrameRate frameRate = GetFrameRate();
      VideoPositionRoundingMode vprmFixed = GetFixedVideoPositionRoundMode(vprm, frameRate);
      return VideoPositionHelperBase.GetFieldIndex(videoPosition, frameRate, vprmFixed);
    }

    // use a coarser rounding mode for high frame rate videos
    internal static VideoPositionRoundingMode GetFixedVideoPositionRoundMode(VideoPositionRoundingMode vprm, FrameRate frameRate)
    {
      // At 31 fps and above, plain Round uses the coarser Round3FPS mode. Every stepping and
      // field-index calculation in this class goes through this rule.
      if (vprm == VideoPositionRoundingMode.Round && frameRate.FramesPerSec >= 31.0)
      {
        return VideoPositionRoundingMode.Round3FPS;
      }

      return vprm;
    }

    public void SetPlayRange(long start, long end, bool checkPosition)
    {
      Logger.Log(string.Format("GVP.SetPlayRange A start={0}  end={1}", m_playRangeStart, m_playRangeEnd));
      m_playRangeStart = start;
      m_playRangeEnd = end;
      Logger.Log(string.Format("GVP.SetPlayRange B start={0}  end={1}", m_playRangeStart, m_playRangeEnd));
      Logger.Log("=====================================================================================");
      Logger.Log(string.Format("****** SetPlayRange() setting m_lastComposerPosition old={0}  new={1}", m_lastComposerPosition, -1));
      m_lastComposerPosition = -1;

      long p = ComposerPosition;

      // If the current position is already at or past the new end, the last position is set just
      // below the end. The next update then reports a crossing.
      if (checkPosition && p >= m_playRangeEnd)
      {
        m_lastComposerPosition = m_playRangeEnd - 1;
      }
    }

    public void GetPlayRange(ref long start, ref long end)
    {
      start = m_playRangeStart;
      end = m_playRangeEnd;
    }

    public bool IsPlayRangeValid
    {
      get { return (m_playRangeStart != long.MinValue && m_playRangeEnd != long.MaxValue); }
    }

    public void ResetPlayRange()
    {
      Logger.Log(string.Format("GVP.ResetPlayRange A start={0}  end={1}", m_playRangeStart, m_playRangeEnd));
      m_playRangeStart = long.MinValue;
      m_playRangeEnd = long.MaxValue;
      Logger.Log(string.Format("GVP.ResetPlayRange B start={0}  end={1}", m_playRangeStart, m_playRangeEnd));
      Logger.Log("=====================================================================================");
      Logger.Log(string.Format("****** ResetPlayRange() setting m_lastComposerPosition old={0}  new={1}", m_lastComposerPosition, -1));
      m_lastComposerPosition = -1;
    }

    public void SetSteppingRange(long start, long end)
    {
      m_steppingRangeStart = start;
      m_steppingRangeEnd = end;
    }

    public void GetSteppingRange(ref long start, ref long end)
    {
      start = m_steppingRangeStart;
      end = m_steppingRangeEnd;
    }

    public bool IsSteppingRangeValid
    {
      get { return (m_steppingRangeStart != long.MinValue && m_steppingRangeEnd != long.MaxValue); }
    }

    public void ResetSteppingRange()
    {
      m_steppingRangeStart = long.MinValue;
      m_steppingRangeEnd = long.MaxValue;
    }

    public long SpecialPosition
    {
      get
      {
        return m_specialPosition;
      }
      set
      {
        m_specialPosition = value;
      }
    }

    public PlayMode PlayMode
    {
      get
      {
        throw new System.NotImplementedException();
      }
      set
      {
        throw new System.NotImplementedException();
      }
    }

    public void SetPlayerPoolSettings(PreviewSource previewSource)
    {
      m_previewSource = previewSource;
    }

    public bool SupportsInPlacePlayback
    {
      get { return m_platformVideoCapabilities.SupportsInPlacePlayback; }
    }

    public bool SupportsExactPositioning
    {
      get
      {
        return m_platformVideoCapabilities.SupportsExactPositioning;
      }
    }

    public bool SupportsImmediatePositioning
    {
      get
      {
        return false;
      }
    }

    public int NativeSteppingVideoPositionDelayMS
    {
      get { return m_platformVideoCapabilities.NativeSteppingVideoPositionDelayMS; }
    }

    public long SectionExtension
    {
      get { return Renmevik.Common.TimeConversion.SecondsToReferenceTime(1); }  // 1.0s
    }

    public long MinSectorIntervalForPlaying
    {
      get { return Renmevik.Common.TimeConversion.SecondsToReferenceTime(0.150); }  // 0.150s
    }

    public long PlayToOffset
    {
      get { return Renmevik.Common.TimeConversion.SecondsToReferenceTime(0.110); }  // 0.110s
    }

    public bool HasRealCompositionTimeline
    {
      get { return false; }
    }

    public VideoRenderingTechnology VideoRenderingTechnology
    {
      get { throw new System.NotImplementedException(); }
    }

    public double Volume
    {
      get { return m_volume; }

      set
      {
        m_volume = value;
        UpdateVolume();
        RaiseEvent(VolumeChanged);
      }
    }

    public bool IsMute
    {
      get { return m_bMute; }

      set
      {
        m_bMute = value;
        UpdateVolume();
        RaiseEvent(VolumeChanged);
      }
    }

    public void ToggleVolumeOnOff()
    {
      IsMute = !IsMute;
    }

    public event VideoEventHandler SectionCountChanged;
    public event VideoEventHandler SectionDurationChanged;
    public event VideoEventHandler CurrentSectionChanged;
    public event VideoEventHandler CurrentSectorChanged;
    public event VideoEventHandler VolumeChanged;
    public event VideoEventHandler PreloadNextDocumentSuggested;
    public event VideoEventHandler TimelineChanged;
    public event VideoEventHandler VideoPositionChanged;
    public event VideoEventHandler VideoDurationChanged;
    public event VideoEventHandler InvalidVideoPositionRequested;
    public event VideoEventHandler PendingVideoPositionReached;
    public event VideoEventHandler PlayToVideoPositionReached;
    public event VideoEventHandler SectionCueOutReached;
    public event VideoEventHandler MediaReady;
    public event VideoEventHandler MediaOpened;
    public event VideoExceptionEventHandler MediaFailed;
    public event VideoEventHandler TransportStateChanged;
    public event VideoEventHandler BufferingProgressChanged;
    public event VideoEventHandler DownloadProgressChanged;

    #endregion

    ///////////////////////////////////////////////////////////////////////////
    #region IVisualObjectFactory Member

    public IGroupVisualObject CreateGroupVisualObject()
    {
      IGroupVisualObject groupVisualObject = m_visualObjectFactory.CreateGroupVisualObject();
      return groupVisualObject;
    }

    public IShapeVisualObject CreateShapeVisualObject()
    {
      IShapeVisualObject shapeVisualObject = m_visualObjectFactory.CreateShapeVisualObject();
      return shapeVisualObject;
    }

    public ITextVisualObject CreateTextVisualObject()
    {
      ITextVisualObject textVisualObject = m_visualObjectFactory.CreateTextVisualObject();
      return textVisualObject;
    }

    public IImageVisualObject CreateImageVisualObject(string path)
    {
      IImageVisualObject imageVisualObject = m_visualObjectFactory.CreateImageVisualObject(path);
      return imageVisualObject;
    }

    public IVideoVisualObject CreateVideoVisualObject(IVideoTimelineObject videoTimelineObject)
    {
      IVideoVisualObject videoVisualObject = null;

      // recycle the preview video visual object if the video TLO is used as Preload video TLO
      if (videoTimelineObject == m_preloadVideoTimelineObject)
      {
        // The video visual object created at preload is handed over with the preload timeline
        // object, and both preload fields are cleared. This also prevents a double dispose.
        videoVisualObject = m_preloadVideoVisualObject;
        videoVisualObject.Id = videoTimelineObject.Id;
        m_preloadVideoVisualObject = null;
        m_preloadVideoTimelineObject = null;
      }
      else
      {
        videoVisualObject = m_visualObjectFactory.CreateVideoVisualObject(videoTimelineObject);
      }

      return videoVisualObject;
    }

    public IVideoCompositionVisualObject CreateVideoCompositionVisualObject(
      IVideoCompositionTimelineObject videoCompositionTimelineObject)
    {
      IVideoCompositionVisualObject videoCompositionVisualObject =
        m_visualObjectFactory.CreateVideoCompositionVisualObject(videoCompositionTimelineObject);
      return videoCompositionVisualObject;
    }

    public ILiveVideoVisualObject CreateLiveVideoVisualObject(string captureDevicePath, VideoOrientation orientation)
    {
      ILiveVideoVisualObject liveVideoVisualObject =
        m_visualObjectFactory.CreateLiveVideoVisualObject(captureDevicePath, orientation);
      return liveVideoVisualObject;
    }

    #endregion

    ///////////////////////////////////////////////////////////////////////////
    #region Internal methods

    private bool PlatformNeedsInitialPlay
    {
      get
      {
        // Without in-place playback, an initial play is always required.
        if (!m_platformVideoCapabilities.SupportsInPlacePlayback)
          return true;
        else if (!m_platformVideoCapabilities.SupportsMediaReady && m_platformVideoCapabilities.RequiresInitialPlay)
          return true;
        return false;
      }
    }

    private bool CanInitialPlay
    {
      get
      {
        // Once an initial play has run, no further one is needed.
        if (m_initialPlayExecuted)
          return false;

        if (PlatformNeedsInitialPlay)
        {
          return true;
        }

        return false;
      }
    }

    protected void FillBuffer()
    {
      long composerFieldPosition = GetComposerFieldPosition(true);
      if (m_fillBufferCallback != null)
      {
        m_fillBufferCallback.FillBuffer(m_drawingDevice, composerFieldPosition);
      }
    }

    private FrameRate GetFrameRate()
    {
      // first use the forced frame rate if it is defined
      if (m_frameRate.FramesPerSec > 0)
      {
        return m_frameRate;
      }
      else // otherwise find out the best suited frame rate and see if a video TLO fits the bill
      {
        IVideoTimelineObject videoTimelineObject = CurrentTimelineObject as IVideoTimelineObject;
        if (videoTimelineObject == null)
        {
          long position = ComposerPosition;
          videoTimelineObject = GetVideoTimelineObjectFromPosition(position);
        }

        if (videoTimelineObject == null || videoTimelineObject.MediaDescriptor == null)
        {
          // if all ends fail, we use 1000fps as default value for VideoPositionHelper.GetFieldIndex
          return new FrameRate(1000, 1);
        }

        // if we found anything, use its frame rate
        FrameRate result = videoTimelineObject.MediaDescriptor.FrameRate;
        return result;
      }
    }

    // performs an update when needed during playback
    protected bool Update()
    {
      // While the flag is set, ResetPlayToVideoPosition does nothing. Calls made from inside the
      // update loop, such as a Pause from the play-to check, therefore keep the play-to target.
      // The flag is not reset if UpdatePrivate throws.
      m_isUpdating = true;
      bool result = UpdatePrivate();
      m_isUpdating = false;
      return result;
    }

    private bool UpdatePrivate()
    {
      bool bPlay = (m_lastPlayPauseState == TransportState.Playing);

      // update duration each and every time to cope with uncertain media duration especially for true preview (which requires duration stretching to roughly cope with pre-keyframes)
      // Note: this might be wrong shortly before actual playback because it stretches the drawing without actually taking into account any known sections!
      bool forcePositionUpdate = UpdateTimelineObjectDurations();
      if (forcePositionUpdate)
      {
        m_position = 0;
      }

      // deactivate all TLOs that don't contain the current position
      DeactivateTimelineObjects(m_position);

      // activate all TLOs that contain the current position
      ActivateTimelineObjects(m_position, bPlay, VideoPositionRoundingMode.Round3FPS, false);

      if (!UpdateActiveTimelineObjects())
      {
        return false;
      }

      return true;
    }

    private bool UpdateActiveTimelineObjects()
    {
      int tloCount = m_timelineObjects.Count;
      int oldActiveTloCount = m_activeTimelineObjects.Count;

      for (int i = 0; i < m_activeTimelineObjects.Count; ++i)
      {
        ITimelineObject tlo = m_activeTimelineObjects[i];

        if (tlo.IsActive && tlo.IsEnabled)
        {
          IGenericTimelineObject genericTimelineObject = tlo as IGenericTimelineObject;
          if (genericTimelineObject != null)
          {
            genericTimelineObject.Update(this);

            // if something with the timelines changed, we break and continue at the global update function
            if (m_timelineObjects.Count != tloCount)
            {
              return false;
            }

            // OnTimelineChanged sets m_activeTimelineObjects to null, so the list can vanish
            // during Update.
            if (m_activeTimelineObjects == null || m_activeTimelineObjects.Count != oldActiveTloCount)
            {
              return false;
            }

            if (tlo != m_activeTimelineObjects[i])
            {
              return false;
            }
          }

          IGenericVideoTimelineObject genericVideoTimelineObject = tlo as IGenericVideoTimelineObject;
          if (genericVideoTimelineObject != null)
          {
            long videoPosition = genericVideoTimelineObject.VideoPosition;
            long compositionPosition = genericVideoTimelineObject.Start + videoPosition;

            // A play-range end counts as crossed only on a move from below the end to at or past
            // it. Setting m_lastComposerPosition to long.MaxValue afterwards disarms the check
            // until the last position is reset to -1 or to a real value.
            if (m_lastComposerPosition >= 0 && m_lastComposerPosition < m_playRangeEnd && compositionPosition >= m_playRangeEnd)
            {
              long hackOffset = Renmevik.Common.TimeConversion.SecondsToReferenceTime(0.5);

              Logger.Log(string.Format("crossed playrange end p={0}  start={1}  end={2}   last={3}", compositionPosition, m_playRangeStart, m_playRangeEnd, m_lastComposerPosition));

              // this first two conditions only happen on iPad...
              if (compositionPosition < m_lastComposerPosition + hackOffset)
              {
                Logger.Log("((((((((((((((((((((((((((((((((((((((((((((((((((((((((((");
                Logger.Log("(((((((((((((((((((((((((((((((((((((((((((((((((((((((((((");
                Logger.Log(string.Format("p={0}  start={1}  end={2}", compositionPosition, m_playRangeStart, m_playRangeEnd));

                Logger.Log(string.Format("CUEOUTREACHED"));
                RaiseEvent(SectionCueOutReached, this, null);

                Logger.Log("=====================================================================================");
                Logger.Log(string.Format("****** CUEOUTREACHED setting m_lastComposerPosition old={0}  new={1}", m_lastComposerPosition, long.MaxValue));
                m_lastComposerPosition = long.MaxValue;

                Logger.Log(")))))))))))))))))))))))))))))))))))))))))))))))))))))))))))");
                Logger.Log("))))))))))))))))))))))))))))))))))))))))))))))))))))))))))");

                // this might have caused a call to UpdateTimelineObjects but we don't
                // know if m_timelineObjects actually still contains tlo (it does contain
                // "something", but we can't tell if tlo itself has been deleted and another
                // object has been created that happens to be at the same reference because
                // malloc reused a deleted memory block...)
                if (m_timelineObjects.Count != tloCount)
                {
                  return false;
                }

                if (m_activeTimelineObjects == null || m_activeTimelineObjects.Count != oldActiveTloCount)
                {
                  return false;
                }

                if (tlo != m_activeTimelineObjects[i])
                {
                  return false;
                }
              }
              else
              {
                Logger.Log("===================================================================================");
                Logger.Log("====================================================================================");
                Logger.Log(string.Format("IGNORING FAKE CUEOUTREACHED (usually happening on iPad"));
                Logger.Log("====================================================================================");
                Logger.Log("===================================================================================");
              }
            }

            // Recorded for every active enabled video object. The crossing test above compares
            // against the previous pass.
            m_lastComposerPosition = compositionPosition;
          }
        }
      }

      return true;
    }

    // activates all timeline objects that contain the given position (this handles overlapping TLOs)
    private void ActivateTimelineObjects(long position, bool bPlay, VideoPositionRoundingMode vprm, bool bFillBufferIfNoInitializedTLOFound)
    {
      if (m_activeTimelineObjects == null)
      {
        UpdateListOfActiveTimelineObjects();
      }

      List<ITimelineObject> allMatchingTimelineObjects = new List<ITimelineObject>();
      FindTimelineObjects(m_timelineObjects, position, allMatchingTimelineObjects);

      for (int i = 0; i < allMatchingTimelineObjects.Count; ++i)
      {
        ITimelineObject timelineObject = allMatchingTimelineObjects[i];

        lock (timelineObject.LockObject)
        {
          bool posWithin = (position >= timelineObject.Start && position < timelineObject.End);

          bool alreadyActive = timelineObject.IsActive;
          bool alreadyEnabled = timelineObject.IsEnabled;
          bool requiresActivation = timelineObject.RequiresInitialActivation;

          // An object is activated only if it contains the position, is not active yet, and is
          // either enabled or flagged as needing one initial activation.
          if (posWithin && !alreadyActive && (alreadyEnabled || requiresActivation))
          {
            // A pending composer position takes priority over the passed one. It is cleared only
            // once an object actually became active, so it survives activations that are still
            // waiting for initialization.
            if (m_pendingComposerPositionForActivate >= 0)
              position = m_pendingComposerPositionForActivate;

            ActivateTimelineObject(timelineObject, position, bPlay, vprm);
            if (timelineObject.IsActive)
            {
              m_pendingComposerPositionForActivate = -1;

              if (!m_activeTimelineObjects.Contains(timelineObject))
              {
                m_activeTimelineObjects.Add(timelineObject);
              }
            }
          }

        }
      }
    }

    // deactivates all timeline objects that do NOT contain the given position (this handles overlapping TLOs)
    private void DeactivateTimelineObjects(long position)
    {
      if (m_activeTimelineObjects == null)
      {
        UpdateListOfActiveTimelineObjects();
      }

      // Iterates a copy because DeactivateTimelineObject can remove entries from the live list.
      List<ITimelineObject> activeTimelineObjectsCopy = new List<ITimelineObject>(m_activeTimelineObjects);

      for (int i = 0; i < activeTimelineObjectsCopy.Count; ++i)
      {
        ITimelineObject timelineObject = activeTimelineObjectsCopy[i];

        bool posWithin = (position >= timelineObject.Start && position < timelineObject.End);

        if (!posWithin && timelineObject.IsActive)
        {
          DeactivateTimelineObject(timelineObject);
          // An object stays in the active list if Deactivate left it active, and a later pass
          // tries again.
          if (!timelineObject.IsActive)
          {
            if (m_activeTimelineObjects.Contains(timelineObject))
            {
              m_activeTimelineObjects.Remove(timelineObject);
            }
          }
        }
      }
    }

    // deactivate all timeline objects (this required to end loops of Nucleus etc on iPhone)
    private void DeactivateAllTimelineObjects()
    {
      // No object contains long.MinValue, so every active object in the list is deactivated.
      DeactivateTimelineObjects(long.MinValue);
    }

    private bool UpdateTimelineObjectDurations()
    {
      bool result = false;

      long currentPosition = 0;

      // currentPosition accumulates the duration changes seen so far and is handed to each object.
      // Each change is also added to the document duration, so a growth of 2 s in an earlier
      // object shifts later ones by 2 s.
      for (int i = 0; i < m_timelineObjects.Count; ++i)
      {
        ITimelineObject tlo = m_timelineObjects[i];
        IGenericVideoTimelineObject genericVideoTimelineObject = tlo as IGenericVideoTimelineObject;
        if (genericVideoTimelineObject != null)
        {

          long durationChange = genericVideoTimelineObject.UpdateDuration(currentPosition);
          currentPosition += durationChange;
          // adjust duration of document
          m_timelineDuration += durationChange;

          // Only a shrink of an active object forces a position reset. Growth and changes to
          // inactive objects do not.
          if (durationChange < 0 && genericVideoTimelineObject.IsActive)
          {
            // if the end of the active media is reduced, we need to kick off the pending video position
            result = true;
          }
        }
      }

      return result;
    }

    private void ActivateTimelineObject(ITimelineObject timelineObject, long position, bool bPlay, VideoPositionRoundingMode vprm)
    {
      IGenericVideoTimelineObject videoTimelineObject = timelineObject as IGenericVideoTimelineObject;
      if (videoTimelineObject == null)
      {
        timelineObject.Activate();
      }
      else 
      {
        // fire up playback of the video timeline object... 
        if (videoTimelineObject != null && videoTimelineObject.IsInitialized)
        {
          // A Play or Pause requested while no video object was current overrides bPlay once and
          // is then consumed.
          if (m_pendingPlayPauseStateForActivate == TransportState.Playing)
          {
            TransportState transportState = TransportState;
            Logger.Log(".....................ActivateTimelineObject: ts = " + transportState.ToString());
            Logger.Log(("m_pendingPlayPauseStateForActivate = playing"));
            bPlay = true;
            m_pendingPlayPauseStateForActivate = TransportState.Undefined;
          }
          else if (m_pendingPlayPauseStateForActivate == TransportState.Paused)
          {
            TransportState transportState = TransportState;
            Logger.Log(".....................ActivateTimelineObject: ts = " + transportState.ToString());
            Logger.Log(("m_pendingPlayPauseStateForActivate = paused"));
            bPlay = false;
            m_pendingPlayPauseStateForActivate = TransportState.Undefined;
          }
          else
          {
            TransportState transportState = TransportState;
            Logger.Log(".......................ActivateTimelineObject: ts = " + transportState.ToString());
            Logger.Log("keeping bPlay=" + bPlay);
          }
          
          videoTimelineObject.Activate(position - videoTimelineObject.Start, bPlay, vprm);
          RegisterEvents(videoTimelineObject);
        }
        else
        {
          if (m_pendingPlayPauseStateForActivate != TransportState.Playing 
            && m_pendingPlayPauseStateForActivate != TransportState.Paused)
          {
            TransportState transportState = TransportState;
            Logger.Log(".......................ActivateTimelineObject: ts = " + transportState.ToString());
            Logger.Log("ELSE bPlay=" + bPlay);
            m_pendingPlayPauseStateForActivate = bPlay ? TransportState.Playing : TransportState.Paused;
          }
        }
      }
    }

    private void DeactivateTimelineObject(ITimelineObject timelineObject)
    {
      IGenericVideoTimelineObject genericVideoTimelineObject = timelineObject as IGenericVideoTimelineObject;
      if (genericVideoTimelineObject == null)
      {
        timelineObject.Deactivate();
      }
      else
      {
        // stop playback of the video timeline object...
        if (genericVideoTimelineObject != null)
        {
          // Unregistering first means events raised during Deactivate are not forwarded.
          UnregisterEvents(genericVideoTimelineObject);

          int incompleteCount = GetIncompleteVideoTimelineObjectCount();
          int connectedCount = GetConnectedVideoTimelineObjectCount();
          bool isComplete = genericVideoTimelineObject.IsComplete;

          bool isSingleton = m_platformVideoCapabilities.IsSingleton;
          int maxConnectedCount = m_platformVideoCapabilities.MaxConnectedCount;
          int maxIncompleteCount = m_platformVideoCapabilities.MaxIncompleteCount;
          bool mustSeekToEnd = m_platformVideoCapabilities.MustSeekToEnd;

          // If the video TLO has been used... keep it connected when more incomplete or connected are available than allowed
          bool closeTarget = (isSingleton) || (incompleteCount > maxIncompleteCount && !isComplete) || connectedCount > maxConnectedCount;
          
          genericVideoTimelineObject.Deactivate(closeTarget, mustSeekToEnd);
        }
      }
    }

    private int GetIncompleteVideoTimelineObjectCount()
    {
      int result = 0;
      for (int i = 0; i < m_timelineObjects.Count; ++i)
      {
        IGenericVideoTimelineObject vto = m_timelineObjects[i] as IGenericVideoTimelineObject;
        // Note: this is checking incompleteness always, no matter if the TLO is active or not
        // ----> m_platformVideoCapabilities.MaxIncompleteCount=x means that there can be x incomplete TLOs in total, not "x extra" to the 
        //       number of currently active ones! 
        if (vto != null && !vto.IsComplete)
        {
          result++;
        }
      }
      return result;
    }

    private int GetConnectedVideoTimelineObjectCount()
    {
      int result = 0;
      for (int i = 0; i < m_timelineObjects.Count; ++i)
      {
        IGenericVideoTimelineObject vto = m_timelineObjects[i] as IGenericVideoTimelineObject;
        if (vto != null && vto.IsConnected)
        {
          result++;
        }
      }
      return result;
    }


    private void UpdateListOfActiveTimelineObjects()
    {
      if (m_activeTimelineObjects == null)
      {
        m_activeTimelineObjects = new List<ITimelineObject>();
      }
      else
      {
        m_activeTimelineObjects.Clear();
      }

      for (int i = 0; i < m_timelineObjects.Count; ++i)
      {
        ITimelineObject timelineObject = m_timelineObjects[i];
        if (timelineObject != null && timelineObject.IsActive)
        {
          m_activeTimelineObjects.Add(timelineObject);
        }
      }
    }

    private IGenericVideoTimelineObject CurrentVideoTimelineObject
    {
      get
      {
        if (m_virtualComposerPosition >= 0)
        {
          throw new System.NotImplementedException();
        }

        if (m_activeTimelineObjects == null)
        {
          UpdateListOfActiveTimelineObjects();
        }

        // The first active enabled video object in the active list is the current one.
        for (int i = 0; i < m_activeTimelineObjects.Count; ++i)
        {
          IGenericVideoTimelineObject genericVideoTimelineObject = m_activeTimelineObjects[i] as IGenericVideoTimelineObject;

          if (genericVideoTimelineObject != null && genericVideoTimelineObject.IsActive && genericVideoTimelineObject.IsEnabled)
          {
            return genericVideoTimelineObject;
          }
        }

        // we don't have a current TLO
        return null;
      }
    }

    private IGenericVideoTimelineObject GetVideoTimelineObjectFromPosition(long position)
    {
      for (int i = 0; i < m_timelineObjects.Count; ++i)
      {
        IGenericVideoTimelineObject genericVideoTimelineObject = m_timelineObjects[i] as IGenericVideoTimelineObject;
        // Finds the first enabled video object that contains the position, whether active or not.
        if (genericVideoTimelineObject != null && genericVideoTimelineObject.IsEnabled && position >= genericVideoTimelineObject.Start && position < genericVideoTimelineObject.End)
        {
          return genericVideoTimelineObject;
        }
      }

      // we don't have a current TLO
      return null;
    }

    private ITimelineObject CurrentTimelineObject
    {
      get
      {
        if (m_activeTimelineObjects == null)
        {
          UpdateListOfActiveTimelineObjects();
        }

        for (int i = 0; i < m_activeTimelineObjects.Count; ++i)
        {
          ITimelineObject tlo = m_activeTimelineObjects[i];

          if (tlo != null && tlo.IsActive && tlo.IsEnabled)
          {
            return tlo;
          }
        }

        // we don't have a current TLO
        return null;
      }
    }

    // Notes regarding rounding of the position to be seeked:
    // Let the previous position be such that specialPosition - previousPosition = 1/2 fields.
    // If we started out with previousPosition such that nFields was an even number, then we do need to add
    // 1 field so getting specialPosition (which marks the "odd point") since we're not allowed to seek exactly
    // to a field because we want exactness, but also because the user wants a WYSIWYG like behavior and not
    // a loss of 1/2 field whenever the position is to be re-seeked after having moved forwards and backwards both.
    private long ComputeSteppingVideoPosition(long currentPosition, int nFields, long specialPosition, long steppingRangeStart, long steppingRangeEnd)
    {
      // if we don't seek anywhere, we return the current position
      if (nFields == 0)
      {
        return currentPosition;
      }

      long currentPositionFieldIndex = GetFieldIndex(currentPosition, VideoPositionRoundingMode.Round);

      // calculate the field index of the "odd" special position
      long specialPositionFieldIndex = long.MinValue;
      if (specialPosition != long.MinValue)
        specialPositionFieldIndex = GetFieldIndex(specialPosition, VideoPositionRoundingMode.Round);

      // calculate the field indices of the stepping range
      long steppingRangeStartFieldIndex = GetFieldIndex(steppingRangeStart, VideoPositionRoundingMode.Round);
      long steppingRangeEndFieldIndex = GetFieldIndex(steppingRangeEnd, VideoPositionRoundingMode.Round);

      // if we are stepping (currentPosition - specialpositon= 1/2 field) by a multiple of 2 fields,
      // then we need to adjust the number of fields by 1 to make sure the "odd" field index get's hit
      if ((currentPositionFieldIndex % 2 == 1) && (nFields % 2 == 0))
      {
        // Note: this means that we preserve "unevenness" when stepping by 2 fields, but we will step towards a field index
        // that is not an odd index if we start with an uneven one...
        if (nFields > 0)
          nFields--;
        else
          nFields++;
      }

      long steppingPositionFieldIndex = currentPositionFieldIndex + nFields;

      // Making this ok for B-frame media, the n+1 fields to be stepped might still not
      // move from the previous position meaning that the VideoPosition->GetStepFrames
      // might need to return "n+2" for a weird scheme like I,P,B,P because we need to jump
      // 2 fields in that case.
      if (specialPositionFieldIndex >= 0 && (specialPositionFieldIndex % 2 == 1))
      {
        // most     frequent:  xxx1 -> xxx2
        // next     frequent:  xxx2 -> xxx1
        // less     frequent:  xxx1 -> xxx0
        // even less frequent: xxx2 -> xxx3
        if ((currentPositionFieldIndex == specialPositionFieldIndex - 1 && steppingPositionFieldIndex == specialPositionFieldIndex + 1)
          || (currentPositionFieldIndex == specialPositionFieldIndex + 1 && steppingPositionFieldIndex == specialPositionFieldIndex - 1))
        {
          steppingPositionFieldIndex = specialPositionFieldIndex;
        }
      }

      // don't allow stepping beyond the stepping range limits
      if (nFields < 0 && steppingPositionFieldIndex < steppingRangeStartFieldIndex)
      {
        return long.MinValue;
      }
      else if (nFields > 0 && steppingPositionFieldIndex > steppingRangeEndFieldIndex)
      {
        return long.MaxValue;
      }

      // don't allow to step over exact stepping range endpoints
      if (nFields > 0 && steppingPositionFieldIndex < steppingRangeStartFieldIndex)
      {
        steppingPositionFieldIndex = steppingRangeStartFieldIndex;
      }
      else if (nFields < 0 && steppingPositionFieldIndex > steppingRangeEndFieldIndex - 2)
      {
        steppingPositionFieldIndex = steppingRangeEndFieldIndex - 2;
      }

      FrameRate frameRate = GetFrameRate();
      long steppingPosition = VideoPositionHelperBase.GetVideoPositionFromFieldIndex(steppingPositionFieldIndex, frameRate);
      return steppingPosition;
    }

    // this function DOES actually trigger a re-seek operation by calling SetVideoPosition() on TLOs
    private void RefreshPositionOnDisabledTimelineObjects(IGenericVideoTimelineObject sender)
    {
      if (sender == null)
      {
        return;
      }

      TransportState ts = sender.TransportState;
      // Only a paused, active, enabled sender is mirrored. Positions taken during playback would
      // already be stale.
      if (ts != TransportState.Paused)
      {
        return;
      }
      if (!sender.IsActive)
      {
        return;
      }
      if (!sender.IsEnabled)
      {
        return;
      }

      long videoPosition = sender.VideoPosition;
      long position = sender.Start + videoPosition;

      for (int i = 0; i < m_timelineObjects.Count; ++i)
      {
        ITimelineObject destinationTimelineObject = m_timelineObjects[i];
        // Targets are objects that are active but disabled, such as hidden overlays. Each is
        // seeked to the same composer position, and only when its exact window no longer overlaps
        // the sender's.
        if (destinationTimelineObject.IsActive && !destinationTimelineObject.IsEnabled)
        {
          if (destinationTimelineObject != sender)
          {
            IGenericVideoTimelineObject videoTimelineObject = destinationTimelineObject as IGenericVideoTimelineObject;
            if (videoTimelineObject != null)
            {
              long videoTimelineObjectPosition = position - videoTimelineObject.Start;

              bool isSeekingRequired = IsSeekingRequired(sender, videoTimelineObject, videoTimelineObjectPosition);
              if (isSeekingRequired)
              {
                Logger.Log(string.Format("GenericCorePlayer.RefreshPositionOnDisabledTimelineObjects: videoTimelineObject[{0}].SetVideoPosition to {1}",
                  i, videoTimelineObjectPosition));
                videoTimelineObject.SetVideoPosition(videoTimelineObjectPosition, PositioningMode.Default, VideoPositionRoundingMode.Exact);
              }
              else
              {
                Logger.Log(string.Format("GenericCorePlayer.RefreshPositionOnDisabledTimelineObjects: no seeking required for videoTimelineObject[{0}] to {1}",
                  i, videoTimelineObjectPosition));
              }
            }
          }
        }
      }
    }

    private void UpdateVolume()
    {
      // update the values for all ITimelineObjectAudio objects
      for (int i = 0; i < m_timelineObjects.Count; ++i)
      {
        ITimelineObjectAudio timelineObjectAudio = m_timelineObjects[i] as ITimelineObjectAudio;
        if (timelineObjectAudio != null)
        {
          timelineObjectAudio.IsMute = m_bMute;
          timelineObjectAudio.Volume = m_volume;
        }
      }
    }

    private void RegisterEvents(IGenericVideoTimelineObject videoTimelineObject)
    {
      videoTimelineObject.MediaReady += OnMediaReady;
      videoTimelineObject.MediaOpened += OnMediaOpened;
      videoTimelineObject.MediaFailed += OnMediaFailed;
      videoTimelineObject.TimelineChanged += OnTimelineChanged;
      videoTimelineObject.TransportStateChanged += OnTransportStateChanged;
      videoTimelineObject.VideoPositionChanged += OnVideoPositionChanged;
      videoTimelineObject.VideoDurationChanged += OnVideoDurationChanged;
      videoTimelineObject.BufferingProgressChanged += OnBufferingProgressChanged;
      videoTimelineObject.DownloadProgressChanged += OnDownloadProgressChanged;
      videoTimelineObject.InvalidVideoPositionRequested += OnInvalidVideoPositionRequested;
      videoTimelineObject.PendingVideoPositionReached += OnPendingVideoPositionReached;
      videoTimelineObject.SectionCueOutReached += OnSectionCueOutReached;

      videoTimelineObject.CheckPlayToVideoPositionReached += videoTimelineObject_CheckPlayToVideoPositionReached;

      videoTimelineObject.VideoElementFullscreenChanged += videoTimelineObject_VideoElementFullscreenChanged;
    }

    private void UnregisterEvents(IGenericVideoTimelineObject videoTimelineObject)
    {
      videoTimelineObject.MediaReady -= OnMediaReady;
      videoTimelineObject.MediaOpened -= OnMediaOpened;
      videoTimelineObject.MediaFailed -= OnMediaFailed;
      videoTimelineObject.TimelineChanged -= OnTimelineChanged;
      videoTimelineObject.TransportStateChanged -= OnTransportStateChanged;
      videoTimelineObject.VideoPositionChanged -= OnVideoPositionChanged;
      videoTimelineObject.VideoDurationChanged -= OnVideoDurationChanged;
      videoTimelineObject.BufferingProgressChanged -= OnBufferingProgressChanged;
      videoTimelineObject.DownloadProgressChanged -= OnDownloadProgressChanged;
      videoTimelineObject.InvalidVideoPositionRequested -= OnInvalidVideoPositionRequested;
      videoTimelineObject.PendingVideoPositionReached -= OnPendingVideoPositionReached;
      videoTimelineObject.SectionCueOutReached -= OnSectionCueOutReached;

      videoTimelineObject.CheckPlayToVideoPositionReached -= videoTimelineObject_CheckPlayToVideoPositionReached;

      videoTimelineObject.VideoElementFullscreenChanged -= videoTimelineObject_VideoElementFullscreenChanged;
    }

    public void OnMediaReady(object sender, VideoEventArgs e)
    {
      Logger.Log(">>>>>>>>>>>>>>>>>>>>>> GenericCorePlayer.OnMediaReady");
      RaiseEvent(MediaReady, sender, e);
    }

    public void OnMediaOpened(object sender, VideoEventArgs e)
    {
      // Replays the seek stored in SetVideoPosition. It is cleared first, because SetVideoPosition
      // can end up here again.
      if (m_pendingVideoPositionAfterFirstMediaOpened >= 0)
      {
        Logger.Log(">>>>>>>>>>>>>>>>>>>>>> GenericCorePlayer.OnMediaOpened after initial play: m_pendingVideoPositionAfterFirstMediaOpened=" + m_pendingVideoPositionAfterFirstMediaOpened);
        long pos = m_pendingVideoPositionAfterFirstMediaOpened;
        m_pendingVideoPositionAfterFirstMediaOpened = -1;

        IGenericVideoTimelineObject current = CurrentVideoTimelineObject;
        if (current != null)
        {
          current.PauseIfNoPendingPlay();
        }
        SetVideoPosition(pos, SetPositionPlayMode.KeepPlayMode, PositioningMode.Exact, m_pendingVprm);
      }

      RaiseEvent(MediaOpened, sender, e);
    }

    public void OnMediaFailed(object sender, VideoExceptionEventArgs e)
    {
      RaiseEvent(MediaFailed, sender, e);
    }

    public void OnTimelineChanged(object sender, VideoEventArgs e)
    {
      ITimelineObject timelineObject = sender as ITimelineObject;
      // The null check is on sender, not on the cast. Any non-null sender drops the active list,
      // and it is rebuilt lazily on the next access.
      if (sender != null)
      {
        // reset current TLO list
        m_activeTimelineObjects = null;
      }

      // forward event
      RaiseEvent(TimelineChanged, sender, e);
    }

    public void OnTransportStateChanged(object sender, VideoEventArgs e)
    {
      RaiseEvent(TransportStateChanged, sender, e);
    }

    // this function is called sort-of a lot...
    public void OnVideoPositionChanged(object sender, VideoEventArgs e)
    {
      // Seeks made during the refresh raise position events of their own. These are swallowed
      // completely and not forwarded, which prevents a refresh loop.
      if (m_isRefreshingPositionOnDisabledTimelineObjects)
      {
        // don't send more events to be refreshed during refreshing...
        return;
      }

      // Note: we need to forward events even when the VideoPosition() changes on some
      // inactive video timeline object: client code seems to rely somehow on
      // observing even those "useless" changes...
      // We trigger another seek on the position itself for any disabled TLO.
      IGenericVideoTimelineObject videoTimelineObject = sender as IGenericVideoTimelineObject;
      RaiseEvent(VideoPositionChanged, sender, e);

      if (videoTimelineObject != null
        && videoTimelineObject.IsActive
        && videoTimelineObject.IsEnabled
        )
      {
        // The delay comes from the static settings: -1 disables refresh, and 0 or more is a delay
        // in ms. It depends on whether any video uses a remote path. Refresh only happens with two
        // or more video objects.
        int delayMs = (m_remoteVideoTimelineObjectCount == 0) ? RefreshPositionOnDisabledLocalTimelineObjectsDelayMs : RefreshPositionOnDisabledRemoteTimelineObjectsDelayMs;

        if (delayMs >= 0 && m_primaryVideoTimelineObjectCount > 1)
        {
          // LastActionDispatcherTimer gets a new request on every position change during playback,
          // which is used to coalesce them into one refresh.
          m_refreshPositionTimer.TimedInvoke(
            delayMs,
            () =>
            {
              m_isRefreshingPositionOnDisabledTimelineObjects = true;
              RefreshPositionOnDisabledTimelineObjects(videoTimelineObject);
              m_isRefreshingPositionOnDisabledTimelineObjects = false;
            }
          );
        }
      }
    }

    private void OnVideoDurationChanged(object sender, VideoEventArgs e)
    {
      RaiseEvent(VideoDurationChanged, sender, e);
    }

    public void OnInvalidVideoPositionRequested(object sender, VideoEventArgs e)
    {
      RaiseEvent(InvalidVideoPositionRequested, sender, e);
    }

    public void OnPendingVideoPositionReached(object sender, VideoEventArgs e)
    {
      RaiseEvent(PendingVideoPositionReached, sender, e);
    }

    public void OnSectionCueOutReached(object sender, VideoEventArgs e)
    {
      RaiseEvent(SectionCueOutReached, sender, e);
    }

    public void OnBufferingProgressChanged(object sender, VideoEventArgs e)
    {
      RaiseEvent(BufferingProgressChanged, sender, e);
    }

    public void OnDownloadProgressChanged(object sender, VideoEventArgs e)
    {
      RaiseEvent(DownloadProgressChanged, sender, e);
    }

    // Return true to cause playback to be stopped
    private bool videoTimelineObject_CheckPlayToVideoPositionReached(IGenericVideoTimelineObject genericVideoTimelineObject, long videoPosition)
    {
      long composerPosition = genericVideoTimelineObject.Start + videoPosition;
      if (m_playToVideoPosition >= 0)
      {
        FrameRate frameRate = GetFrameRate();
        // The stop is anticipated by PlayToOffset (110 ms) scaled by the playback rate, and at
        // least one frame. At 2x speed and 25 fps that is 220 ms against 40 ms, so 220 ms is used.
        // Both sides are rounded with Round3FPS before the comparison.
        long offset = (long)(PlayToOffset * this.PlaybackRate);
        if (frameRate.IsValid && offset < frameRate.AverageTimePerFrameRoundedAsLong)
        {
          offset = frameRate.AverageTimePerFrameRoundedAsLong;
        }

        long comparisonPosition = m_playToVideoPosition - offset;
        comparisonPosition = RoundVideoPosition(comparisonPosition, VideoPositionRoundingMode.Round3FPS);

        // both positions are rounded the same way before they are compared
        composerPosition = RoundVideoPosition(composerPosition, VideoPositionRoundingMode.Round3FPS);

        if (composerPosition >= comparisonPosition)
        {
          Pause();
          if (PlayToVideoPositionReached != null)
          {
            PlayToVideoPositionReached(this, null);
          }
          // Cleared after Pause. Pause calls ResetPlayToVideoPosition, which does nothing inside
          // Update, so the target has to be cleared here explicitly.
          m_playToVideoPosition = -1;
          return true;
        }
      }
      return false;
    }

    private void ResetPlayToVideoPosition()
    {
      if (m_isUpdating)
      {
        return;
      }

      m_playToVideoPosition = -1;
    }

    private void videoTimelineObject_VideoElementFullscreenChanged(object sender, bool isFullscreen)
    {
      if (VideoElementFullscreenChanged != null)
      {
        VideoElementFullscreenChanged(this, isFullscreen);
      }
    }

    private void RaiseEvent(VideoEventHandler handler)
    {
      if (handler != null)
      {
        handler(this, new VideoEventArgs());
      }
    }

    private void RaiseEvent(VideoEventHandler handler, object sender, VideoEventArgs e)
    {
      if (handler != null)
      {
        handler(sender, e);
      }
    }

    private void RaiseEvent(VideoExceptionEventHandler handler, object sender, VideoExceptionEventArgs e)
    {
      if (handler != null)
      {
        handler(sender, e);
      }
    }

    #endregion

    ////////////////////////////////////////////////////////////////////////////////

    private ITimelineObjectFactory m_timelineObjectFactory;
    private IVisualObjectFactory m_visualObjectFactory;

    protected IDrawingDevice m_drawingDevice;
    protected IPlatformVideoCapabilities m_platformVideoCapabilities;

    protected IFillBufferCallback m_fillBufferCallback;

    private FrameRate m_frameRate;
    private double m_playbackRate;
    private long m_playRangeStart;
    private long m_playRangeEnd;
    private long m_steppingRangeStart;
    private long m_steppingRangeEnd;
    private long m_specialPosition;
    private long m_playToVideoPosition;

    protected long m_position;  // composer position independent of preview source
    private long m_pendingVideoPositionAfterFirstMediaOpened;
    private VideoPositionRoundingMode m_pendingVprm;
    private long m_pendingComposerPositionForActivate;

    private double m_volume;
    private bool m_bMute;

    private PreviewSource m_previewSource;
    private List<ITimelineObject> m_timelineObjects;
    private Dictionary<string, ITimelineObject> m_timelineObjectMap;
    private List<ITimelineObject> m_activeTimelineObjects;

    private long m_virtualComposerPosition;
    private IGenericVideoTimelineObject m_preloadVideoTimelineObject;
    private IVideoVisualObject m_preloadVideoVisualObject;
  
    /// <summary>
    /// Id given to the preload timeline object.
    /// </summary>
    private string m_preloadId = "__preload__";

    private TransportState m_lastPlayPauseState;
    private TransportState m_pendingPlayPauseStateForActivate = TransportState.Undefined;

    private long m_timelineDuration;

    private int m_primaryVideoTimelineObjectCount;
    private int m_remoteVideoTimelineObjectCount;

    private LastActionDispatcherTimer m_refreshPositionTimer = new LastActionDispatcherTimer();
    private long m_lastComposerPosition = -1;

    // hack required for iPhone/iPad/webOS because they can't cope with a position behind the plquence length
    private bool m_initialPlayExecuted = false;
    private bool m_isUpdating = false;
    private bool m_isRefreshingPositionOnDisabledTimelineObjects;

    public abstract bool HasTimedRenderLoop { get; }
    public abstract bool IsEngineRunning { get; }
    public abstract void StartEngine();
    public abstract void StopEngine();
    public abstract void StopEngine2();


    #region Document Locking
    public abstract void LockDocument(Renmevik.Model.Drawing.IObjectBase obj);
    public abstract void UnlockDocument(Renmevik.Model.Drawing.IObjectBase obj);
    #endregion
  }
}
