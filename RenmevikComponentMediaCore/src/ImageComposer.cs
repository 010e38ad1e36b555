/*
 * Renders drawing documents into thumbnails, either written as JPEG files or returned as in-memory
 * images, one request at a time. Requests are queued as parameter objects. Dispatch, which
 * requires the UI thread, hands the oldest request to a thread-pool worker. The worker renders and
 * posts JobFinished back through the dispatcher, and JobFinished reports to the completion handler
 * and dispatches again. Disposal waits until the queue is empty and no job is running before the
 * shared drawing device and timeline factory are disposed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Renmevik.Common;
using Renmevik.Model.Drawing;
using Renmevik.Math;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
	public class ImageComposer : DisposableObject, IImageComposer
	{
		private ITimelineObjectFactory m_timelineObjectFactory;
		private IImageDrawingDevice m_imageDrawingDevice;
		/// <summary>
		/// True from the moment a job is handed to the thread pool until its JobFinished runs, so
		/// no two jobs use the drawing device at once.
		/// </summary>
		private bool m_isJobRunning;
		private Queue<object> m_queue;
		private bool m_destructionPending;

		public ImageComposer(ITimelineObjectFactory timelineObjectFactory, IImageDrawingDevice imageDrawingDevice)
		{
			m_timelineObjectFactory = timelineObjectFactory;
			m_imageDrawingDevice = imageDrawingDevice;

			m_queue = new Queue<object>();
		}

		protected override void DisposeDerived()
		{
			// A job that is running or queued would still use the device and factory, so Destroy
			// is left to Dispatch once the queue is empty.
			if (m_isJobRunning || (m_queue.Count > 0))
			{
				m_destructionPending = true;
			}
			else
			{
				Destroy();
			}
		}

		private void Destroy()
		{
			if (m_imageDrawingDevice != null)
			{
				m_imageDrawingDevice.Dispose();
				m_imageDrawingDevice = null;
			}

			if (m_timelineObjectFactory != null)
			{
				m_timelineObjectFactory.Dispose();
				m_timelineObjectFactory = null;
			}
		}

		/// <summary>
		/// Queues a file job and starts it if nothing is running. Off the UI thread, Dispatch
		/// throws, but by then the job is already queued.
		/// </summary>
		public void CreateFileImageAsync(IDocument drawingDocument, ThumbnailDescriptor thumbnailDescriptor, CreateFileImageCompletedHandler completedHandler, ICreateFileImageClientObject clientObject)
		{
			var param = new CreateFileImageAsyncParams();
			param.DrawingDocument = drawingDocument;
			param.ThumbnailDescriptor = thumbnailDescriptor;
			param.CompletedHandler = completedHandler;
			param.ClientObject = clientObject;
			// ClientObject must not be null here, because it is also turned into a string in
			// Dispatch, in the worker and in JobFinished.
			Logger.Log("================= CreateFileImageAsync" + param.ClientObject.ToString());
			m_queue.Enqueue(param);

			Dispatch();
		}

		public void CreateMemoryImageAsync(IDocument drawingDocument, ThumbnailDescriptor thumbnailDescriptor, CreateMemoryImageCompletedHandler completedHandler, ICreateMemoryImageClientObject clientObject)
		{
			var param = new CreateMemoryImageAsyncParams();
			param.DrawingDocument = drawingDocument;
			param.ThumbnailDescriptor = thumbnailDescriptor;
			param.CompletedHandler = completedHandler;
			param.ClientObject = clientObject;
			m_queue.Enqueue(param);

			Dispatch();
		}

		/// <summary>
		/// Starts at most one job; JobFinished calls back here to start the next one.
		/// </summary>
		private void Dispatch()
		{
			if (!ExtendedDispatcher.Dispatcher.CheckAccess())
			{
				throw new Exception("ImageComposer.Dispatch() must be called on UI thread");
			}

			if (m_isJobRunning)
			{
				return;
			}

			if (m_queue.Count == 0)
			{
				// A deferred dispose runs only here, when the queue is empty and no job is
				// running.
				if (m_destructionPending)
				{
					Destroy();
				}
				return;
			}

			var obj = m_queue.Dequeue();

			{
				var param = obj as CreateFileImageAsyncParams;
				if (param != null)
				{
					m_isJobRunning = true;
					var local = obj as CreateFileImageAsyncParams;
					Logger.Log("================= Dispatch" + local.ClientObject.ToString());

					ThreadPool.QueueUserWorkItem(DoCreateFileImage, local);
					return;
				}
			}

			{
				var param = obj as CreateMemoryImageAsyncParams;
				if (param != null)
				{
					m_isJobRunning = true;
					var local = obj as CreateMemoryImageAsyncParams;
					ThreadPool.QueueUserWorkItem(DoCreateMemoryImage, local);
					return;
				}
			}
		}

		/// <summary>
		/// Runs on the UI thread. The running flag is cleared after the handler returns, so a
		/// request queued from inside the handler waits and is started by the Dispatch call below.
		/// </summary>
		private void JobFinished(object obj)
		{
			{
				var param = obj as CreateFileImageAsyncParams;
				if (param != null)
				{
					var local = obj as CreateFileImageAsyncParams;
					Logger.Log("================= JobFinished" + local.ClientObject.ToString());
					if (local.CompletedHandler != null)
					{
						local.CompletedHandler(local.Ok, local.ClientObject);
					}
				}
			}

			{
				var param = obj as CreateMemoryImageAsyncParams;
				if (param != null)
				{
					var local = obj as CreateMemoryImageAsyncParams;
					if (local.CompletedHandler != null)
					{
						local.CompletedHandler(local.Image, local.ClientObject);
					}
				}
			}

			m_isJobRunning = false;

			Dispatch();
		}

		private void DoCreateFileImage(object obj)
		{
			var param = obj as CreateFileImageAsyncParams;
			if (param == null)
			{
				return;
			}
			Logger.Log("================= DoCreateFileImage start" + param.ClientObject.ToString());
			// Any exception becomes Ok = false, so the completion is always posted back.
			try
			{
				param.Ok = CreateFileImage(param.DrawingDocument, param.ThumbnailDescriptor);
			}
			catch (Exception)
			{
				param.Ok = false;
			}

			Logger.Log("================= DoCreateFileImage ended" + param.ClientObject.ToString());
			// Marshalled to the UI thread because JobFinished changes the queue and the flag and
			// calls Dispatch, which checks for UI access.
			ExtendedDispatcher.Dispatcher.BeginInvoke(
				new Action(() =>
				{
					JobFinished(param);
				}));
		}

		private void DoCreateMemoryImage(object obj)
		{
			var param = obj as CreateMemoryImageAsyncParams;
			if (param == null)
			{
				return;
			}

			// Any exception from rendering becomes a null image, so JobFinished is always
			// posted.
			try
			{
				param.Image = CreateImage(param.DrawingDocument, param.ThumbnailDescriptor);
			}
			catch (Exception)
			{
				param.Image = null;
			}

			ExtendedDispatcher.Dispatcher.BeginInvoke(
				new Action(() =>
				{
					JobFinished(param);
				}));
		}

		/// <summary>
		/// Returns false when no image was rendered. Otherwise it returns the result of writing a
		/// JPEG to DestPath at the given Quality, and disposes the image after writing.
		/// </summary>
		private bool CreateFileImage(IDocument drawingDocument, ThumbnailDescriptor thumbnailDescriptor)
		{
			var image = CreateImage(drawingDocument, thumbnailDescriptor);
			if (image != null)
			{
				var ok = image.WriteJPG(thumbnailDescriptor.DestPath, thumbnailDescriptor.Quality);
				image.Dispose();
				image = null;
				return ok;
			}
			return false;
		}

		/// <summary>
		/// Builds new timeline objects for the document, draws it on the image device with the
		/// descriptor's Position passed to the drawing visitor, and disposes every object made for
		/// this call. It returns the device's image, or null when the size is unusable or drawing
		/// fails.
		/// </summary>
		private IImage CreateImage(IDocument drawingDocument, ThumbnailDescriptor thumbnailDescriptor)
		{
			// At least one of MaxSize, width or height must be positive to size the output.
			if (thumbnailDescriptor.MaxSize <= 0 && thumbnailDescriptor.Size.Width <= 0 && thumbnailDescriptor.Size.Height <= 0)
			{
				return null;
			}

			var previewSource = PreviewSource.MainViewDrawingSource;
			var timelineObjects = new List<ITimelineObject>();
			var timelineObjectMap = new Dictionary<string, ITimelineObject>();
			var drawingObjectMap = new Dictionary<string, DrawingObject>();
			var timelineObjectCreationVisitor = new TimelineObjectCreationVisitor(m_timelineObjectFactory, previewSource, null, timelineObjects, timelineObjectMap);
			drawingDocument.Accept(timelineObjectCreationVisitor);

			var visualObjectFactory = m_imageDrawingDevice; 
			var drawingVisitor = new DrawingVisitor(
				m_imageDrawingDevice,
				visualObjectFactory,
				timelineObjects,
				drawingObjectMap,
				null,
				false,
				thumbnailDescriptor.Position,
				long.MaxValue,
                false,
                false,
                false, 
                false
			);

			var oldViewBox = drawingDocument.ViewBox;
			var viewBoxManager = new ViewBoxManager();
			viewBoxManager.StretchMode = StretchMode.PreserveAspectRatioDontJustify;
			viewBoxManager.OriginalViewBox = oldViewBox;
			var viewPort = new Rect2(0, 0, thumbnailDescriptor.Size.Width, thumbnailDescriptor.Size.Height);

			// MaxSize overrides Size: the factor is MaxSize divided by the longer view-box side,
			// used for both axes. Example: a 1920 by 1080 view box with MaxSize 320 gives a factor
			// of 320 / 1920 ≈ 0.167.
			if (thumbnailDescriptor.MaxSize > 0)
			{
				var maxSize = (double)1;
				if (oldViewBox.Width >= oldViewBox.Height)
				{
					maxSize = thumbnailDescriptor.MaxSize / drawingDocument.ViewBox.Width;
				}
				else
				{
					maxSize = thumbnailDescriptor.MaxSize / drawingDocument.ViewBox.Height;
				}
				viewPort = oldViewBox.Scale(maxSize, maxSize);
			}
			viewBoxManager.ViewPort = viewPort;
			m_imageDrawingDevice.SetViewBoxManager(viewBoxManager);

			var ok = false;
			// Drawing errors are logged rather than thrown, so the cleanup below still runs and
			// null is returned.
			try
			{
				m_imageDrawingDevice.BeginDrawing();
				drawingVisitor.VisitDocument(drawingDocument);
				m_imageDrawingDevice.EndDrawing();
				ok = true;
			}
			catch (Exception ex)
			{
                Logger.LogError("ImageComposer.CreateImage drawingVisitor exception:" + ex.ToString());
			}

			// The drawing and timeline objects live only for this call and are disposed even after
			// a failure.
			foreach (var item in drawingObjectMap)
			{
				var drawingObject = item.Value;
				drawingObject.Dispose();
			}
			drawingObjectMap.Clear();
			drawingObjectMap = null;

			for (int i = 0; i < timelineObjects.Count; i++)
			{
				var timelineObject = timelineObjects[i];
				timelineObject.Dispose();
			}
			timelineObjects.Clear();
			timelineObjects = null;

			if (!ok)
			{
				return null;
			}

			var image = m_imageDrawingDevice.GetImage();
			return image;
		}
	}

	/// <summary>
	/// Filled on the UI thread; Ok is written by the worker and read in JobFinished.
	/// </summary>
	internal class CreateFileImageAsyncParams
	{
		public IDocument DrawingDocument;
		public ThumbnailDescriptor ThumbnailDescriptor;
		public CreateFileImageCompletedHandler CompletedHandler;
		public ICreateFileImageClientObject ClientObject;
		public bool Ok;
	}

	internal class CreateMemoryImageAsyncParams
	{
		public IDocument DrawingDocument;
		public ThumbnailDescriptor ThumbnailDescriptor;
		public CreateMemoryImageCompletedHandler CompletedHandler;
		public ICreateMemoryImageClientObject ClientObject;
		public IImage Image;
	}
}
