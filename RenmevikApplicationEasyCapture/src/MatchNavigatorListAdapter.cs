using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Renmevik.Model.Presenter;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The rows of the match navigator: a MatchNavigatorSegmentItemView for each sector of the list
    /// and a MatchNavigatorMatchItemView for any other item, reused as the list recycles them.
    /// </summary>
    public class MatchNavigatorListAdapter : BaseAdapter
    {
        /// <summary>The items shown, null for none; the owner calls NotifyDataSetChanged after a change.</summary>
        public List<IPresenterItem> PresenterItemList { get; set; }

        /// <summary>Whether the rows offer editing; given to each row as it is shown.</summary>
        public bool IsEditable { get; set; }

        public override int Count
        {
            get { return PresenterItemList == null ? 0 : PresenterItemList.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = PresenterItemList[position];
            MatchNavigatorItemViewBase view;
            if (item is IPresenterItemSector)
            {
                view = convertView as MatchNavigatorSegmentItemView ?? new MatchNavigatorSegmentItemView(parent.Context);
            }
            else
            {
                view = convertView as MatchNavigatorMatchItemView ?? new MatchNavigatorMatchItemView(parent.Context);
            }
            view.Index = position;
            view.IsEditable = IsEditable;
            view.PresenterItem = item;
            return view;
        }

        /// <summary>
        /// A tap on a row: the row selects its item.
        /// </summary>
        public void SelectItem(int position, View view)
        {
            var itemView = view as MatchNavigatorItemViewBase;
            if (itemView != null)
            {
                itemView.OnCellSelected(true);
            }
        }
    }
}
