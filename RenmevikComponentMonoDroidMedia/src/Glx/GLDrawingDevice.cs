/*
 * Implements a 2D drawing device on OpenGL ES 2.0 for Android, and also acts as the factory for
 * the GL-backed visual objects it draws. A frame runs BeginDrawing, then nested
 * PushTransform/PopTransform and PushClipping/PopClipping calls around Draw* calls, then
 * EndDrawing. BeginDrawing builds base stack entries from the view box and surface viewport stored
 * by SetView. Two parallel matrix stacks are kept: one maps logical coordinates to OpenGL clip
 * space and is mirrored into a shared 16-float array handed to the shape, image, text and video
 * draw calls; the other maps to surface pixels and places scissor rectangles. Shader programs are
 * created lazily by BeginDrawing and dropped by ReleaseGlObjects. Glyphs come from the font
 * manager, and shape and text geometry is cached on each visual object.
 */
using System;
using Android.Opengl;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Renmevik.Common;
using Renmevik.Math;
using Renmevik.Model.Drawing;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.Component.MonoDroidMedia.Classic;


namespace Renmevik.Component.MonoDroidMedia.Glx
{
    /// <summary>
    /// Implements the device, GL device and factory interfaces in one instance, so every object it
    /// creates receives the same IGlObjectManager and is drawn by this device.
    /// </summary>
    public class GlDrawingDevice : DisposableObject, IDrawingDevice, IGlDrawingDevice, IVisualObjectFactory
    {
        private IGroupVisualObject m_rootVisualObject;

        private ICompositionView m_compositionView;
        /// <summary>
        /// Column-major 4x4 form of the top of m_matrixStack. FillGlMatrix rewrites it in place on
        /// each begin, end, push and pop. The same array instance is passed to every draw call and
        /// returned by GlMatrix, so holders of the reference see later updates without asking
        /// again.
        /// </summary>
        private float[] m_glMatrix = new float[16];

        /// <summary>
        /// Pixel rectangle of the rendering surface and the logical rectangle shown in it. Both are
        /// read only by BeginDrawing, so a SetView call takes effect at the start of the next
        /// frame.
        /// </summary>
        private Rect2 m_surfaceViewPort;
        private Rect2 m_viewBox;
        /// <summary>
        /// OpenGL normalized device coordinates, covering -1 to 1 on both axes as an origin corner
        /// plus a 2-by-2 size.
        /// </summary>
        private static Rect2 OpenGlViewPort = new Rect2(-1, -1, 2, 2);//This is a square

        /// <summary>
        /// Maps logical coordinates to OpenGL clip space. Each PushTransform pushes the composed
        /// matrix, so the top is always the full transform for the current group.
        /// </summary>
        private Stack<Matrix3> m_matrixStack;
        /// <summary>
        /// Parallel stack mapping logical coordinates to surface pixels, with y mirrored about the
        /// viewport center. PushClipping reads it to place scissor rectangles.
        /// </summary>
        private Stack<Matrix3> m_physMatrixStack;
        /// <summary>
        /// The top holds the product of the x-scale entries pushed so far, starting from the view
        /// box scale.
        /// </summary>
        private Stack<double> m_scaleStack; // for handling line width and row height
        /// <summary>
        /// Pixel clip rectangles. The base entry pushed by BeginDrawing must stay at the bottom so
        /// that PopClipping can always Peek something to restore.
        /// </summary>
        private Stack<Rect2> m_clipStack;


        /// <summary>
        /// Shader programs created on first use in BeginDrawing and released by ReleaseGlObjects.
        /// The mono and color texture programs are the same class, built with a true or false flag.
        /// </summary>
        private FlatShadedProgram m_flatShadedProgram;
        private DashedLineProgram m_dashedLineProgram;

        private Texture2dColorProgram m_texture2dMonoProgram;
        private Texture2dColorProgram m_texture2dColorProgram;
        private GlFontManager m_fontManager;

        /// <summary>
        /// Handed unchanged to every visual object the factory methods create; its player clock
        /// drives new video elements.
        /// </summary>
        private IGlObjectManager m_glObjectManager;

        private double ConstCharSpace;
        /// <summary>
        /// Only allocates the empty stacks. SetGlObjectManager, SetFontManager and SetView must run
        /// before drawing or creating objects, because those paths dereference the stored
        /// references.
        /// </summary>
        public GlDrawingDevice(ICompositionView compositionView)
        {
            m_compositionView = compositionView;

            m_matrixStack = new Stack<Matrix3>();
            m_physMatrixStack = new Stack<Matrix3>();

            m_scaleStack = new Stack<double>();
            m_clipStack = new Stack<Rect2>();

        }
        #region IDisposable Member
        protected override void DisposeDerived()
        {
        }
        #endregion

        #region IGlDrawingDevice

        public void SetGlObjectManager(IGlObjectManager glObjectManager)
        {

            m_glObjectManager = glObjectManager;
        }

        public void SetFontManager(GlFontManager fontManager)
        {

            m_fontManager = fontManager;
        }

        /// <summary>
        /// Only stores the rectangles; the matrices are not rebuilt until BeginDrawing.
        /// </summary>
        public void SetView(Rect2 surfaceViewPort, Rect2 viewBox)
        {
            m_surfaceViewPort = surfaceViewPort;
            m_viewBox = viewBox;
        }

        /// <summary>
        /// Releases each shader program and nulls its field, so the next BeginDrawing builds fresh
        /// ones. A second call does nothing, because null fields are skipped.
        /// </summary>
        public void ReleaseGlObjects()
        {
            if (m_flatShadedProgram != null)
            {
                m_flatShadedProgram.release();
                m_flatShadedProgram = null;
            }
            if (m_dashedLineProgram != null)
            {
                m_dashedLineProgram.release();
                m_dashedLineProgram = null;
            }
            if (m_texture2dMonoProgram != null)
            {
                m_texture2dMonoProgram.release();
                m_texture2dMonoProgram = null;
            }

            if (m_texture2dColorProgram != null)
            {
                m_texture2dColorProgram.release();
                m_texture2dColorProgram = null;
            }

        }

