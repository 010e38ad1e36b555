/*
 * Adapter for a list of sort options. The closed view shows only the option text, while each
 * drop-down row shows a marker image, tinted with the theme accent, only beside the row at
 * Selection.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Renmevik.Application.EasyCapture
{
    internal class SortingContextAdapter : ArrayAdapter<string>
    {
        public int Selection { get; set; }

        public SortingContextAdapter(Context context, string[] entries) : base(context, Resource.Layout.CustomSortListRow, Resource.Id.strParams, entries)
        {
            // -1 matches no position, so no drop-down row shows the marker until Selection is set.
            Selection = -1;
        }

        protected SortingContextAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var convertedView = base.GetView(position, convertView, parent);
            if (convertedView != null)
            {
                // The base adapter fills the text; the marker is hidden with Gone so that it takes
                // no space in the closed view.
                var imgView = convertedView.FindViewById<ImageView>(Resource.Id.imgParams);
                if (imgView != null)
                    imgView.Visibility = ViewStates.Gone;
            }
            return convertedView;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                LayoutInflater inflater = LayoutInflater.From(Context);
                // A given convertView is reused as the row; inflating with a null parent ignores
                // the layout parameters declared on the row's root.
                view = inflater.Inflate(Resource.Layout.CustomSortListRow, null);
            }
            var textView = view.FindViewById<TextView>(Resource.Id.strParams);
            if (textView != null)
            {
                textView.Text = GetItem(position).ToString();
            }

            var imgView = view.FindViewById<ImageView>(Resource.Id.imgParams);
            if (imgView != null)
            {
                // Invisible rather than Gone keeps the marker's space, so the text lines up across
                // rows; SrcAtop tints the image with the accent colour.
                imgView.Visibility = (position == Selection) ? ViewStates.Visible : ViewStates.Invisible;
                imgView.SetColorFilter(new PorterDuffColorFilter(UIHelper.GetColor(view.Context, Resource.Color.ThemeAccent), PorterDuff.Mode.SrcAtop));
            }

            return view;
        }
    }
}
