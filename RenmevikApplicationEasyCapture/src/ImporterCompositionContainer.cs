/*
 * RelativeLayout marked as an ICompositionContainer. ImporterCompositionView finds it by resource
 * id and reports its pixel size as the view port.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Renmevik.Component.Media;
using Renmevik.Component;
using Renmevik.Math;

namespace Renmevik.Application.EasyCapture
{
    public class ImporterCompositionContainer: RelativeLayout, ICompositionContainer
    {
        public ImporterCompositionContainer(Context context): base(context)
        {
        }

        public ImporterCompositionContainer(Context context, IAttributeSet attrs): base(context, attrs)
        {
        }
    }
}
