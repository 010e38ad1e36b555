using Renmevik.Math;
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Selects and edits the shapes drawn: a press on an anchor of a selected shape drags that
    /// anchor, a press on a shape selects it (unless already selected) and drags the selection,
    /// a drag from an empty place selects the shapes inside its rectangle, and a click on an
    /// empty place ends the selection and goes back to the tool that pushed this one.
    /// Each drag that changed the drawing is one undo step; a cancelled one is rolled back.
    /// </summary>
    public class SelectionDrawingTool : DrawingToolBase, IDrawingTool
    {
        #region Members
        private enum GestureEnum
        {
            None,
            MoveSelection,
            MoveAnchor,
            SelectByRectangle,
        }

        private GestureEnum m_gesture = GestureEnum.None;
        private Vector2 m_pressPosition;
        private Vector2 m_lastPosition;
        private INode m_anchorNode;
        private int m_anchorIndex;
        /// <summary>
        /// Set once the gesture changed the drawing (after PushDocument): it then ends in a Commit
        /// or a Rollback.
        /// </summary>
        private bool m_hasChanged;
        #endregion

        #region Constructor
        public SelectionDrawingTool()
        {
            Id = DrawingToolIdsEnum.Selection;
        }
        #endregion

        #region IDrawingTool

        public LineAttribute LineAttribute { get; set; }
        public FillAttribute FillAttribute { get; set; }

        public DrawingToolIdsEnum Id { get; private set; }

        /// <summary>
        /// Activated, it shows the anchors of the shapes already selected (the shape a drawing
        /// tool just drew); deactivated, it ends the selection.
        /// </summary>
        public void Activate(IDrawingEventSource drawingEventSource)
        {
            if (m_drawingEventSource != null)
            {
                m_drawingEventSource.MouseDown -= m_drawingEventSource_MouseDown;
                m_drawingEventSource.MouseUp -= m_drawingEventSource_MouseUp;
                m_drawingEventSource.MouseMove -= m_drawingEventSource_MouseMove;
                m_drawingEventSource.ClearSelection();
            }
            m_drawingEventSource = drawingEventSource;
            if (m_drawingEventSource != null)
            {
                m_drawingEventSource.MouseDown += m_drawingEventSource_MouseDown;
                m_drawingEventSource.MouseUp += m_drawingEventSource_MouseUp;
                m_drawingEventSource.MouseMove += m_drawingEventSource_MouseMove;
                ShowSelectionAnchors();
            }
        }

        public void Finish()
        {
            m_drawingEventSource_MouseUp(null, CreateFinishMouseDrawingEventArgs());
            m_gesture = GestureEnum.None;
        }

        public bool IsWorking
        {
            get { return m_gesture != GestureEnum.None; }
        }

        #endregion

        #region Event Handler
        private void m_drawingEventSource_MouseDown(object sender, MouseDrawingEventArgs e)
        {
            DoMouseDown();
            m_pressPosition = m_lastPosition = e.Position;
            m_hasChanged = false;

            HitTestResult hit = m_drawingEventSource.HitTest(e.Position, true);
            if (hit.Node != null && hit.AnchorIndex >= 0)
            {
                m_gesture = GestureEnum.MoveAnchor;
                m_anchorNode = hit.Node;
                m_anchorIndex = hit.AnchorIndex;
            }
            else if (hit.Node != null)
            {
                if (!hit.Node.IsSelected)
                    Select(new NodeList { hit.Node });
                m_gesture = GestureEnum.MoveSelection;
            }
            else
            {
                m_drawingEventSource.ClearSelection();
                m_gesture = GestureEnum.SelectByRectangle;
            }
        }

        private void m_drawingEventSource_MouseMove(object sender, MouseDrawingEventArgs e)
        {
            if (m_gesture == GestureEnum.None)
                return;

            DoMouseMove(e.Position);
            Drag(e.Position);
        }

        private void m_drawingEventSource_MouseUp(object sender, MouseDrawingEventArgs e)
        {
            if (m_gesture == GestureEnum.None)
                return;

            DoMouseUp();
            GestureEnum gesture = m_gesture;

            if (MustRollback(e))
            {
                m_gesture = GestureEnum.None;
                if (m_hasChanged)
                {
                    // The document is restored from its copy: the selected shapes are gone.
                    m_drawingEventSource.ClearSelection();
                    m_drawingEventSource.Rollback();
                }
                return;
            }

            if (gesture == GestureEnum.SelectByRectangle)
            {
                m_gesture = GestureEnum.None;
                if (e.Position != m_pressPosition)
                    Select(m_drawingEventSource.HitTest(new Rect2(m_pressPosition, e.Position), false).Nodes);
                else
                    m_drawingEventSource.TryPopDrawingTool();
                return;
            }

            Drag(e.Position);
            m_gesture = GestureEnum.None;
            if (m_hasChanged)
            {
                m_drawingEventSource.Commit();
                ShowSelectionAnchors();
            }
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Takes the selection (or the anchor) to the position; the document is pushed before the
        /// first change.
        /// </summary>
        private void Drag(Vector2 position)
        {
            if (m_gesture == GestureEnum.SelectByRectangle || position == m_lastPosition)
                return;

            if (!m_hasChanged)
            {
                m_drawingEventSource.PushDocument(false);
                m_hasChanged = true;
            }

            if (m_gesture == GestureEnum.MoveAnchor)
                m_drawingEventSource.SetAnchorPos(m_anchorNode, m_anchorIndex, GetTime(), position);
            else
                m_drawingEventSource.TranslateSelectedShapes(position - m_lastPosition);
            m_lastPosition = position;
            m_drawingEventSource.SetDirty();
        }

        private void Select(NodeList shapes)
        {
            m_drawingEventSource.SelectShapes(shapes);
            ShowSelectionAnchors();
        }

        private void ShowSelectionAnchors()
        {
            m_drawingEventSource.HideAllAnchors();
            foreach (INode node in m_drawingEventSource.Selection)
            {
                int count = ShapeAnchors.GetAnchors(node, GetTime()).Count;
                for (int i = 0; i < count; i++)
                    m_drawingEventSource.ShowAnchor(node, i);
            }
        }

        #endregion
    }
}