        public Context Context
        {
            get
            {
                // Returns null when there is no view, no container, or the container is not an
                // Android ViewGroup. The video factory methods pass this value on unchanged.
                if (m_compositionView == null)
                {
                    return null;
                }
                if (m_compositionView.CompositionContainer == null)
                {
                    return null;
                }
                ViewGroup viewGroup = m_compositionView.CompositionContainer as ViewGroup;
                if (viewGroup == null)
                {
                    return null;
                }
                return viewGroup.Context;
            }
        }
        public float[] GlMatrix
        {
            get
            {
                return m_glMatrix;
            }
        }
        #endregion
        #region IDrawingDevice Interface

        #region IVisualObject Related

        // The RootGroupVisualObject of the device corresponds to the root visual object
        // of the composition. We should add new visual objects by using the following methods
        public IGroupVisualObject RootVisualObject
        {
            get
            {
                return m_rootVisualObject;
            }
        }

        public void AddVisualObjectToParent(IVisualObject visualObjectToAdd, IGroupVisualObject parent)
        {

        }

        public void RemoveVisualObjectFromParent(IVisualObject visualObjectToRemove, IGroupVisualObject parent)
        {

        }
        public bool IsVisualObjectAddedToParent(IVisualObject visualObject, IGroupVisualObject parent)
        {
            return false;
        }
        #endregion

        #region Start / End Drawing

        /// <summary>
        /// Prepares a frame. It creates any missing programs, clears all four stacks and pushes one
        /// base entry on each, so transforms or clips left over from an earlier frame never leak
        /// in. It returns true on both paths.
        /// </summary>
        public bool BeginDrawing()
        {
            if (m_flatShadedProgram == null)
            {
                m_flatShadedProgram = new FlatShadedProgram();
            }
            if (m_dashedLineProgram == null)
            {
                m_dashedLineProgram = new DashedLineProgram();
            }
            if (m_texture2dMonoProgram == null)
            {
                m_texture2dMonoProgram = new Texture2dColorProgram(true);
            }
            if (m_texture2dColorProgram == null)
            {
                m_texture2dColorProgram = new Texture2dColorProgram(false);
            }

            m_scaleStack.Clear();
            m_matrixStack.Clear();
            m_physMatrixStack.Clear();
            m_clipStack.Clear();

            // Real mappings are built only for a valid view box with non-zero size. Otherwise
            // identity matrices, scale 1 and a unit clip rectangle are pushed, so later Peek calls
            // still find an entry.
            Rect2 viewBox = m_viewBox;
            Rect2 surfaceViewPort = m_surfaceViewPort;
            Rect2 openGlViewPort = OpenGlViewPort;
            if (viewBox.IsValid && openGlViewPort.IsValid && viewBox.Width != 0 && viewBox.Height != 0)
            {
                // Example: a view box of {0, 0, 720, 576} gives hScale = 2/720 and vScale = 2/576.
                double hScale = openGlViewPort.Width / viewBox.Width;
                double vScale = openGlViewPort.Height / viewBox.Height;
                Matrix3 flip = Matrix3.Scale(1, -1);
                Matrix3 tr = Matrix3.Translate(openGlViewPort[0]);
                Matrix3 sc = Matrix3.Scale(hScale, vScale);
                Matrix3 vr = Matrix3.Translate(-viewBox[0]);

                // Points are row vectors multiplied on the left, so the factors apply left to
                // right: shift by the view box origin, scale into the 2-by-2 square, move the
                // origin to -1, then flip y. With the example box, (0, 0) becomes (-1, 1) and
                // (720, 576) becomes (1, -1), so the logical top-left lands at the GL top-left.
                Matrix3 matrix = vr * sc * tr * flip;


                // We define a physical drawing coordinate system in pixel
                // Coordinates are from 0 to surfaceViewPort.Width or surfaceViewPort.Height;
                double hScalePhys = surfaceViewPort.Width / viewBox.Width;
                // Uses the same view box scaling, but into surface pixels. An example surface of
                // {0, 0, 720, 576} with the box above gives a scale of 1 on both axes.
                double vScalePhys = surfaceViewPort.Height / viewBox.Height;
                Vector2 center = surfaceViewPort.Center;
                // Mirrors y about the surface center so rows count from the bottom, as glScissor
                // expects. With center (360, 288), logical (0, 0) goes through -center to (-360,
                // -288), the flip to (-360, 288), then +center to pixel (0, 576).
                Matrix3 revFlipCenter = Matrix3.Translate(-center) * Matrix3.Scale(1, -1) * Matrix3.Translate(center);
                Matrix3 trPhys = Matrix3.Translate(surfaceViewPort[0]);
                Matrix3 scPhys = Matrix3.Scale(hScalePhys, vScalePhys);
                Matrix3 physMatrix = vr * scPhys * trPhys * revFlipCenter;

                // Only the horizontal factor is kept for line width and row height, so a
                // non-uniform view box uses its x scale.
                m_scaleStack.Push(hScale);
                m_matrixStack.Push(matrix);
                m_physMatrixStack.Push(physMatrix);
                FillGlMatrix(m_glMatrix, matrix);

                // P.e. {0, 0, 720, 576} (This is used for clipping)
                Rect2 clipRect = surfaceViewPort.Scale(1, -1);
                m_clipStack.Push(clipRect);

                return true;
            }
            m_scaleStack.Push(1);
            m_matrixStack.Push(Matrix3.Identity());
            m_physMatrixStack.Push(Matrix3.Identity());

            FillGlMatrix(m_glMatrix, Matrix3.Identity());

            m_clipStack.Push(new Rect2(0, 0, 1, 1));
            return true;
        }

