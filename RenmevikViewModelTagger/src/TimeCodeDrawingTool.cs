using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Places a time code text where the user presses: it counts from the video time of the press
    /// (its reference time) and may be dragged until released.
    /// </summary>
    public class TimeCodeDrawingTool : DrawingToolBase, IDrawingTool, IBaseTextDrawingTool
    {
        #region Members
        private TextNode m_shape;
        /// <summary>
        /// Opacity factor of the text before its reference time, while the count is negative.
        /// </summary>
        private const double BEFORE_REFERENCE_OPACITY = 0.5;
        #endregion

        #region Constructor
        public TimeCodeDrawingTool()
        {
            Id = DrawingToolIdsEnum.TimeCode;
        }
        #endregion

        #region IDrawingTool

        public LineAttribute LineAttribute { get; set; }
        public FillAttribute FillAttribute { get; set; }
        public TextAttribute TextAttribute { get; set; }

        public DrawingToolIdsEnum Id { get; private set; }

        public void Activate(IDrawingEventSource drawingEventSource)
        {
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
            m_drawingEventSource_MouseUp(null, CreateFinishMouseDrawingEventArgs());
            m_shape = null;
        }

        public bool IsWorking
        {
            get { return m_shape != null; }
        }

        #endregion

        #region Time code text

        /// <summary>
        /// Rebuilds the stroke of a time code text for its reference time: the text's colour, dimmed
        /// before refTime (negative count) and full from refTime on.
        /// </summary>
        public static void UpdateTimeCodeTextStroke(ITextNode textNode, long refTime)
        {
            TextAttribute textAttribute = textNode.TextAttribute;
            if (textAttribute == null)
                return;

            Color color = ColorOf(textAttribute.Stroke);
            if (color == null)
                return;

            IData<double> alpha = color.A;
            Color stroke = new Color(color.R, color.G, color.B, new DoubleExpressionData(time =>
            {
                double a = alpha != null ? alpha.GetValue(time) : 1.0;
                return time.Time < refTime ? a * BEFORE_REFERENCE_OPACITY : a;
            }));
            textAttribute.Stroke = new SolidColorBrush(stroke);
        }

        /// <summary>
        /// The colour a brush draws text with (its first colour for a dash brush); null for none.
        /// A stroke built by UpdateTimeCodeTextStroke is rebuilt from its own colour.
        /// </summary>
        private static Color ColorOf(IBrush brush)
        {
            if (brush is SolidColorBrush)
                return ((SolidColorBrush)brush).Color;
            if (brush is DashColorBrush)
                return ((DashColorBrush)brush).Color0;
            return null;
        }

        #endregion

        #region Event Handler
        private void m_drawingEventSource_MouseDown(object sender, MouseDrawingEventArgs e)
        {
            DoMouseDown();
            DataTime time = GetTime();

            m_shape = new TextNode(string.Empty, e.Position);
            m_shape.Text = new TimeCodeData(time.Time);
            SetShapeAttributes(m_shape, LineAttribute, FillAttribute);
            m_shape.TextAttribute = CloneTextAttribute(TextAttribute);
            if (m_shape.TextAttribute != null)
                UpdateTimeCodeTextStroke(m_shape, time.Time);

            // Document state is pushed before adding the shape so Rollback can remove it.
            m_drawingEventSource.PushDocument(true);
            m_drawingEventSource.AddShape(m_shape);
        }

        private void m_drawingEventSource_MouseMove(object sender, MouseDrawingEventArgs e)
        {
            if (m_shape == null)
                return;

            DoMouseMove(e.Position);
            DataHelper.SetValue(m_shape.Position, GetTime(), e.Position);
            m_shape.Commit();
        }

        private void m_drawingEventSource_MouseUp(object sender, MouseDrawingEventArgs e)
        {
            if (m_shape == null)
                return;

            DoMouseUp();

            // A cancelled release removes the time code again; a click without a drag keeps it
            // where it was pressed.
            if (e == null || e.IsCancelled)
            {
                m_drawingEventSource.Rollback();
                m_shape = null;
                return;
            }

            if (e.Position.IsValid)
                DataHelper.SetValue(m_shape.Position, GetTime(), e.Position);
            m_shape.Commit();
            m_drawingEventSource.Commit();
            var shape = m_shape;
            m_shape = null;
            m_drawingEventSource.PushSelectionTool(shape);
        }
        #endregion
    }
}
