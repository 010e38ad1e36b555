/*
 * Renders a drawing document offscreen into an Android bitmap sized to the view box manager's view
 * port. SetViewBoxManager must be called first. BeginDrawing then builds a fresh ARGB bitmap and
 * canvas and wraps them in a CanvasDrawingDevice. Shape, text, image and transform calls are
 * forwarded to that inner device, while videos are drawn here by pulling one frame from the media
 * file. EndDrawing disposes the inner device, and GetImage passes the finished bitmap to the
 * caller.
 */
using Renmevik.Component.MediaCore;
using Renmevik.Component.Media;
using Renmevik.Common;

using Renmevik.Math;

using System;
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.Media;


namespace Renmevik.Component.MonoDroidMedia.Classic
{
    /// <summary>
    /// Draws a drawing document into a bitmap the size of the view box manager's view port (a
    /// thumbnail): each BeginDrawing starts a new transparent bitmap and draws on it through a
    /// CanvasDrawingDevice; videos are drawn as their frame at the drawing position, read from
    /// the media. GetImage hands out the last bitmap drawn.
    /// </summary>
    public class ImageDrawingDevice : DisposableObject, IImageDrawingDevice
    {
        private Context m_context;
        private IViewBoxManager m_viewBoxManager;
        /// <summary>
        /// Bitmap being drawn or last drawn. This object owns it and recycles it until GetImage
        /// hands it out and sets the field to null.
        /// </summary>
        private Bitmap m_bitmap;
        /// <summary>
        /// Canvas over m_bitmap, set only between BeginDrawing and EndDrawing; DrawVideo draws on
        /// it directly.
        /// </summary>
        private Canvas m_canvas;
        /// <summary>
        /// Inner device created by each BeginDrawing and disposed in EndDrawing. Every forwarding
        /// method needs it non-null, so those methods may only be called between the two.
        /// </summary>
        private CanvasDrawingDevice m_canvasDrawingDevice;

        public ImageDrawingDevice(Context context)
        {
            m_context = context;
        }

        protected override void DisposeDerived()
        {
            // Disposes an inner device that is still present when disposal happens between
            // BeginDrawing and EndDrawing.
            if (m_canvasDrawingDevice != null)
            {
                m_canvasDrawingDevice.Dispose();
                m_canvasDrawingDevice = null;
            }
            // Only a bitmap not yet taken by GetImage is recycled here; one already handed out
            // belongs to its ImageWrapper.
            if (m_bitmap != null)
            {
                m_bitmap.Recycle();
                m_bitmap = null;
            }
        }

        #region IImageDrawingDevice Members

        public void SetViewBoxManager(IViewBoxManager viewBoxManager)
        {
            m_viewBoxManager = viewBoxManager;
        }

        /// <summary>
        /// The bitmap drawn last, as an image the caller owns; null before any drawing.
        /// </summary>
        public IImage GetImage()
        {
            if (m_bitmap == null)
            {
                return null;
            }
            // Clearing the field passes ownership, so a later BeginDrawing or Dispose will not
            // recycle the returned bitmap. A second GetImage with no new drawing returns null.
            var image = new ImageWrapper(m_bitmap);
            m_bitmap = null;
            return image;
        }

        #endregion

        #region IDrawingDevice Members

        public IGroupVisualObject RootVisualObject
        {
            // Returns null, and the three methods below do nothing or report every object as
            // already added. This device draws straight to a bitmap and keeps no hierarchy of
            // visual objects.
            get { return null; }
        }

        public void AddVisualObjectToParent(IVisualObject visualObjectToAdd, IGroupVisualObject parent)
        {
        }

        public void RemoveVisualObjectFromParent(IVisualObject visualObjectToRemove, IGroupVisualObject parent)
        {
        }

        public bool IsVisualObjectAddedToParent(IVisualObject visualObject, IGroupVisualObject parent)
        {
            return true;
        }

        public bool BeginDrawing()
        {
            if (m_viewBoxManager == null)
            {
                throw new MediaComponentException("ImageDrawingDevice.BeginDrawing: no view box manager");
            }
            Rect2 viewPort = m_viewBoxManager.ViewPort;
            Rect2 viewBox = m_viewBoxManager.ViewBox;

            // The bitmap size is the view port rounded to whole pixels, so 159.6 x 90.2 gives 160
            // x 90. A port under half a pixel in either direction rounds to 0 and is rejected
            // below.
            int width = (int)System.Math.Round(viewPort.Width);
            int height = (int)System.Math.Round(viewPort.Height);
            if (width <= 0 || height <= 0)
            {
                throw new MediaComponentException("ImageDrawingDevice: invalid viewBox or viewPort");
            }

            // A previous bitmap that GetImage never collected is recycled before being replaced.
            if (m_bitmap != null)
            {
                m_bitmap.Recycle();
            }
            m_bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            m_canvas = new Canvas(m_bitmap);

            // The bitmap starts at the port's origin.
            var bitmapViewPort = new Rect2(0, 0, viewPort.Width, viewPort.Height);
            // The inner device gets the unrounded port size together with the view box, not the
            // rounded bitmap size.
            m_canvasDrawingDevice = new CanvasDrawingDevice(m_canvas, bitmapViewPort, viewBox);
            // The result of the inner BeginDrawing is passed on unchanged.
            return m_canvasDrawingDevice.BeginDrawing();
        }

