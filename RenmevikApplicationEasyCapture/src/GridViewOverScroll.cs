/*
 * Grid view that listens to its own scrolling and raises OverScrollCanceled while
 * OverScrollDetectEnabled is set. Movement of any kind raises it, and so does settling into Idle
 * or Fling. Each constructor makes the view its own scroll listener, so subscribers need only
 * attach handlers and turn on the flag.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Runtime;

namespace Renmevik.Application.EasyCapture
{
    [Preserve]
    public class GridViewOverScroll: GridView, AbsListView.IOnScrollListener
    {
        /// <summary>
        /// Registering itself as the scroll listener is what routes scroll callbacks into OnScroll
        /// and OnScrollStateChanged below.
        /// </summary>
        public GridViewOverScroll(Context context) : base(context)
        {
            ((AbsListView)this).SetOnScrollListener(this);
        }

        public GridViewOverScroll(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            ((AbsListView)this).SetOnScrollListener(this);
        }

        public GridViewOverScroll(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            ((AbsListView)this).SetOnScrollListener(this);
        }

        public event Action OverScrollCanceled;

        public event Action OverScrollTop;

        public event Action OverScrollBottom;

        /// <summary>
        /// Auto-property that starts false, so no event is raised until a caller sets it. The null
        /// checks below skip raising when nobody subscribed.
        /// </summary>
        public bool OverScrollDetectEnabled
        {
            get; set;
        }

        public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            // OnScroll fires on every scroll callback, so any movement while enabled cancels.
            if (OverScrollDetectEnabled && null != OverScrollCanceled)
                OverScrollCanceled();
        }

        public void OnScrollStateChanged(AbsListView view, [GeneratedEnum] ScrollState scrollState)
        {
            if (OverScrollDetectEnabled && null != OverScrollCanceled)
            {
                // TouchScroll is ignored here, so only the Idle and Fling states raise the event.
                if (scrollState == ScrollState.Idle ||
                    scrollState == ScrollState.Fling)
                    OverScrollCanceled();
            }
        }

        protected override void OnOverScrolled(int scrollX, int scrollY, bool clampedX, bool clampedY)
        {
        }
    }
}
