/*
 * Backs a list view with favorite presenter items. The indexer returns an entry's Extension when
 * it is an IPresenterItemViewModel, and GetView passes that same value to FavoritesItemView to
 * build or recycle the row. A null list counts as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Widget;
using Android.Views;
using Android.Content;


using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.Application.EasyCapture
{
    public class FavoritesListAdapter : BaseAdapter<IPresenterItemViewModel>
    {
        #region fields
        private IList<IPresenterItem> m_docItemViewModelList;
        #endregion

        #region constructors
        public FavoritesListAdapter(IList<IPresenterItem> docList)
        {
            m_docItemViewModelList = docList;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Swaps the list and tells the list view to redraw. A null list is accepted and gives a
        /// Count of 0.
        /// </summary>
        public void ChangeDocItemViewModelList(IList<IPresenterItem> newList)
        {
            m_docItemViewModelList = newList;
            NotifyDataSetChanged();
        }
        #endregion

        #region Adapter methods
        public override IPresenterItemViewModel this[int index]
        {
            get
            {
                // An index past the end, a null entry, or an Extension that is not an
                // IPresenterItemViewModel all yield null.
                if (m_docItemViewModelList == null || index >= m_docItemViewModelList.Count)
                {
                    return null;
                }
                var presenterItem = m_docItemViewModelList[index];
                if(presenterItem != null && presenterItem.Extension != null)
                {
                    return presenterItem.Extension as IPresenterItemViewModel;
                }
                return null;
            }
        }
        public override long GetItemId(int position)
        {
            if (m_docItemViewModelList != null)
            {
                int intPosition = (int)position;

                var count = m_docItemViewModelList.Count;
            }
            return 0;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            IPresenterItemViewModel vm = null;
            var presenterItem = m_docItemViewModelList[position] ;
            if (presenterItem != null && presenterItem.Extension != null)
            {
                vm = presenterItem.Extension as IPresenterItemViewModel;
            }
            
            // vm is null when the entry or its Extension is missing. convertView is passed on so
            // an existing row view can be reused.
            return FavoritesItemView.CreateViewFromViewModelItem(vm, parent, convertView);
        }
        public override int Count
        {
            get
            {
                if (m_docItemViewModelList == null)
                {
                    return 0;
                }

                return m_docItemViewModelList.Count;
            }
        }
        #endregion
    }
}
