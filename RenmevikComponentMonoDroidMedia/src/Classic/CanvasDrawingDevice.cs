/*
 * Implements the drawing-device interface in immediate mode on an Android Canvas handed to the
 * constructor. Shape and text calls are forwarded to a DrawingCanvas, and images are decoded and
 * drawn at once. Clipping, group and video drawing members do nothing, and several tree members
 * return null or fixed values. BeginDrawing must come first: it maps the viewBox onto the viewPort
 * and creates the DrawingCanvas. PushTransform and PopTransform keep two stacks in step with
 * canvas Save and Restore, and text calls read the scale on top of one of them. EndDrawing
 * releases the DrawingCanvas and disposes the canvas.
 */
using Renmevik.Component.MediaCore;
using Renmevik.Component.Media;
using Renmevik.Common;

using Renmevik.Math;

using System;
using System.Collections.Generic;
using System.Linq;

using Android.Graphics;


namespace Renmevik.Component.MonoDroidMedia.Classic
{
    public class CanvasDrawingDevice : DisposableObject, IDrawingDevice
	{
        /// <summary>
        /// Owned by the device from construction. EndDrawing disposes it and sets it to null, so
        /// one device covers a single Begin/End pass.
        /// </summary>
        private Android.Graphics.Canvas m_canvas;
        private DrawingCanvas m_drawingCanvas;

        private Rect2 m_viewPort;
        private Rect2 m_viewBox;

        /// <summary>
        /// The two stacks are pushed and popped together. The matrix stack holds the accumulated
        /// transform, and the scale stack holds the accumulated horizontal scale that text drawing
        /// and measuring read.
        /// </summary>
        private Stack<Matrix3> m_matrixStack;
        private Stack<double> m_scaleStack;

        public CanvasDrawingDevice (Android.Graphics.Canvas canvas, Rect2 viewPort, Rect2 viewBox)
        {
            m_canvas = canvas;
            m_viewPort = viewPort;
            m_viewBox = viewBox;

            m_matrixStack = new Stack<Matrix3>();
            m_scaleStack = new Stack<double>();
        }

        protected override void DisposeDerived()
        {
      }

        #region IDrawingDevice Members

        public IGroupVisualObject RootVisualObject
        {
            get { return null; }
        }

        public void AddVisualObjectToParent(IVisualObject visualObjectToAdd, IGroupVisualObject parent)
        {
   }

        public void RemoveVisualObjectFromParent(IVisualObject visualObjectToRemove, IGroupVisualObject parent)
        {
        }

        /// <summary>
        /// Reports every object as attached, since drawing goes straight to the canvas and no
        /// object tree is kept.
        /// </summary>
        public bool IsVisualObjectAddedToParent(IVisualObject visualObject, IGroupVisualObject parent)
        {
            return true;
        }

        public bool BeginDrawing()
        {
            // Clearing first discards any entries left by an earlier pass that did not end with
            // balanced pops.
            m_scaleStack.Clear();
            m_matrixStack.Clear();

            Rect2 viewBox = m_viewBox;
            Rect2 viewPort = m_viewPort;           

            int width = (int)System.Math.Round(viewPort.Width);
            int height = (int)System.Math.Round(viewPort.Height);
            m_drawingCanvas = new DrawingCanvas(m_canvas);           

			if (viewBox.IsValid && viewPort.IsValid && viewBox.Width != 0 && viewBox.Height != 0)
			{
                // Example: an 800x600 viewPort over a 400x300 viewBox gives scaleX 2 and scaleY 2.
                // Only scaleX goes on the scale stack, so with non-uniform scaling, text uses the
                // horizontal factor.
                double scaleX = viewPort.Width / viewBox.Width;
                double scaleY = viewPort.Height / viewBox.Height;

                Matrix3 t1 = Matrix3.Translate(viewPort[0]);
                Matrix3 s1 = Matrix3.Scale(scaleX, scaleY);
                Matrix3 t2 = Matrix3.Translate(-viewBox[0]);

                // Composed from the translation removing the viewBox origin, the scale, and the
                // translation to the viewPort origin. It is concatenated onto the canvas matrix so
                // that later drawing is given in viewBox units.
                Matrix3 total = t2 * s1 * t1;
                Android.Graphics.Matrix transform = DrawingDevice.Matrix3ToMatrix(total);
                m_canvas.Concat(transform);

                m_scaleStack.Push(scaleX);
                m_matrixStack.Push(total);
                return true;
            }

			// Reached when either rectangle is invalid or the viewBox has zero width or height,
			// which would divide by zero above. Otherwise the method always returns true.
			throw new MediaComponentException("ImageDrawingDevice: invalid viewBox or viewPort");
		}

