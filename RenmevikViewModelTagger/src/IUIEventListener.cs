/*
 * Receives pointer down, move and up positions, work cancellation, and notices when the on-screen
 * keyboard is shown or hidden.
 */
using Renmevik.Math;

namespace Renmevik.ViewModel.Tagger
{
	public interface IUIEventListener
	{
		void RaiseMouseDown(Vector2 position);

		void RaiseMouseMove(Vector2 position);

		void RaiseMouseUp(Vector2 position);

		void CancelCurrentWork(Vector2 position);

		void RaiseKeyboardDisplayed(Rect2 keyboardRect);

		void RaiseKeyboardHidden();
	}
}