        public void EndDrawing()
        {
            // Ends drawing, then disposes and drops the inner device and the canvas. The bitmap
            // stays in m_bitmap for GetImage.
            m_canvasDrawingDevice.EndDrawing();
            m_canvasDrawingDevice.Dispose();
            m_canvasDrawingDevice = null;
            m_canvas = null;
        }

        public void PushTransform(IGroupVisualObject groupVisualObject, Matrix3 transform)
        {
            m_canvasDrawingDevice.PushTransform(groupVisualObject, transform);
        }

        public void PopTransform(IGroupVisualObject groupVisualObject)
        {
            m_canvasDrawingDevice.PopTransform(groupVisualObject);
        }

        /// <summary>
        /// Group, clipping and video composition calls are accepted and ignored, so clip rectangles
        /// have no effect on the bitmap.
        /// </summary>
        public void DrawGroup(IGroupVisualObject groupVisualObject)
        {
        }

        public void PushClipping(IGroupVisualObject groupVisualObject, Rect2 clipViewPort, Rect2 clipViewBox)
        {
        }

        public void PopClipping(IGroupVisualObject groupVisualObject)
        {
        }

        public void BeginDrawGroup(IGroupVisualObject groupVisualObject)
        {
        }

        public void EndDrawGroup(IGroupVisualObject groupVisualObject)
        {
        }

        public void BeginDrawVideoComposition(IVideoCompositionVisualObject videoCompositionVisualObject, long start, long end, Rect2 destRect)
        {
        }

        public void EndDrawVideoComposition(IVideoCompositionVisualObject videoCompositionVisualObject)
        {
        }

        /// <summary>
        /// Images, shapes, text and transforms go straight to the inner device; unlike videos, they
        /// need no extra work here.
        /// </summary>
        public void DrawImage(IImageVisualObject imageVisualObject, Rect2 srcRect, Rect2 destRect)
        {
            m_canvasDrawingDevice.DrawImage(imageVisualObject, srcRect, destRect);
        }

        /// <summary>
        /// Draws the video's frame nearest before position (100 ns units) into destRect; a video
        /// whose media cannot be read is left out.
        /// </summary>
        public bool DrawVideo(IVideoVisualObject videoVisualObject, long start, long end, long position, Rect2 srcRect, Rect2 destRect)
        {
            // Only a VideoDescriptorVisualObject, as made by CreateVideoVisualObject below,
            // carries a media descriptor. Any other video object, or one without a descriptor,
            // draws nothing and returns false.
            var videoDescriptorVisualObject = videoVisualObject as VideoDescriptorVisualObject;
            if (videoDescriptorVisualObject == null || videoDescriptorVisualObject.MediaDescriptor == null)
            {
                return false;
            }
            // Only the first path of the normal preview source is read.
            MediaPathList mediaPathList = videoDescriptorVisualObject.MediaDescriptor.GetMediaPath(PreviewSource.Normal);
            if (mediaPathList == null || mediaPathList.IsMedialess)
            {
                return false;
            }

            Bitmap frame = null;
            MediaMetadataRetriever retriever = null;
            try
            {
                retriever = AndroidComponentsFactory.CreateMediaMetadataRetrieverFor(mediaPathList.GetPath(0));
                // position is in 100 ns units and GetFrameAtTime takes microseconds, hence the
                // division by 10: 25,000,000 (2.5 s) asks for 2,500,000 µs. Negative positions are
                // clamped to 0, and ClosestSync returns the sync frame nearest that time.
                frame = retriever.GetFrameAtTime(System.Math.Max(0, position) / 10, Option.ClosestSync);
            }
            catch (Exception exception)
            {
                // A failure to open or decode the media is logged and treated as no frame, so the
                // caller sees false instead of an exception.
                Logger.LogError("ImageDrawingDevice.DrawVideo: " + exception.Message);
            }
            finally
            {
                // The retriever is released in every case, including after an exception.
                if (retriever != null)
                {
                    retriever.Release();
                }
            }
            if (frame == null)
            {
                return false;
            }

            var srcBitmapRect = new Android.Graphics.Rect(0, 0, frame.Width, frame.Height);
            // destRect corners are truncated to whole pixels, so (10.7, 20.2)-(110.9, 80.5)
            // becomes (10, 20)-(110, 80). The whole frame is scaled to fill that rectangle, with
            // no paint.
            var destBitmapRect = new Android.Graphics.Rect((int)destRect.P00.X, (int)destRect.P00.Y, (int)destRect.P11.X, (int)destRect.P11.Y);
            m_canvas.DrawBitmap(frame, srcBitmapRect, destBitmapRect, null);
            // The frame is used once and recycled at once, so its memory is not held between
            // calls.
            frame.Recycle();
            return true;
        }

