/*
 * Drives a TextInputHandler on one TextNode and checks the text, caret and selection it leaves.
 * The nested Editor serves as both providers the handler takes, returning the edited node and a
 * fixed time of zero, which is why the text is always read at DataTime.Zero.
 */
using System.Windows.Input;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.Tagger
{
    public class TextInputHandlerTests
    {
        class Editor : IEditedTextNodeProvider, ITimeProvider
        {
            public ITextNode EditedTextNode { get; set; }
            public DataTime GetTime() => DataTime.Zero;
        }

        /// <summary>
        /// "abcd" with the caret at 2 and 'selection' characters selected from there, then the key
        /// (or the character when key is None).
        /// </summary>
        [Theory]
        [InlineData(0, Key.None, 'X', "abXcd", 3)]
        [InlineData(2, Key.None, 'X', "abX", 3)]
        [InlineData(0, Key.Back, ' ', "acd", 1)]
        [InlineData(1, Key.Back, ' ', "abd", 2)]
        [InlineData(0, Key.Delete, ' ', "abd", 2)]
        [InlineData(0, Key.Enter, ' ', "ab\ncd", 3)]
        [InlineData(0, Key.End, ' ', "abcd", 4)]
        [InlineData(0, Key.Left, ' ', "abcd", 1)]
        [InlineData(0, Key.None, '\t', "abcd", 2)]
        public void AKeyOrCharacterEditsTheTextAtTheCaretReplacingTheSelection(int selection, Key key, char ch, string text, int caret)
        {
            // The caret sits after "ab"; with one character selected, Back removes the 'c' and the
            // caret stays at 2, while with none selected Back removes 'b' and the caret moves to
            // 1.
            var node = new TextNode("abcd", new Renmevik.Math.Vector2(0, 0)) { SelectionStart = 2, SelectionLength = selection };
            var editor = new Editor { EditedTextNode = node };
            var handler = new TextInputHandler(editor, editor);

            if (key == Key.None)
                handler.ProcessChar(ch);
            else
                handler.ProcessKeyDown(key, ModifierKeys.None);

            Assert.Equal(text, node.Text.GetValue(DataTime.Zero));
            Assert.Equal(caret, node.SelectionStart);
            // Every case ends with no selection, including Tab, which leaves the text alone.
            Assert.Equal(0, node.SelectionLength);
        }

        [Fact]
        public void TheCaretStopsAtTheEndsOfTheText()
        {
            // No selection start is set, so the caret begins at 0 with nothing before it for Back
            // or Left.
            var node = new TextNode("ab", new Renmevik.Math.Vector2(0, 0));
            var editor = new Editor { EditedTextNode = node };
            var handler = new TextInputHandler(editor, editor);

            handler.ProcessKeyDown(Key.Back, ModifierKeys.None);
            handler.ProcessKeyDown(Key.Left, ModifierKeys.None);
            Assert.Equal(0, node.SelectionStart);
            handler.ProcessKeyDown(Key.End, ModifierKeys.None);
            handler.ProcessKeyDown(Key.Delete, ModifierKeys.None);
            // After End the caret is at 2, with nothing after it for Delete or Right.
            handler.ProcessKeyDown(Key.Right, ModifierKeys.None);
            Assert.Equal("ab", node.Text.GetValue(DataTime.Zero));
            Assert.Equal(2, node.SelectionStart);
        }
    }
}
