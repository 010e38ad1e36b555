using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The match navigator's list: scrolling past an end that can still grow raises OverScrolled
    /// with that end.
    /// </summary>
    public class MatchNavigatorListView : ListView
    {
        bool m_canGrowTop;
        bool m_canGrowBottom;

        public event OverScrolledHandler OverScrolled;

        public MatchNavigatorListView(Context context) : base(context)
        {
        }

        public MatchNavigatorListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public MatchNavigatorListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected MatchNavigatorListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Tells whether overscrolling past the top and past the bottom may still load more items.
        /// </summary>
        public void SetCanGrow(bool canGrowTop, bool canGrowBottom)
        {
            m_canGrowTop = canGrowTop;
            m_canGrowBottom = canGrowBottom;
        }

        protected override void OnOverScrolled(int scrollX, int scrollY, bool clampedX, bool clampedY)
        {
            base.OnOverScrolled(scrollX, scrollY, clampedX, clampedY);
            if (!clampedY || OverScrolled == null)
            {
                return;
            }
            // A negative offset is past the top edge, a positive one past the bottom edge.
            if (scrollY < 0 && m_canGrowTop)
            {
                OverScrolled(OverScrolledPosition.Top);
            }
            else if (scrollY > 0 && m_canGrowBottom)
            {
                OverScrolled(OverScrolledPosition.Bottom);
            }
        }
    }
}