        public void DrawLiveVideo(ILiveVideoVisualObject liveVideoVisualObject, Rect2 srcRect, Rect2 destRect, VideoOrientation orientation)
        {
        }

        public void DrawLine(IShapeVisualObject shapeVisualObject, Vector2 p0, Vector2 p1, Model.Drawing.LineAttribute lineAttribute)
        {
            m_canvasDrawingDevice.DrawLine(shapeVisualObject, p0, p1, lineAttribute);
        }

        public void DrawRectangle(IShapeVisualObject shapeVisualObject, Rect2 rect, Model.Drawing.LineAttribute lineAttribute, Model.Drawing.FillAttribute fillAttribute)
        {
            m_canvasDrawingDevice.DrawRectangle(shapeVisualObject, rect, lineAttribute, fillAttribute);
        }

        public void DrawEllipse(IShapeVisualObject shapeVisualObject, Vector2 center, double radiusX, double radiusY, Model.Drawing.LineAttribute lineAttribute, Model.Drawing.FillAttribute fillAttribute)
        {
            m_canvasDrawingDevice.DrawEllipse(shapeVisualObject, center, radiusX, radiusY, lineAttribute, fillAttribute);
        }

        public void DrawArc(IShapeVisualObject shapeVisualObject, Vector2 center, double radius, double startAngle, double endAngle, Model.Drawing.LineAttribute lineAttribute, Model.Drawing.FillAttribute fillAttribute)
        {
            m_canvasDrawingDevice.DrawArc(shapeVisualObject, center, radius, startAngle, endAngle, lineAttribute, fillAttribute);
        }

        public void DrawPolyline(IShapeVisualObject shapeVisualObject, List<Vector2> points, Model.Drawing.LineAttribute lineAttribute, Model.Drawing.FillAttribute fillAttribute, bool close)
        {
            m_canvasDrawingDevice.DrawPolyline(shapeVisualObject, points, lineAttribute, fillAttribute, close);
        }

        public void DrawText(ITextVisualObject textVisualObject, string text, Vector2 p, Vector2 textBoxSize, double angle, Model.Drawing.TextAttribute textAttribute, bool editable)
        {
            m_canvasDrawingDevice.DrawText(textVisualObject, text, p, textBoxSize, angle, textAttribute, editable);
        }

        public TextRectDescriptor MeasureText(ITextVisualObject textVisualObject, string text, Vector2 p, Vector2 textBoxSize, double angle, Model.Drawing.TextAttribute textAttribute, bool editable)
        {
            return m_canvasDrawingDevice.MeasureText(textVisualObject, text, p, textBoxSize, angle, textAttribute, editable);
        }

        /// <summary>
        /// Does nothing, since nothing drawn here is kept as an object.
        /// </summary>
        public void HideVisualObject(IVisualObject visualObject)
        {
        }

        #endregion

        #region IVisualObjectFactory Members

        public IGroupVisualObject CreateGroupVisualObject()
        {
            // This factory returns null for group, shape and text objects; only images and videos
            // get objects.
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
            // Each call gets a new GUID string as its id, so two objects made for the same path
            // are distinct.
            return new ImageDescriptorVisualObject(Guid.NewGuid().ToString(), path);
        }

        public IVideoVisualObject CreateVideoVisualObject(IVideoTimelineObject videoTimelineObject)
        {
            // The object carries the timeline object's media descriptor, which DrawVideo reads
            // later. A null videoTimelineObject throws here.
            return new VideoDescriptorVisualObject(Guid.NewGuid().ToString(), videoTimelineObject.MediaDescriptor);
        }

        public IVideoCompositionVisualObject CreateVideoCompositionVisualObject(IVideoCompositionTimelineObject videoCompositionTimelineObject)
        {
            return null;
        }

        public ILiveVideoVisualObject CreateLiveVideoVisualObject(string captureDevicePath, VideoOrientation orientation)
        {
            return null;
        }

        #endregion
    }
}
