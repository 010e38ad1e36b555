using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Renmevik.Common;
using Renmevik.Library.Publishing;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Holder for one upload row: the document's name, the job's progress, an error mark when the
    /// job failed, and the separator line.
    /// </summary>
    public class PublishingJobListRecyclerViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        public PublishingJobListRecyclerViewHolder(View itemView, Action<int> onItemClicked) : base(itemView)
        {
            Name = itemView.FindViewById<TextView>(Resource.Id.PublishingJobItem_Name_text);
            Progress = itemView.FindViewById<ProgressBar>(Resource.Id.PublishingJobItem_Progress);
            ErrorIcon = itemView.FindViewById<View>(Resource.Id.PublishingJobItem_Error_image);
            Separator = itemView.FindViewById<View>(Resource.Id.PublishingJobItem_Separator);

            // The click reports the current BindingAdapterPosition, so recycled holders stay correct.
            if (onItemClicked != null)
                itemView.Click += (sender, e) => onItemClicked(this.BindingAdapterPosition);
        }

        protected PublishingJobListRecyclerViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public TextView Name { get; private set; }

        public ProgressBar Progress { get; private set; }

        public View ErrorIcon { get; private set; }

        public View Separator { get; private set; }

        /// <summary>
        /// Shows the item in the row; a "Progress" change only moves the bar, any other change (or
        /// a null property name) refreshes the whole row. A null item empties the row.
        /// </summary>
        public static void UpdateRecyclerViewHolderWithPublishingJobItem(PublishingJobListRecyclerViewHolder holder, PublishingJobItem item, string propertyName)
        {
            if (holder == null)
                return;

            IBackgroundWorker job = item == null ? null : item.Job;
            // The worker's progress runs from 0 to 1; the bar shows percent.
            holder.Progress.Progress = job == null ? 0 : (int)(job.Progress * 100.0);
            if (propertyName == "Progress")
                return;

            holder.Name.Text = item == null || item.Document == null ? "" : item.Document.Name;
            holder.ErrorIcon.Visibility = job != null && job.Error != null ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
