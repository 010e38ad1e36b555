/*
 * Holds a header row with a text label and a bottom separator, where setting Title writes the
 * label text when the label exists.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.ViewModel.Session;
using AndroidX.RecyclerView.Widget;

namespace Renmevik.Application.EasyCapture
{
    public class KeywordValueHeaderRecyclerViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        public KeywordValueHeaderRecyclerViewHolder(View itemView) : base(itemView)
        {
            Separator = itemView.FindViewById<View>(Resource.Id.KeywordValueHeader_BottomSeparator);
            Label = itemView.FindViewById<TextView>(Resource.Id.KeywordValueHeader_LabelTextView);
        }

        protected KeywordValueHeaderRecyclerViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string Title
        {
            set
            {
                // A layout without the label view ignores the title instead of throwing.
                if (Label == null)
                    return;
                Label.Text = value;
            }
        }

        public View Separator { get; private set;}

        TextView Label { get; set;}
    }
}
