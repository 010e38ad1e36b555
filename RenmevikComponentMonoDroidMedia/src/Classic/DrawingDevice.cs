/*
 * Frames run in a fixed order: BeginDrawing checks the view box manager, attaches the drawing
 * view, locks and clears its canvas, opens a CanvasDrawingDevice and seeds two stacks with the
 * view box to view port mapping and with the view port as clip. Draw calls follow, and EndDrawing
 * posts the canvas and drops the per-frame state. Shapes, text and images pass straight to the
 * canvas device; transforms and clips are also mirrored on the device's own stacks so video views
 * can be placed in container pixels. The factory half creates video elements and visual objects
 * and initialises their timeline objects under each object's lock.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.Math;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.MonoDroidMedia.Classic
{
    /// <summary>
    /// The classic (canvas) drawing device, drawing argument and visual object factory of the
    /// generic core player on the surface types other than OpenGL. It keeps the visual objects
    /// in a retained tree of GroupVisualObjects under its root. Every frame the drawings are
    /// drawn afresh through a CanvasDrawingDevice on the canvas of a transparent drawing view
    /// (a TextureView, or a SurfaceView for that surface type) that it puts over the
    /// composition container, mapped from the view box manager's view box to its view port;
    /// videos are not drawn but shown by their elements' own views (from a view provider in the
    /// same container), which it places at each video's rectangle, under the drawing view.
    /// </summary>
    public class DrawingDevice : DisposableObject, IDrawingDevice, IVisualObjectFactory
    {
        #region Private members

        private ICompositionView m_compositionView;
        private VideoPlayerType m_videoPlayerType;
        private VideoSurfaceType m_videoSurfaceType;

        private GroupVisualObject m_rootVisualObject;

        /// <summary>
        /// The container the drawing view currently sits in; it is compared on every frame to
        /// notice when the composition view has moved to another container.
        /// </summary>
        private ViewGroup m_container;
        private IDrawingView m_drawingView;
        /// <summary>
        /// Canvas and canvas device are set only between a successful BeginDrawing and EndDrawing,
        /// and the forwarding draw calls need them.
        /// </summary>
        private Canvas m_canvas;
        private CanvasDrawingDevice m_canvasDrawingDevice;
        /// <summary>
        /// Shared by the providers of every plain video element created here; composition elements
        /// get separate provider data for each track instead.
        /// </summary>
        private SingletonTextureViewProviderData m_videoViewProviderData = new SingletonTextureViewProviderData();

        // The transforms and clip rectangles in the container's pixels, as the canvas has them.
        private Stack<Matrix3> m_matrixStack = new Stack<Matrix3>();
        private Stack<Rect2> m_clipStack = new Stack<Rect2>();

        #endregion Private members

        #region Constructor

        public DrawingDevice(ICompositionView compositionView, VideoPlayerType videoPlayerType, VideoSurfaceType videoSurfaceType)
        {
            m_compositionView = compositionView;
            m_videoPlayerType = videoPlayerType;
            m_videoSurfaceType = videoSurfaceType;
            // The root gets a fresh GUID id, like every other group this device creates.
            m_rootVisualObject = new GroupVisualObject(GenerateId());
        }

        #endregion Constructor

        protected override void DisposeDerived()
        {
            // The drawing view is removed from its container only if it is still a child, then
            // destroyed; the root group is disposed last.
            if (m_drawingView != null)
            {
                if (m_container != null && m_container.IndexOfChild(m_drawingView.View) >= 0)
                {
                    m_container.RemoveView(m_drawingView.View);
                }
                m_drawingView.Destroy();
                m_drawingView = null;
            }
            m_container = null;
            m_rootVisualObject.Dispose();
        }

        public VideoPlayerType VideoPlayerType
        {
            get { return m_videoPlayerType; }
        }

        public VideoSurfaceType VideoSurfaceType
        {
            get { return m_videoSurfaceType; }
        }

        /// <summary>
        /// The view the drawings are drawn on; null until a frame was drawn in a container.
        /// </summary>
        public IDrawingView DrawingView
        {
            get { return m_drawingView; }
        }

        /// <summary>
        /// Renmevik matrices transform row vectors (p * M, translation in the last row); an
        /// Android matrix transforms column vectors (M * p, translation in the last column), so
        /// its values are the transpose.
        /// </summary>
        public static Android.Graphics.Matrix Matrix3ToMatrix(Matrix3 matrix3)
        {
            var values = new float[9];
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    // Element (column, row) goes to Android position row * 3 + column: a
                    // translation (tx, ty) held in matrix3[2,0] and matrix3[2,1] lands in
                    // values[2] and values[5], Android's MTRANS_X and MTRANS_Y.
                    values[row * 3 + column] = (float)matrix3[column, row];
                }
            }
            var matrix = new Android.Graphics.Matrix();
            matrix.SetValues(values);
            return matrix;
        }

        #region IDrawingDevice Members

        public IGroupVisualObject RootVisualObject
        {
            get { return m_rootVisualObject; }
        }

        public void AddVisualObjectToParent(IVisualObject visualObjectToAdd, IGroupVisualObject parent)
        {
            // Parents that are not this device's GroupVisualObject, and null children, are ignored
            // silently; this is what happens to shapes and texts, whose factory methods return
            // null.
            GroupVisualObject parentGroup = parent as GroupVisualObject;
            if (visualObjectToAdd == null || parentGroup == null)
            {
                return;
            }
            parentGroup.AddChild(visualObjectToAdd);
        }

        public void RemoveVisualObjectFromParent(IVisualObject visualObjectToRemove, IGroupVisualObject parent)
        {
            GroupVisualObject parentGroup = parent as GroupVisualObject;
            if (visualObjectToRemove == null || parentGroup == null)
            {
                return;
            }
            // Only a child that was really removed is hidden, which moves a video's view to the
            // invisible rectangle.
            if (parentGroup.RemoveChild(visualObjectToRemove))
            {
                HideVisualObject(visualObjectToRemove);
            }
        }

        public bool IsVisualObjectAddedToParent(IVisualObject visualObject, IGroupVisualObject parent)
        {
            GroupVisualObject parentGroup = parent as GroupVisualObject;
            // A null or foreign parent gives false; unlike the animation detection device, there
            // is no query for any parent.
            return parentGroup != null && parentGroup.ContainsChild(visualObject);
        }

        /// <summary>
        /// Draws nothing (false) while there is no container, no valid view box or no canvas.
        /// </summary>
        public bool BeginDrawing()
        {
            IViewBoxManager viewBoxManager = m_compositionView != null ? m_compositionView.ViewBoxManager : null;
            if (viewBoxManager == null)
            {
                return false;
            }
            Rect2 viewPort = viewBoxManager.ViewPort;
            Rect2 viewBox = viewBoxManager.ViewBox;
            // A zero-sized view box would divide by zero in the scale below, so such frames are
            // skipped.
            if (!viewBox.IsValid || !viewPort.IsValid || viewBox.Width == 0 || viewBox.Height == 0)
            {
                return false;
            }
            // The view has to be in the container before its canvas can be locked.
            if (!AttachDrawingView())
            {
                return false;
            }

            m_canvas = m_drawingView.LockCanvas();
            if (m_canvas == null)
            {
                return false;
            }
            // Clear mode wipes the previous frame's drawings to transparent so the video views
            // under the drawing view show through.
            m_canvas.DrawColor(Android.Graphics.Color.Transparent, PorterDuff.Mode.Clear);

            m_canvasDrawingDevice = new CanvasDrawingDevice(m_canvas, viewPort, viewBox);
            m_canvasDrawingDevice.BeginDrawing();

            // The same mapping as the canvas's: view box to view port.
            Matrix3 t1 = Matrix3.Translate(viewPort[0]);
            // Row vectors apply t2 first: with a view box at (100,50) of size 200 by 100 and a
            // view port at (0,0) of size 400 by 200, the point (150,75) goes to (50,25), then to
            // (100,50), and t1 leaves it there.
            Matrix3 s1 = Matrix3.Scale(viewPort.Width / viewBox.Width, viewPort.Height / viewBox.Height);
            Matrix3 t2 = Matrix3.Translate(-viewBox[0]);
            m_matrixStack.Clear();
            m_clipStack.Clear();
            // These bottom entries stay for the whole frame: the mapping under every group
            // transform and the view port as the widest clip.
            m_matrixStack.Push(t2 * s1 * t1);
            m_clipStack.Push(viewPort);
            return true;
        }

        /// <summary>
        /// The canvas is posted before the canvas device ends (which releases it).
        /// </summary>
        public void EndDrawing()
        {
            // Does nothing when no frame was opened, as after a BeginDrawing that returned false.
            if (m_canvasDrawingDevice == null)
            {
                return;
            }
            m_drawingView.UnlockCanvasAndPost(m_canvas);
            m_canvasDrawingDevice.EndDrawing();
            m_canvasDrawingDevice.Dispose();
            // With canvas and canvas device null again, MeasureText falls back to a canvas of its
            // own until the next frame.
            m_canvasDrawingDevice = null;
            m_canvas = null;
            m_matrixStack.Clear();
            m_clipStack.Clear();
        }

        public void PushTransform(IGroupVisualObject groupVisualObject, Matrix3 transform)
        {
            // Row vectors apply the group's own transform first and the enclosing one after: a
            // translate by (10,0) under a plain scale of 2 takes (0,0) to (10,0) and then to
            // (20,0). Each push needs one matching pop so this stack and the canvas device's stay
            // in step.
            m_matrixStack.Push(transform * m_matrixStack.Peek());
            m_canvasDrawingDevice.PushTransform(groupVisualObject, transform);
        }

        public void PopTransform(IGroupVisualObject groupVisualObject)
        {
            m_matrixStack.Pop();
            m_canvasDrawingDevice.PopTransform(groupVisualObject);
        }

        public void PushClipping(IGroupVisualObject groupVisualObject, Rect2 clipViewPort, Rect2 clipViewBox)
        {
            // The clip is mapped with the current matrix into container pixels and intersected
            // with the enclosing clip, so a nested clip can only narrow what is visible.
            Rect2 clipRect = TransformToContainer(clipViewPort);
            m_clipStack.Push(Rect2.Intersection(clipRect, m_clipStack.Peek()));
            m_canvasDrawingDevice.PushClipping(groupVisualObject, clipViewPort, clipViewBox);
        }

        public void PopClipping(IGroupVisualObject groupVisualObject)
        {
            m_clipStack.Pop();
            m_canvasDrawingDevice.PopClipping(groupVisualObject);
        }

        public void BeginDrawGroup(IGroupVisualObject groupVisualObject)
        {
        }

        public void EndDrawGroup(IGroupVisualObject groupVisualObject)
        {
        }

        public void BeginDrawVideoComposition(IVideoCompositionVisualObject videoCompositionVisualObject, long start, long end, Rect2 destRect)
        {
            IVideoElementComposition videoElementComposition = videoCompositionVisualObject.VideoElementComposition;
            if (videoElementComposition != null)
            {
                // The frame is opened on the element composition before its range and rectangle
                // are set; EndDrawVideoComposition closes it with EndFrame.
                videoElementComposition.BeginFrame();
                videoElementComposition.SetCompositionRange(start, end);
                // It receives the current clip in container pixels, the view box, the
                // untransformed rectangle and the current matrix.
                videoElementComposition.SetCompositionRect(m_clipStack.Peek(), m_compositionView.ViewBoxManager.ViewBox, destRect, m_matrixStack.Peek());
            }
        }

        public void EndDrawVideoComposition(IVideoCompositionVisualObject videoCompositionVisualObject)
        {
            IVideoElementComposition videoElementComposition = videoCompositionVisualObject.VideoElementComposition;
            if (videoElementComposition != null)
            {
                videoElementComposition.EndFrame();
            }
        }

        public void DrawImage(IImageVisualObject imageVisualObject, Rect2 srcRect, Rect2 destRect)
        {
            m_canvasDrawingDevice.DrawImage(imageVisualObject, srcRect, destRect);
        }

        /// <summary>
        /// Places the video's view at its rectangle, clipped by the clip in force; a track
        /// first tells its composition its range and rectangle.
        /// </summary>
        public bool DrawVideo(IVideoVisualObject videoVisualObject, long start, long end, long position, Rect2 srcRect, Rect2 destRect)
        {
            IVideoVisualObjectInternal videoVisualObjectInternal = videoVisualObject as IVideoVisualObjectInternal;
            // Returns false when there is no internal video element to place; nothing is drawn for
            // such an object.
            if (videoVisualObjectInternal == null || videoVisualObjectInternal.VideoElement == null)
            {
                return false;
            }

            Rect2 clipRect = m_clipStack.Peek();
            IVideoTrackVisualObject videoTrackVisualObject = videoVisualObject as IVideoTrackVisualObject;
            // A track first reports its range and rectangle, keyed by its Id, to its composition
            // element; position and source rectangle are not used on this device.
            if (videoTrackVisualObject != null && videoTrackVisualObject.VideoElementComposition != null)
            {
                videoTrackVisualObject.VideoElementComposition.SetTrackRange(videoVisualObject.Id, start, end);
                videoTrackVisualObject.VideoElementComposition.SetTrackRect(videoVisualObject.Id, destRect, clipRect, m_matrixStack.Peek());
            }

            IInternalVideoElement videoElement = videoVisualObjectInternal.VideoElement;
            // When the element's view is anchored elsewhere, it moves into this container and the
            // drawing view is brought back to the top so the drawings stay over the video.
            if (videoElement.Anchor != m_container)
            {
                videoElement.Anchor = m_container;
                KeepDrawingViewOnTop();
            }
            Rect2 rect = TransformToContainer(destRect);
            // The full rectangle and its visible part are passed separately: with the mapping
            // traced in BeginDrawing, (150,75)-(250,125) becomes (100,50)-(300,150), and a clip of
            // (0,0)-(200,200) leaves (100,50)-(200,150) visible.
            videoElement.SetRect(rect, Rect2.Intersection(rect, clipRect));
            return true;
        }

        /// <summary>
        /// Live video is not shown on this device, and the factory hands out no live video visual
        /// objects either.
        /// </summary>
        public void DrawLiveVideo(ILiveVideoVisualObject liveVideoVisualObject, Rect2 srcRect, Rect2 destRect, VideoOrientation orientation)
        {
        }

        /// <summary>
        /// Shape coordinates pass through unchanged; the canvas device applies its own mapping and
        /// the transforms forwarded to it.
        /// </summary>
        public void DrawLine(IShapeVisualObject shapeVisualObject, Vector2 p0, Vector2 p1, LineAttribute lineAttribute)
        {
            m_canvasDrawingDevice.DrawLine(shapeVisualObject, p0, p1, lineAttribute);
        }

        public void DrawRectangle(IShapeVisualObject shapeVisualObject, Rect2 rect, LineAttribute lineAttribute, FillAttribute fillAttribute)
        {
            m_canvasDrawingDevice.DrawRectangle(shapeVisualObject, rect, lineAttribute, fillAttribute);
        }

        public void DrawEllipse(IShapeVisualObject shapeVisualObject, Vector2 center, double radiusX, double radiusY, LineAttribute lineAttribute, FillAttribute fillAttribute)
        {
            m_canvasDrawingDevice.DrawEllipse(shapeVisualObject, center, radiusX, radiusY, lineAttribute, fillAttribute);
        }

        public void DrawArc(IShapeVisualObject shapeVisualObject, Vector2 center, double radius, double startAngle, double endAngle, LineAttribute lineAttribute, FillAttribute fillAttribute)
        {
            m_canvasDrawingDevice.DrawArc(shapeVisualObject, center, radius, startAngle, endAngle, lineAttribute, fillAttribute);
        }

        public void DrawPolyline(IShapeVisualObject shapeVisualObject, List<Vector2> points, LineAttribute lineAttribute, FillAttribute fillAttribute, bool close)
        {
            m_canvasDrawingDevice.DrawPolyline(shapeVisualObject, points, lineAttribute, fillAttribute, close);
        }

        public void DrawText(ITextVisualObject textVisualObject, string text, Vector2 p, Vector2 textBoxSize, double angle, TextAttribute textAttribute, bool editable)
        {
            m_canvasDrawingDevice.DrawText(textVisualObject, text, p, textBoxSize, angle, textAttribute, editable);
        }

        /// <summary>
        /// Text is measured on the frame's canvas device; outside a frame, on one over a
        /// canvas of its own with the same mapping.
        /// </summary>
        public TextRectDescriptor MeasureText(ITextVisualObject textVisualObject, string text, Vector2 p, Vector2 textBoxSize, double angle, TextAttribute textAttribute, bool editable)
        {
            if (m_canvasDrawingDevice != null)
            {
                return m_canvasDrawingDevice.MeasureText(textVisualObject, text, p, textBoxSize, angle, textAttribute, editable);
            }
            // Outside a frame the mapping comes from the current view box manager, and the
            // bitmap-less canvas serves only to measure; Begin and End bracket the call as on a
            // real frame, and the using disposes the device.
            IViewBoxManager viewBoxManager = m_compositionView.ViewBoxManager;
            using (var canvasDrawingDevice = new CanvasDrawingDevice(new Canvas(), viewBoxManager.ViewPort, viewBoxManager.ViewBox))
            {
                canvasDrawingDevice.BeginDrawing();
                TextRectDescriptor textRectDescriptor = canvasDrawingDevice.MeasureText(textVisualObject, text, p, textBoxSize, angle, textAttribute, editable);
                canvasDrawingDevice.EndDrawing();
                return textRectDescriptor;
            }
        }

        /// <summary>
        /// Drawings are drawn afresh every frame, so only a video's view is to be hidden.
        /// </summary>
        public void HideVisualObject(IVisualObject visualObject)
        {
            IVideoVisualObjectInternal videoVisualObjectInternal = visualObject as IVideoVisualObjectInternal;
            if (videoVisualObjectInternal != null && videoVisualObjectInternal.VideoElement != null)
            {
                videoVisualObjectInternal.VideoElement.SetRect(SingletonTextureViewProvider.InvisibleRect, SingletonTextureViewProvider.InvisibleRect);
            }
        }

        #endregion IDrawingDevice Members

        #region IVisualObjectFactory Members

        public IGroupVisualObject CreateGroupVisualObject()
        {
            return new GroupVisualObject(GenerateId());
        }

        /// <summary>
        /// Shapes and texts keep nothing between frames, so they have no visual object.
        /// </summary>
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
            return new ImageDescriptorVisualObject(GenerateId(), path);
        }

        public IVideoVisualObject CreateVideoVisualObject(IVideoTimelineObject videoTimelineObject)
        {
            // Element, visual object and Init are all built under the timeline object's own lock.
            lock (videoTimelineObject.LockObject)
            {
                IVideoTrackTimelineObject videoTrackTimelineObject = videoTimelineObject as IVideoTrackTimelineObject;
                if (videoTrackTimelineObject != null)
                {
                    // A track's element is one of its composition element's two.
                    IGenericVideoTimelineObject parentGenericVideoTimelineObject = videoTrackTimelineObject.ParentVideoCompositionTimelineObject as IGenericVideoTimelineObject;
                    // The parent composition must already hold its ClassicCompositionVideoElement,
                    // so the composition's visual object has to be created before any of its
                    // tracks.
                    ClassicCompositionVideoElement parentVideoElement = parentGenericVideoTimelineObject.VideoElement as ClassicCompositionVideoElement;
                    ClassicVideoElement trackVideoElement = parentVideoElement.CreateTrackVideoElement(videoTrackTimelineObject.Id);
                    ClassicVideoTrackVisualObject videoTrackVisualObject = new ClassicVideoTrackVisualObject(
                        videoTrackTimelineObject.Id,
                        videoTrackTimelineObject.ParentVideoCompositionTimelineObject.VideoCompositionVisualObject,
                        parentVideoElement,
                        trackVideoElement);
                    // Init for a track takes only the visual object, while the other branches also
                    // hand over the element.
                    videoTrackTimelineObject.Init(videoTrackVisualObject);
                    return videoTrackVisualObject;
                }

                // Any video timeline object that is not a track must be an
                // IGenericVideoTimelineObject; otherwise the direct cast throws
                // InvalidCastException.
                IGenericVideoTimelineObject genericVideoTimelineObject = (IGenericVideoTimelineObject)videoTimelineObject;
                if (genericVideoTimelineObject.HasMedia)
                {
                    // Plain videos share m_videoViewProviderData through their providers; the
                    // context comes from the composition container and is null while there is
                    // none.
                    ClassicVideoElement videoElement = new ClassicVideoElement(Context, new SingletonTextureViewProvider(m_videoViewProviderData));
                    ClassicVideoVisualObject videoVisualObject = new ClassicVideoVisualObject(videoTimelineObject.Id, videoElement);
                    videoVisualObject.VideoOrientation = genericVideoTimelineObject.VideoOrientation;
                    genericVideoTimelineObject.Init(videoElement, videoVisualObject);
                    return videoVisualObject;
                }

                // Without media the object still gets an element and a visual object, which
                // show nothing.
                Glx.MedialessVideoElement medialessVideoElement = new Glx.MedialessVideoElement();
                Glx.MedialessVideoVisualObject medialessVideoVisualObject = new Glx.MedialessVideoVisualObject(videoTimelineObject.Id);
                medialessVideoVisualObject.VideoOrientation = genericVideoTimelineObject.VideoOrientation;
                genericVideoTimelineObject.Init(medialessVideoElement, medialessVideoVisualObject);
                return medialessVideoVisualObject;
            }
        }

        public IVideoCompositionVisualObject CreateVideoCompositionVisualObject(IVideoCompositionTimelineObject videoCompositionTimelineObject)
        {
            lock (videoCompositionTimelineObject.LockObject)
            {
                IGenericVideoTimelineObject genericVideoTimelineObject = (IGenericVideoTimelineObject)videoCompositionTimelineObject;
                // A composition without media is refused with an exception, unlike a plain video
                // without media.
                if (!genericVideoTimelineObject.HasMedia)
                {
                    throw new MediaComponentException("DrawingDevice.CreateVideoCompositionVisualObject: !genericVideoTimelineObject.HasMedia");
                }

                // Each track shows in a view of its own.
                ClassicCompositionVideoElement compositionVideoElement = new ClassicCompositionVideoElement(Context,
                    new SingletonTextureViewProvider(new SingletonTextureViewProviderData()),
                    new SingletonTextureViewProvider(new SingletonTextureViewProviderData()));
                ClassicVideoCompositionVisualObject videoCompositionVisualObject = new ClassicVideoCompositionVisualObject(
                    videoCompositionTimelineObject.Id, compositionVideoElement, videoCompositionTimelineObject);
                try
                {
                    // If Init or the track loop throws, both new objects are disposed before the
                    // exception is rethrown, so neither is left undisposed.
                    genericVideoTimelineObject.Init(compositionVideoElement, videoCompositionVisualObject);

                    // Some tracks may already be known, with their ranges.
                    for (int k = 0; k < videoCompositionTimelineObject.ChildCount; k++)
                    {
                        ITimelineObject child = videoCompositionTimelineObject.GetChild(k);
                        // Tracks already on the timeline object get their ranges now, keyed by id.
                        compositionVideoElement.SetTrackRange(child.Id, child.Start, child.End);
                    }
                }
                catch (Exception)
                {
                    videoCompositionVisualObject.Dispose();
                    compositionVideoElement.Dispose();
                    throw;
                }
                return videoCompositionVisualObject;
            }
        }

        public ILiveVideoVisualObject CreateLiveVideoVisualObject(string captureDevicePath, VideoOrientation orientation)
        {
            return null;
        }

        #endregion IVisualObjectFactory Members

        #region Private methods

        private Context Context
        {
            get
            {
                // Null when there is no composition view or its container is not a ViewGroup.
                ViewGroup container = m_compositionView != null ? m_compositionView.CompositionContainer as ViewGroup : null;
                return container != null ? container.Context : null;
            }
        }

        /// <summary>
        /// Puts the drawing view into the composition container (moving it when the container
        /// changed); false without a container.
        /// </summary>
        private bool AttachDrawingView()
        {
            ViewGroup container = m_compositionView.CompositionContainer as ViewGroup;
            if (container == null)
            {
                return false;
            }
            // Nothing is done when the view already sits in this container; otherwise it is
            // removed from the old container, created once if missing and added to the new one, so
            // the same view moves with the container.
            if (container == m_container && m_drawingView != null)
            {
                return true;
            }
            if (m_drawingView != null && m_container != null && m_container.IndexOfChild(m_drawingView.View) >= 0)
            {
                m_container.RemoveView(m_drawingView.View);
            }
            if (m_drawingView == null)
            {
                // SurfaceView players draw on a DrawingSurfaceView and all other surface types on
                // a DrawingTextureView; since the view is created once, the choice holds for the
                // device's whole life.
                if (m_videoSurfaceType == VideoSurfaceType.SurfaceView)
                {
                    m_drawingView = new DrawingSurfaceView(container.Context);
                }
                else
                {
                    m_drawingView = new DrawingTextureView(container.Context);
                }
            }
            m_container = container;
            m_container.AddView(m_drawingView.View);
            return true;
        }

        private void KeepDrawingViewOnTop()
        {
            // BringToFront reorders the view among the container's children, so a video view just
            // anchored there lies under it.
            m_drawingView.View.BringToFront();
            m_drawingView.FixZOrder();
        }

        private Rect2 TransformToContainer(Rect2 rect)
        {
            // Only the rectangle's two corners are mapped with the current matrix into container
            // pixels.
            Matrix3 matrix = m_matrixStack.Peek();
            return new Rect2(rect[0] * matrix, rect[1] * matrix);
        }

        // This is just used to enforce unique ids
        private string GenerateId()
        {
            return Guid.NewGuid().ToString();
        }

        #endregion Private methods
    }
}