        public void EndDrawing()
        {
            // Removes the base entries pushed by BeginDrawing. If PushTransform calls were
            // unbalanced, the extra entries stay until the next BeginDrawing clears them.
            m_scaleStack.Pop();
            m_matrixStack.Pop();

            m_drawingCanvas.Destroy();
            m_drawingCanvas = null;

            m_canvas.Dispose();
            m_canvas = null;
        }

        public void PushTransform(IGroupVisualObject groupVisualObject, Matrix3 transform)
        {
            // Only transform[0,0] feeds the scale: for example, a top scale of 2 and a transform
            // with 0.5 there pushes 1. An identity transform reuses the top matrix instead of
            // multiplying.
            bool isIdentity = (transform == Matrix3.Identity());
            double scale = transform[0, 0];
            double globalScale = scale;

            if (m_scaleStack.Count > 0)
            {
                globalScale = scale * m_scaleStack.Peek();
            }

            Matrix3 newMatrix;

            if (m_matrixStack.Count > 0)
            {
                Matrix3 topMatrix = m_matrixStack.Peek();
                if (!isIdentity)
                {
                    newMatrix = (transform * topMatrix);
                }
                else
                {
                    newMatrix = topMatrix;
                }
            }
            else
            {
                newMatrix = transform;
            }

            m_scaleStack.Push(globalScale);
            m_matrixStack.Push(newMatrix);

            if (m_canvas != null)
            {
                m_canvas.Save();
                // The canvas receives only the local transform, because its own matrix already
                // holds everything concatenated before. This Save pairs with the Restore in
                // PopTransform.
                Android.Graphics.Matrix matrix = DrawingDevice.Matrix3ToMatrix(transform);
                m_canvas.Concat(matrix);
            }
        }

        public void PopTransform(IGroupVisualObject groupVisualObject)
        {
            // Must mirror a PushTransform: popping more than was pushed empties the stacks, and
            // Stack.Pop then throws.
            m_scaleStack.Pop();
            m_matrixStack.Pop();

            if (m_canvas != null)
            {
                m_canvas.Restore();               
            }
        }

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

        public void DrawImage(IImageVisualObject imageVisualObject, Rect2 srcRect, Rect2 destRect)
        {
            // Expects an ImageDescriptorVisualObject as created by CreateImageVisualObject. The
            // file at its path is decoded on every call.
            ImageDescriptorVisualObject imageDescriptorVisualObject = (imageVisualObject as ImageDescriptorVisualObject);
            string path = imageDescriptorVisualObject.Path;
            
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            Bitmap bitmap = null;

            try
            {
                BitmapFactory.Options options = new BitmapFactory.Options();
                options.InPreferredConfig = Bitmap.Config.Argb8888;
                // Decode exceptions are swallowed, and a null bitmap skips drawing, so a missing
                // or unreadable file draws nothing.
                bitmap = BitmapFactory.DecodeFile(path, options);
            }
            catch (Exception)
            {
            }

            if(bitmap == null)
            {
                return;
            }

            var srcBitmapRect = new Android.Graphics.Rect(0, 0, bitmap.Width, bitmap.Height);
            // Corners are truncated to int, e.g. P00 (10.7, 5.2) becomes (10, 5), and the whole
            // bitmap is stretched into this rectangle.
            var destBitmapRect = new Android.Graphics.Rect((int)destRect.P00.X, (int)destRect.P00.Y, (int)destRect.P11.X, (int)destRect.P11.Y);

            this.m_canvas.DrawBitmap(bitmap, srcBitmapRect, destBitmapRect, null);
            // The bitmap lives only for this call; recycling frees its pixel memory right after
            // the draw.
            bitmap.Recycle();
            bitmap.Dispose();
            bitmap = null;
        }

