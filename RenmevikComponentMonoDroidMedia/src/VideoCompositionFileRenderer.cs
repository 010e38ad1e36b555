/*
 * Renders a two-track split-screen video from a drawing document into a local output file.
 * StartPrivate checks the conversion document, builds timeline objects through a visitor with this
 * instance as factory, and pulls two frames from the document, each holding a video node and a
 * drawing group. It then starts a MediaComposer with both source files, their start offsets and
 * the duration, passing itself as the canvas renderer. A 200 ms dispatcher timer polls composer
 * progress. The composer's Finished event moves the state to Completed or Cancelled, or to Error
 * after up to five restarts of StartPrivate. CleanUp releases everything that StartPrivate
 * created.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.Component.MonoDroidMedia.Classic;
using Renmevik.Component.MonoDroidMedia.VideoComposition;
using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;

using Android.Graphics;
using Renmevik.Component.MonoDroidMedia.Implementations.Conversion;

#endregion

namespace Renmevik.Component.MonoDroidMedia
{
	/// <summary>
	/// Converter lifecycle: Ready, then Converting, then Completed, Cancelled or Error. Reset
	/// returns to Ready, and disposal ends in Disposed.
	/// </summary>
	public class VideoCompositionFileRenderer : DisposableObject, IVideoConverter, ITimelineObjectFactory, IVisualObjectFactory, ICanvasRenderer
	{
		#region object data

		// media composer
		private MediaComposer						m_mediaComposer;

		// data manager
		private List<ITimelineObject>				m_timelineObjects;
		/// <summary>
		/// Keyed by timeline object id and filled by the creation visitor together with
		/// m_timelineObjects.
		/// </summary>
		private Dictionary<string, ITimelineObject>	m_timelineObjectMap;
		/// <summary>
		/// Passed to every DrawingVisitor in DrawDrawings; CleanUp disposes every value and drops
		/// the map.
		/// </summary>
		private Dictionary<string, DrawingObject>	m_drawingObjectMap;

		// view manager - convert to x/y/width/height
		private Rect2								m_fullImageSize;
		/// <summary>
		/// Halves the longer side of the encoded size, so 1280x720 gives 640x720 and 720x1280 gives
		/// 720x640.
		/// </summary>
		private Rect2								m_halfImageSize;
		/// <summary>
		/// These arrays are indexed by track id, 0 or 1, and filled in StartPrivate.
		/// </summary>
		private IFrame[]							m_videoFrames;
		private IVideoNode[]						m_videoNodes;
		private IGroup[]							m_drawingGroups;
		/// <summary>
		/// Frame view ports mapped from document coordinates into output pixel coordinates.
		/// </summary>
		private Rect2[]								m_viewPorts;
		/// <summary>
		/// Holds each frame's untransformed view port at time zero, in document units.
		/// </summary>
		private Rect2[]							m_viewBoxes;

		// timer
		private DispatcherTimer						m_timer;
		/// <summary>
		/// Taken only by the timer tick, around the null check and the progress poll.
		/// </summary>
		private Object								m_lockObject = new Object();
		
		// state & error
		private Exception							m_error;
		private IConversionDocument					m_conversionDocument;
		private MediaConverterState					m_state = MediaConverterState.Ready;
		private Progress							m_progress;
		/// <summary>
		/// Ratio last sent to ProgressChanged, used for the 1% throttle in UpdateProgress.
		/// </summary>
		private double								m_lastNotifiedProgressRatio;

		/// <summary>
		/// Sizes the per-track arrays; DrawDrawings uses 1-id, which works only with exactly two
		/// tracks.
		/// </summary>
		private const int							TRACK_COUNT = 2;
				
		/// <summary>
		/// Failed runs restarted so far; Start resets it to 0 and the limit to 5.
		/// </summary>
		private int									m_retryAfterErrorCount = 0;
		private int									m_maxRetryAfterErrorCount = 5;
		#endregion

		#region constructors & destructor

		/// <summary>
		/// Only allocates the per-track arrays; all document-dependent state is built in
		/// StartPrivate.
		/// </summary>
		public VideoCompositionFileRenderer()
		{
			// other things
			m_videoFrames = new IFrame[TRACK_COUNT];
			m_videoNodes = new IVideoNode[TRACK_COUNT];
			m_drawingGroups = new IGroup[TRACK_COUNT];
			m_viewPorts = new Rect2[TRACK_COUNT];
			m_viewBoxes = new Rect2[TRACK_COUNT];
		}

		/// <summary>
		/// While converting, this only asks the composer to cancel and does not call CleanUp
		/// itself. In every other state it cleans up directly. The state becomes Disposed either
		/// way.
		/// </summary>
		protected override void DisposeDerived()
		{
			Logger.LogInfo(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> VideoCompositionFileRenderer.DisposeDerived");
			Logger.LogInfo(">>>>>>>>>>>>>>>>>>>>>>>>>>> MediaConverterBase.DisposeDerived");
			if (m_state == MediaConverterState.Converting)
			{
				Logger.LogInfo("  MediaConverterBase.DisposeDerived: still converting, before Cancel");
				Cancel();
				Logger.LogInfo("  MediaConverterBase.DisposeDerived: still converting, after Cancel");
			}
			else
			{
				Logger.LogInfo("  MediaConverterBase.DisposeDerived: before Cleanup");
				CleanUp();
				Logger.LogInfo("  MediaConverterBase.DisposeDerived: after Cleanup");
			}

			m_state = MediaConverterState.Disposed;
		}

		#endregion

		#region public methods

		public void Start(IConversionDocument conversionDocument)
		{
			// A second Start is refused until Reset has returned the converter to Ready.
			if (m_state != MediaConverterState.Ready)
				throw new MediaComponentException("VideoCompositionFileRenderer.Start: must be in Ready state");

			// Resets the retry budget so errors from an earlier run do not count against this one.
			m_maxRetryAfterErrorCount = 5;
			m_retryAfterErrorCount = 0;

			// start
			StartPrivate(conversionDocument);
			// Converting is set synchronously after StartPrivate returns. A failed composer start
			// queues Error through the dispatcher, so Error still arrives after Converting.
			SetState(MediaConverterState.Converting, null);
		}

		/// <summary>
		/// Shared by Start and by the retry path in MediaComposer_Finished. Every validation
		/// failure throws MediaComponentException.
		/// </summary>
		private void StartPrivate(IConversionDocument conversionDocument)
		{
			if (conversionDocument == null)
				throw new MediaComponentException("VideoCompositionFileRenderer.Start: conversionDocument == null");
			IVideoAudioEncodingProfile videoEncodingProfile = conversionDocument.EncodingProfile as IVideoAudioEncodingProfile;
			if (videoEncodingProfile == null)
				throw new MediaComponentException("VideoCompositionFileRenderer.Start: encodingProfile == null");
			if (conversionDocument.InputDrawingDocument == null)
				throw new MediaComponentException("VideoCompositionFileRenderer.Start: conversionDocument.InputDrawingDocument == null");
			// Input must come only from the drawing document, not from a file path.
			if (conversionDocument.InputPath != null)
				throw new MediaComponentException("VideoCompositionFileRenderer.Start: conversionDocument.InputPath != null");
			if (conversionDocument.OutputPath == null)
				throw new MediaComponentException("VideoCompositionFileRenderer.Start: conversionDocument.OutputPath == null");
			// Output must be a real local file path, because OutputPath.LocalPath is handed to the
			// composer.
			if (conversionDocument.OutputPath == ConversionDocument.CameraRollUri)
				throw new MediaComponentException("VideoCompositionFileRenderer.Start: conversionDocument.OutputPath == Media.ConversionDocument.CameraRollUri");

			m_conversionDocument = conversionDocument;

			// get document
			IDocument drawingDocument = m_conversionDocument.InputDrawingDocument;

			// get video and image sizes
			PreviewSource previewSource = PreviewSource.CompositionPath;

			// Fresh collections on each call, because CleanUp sets them to null before a retry.
			m_timelineObjects = new List<ITimelineObject>();
			m_timelineObjectMap = new Dictionary<string, ITimelineObject>();
			m_drawingObjectMap = new Dictionary<string, DrawingObject>();
			ITimelineObjectFactory timelineObjectFactory = this;
			TimelineObjectCreationVisitor timelineObjectCreationVisitor = new TimelineObjectCreationVisitor(timelineObjectFactory, previewSource, null, m_timelineObjects, m_timelineObjectMap);
			drawingDocument.Accept(timelineObjectCreationVisitor);

			// Indexes 1 and 2 must be the two video tracks, so exactly three timeline objects are
			// required.
			if (m_timelineObjects.Count != 3)
				throw new MediaComponentException("VideoCompositionFileRenderer.Start: m_timelineObjects.Count=" + m_timelineObjects.Count);

			IVideoTimelineObject videoTimelineObject0 = m_timelineObjects[1] as IVideoTimelineObject;
			IVideoTimelineObject videoTimelineObject1 = m_timelineObjects[2] as IVideoTimelineObject;
			if (videoTimelineObject0 == null)
				throw new MediaComponentException("VideoCompositionFileRenderer.Start: videoTimelineObject0 == null");
			if (videoTimelineObject1 == null)
				throw new MediaComponentException("VideoCompositionFileRenderer.Start: videoTimelineObject1 == null");

            double dw  = videoEncodingProfile.VideoSize.Width;
            double dh = videoEncodingProfile.VideoSize.Height;
            // A square size counts as not wider, so 1000x1000 gives 1000x500.
            double halfW = dw > dh ? dw / 2 : dw ;
            double halfH = dw > dh ? dh : dh / 2;

			m_fullImageSize = new Rect2(0d, 0d, dw, dh);
			m_halfImageSize = new Rect2(0d, 0d, halfW, halfH);

			// document viewBox & viewPort
			ViewBoxManager viewBoxManager = new ViewBoxManager();
			// Fits the document view box into the full pixel size; the resulting view box is the
			// source space for frame view port transforms.
			viewBoxManager.OriginalViewBox = drawingDocument.ViewBox;
			viewBoxManager.ViewPort = m_fullImageSize;
			Rect2 documentViewBox = viewBoxManager.ViewBox;

			// get video frames
			if (drawingDocument.ChildCount == 0)
				throw new MediaComponentException("VideoCompositionFileRenderer.Start: drawingDocument.ChildCount == 0");
			
			// Required hierarchy: document, then storyboard, then storyboard item, then at least
			// two frames. Each frame holds a video node at child 0 and a drawing group at child 1.
			IStoryboard storyboardNode = drawingDocument.Children[0] as IStoryboard;
			if (storyboardNode == null)
				throw new MediaComponentException("VideoCompositionFileRenderer.Start: storyboardNode == null");
			if (storyboardNode.ChildCount == 0)
				throw new MediaComponentException("VideoCompositionFileRenderer.Start: storyboardNode.ChildCount == 0");

			IStoryboardItem storyboardItemNode = storyboardNode.Children[0] as IStoryboardItem;
			if (storyboardItemNode == null)
				throw new MediaComponentException("VideoCompositionFileRenderer.Start: storyboardItemNode == null");
			if (storyboardItemNode.ChildCount < TRACK_COUNT)
				throw new MediaComponentException("VideoCompositionFileRenderer.Start: storyboardItemNode.ChildCount < TRACK_COUNT");

			for (int i = 0; i < TRACK_COUNT; i++)
			{
				IFrame videoFrame = storyboardItemNode.Children[i] as IFrame;
				if (videoFrame == null)
					throw new MediaComponentException("VideoCompositionFileRenderer.Start: videoFrame == null");
				if (videoFrame.ChildCount < 2)
					throw new MediaComponentException("VideoCompositionFileRenderer.Start: videoFrame.ChildCount < 2");

				IVideoNode videoNode = videoFrame.Children[0] as IVideoNode;
				if (videoNode == null)
					throw new MediaComponentException("VideoCompositionFileRenderer.Start: videoNode == null");
				IGroup drawingGroup = videoFrame.Children[1] as IGroup;
				if (drawingGroup == null)
					throw new MediaComponentException("VideoCompositionFileRenderer.Start: drawingGroup == null");
				

				m_videoFrames[i] = videoFrame;
				m_videoNodes[i] = videoNode;
				m_drawingGroups[i] = drawingGroup;

				// Geometry is sampled once at DataTime.Zero, so later animated values are not
				// taken into account.
				Rect2 frameViewBox = videoFrame.ViewBox.GetValue(DataTime.Zero);
				Rect2 frameViewPort = videoFrame.ViewPort.GetValue(DataTime.Zero);
				
				// Maps the frame's view port from the document view box into full image pixels.
				Rect2 viewPort = frameViewPort.Transform(documentViewBox, m_fullImageSize);

				m_viewPorts[i] = viewPort;
				m_viewBoxes[i] = frameViewPort;
			}

			// set progress
			m_progress.Current = 0;
			m_progress.Total = 1;
			UpdateProgress(0);

			// init media composer
			Logger.LogInfo("VideoCompositionFileRenderer.Start: dim="+dw+"x"+dh);
			double size = System.Math.Max(dw, dh);

            MediaPathList mediaPath0 = videoTimelineObject0.MediaDescriptor.GetMediaPath(previewSource);
            MediaPathList mediaPath1 = videoTimelineObject1.MediaDescriptor.GetMediaPath(previewSource);
			// Only the first path of each media path list is used.
			string videoFilename0 = mediaPath0.GetPath(0); // frame 0
			string videoFilename1 = mediaPath1.GetPath(0);
			string outputFileName = m_conversionDocument.OutputPath.LocalPath; // this needs to be absolute
			long cueIn = m_conversionDocument.CueIn;
			long cueOut = m_conversionDocument.CueOut;
            long duration = cueOut - cueIn;
            // Offset into each source file where output begins. For example, cue-in 10 s and track
            // start 4 s give 6 s, which is then converted to microseconds.
            long startTime0 = cueIn - videoTimelineObject0.Start;
            long startTime1 = cueIn - videoTimelineObject1.Start;
            long startTimeUs0 = Util.ReferenceTimeToUs(startTime0);
            long startTimeUs1 = Util.ReferenceTimeToUs(startTime1);
            long durationUs = Util.ReferenceTimeToUs(duration);

            m_mediaComposer = new Renmevik.Component.MonoDroidMedia.VideoComposition.MediaComposer();
			// Passing this makes the composer's canvas renderer the ICanvasRenderer members below.
			m_mediaComposer.SetEncodingParameters((int)dw, (int)dh, videoEncodingProfile.KeyFrameInterval, videoEncodingProfile.VideoKbps, videoEncodingProfile.AudioKbps, this);
			bool startSuccess = m_mediaComposer.Start(videoFilename0, startTimeUs0, videoFilename1, startTimeUs1, outputFileName, durationUs);
			// On a failed start the composer is destroyed and Error is queued without a retry; no
			// timer or Finished handler is attached.
			if (startSuccess == false)
			{
				m_mediaComposer.Destroy();
				m_mediaComposer = null;
				SetStateAsync(MediaConverterState.Error, new MediaComponentException("VideoCompositionFileRenderer: m_mediaComposer.Start() failed"));
				return;

			}

			// opt: event handler
			m_mediaComposer.Finished += MediaComposer_Finished;

			// start timer
			StartTimer();
		}

		/// <summary>
		/// Only forwards the request; the Cancelled state is set later in MediaComposer_Finished.
		/// </summary>
		public void Cancel()
		{
			if(m_mediaComposer != null)
				m_mediaComposer.Cancel();
		}

		/// <summary>
		/// Meant for after Completed, Cancelled or Error. It writes m_state directly, so no
		/// StateChanged event is raised for the return to Ready.
		/// </summary>
		public void Reset()
		{
			if (State == MediaConverterState.Converting)
				throw new MediaComponentException("VideoCompositionFileRenderer.Reset() cannot be called while Converting, please Cancel() first and wait for the Cancelled state being notified");
				
			CleanUp();
			m_state = MediaConverterState.Ready;
			m_progress.Current = 0;
			UpdateProgress(0);
		}

		public MediaConverterState State
		{
			get { return m_state; }
			// Raises StateChanged only on a real change, synchronously on the calling thread.
			private set
			{
				if (m_state == value)
					return;
				MediaConverterState oldState = m_state;
				m_state = value;
				if (StateChanged != null)
				{
					IConversionDocument conversionDocument2 = m_conversionDocument;
					StateChanged(this, conversionDocument2, oldState, m_state);
				}
			}
		}

		public Progress Progress
		{
			get { return m_progress; }
		}

		public event MediaConverterStateChangedHandler StateChanged;
		public event MediaConverterProgressChangedHandler ProgressChanged;
		
		public System.Exception Error
		{
			get { return m_error; }
			private set { m_error = value; }
		}

		#endregion

		#region ICanvasRenderer

		public Rect2 GetFullImageSize()
		{
			return m_fullImageSize;
		}

		public Rect2 GetViewPort(int id)
		{
			return m_viewPorts[id];
		}

		public Rect2 GetViewBox(int id)
		{
			return m_viewBoxes[id];
		}

		/// <summary>
		/// Returns the frame's raw view port at time zero in document units, unlike GetViewPort,
		/// which returns pixels.
		/// </summary>
		public Rect2 GetVideoFrameViewPort(int id)
		{
			Rect2 videoFrameViewBox = m_videoFrames[id].ViewPort.GetValue(DataTime.Zero);
			return videoFrameViewBox;
		}

		public Rect2 GetVideoFrameViewBox(int id)
		{
			Rect2 videoFrameViewBox = m_videoFrames[id].ViewBox.GetValue(DataTime.Zero);
			return videoFrameViewBox;
		}

		public Rect2 GetVideoDestRect(int id)
		{
			Rect2 videoDestRect = m_videoNodes[id].DestRect.GetValue(DataTime.Zero);
			return videoDestRect;
		}

		/// <summary>
		/// Draws one track's overlay by hiding the other frame for the duration of a document
		/// visit. Document time is track start plus position within the track; for example, start 4
		/// s plus 2 s gives 6 s.
		/// </summary>
		public void DrawDrawings(int id, Android.Graphics.Canvas canvas, Rect2 viewPort2, Rect2 viewBox2, long trackVideoPosition)
		{
			// turn on one side only
			m_videoFrames[id].IsVisible = true;
			// With id 0 this hides frame 1, and with id 1 it hides frame 0.
			m_videoFrames[1-id].IsVisible = false;

			IVideoTimelineObject videoTimelineObject = m_timelineObjects[1 + id] as IVideoTimelineObject;
			long drawPosition = videoTimelineObject.Start + trackVideoPosition;

			Rect2 viewPort = GetViewPort(id);
			Rect2 viewPort3 = viewPort2;
			Rect2 viewBox = GetViewBox(id);

			// The device uses the caller's viewPort2 with the stored per-track view box, and it is
			// disposed at the end of every call.
			IDrawingDevice drawingDevice = new CanvasDrawingDevice(canvas, viewPort3, viewBox);
			// projection of document in new device
			IVisualObjectFactory visualObjectFactory = this;
			DrawingVisitor drawingVisitor = new DrawingVisitor(drawingDevice, visualObjectFactory, m_timelineObjects, m_drawingObjectMap, null, false, drawPosition, long.MaxValue, false, false, false, false);
			IDocument document = m_conversionDocument.InputDrawingDocument;
			drawingDevice.BeginDrawing();
			drawingVisitor.VisitDocument(document);
			drawingDevice.EndDrawing();
			drawingDevice.Dispose();
			drawingDevice = null;

			// turn both sides on
			m_videoFrames[0].IsVisible = true;
			m_videoFrames[1].IsVisible = true;
		}

		#endregion

		#region private methods

		private void SetState(MediaConverterState newState, Exception error)
		{
			Error = error;
			State = newState;
		}

		/// <summary>
		/// Queues the state change on the dispatcher, so StateChanged fires there later rather than
		/// on the caller's thread.
		/// </summary>
		private void SetStateAsync(MediaConverterState newState, Exception error)
		{
			ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { SetState(newState, error); }));
		}

		/// <summary>
		/// Ignores values lower than Current. It notifies at ratio 0 or 1, or after a change of at
		/// least 0.01: with a last notified ratio of 0.42, 0.425 is skipped and 0.43 notifies. The
		/// last ratio is recorded only when a handler is attached.
		/// </summary>
		private void UpdateProgress(double progress)
		{
			if (progress < m_progress.Current)
				return;

			m_progress.Current = progress;
			double ratio = m_progress.Ratio;

			// throttle the ui update to 1% minimum change
			bool shouldNotify = ratio == 0 || ratio == 1 || System.Math.Abs(ratio - m_lastNotifiedProgressRatio) >= 0.01;
			if (shouldNotify)
			{
				if (ProgressChanged != null)
				{
					Logger.Log("VideoCompositionFileRenderer.UpdateProgress=" + m_progress.Current + "/" + m_progress.Total);
					// Off the dispatcher thread the event is posted asynchronously and rechecked
					// for subscribers when it runs.
					if (ExtendedDispatcher.Dispatcher.CheckAccess())
					{
						// we're on the dispatcher thread, so notify directly
						ProgressChanged(this);
					}
					else
					{
						// we're not on the dispatcher thread, so go through the dispatcher (asynchronous)
						ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { if (ProgressChanged != null) ProgressChanged(this); }));
					}

					m_lastNotifiedProgressRatio = ratio;
					Logger.Log("MediaConverter.UpdateProgress after notification");
				}
			}
		}

		/// <summary>
		/// Can be called repeatedly, because every member is null-checked and then set to null.
		/// </summary>
		private void CleanUp()
		{
			Logger.LogInfo(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> VideoCompositionFileRenderer.CleanUp");
			// The timer is stopped first so a tick cannot poll a composer that is being destroyed.
			StopTimer();

			if (m_drawingObjectMap != null)
			{
				foreach (KeyValuePair<string, DrawingObject> pair in m_drawingObjectMap)
				{
					DrawingObject draw = pair.Value;
					draw.Dispose();
				}
				m_drawingObjectMap.Clear();
				m_drawingObjectMap = null;
			}

			if (m_timelineObjects != null)
			{
				for (int i = 0; i < m_timelineObjects.Count; i++)
				{
					ITimelineObject timelineObject = m_timelineObjects[i];
					timelineObject.Dispose();
				}
				m_timelineObjects.Clear();
				m_timelineObjects = null;
			}
			if (m_timelineObjectMap != null)
			{
				m_timelineObjectMap.Clear();
				m_timelineObjectMap = null;
			}

			// this will dispose of MediaObject 
			if (m_mediaComposer != null)
			{
				m_mediaComposer.Destroy();
				m_mediaComposer = null;
			}
		}

		/// <summary>
		/// Completion callback with three outcomes: success, cancellation without error, and
		/// failure. Failure covers any error, including one reported with a cancellation.
		/// </summary>
		private void MediaComposer_Finished(MediaComposer sender, bool isCancelled, Exception error)
		{
			if (sender == null)
				throw new Exception("VideoCompositionFileRenderer.MediaComposer_Finished: sender == null || sender != m_mediaComposer");
			if (sender == null || sender != m_mediaComposer)
				throw new Exception("VideoCompositionFileRenderer.MediaComposer_Finished: sender == null || sender != m_mediaComposer");
			// Unsubscribes and stops the timer before any branch, so a retry attaches a fresh
			// handler and timer.
			sender.Finished -= MediaComposer_Finished;
			StopTimer();

			if (!isCancelled && error == null)
			{
				// success
				Logger.LogInfo("VideoCompositionFileRenderer.MediaComposer_Finished: SUCCESS");
				CleanUp();
				// Total gives ratio 1, which always passes the throttle, so the final progress is
				// reported.
				UpdateProgress(m_progress.Total);
				SetStateAsync(MediaConverterState.Completed, null);
				return;
			}

			if (isCancelled && error == null)
			{
				// delete potential output file
				try
				{
					// Removes any partial output so a cancelled run leaves no file; deletion
					// errors are only logged.
					if (System.IO.File.Exists(m_conversionDocument.OutputPath.LocalPath))
					{
						Logger.LogInfo("VideoCompositionFileRenderer.MediaComposer_Finished: Cancelled, deleting output file");
						System.IO.File.Delete(m_conversionDocument.OutputPath.LocalPath);
					}
				}
				catch (Exception ex)
				{
					Logger.LogError("VideoCompositionFileRenderer.MediaComposer_Finished Cancelled, exception while deleting the file " + ex);
				}
				CleanUp();
				SetStateAsync(MediaConverterState.Cancelled, null);
				return;
			}
			Logger.LogError("VideoCompositionFileRenderer.MediaComposer_Finished: error=" + error);
			
			// delete potential output file
			try
			{
				if (System.IO.File.Exists(m_conversionDocument.OutputPath.LocalPath))
				{
					Logger.LogInfo("VideoCompositionFileRenderer.MediaComposer_Finished: Failed, deleting output file");
					System.IO.File.Delete(m_conversionDocument.OutputPath.LocalPath);
				}
			}
			catch (Exception ex)
			{
				Logger.LogError("VideoCompositionFileRenderer.MediaComposer_Finished Failed, exception while deleting the file " + ex);
			}

			// CleanUp nulls the timeline collections and composer that StartPrivate rebuilds on a
			// retry.
			CleanUp();

			// With a limit of 5 this allows six runs in total. Each retry reruns StartPrivate on
			// the dispatcher with the saved document while the state stays Converting.
			if (m_retryAfterErrorCount < m_maxRetryAfterErrorCount)
			{
				m_retryAfterErrorCount++;
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { StartPrivate(m_conversionDocument); }));
				return;
			}

			// failure
			MediaConverterException mediaConverterException = new MediaConverterException(MediaConverterErrorType.Conversion, false, "Error while creating the splitscreen video", error);
			SetStateAsync(MediaConverterState.Error, mediaConverterException);
		}

		/// <summary>
		/// Polls progress every 200 ms; stopping any earlier timer first keeps at most one timer
		/// alive.
		/// </summary>
		private void StartTimer()
		{
			StopTimer();

			m_timer = new DispatcherTimer();
			m_timer.Interval = new TimeSpan(0, 0, 0, 0, 200);
			m_timer.Tick += new EventHandler(m_timer_Tick);
			m_timer.Start();
		}

		private void StopTimer()
		{
			if (m_timer != null)
			{
				// Removing a new delegate works because delegates compare equal by target and
				// method.
				m_timer.Tick -= new EventHandler(m_timer_Tick);
				m_timer.Stop();
				m_timer = null;
			}
		}

		private void m_timer_Tick(object sender, EventArgs e)
		{
			// The null check skips a tick that arrives after StopTimer cleared the field.
			lock (m_lockObject)
			{
				if (m_timer == null)
					return;

				UpdateProgress(m_mediaComposer.Progress);
			}
		}


		#endregion

		#region IVideoToVideo

		/// <summary>
		/// Only composition and track timeline objects are built. Plain and live video objects
		/// throw, and the group, shape, text, composition and live visual factories return null.
		/// </summary>
		public IVideoTimelineObject CreateVideoTimelineObject(string id, IMediaDescriptor mediaDescriptor, PreviewSource previewSource)
		{
			throw new NotImplementedException();
		}

		public IVideoCompositionTimelineObject CreateVideoCompositionTimelineObject(string id, CompositionMediaDescriptor compositionMediaDescriptor, PreviewSource previewSource)
		{
			VideoCompositionTimelineObject videoTimelineObject = new VideoCompositionTimelineObject(id, (IMediaDescriptor)compositionMediaDescriptor, previewSource);
			return videoTimelineObject;
		}

		public IVideoTrackTimelineObject CreateVideoTrackTimelineObject(string id, MediaDescriptor mediaDescriptor, PreviewSource previewSource)
		{
			VideoTrackTimelineObject videoTimelineObject = new VideoTrackTimelineObject(id, (MediaDescriptor)mediaDescriptor, previewSource);
			return videoTimelineObject;
		}

		public ILiveVideoTimelineObject CreateLiveVideoTimelineObject(string captureDevicePath, VideoOrientation orientation)
		{
			throw new NotImplementedException();
		}

		public IGroupVisualObject CreateGroupVisualObject()
		{
			return null;
		}

		public IShapeVisualObject CreateShapeVisualObject()
		{
			return null;
		}

		public ITextVisualObject CreateTextVisualObject()
		{
			return null;
		}

		public IImageVisualObject CreateImageVisualObject(string path)
		{
			// Each visual object gets a fresh GUID string id.
			string id = GenerateId();
			ImageDescriptorVisualObject imageVisualObject = new ImageDescriptorVisualObject(id, path);
			return imageVisualObject;
		}

		public IVideoVisualObject CreateVideoVisualObject(IVideoTimelineObject videoTimelineObject)
		{
			string id = GenerateId();
			VideoDescriptorVisualObject videoVisualObject = new VideoDescriptorVisualObject(id, videoTimelineObject.MediaDescriptor);
			return videoVisualObject;
		}

		public IVideoCompositionVisualObject CreateVideoCompositionVisualObject(IVideoCompositionTimelineObject videoCompositionTimelineObject)
		{
			return null;
		}

		public ILiveVideoVisualObject CreateLiveVideoVisualObject(string captureDevicePath, VideoOrientation orientation)
		{
			return null;
		}

		private string GenerateId()
		{
			return Guid.NewGuid().ToString();
		}

		#endregion
	}
}
