using Android.Content;
using Android.Util;
using Android.Widget;
using Renmevik.Model.Presenter;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// A colour filter button of the match navigator: it stands for one colour tag and is checked
    /// while the events of that colour are shown.
    /// </summary>
    public class MatchNavigatorColorButton : ImageButton
    {
        public MatchNavigatorColorButton(Context context) : base(context)
        {
        }

        public MatchNavigatorColorButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>The colour tag the button filters.</summary>
        public ColorTag ColorTag { get; set; }

        /// <summary>True while the events of the colour are shown.</summary>
        public bool IsChecked { get; set; }
    }
}
