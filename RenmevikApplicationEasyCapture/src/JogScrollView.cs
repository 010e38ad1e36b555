/*
 * A horizontal scroll view that reports when the user starts and ends a touch drag and forwards
 * every scroll offset change through its events. It only hears touches after
 * RegisterUIEventHandlers(true) makes it its own touch listener. OnTouch returns false, so the
 * base class still handles each touch and scrolls as usual.
 */
using Android.Content;
using Android.Widget;
using Android.Views;

namespace Renmevik.Application.EasyCapture
{

	public class JogScrollView : HorizontalScrollView, Android.Views.View.IOnTouchListener
	{
		bool m_isDragging;

		public event JogScrollViewScrolledHandler Scrolled;
		public event JogScrollViewDraggingStartedHandler DraggingStarted;
		public event JogScrollViewDraggingEndedHandler DraggingEnded;

		public JogScrollView(Context context)
			: base(context)
		{ }

		public void RegisterUIEventHandlers(bool register)
		{
			if (register)
			{
				SetOnTouchListener(this);
			}
			else
			{
				SetOnTouchListener(null);
			}
		}

		public bool OnTouch(View v, MotionEvent e)
		{
			// Down starts a drag; Up or Cancel ends it and raises the DraggingEnded event.
			if (e.Action == MotionEventActions.Down)
			{
				m_isDragging = true;
				if (DraggingStarted != null)
				{
					DraggingStarted();
				}
			}
			else if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
			{
				// Cancel is treated like Up, so DraggingEnded still fires when the gesture is
				// taken away before the finger lifts.
				m_isDragging = false;
				if (DraggingEnded != null)
				{
					DraggingEnded();
				}
			}
			return false;
		}

		protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
		{
			base.OnScrollChanged(l, t, oldl, oldt);

			if (Scrolled != null)
			{
				// Arguments are the new left and top offsets, then the previous ones, as the base
				// class passes them.
				Scrolled(l, t, oldl, oldt);
			}
		}
	}
}
