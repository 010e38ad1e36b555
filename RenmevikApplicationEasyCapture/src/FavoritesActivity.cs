/*
 * Lists the remote organizer's favorite items in a ListView and opens a tapped one in the tagger,
 * with the same left drawer as the other screens. The lister is activated in OnStart and
 * deactivated in OnStop, and its PropertyChanged is followed only between those calls. Each change
 * of its PresenterItemList is posted to the UI thread and pushed into the adapter. The drawer's
 * handlers follow the same start/stop pairing, while the list click handler and the drawer toggle
 * live from OnCreate to OnDestroy.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.DrawerLayout.Widget;
using Google.Android.Material.Navigation;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The signed-in user's favorite videos on the server (the remote organizer's favorites, active
    /// while the screen shows and followed as they arrive); tapping one opens it in the tagger.
    /// Reached from the drawer by a subscriber; it has the drawer too.
    /// </summary>
    [Activity(Label = "@string/app_name")]
    public class FavoritesActivity : AppCompatActivity, IActivityUpdateDrawer
    {
        ListView m_listView;
        FavoritesListAdapter m_adapter;
        DrawerLayout m_drawerLayout;
        ActionBarDrawerToggle m_drawerToggle;

        public FavoritesActivity()
        {
        }

        protected FavoritesActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Null when the remote organizer's favorite match view model is not a lister, and every
        /// use checks for that. It is read each time, so OnStart and OnStop must get the same
        /// instance for the handler to be removed.
        /// </summary>
        IPresenterItemListerViewModel Lister
        {
            get { return ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.RemoteOrganizerViewModel.FavoritePresenterItemMatchViewModel as IPresenterItemListerViewModel; }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.favorites_activity);
            SetSupportActionBar(FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar));
            Title = EasyCaptureStrings.IDS_FAVORITES;
            m_drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            // Added as a drawer listener so the toggle tracks the drawer opening and closing.
            // SyncState, after UpdateDrawer, sets its icon from the drawer's current state.
            m_drawerToggle = new ActionBarDrawerToggle(this, m_drawerLayout, Resource.String.OpenDrawerHint, Resource.String.CloseDrawerHint);
            m_drawerLayout.AddDrawerListener(m_drawerToggle);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            UpdateDrawer();
            m_drawerToggle.SyncState();
            m_listView = FindViewById<ListView>(Resource.Id.screen_list);
            // Starts empty. The real items arrive through ShowList in OnResume or after a
            // PropertyChanged.
            m_adapter = new FavoritesListAdapter(new List<IPresenterItem>());
            m_listView.Adapter = m_adapter;
            m_listView.ItemClick += ListView_ItemClick;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The match lister lists only in a channel: before any browsing, the user's own.
            var context = ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.RemoteOrganizerViewModel.PresenterContext;
            // A channel id of 0 or below counts as none set. When no user info is present, the
            // location is left as it is.
            if (context.LocationManager.LocationContext.ChannelId <= 0 && context.SessionManager.UserInfo != null)
                context.LocationManager.Init(new LocationContext(context.SessionManager.UserInfo.PersonalChannelId, 0));
            var lister = Lister;
            if (lister != null)
            {
                // Subscribing before Activate(true) means a list change raised during activation
                // still reaches the handler.
                lister.PropertyChanged += Lister_PropertyChanged;
                lister.Activate(true);
            }
            RegisterDrawerHandlers(true);
        }

        protected override void OnResume()
        {
            base.OnResume();
            ShowList();
        }

        protected override void OnStop()
        {
            // Undoes OnStart in reverse order, before base.OnStop.
            RegisterDrawerHandlers(false);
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
            m_drawerToggle.Dispose();
            base.OnDestroy();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The home button opens or closes the drawer through the toggle instead of navigating
            // up, and is consumed either way.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                m_drawerToggle.OnOptionsItemSelected(item);
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public void UpdateDrawer()
        {
            var navigationView = FindViewById<NavigationView>(Resource.Id.navigationView);
            NavigationHelpers.CreateLeftDrawerMenu(this, navigationView);
            NavigationHelpers.UpdateNavigationDrawerHeader(navigationView, ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.LoginViewModel);
        }

        private void RegisterDrawerHandlers(bool register)
        {
            var navigationView = FindViewById<NavigationView>(Resource.Id.navigationView);
            // The user name is looked up in the drawer's first header view.
            var userName = navigationView.GetHeaderView(0).FindViewById(Resource.Id.drawer_header_username);
            if (register)
            {
                navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;
                userName.Click += UserName_Click;
            }
            else
            {
                navigationView.NavigationItemSelected -= NavigationView_NavigationItemSelected;
                userName.Click -= UserName_Click;
            }
        }

        private void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            // The drawer is closed before the shared helper acts on the tapped entry.
            // FAVORITE_NAV_MENU_ID is passed along with it.
            m_drawerLayout.CloseDrawers();
            NavigationHelpers.ProcessNavigationItemSelected(this, e.MenuItem, NavigationHelpers.FAVORITE_NAV_MENU_ID);
        }

        // The header's user name signs in or out, as on the organizer.
        private void UserName_Click(object sender, EventArgs e)
        {
            m_drawerLayout.CloseDrawers();
            NavigationHelpers.ProcessNavigationHeaderClick(this, ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.LoginViewModel);
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The position is checked against the lister's list as it is now, since that list can
            // change before ShowList refills the adapter. An out-of-range tap does nothing.
            var items = Lister?.PresenterItemList;
            if (items == null || e.Position < 0 || e.Position >= items.Count)
                return;
            NavigationHelpers.EnterTaggerMode(this, items[e.Position]);
        }

        private void Lister_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The handler does not assume it runs on the UI thread, so the refresh is posted with
            // RunOnUiThread.
            if (Renmevik.Common.BindableObject.IsProperty(sender, e, "PresenterItemList"))
                RunOnUiThread(ShowList);
        }

        private void ShowList()
        {
            // With no lister or a null list, the adapter is given an empty list.
            m_adapter.ChangeDocItemViewModelList(Lister?.PresenterItemList ?? new List<IPresenterItem>());
        }
    }
}
