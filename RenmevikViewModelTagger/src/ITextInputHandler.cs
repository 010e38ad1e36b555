using Renmevik.Math;
using System.Windows.Input;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Handles keyboard and pointer input while a text node is edited.
	/// </summary>
	public interface ITextInputHandler
	{
		void ProcessKeyDown(Key key, ModifierKeys modifierKeys);

		/// <summary>
		/// Receives a character as an int code.
		/// </summary>
		void ProcessChar(int ch);

		/// <summary>
		/// Process an mouse down event.
		/// </summary>
		/// <remarks>
		/// return true if the mouse down event has been processed and should be ignored otherwise.
		/// </remarks>
		bool ProcessMouseDown(Vector2 position, ModifierKeys modifierKeys);
	}

	public interface ITextInputHandlerFactory
	{
		/// <summary>
		/// The created handler edits the node from the provider and stamps times from the time
		/// provider.
		/// </summary>
		ITextInputHandler CreateTextInputHandler(IEditedTextNodeProvider editedTextNodeProvider, ITimeProvider timeProvider);
	}
}
