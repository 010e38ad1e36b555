/*
 * Lets the user draw a Measure shape by dragging. Mouse down creates the shape with both points at
 * the press position, mouse move drags its second anchor, and mouse up either commits it and hands
 * it to the selection tool or rolls it back. m_shape holds the shape in progress and drives
 * IsWorking. The handlers are attached only through Activate, and Finish ends a drag early by
 * replaying a mouse up.
 */
using System;
using Renmevik.Model.Drawing;
using Renmevik.MathLib;
using Renmevik.ViewModel.DrawingTools;
using Renmevik.Model.Pixel;
using Renmevik.Model.Data;

namespace Renmevik.ViewModel.Tagger
{
    public class MeasureDrawingTool: DrawingToolBase, IDrawingTool, IBaseTextDrawingTool
    {
        #region MyRegion
        private Measure m_shape;
        /// <summary>
        /// Minimum distance between the two points, in the units of the shape's points, for the
        /// shape to be kept.
        /// </summary>
        private const double LENGTH_THRESHOLD = 0.5;
        #endregion

        #region Constructor        
        public MeasureDrawingTool()
        {
            Id = DrawingToolIdsEnum.Measure;
        }

        #endregion
        #region IDrawingTool

        public LineAttribute LineAttribute { get; set; }
        public FillAttribute FillAttribute { get; set; }
        public TextAttribute TextAttribute { get; set; }

        public DrawingToolIdsEnum Id { get; private set; }

        public void Activate(IDrawingEventSource drawingEventSource)
        {
            // Handlers are detached from the previous source first, so switching sources or
            // passing null never leaves two sources driving the tool.
            if (m_drawingEventSource != null)
            {
                m_drawingEventSource.MouseDown -= m_drawingEventSource_MouseDown;
                m_drawingEventSource.MouseUp -= m_drawingEventSource_MouseUp;
                m_drawingEventSource.MouseMove -= m_drawingEventSource_MouseMove;
            }
            m_drawingEventSource = drawingEventSource;
            if (m_drawingEventSource != null)
            {
                m_drawingEventSource.MouseDown += m_drawingEventSource_MouseDown;
                m_drawingEventSource.MouseUp += m_drawingEventSource_MouseUp;
                m_drawingEventSource.MouseMove += m_drawingEventSource_MouseMove;
            }
        }

        public void Finish()
        {
            // Replays a mouse up so that a drag in progress is committed or rolled back by the
            // usual rules; nothing happens when no shape is being drawn.
            m_drawingEventSource_MouseUp(null, CreateFinishMouseDrawingEventArgs());
            m_shape = null;
        }

        public bool IsWorking
        {
            get
            {
                return m_shape != null;
            }
        }


        #endregion

        #region Event Handler
        void m_drawingEventSource_MouseDown(object sender, MouseDrawingEventArgs e)
        {
            DoMouseDown();
            m_shape = new Measure(e.Position, e.Position);
            // Attributes are cloned so later changes to the tool's settings don't alter this
            // shape; stroke thickness and text size are converted from logical pixels to model
            // units.
            if (LineAttribute != null)
            {
                m_shape.LineAttribute = LineAttribute.Clone();
                m_shape.LineAttribute.StrokeThickness = m_drawingEventSource.TransformLogicalPixelToModel(m_shape.LineAttribute.StrokeThickness);
            }
            if (FillAttribute != null)
            {
                m_shape.FillAttribute = FillAttribute.Clone();
            }
            if (TextAttribute != null)
            {
                m_shape.TextAttribute = TextAttribute.Clone();
                m_shape.TextAttribute.Size = m_drawingEventSource.TransformLogicalPixelToModel(m_shape.TextAttribute.Size);
            }
            // The document state is pushed before the shape is added, so Rollback on mouse up can
            // remove the shape again.
            m_drawingEventSource.PushDocument(true);
            m_drawingEventSource.AddShape(m_shape);
        }

        private void m_drawingEventSource_MouseMove(object sender, MouseDrawingEventArgs e)
        {
            if (m_shape == null)
                return;

            DoMouseMove(e.Position);
            DataTime time = GetTime();
            m_drawingEventSource.SetAnchorPos(m_shape, 1, time, e.Position);
            m_shape.Commit();
        }

        void m_drawingEventSource_MouseUp(object sender, MouseDrawingEventArgs e)
        {
            if (m_shape == null)
                return;

            DoMouseUp();
            DataTime time = GetTime();
            m_drawingEventSource.SetAnchorPos(m_shape, 1, time, e.Position);

            // Too-short shapes are discarded; e.g. a click without a drag leaves P0 equal to P1,
            // with length 0, below the 0.5 threshold.
            if (MustRollback(e) || System.Math.Abs((m_shape.P1.GetValue(time) - m_shape.P0.GetValue(time)).Length()) < LENGTH_THRESHOLD)
            {
                m_drawingEventSource.Rollback();
                m_shape = null;
            }
            else
            {
                m_shape.Commit();
                m_drawingEventSource.Commit();
                var shape = m_shape;
                // m_shape is cleared before switching to the selection tool, so IsWorking is
                // already false when that tool takes over.
                m_shape = null;
                m_drawingEventSource.PushSelectionTool(shape);
            }
        }
        #endregion
    }
}
