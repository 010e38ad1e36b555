namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Handles the event when the keyboard appears or disappears.
	/// </summary>
	public delegate void KeyboardVisibilityChangedHandler (object sender, KeyboardEventArgs e);
}
