/*
 * ViewGroup marked as an IInteractionContainer. Its OnLayout is empty, so this container never
 * positions any children added to it.
 */
using Android.Content;
using Android.Views;
using Android.Util;
using Renmevik.Component.Media;

namespace Renmevik.Application.EasyCapture
{
    public class ImporterInteractionContainer : ViewGroup, IInteractionContainer
    {
        public ImporterInteractionContainer(Context context): base(context)
        {
        }

        public ImporterInteractionContainer(Context context, IAttributeSet attrs): base(context, attrs)
        {
        }

        /// <summary>
        /// With no body, children are never placed or resized.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }
}
