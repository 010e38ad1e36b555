/*
 * Feeds a RecyclerView with one row per templated keyword edit view model and raises
 * KeywordClicked with the view model of the tapped row. Setting TemplatedKeywordListViewModel
 * rebinds the whole list, and each holder receives its view model and separator visibility in
 * OnBindViewHolder.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.ViewModel.Session;
using Java.Lang;
using AndroidX.RecyclerView.Widget;

namespace Renmevik.Application.EasyCapture
{
    public class KeywordListRecyclerAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        /// <summary>
        /// The argument is the keyword view model at the tapped position, or null when the list is
        /// missing.
        /// </summary>
        public event EventHandler<ITemplatedKeywordEditViewModel> KeywordClicked;

        ITemplatedKeywordListEditViewModel m_templatedKeywordListViewModel;

        public ITemplatedKeywordListEditViewModel TemplatedKeywordListViewModel
        {
            get { return m_templatedKeywordListViewModel; }
            internal set
            {
                m_templatedKeywordListViewModel = value;
                // Reassigning the source refreshes every row, since the whole list may differ.
                NotifyDataSetChanged();
            }
        }

        public override int ItemCount
        {
            get 
            {
                // A missing list view model or missing list gives an empty RecyclerView rather
                // than an exception.
                if (m_templatedKeywordListViewModel?.TemplatedKeywordEditViewModels == null)
                    return 0;

                return m_templatedKeywordListViewModel.TemplatedKeywordEditViewModels.Count;
            }
        }

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var cvh = holder as KeywordListRecyclerViewHolder;
            cvh.TemplatedKeywordEditViewModel = m_templatedKeywordListViewModel?.TemplatedKeywordEditViewModels?[position];
            // The separator is hidden only under the last row; with 3 items, position 2 is
            // invisible and positions 0 and 1 show it.
            cvh.Separator.Visibility = position == ItemCount - 1 ? ViewStates.Invisible : ViewStates.Visible;
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // first create the view
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.Keyword_List_Recycler_Layout, parent, false);

            // then bind the custom view holder class
            KeywordListRecyclerViewHolder vh = new KeywordListRecyclerViewHolder(itemView, OnItemClicked);
            // The holder receives OnItemClicked so that taps come back here with the row's current
            // position and are turned into KeywordClicked.
            return vh;
        }

        /// <summary>
        /// The position comes from BindingAdapterPosition and may be -1 (NO_POSITION) during a
        /// change; such a click is ignored.
        /// </summary>
        private void OnItemClicked(int position)
        {
            if (position < 0)
                return;
            // The position is used as an index into the same list that ItemCount counts.
            KeywordClicked?.Invoke(this, m_templatedKeywordListViewModel?.TemplatedKeywordEditViewModels?[position]);
        }
    }
}
