using System.Collections.Generic;
using Android.Views;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Adapter of the organizer's video list: the favorites list's adapter (each row's view model
    /// is the item's Extension) with the organizer's rows.
    /// </summary>
    public class OrganizerDocItemListAdapter : FavoritesListAdapter
    {
        public OrganizerDocItemListAdapter(IList<IPresenterItem> docList)
            : base(docList)
        {
        }

        public void ChangeOrganizerDocItemViewModelList(IList<IPresenterItem> newList)
        {
            ChangeDocItemViewModelList(newList);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return OrganizerDocItemView.CreateViewFromViewModelItem(this[position] as IPresenterItemMatchViewModel, parent, convertView);
        }
    }
}
