using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AndroidX.AppCompat.App;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The signed-in user's favorite videos on the server (the remote organizer's favorites, active
    /// while the screen shows and followed as they arrive); tapping one opens it in the tagger.
    /// Reached from the drawer by a subscriber.
    /// </summary>
    [Activity(Label = "@string/app_name")]
    public class FavoritesActivity : AppCompatActivity
    {
        ListView m_listView;
        FavoritesListAdapter m_adapter;

        public FavoritesActivity()
        {
        }

        protected FavoritesActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        IPresenterItemListerViewModel Lister
        {
            get { return ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.RemoteOrganizerViewModel.FavoritePresenterItemMatchViewModel as IPresenterItemListerViewModel; }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.simple_list_screen);
            Title = EasyCaptureStrings.IDS_FAVORITES;
            FindViewById<Button>(Resource.Id.screen_action_button).Visibility = Android.Views.ViewStates.Gone;
            m_listView = FindViewById<ListView>(Resource.Id.screen_list);
            m_adapter = new FavoritesListAdapter(new List<IPresenterItem>());
            m_listView.Adapter = m_adapter;
            m_listView.ItemClick += ListView_ItemClick;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The match lister lists only in a channel: before any browsing, the user's own.
            var context = ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.RemoteOrganizerViewModel.PresenterContext;
            if (context.LocationManager.LocationContext.ChannelId <= 0 && context.SessionManager.UserInfo != null)
                context.LocationManager.Init(new LocationContext(context.SessionManager.UserInfo.PersonalChannelId, 0));
            var lister = Lister;
            if (lister != null)
            {
                lister.PropertyChanged += Lister_PropertyChanged;
                lister.Activate(true);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            ShowList();
        }

        protected override void OnStop()
        {
            var lister = Lister;
            if (lister != null)
            {
                lister.PropertyChanged -= Lister_PropertyChanged;
                lister.Activate(false);
            }
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            m_listView.ItemClick -= ListView_ItemClick;
            base.OnDestroy();
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var items = Lister?.PresenterItemList;
            if (items == null || e.Position < 0 || e.Position >= items.Count)
                return;
            NavigationHelpers.EnterTaggerMode(this, items[e.Position]);
        }

        private void Lister_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Renmevik.Common.BindableObject.IsProperty(sender, e, "PresenterItemList"))
                RunOnUiThread(ShowList);
        }

        private void ShowList()
        {
            m_adapter.ChangeDocItemViewModelList(Lister?.PresenterItemList ?? new List<IPresenterItem>());
        }
    }
}
