/*
 * Drives OpenGL ES drawing for a composition view on a dedicated render thread fed by a message
 * queue. Android surface callbacks, display frame times from DoFrameRequested, the exit request
 * and caller-supplied actions all arrive as GlMessage entries. DoRenderLoop drains them, collapses
 * backlogs of frame messages and, for each DoFrame, paints through the fill-buffer callback, swaps
 * the window surface and then lets an optional frame renderer draw. The EGL core and window
 * surface are created and released on that thread, so GL objects released from other threads are
 * deferred until the loop ends. StopWatch and CharDescriptor are small helpers for timing and
 * glyph atlas data.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

using Android.Content;
using Android.Graphics;
using Android.Opengl;
using Android.Runtime;
using Android.Util;
using Android.Views;

using Renmevik.Common;
using Renmevik.Math;
using Renmevik.Model.Drawing;

using Logger = Renmevik.Component.Media.Logger;

namespace Renmevik.Component.MonoDroidMedia.Glx
{
	/// <summary>
	/// Owns one render-thread session at a time: StartRenderThread creates the SurfaceView and
	/// thread, and StopRenderThread removes the view and queues ExitLoop, after which the thread
	/// clears m_renderThread.
	/// </summary>
	public class GlRenderer : DisposableObject, IInternalSurfaceHolderCallback, IGlObjectManager, IOrientationProvider
	{
		private GlDrawingDevice m_drawingDevice;
		private Renmevik.Component.Media.ICompositionView m_compositionView;
		private IGlFillBufferCallback m_fillBufferCallback;
		private SurfaceView m_displaySurfaceView;
		private SurfaceHolderCallback m_surfaceHolderCallback;
		/// <summary>
		/// Written true only on the render thread when SurfaceCreated is processed, and false on
		/// start and when the view is destroyed; while false, QueueMessage drops DoFrame messages
		/// and DoFrame returns before drawing.
		/// </summary>
		private bool m_displaySurfaceCreated;
		/// <summary>
		/// Full surface size from the last SurfaceChanged; DoFrame uses it for SetView and to
		/// restore the viewport after a frame renderer size change.
		/// </summary>
		private Rect2 m_surfaceRect;
		/// <summary>
		/// Zero until the first DoFrameRequested that can read a display, then the display refresh
		/// rate, or 60 if none could be read.
		/// </summary>
		private double m_refreshRate;
		private EglCore m_eglCore;
		private WindowSurface m_displayWindowSurface;
		private IFrameRendererProvider m_frameRendererProvider;
		private Thread m_renderThread;
		private GlFontManager m_fontManager;
		private bool m_basicCharSetRequested;
		private int m_maxRetryCount;
		private int m_retryCount;
		private int m_frameRequestedCount;
		private DateTime m_firstTime;
		private DateTime m_lastTime;
		private long m_lastFrameNanos;
		private long m_firstFrameNanos;
		/// <summary>
		/// Frame time of the first rendered DoFrame; zero means no frame has been rendered yet, and
		/// all later offsets are measured from it.
		/// </summary>
		private long m_zeroFrameTime;
		private long m_lastFrameTime;
		private long m_lastFrameDuration;
		private double m_computedFramerate;
		private int m_frameCount;
		private TextAttribute m_textAttribute;
		private GlTextVisualObject m_textVisualObject;
		private int m_maxQueueLength;
		private DateTime m_time0;
		/// <summary>
		/// Clone of the composition's view box manager, made lazily once and then reused with the
		/// frame renderer's own viewport.
		/// </summary>
		private Renmevik.Component.Media.IViewBoxManager m_frameRendererViewBoxManager;
		/// <summary>
		/// Halves the rendering framerate cap in DoFrame; starts true for each loop and is switched
		/// by the drop counts checked in DoRenderLoop.
		/// </summary>
		private bool m_isThrottling;
		/// <summary>
		/// Counts DoFrame messages dropped because of a long queue within the current throttling
		/// window; reset whenever a window closes.
		/// </summary>
		private int m_longQueueMessageRemovedCount;
		/// <summary>
		/// Written by any thread through QueueMessage and read only by the render loop, so a
		/// concurrent queue is used.
		/// </summary>
		private ConcurrentQueue<GlMessage> m_messageQueue = new ConcurrentQueue<GlMessage>();
		/// <summary>
		/// Auto-reset, so each WaitOne consumes one signal; the loop drains the whole queue per
		/// wake, so several Set calls between wakes are not lost work.
		/// </summary>
		private AutoResetEvent m_messageEvent = new AutoResetEvent(false);
		/// <summary>
		/// Shared monitor for LockDocument and UnlockDocument; the object passed to those methods
		/// does not select a different lock.
		/// </summary>
		private object m_documentLock = new object();
		/// <summary>
		/// GL objects handed in from threads other than the render thread; released in
		/// ReleasePendingGlObjects when the loop ends.
		/// </summary>
		private List<IManagedGlObject> m_glObjectsToBeReleased = new List<IManagedGlObject>();
		/// <summary>
		/// Run on the render thread after the frame renderer draws, then cleared, so each action
		/// runs once.
		/// </summary>
		private List<Action> m_postRenderActions = new List<Action>();
		private FrameTimeFilter m_frameTimeFilter = new FrameTimeFilter();
		private StopWatch w0 = new StopWatch();
		private StopWatch w1 = new StopWatch();
		private StopWatch w2 = new StopWatch();
		private StopWatch w20 = new StopWatch();
		private StopWatch swFrame = new StopWatch();
		private GlPlayerClock m_playerClock = new GlPlayerClock();
		/// <summary>
		/// Upper bound for the output framerate when the frame renderer reports none; the divider
		/// loop in DoFrame keeps the output below it.
		/// </summary>
		private double m_maxRenderingFramerate = 76.0;
		private DateTime m_lastThrottlingTime = DateTime.Now;

		/// <summary>
		/// Stores the collaborators and starts the font atlas thread, which runs for the renderer's
		/// whole lifetime rather than per render thread session.
		/// </summary>
		public GlRenderer(GlDrawingDevice drawingDevice, Renmevik.Component.Media.ICompositionView compositionView, IGlFillBufferCallback fillBufferCallback, IFrameRendererProvider frameRendererProvider)
		{
			m_drawingDevice = drawingDevice;
			m_compositionView = compositionView;
			m_fillBufferCallback = fillBufferCallback;
			m_frameRendererProvider = frameRendererProvider;

			m_surfaceHolderCallback = new SurfaceHolderCallback(this);

			// create font manager
			m_fontManager = new GlFontManager();
			m_fontManager.StartAtlasThread();
		}

		/// <summary>
		/// Stops the atlas thread before disposing the font manager, then drops references so later
		/// calls see nulls.
		/// </summary>
		protected override void DisposeDerived()
		{
			// free the font manager
			m_fontManager.StopAtlasThread();
			m_fontManager.Dispose();
			m_fontManager = null;
			
			m_surfaceHolderCallback.Destroy();
			m_surfaceHolderCallback = null;

			m_fillBufferCallback = null;
			m_compositionView = null;
			m_drawingDevice = null;
		}

		/// <summary>
		/// Composition time for this clock is set on the render thread in each DoFrame.
		/// </summary>
		public IPlayerClock PlayerClock { get { return m_playerClock; } } 

		/// <summary>
		/// Releases immediately and returns true when called on the render thread, where the GL
		/// context is current; otherwise records the object for deferred release and returns false.
		/// </summary>
		public bool ReleaseGlObjects(IManagedGlObject visualObject)
		{
			if (Thread.CurrentThread == m_renderThread)
			{
				visualObject.ReleaseGlObjects();
				return true;
			}
			else
			{
				m_glObjectsToBeReleased.Add(visualObject);
				return false;
			}
		}

		/// <summary>
		/// If a previous render thread has not yet cleared m_renderThread at the end of its loop,
		/// reschedules itself through the dispatcher and counts the retry, keeping the highest
		/// count in m_maxRetryCount.
		/// </summary>
		public void StartRenderThread()
		{
			if (m_renderThread != null)
			{
				// wait for animation to be finished...
				ExtendedDispatcher.Dispatcher.TimedInvoke(10, StartRenderThread);
				m_retryCount++;
				m_maxRetryCount = System.Math.Max(m_retryCount, m_maxRetryCount);
				return;
			}

			// Cleared before the new view exists, so DoFrame messages are dropped until the new
			// thread processes SurfaceCreated.
			m_displaySurfaceCreated = false;

			// reset the queue
			m_messageQueue.Clear();

			// create surfaceview of display surface
			CreateDisplaySurfaceView();

			// start thread
			m_renderThread = new Thread(DoRenderLoop);
			m_renderThread.Name = "Render";
			m_renderThread.Start();
		}

		/// <summary>
		/// Removing the view first clears m_displaySurfaceCreated, so frame requests arriving
		/// afterwards are not queued ahead of ExitLoop; messages already in the queue are still
		/// processed before the loop exits.
		/// </summary>
		public void StopRenderThread()
		{
			// destroy the surfaceview
			// destroying the surface view first makes QueueMessage ignore rendering messages
			DestroyDisplaySurfaceView();

			// stop the render thread
			GlMessage message = new GlMessage();
			message.EventType = GlEventTypeEnum.ExitLoop;
			QueueMessage(message);

			// Only the current retry count is reset; m_maxRetryCount keeps its peak.
			m_retryCount = 0;
		}

		/// <summary>
		/// Any thread may call this; only DoFrame messages are filtered, so surface, action and
		/// exit messages are always queued.
		/// </summary>
		public void QueueMessage(GlMessage message)
		{
			// ignore render messages (frame timing messages) if display surface not created
			if (message.EventType == GlEventTypeEnum.DoFrame)
			{
				if (!m_displaySurfaceCreated)
				{
					return;
				}
			}

			// add message
			m_messageQueue.Enqueue(message);

			// trigger executition of event loop
			m_messageEvent.Set();
		}

		/// <summary>
		/// Actions added here run after the frame renderer draws, and only on frames where a frame
		/// renderer exists.
		/// </summary>
		public void QueuePostRenderAction(Action action)
		{
			m_postRenderActions.Add(action);
		}

		private string GetMessageQueueString()
		{
			string message = "";
			foreach (GlMessage msg in m_messageQueue)
			{
				if (msg.EventType == GlEventTypeEnum.Action) message += "I";
				else if (msg.EventType == GlEventTypeEnum.DoFrame) message += "F";
				else message += "x";
			}
			return message;
		}

		//***********************************************************************
		// IOrientationProvider
		//***********************************************************************
		public int GetOrientation()
		{
			// Walks from the composition container up through each View parent; every step
			// overwrites the result, so the outermost View decides: 1 when width is at most
			// height, otherwise 0, and 0 when there is no container.
			int orientation = 0; // ORIENTATION_UNKNOWN
			for (View v = this.CompositionContainer; v != null; v = v.Parent as View)
			{
				var w = v.Width;
				var h = v.Height;
				orientation = (w <= h) ? 1 : 0; // ORIENTATION_PORTRAIT, otherwise 0
			}

			return orientation;
		}

		/// <summary>
		/// Turns display frame times into DoFrame messages; frame times passed on are relative to
		/// the first call's frameTimeNanos.
		/// </summary>
		public void DoFrameRequested(long frameTimeNanos)
		{
			// The refresh rate is looked up only once; if the context is not an Activity the
			// method returns here without counting the frame, so the lookup is tried again on the
			// next call.
			if (m_refreshRate == 0.0)
			{
				double refreshRate = 0.0;
				var context = m_drawingDevice.Context as Android.App.Activity;
				if (context == null) return;
				var w = context.WindowManager;
				if ((w != null) && (w.DefaultDisplay != null))
				{
					var displaymetrics = new DisplayMetrics();
					w.DefaultDisplay.GetMetrics(displaymetrics);
					refreshRate = w.DefaultDisplay.RefreshRate;
					Logger.LogInfo(string.Format("DefaultDisplay.RefreshRate={0:F5}", refreshRate));
					// A reported rate of 0 falls back to 60 so the frame time filter always gets a
					// positive input framerate.
					if (refreshRate == 0.0)
					{
						refreshRate = 60.0;
					}
				}
				else
				{
					refreshRate = 60.0;
				}

				m_refreshRate = refreshRate;
				m_frameTimeFilter.SetExternalInputFramerate(refreshRate);
			}

			var now = DateTime.Now;
			// The first counted call fixes both the wall-clock start and the nanosecond origin
			// used for elapsedTime below.
			if (m_frameRequestedCount == 0)
			{
				m_firstTime = now;
				m_firstFrameNanos = frameTimeNanos;
			}

			double elapsed = (now - m_lastTime).TotalSeconds;
			m_lastTime = now;
			m_lastFrameNanos = frameTimeNanos;

			var elapsedTime = frameTimeNanos - m_firstFrameNanos;
			// The filter receives times relative to the first frame and invokes the callback with
			// an accepted frame time, which is queued as a DoFrame message.
			int frameSkipCount = m_frameTimeFilter.AddFrameTime(elapsedTime, (acceptedFrameTimeNs, log) =>
			{
				GlMessage message = new GlMessage();
				message.EventType = GlEventTypeEnum.DoFrame;
				message.FrameTimeNanoSecs = acceptedFrameTimeNs;
				QueueMessage(message);

				double inputFramerate = m_frameTimeFilter.GetInputFrameRate();
				double outputFramerate = m_frameTimeFilter.GetComputedOutputFrameRate();
			});

			m_frameRequestedCount++;
		}

		/// <summary>
		/// Monitor.Enter is reentrant for the same thread, and UnlockDocument must run on the
		/// thread that locked, since Monitor.Exit requires ownership.
		/// </summary>
		public void LockDocument(IObjectBase obj)
		{
			Monitor.Enter(m_documentLock);
		}

		public void UnlockDocument(IObjectBase obj)
		{
			Monitor.Exit(m_documentLock);
		}

		//***********************************************************************
		// DisplaySurfaceView
		//***********************************************************************
		protected ViewGroup CompositionContainer
		{
			// Returns null when the view or its container is gone, or when the container is not a
			// ViewGroup.
			get
			{
				// workaround: avoid crash 
				if (m_compositionView == null) return null;
				if (m_compositionView.CompositionContainer == null) return null;
				return m_compositionView.CompositionContainer as ViewGroup;
			}
		}

		/// <summary>
		/// If a view already exists, throws and catches an exception locally and returns, so no
		/// second view is created.
		/// </summary>
		private void CreateDisplaySurfaceView()
		{
			if (m_displaySurfaceView != null)
			{
				try
				{
					throw new Exception(); // make sure we get a stack trace
				}
				catch (Exception) { /* tried to create display SurfaceView when one already exists.*/ }
				return;
			}
			var t = CompositionContainer;
			m_displaySurfaceView = new SurfaceView(t.Context);
			// The callback is attached before the view is added so the surface creation callback
			// reaches this renderer.
			m_displaySurfaceView.Holder.AddCallback(m_surfaceHolderCallback);
			t.AddView(m_displaySurfaceView);
		}

		/// <summary>
		/// With no view, throws and catches an exception locally and returns; otherwise detaches
		/// the callback, removes the view if the container still exists, and marks the surface as
		/// not created.
		/// </summary>
		private void DestroyDisplaySurfaceView()
		{
			if (m_displaySurfaceView == null)
			{
				try
				{
					throw new Exception(); // make sure we get a stack trace
				}
				catch (Exception) { /* tried to destroy display SurfaceView when none exists.*/ }
				return;
			}
			m_displaySurfaceView.Holder.RemoveCallback(m_surfaceHolderCallback);
			var t = CompositionContainer;
			if (t != null)
			{
				t.RemoveView(m_displaySurfaceView);
			}
			m_displaySurfaceView = null;
			m_displaySurfaceCreated = false;
		}

		//***********************************************************************
		// Implementation of IInternalSurfaceHolderCallback
		//***********************************************************************
		public void SurfaceCreated(ISurfaceHolder holder)
		{
			// Android surface callbacks only enqueue messages; the GL work for them happens on the
			// render thread in the Do* methods.
			GlMessage message = new GlMessage();
			message.EventType = GlEventTypeEnum.SurfaceCreated;
			message.Holder = holder;
			QueueMessage(message);
		}

		public void SurfaceDestroyed(ISurfaceHolder holder)
		{
			GlMessage message = new GlMessage();
			message.EventType = GlEventTypeEnum.SurfaceDestroyed;
			message.Holder = holder;
			QueueMessage(message);
		}

		public void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Android.Graphics.Format format, int width, int height)
		{
			GlMessage message = new GlMessage();
			message.EventType = GlEventTypeEnum.SurfaceChanged;
			message.Holder = holder;
			message.Format = format;
			message.Width = width;
			message.Height = height;
			QueueMessage(message);
		}

		//***********************************************************************
		// Internal SurfaceHolder implementation
		//***********************************************************************
		private void DoSurfaceCreated(Surface surface)
		{
			// Runs on the render thread; marks the surface usable and creates and binds the EGL
			// window surface for it.
			m_displaySurfaceCreated = true;
			PrepareGl(surface);
		}

		/// <summary>
		/// Runs on the render thread, after PrepareGl has made the window surface current, so the
		/// viewport applies to that surface.
		/// </summary>
		private void DoSurfaceChanged(Surface surface, [GeneratedEnum] Android.Graphics.Format format, int width, int height)
		{
			// update surface rectangle
			m_surfaceRect = new Rect2(0.0, 0.0, width, height);

			// set basic view port. always using full surface.
			GLES20.GlViewport(0, 0, width, height);
		}

		private void DoSurfaceDestroyed(Surface surface)
		{
		}

		/// <summary>
		/// Runs on the render thread from start to exit: creates the EGL core, wires the drawing
		/// device to this renderer, processes messages until ExitLoop, then tears down in reverse
		/// order and finally clears m_renderThread so StartRenderThread can run again.
		/// </summary>
		private void DoRenderLoop()
		{
			m_eglCore = new EglCore(null, EglCore.FLAG_RECORDABLE | EglCore.FLAG_TRY_GLES3);

			// The frame renderer for index 0 is optional; every use below checks for null, and
			// recording stays off until a VideoReady message.
			IFrameRenderer frameRenderer = m_frameRendererProvider.GetRenderer(0);
			if (frameRenderer != null)
			{
				frameRenderer.SetEglCore(m_eglCore);
				frameRenderer.EnableRecording(false);
				frameRenderer.SetOrientationProvider(this);
			}

			// save some local variables
			var drawingDevice = m_drawingDevice;

			var fontManager = m_fontManager;
			// The basic character set is requested at most once per renderer, not per render
			// thread session.
			if (!m_basicCharSetRequested) 
			{
				RequestBasicCharset();
				m_basicCharSetRequested = true;
			}

			// must be cleared before SetGlObjectManager()
			m_glObjectsToBeReleased.Clear();
			
			// make sure all drawing happens in the OpenGL thread
			drawingDevice.SetGlObjectManager(this);
			drawingDevice.SetFontManager(m_fontManager);

			// create text visual object for FPS display
			m_textVisualObject = drawingDevice.CreateTextVisualObject() as GlTextVisualObject;
			m_textAttribute = new TextAttribute { FontFamily = "System", FontWeight = FontWeight.Regular, Italic = false, Underline = false, Size = 3.0, Stroke = new Renmevik.Model.Drawing.SolidColorBrush(new Renmevik.Model.Drawing.Color(1, 1, 1, 1)), HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top };

			// Each session starts throttled; setting the drop count to int.MinValue keeps it below
			// 2 for the first window, so throttling always ends after the first check more than
			// 5000 ms in.
			m_isThrottling = true;
			m_lastThrottlingTime = DateTime.Now;
			m_longQueueMessageRemovedCount = int.MinValue;

			int maxQueueLenght = 0;
			int s1QueueLenght = 0;

			// wait for messages
			bool shouldExit = false;
			while (!shouldExit)
			{
				m_messageEvent.WaitOne();
				GlMessage msg;
				while (!shouldExit && m_messageQueue.TryDequeue(out msg))
				{
					// Count of messages still waiting after taking msg.
					var msgQueueLength = m_messageQueue.Count;
					maxQueueLenght = System.Math.Max(maxQueueLenght, msgQueueLength);
					m_maxQueueLength = maxQueueLenght;

					// Backlog collapse: while msg is DoFrame and more than 3 remain, msg is
					// replaced by the next DoFrame. Example: msg F with FFFFI waiting drops two
					// frames, leaving FFI, and renders the third; a waiting non-frame message
					// stops the skipping.
					if (msgQueueLength > 3)
					{
						// for a while, remove all but the last frame event
						var messageQueueString = GetMessageQueueString();
						while (msg.EventType == GlEventTypeEnum.DoFrame && msgQueueLength > 3)
						{
							GlMessage msg2;
							if (m_messageQueue.TryPeek(out msg2))
							{
								if (msg2.EventType != GlEventTypeEnum.DoFrame)
								{
									break;
								}
								else
								{
									if (m_messageQueue.TryDequeue(out msg2))
									{
										msg = msg2;
										msgQueueLength = m_messageQueue.Count;
										m_longQueueMessageRemovedCount++;
									}
								}
							}
						}

						var messageQueueString2 = GetMessageQueueString();
					}

					bool smartSkipping = true;
					if (smartSkipping)
					{
						// Throttling windows are checked only when a message is processed, so a
						// window can be longer than its 5000 or 1000 ms threshold.
						var now = DateTime.Now;

						// keep track of when last message was removed due to long queue
						var elapsedMsec = (now - m_lastThrottlingTime).TotalMilliseconds;

						// While throttled, a window longer than 5000 ms with fewer than 2 drops
						// ends throttling; while not throttled, a window longer than 1000 ms with
						// 2 or more drops starts it again; either way the count and window start
						// are reset.
						if (m_isThrottling)
						{
							// if elapsed time if long, remove throttling
							if (elapsedMsec > 5000)
							{
								if (m_longQueueMessageRemovedCount < 2)
								{
									Logger.LogInfo(string.Format("*** End throttling *** m_longQueueMessageRemovedCount={0} in last 5000ms", m_longQueueMessageRemovedCount));
									m_isThrottling = false;
								}
								m_longQueueMessageRemovedCount = 0;
								m_lastThrottlingTime = now;
							}
						}
						else
						{
							// if elapsed time if short, reintroduce throttling
							if (elapsedMsec > 1000)
							{
								if (m_longQueueMessageRemovedCount >= 2)
								{
									Logger.LogInfo(string.Format("*** Start throttling *** m_longQueueMessageRemovedCount={0} in last 1000ms", m_longQueueMessageRemovedCount));
									m_isThrottling = true;
								}
								m_longQueueMessageRemovedCount = 0;
								m_lastThrottlingTime = now;
							}
						}
					}

					if (msg.EventType == GlEventTypeEnum.SurfaceCreated) DoSurfaceCreated(msg.Holder.Surface);
					else if (msg.EventType == GlEventTypeEnum.SurfaceChanged) DoSurfaceChanged(msg.Holder.Surface, msg.Format, msg.Width, msg.Height);
					else if (msg.EventType == GlEventTypeEnum.SurfaceDestroyed) DoSurfaceDestroyed(msg.Holder.Surface);
					else if (msg.EventType == GlEventTypeEnum.VideoReady)
					{
						// enable recording once video is known to be ready
						if (frameRenderer != null)
						{
							Logger.LogInfo("*********** ENABLING RECORDING ***********");
							frameRenderer.EnableRecording(true);
						}
					}
					else if (msg.EventType == GlEventTypeEnum.Action)
					{
						// do the action...
						msg.Action.Invoke();
					}
					else if (msg.EventType == GlEventTypeEnum.DoFrame)
					{
						// Every 61 rendered frames the queue-length maximum and the stopwatches
						// are reset, so their figures cover a recent span.
						if (s1QueueLenght > 60)
						{
							s1QueueLenght = 0;
							maxQueueLenght = 0;
							w0.Reset();
							w1.Reset();
							w2.Reset();
							w10.Reset();
							w11.Reset();
							w20.Reset();
						}
						DoFrame(drawingDevice, msg.FrameTimeNanoSecs, frameRenderer);
						s1QueueLenght++;
					}
					else if (msg.EventType == GlEventTypeEnum.ExitLoop)
					{
						shouldExit = true;
					}
				}
			}

			// Teardown order matters: the text object and drawing device links go first, deferred
			// GL objects are released before the drawing device's and font manager's objects, and
			// the EGL window surface and core are released last, while their context is still
			// available.
			m_textVisualObject.Dispose();

			// reset drawing device
			drawingDevice.SetGlObjectManager(null);
			drawingDevice.SetFontManager(null);

			// must remove attached gl objects first, then collect visual objects
			// must be called after all use of visual objects
			ReleasePendingGlObjects();
			drawingDevice.ReleaseGlObjects();
			fontManager.ReleaseGlObjects();

			if (frameRenderer != null)
			{
				frameRenderer.SetEglCore(null);
				frameRenderer.EnableRecording(false);
				frameRenderer.SetOrientationProvider(null);
				frameRenderer = null;
			}

			ReleaseGl();

			// only exit when destroyed
			m_eglCore.release();
			m_eglCore = null;

			m_renderThread = null;
		}

		/// <summary>
		/// Sets the output framerate, advances the player clock and then draws; the timing state is
		/// updated even when drawing is skipped by one of the early returns.
		/// </summary>
		private void DoFrame(IGlDrawingDevice drawingDevice, long frameTimeNanoSecs, IFrameRenderer frameRenderer)
		{
			double outputFrameRate = 0;
			double rendererFramerate = 0;
			// A frame renderer that reports a non-zero framerate decides the output rate; a zero
			// rate falls through to the divider below.
			if (frameRenderer != null)
			{
				double requestedFrameRate = m_frameTimeFilter.GetInputFrameRate();
				frameRenderer.SetBaseFramerate(requestedFrameRate);
				rendererFramerate = frameRenderer.GetFramerate();
				outputFrameRate = rendererFramerate;
			}

			// throttle if needed
			if (outputFrameRate == 0)
			{
				double inputFramerate = m_frameTimeFilter.GetInputFrameRate();
				// Divides the input rate by 2, 3, ... until it is below the cap. Example: input 60
				// and cap 76 keep 60; throttled, the cap is 38, so 60 becomes 30; input 120
				// unthrottled becomes 60.
				double outputFramerateDivider = 2;
				outputFrameRate = inputFramerate;
				double maxRenderingFramerate = m_maxRenderingFramerate;
				if (m_isThrottling)
				{
					maxRenderingFramerate /= 2;
				}
				while (outputFrameRate >= maxRenderingFramerate)
				{
					outputFrameRate = inputFramerate / outputFramerateDivider;
					outputFramerateDivider++;
				}
			}

			m_frameTimeFilter.SetOutputFramerate(outputFrameRate);

			// compute frame timer and composition time
			if (m_zeroFrameTime == 0)
			{
				// The first rendered frame becomes time zero and resets the player clock to 0.
				m_zeroFrameTime = frameTimeNanoSecs;
				swFrame.Start();
				m_time0 = System.DateTime.Now;
				m_playerClock.Reset(0);
			}
			var offsetFrameTimeNanoSecs = frameTimeNanoSecs - m_zeroFrameTime;
			// Interval since the previous rendered frame; zero on the first frame because both
			// offsets are zero.
			var frameTimeDeltaNanoSecs = offsetFrameTimeNanoSecs - m_lastFrameTime;
			var offsetFrameTimeSec = offsetFrameTimeNanoSecs / 1e9;

			if (m_frameCount > 0)
			{
				// Mean seconds per frame over the frames before this one, e.g. 1.0 s after 60
				// frames gives about 0.0167.
				m_computedFramerate = offsetFrameTimeSec / m_frameCount;
			}

			m_frameCount++;

			// update player clock
			// Note: lastFrameTime+lastFrameDuration == thisFrameTime
			// and if lastFrameDuration == 0, then lastFrameTime == thisFrameTime
			bool doFrame = true;
			if (doFrame)
			{
				// The clock is set one interval ahead of this frame: with frames at offsets 16.7
				// ms and 33.3 ms, the second frame sets 33.3 + 16.7 = 50 ms.
				m_playerClock.SetCompositionTimeNs(offsetFrameTimeNanoSecs + frameTimeDeltaNanoSecs);
			}
			else
			{
				m_playerClock.SetCompositionTimeNs(long.MinValue);
			}

			// accumulate stopWatch for rendering
			var now = DateTime.Now;
			w20.Stop();
			w20.Start();

			// save current frame time and duration
			m_lastFrameTime = offsetFrameTimeNanoSecs;
			m_lastFrameDuration = frameTimeDeltaNanoSecs;

			// all drawing happens in the OpenGL thread / Draw on the passed Surfaces from MM.
			var fillBufferCallback = m_fillBufferCallback;
			// No callback, view, drawing device, view box manager or created surface means nothing
			// is drawn and no buffer is swapped for this frame.
			if (fillBufferCallback == null)
				return;
			var compositionView = m_compositionView;
			if ((m_compositionView == null) || (drawingDevice == null))
			{
				return;
			}
			var dartViewBoxManager = compositionView.ViewBoxManager;
			if (dartViewBoxManager == null)
			{
				return;
			}
			if (!m_displaySurfaceCreated)
			{
				return;
			}

			var viewPort = dartViewBoxManager.ViewPort;
			var viewBox = dartViewBoxManager.ViewBox;
			var surfaceRect = m_surfaceRect;

			// set new view
			drawingDevice.SetView(surfaceRect, viewBox);

			// measure drawing path only
			w0.Start();

			// draw surface
			GLES20.GlClear(GLES20.GlColorBufferBit);
			// Calls the member field rather than the local copy checked above.
			m_fillBufferCallback.GlFillBuffer();

			w0.Stop();

			// publish surface
			var swapBuffersFlag = m_displayWindowSurface.swapBuffers();

			// call frame renderer
			if (frameRenderer != null)
			{
				Rect2 frameRendererViewPort = frameRenderer.GetViewPort();
				if (frameRendererViewPort.IsValid)
				{
					if (m_frameRendererViewBoxManager == null)
					{
						// Cloned once from the composition's manager; later frames only update its
						// viewport and zoom, which follow the main view box center and zoom
						// factor.
						m_frameRendererViewBoxManager = (Renmevik.Component.Media.IViewBoxManager)((ICloneable)dartViewBoxManager).Clone();
					}
					m_frameRendererViewBoxManager.ViewPort = frameRendererViewPort;
					m_frameRendererViewBoxManager.SetZoom(viewBox.Center, dartViewBoxManager.ZoomFactor, true);
					var frameRendererViewBox = m_frameRendererViewBoxManager.ViewBox;

					w1.Start();
					bool renderSizeChanged = frameRenderer.DrawFrame(drawingDevice, fillBufferCallback, frameRendererViewBox, frameTimeNanoSecs);
					w1.Stop();
					// The frame renderer may leave another surface current, so the viewport is
					// reset to the full display surface and the display surface is made current
					// again.
					if (renderSizeChanged)
					{
						// App offscreen buffer size changed: let's update the
						// viewport of our output surface in order to match the
						// aspect ratio of the newly selected output size.

						GLES20.GlViewport(0, 0, (int)surfaceRect.Width, (int)surfaceRect.Height);
						m_displayWindowSurface.makeCurrent();

						// Log is conditional on DEBUGx, so this call is compiled only when that
						// symbol is defined.
						Log("- FrameRenderer output viewport is " + (int)surfaceRect.Width + "x" + (int)surfaceRect.Height);
					}
				}

				// Post-render actions run only inside the frame renderer branch, so with no frame
				// renderer they accumulate in the list.
				foreach (var action in m_postRenderActions)
				{
					// do the action...
					action();
				}
				m_postRenderActions.Clear();
			}
		}

		//***********************************************************************
		// Gl
		//***********************************************************************

		// display surface and texture surface share a setup between
		// fill buffer (backbuffer) calls and swap buffer (frontbuffer) calls.
		private void PrepareGl(Surface surface)
		{
			// Must run on the render thread after m_eglCore exists; the new surface becomes
			// current, so the GL state set below applies to its context.
			m_displayWindowSurface = new WindowSurface(m_eglCore, surface, false);
			m_displayWindowSurface.makeCurrent();

			int maxSize = GlUtil.GetMaxTextureSize();
			
			GLES20.GlClearColor(0.0f, 0.0f, 0.0f, 1.0f);
			GLES20.GlDisable(GLES20.GlDepthTest);
			
			GLES20.GlEnable(GLES20.GlBlend);
			// Standard alpha blending: source colour weighted by its alpha over the destination
			// weighted by one minus that alpha.
			GLES20.GlBlendFunc(GLES20.GlSrcAlpha, GLES20.GlOneMinusSrcAlpha);

			int[] sampleBuffers = new int[1];
			GLES20.GlGetIntegerv(GLES20.GlSampleBuffers, sampleBuffers, 0);
			GlUtil.checkGlError("glFramebufferTexture2D");
			int[] samples = new int[1];
			GLES20.GlGetIntegerv(GLES20.GlSamples, samples, 0);
			GlUtil.checkGlError("glFramebufferTexture2D");
		}

		/// <summary>
		/// Releases the window surface while GL calls are still valid, then unbinds the context so
		/// m_eglCore can be released afterwards.
		/// </summary>
		private void ReleaseGl()
		{
			GlUtil.checkGlError("releaseGl start");

			if (m_displayWindowSurface != null)
			{
				m_displayWindowSurface.release();
				m_displayWindowSurface = null;
			}
					
			GlUtil.checkGlError("releaseGl done");

			m_eglCore.makeNothingCurrent();
		}

		//***********************************************************************
		// Gl - release individual gl objects
		//***********************************************************************
		private void ReleasePendingGlObjects()
		{
			// Called only at the end of the render loop, when no other drawing uses the objects.
			for (int i = 0; i < m_glObjectsToBeReleased.Count; i++)
			{
				var visualObject = m_glObjectsToBeReleased[i];
				visualObject.ReleaseGlObjects();
			}
			m_glObjectsToBeReleased.Clear();
		}

		//***********************************************************************
		// Fonts
		//***********************************************************************
		private void RequestBasicCharset()
		{
			// Builds the 96 characters with codepoints 32 through 127 and requests their
			// descriptors from the font manager.
			string text = string.Empty;

			for (int c = 32; c < 128; c++)
			{
				char c0 = (char) c;
				text += c0;
			}

			var charDescriptors = new List<CharDescriptor>();
			var b = m_fontManager.RequestCharDescriptors(text, false, charDescriptors);
		}

		//***********************************************************************
		// Logging - for rendering loop
		//***********************************************************************
		public void LogX(string format, params object[] args)
		{
		}

		[System.Diagnostics.Conditional("DEBUGx")]
		private void Log(string format, params object[] args)
		{
			string message = string.Format(format, args);
			Logger.LogInfo(message);
		}

		[System.Diagnostics.Conditional("DEBUGx")]
		private void Log2(string format, params object[] args)
		{
			string message = string.Format(format, args);
			Logger.LogInfo(message);
		}

		/// <summary>
		/// Static, so these two stopwatches are shared by every GlRenderer instance and reset
		/// together with the instance ones in the render loop.
		/// </summary>
		public static StopWatch w10 = new StopWatch();
		public static StopWatch w11 = new StopWatch();
	}

	/// <summary>
	/// Accumulates wall-clock intervals in seconds between Start and Stop calls, tracking the last,
	/// minimum, maximum and total interval and the count.
	/// </summary>
	public class StopWatch
	{
		public System.DateTime Time0 = System.DateTime.UtcNow;
		public double Delta;
		/// <summary>
		/// Starts at 0 until Reset sets 9.9999, so before the first Reset the minimum stays 0.
		/// </summary>
		public double MinDelta;
		public double MaxDelta;
		public double SumDelta;
		public int Count;

		public void Reset()
		{
			Time0 = System.DateTime.UtcNow;
			Delta = 0;
			MinDelta = 9.9999;
			MaxDelta = 0;
			SumDelta = 0;
			Count = 0;
		}

		public void Start()
		{
			Time0 = System.DateTime.UtcNow;
		}

		// total time is sum of sum of delta used
		public void Stop()
		{
			// Measures from the last Start; calling Stop twice without Start adds the overlapping
			// span again.
			var t = System.DateTime.UtcNow;
			Delta = (t - Time0).TotalSeconds;
			SumDelta += Delta;
			MinDelta = System.Math.Min(Delta, MinDelta);
			MaxDelta = System.Math.Max(Delta, MaxDelta);
			Count++;
		}

		public double Elapsed()
		{
			var t = System.DateTime.UtcNow;
			// Reads the time since the last Start without changing any totals.
			return (t - Time0).TotalSeconds; // not added to Sum
		}

		public override string ToString()
		{
			// The mean is SumDelta divided by Count; with Count 0 the double division yields NaN.
			string s = string.Format("min={0:F4} max={1:F4} mean={2:F4}", MinDelta, MaxDelta, SumDelta/Count);
			return s;
		}
	}

	/// <summary>
	/// Describes one glyph: its codepoint, which atlas and texture hold it, and its rectangles in
	/// the atlas bitmap and for layout.
	/// </summary>
	public class CharDescriptor
	{
		private int m_codepoint;

		public string Char;
		public int CharLength;
		public bool HasZeroWidth;
		/// <summary>
		/// -1 means no atlas or texture has been assigned yet; the rect getters return an invalid
		/// Rect2 while TextureId is negative.
		/// </summary>
		public int AtlasId = -1;
		public int TextureId = -1;
		public FontAtlasType AtlasType;
		public Rect2 BitmapRect;
		public Rect2 LayoutBitmapRect;
		public double BitmapTextSize;
		public Rect2 UVRect;

		/// <summary>
		/// Setting the codepoint also recomputes AtlasType, so the two always match.
		/// </summary>
		public int Codepoint
		{
			set
			{
				m_codepoint = value;
				AtlasType = GetAtlasType(m_codepoint);
			}
			get
			{
				return m_codepoint;
			}
		}

		public bool IsPrintable { get { return Codepoint >= 32; } }

		public bool IsNewline { get { return Codepoint == 10; } }

		/// <summary>
		/// Codepoints inside the listed ranges map to the RGBA8888 atlas, all others to Alpha8.
		/// </summary>
		private static FontAtlasType GetAtlasType(int codepoint)
		{
			/*
				Code blocks:
				U+2600–U+27BF — Miscellaneous Symbols and Dingbats
			 * */
			if (codepoint >= 0x2300 && codepoint <= 0x245f)
				return FontAtlasType.RGBA8888;
			if (codepoint >= 0x2600 && codepoint <= 0x27BF)
				return FontAtlasType.RGBA8888;
			if (codepoint >= 0x2B00 && codepoint <= 0x2BFF)
				return FontAtlasType.RGBA8888;
			if (codepoint >= 0xE000 && codepoint <= 0xF8FF)
				return FontAtlasType.RGBA8888;
			if (codepoint >= 0x10000 && codepoint <= 0x10FFFF)
				return FontAtlasType.RGBA8888;

			return FontAtlasType.Alpha8;
		}

		// bitmapRect is in pixels in the bitmap texture
		// scale coordinates by TextSize/BITMAP_TEXT_SIZE
		public Rect2 GetBitmapRect(double textSize)
		{
			// Shifts the bitmap rect so the layout rect's P00 corner becomes the origin, then
			// scales by textSize/BitmapTextSize; e.g. BitmapTextSize 64 and textSize 16 give a
			// factor of 0.25.
			if (TextureId < 0)
			{
				return Rect2.Invalid();
			}
			var scale = textSize / BitmapTextSize;
			var rect = BitmapRect.Shift(-LayoutBitmapRect.P00).Scale(scale, scale);
			return rect;
		}

		/// <summary>
		/// Same shift and scale as GetBitmapRect applied to the layout rect itself, so its P00
		/// corner ends up at the origin.
		/// </summary>
		public Rect2 GetLayoutRect(double textSize)
		{
			if (TextureId < 0)
			{
				return Rect2.Invalid();
			}
			var scale = textSize / BitmapTextSize;
			var rect = LayoutBitmapRect.Shift(-LayoutBitmapRect.P00).Scale(scale, scale);
			return rect;
		}
	}

}
