/*
 * Binds the publisher view model's publishing jobs to RecyclerView rows and passes row taps on as
 * ItemClick with the row position. Assigning DocumentPublisherViewModel rebinds the whole list,
 * and each bind draws the job through the view holder's shared update method.
 */
using System;
using System.Windows;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Renmevik.ViewModel.Publisher;
using AndroidX.RecyclerView.Widget;
using Android.Graphics.Drawables;
using Renmevik.Library.Publishing;
using Android.Provider;
using IDocumentPublisherViewModel = Renmevik.ViewModel.Publisher.IBasePublisherViewModel;

namespace Renmevik.Application.EasyCapture
{
    class PublishingJobRecyclerAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        /// <summary>
        /// The argument is the position reported by the holder; the listening fragment ignores
        /// negative values.
        /// </summary>
        public event EventHandler<int> ItemClick;

        private IDocumentPublisherViewModel m_documentPublisherViewModel;
        public IDocumentPublisherViewModel DocumentPublisherViewModel
        {
            get { return m_documentPublisherViewModel; }
            internal set
            {
                m_documentPublisherViewModel = value;
                // Reassigning the view model refreshes every row.
                NotifyDataSetChanged();
            }
        }
        public override int ItemCount
        {
            get
            {
                // With no view model or no job list the RecyclerView is empty.
                if (DocumentPublisherViewModel != null && DocumentPublisherViewModel.PublishingJobs != null)
                    return DocumentPublisherViewModel.PublishingJobs.Count;
                return 0;
            }
        }

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var publishingJobItem = GetPublishingJobItemFromPosition(position);
            var cvh = holder as PublishingJobListRecyclerViewHolder;
            // A null property name is passed here, while the fragment passes the changed property
            // name for per-job updates.
            PublishingJobListRecyclerViewHolder.UpdateRecyclerViewHolderWithPublishingJobItem(cvh, publishingJobItem, null);
            // The separator is hidden only under the last row; with 4 jobs, position 3 is
            // invisible.
            cvh.Separator.Visibility = position == ItemCount - 1 ? ViewStates.Invisible : ViewStates.Visible;
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // first create the view
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PublishingJobList_Item, parent, false);

            // then bind the custom view holder class
            PublishingJobListRecyclerViewHolder vh = new PublishingJobListRecyclerViewHolder(itemView, OnItemClicked);
            return vh;
        }

        private PublishingJobItem GetPublishingJobItemFromPosition(int position)
        {
            // Returns null when the position is past the end of the list or there is no list.
            if (DocumentPublisherViewModel != null && DocumentPublisherViewModel.PublishingJobs != null && DocumentPublisherViewModel.PublishingJobs.Count > position)
                return DocumentPublisherViewModel.PublishingJobs[position];
            return null;
        }

        private void OnItemClicked(int position)
        {
            ItemClick?.Invoke(this, position);
        }
    }
}
