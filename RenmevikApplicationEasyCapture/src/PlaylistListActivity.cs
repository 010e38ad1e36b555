/*
 * Runs the playlist list screen: an app-compat activity with a toolbar, a left navigation drawer
 * and one PlaylistListFragment in its container. OnCreate builds the layout, the drawer toggle and
 * the drawer menu, then either adds a new fragment or reuses the one the fragment manager
 * restored. OnStart subscribes to navigation view clicks, login view model changes and application
 * configuration changes, and OnStop removes the same handlers, so these subscriptions last only
 * while the activity is started. Login changes refresh the drawer header, and changes to available
 * spaces rebuild the whole drawer through NavigationHelpers.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Google.Android.Material.Navigation;
using Renmevik.Common.Statistics;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;

namespace Renmevik.Application.EasyCapture
{
    [Activity(Label = "@string/ApplicationName", Theme = "@style/RenmevikExpressTheme", WindowSoftInputMode = SoftInput.AdjustPan, ResizeableActivity = true)]
    public class PlaylistListActivity : AndroidX.AppCompat.App.AppCompatActivity, IActivityUpdateDrawer
    {
        /// <summary>
        /// Taken from the application controller in OnCreate; its LoginViewModel feeds the drawer
        /// header and raises the login events, so it must be set before OnStart registers handlers.
        /// </summary>
        private ApplicationViewModel m_appViewModel;
        private AndroidX.DrawerLayout.Widget.DrawerLayout m_drawerLayout;
        private AndroidX.AppCompat.App.ActionBarDrawerToggle m_drawerToggle;
        /// <summary>
        /// Set when the fragment is created or recovered in OnCreate; stays null if the container
        /// holds a fragment of another type, which the Home handling checks for.
        /// </summary>
        private PlaylistListFragment m_playlistListFragment;

        /// <summary>
        /// Bound to the main looper when the activity is constructed and released in OnDestroy.
        /// </summary>
        private Handler m_handler = new Handler(Android.OS.Looper.MainLooper);


        public PlaylistListActivity()
        {
        }

        /// <summary>
        /// Used by the Android runtime when it wraps an existing Java instance of this activity.
        /// </summary>
        protected PlaylistListActivity(nint javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The cast throws InvalidCastException if the application object is not a
            // RenmevikExpressApplication.
            m_appViewModel = ((RenmevikExpressApplication)this.Application).ApplicationController.ApplicationViewModel;

            SetContentView(Resource.Layout.playlist_main);

            AndroidX.AppCompat.Widget.Toolbar toolbar = (AndroidX.AppCompat.Widget.Toolbar)FindViewById(Resource.Id.toolbar);
            toolbar.SetTitleTextColor(AndroidX.Core.Content.ContextCompat.GetColor(this, Resource.Color.secondaryWhite));

            // SetSupportActionBar must run before SupportActionBar is read on the next line,
            // otherwise that property is null.
            SetSupportActionBar(toolbar);
            SupportActionBar.Title = EasyCaptureStrings.IDS_PLAYLISTS;

            m_drawerLayout = (AndroidX.DrawerLayout.Widget.DrawerLayout)FindViewById(Resource.Id.drawer_layout);
            // The toggle follows drawer slides to animate the home icon; both accessibility
            // strings use the same resource.
            m_drawerToggle = new AndroidX.AppCompat.App.ActionBarDrawerToggle(this, m_drawerLayout, Resource.String.navigation_drawer_open, Resource.String.navigation_drawer_open);
            m_drawerLayout.AddDrawerListener(m_drawerToggle);

            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            BuildDrawer(Resource.Id.navigation_view_navigation_header);

            // After recreation, for example on rotation, the fragment manager has already restored
            // the fragment in the container, so this check prevents adding a second copy.
            AndroidX.Fragment.App.Fragment playlistListFrag = this.SupportFragmentManager.FindFragmentById(Resource.Id.playlistListFragContainer);
            if (playlistListFrag == null)
            {
                m_playlistListFragment = new PlaylistListFragment();
                AndroidX.Fragment.App.FragmentTransaction ft = this.SupportFragmentManager.BeginTransaction();
                ft.Add(Resource.Id.playlistListFragContainer, m_playlistListFragment);
                ft.Commit();
            }
            else if (playlistListFrag is PlaylistListFragment)
            {
                m_playlistListFragment = (PlaylistListFragment)playlistListFrag;
            }

            // Called after the drawer and toggle exist so the home icon matches the drawer's
            // current open or closed state.
            m_drawerToggle.SyncState();
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Each call here has a matching call with false in OnStop; without that pairing a stop
            // and restart would subscribe every handler twice.
            RegisterPlaylistListFragmentHandlers(true);
            RegisterLocalUIHandlers(true);
            RegisterGeneralViewModelOrModelHandlers(true);

            (this.Application as RenmevikExpressApplication).SendGoogleAnalyticsPageView(StatisticsTrackingEventPage.playlist.ToString());
        }

        protected override void OnStop()
        {
            base.OnStop();

            RegisterPlaylistListFragmentHandlers(false);
            RegisterLocalUIHandlers(false);
            RegisterGeneralViewModelOrModelHandlers(false);
        }

        protected override void OnDestroy()
        {
            // The wrapper fields are nulled after disposal, so any later callback sees null; only
            // the null checks in the handlers guard against that.
            if (m_drawerLayout != null)
            {
                m_drawerLayout.Dispose();
                m_drawerLayout = null;
            }
            if (m_drawerToggle != null)
            {
                m_drawerToggle.Dispose();
                m_drawerToggle = null;
            }
            if (m_handler != null)
            {
                m_handler.Dispose();
                m_handler = null;
            }

            base.OnDestroy();
            this.Dispose();
        }

        #region Menu

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            return base.OnCreateOptionsMenu(menu);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion Menu

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    // Home while a search is active clears the search and finishes the activity;
                    // otherwise the toggle opens or closes the drawer, and the direct OpenDrawer
                    // call is reached only when the toggle is null. Home always returns true, so
                    // the base class never handles it.
                    if (m_playlistListFragment != null && m_playlistListFragment.IsInSearch)
                    {
                        m_playlistListFragment.ClearSearch();
                        this.Finish();
                    }
                    else if (m_drawerToggle != null)
                    {
                        m_drawerToggle.OnOptionsItemSelected(item);
                    }
                    else
                    {
                        m_drawerLayout.OpenDrawer(AndroidX.Core.View.GravityCompat.Start);
                    }
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public void OnNavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs arg)
        {
            // The drawer is closed before the selected item is passed to the shared helper.
            m_drawerLayout.CloseDrawers();
            NavigationHelpers.ProcessNavigationItemSelected(this, arg.MenuItem, 36);
        }

        private void RegisterLocalUIHandlers(bool register)
        {
            // The using block releases only this managed view wrapper after the handlers are
            // changed; the view stays in the layout.
            using (NavigationView navigationView = this.FindViewById(Resource.Id.navigation_view_navigation_header) as NavigationView)
            {
                if (navigationView != null)
                {
                    // Check registration for Navigation item clicks
                    if (register)
                    {
                        navigationView.NavigationItemSelected += OnNavigationItemSelected;
                    }
                    else
                    {
                        navigationView.NavigationItemSelected -= OnNavigationItemSelected;
                    }

                    // Check registration for Navigation header clicks
                    Android.Views.View navViewHeader = navigationView.GetHeaderView(0);
                    // Index 0 is the first header view; the null checks skip header click handling
                    // when the layout has no header or no logo image.
                    if (navViewHeader != null)
                    {
                        var imgHeader = navViewHeader.FindViewById(Resource.Id.ivHeaderLogo);
                        if (imgHeader != null)
                        {
                            if (register)
                            {
                                imgHeader.Click += this.OnHandleNavigatioHeaderClick;
                            }
                            else
                            {
                                imgHeader.Click -= this.OnHandleNavigatioHeaderClick;
                            }
                        }
                    }
                }
            }
        }

        private void RegisterPlaylistListFragmentHandlers(bool register)
        {
            if (m_playlistListFragment != null)
            {
            }
        }

        /// <summary>
        /// Both sources are application-level objects, so removing these handlers in OnStop drops
        /// their references to a stopped activity.
        /// </summary>
        private void RegisterGeneralViewModelOrModelHandlers(bool register)
        {
            if (register)
            {
                m_appViewModel.LoginViewModel.PropertyChanged += this.OnHandleLoginViewModel;
                ((RenmevikExpressApplication)this.Application).ApplicationConfiguration.PropertyChanged += this.OnHandleApplicationConfiguration;
            }
            else
            {
                m_appViewModel.LoginViewModel.PropertyChanged -= this.OnHandleLoginViewModel;
                ((RenmevikExpressApplication)this.Application).ApplicationConfiguration.PropertyChanged -= this.OnHandleApplicationConfiguration;
            }
        }

        private void OnHandleLoginViewModel(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only these two properties affect the header; a change to any other LoginViewModel
            // property is ignored here.
            if (e.PropertyName == "IsUserLoggedIn" || e.PropertyName == "Email")
            {
                using (NavigationView navigationView = this.FindViewById(Resource.Id.navigation_view_navigation_header) as NavigationView)
                {
                    NavigationHelpers.UpdateNavigationDrawerHeader(navigationView, m_appViewModel.LoginViewModel);
                }
            }
        }

        private void OnHandleNavigatioHeaderClick(object sender, System.EventArgs a)
        {
            // The drawer is closed first if it still exists, then the header click is delegated
            // with the current login state.
            if (m_drawerLayout != null)
            {
                m_drawerLayout.CloseDrawers();
            }

            NavigationHelpers.ProcessNavigationHeaderClick(this, m_appViewModel.LoginViewModel);
        }

        private void OnHandleApplicationConfiguration(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // If the available spaces change, let's reconfigure the drawer, including the possibility of changing the ui on the drawer
            if (e.PropertyName == "AvailableSpaces")
            {
                // The whole drawer is rebuilt because the menu items may change, and
                // InvalidateOptionsMenu asks for the options menu to be recreated.
                BuildDrawer(Resource.Id.navigation_view_navigation_header);
                this.InvalidateOptionsMenu();
            }
        }

        /// <summary>
        /// Builds the menu, then the header, then the branded channel list only when
        /// ShowBrandedMenu is true; if the id does not resolve to a NavigationView, nothing is
        /// built.
        /// </summary>
        private void BuildDrawer(int navViewIdInLayout)
        {
            using (NavigationView navigationView = this.FindViewById(navViewIdInLayout) as NavigationView)
            {
                if (navigationView != null)
                {
                    NavigationHelpers.CreateLeftDrawerMenu(this, navigationView);
                    NavigationHelpers.UpdateNavigationDrawerHeader(navigationView, m_appViewModel.LoginViewModel);

                    if (((RenmevikExpressApplication)this.Application).ApplicationConfiguration.ShowBrandedMenu)
                    {
                        NavigationHelpers.UpdateNavigationDrawerBrandedChannelListWithViewModel(this, navViewIdInLayout, ((RenmevikExpressApplication)this.Application).ApplicationController.FullBrandedNavigationController);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the drawer for the IActivityUpdateDrawer contract, using the same navigation
        /// view id as OnCreate.
        /// </summary>
        public void UpdateDrawer()
        {
            BuildDrawer(Resource.Id.navigation_view_navigation_header);
        }
    }
}
