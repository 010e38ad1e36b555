using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Renmevik.Model.Presenter;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Holder for one collection row: its icon (cloud or device), name, video count, the ellipsis
    /// of a synchronized collection and the separator line.
    /// </summary>
    public class CollectionCollItemViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        public CollectionCollItemViewHolder(View itemView, Action<int> onItemClicked, Action<int> onEllipsisClicked) : base(itemView)
        {
            CollectionIcon = itemView.FindViewById<ImageView>(Resource.Id.CollectionItem_Icon_image);
            CollectionName = itemView.FindViewById<TextView>(Resource.Id.CollectionItem_Name_text);
            VideosCount = itemView.FindViewById<TextView>(Resource.Id.CollectionItem_VideosCount_text);
            Ellipsis = itemView.FindViewById<View>(Resource.Id.CollectionItem_Ellipsis_image);
            Separator = itemView.FindViewById<View>(Resource.Id.CollectionItem_Separator);

            // The clicks report the current BindingAdapterPosition, so recycled holders stay correct.
            if (onItemClicked != null)
                itemView.Click += (sender, e) => onItemClicked(this.BindingAdapterPosition);
            if (onEllipsisClicked != null)
                Ellipsis.Click += (sender, e) => onEllipsisClicked(this.BindingAdapterPosition);
        }

        protected CollectionCollItemViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The collection shown in the row.</summary>
        public IPresenterItemCollection PICollection { get; set; }

        public ImageView CollectionIcon { get; private set; }

        public TextView CollectionName { get; private set; }

        public TextView VideosCount { get; private set; }

        public View Ellipsis { get; private set; }

        public View Separator { get; private set; }
    }
}