        public bool DrawVideo(IVideoVisualObject videoVisualObject, long start, long end, long position, Rect2 srcRect, Rect2 destRect)
        {
            return true;
        }

        public void DrawLiveVideo(ILiveVideoVisualObject liveVideoVisualObject, Rect2 srcRect, Rect2 destRect, VideoOrientation orientation)
        {
        }

        public void DrawLine(IShapeVisualObject shapeVisualObject, Vector2 p0, Vector2 p1, Model.Drawing.LineAttribute lineAttribute)
        {
            m_drawingCanvas.DrawLine(p0, p1, lineAttribute);
        }

        public void DrawRectangle(IShapeVisualObject shapeVisualObject, Rect2 rect, Model.Drawing.LineAttribute lineAttribute, Model.Drawing.FillAttribute fillAttribute)
        {
            m_drawingCanvas.DrawRectangle(rect, lineAttribute, fillAttribute);
        }

        public void DrawEllipse(IShapeVisualObject shapeVisualObject, Vector2 center, double radiusX, double radiusY, Model.Drawing.LineAttribute lineAttribute, Model.Drawing.FillAttribute fillAttribute)
        {
            m_drawingCanvas.DrawEllipse(center, radiusX, radiusY, lineAttribute, fillAttribute);
        }

        public void DrawArc(IShapeVisualObject shapeVisualObject, Vector2 center, double radius, double startAngle, double endAngle, Model.Drawing.LineAttribute lineAttribute, Model.Drawing.FillAttribute fillAttribute)
        {
            m_drawingCanvas.DrawArc(center, radius, startAngle, endAngle, lineAttribute, fillAttribute);
        }

        public void DrawPolyline(IShapeVisualObject shapeVisualObject, List<Vector2> points, Model.Drawing.LineAttribute lineAttribute, Model.Drawing.FillAttribute fillAttribute, bool close)
        {
            m_drawingCanvas.DrawPolyline(points, lineAttribute, fillAttribute, close);
        }

        public void DrawText(ITextVisualObject textVisualObject, string text, Vector2 p, Vector2 textBoxSize, double angle, Model.Drawing.TextAttribute textAttribute, bool editable)
        {
            // Peek needs at least the entry pushed by BeginDrawing; called before it, the empty
            // stack throws.
            double scale = m_scaleStack.Peek();
            m_drawingCanvas.DrawText(text, p, textBoxSize, angle, textAttribute, scale, editable);
        }

        public TextRectDescriptor MeasureText(ITextVisualObject textVisualObject, string text, Vector2 p, Vector2 textBoxSize, double angle, Model.Drawing.TextAttribute textAttribute, bool editable)
        {
            double scale = m_scaleStack.Peek();        
            return m_drawingCanvas.MeasureText(text, p, textBoxSize, angle, textAttribute, scale, editable);
        }

        public void HideVisualObject(IVisualObject visualObject)
        {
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

        /// <summary>
        /// Only image and video objects are created, each with a fresh GUID string as its id. The
        /// other Create methods return null.
        /// </summary>
        public IImageVisualObject CreateImageVisualObject(string path)
        {
            string id = this.GenerateId();
            return new ImageDescriptorVisualObject(id, path);
        }

        public IVideoVisualObject CreateVideoVisualObject(IVideoTimelineObject videoTimelineObject)
        {
            string id = this.GenerateId();
            return new VideoDescriptorVisualObject(id, videoTimelineObject.MediaDescriptor);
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

        #region Private Members
        private string GenerateId()
        {
            return Guid.NewGuid().ToString();
        }
        #endregion
    }
}
