/*
 * Runs the screen of the device's videos. OnCreate sets up the toolbar and the drawer toggle, and
 * attaches the document list fragment or reuses a restored one. OnStart and OnStop pair calls to
 * RegisterHandlers, which hooks the drawer, the fragment's events and the lister's
 * PropertyChanged, and remembers that lister in m_lister. OnResume asks for the subscription
 * status again when needed, shows the list and refreshes browsing. Videos picked from the gallery
 * or recorded by the camera come back to OnActivityResult and are passed to ImportVideos as URI
 * strings.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.DrawerLayout.Widget;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using Renmevik.Common.Statistics;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Organizer;
using Google.Android.Material.Navigation;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The main screen: the videos of the device (the local organizer's list, shown by the
    /// document list fragment) with the navigation drawer. Tapping a video opens it in the tagger,
    /// the action buttons start a capture or import videos of the device's gallery or camera, the
    /// sync menu shows the synchronization status.
    /// </summary>
    [Activity(Label = "@string/app_name", WindowSoftInputMode = SoftInput.AdjustResize, ResizeableActivity = true)]
    public class OrganizerActivity : AppCompatActivity, IActivityUpdateDrawer
    {
        #region fields
        // the requests to the device's gallery and camera
        private const int RC_PICK_VIDEOS = 1;
        /// <summary>
        /// OnActivityResult imports only answers carrying one of these two request codes.
        /// </summary>
        private const int RC_CAPTURE_VIDEO = 2;
        // app view model
        private ApplicationViewModel m_appViewModel;
        // left side drawer
        private DrawerLayout m_drawerLayout;
        private ActionBarDrawerToggle m_drawerToggle;
        // the list of the videos
        private OrganizerDocListFragment m_docListFragment;
        // the lister the list shows
        private IPresenterItemListerViewModel m_lister;
        #endregion

        #region constructors
        public OrganizerActivity() : base()
        {
        }

        protected OrganizerActivity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) :
            base(javaReference, transfer)
        {
        }
        #endregion

        #region life cycle
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            m_appViewModel = (this.Application as RenmevikExpressApplication).ApplicationController.ApplicationViewModel;

            SetContentView(Resource.Layout.organizer_activity);

            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            toolbar.SetTitleTextColor(ContextCompat.GetColor(this, Resource.Color.toolbar_color_textcolor));
            SetSupportActionBar(toolbar);
            SupportActionBar.Title = EasyCaptureStrings.IDS_MYVIDEOS;

            m_drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            m_drawerToggle = new ActionBarDrawerToggle(this, m_drawerLayout, Resource.String.OpenDrawerHint, Resource.String.CloseDrawerHint);
            m_drawerLayout.AddDrawerListener(m_drawerToggle);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // The drawer is built once the layout is set. SyncState comes last, after the toggle
            // and fragment are in place.
            BuildDrawer();

            // A fragment restored after recreation is found by id and reused, so no second copy is
            // added.
            var fragment = SupportFragmentManager.FindFragmentById(Resource.Id.organizer_doc_list_fragment);
            if (fragment == null)
            {
                m_docListFragment = new OrganizerDocListFragment();
                var ft = this.SupportFragmentManager.BeginTransaction();
                ft.Add(Resource.Id.organizer_doc_list_fragment, m_docListFragment);
                ft.Commit();
            }
            else
            {
                m_docListFragment = fragment as OrganizerDocListFragment;
            }

            // Sets the toggle's icon to match whether the drawer is open, including after a
            // restore.
            m_drawerToggle.SyncState();
        }

        protected override void OnStart()
        {
            base.OnStart();
            RegisterHandlers(register: true);
            (this.Application as RenmevikExpressApplication).SendGoogleAnalyticsPageView(StatisticsTrackingEventPage.OrganizerMyCaptures.ToString());
        }

        protected override void OnResume()
        {
            base.OnResume();
            // A subscription status that came while the screen before (the sign-in) was current
            // showed its dialog there, and that screen is gone: asked again, the controller shows
            // it here.
            var subscription = m_appViewModel.myRenmevikSubscription;
            // The dialog's tag is checked so that no second copy is shown over one already
            // present.
            if (subscription.IsConnectedTo && !subscription.IsValid && SupportFragmentManager.FindFragmentByTag("myRenmevikSubscriptionValidationDialog") == null)
                subscription.RefreshSubscriptionStatus();
            // Runs after OnStart's RegisterHandlers, so m_lister is already set here.
            ShowList();
            var browsing = m_appViewModel.LocalOrganizerViewModel.BrowsingViewModel;
            // Refresh is called only when the browsing view model allows it.
            if (browsing != null && browsing.CanRefresh)
                browsing.Refresh();
        }

        protected override void OnStop()
        {
            base.OnStop();
            RegisterHandlers(register: false);
        }

        protected override void OnDestroy()
        {
            if (m_drawerToggle != null)
            {
                m_drawerToggle.Dispose();
                m_drawerToggle = null;
            }
            base.OnDestroy();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only successful answers to this screen's two requests that carry data are handled.
            if ((requestCode != RC_PICK_VIDEOS && requestCode != RC_CAPTURE_VIDEO) || resultCode != Result.Ok || data == null)
                return;
            // Several videos come as the answer's clip data, one as its data.
            var urls = new List<string>();
            if (data.ClipData != null)
            {
                // Each clip item's URI becomes one string, so three picked videos give three
                // entries.
                for (int i = 0; i < data.ClipData.ItemCount; i++)
                    urls.Add(data.ClipData.GetItemAt(i).Uri.ToString());
            }
            else if (data.Data != null)
            {
                urls.Add(data.Data.ToString());
            }
            // An answer with neither clip data nor data imports nothing.
            if (urls.Count > 0)
                (this.Application as RenmevikExpressApplication).ApplicationController.ImportVideos(urls.ToArray());
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                m_drawerToggle.OnOptionsItemSelected(item);
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
        #endregion

        #region event handlers
        private void OnNavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs arg)
        {
            m_drawerLayout.CloseDrawers();
            NavigationHelpers.ProcessNavigationItemSelected(this, arg.MenuItem, NavigationHelpers.VIDEOS_NAV_MENU_ID);
        }

        private void OnNavigationHeaderClicked(object sender, EventArgs e)
        {
            m_drawerLayout.CloseDrawers();
            NavigationHelpers.ProcessNavigationHeaderClick(this, m_appViewModel.LoginViewModel);
        }

        private void OnItemClicked(int position)
        {
            var items = m_lister?.PresenterItemList;
            if (items == null || position < 0 || position >= items.Count)
                return;
            NavigationHelpers.EnterTaggerMode(this, items[position]);
        }

        private void OnLiveReplayClicked()
        {
            // The tagger opens with no item and liveReplay set.
            NavigationHelpers.EnterTaggerMode(this, null, liveReplay: true);
        }

        private void OnCameraRollClicked()
        {
            var intent = new Intent(Intent.ActionGetContent);
            intent.SetType("video/*");
            // ExtraAllowMultiple lets the gallery return several videos, which then arrive as clip
            // data.
            intent.PutExtra(Intent.ExtraAllowMultiple, true);
            StartActivityForResult(intent, RC_PICK_VIDEOS);
        }

        private void OnVideoCameraClicked()
        {
            // Asks a camera app to record a video, whose answer arrives in OnActivityResult under
            // RC_CAPTURE_VIDEO.
            StartActivityForResult(new Intent(Android.Provider.MediaStore.ActionVideoCapture), RC_CAPTURE_VIDEO);
        }

        private void OnSynchroMenuClicked()
        {
            var dialog = SynchronizationStatusDialog.CreateDialog();
            dialog.Show(this.SupportFragmentManager, "SynchronizationStatusDialog");
        }

        private void OnListerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "PresenterItemList"))
                RunOnUiThread(ShowList);
        }
        #endregion

        #region private methods
        private void RegisterHandlers(bool register)
        {
            using (var navigationView = FindViewById(Resource.Id.organizer_left_drawer) as NavigationView)
            {
                // Drawer and header handlers are touched only when the drawer view, and then the
                // header's user name, are found.
                if (navigationView != null)
                {
                    if (register)
                        navigationView.NavigationItemSelected += OnNavigationItemSelected;
                    else
                        navigationView.NavigationItemSelected -= OnNavigationItemSelected;
                    // The header's user name signs in or out, as on the collections screen.
                    var userName = navigationView.GetHeaderView(0)?.FindViewById(Resource.Id.drawer_header_username);
                    if (userName != null)
                    {
                        if (register)
                            userName.Click += OnNavigationHeaderClicked;
                        else
                            userName.Click -= OnNavigationHeaderClicked;
                    }
                }
            }
            // The fragment's five events are hooked and unhooked as one set, so each handler is
            // attached at most once.
            if (m_docListFragment != null)
            {
                if (register)
                {
                    m_docListFragment.ItemClicked += OnItemClicked;
                    m_docListFragment.ActionButtonLiveReplayClicked += OnLiveReplayClicked;
                    m_docListFragment.ActionButtonCameraRollClicked += OnCameraRollClicked;
                    m_docListFragment.ActionButtonVideoCameraClicked += OnVideoCameraClicked;
                    m_docListFragment.SynchroMenuClicked += OnSynchroMenuClicked;
                }
                else
                {
                    m_docListFragment.ItemClicked -= OnItemClicked;
                    m_docListFragment.ActionButtonLiveReplayClicked -= OnLiveReplayClicked;
                    m_docListFragment.ActionButtonCameraRollClicked -= OnCameraRollClicked;
                    m_docListFragment.ActionButtonVideoCameraClicked -= OnVideoCameraClicked;
                    m_docListFragment.SynchroMenuClicked -= OnSynchroMenuClicked;
                }
            }
            // The lister is looked up again each time, and any previous one is always unsubscribed
            // first. This means a changed browsing view model keeps at most one handler.
            // Unregistering leaves m_lister null.
            var lister = m_appViewModel.LocalOrganizerViewModel.BrowsingViewModel?.PresenterItemListerViewModel;
            if (m_lister != null)
                m_lister.PropertyChanged -= OnListerPropertyChanged;
            m_lister = register ? lister : null;
            if (m_lister != null)
                m_lister.PropertyChanged += OnListerPropertyChanged;
        }

        private void ShowList()
        {
            if (m_docListFragment == null || m_lister == null)
                return;
            // A null item list is shown as empty.
            m_docListFragment.ChangeOrganizerDocItemViewModelList(m_lister.PresenterItemList ?? new List<IPresenterItem>(), false, false);
        }

        private void BuildDrawer()
        {
            using (var navigationView = FindViewById(Resource.Id.organizer_left_drawer) as NavigationView)
            {
                if (navigationView != null)
                {
                    NavigationHelpers.CreateLeftDrawerMenu(this, navigationView);
                    NavigationHelpers.UpdateNavigationDrawerHeader(navigationView, m_appViewModel.LoginViewModel);
                }
            }
        }
        #endregion

        #region IActivityUpdateDrawer
        public void UpdateDrawer()
        {
            // Other code can ask for the drawer's menu and header to be rebuilt through
            // IActivityUpdateDrawer.
            BuildDrawer();
        }
        #endregion
    }
}
