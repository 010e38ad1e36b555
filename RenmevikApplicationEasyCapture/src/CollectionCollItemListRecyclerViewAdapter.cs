/*
 * Feeds a RecyclerView with collection rows. An optional local collection always takes row 0 when
 * present, and the list entries follow it. ItemCount adds one for that local row, and position
 * lookups subtract one to reach list indexes. View holders report taps through callbacks, which
 * the adapter re-raises as ItemClick and EllipsisClick with the row position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AndroidX.RecyclerView.Widget;
using Android.Views;
using Renmevik.Library.Synchronization;
using Renmevik.Model.Presenter;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.Application.EasyCapture
{
    class CollectionCollItemListRecyclerViewAdapter : RecyclerView.Adapter
    {
        #region fields
        private IList<IPresenterItemCollection> m_collectionViewModelList;
        /// <summary>
        /// When not null, this collection is shown as the first row, ahead of every entry in
        /// m_collectionViewModelList.
        /// </summary>
        private IPresenterItemCollection m_localCollection;
        #endregion
        #region events
        /// <summary>
        /// The position counts the local row as 0 when it is present, so subscribers must apply the
        /// same offset.
        /// </summary>
        public event EventHandler<int> ItemClick;
        public event EventHandler<int> EllipsisClick;
        #endregion
        #region constructors
        public CollectionCollItemListRecyclerViewAdapter(IList<IPresenterItemCollection> collList, IPresenterItemCollection localCollection)
        {
            m_collectionViewModelList = collList;
            m_localCollection = localCollection;
        }
        #endregion
        #region public methods
        /// <summary>
        /// Replaces both sources and rebinds every row; no per-item change notifications are sent.
        /// </summary>
        public void UpdateViewModelList(IList<IPresenterItemCollection> newList, IPresenterItemCollection localCollection)
        {
            m_collectionViewModelList = newList;
            m_localCollection = localCollection;
            NotifyDataSetChanged();
        }
        #endregion

        #region RecyclerView.Adapter methods
        public override int ItemCount
        {
            // For example, three list entries plus a local collection give 4, and a null list with
            // no local collection gives 0.
            get { return (m_collectionViewModelList == null ? 0 : m_collectionViewModelList.Count) + (m_localCollection == null ? 0 : 1); }
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as CollectionCollItemViewHolder;
            var presenterItemCollection = GetPresenterItemCollectionFromPosition(position);
            viewHolder.PICollection = presenterItemCollection;

            // Synchronized collections get the cloud icon and a visible ellipsis. Others get the
            // device icon, and their ellipsis is Invisible, so it still keeps its space in the
            // row.
            viewHolder.CollectionIcon.SetImageResource(presenterItemCollection.IsSynchronized ? Resource.Drawable.collection_icon_cloud : Resource.Drawable.collection_icon_device);
            viewHolder.CollectionName.Text = presenterItemCollection.Name == null ? "" : presenterItemCollection.Name;
            var countChilds = presenterItemCollection.GetChildCount();
            // Counts above one use the plural format, while 0 and 1 both use the singular format.
            viewHolder.VideosCount.Text = countChilds > 1 ? EasyCaptureStrings.IDS_X_VIDEOSFormat(countChilds) : EasyCaptureStrings.IDS_1_VIDEOFormat(countChilds);
            // the ellipsis reduces the clickable image of the row
            viewHolder.Ellipsis.Visibility = presenterItemCollection.IsSynchronized ? ViewStates.Visible : ViewStates.Invisible;
            // Only the last row, at ItemCount - 1, hides its separator.
            viewHolder.Separator.Visibility = position != ItemCount - 1 ? ViewStates.Visible : ViewStates.Invisible;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context)
            .Inflate(Resource.Layout.organizer_collection_list_item,
                parent, false);

            // The holder receives the two private handlers, so a tap flows from the holder through
            // OnItemClicked or OnEllipsisClicked to the public events.
            var viewholder = new CollectionCollItemViewHolder(itemView, OnItemClicked, OnEllipsisClicked);
            return viewholder;
        }
        #endregion
        #region private methods
        private IPresenterItemCollection GetPresenterItemCollectionFromPosition(int position)
        {
            // out of bounds
            if (position < 0 || position > ItemCount)
            {
                return null;
            }
            if (position == 0 && m_localCollection != null)
            {
                // my collection
                return m_localCollection;
            }
            // With a local collection, position 1 maps to list index 0; without one, positions map
            // to indexes directly.
            return m_collectionViewModelList[position - (m_localCollection == null ? 0 : 1)];
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Raise the item click event
        /// </summary>
        /// <param name="position"></param>
        private void OnItemClicked(int position)
        {
            if (ItemClick != null)
            {
                ItemClick(this, position);
            }
        }
        private void OnEllipsisClicked(int position)
        {
            if (EllipsisClick != null)
            {
                EllipsisClick(this, position);
            }
        }

        #endregion
    }
}
