using System;
using System.IO;
using System.Windows;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// Represents a delegate which provides an informational delegate for when a message box is opened.
	/// </summary>
	public delegate void MessageBoxOpenedHandler();

	/// <summary>
	/// Represents a delegate which provides notification about a yes/no confirm choice.
	/// </summary>
	/// <param name="ok"><c>true</c> if confirmation, <c>false</c> otherwise.</param>
	public delegate void ConfirmHandler(bool ok);

	/// <summary>
	/// Represents a delegate which provides notification about a custom confirm choice.
	/// </summary>
	/// <param name="selection">The index of the selection, the first selection being index 0.</param>
	public delegate void MultiConfirmHandler(int selection);

	/// <summary>
	/// This interface provides the requested set of interactions to open different local tools
	/// to achieving a certain goal, such as selecting a file, copy/paste some text...
	/// </summary>
	public interface ILocalShellHandler
	{
		/// <summary>
		/// Occurs when a message box is opened.
		/// </summary>
		event MessageBoxOpenedHandler MessageBoxOpened;

		/// <summary>
		/// Indicates to the user a specific message under the form of an alert.
		/// </summary>
		/// <param name="s">The message to report.</param>
		void Alert(string s);

		/// <summary>
		/// Alerts the specified string.
		/// </summary>
		/// <param name="s">The string.</param>
		/// <param name="ex">The ex.</param>
		void Alert(string s, Exception ex);

		/// <summary>
		/// Alerts the specified title.
		/// </summary>
		/// <param name="title">The title.</param>
		/// <param name="s">The s.</param>
		/// <param name="ex">The ex.</param>
		void Alert(string title, string s, Exception ex);

		/// <summary>
		/// Asks for confirmation.
		/// </summary>
		/// <param name="confirmText">The message to which the user must confirm. 
		/// Such message should always be formatted in the way the user is asked for an OK/Cancel action.</param>
		/// <returns>An OK forthe confirmation and a Cancel for refusing the confirmation.</returns>
		bool Confirm(string confirmText);

		/// <summary>
		/// Asks for confirmation.
		/// </summary>
		/// <param name="confirmText">The message to which the user must confirm.</param>
		/// <param name="button1Text">The text for button 1.</param>
		/// <param name="button2Text">The text for button 2.</param>
		/// <returns>True to confirm; false to cancel or decline.</returns>
		bool Confirm(string confirmText, string button1Text, string button2Text);

		/// <summary>
		/// Asks for confirmation.
		/// </summary>
		/// <param name="title">The title which should be displayed.</param>
		/// <param name="confirmText">The message to which the user must confirm.</param>
		/// <param name="button1Text">The text for button 1.</param>
		/// <param name="button2Text">The text for button 2.</param>
		/// <returns>True to validate; false to decline.</returns>
		bool Confirm(string title, string confirmText, string button1Text, string button2Text);

		/// <summary>
		/// Asks for confirmation.
		/// </summary>
		/// <param name="title">The title which should be displayed.</param>
		/// <param name="confirmText">The message to which the user must confirm.</param>
		/// <param name="button1Text">The text for button 1.</param>
		/// <param name="button2Text">The text for button 2.</param>
		/// <param name="confirmHandler">The confirmation action.</param>
		void Confirm(string title, string confirmText,
					 string button1Text, string button2Text,
					 ConfirmHandler confirmHandler);

		/// <summary>
		/// Displays a confirm dialog with a title and 3 possible custom actions.
		/// </summary>
		/// <param name="title">The confirm title.</param>
		/// <param name="confirmText">The confirm textt displayed under the title.</param>
		/// <param name="button1Text">The text displayed for the button 1.</param>
		/// <param name="button2Text">The text displayed for the button 2.</param>
		/// <param name="button3Text">The text displayed for the button 3.</param>
		/// <returns>The index of the selected button. The first button has index 0.</returns>
		int Confirm(string title, string confirmText, string button1Text, string button2Text, string button3Text);

		/// <summary>
		/// Displays a confirm dialog with a title and 3 possible custom actions.
		/// </summary>
		/// <param name="title">The confirm title.</param>
		/// <param name="confirmText">The confirm textt displayed under the title.</param>
		/// <param name="button1Text">The text displayed for the button 1.</param>
		/// <param name="button2Text">The text displayed for the button 2.</param>
		/// <param name="button3Text">The text displayed for the button 3.</param>
		/// <param name="confirmHandler">The confirmation action to perform based on the selected button.</param>
		void Confirm(string title, string confirmText,
					 string button1Text, string button2Text, string button3Text,
					 MultiConfirmHandler confirmHandler);

		/// <summary>
		/// Opens a file dialog
		/// </summary>
		/// <param name="multiSelect"><c>True</c> to select multiple files, <c>false</c> otherwise.</param>
		/// <param name="filter">The filter.</param>
		/// <returns>An instance of FileInfo representing the file on the system</returns>
		FileInfo FileDialog(bool multiSelect, string filter);

		/// <summary>
		/// Sets the clipboard text.
		/// </summary>
		/// <param name="text">The text to set in the clipboard.</param>
		/// <returns><c>true</c> if the text got copied to the clipboard, <c>false</c> otherwise.</returns>
		bool SetClipboardText(string text);

		/// <summary>
		/// Gets the text contained in the clipboard. There must be non nullable type
		/// to make sure we can do automation.
		/// </summary>
		/// <returns>The text currently contained in the clipboard. It returns the empty string if there is not text in the clipboard.</returns>
		String GetClipboardText();

		/// <summary>
		/// Determines whether this instance [can open] [the specified URL].
		/// </summary>
		/// <param name="url">The URL.</param>
		/// <returns>
		///   <c>true</c> if this instance [can open] [the specified URL]; otherwise, <c>false</c>.
		/// </returns>
		bool CanOpenUrl(string url);
		/// <summary>
		/// Opens the URL in a local navigator.
		/// </summary>
		/// <param name="url">The URL.</param>
		void OpenUrl(string url);
	}
}
