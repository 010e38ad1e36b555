/*
 * Hosts the collections screen, which has a toolbar with a sync-status action, a left navigation
 * drawer and a list fragment of collections. OnCreate inflates the layout, wires the drawer
 * toggle, builds the drawer, and then either creates the list fragment or reuses one the fragment
 * manager already holds. OnStart subscribes to the fragment's plus button, the drawer's item and
 * header clicks, login view model changes and application configuration changes. OnStop removes
 * those same subscriptions, so the handlers are attached only between the two calls. Leaving by
 * back press or by another drawer entry clears the collection filter on the local browsing view
 * model.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common.Statistics;
using Renmevik.Library.Synchronization;
using Google.Android.Material.Navigation;
using Java.Lang;
using System;
using static AndroidX.RecyclerView.Widget.RecyclerView;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// AdjustResize shrinks the window above the soft keyboard instead of letting the keyboard
    /// cover it, and ResizeableActivity allows the activity to be resized in multi-window mode. The
    /// IActivityUpdateDrawer implementation lets other code ask for a drawer rebuild.
    /// </summary>
    [Activity(Label = "@string/ApplicationName", Theme = "@style/RenmevikExpressTheme", WindowSoftInputMode = SoftInput.AdjustResize, ResizeableActivity = true)]
    public class CollectionActivity : AppCompatActivity, IActivityUpdateDrawer
    {
        #region fields
        /// <summary>
        /// TOOL_BAR_MENU uses this id to build the sync-status toolbar item. OnCreateOptionsMenu
        /// uses it to enable and tint that item, and OnOptionsItemSelected matches it to open the
        /// status dialog.
        /// </summary>
        private const int SYNCHRO_MENU_ID = 11;
        // navigation menu item id of the collections entry
        private const int COLLECTIONS_NAVIGATION_ITEM_ID = 31;
        // app view model
        private ApplicationViewModel m_appViewModel;
        // left side drawer
        private DrawerLayout m_drawerLayout;
        /// <summary>
        /// Ties the drawer to the toolbar's Home button: it animates the hamburger icon and opens
        /// or closes the drawer when Home is selected.
        /// </summary>
        private ActionBarDrawerToggle m_drawerToggle;
        // list fragment holding the iew
        private CollectionCollListFragment m_collListFragment;
        // handler to dispatch jobs on the UI thread
        private Handler m_handler = new Handler(Looper.MainLooper);
        #endregion

        #region constructors

        public CollectionActivity() : base()
        {
        }

        /// <summary>
        /// The Android runtime bindings call this constructor when they wrap an existing Java
        /// instance; transfer says who owns the JNI handle.
        /// </summary>
        protected CollectionActivity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) :
            base(javaReference, transfer)
        {
        }
        #endregion
        #region life cycle
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The cast assumes the application object is a RenmevikExpressApplication; any other
            // type makes this throw.
            m_appViewModel = (this.Application as RenmevikExpressApplication).ApplicationController.ApplicationViewModel;

            SetContentView(Renmevik.Application.EasyCapture.Resource.Layout.organizer_collectionactivity);

            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Renmevik.Application.EasyCapture.Resource.Id.toolbar);
            // customized the toolbar title text color
            toolbar.SetTitleTextColor(ContextCompat.GetColor(this, Renmevik.Application.EasyCapture.Resource.Color.toolbar_color_textcolor));
            // toolbar as the supportactionbar
            SetSupportActionBar(toolbar);

            // set title to "my collections" by default
            SupportActionBar.Title = EasyCaptureStrings.IDS_MYCOLLECTIONS;

            // Slide-out Menu Drawer
            m_drawerLayout = FindViewById<DrawerLayout>(Renmevik.Application.EasyCapture.Resource.Id.organizer_collection_layout_drawer_layout);
            // handles the icon in the toolbar
            m_drawerToggle = new ActionBarDrawerToggle(this, m_drawerLayout, Renmevik.Application.EasyCapture.Resource.String.OpenDrawerHint, Renmevik.Application.EasyCapture.Resource.String.CloseDrawerHint);// see R.values.strings.xml for translations (need to separate the ressource generation for merging with c# library

            // Registering the toggle as a drawer listener lets it animate the icon while the
            // drawer slides. The two SupportActionBar calls show that icon in the Home slot, so
            // taps on it reach OnOptionsItemSelected as Android.Resource.Id.Home.
            m_drawerLayout.AddDrawerListener(m_drawerToggle);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // navigation drawer
            // dynamically add items in this method
            BuildDrawer(Renmevik.Application.EasyCapture.Resource.Id.organizer_collection_left_drawer);

            // create the list fragment in the organizer_collection_list_fragment container
            var fragment = SupportFragmentManager.FindFragmentById(Renmevik.Application.EasyCapture.Resource.Id.organizer_collection_list_fragment);
            // When the activity is recreated, the fragment manager may already have re-added the
            // fragment, so a new one is added only to an empty container. If the container holds
            // some other fragment type, m_collListFragment stays null and
            // RegisterCollListFragmentHandlers does nothing.
            if (fragment == null)
            {
                m_collListFragment = new CollectionCollListFragment();
                var ft = this.SupportFragmentManager.BeginTransaction();
                ft.Add(Renmevik.Application.EasyCapture.Resource.Id.organizer_collection_list_fragment, m_collListFragment);
                ft.Commit();
            }
            else if (fragment is CollectionCollListFragment)
            {
                m_collListFragment = (CollectionCollListFragment)fragment;
            }

            // to display the hamburger icon with the animation
            m_drawerToggle.SyncState();
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Each subscription made here is undone one-for-one in OnStop. A handler added here
            // but not removed there would leave objects reached through the application object
            // holding this activity.
            RegisterCollListFragmentHandlers(register: true);
            RegisterLocalUIHandlers(register: true);
            RegisterGeneralViewModelOrModelHandlers(register: true);

            (this.Application as RenmevikExpressApplication).SendGoogleAnalyticsPageView(StatisticsTrackingEventPage.COLLECTIONS_VIDEOAUTHORING.ToString());
        }

        protected override void OnStop()
        {
            base.OnStop();

            // stop listening
            RegisterCollListFragmentHandlers(register: false);
            RegisterLocalUIHandlers(register: false);
            RegisterGeneralViewModelOrModelHandlers(register: false);

        }
        protected override void OnDestroy()
        {
            // Disposes the managed wrappers of the drawer, its toggle and the handler before the
            // base call. The fields are nulled so the null checks here and in
            // OnHandleNavigatioHeaderClick treat them as released.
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
            base.Dispose();
        }


        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            base.OnCreateOptionsMenu(menu);

            // MenuBuilder fills the menu from TOOL_BAR_MENU. The sync item is then enabled and
            // tinted with the same toolbar text color that OnCreate gives the title. Returning
            // true makes Android show the menu.
            MenuBuilder.Build(ApplicationContext, menu, TOOL_BAR_MENU);
            MenuBuilder.EnableAndGreyMenuItem(menu, SYNCHRO_MENU_ID, true, UIHelper.GetColor(this, Resource.Color.toolbar_color_textcolor));
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Handle the back button pressed
        /// </summary>
        public override void OnBackPressed()
        {
            // Unlike the drawer path, this clears the collection filter without calling Refresh on
            // the browsing view model, and then leaves the screen through the base class.
            ClearDocViewModelCollectionFilter();
            base.OnBackPressed();
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Returning true marks the selection as handled; any other id falls through to the
            // base implementation.
            switch (item.ItemId)
            {
                case SYNCHRO_MENU_ID:
                    // synchronization status
                    var dialog = SynchronizationStatusDialog.CreateDialog();
                    dialog.Show(this.SupportFragmentManager, "SynchronizationStatusDialog");
                    return true;
                case Android.Resource.Id.Home:
                    // handle clicks on the hamburger icon
                    m_drawerToggle.OnOptionsItemSelected(item);
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
        #endregion
        #region event handlers
        /// <summary>
        /// Handle the left side navigation drawer selections.  Close the drawer, process the menu selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        public void OnNavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs arg)
        {
            // close the drawer
            m_drawerLayout.CloseDrawers();
            // Besides the chosen item, the helper gets this screen's own drawer entry id. The
            // check below then clears and refreshes the filter only when a different entry was
            // chosen; for example, re-selecting item 31 keeps the filter.
            NavigationHelpers.ProcessNavigationItemSelected(this, arg.MenuItem, COLLECTIONS_NAVIGATION_ITEM_ID);
            // now that we have left, make sure to clear the list filtering
            // unless we are just going to reload
            if (arg.MenuItem.ItemId != COLLECTIONS_NAVIGATION_ITEM_ID)
            {
                ClearDocViewModelCollectionFilter(alsoRefresh: true);
            }
        }
        #endregion
        #region private methods

        private void RegisterLocalUIHandlers(bool register)
        {
            // One method both attaches and detaches, so OnStart and OnStop touch the same views.
            // The using block disposes only the managed wrapper that FindViewById returned; the
            // view stays in the layout. A missing drawer, header or username view skips just that
            // subscription without an error.
            using (var navigationView = (this.FindViewById(Renmevik.Application.EasyCapture.Resource.Id.organizer_collection_left_drawer) as NavigationView))
            {
                if (navigationView != null)
                {
                    if (register)
                    {
                        navigationView.NavigationItemSelected += OnNavigationItemSelected;
                    }
                    else
                    {
                        navigationView.NavigationItemSelected -= OnNavigationItemSelected;

                    }
                    // Only the first header view (index 0) is searched for the username field
                    // whose click opens the header action.
                    var drawerHeader = navigationView.GetHeaderView(0);
                    if (drawerHeader != null)
                    {
                        var drawerHeaderUsernameTextView = drawerHeader.FindViewById(Renmevik.Application.EasyCapture.Resource.Id.drawer_header_username);
                        if (drawerHeaderUsernameTextView != null)
                        {
                            if (register)
                            {
                                drawerHeaderUsernameTextView.Click += OnHandleNavigatioHeaderClick;
                            }
                            else
                            {
                                drawerHeaderUsernameTextView.Click -= OnHandleNavigatioHeaderClick;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// m_collListFragment is null when OnCreate found a different fragment in the container. In
        /// that case the plus-button handler is neither added nor removed.
        /// </summary>
        private void RegisterCollListFragmentHandlers(bool register)
        {
            if (m_collListFragment != null)
            {
                if (register)
                {
                    m_collListFragment.ActionButtonPlusClicked += OnHandlePlusButtonInItemList;
                }
                else
                {
                    m_collListFragment.ActionButtonPlusClicked -= OnHandlePlusButtonInItemList;
                }
            }
        }

        /// <summary>
        /// Attached in OnStart and detached in OnStop, balanced with the visible lifetime.
        /// </summary>
        private void RegisterGeneralViewModelOrModelHandlers(bool register)
        {
            if (register)
            {
                // view model handlers
                m_appViewModel.LoginViewModel.PropertyChanged += OnHandleLoginViewModel;

                // application configuration
                (this.Application as RenmevikExpressApplication).ApplicationConfiguration.PropertyChanged += OnHandleApplicationConfiguration;
            }
            else
            {
                m_appViewModel.LoginViewModel.PropertyChanged -= OnHandleLoginViewModel;
                (this.Application as RenmevikExpressApplication).ApplicationConfiguration.PropertyChanged -= OnHandleApplicationConfiguration;
            }
        }

        private void OnHandleLoginViewModel(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only these two property names trigger a redraw of the drawer header from the current
            // login view model; any other change is ignored.
            if (e.PropertyName == "IsUserLoggedIn" || e.PropertyName == "Email")
            {
                using (var navigationView = (this.FindViewById(Renmevik.Application.EasyCapture.Resource.Id.organizer_collection_left_drawer) as NavigationView))
                {
                    NavigationHelpers.UpdateNavigationDrawerHeader(navigationView, m_appViewModel.LoginViewModel);
                }
            }
        }

        private void OnHandleNavigatioHeaderClick(object sender, System.EventArgs a)
        {
            // OnDestroy may already have nulled the drawer, hence the check. The drawer closes
            // before the header action runs.
            if (m_drawerLayout != null)
            {
                m_drawerLayout.CloseDrawers();
            }
            NavigationHelpers.ProcessNavigationHeaderClick(this, m_appViewModel.LoginViewModel);
        }

        private void OnHandlePlusButtonInItemList()
        {
            // Creating a collection needs a valid subscription from the synchronization scheduler.
            // When there is none, or it is invalid, the promo activity opens with a title, message
            // and image passed as extras, and the creation dialog is not shown.
            var subs = SynchronizationScheduler.Instance.myRenmevikSubscription;
            if (subs == null || !subs.IsValid)
            {
                var Intent = new Intent(this, typeof(PromoMyRenmevikActivity));
                Intent.PutExtra(PromoMyRenmevikActivity.PromoTitle, EasyCaptureStrings.IDS_MISSINGMYDDFSUBS_NEWCLOUDCOLLECTION_TITLE);
                Intent.PutExtra(PromoMyRenmevikActivity.PromoText, EasyCaptureStrings.IDS_MISSINGMYDDFSUBS_NEWCLOUDCOLLECTION_MSG);
                Intent.PutExtra(PromoMyRenmevikActivity.PromoImageId, Renmevik.Application.EasyCapture.Resource.Drawable.pimped_image_1);
                this.StartActivity(Intent);
                return;
            }

            // The dialog is given the channel manager view model before it is shown.
            var dialog = CreateNewCollectionDialog.CreateDialog();
            dialog.ChannelManagerViewModel = m_appViewModel.ChannelManagerViewModel;
            dialog.Show(this.SupportFragmentManager, "OrganizerCollListCreateNewCollectionDialog");
        }
        /// <summary>
        /// Application configuration handler
        /// </summary>
        private void OnHandleApplicationConfiguration(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A change to AvailableSpaces rebuilds the whole drawer. Invalidating the options menu
            // makes Android call OnCreateOptionsMenu again.
            if (e.PropertyName == "AvailableSpaces")
            {
                BuildDrawer(Resource.Id.organizer_collection_left_drawer);
                // force the menu to be refreshed
                InvalidateOptionsMenu();
            }
        }

        /// <summary>
        /// Remove the filtering
        /// </summary>
        /// <param name="alsoRefresh"></param>
        private void ClearDocViewModelCollectionFilter(bool alsoRefresh = false)
        {
            // The browsing view model is reached through the application controller. The as-cast
            // assumes it is a LocalBrowsingViewModel; any other type leaves ebView null, and the
            // next line then throws. Setting PresenterItemCollection to null removes the
            // collection filter.
            var ebView = (this.Application as RenmevikExpressApplication).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel as LocalBrowsingViewModel;
            ebView.PresenterItemCollection = null;
            if (alsoRefresh == true)
            {
                // refresh the display
                ebView.Refresh();
            }
        }

        /// <summary>
        /// Build left side navigation drawer
        /// </summary>
        /// <param name="navViewIdInLayout"></param>
        private void BuildDrawer(int navViewIdInLayout)
        {
            // Recreates the drawer menu on every call, then refreshes the header from the login
            // state. When ShowBrandedMenu is set, it also adds branded channel entries. It is
            // called from OnCreate, on AvailableSpaces changes and through UpdateDrawer.
            using (var navigationView = (this.FindViewById(navViewIdInLayout) as NavigationView))
            {
                if (navigationView != null)
                {
                    // creates the original menu
                    NavigationHelpers.CreateLeftDrawerMenu(this, navigationView);
                    // update the header view
                    NavigationHelpers.UpdateNavigationDrawerHeader(navigationView, m_appViewModel.LoginViewModel);

                    // update for brands if needed
                    var appConfig = (Application as RenmevikExpressApplication).ApplicationConfiguration;
                    if (appConfig.ShowBrandedMenu)
                    {
                        NavigationHelpers.UpdateNavigationDrawerBrandedChannelListWithViewModel(this, navViewIdInLayout,
                            (Application as RenmevikExpressApplication).ApplicationController.FullBrandedNavigationController);
                    }
                }
            }
        }


        #endregion

        #region IActivityUpdateDrawer
        /// <summary>
        /// Refreshes the left side navigation drawer
        /// </summary>
        public void UpdateDrawer()
        {
            // Callers that hold the activity only as IActivityUpdateDrawer can trigger a rebuild
            // without knowing the drawer's view id.
            BuildDrawer(Resource.Id.organizer_collection_left_drawer);
        }
        #endregion
        #region Constants

        /// <summary>
        /// Holds a single sync-status item with its title and icon. ShowAsAction.IfRoom keeps it in
        /// the toolbar when space allows and moves it to the overflow menu otherwise.
        /// </summary>
        private static readonly MenuBuilder.MenuDesc[] TOOL_BAR_MENU = new MenuBuilder.MenuDesc[]
            {
                new MenuBuilder.MenuDesc(SYNCHRO_MENU_ID, EasyCaptureStrings.IDS_SYNCSTATUS_TITLE, Resource.Drawable.organizer_home_sync_button, ShowAsAction.IfRoom),
            };
        #endregion
    }
}
