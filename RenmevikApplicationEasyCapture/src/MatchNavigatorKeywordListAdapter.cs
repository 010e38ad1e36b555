using System;
using Android.Views;
using Android.Widget;
using Renmevik.Library.Base;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The keywords of a match navigator row (its grid): one MatchNavigatorKeywordView per keyword,
    /// reused as the grid recycles them.
    /// </summary>
    public class MatchNavigatorKeywordListAdapter : BaseAdapter
    {
        /// <summary>The keywords shown, null for none; the owner calls NotifyDataSetChanged after a change.</summary>
        public KeywordList KeywordList { get; set; }

        public override int Count
        {
            get { return KeywordList == null ? 0 : KeywordList.Count; }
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
            var view = convertView as MatchNavigatorKeywordView ?? new MatchNavigatorKeywordView(parent.Context);
            view.Index = position;
            view.Keyword = KeywordList[position];
            return view;
        }
    }
}
