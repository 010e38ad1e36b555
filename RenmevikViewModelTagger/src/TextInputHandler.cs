using System;
using System.Windows.Input;
using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// The text input handler the text tool uses unless the drawing settings give a factory: edits
	/// the provider's text node at the time provider's time. A character replaces the selected
	/// text at the caret (SelectionStart); Back and Delete remove the selection or the character
	/// before / after the caret; Left, Right, Home and End move the caret; Enter starts a new line.
	/// A press inside the text's drawn box puts the caret at the nearest character boundary.
	/// </summary>
	public class TextInputHandler : ITextInputHandler
	{
		#region Members
		private readonly IEditedTextNodeProvider m_editedTextNodeProvider;
		private readonly ITimeProvider m_timeProvider;
		#endregion

		#region Constructor
		public TextInputHandler(IEditedTextNodeProvider editedTextNodeProvider, ITimeProvider timeProvider)
		{
			m_editedTextNodeProvider = editedTextNodeProvider;
			m_timeProvider = timeProvider;
		}
		#endregion

		#region ITextInputHandler

		public void ProcessKeyDown(Key key, ModifierKeys modifierKeys)
		{
			ITextNode textNode = m_editedTextNodeProvider.EditedTextNode;
			if (textNode == null)
				return;
			string text = GetText(textNode);
			int caret = System.Math.Min(textNode.SelectionStart, text.Length);
			switch (key)
			{
				case Key.Back:
					if (textNode.SelectionLength == 0 && caret > 0)
						SetText(textNode, text.Remove(caret - 1, 1), caret - 1);
					else
						Replace(textNode, string.Empty);
					break;
				case Key.Delete:
					if (textNode.SelectionLength == 0 && caret < text.Length)
						SetText(textNode, text.Remove(caret, 1), caret);
					else
						Replace(textNode, string.Empty);
					break;
				case Key.Left:
					MoveCaret(textNode, caret - 1);
					break;
				case Key.Right:
					MoveCaret(textNode, caret + 1);
					break;
				case Key.Home:
					MoveCaret(textNode, 0);
					break;
				case Key.End:
					MoveCaret(textNode, text.Length);
					break;
				case Key.Enter:
					Replace(textNode, "\n");
					break;
			}
		}

		/// <summary>
		/// Control characters other than a new line are left to ProcessKeyDown.
		/// </summary>
		public void ProcessChar(int ch)
		{
			ITextNode textNode = m_editedTextNodeProvider.EditedTextNode;
			if (textNode == null || (ch < ' ' && ch != '\n'))
				return;
			Replace(textNode, ((char)ch).ToString());
		}

		public bool ProcessMouseDown(Vector2 position, ModifierKeys modifierKeys)
		{
			ITextNode textNode = m_editedTextNodeProvider.EditedTextNode;
			if (textNode == null || !textNode.RenderedBoundingBox.IsValid || !textNode.RenderedBoundingBox.Contains(position))
				return false;

			// The caret goes before the first character whose centre lies right of the press.
			int caret = GetText(textNode).Length;
			if (textNode.CharBoundingBoxes != null)
			{
				for (int i = 0; i < textNode.CharBoundingBoxes.Count; i++)
				{
					Rect2 box = textNode.CharBoundingBoxes[i].UnMirror();
					if (position.Y <= box.P11.Y && position.X < box.Center.X)
					{
						caret = i;
						break;
					}
				}
			}
			MoveCaret(textNode, caret);
			return true;
		}

		#endregion

		#region Helpers

		private string GetText(ITextNode textNode)
		{
			return textNode.Text.GetValue(m_timeProvider.GetTime()) ?? string.Empty;
		}

		/// <summary>
		/// Puts s in place of the selected text (at the caret when none) and the caret after it.
		/// </summary>
		private void Replace(ITextNode textNode, string s)
		{
			string text = GetText(textNode);
			int start = System.Math.Min(textNode.SelectionStart, text.Length);
			int length = System.Math.Min(textNode.SelectionLength, text.Length - start);
			SetText(textNode, text.Remove(start, length).Insert(start, s), start + s.Length);
		}

		private void SetText(ITextNode textNode, string text, int caret)
		{
			DataHelper.SetValue(textNode.Text, m_timeProvider.GetTime(), text);
			MoveCaret(textNode, caret);
		}

		private void MoveCaret(ITextNode textNode, int caret)
		{
			textNode.SelectionStart = System.Math.Max(0, System.Math.Min(caret, GetText(textNode).Length));
			textNode.SelectionLength = 0;
			textNode.Commit();
		}

		#endregion
	}
}
