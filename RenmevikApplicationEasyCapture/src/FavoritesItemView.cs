using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// One row of the favorites list: the favorite video's name.
    /// </summary>
    public class FavoritesItemView : LinearLayout
    {
        public FavoritesItemView(Context context) : base(context)
        {
        }

        public FavoritesItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>Reuses a row given back by the list, else inflates one, and shows the item in it.</summary>
        public static View CreateViewFromViewModelItem(IPresenterItemViewModel viewModel, ViewGroup parent, View convertView)
        {
            var view = convertView as FavoritesItemView
                ?? (FavoritesItemView)LayoutInflater.From(parent.Context).Inflate(Resource.Layout.favorites_item, parent, false);
            view.FindViewById<TextView>(Resource.Id.FavoritesItem_Name_text).Text = viewModel?.PresenterItem?.Name ?? string.Empty;
            return view;
        }
    }
}
