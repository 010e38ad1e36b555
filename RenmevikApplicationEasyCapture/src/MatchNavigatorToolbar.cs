using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Renmevik.ViewModel.Tagger;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The toolbar above the match navigator list: it follows the tagger's view model and the
    /// device orientation the tagger view gives it.
    /// </summary>
    public class MatchNavigatorToolbar : LinearLayout
    {
        public MatchNavigatorToolbar(Context context) : base(context)
        {
        }

        public MatchNavigatorToolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected MatchNavigatorToolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ITaggerViewModel TaggerViewModel { get; set; }

        public bool IsDeviceHorizontal { get; set; }

        /// <summary>
        /// Wires (or unwires) the toolbar's own controls; it has none of its own yet.
        /// </summary>
        public void RegisterUIEventHandlers(bool register)
        {
        }
    }
}
