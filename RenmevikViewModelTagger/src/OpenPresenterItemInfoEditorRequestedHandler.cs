/*
 * Callback whose single OpenPresenterItemInfoEditorParams argument holds everything passed, with
 * no sender.
 */
namespace Renmevik.ViewModel.Tagger
{
	public delegate void OpenPresenterItemInfoEditorRequestedHandler(OpenPresenterItemInfoEditorParams p);
}
