using System.Threading;

using Renmevik.Common;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.MediaCore
{
  /// <summary>
  /// The core player over a platform's drawing device. Its engine is a render loop on the UI
  /// dispatcher: every update interval it brings the timeline objects to the playback position
  /// and has the composer draw that frame into the drawing device. Locking the document holds the
  /// loop off while the document is changed.
  /// </summary>
  public class GenericCorePlayer : GenericCorePlayerBase
  {
    public GenericCorePlayer(ITimelineObjectFactory timelineObjectFactory, IVisualObjectFactory visualObjectFactory,
      IDrawingDevice drawingDevice, IPlatformVideoCapabilities platformVideoCapabilities)
    {
      Init(timelineObjectFactory, visualObjectFactory, drawingDevice, platformVideoCapabilities);
    }

    public override bool HasTimedRenderLoop
    {
      get { return true; }
    }

    public override bool IsEngineRunning
    {
      get { return m_renderTimer != null; }
    }

    public override void StartEngine()
    {
      if (m_renderTimer == null)
      {
        // UpdateInterval is in 100 ns units.
        m_renderTimer = new IntervalDispatcherTimer(UpdateInterval / 10000, RenderFrame);
      }
    }

    public override void StopEngine()
    {
      if (m_renderTimer != null)
      {
        m_renderTimer.Cancel();
        m_renderTimer = null;
      }
    }

    public override void StopEngine2()
    {
      StopEngine();
    }

    public override void LockDocument(IObjectBase obj)
    {
      Monitor.Enter(m_documentLock);
    }

    public override void UnlockDocument(IObjectBase obj)
    {
      Monitor.Exit(m_documentLock);
    }

    /// <summary>
    /// A pass that finds the timeline changed under it draws nothing; the next one does.
    /// </summary>
    private void RenderFrame()
    {
      lock (m_documentLock)
      {
        if (m_renderTimer == null)
        {
          return;
        }
        if (Update())
        {
          FillBuffer();
        }
      }
    }

    private IntervalDispatcherTimer m_renderTimer;
    private readonly object m_documentLock = new object();
  }
}