        /// <summary>
        /// Closes a frame. It lets the font manager update its glyph textures, then, when only the
        /// base entries remain, pops them and resets the GL matrix to identity. The clip stack is
        /// left as it is; the next BeginDrawing clears it.
        /// </summary>
        public void EndDrawing()
        {
            List<int> textureIdsToRelease = new List<int>();

            m_fontManager.UpdateTextures(textureIdsToRelease);

            // Getting rid of the transform from the VOs specified beneath the composition
            if (m_scaleStack.Count == 1)
            {
                m_scaleStack.Pop();
                m_matrixStack.Pop();
                m_physMatrixStack.Pop();

                FillGlMatrix(m_glMatrix, Matrix3.Identity());
            }
            else
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        #region Visual Object Rendering

        /// <summary>
        /// Composes the group transform with the current one. With row vectors, transform * current
        /// applies the group's local transform first and the parent's after it. The scale pushed is
        /// transform[0, 0] times the current scale: a group scaling by 2 under a base of 2/720
        /// pushes 4/720. Rotation terms in that entry are taken as they are.
        /// </summary>
        public void PushTransform(IGroupVisualObject groupVisualObject,
                                   Matrix3 transform)
        {
            // An identity transform reuses the current matrices and skips two matrix
            // multiplications.
            bool isIdentity = transform == Matrix3.Identity();
            double newScale = transform[0, 0];
            double currentScale = newScale;
            if (m_scaleStack.Count > 0)
            {
                currentScale = newScale * m_scaleStack.Peek();
            }

            Matrix3 newPhysMatrix;
            Matrix3 currentMatrix;
            if (m_matrixStack.Count > 0)
            {
                // Do not apply a transformation of identity: matrix operations are expensive
                Matrix3 current = m_matrixStack.Peek();
                Matrix3 currentPhys = m_physMatrixStack.Peek();
                if (!isIdentity)
                {
                    currentMatrix = transform * current;
                    newPhysMatrix = transform * currentPhys;
                }
                else
                {
                    currentMatrix = current;
                    newPhysMatrix = currentPhys;
                }
            }
            else
            {
                // With no base entry from BeginDrawing, the group transform alone becomes both the
                // GL mapping and the physical mapping.
                currentMatrix = transform;
                newPhysMatrix = transform;
            }
            m_scaleStack.Push(currentScale);
            m_matrixStack.Push(currentMatrix);
            m_physMatrixStack.Push(newPhysMatrix);
            FillGlMatrix(m_glMatrix, currentMatrix);
        }

        /// <summary>
        /// Must pair with an earlier PushTransform, since Pop on an empty stack throws. The GL
        /// matrix falls back to the new top, or to identity when the stack is empty.
        /// </summary>
        public void PopTransform(IGroupVisualObject groupVisualObject)
        {
            m_scaleStack.Pop();
            m_matrixStack.Pop();
            m_physMatrixStack.Pop();
            if (m_matrixStack.Count == 0)
            {
                FillGlMatrix(m_glMatrix, Matrix3.Identity());
            }
            else
            {
                FillGlMatrix(m_glMatrix, m_matrixStack.Peek());
            }
        }

        /// <summary>
        /// Embeds the 3x3 row-vector affine matrix in a 4x4 array. Writing m row by row gives
        /// OpenGL's column-major layout for the equivalent column-vector matrix. The translation in
        /// m's third row lands in elements 12 and 13, and m[2, 2] becomes the w term.
        /// </summary>
        private void FillGlMatrix(float[] glMatrix, Matrix3 m)
        {
            glMatrix[0] = (float)m[0, 0];
            glMatrix[1] = (float)m[0, 1];
            glMatrix[2] = 0;
            glMatrix[3] = (float)m[0, 2];

            glMatrix[4] = (float)m[1, 0];
            glMatrix[5] = (float)m[1, 1];
            glMatrix[6] = 0;
            glMatrix[7] = (float)m[1, 2];

            // This fix the Z-Sorting problem.
            glMatrix[8] = 0;
            glMatrix[9] = 0;
            // Element 10 negates the incoming z, and elements 2, 6 and 14 keep x and y from
            // feeding into z.
            glMatrix[10] = -1;
            glMatrix[11] = 0;

            glMatrix[12] = (float)m[2, 0];
            glMatrix[13] = (float)m[2, 1];
            glMatrix[14] = 0;
            glMatrix[15] = (float)m[2, 2];
        }

        /// <summary>
        /// Maps the clip viewport corners through the physical matrix into surface pixels, records
        /// the resulting rectangle and sets the GL scissor box to it. The scissor box becomes this
        /// rectangle alone; it is not intersected with the enclosing clip.
        /// </summary>
        public void PushClipping(IGroupVisualObject groupVisualObject,
                                  Rect2 clipViewPort, Rect2 clipViewBox)
        {
            Vector2 P0 = clipViewPort[0];
            Vector2 P1 = clipViewPort[1];
            // Needs a physical matrix on the stack, which BeginDrawing provides.
            Matrix3 currentTransform = m_physMatrixStack.Peek();
            Vector2 Q0 = P0 * currentTransform;
            Vector2 Q1 = P1 * currentTransform;

            Rect2 clipRect = new Rect2(Q0, Q1);
            m_clipStack.Push(clipRect);


            // The initial position of the scissor box is the same as the viewport rectangle position
            Rect2 unmirroredClipRect = clipRect.UnMirror();
            // Because the physical matrix flips y, Q0 may lie above Q1. The unmirrored rectangle
            // supplies the lower-left corner and the size, each truncated to int for glScissor.
            GLES20.GlEnable(GLES20.GlScissorTest);
            GLES20.GlScissor((int)(unmirroredClipRect.P00.X), (int)(unmirroredClipRect.P00.Y),
                             (int)(unmirroredClipRect.Width), (int)(unmirroredClipRect.Height));
        }

        /// <summary>
        /// Pops the innermost clip and reapplies the one beneath it. The Peek after Pop relies on
        /// the base entry from BeginDrawing still being on the stack.
        /// </summary>
        public void PopClipping(IGroupVisualObject groupVisualObject)
        {
            m_clipStack.Pop();
            Rect2 currentClipRect = m_clipStack.Peek();
            Rect2 unmirroredClipRect = currentClipRect.UnMirror();
            GLES20.GlScissor((int)(unmirroredClipRect.P00.X), (int)(unmirroredClipRect.P00.Y),
                             (int)(unmirroredClipRect.Width), (int)(unmirroredClipRect.Height));
            // Scissoring is turned off only once the base entry is the current one; nested clips
            // keep clipping to the restored outer rectangle.
            if (m_clipStack.Count <= 1)
            {
                GLES20.GlDisable(GLES20.GlScissorTest);
            }
        }

        public void BeginDrawGroup(IGroupVisualObject groupVisualObject)
        {
        }

        public void EndDrawGroup(IGroupVisualObject groupVisualObject)
        {
        }

        /// <summary>
        /// Hands the composition its time range and its geometry: the full GL viewport, the device
        /// view box, the destination rectangle and the current logical-to-GL matrix. BeginFrame
        /// runs first, and EndDrawVideoComposition ends the frame. Objects without a composition
        /// are skipped on both sides.
        /// </summary>
        public void BeginDrawVideoComposition(IVideoCompositionVisualObject videoCompositionVisualObject,
                                               long start, long end, Rect2 destRect)
        {
            Rect2 clipViewBox = m_viewBox;
            Rect2 clipViewPort = OpenGlViewPort;
            IVideoElementComposition videoElementComposition = videoCompositionVisualObject.VideoElementComposition;
            if (videoElementComposition != null)
            {
                videoElementComposition.BeginFrame();
                videoElementComposition.SetCompositionRange(start, end);
                Matrix3 currentMatrix = m_matrixStack.Peek();
                videoElementComposition.SetCompositionRect(clipViewPort, clipViewBox, destRect, currentMatrix);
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
            // The GlVideoElement represents the image, the bounding box encloses the image
            GlImageVisualObject glImageVisualObject = imageVisualObject as GlImageVisualObject;

            //Image cropping is not supported yet.

            GlQuadList2d glQuadList2d = glImageVisualObject.CreateOrUpdateShape2d(destRect);


            // A null quad list means nothing is ready to draw, so the call returns quietly.
            // Otherwise the image is drawn with the color texture program and the current GL
            // matrix.
            if (glQuadList2d == null)
            {
                return;
            }

            glQuadList2d.Draw(m_texture2dColorProgram, m_glMatrix);
        }

        /// <summary>
        /// Track objects forward their range, destination and the current clip and GL matrix to the
        /// parent composition, keyed by the visual object's id. Objects of neither GL video type
        /// return false. Plain video objects draw themselves at destRect with the shared GL matrix
        /// and return true.
        /// </summary>
        public bool DrawVideo(IVideoVisualObject videoVisualObject, long start, long end,
                              long position, Rect2 srcRect, Rect2 destRect)
        {
            GlVideoVisualObject glVideoVisualObject = videoVisualObject as GlVideoVisualObject;
            GlVideoTrackVisualObject glVideoTrackVisualObject = videoVisualObject as GlVideoTrackVisualObject;

            if (glVideoTrackVisualObject != null)
            {
                IVideoElementComposition videoElementComposition = glVideoTrackVisualObject.VideoElementComposition;
                if (videoElementComposition != null)
                {
                    Matrix3 currentMatrix = m_matrixStack.Peek();

                    // This is the value used when no clip rectangle is on the stack.
                    Rect2 currentClipRect = new Rect2(false);
                    if (m_clipStack.Count > 0)
                    {
                        currentClipRect = m_clipStack.Peek();
                    }

                    videoElementComposition.SetTrackRange(videoVisualObject.Id, start, end);
                    videoElementComposition.SetTrackRect(videoVisualObject.Id, destRect, currentClipRect, currentMatrix);
                }
            }
            else if (glVideoVisualObject == null)
            {
                return false;
            }

            glVideoVisualObject.Draw(destRect, m_glMatrix);

            return true;
        }


        public void DrawLiveVideo(ILiveVideoVisualObject liveVideoVisualObject, Rect2 srcRect,
                                   Rect2 destRect, VideoOrientation orientation)
        {
        }

        /// <summary>
        /// Draws only when the attribute has a stroke and a positive thickness. The line geometry
        /// is created once per visual object and reused. SetLineAttribute returns the style: 1
        /// selects the flat program, 2 the dashed program, and any other value draws nothing.
        /// </summary>
        public void DrawLine(IShapeVisualObject shapeVisualObject, Vector2 p0, Vector2 p1,
                              LineAttribute lineAttribute)
        {

            GlShapeVisualObject glShapeVisualObject = shapeVisualObject as GlShapeVisualObject;
            if (IsValid(lineAttribute))
            {
                if (glShapeVisualObject.Shape2d == null)
                {
                    glShapeVisualObject.Shape2d = new GlLine2d();
                }
                GlLine2d glLine2d = glShapeVisualObject.Shape2d as GlLine2d;

                int style = glShapeVisualObject.SetLineAttribute(lineAttribute);

                glLine2d.SetLine(p0, p1);
                if (style == 1)
                {
                    glLine2d.Draw(m_flatShadedProgram, m_glMatrix);
                }
                else if (style == 2)
                {
                    glLine2d.Draw(m_dashedLineProgram, m_glMatrix);
                }

            }
        }
        /// <summary>
        /// The fill is drawn before the outline, so the border lies on top. Fill and outline
        /// geometry are cached separately, in FilledShape2d and Shape2d, and each is skipped when
        /// its attribute is invalid. Both use the flat program.
        /// </summary>
        public void DrawRectangle(IShapeVisualObject shapeVisualObject, Rect2 rect,
                                   LineAttribute lineAttribute, FillAttribute fillAttribute)
        {
            GlShapeVisualObject glShapeVisualObject = shapeVisualObject as GlShapeVisualObject;

            if (IsValid(fillAttribute))
            {
                if (glShapeVisualObject.FilledShape2d == null)
                {
                    glShapeVisualObject.FilledShape2d = new GlFilledRect2d();
                }
                GlFilledRect2d glFilledRect2d = glShapeVisualObject.FilledShape2d as GlFilledRect2d;

                glShapeVisualObject.SetFillAttribute(fillAttribute);
                glFilledRect2d.SetRect(rect);
                glFilledRect2d.Draw(m_flatShadedProgram, m_glMatrix);
            }

            if (IsValid(lineAttribute))
            {
                if (glShapeVisualObject.Shape2d == null)
                {
                    glShapeVisualObject.Shape2d = new GlRect2d();
                }
                GlRect2d glRect2d = glShapeVisualObject.Shape2d as GlRect2d;

                glShapeVisualObject.SetLineAttribute(lineAttribute);
                glRect2d.SetRect(rect);
                glRect2d.Draw(m_flatShadedProgram, m_glMatrix);
            }
        }
        /// <summary>
        /// Draws the outline when the line attribute is valid, reusing the ellipse geometry cached
        /// on the visual object.
        /// </summary>
        public void DrawEllipse(IShapeVisualObject shapeVisualObject, Vector2 center,
                                 double radiusX, double radiusY,
                                 LineAttribute lineAttribute, FillAttribute fillAttribute)
        {
            GlShapeVisualObject glShapeVisualObject = shapeVisualObject as GlShapeVisualObject;
            if (IsValid(lineAttribute))
            {
                if (glShapeVisualObject.Shape2d == null)
                {
                    glShapeVisualObject.Shape2d = new GlEllipse2d();
                }
                GlEllipse2d glEllipse2d = glShapeVisualObject.Shape2d as GlEllipse2d;

                glShapeVisualObject.SetLineAttribute(lineAttribute);
                glEllipse2d.SetEllipse(center, radiusX, radiusY);
                glEllipse2d.Draw(m_flatShadedProgram, m_glMatrix);
            }

        }
        /// <summary>
        /// Draws a filled arc when the fill attribute has a brush, reusing the filled-arc geometry
        /// cached on the visual object.
        /// </summary>
        public void DrawArc(IShapeVisualObject shapeVisualObject, Vector2 center, double radius,
                             double startAngle, double endAngle,
                             LineAttribute lineAttribute, FillAttribute fillAttribute)
        {
            GlShapeVisualObject glShapeVisualObject = shapeVisualObject as GlShapeVisualObject;
            if (IsValid(fillAttribute))
            {
                if (glShapeVisualObject.FilledShape2d == null)
                {
                    glShapeVisualObject.FilledShape2d = new GlFilledArc2d();
                }
                GlFilledArc2d glFilledArc2d = glShapeVisualObject.FilledShape2d as GlFilledArc2d;

                glShapeVisualObject.SetFillAttribute(fillAttribute);
                glFilledArc2d.SetArc(center, radius, startAngle, endAngle);
                glFilledArc2d.Draw(m_flatShadedProgram, m_glMatrix);
            }

        }
        /// <summary>
        /// Fills first with a convex-polygon shape, then strokes the polyline on top. Each geometry
        /// is cached in its own slot on the visual object.
        /// </summary>
        public void DrawPolyline(IShapeVisualObject shapeVisualObject, List<Vector2> points,
                                  LineAttribute lineAttribute, FillAttribute fillAttribute, bool close)
        {
            GlShapeVisualObject glShapeVisualObject = shapeVisualObject as GlShapeVisualObject;

            if (IsValid(fillAttribute))
            {
                if (glShapeVisualObject.FilledShape2d == null)
                {
                    glShapeVisualObject.FilledShape2d = new GlConvexPolygon2d();
                }
                GlConvexPolygon2d glConvexPolygon2d = glShapeVisualObject.FilledShape2d as GlConvexPolygon2d;
                glShapeVisualObject.SetFillAttribute(fillAttribute);
                glConvexPolygon2d.SetPoints(points);
                glConvexPolygon2d.Draw(m_flatShadedProgram, m_glMatrix);

            }

            if (IsValid(lineAttribute))
            {
                if (glShapeVisualObject.Shape2d == null)
                {
                    glShapeVisualObject.Shape2d = new GlPolyline2d();
                }
                GlPolyline2d glPolyline2d = glShapeVisualObject.Shape2d as GlPolyline2d;
                glShapeVisualObject.SetLineAttribute(lineAttribute);
                // Closing copies the list and appends the first point, leaving the caller's list
                // untouched: A, B, C becomes A, B, C, A. A list with one point or none is passed
                // on unchanged.
                glPolyline2d.SetPoints(close && points.Count > 1 ? new List<Vector2>(points) { points[0] } : points);
                glPolyline2d.Draw(m_flatShadedProgram, m_glMatrix);
            }
        }

        /// <summary>
        /// Rebuilds the glyph quads only when the text, position or attribute has changed;
        /// otherwise it redraws the cached quad map. Null or empty text, non-GL objects and a
        /// failed descriptor request all draw nothing.
        /// </summary>
        public void DrawText(ITextVisualObject textVisualObject, string text,
                                Vector2 pos, Vector2 textBoxSize, double angle,
                                TextAttribute textAttribute, bool editable)
        {
            GlTextVisualObject glTextVisualObject;

            glTextVisualObject = textVisualObject as GlTextVisualObject;

            if (text == null)
            {
                return;
            }
            if(text.Length == 0)
            {
                return;
            }
            if (glTextVisualObject == null)
            {
                return;
            }

            // The cached map is drawn as it is. The shared GL matrix already holds the current
            // transform, so a moved parent group needs no rebuild.
            if (!glTextVisualObject.IsDirty(text, pos, textAttribute))
            {
                glTextVisualObject.Shape2d.Draw(m_texture2dMonoProgram, m_texture2dColorProgram, m_glMatrix);
                return;
            }

            List<CharDescriptor> charDescriptors = new List<CharDescriptor>();
            bool ok = m_fontManager.RequestCharDescriptors(text, false, charDescriptors);
            if (!ok)
            {
                return;
            }

            if (glTextVisualObject.Shape2d == null)
            {
                glTextVisualObject.Shape2d = new GlMultiTextureQuadListMap();
            }
            Vector2 pos2 = pos;
            // pos2 and textBoxSize may be adjusted through ref. The rebuilt quads are laid out
            // from pos2, but the original pos is what gets stored for the dirty check.
            DrawingCanvas.UpdatePositionAndTextBoxSize(text, ref pos2, ref textBoxSize, textAttribute, false);
            // Compute the box before the horizontal alignement is performed
            Rect2 computedRect = ComputeBoundingBox(charDescriptors, textAttribute);
            
            computedRect = computedRect.Shift(pos2);


            // Horizontal alignment moves the start left by half or all of the measured width. For
            // example, a 100-wide centered line starts 50 units left of pos2.
            Vector2 T = new Vector2(0, 0);
            if (textAttribute.HorizontalAlignment == HorizontalAlignment.Center)
            {
                T.X = -computedRect.Width * 0.5;
            }
            else if (textAttribute.HorizontalAlignment == HorizontalAlignment.Right)
            {
                T.X = -computedRect.Width;
            }

            GlMultiTextureQuadListMap textMap = glTextVisualObject.Shape2d as GlMultiTextureQuadListMap;
            textMap.ResetCount();

            // The first pass counts quads per atlas kind and texture, so ResizeBuffers can size
            // each buffer before AddRect fills it. Both passes use the same printable,
            // non-zero-width test, so the counts match.
            for (int k = 0; k < charDescriptors.Count; k++)
            {
                CharDescriptor cd = charDescriptors[k];
                if (!cd.IsNewline)
                {
                    if (cd.IsPrintable && (cd.HasZeroWidth == false))
                    {
                        textMap.IncrementQuadCount(cd.AtlasType == FontAtlasType.Alpha8,
                                                                    cd.TextureId);

                    }
                }
            }
            textMap.ResizeBuffers();

            Vector2 P0 = pos2 + T;
            Vector2 P1 = P0;

            // Glyph rectangles are scaled by the font size, and rows advance by the size times the
            // canvas row height factor.
            double physRowHeight = textAttribute.Size;
            double physCharSpace = textAttribute.Size * ConstCharSpace;
            double rowHeightFactor = DrawingCanvas.RowHeightFactor;

            double physRowHeightFactor = physRowHeight * rowHeightFactor;

            for (int k = 0; k < charDescriptors.Count; k++)
            {
                CharDescriptor cd = charDescriptors[k];
                if (cd.IsNewline)
                {
                    // A newline moves down one row and returns x to the aligned line start,
                    // because P0 already carries the offset T.
                    P0.Y += physRowHeightFactor;
                    P1 = P0;
                }
                else if (cd.IsPrintable && (cd.HasZeroWidth == false))
                {
                    Rect2 bitmapRect = cd.GetBitmapRect(physRowHeight);
                    Rect2 layoutRect = cd.GetLayoutRect(physRowHeight);

                    bitmapRect = bitmapRect.Shift(P1);
                    layoutRect = layoutRect.Shift(P1);

                    Rect2 uv = cd.UVRect;
                    textMap.AddRect(cd.AtlasType == FontAtlasType.Alpha8,
                                           cd.TextureId, bitmapRect, uv);
                    
                    // The pen advances by the layout width, not the bitmap width, plus the
                    // character spacing.
                    P1.X += layoutRect.Width + physCharSpace;
                }
            }
            // These values are recorded so that IsDirty can detect a change at the next call.
            glTextVisualObject.Text = text;
            glTextVisualObject.Pos = pos;

            glTextVisualObject.SetTextAttribute(textAttribute);

            textMap.UpdateBuffers();

            textMap.Draw(m_texture2dMonoProgram, m_texture2dColorProgram, m_glMatrix);

        }

        /// <summary>
        /// Returns a bounding box for the text at pos and caches it on the visual object.
        /// IsMeasureDirty is given only the text and pos, so a new attribute with the same text and
        /// position returns the cached descriptor.
        /// </summary>
        public TextRectDescriptor MeasureText(ITextVisualObject textVisualObject, string text,
                                               Vector2 pos, Vector2 textBoxSize, double angle,
                                               TextAttribute textAttribute, bool editable)
        {
            GlTextVisualObject glTextVisualObject = textVisualObject as GlTextVisualObject;

            if (glTextVisualObject == null)
            {
                // Non-GL objects get a placeholder box at pos, sized from the font size, which is
                // not cached.
                TextRectDescriptor textRectDescriptor1 = new TextRectDescriptor();
                textRectDescriptor1.BoundingBox = new Rect2(pos.X, pos.Y, (textAttribute.Size * 0.24), (textAttribute.Size * DrawingCanvas.RowHeightFactor));
                return textRectDescriptor1;
            }

            if (!glTextVisualObject.IsMeasureDirty(text, pos))
            {
                return glTextVisualObject.TextRectDescriptor;
            }
            Vector2 pos2 = pos;

            TextRectDescriptor textRectDescriptor = new TextRectDescriptor();
            Vector2 I = pos2;
            Rect2 bb = Rect2.Invalid();
            // A non-zero box width means the caller fixed the size, so the box is taken from pos
            // and textBoxSize without measuring glyphs.
            if (textBoxSize.X != 0)
            {
                bb = new Rect2(I, I + textBoxSize);
            }
            else
            {
                // Parse each character: Graphemes are interpreted
                List<CharDescriptor> charDescriptors = new List<CharDescriptor>();
                bool ok = m_fontManager.RequestCharDescriptors(text, false, charDescriptors);
                if (!ok)
                {
                    // After a failed request, the descriptor keeps its default bounding box and
                    // nothing is cached, so the next call measures again.
                    return textRectDescriptor;
                }

                // Compute the box before the horizontal alignement is performed
                bb = ComputeBoundingBox(charDescriptors, textAttribute);

                // ComputeBoundingBox works from the origin, so the box is moved to pos here.
                bb = bb.Shift(I);


                // Text longer than one character gets half the font size of extra width. With size
                // 20, the right edge moves out by 10.
                if (text.Length > 1)
                {
                    Vector2 D0 = new Vector2((textAttribute.Size * 0.5), 0);
                    bb.Expand(bb.P11 + D0);
                }

            }

            // Both axes are aligned here. Horizontally, center shifts left by half the width and
            // right by the full width.
            if (textAttribute.HorizontalAlignment != HorizontalAlignment.Left)
            {
                if (textAttribute.HorizontalAlignment == HorizontalAlignment.Center)
                {
                    bb = bb.Shift(new Vector2(-bb.Width * 0.5, 0));
                }
                else if (textAttribute.HorizontalAlignment == HorizontalAlignment.Right)
                {
                    bb = bb.Shift(new Vector2(-bb.Width, 0));
                }
            }

            // Vertically, center moves up by half the height, bottom by three quarters and
            // baseline by the full height. A 40-high box moves up 20, 30 or 40.
            if (textAttribute.VerticalAlignment != VerticalAlignment.Top)
            {
                if (textAttribute.VerticalAlignment == VerticalAlignment.Center)
                {
                    bb = bb.Shift(new Vector2(0, -bb.Height * 0.5));
                }
                else if (textAttribute.VerticalAlignment == VerticalAlignment.Bottom)
                {
                    bb = bb.Shift(new Vector2(0, -bb.Height * 0.75));
                }
                else if (textAttribute.VerticalAlignment == VerticalAlignment.Baseline)
                {
                    bb = bb.Shift(new Vector2(0, -bb.Height));
                }
            }
            
            textRectDescriptor.BoundingBox = bb;



            // The descriptor is cached on the visual object with the text and position it was
            // measured for, and returned unchanged while IsMeasureDirty reports no change.
            glTextVisualObject.SetTextRectDescriptor(textRectDescriptor, text, pos);

            return textRectDescriptor;
        }

        /// <summary>
        /// Measures glyph layout from the origin. Each printable, non-zero-width glyph's layout
        /// rectangle is moved to the pen position and its four corners are added to the box. Empty
        /// input yields one empty row at the origin, Size * RowHeightFactor high. Non-empty input
        /// with no printable glyph and no newline returns the rectangle from Rect2.Invalid
        /// unchanged.
        /// </summary>
        private Rect2 ComputeBoundingBox(List<CharDescriptor> charDescriptors, TextAttribute textAttribute)
        {
            Rect2 actualRect = Rect2.Invalid();

            Vector2 P0 = new Vector2(0, 0);
            Vector2 P1 = P0;
            double physRowHeight = textAttribute.Size;
            double physRowHeightFactor = textAttribute.Size * DrawingCanvas.RowHeightFactor;
            double physCharSpace = physRowHeight * ConstCharSpace;
            Vector2 delta = new Vector2(0, physRowHeightFactor);
            if (charDescriptors.Count == 0)
            {
                return new Rect2(P0, P0 + delta);
            }

            for (int k = 0; k < charDescriptors.Count; k++)
            {
                CharDescriptor cd = charDescriptors[k];
                if (cd.IsNewline)
                {
                    // Adds the start of the line just ended and the bottom of the new row, so
                    // blank lines still add height.
                    actualRect.Expand(P0);
                    P0.Y += physRowHeightFactor;
                    P1 = P0;
                    actualRect.Expand(P0 + delta);
                }
                else if (cd.IsPrintable && (cd.HasZeroWidth == false))
                {
                    Rect2 layoutRect = cd.GetLayoutRect(physRowHeight);

                    layoutRect = layoutRect.Shift(P1);

                    actualRect.Expand(layoutRect.P00);
                    actualRect.Expand(layoutRect.P10);
                    actualRect.Expand(layoutRect.P01);
                    actualRect.Expand(layoutRect.P11);
                    // Uses the same advance rule as DrawText, so measured and drawn widths agree.
                    P1.X += layoutRect.Width + physCharSpace;
                }
            }
            return actualRect;
        }
        #endregion

        #region Visual Objects Factory

        public void HideVisualObject(IVisualObject visualObject)
        {
            // should be called for visual objects which are not added to a parent.
        }

        public IGroupVisualObject CreateGroupVisualObject()
        {
            return null;
        }

        /// <summary>
        /// Each created object gets a fresh id and the shared GL object manager.
        /// </summary>
        public IShapeVisualObject CreateShapeVisualObject()
        {
            string shapeId = GenerateId();
            return new GlShapeVisualObject(shapeId, m_glObjectManager);
        }

        public ITextVisualObject CreateTextVisualObject()
        {
            string textId = GenerateId();
            return new GlTextVisualObject(textId, m_glObjectManager);
        }
        public IImageVisualObject CreateImageVisualObject(string path)
        {
            string imageId = GenerateId();
            return new GlImageVisualObject(imageId, path, m_glObjectManager);
        }

        public IVideoVisualObject CreateVideoVisualObject(IVideoTimelineObject videoTimelineObject)
        {
            // Creation and the Init call on the timeline object both run under that object's own
            // lock.
            lock (videoTimelineObject.LockObject)
            {
                // A track's element comes from its parent composition's element, keyed by the
                // track id, and the track draws through that composition. The parent must be a
                // generic timeline object whose element is a GlCompositionVideoElement; otherwise
                // the as casts yield null and the following calls throw.
                if (videoTimelineObject is IVideoTrackTimelineObject)
                {
                    IVideoTrackTimelineObject videoTrackTimelineObject = videoTimelineObject as IVideoTrackTimelineObject;
                    IGenericVideoTimelineObject parentGenericVideoTimelineObject = videoTrackTimelineObject.ParentVideoCompositionTimelineObject as
                        IGenericVideoTimelineObject;
                    GlCompositionVideoElement parentGlCompositionVideoElement = parentGenericVideoTimelineObject.VideoElement as GlCompositionVideoElement;
                    GlVideoElement glVideoElement = parentGlCompositionVideoElement.CreateTrackVideoElement(videoTrackTimelineObject.Id);

                    GlVideoTrackVisualObject glVideoTrackVisualObject = new GlVideoTrackVisualObject(
                                                                                                    videoTrackTimelineObject.Id,
                                                                                                    videoTrackTimelineObject.ParentVideoCompositionTimelineObject.VideoCompositionVisualObject,
                                                                                                    parentGlCompositionVideoElement,
                                                                                                    glVideoElement,
                                                                                                    m_glObjectManager);
                    videoTrackTimelineObject.Init(glVideoTrackVisualObject);
                    return glVideoTrackVisualObject;
                }
                else
                {
                    // This is a direct cast, so a timeline object that is neither a track nor
                    // generic throws InvalidCastException.
                    IGenericVideoTimelineObject genericVideoTimelineObject = (IGenericVideoTimelineObject)videoTimelineObject;
                    // With media, a GL video element is built on the device's Android context and
                    // the manager's player clock. Without media, a medialess element and visual
                    // object take its place, keeping the same id and orientation.
                    if (genericVideoTimelineObject.HasMedia)
                    {
                        GlVideoElement glVideoElement = new GlVideoElement(Context, m_glObjectManager.PlayerClock);
                        GlVideoVisualObject glVideoVisualObject = new GlVideoVisualObject(
                                                                        videoTimelineObject.Id,
                                                                        glVideoElement,
                                                                        m_glObjectManager);
                        glVideoVisualObject.VideoOrientation = genericVideoTimelineObject.VideoOrientation;
                        genericVideoTimelineObject.Init(glVideoElement, glVideoVisualObject);
                        return glVideoVisualObject;
                    }
                    else
                    {
                        MedialessVideoElement medialessVideoElement = new MedialessVideoElement();
                        MedialessVideoVisualObject medialessVideoVisualObject = new MedialessVideoVisualObject(videoTimelineObject.Id);
                        medialessVideoVisualObject.VideoOrientation = genericVideoTimelineObject.VideoOrientation;
                        genericVideoTimelineObject.Init(medialessVideoElement, medialessVideoVisualObject);
                        return medialessVideoVisualObject;
                    }
                }
            }
        }

        /// <summary>
        /// Only timeline objects with media get a composition object. Otherwise the lock is
        /// released and MediaComponentException is thrown.
        /// </summary>
        public IVideoCompositionVisualObject CreateVideoCompositionVisualObject(IVideoCompositionTimelineObject videoCompositionTimelineObject)
        {
            lock (videoCompositionTimelineObject.LockObject)
            {
                IGenericVideoTimelineObject genericVideoTimelineObject = (IGenericVideoTimelineObject)videoCompositionTimelineObject;

                if (genericVideoTimelineObject.HasMedia)
                {
                    GlCompositionVideoElement glCompositionVideoElement = new GlCompositionVideoElement(Context, m_glObjectManager.PlayerClock);
                    GlVideoCompositionVisualObject glVideoCompositionVisualObject = new GlVideoCompositionVisualObject(
                                                                                            videoCompositionTimelineObject.Id,
                                                                                            glCompositionVideoElement,
                                                                                            videoCompositionTimelineObject);
                    try
                    {
                        // If Init or the range seeding fails, the new visual object is disposed
                        // before the exception is rethrown, so no partly initialized object is
                        // returned.
                        genericVideoTimelineObject.Init(glCompositionVideoElement, glVideoCompositionVisualObject);

                        // Some tracks might already exist (and therefore the geometry is known) although
                        // the media is not known
                        for (int k = 0; k < videoCompositionTimelineObject.ChildCount; k++)
                        {
                            ITimelineObject child = videoCompositionTimelineObject.GetChild(k);
                            glCompositionVideoElement.SetTrackRange(child.Id, child.Start, child.End);
                        }
                    }
                    catch (Exception)
                    {
                        glVideoCompositionVisualObject.Dispose();
                        throw;
                    }
                    return glVideoCompositionVisualObject;
                }
            }
            throw new MediaComponentException("DrawingDevice.CreateVideoCompositionVisualObject: !genericVideoTimelineObject.HasMedia");
        }

        public ILiveVideoVisualObject CreateLiveVideoVisualObject(string captureDevicePath, VideoOrientation orientation)
        {
            return null;
        }
        #endregion

        #endregion
        #region Private Members
        /// <summary>
        /// A line is drawn only with a non-null attribute, a stroke and a thickness above zero. A
        /// zero or negative thickness skips it.
        /// </summary>
        internal static bool IsValid(LineAttribute lineAttribute)
        {
            if (lineAttribute == null)
            {
                return false;
            }
            if (lineAttribute.Stroke == null)
            {
                return false;
            }
            if (lineAttribute.StrokeThickness <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A fill needs a non-null attribute that has a brush.
        /// </summary>
        internal static bool IsValid(FillAttribute fillAttribute)
        {
            if (fillAttribute == null)
            {
                return false;
            }
            if (fillAttribute.FillBrush == null)
            {
                return false;
            }
            return true;
        }
        // This is just used to enforce unique ids
        private string GenerateId()
        {
            // Returns a new GUID string on every call.
            return Guid.NewGuid().ToString();
        }
        #endregion
    }
}
