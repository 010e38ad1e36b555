using System.Windows.Input;
using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Places and edits texts: a press on a text edits it, a press elsewhere puts a new empty text
    /// there and edits it. While a text is edited, keys and characters go to the text input handler
    /// (the settings' factory's, else a TextInputHandler), a press inside the text moves its caret,
    /// and a press outside it (or Escape, or Finish) ends the edit: one undo step, a new text left
    /// empty rolled back, an edited text left empty removed.
    /// </summary>
    public class TextDrawingTool : DrawingToolBase, ITextDrawingTool
    {
        #region Members
        private ITextInputHandler m_textInputHandler;
        private bool m_isNewText;
        #endregion

        #region Constructor
        public TextDrawingTool()
        {
            Id = DrawingToolIdsEnum.Text;
        }
        #endregion

        #region ITextDrawingTool

        public LineAttribute LineAttribute { get; set; }
        public FillAttribute FillAttribute { get; set; }
        public TextAttribute TextAttribute { get; set; }

        /// <summary>
        /// Makes the handler of each edit; null for the TextInputHandler.
        /// </summary>
        public ITextInputHandlerFactory TextInputHandlerFactory { get; set; }

        /// <summary>
        /// The text being edited (set through the event source's SetEditedTextNode).
        /// </summary>
        public ITextNode EditedTextNode { get; set; }

        public DrawingToolIdsEnum Id { get; private set; }

        public void Activate(IDrawingEventSource drawingEventSource)
        {
            if (m_drawingEventSource != null)
            {
                m_drawingEventSource.MouseDown -= m_drawingEventSource_MouseDown;
                m_drawingEventSource.KeyDown -= m_drawingEventSource_KeyDown;
                m_drawingEventSource.CharPressed -= m_drawingEventSource_CharPressed;
            }
            m_drawingEventSource = drawingEventSource;
            if (m_drawingEventSource != null)
            {
                m_drawingEventSource.MouseDown += m_drawingEventSource_MouseDown;
                m_drawingEventSource.KeyDown += m_drawingEventSource_KeyDown;
                m_drawingEventSource.CharPressed += m_drawingEventSource_CharPressed;
            }
        }

        public void Finish()
        {
            EndEdit();
        }

        public bool IsWorking
        {
            get { return EditedTextNode != null; }
        }

        #endregion

        #region Event Handler
        private void m_drawingEventSource_MouseDown(object sender, MouseDrawingEventArgs e)
        {
            if (EditedTextNode != null)
            {
                if (!m_textInputHandler.ProcessMouseDown(e.Position, ModifierKeys.None))
                    EndEdit();
                return;
            }

            var textNode = m_drawingEventSource.HitTest(e.Position, false).Node as ITextNode;
            m_isNewText = textNode == null;
            // Document state is pushed before adding or editing the text so Rollback can undo it.
            m_drawingEventSource.PushDocument(m_isNewText);
            if (m_isNewText)
                textNode = CreateTextNode(e.Position);
            BeginEdit(textNode);
        }

        private void m_drawingEventSource_KeyDown(object sender, KeyEventArgs e)
        {
            if (EditedTextNode == null)
                return;
            if (e.Key == Key.Escape)
                EndEdit();
            else
                m_textInputHandler.ProcessKeyDown(e.Key, e.Modifiers);
        }

        private void m_drawingEventSource_CharPressed(object sender, CharEventArgs e)
        {
            if (EditedTextNode != null)
                m_textInputHandler.ProcessChar(e.Char);
        }
        #endregion

        #region Helpers

        private TextNode CreateTextNode(Vector2 position)
        {
            var textNode = new TextNode(string.Empty, position);
            SetShapeAttributes(textNode, LineAttribute, FillAttribute);
            textNode.TextAttribute = CloneTextAttribute(TextAttribute);
            m_drawingEventSource.AddShape(textNode);
            return textNode;
        }

        private void BeginEdit(ITextNode textNode)
        {
            string text = textNode.Text.GetValue(GetTime()) ?? string.Empty;
            textNode.IsEditing = true;
            textNode.SelectionStart = text.Length;
            textNode.SelectionLength = 0;
            textNode.Commit();
            m_textInputHandler = TextInputHandlerFactory != null
                ? TextInputHandlerFactory.CreateTextInputHandler(this, m_drawingEventSource)
                : new TextInputHandler(this, m_drawingEventSource);
            m_drawingEventSource.SetEditedTextNode(this, textNode);
        }

        private void EndEdit()
        {
            ITextNode textNode = EditedTextNode;
            if (textNode == null)
                return;
            m_drawingEventSource.SetEditedTextNode(this, null);
            m_textInputHandler = null;
            textNode.IsEditing = false;
            textNode.SelectionLength = 0;
            textNode.Commit();

            if (string.IsNullOrEmpty(textNode.Text.GetValue(GetTime())) && m_isNewText)
            {
                m_drawingEventSource.Rollback();
                return;
            }
            m_drawingEventSource.RemoveTextNodeIfEmpty(textNode);
            m_drawingEventSource.Commit();
        }

        #endregion
    }
}
