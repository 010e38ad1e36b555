/*
 * Shows the current user's subscription groups in a list fragment inside a navigation-drawer
 * screen, and can forward a restored TV context to the remote content screen. OnCreate sets up the
 * toolbar, the drawer and the fragment. OnStart subscribes to subscription, login and
 * configuration change events and OnStop removes them, so the handlers are attached only while the
 * activity is started. The shared subscriptions view model feeds the fragment in OnStart and again
 * whenever its SubscriptionGroups property changes. A recreation intent read in OnResume either
 * launches RemoteContentActivity at once or is kept in DeferredRecreationContext until the next
 * view-model property change, when the loaded groups supply the title.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Graphics.Drawables;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.DrawerLayout.Widget;
using Google.Android.Material.Navigation;
using Android.Text;
using Android.Text.Style;
using Android.Webkit;
using Renmevik.Application.EasyCapture;

using System;
using System.ComponentModel;

using Renmevik.Common;
using Renmevik.Common.Statistics;
using Renmevik.Library.Common;
using Renmevik.Model.Presenter;
using Renmevik.Application;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using Java.Lang;
using Environment = Android.OS.Environment;
using Console = System.Console;
using String = System.String;
using Exception = System.Exception;

namespace Renmevik.Application.EasyCapture
{
	/// <summary>
	/// Activity listing the subscriptions of the current user.
	/// </summary>
	[Activity(Label = "@string/ApplicationName",
		Theme = "@style/RenmevikExpressTheme",
	    WindowSoftInputMode = SoftInput.AdjustPan,
	    ResizeableActivity = true
	    )]
	public class SubscriptionActivity : TVContextRecreationActivityBase, IActivityUpdateDrawer
	{


		#region Constructor
		/// <summary>
		/// Standard constructor
		/// </summary>
		public SubscriptionActivity ()
		{
		}

		/// <param name="javaReference"></param>
		/// <param name="transfer"></param>
		protected SubscriptionActivity (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		#endregion

				
		/// <summary>
		/// App-wide subscriptions view model read in OnCreate; its PropertyChanged handler is
		/// attached in OnStart and removed in OnStop.
		/// </summary>
		private IUserSubscriptionsViewModel m_subViewModel;
		
		private DrawerLayout m_drawerLayout;
		private ActionBarDrawerToggle m_drawerToggle;
		
		private SubscriptionItemListFragment m_subListFragment;


		/// <summary>
		/// Handler bound to the main looper; it is disposed and set to null in OnDestroy.
		/// </summary>
		private Handler m_handler = new Handler (Looper.MainLooper);


		
		/// <summary>
		/// Standard activity initialization hook
		/// </summary>
		/// <param name="savedInstanceState"></param>
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// Read before any UI is built because OnStart, the handlers and the recreation logic
			// all dereference it.
			m_subViewModel = ApplicationCoreState.Instance.ApplicationController.ApplicationViewModel.UserSubscriptionViewModel;


			this.SetContentView (Resource.Layout.SubscriptionLayout);

			var toolBar = FindViewById<AndroidX.AppCompat.Widget.Toolbar> (Resource.Id.Toolbar);
			toolBar.SetTitleTextColor (ContextCompat.GetColor(this, Resource.Color.app_foreground));

			SetSupportActionBar (toolBar);
			SupportActionBar.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SUBSCRIPTIONS;

			m_drawerLayout = FindViewById<DrawerLayout> (Resource.Id.DrawerLayout);
			// The toggle ties the toolbar home button to the drawer; adding it as a drawer
			// listener lets its icon follow the drawer as it opens and closes.
			m_drawerToggle = new ActionBarDrawerToggle (this, m_drawerLayout, Resource.String.drawer_open, Resource.String.drawer_open);
			m_drawerLayout.AddDrawerListener (m_drawerToggle);
			
			SupportActionBar.SetHomeButtonEnabled (true);
			SupportActionBar.SetDisplayHomeAsUpEnabled (true);

            // Fills the drawer menu and header; the same call runs again when AvailableSpaces
            // changes and through UpdateDrawer.
            BuildDrawer(Resource.Id.ChannelNavigationView);

			// After a recreation such as a rotation, the fragment manager restores the earlier
			// fragment, so a new one is added only when the content frame is empty. If the frame
			// holds a fragment of another type, m_subListFragment stays null and the null checks
			// elsewhere skip list updates.
			var fragment = SupportFragmentManager.FindFragmentById(Resource.Id.contentFrame);
			if (fragment == null) {
				m_subListFragment = new SubscriptionItemListFragment();
				var transaction = SupportFragmentManager.BeginTransaction();
				transaction.Add(Resource.Id.contentFrame, m_subListFragment);
				transaction.Commit();
			}
            else if (fragment is SubscriptionItemListFragment)
            {
                m_subListFragment = (SubscriptionItemListFragment)fragment;
            }

			// Called after the setup so the toggle's indicator matches whether the drawer is
			// currently open.
			m_drawerToggle.SyncState ();
		}


		/// <summary>
		/// Standard activity hook
		/// </summary>
		protected override void OnStart ()
		{
		    base.OnStart ();
			
			
			RegisterUIHandlers (true);
			RegisterGeneralViewModelOrModelHandlers (true);

            // When already activated, the current groups are pushed straight into the fragment. On
            // the first start it only sets IsActivated and leaves filling the list to the
            // SubscriptionGroups branch of OnHandleViewModel.
            if (m_subViewModel.IsActivated)
            {
                if (m_subListFragment != null)
                {
                    m_subListFragment.ChangeOrganizerDocItemViewModelList(m_subViewModel.SubscriptionGroups, m_subViewModel.IsRetrieving);
                }
            }
            else
            {
                m_subViewModel.IsActivated = true;
            }
            
            ((RenmevikExpressApplication)Application).SendGoogleAnalyticsPageView(StatisticsTrackingEventPage.UserSubscriptions.ToString());
        }

        
		/// <summary>
		/// Standard activity hook
		/// </summary>
		protected override void OnResume()
		{
            base.OnResume();
            // Runs on every resume; ShouldHonorTVContextRecreationIntent in the override decides
            // whether the intent still needs handling.
            TryHonorIntentAsTvContextRecreation();
		}
        
		/// <summary>
		/// Standard activity hook
		/// </summary>
		protected override void OnStop ()
		{
			base.OnStop ();

			// Detaches from the long-lived view models and configuration so they stop calling into
			// a stopped activity, mirroring the registration in OnStart.
			RegisterGeneralViewModelOrModelHandlers (false);			
			RegisterUIHandlers(false);			
		}

		protected override void OnDestroy()
		{
            // Releases the managed wrappers for the drawer, the toggle and the handler and nulls
            // them before base.OnDestroy, then disposes the activity itself.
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

			base.OnDestroy ();

            Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}


	    public override void OnBackPressed()
	    {
	        base.OnBackPressed();
	    }


		public override bool OnOptionsItemSelected (Android.Views.IMenuItem item)
		{
			var id = item.ItemId;

			// Home is the toolbar's drawer button; the toggle opens or closes the drawer and the
			// event is reported as handled.
			if (id == Android.Resource.Id.Home) {
				m_drawerToggle.OnOptionsItemSelected (item);
				return true;
			}
			
			return base.OnOptionsItemSelected (item);
		}
		
		
	    public void OnNavigationItemSelected(object sender, Google.Android.Material.Navigation.NavigationView.NavigationItemSelectedEventArgs arg)
	    {
	        // Closes the drawer first so it is not left open when the screen is returned to.
	        m_drawerLayout.CloseDrawers();
	        NavigationHelpers.ProcessNavigationItemSelected(this, arg.MenuItem, 33);
	    }
		

		private void RegisterUIHandlers(bool register)
		{
            // The same method subscribes or unsubscribes depending on register, keeping += and -=
            // symmetric; views that are not found are skipped silently.
            var navView = this.FindViewById(Resource.Id.ChannelNavigationView) as NavigationView;
            if (navView != null)
            {
                if (register)
                {
                    navView.NavigationItemSelected += OnNavigationItemSelected;
                }
                else
                {
                    navView.NavigationItemSelected -= OnNavigationItemSelected;
				}
				// Index 0 is the NavigationView's first header; its favorite button is routed to
				// OnHandleNavigatioHeaderClick.
				var viewHeader = navView.GetHeaderView(0);
				if (viewHeader != null) {
					var btnFavorite = viewHeader.FindViewById(Resource.Id.ButtonFavorite);
					if (btnFavorite != null) {
						if (register) {
							btnFavorite.Click += OnHandleNavigatioHeaderClick;
						} else {
							btnFavorite.Click -= OnHandleNavigatioHeaderClick;
						}
					}
				}

			}
		}
		
		/// <summary>
		/// Registers model and viewModel event hooks
		/// </summary>
		/// <param name="register"></param>
		private void RegisterGeneralViewModelOrModelHandlers(bool register)
		{
			if (register)
			{		
				m_subViewModel.PropertyChanged += OnHandleViewModel;

				((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.LoginViewModel.
					PropertyChanged += OnHandleLoginViewModel;
                ((RenmevikExpressApplication)Application).ApplicationConfiguration.PropertyChanged += OnHandleApplicationConfiguration;
            }
            else
			{
				m_subViewModel.PropertyChanged -= OnHandleViewModel;

				((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.
					LoginViewModel.
					PropertyChanged -= OnHandleLoginViewModel;
                
                ((RenmevikExpressApplication)Application).ApplicationConfiguration.PropertyChanged -= OnHandleApplicationConfiguration;
            }
		}


		private void OnHandleViewModel(object sender, PropertyChangedEventArgs e)
		{
			// Only SubscriptionGroups refreshes the list; IsRetrieving is passed along with the
			// groups.
			if (e.PropertyName == "SubscriptionGroups")
			{
				if (m_subListFragment != null)
				{
					m_subListFragment.ChangeOrganizerDocItemViewModelList(m_subViewModel.SubscriptionGroups, m_subViewModel.IsRetrieving);
				}
			}

            // Checked on every property change. The deferred context is cleared before launching,
            // so it fires at most once even if the launch raises more changes.
            if (DeferredRecreationContext != null)
            {
                var appContext = DeferredRecreationContext;
                DeferredRecreationContext = null;

                TryLaunchRemoteContentActivity(appContext);
            }
        }


        private void OnHandleLoginViewModel(object sender, PropertyChangedEventArgs e)
        {
            // Only login state and email affect the drawer header.
            if (e.PropertyName == "IsUserLoggedIn" || e.PropertyName == "Email")
            {
                // The using block disposes only the managed wrapper of the view; the view itself
                // stays in the layout.
                using (var navView = this.FindViewById(Resource.Id.ChannelNavigationView) as NavigationView)
                {
                    NavigationHelpers.UpdateNavigationDrawerHeader(navView,
                        ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.LoginViewModel);
                }
			}
		}

		private void OnHandleNavigatioHeaderClick(object sender, System.EventArgs a)
		{
			if (m_drawerLayout != null) {
				m_drawerLayout.CloseDrawers();

			}
			NavigationHelpers.ProcessNavigationHeaderClick(this,
				((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.LoginViewModel);
		}
        
        
        
        private void OnHandleApplicationConfiguration(object sender, PropertyChangedEventArgs e)
        {
            // A change to AvailableSpaces rebuilds the drawer menu and invalidates the options
            // menu so it is created again.
            if (e.PropertyName == "AvailableSpaces")
            {
                BuildDrawer(Resource.Id.ChannelNavigationView);
                this.InvalidateOptionsMenu();
            }
        }


        private void ClearDocViewModelCollectionFilter()
        {
            // The cast expects BrowsingViewModel to be a LocalBrowsingViewModel and throws
            // InvalidCastException otherwise; the item collection is set to null and then Refresh
            // is called.
            var vmLocalOrganizer = (LocalBrowsingViewModel)((RenmevikExpressApplication)Application)
                .ApplicationController
                .ApplicationViewModel
                .LocalOrganizerViewModel
                .BrowsingViewModel;
            vmLocalOrganizer.PresenterItemCollection = null;
            vmLocalOrganizer.Refresh();
		}

	    
		private void BuildDrawer(int navViewIdInLayout)
		{
			using (var navView = this.FindViewById(navViewIdInLayout) as NavigationView) {
				if (navView != null) {
					NavigationHelpers.CreateLeftDrawerMenu(this, navView);
					NavigationHelpers.UpdateNavigationDrawerHeader(navView, ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.LoginViewModel);
                    // The branded channel list is added only when the configuration's
                    // ShowBrandedMenu is set.
                    if (((RenmevikExpressApplication)this.Application).ApplicationConfiguration.ShowBrandedMenu)
                        NavigationHelpers.UpdateNavigationDrawerBrandedChannelListWithViewModel(this, navViewIdInLayout,
                            ((RenmevikExpressApplication)Application).ApplicationController.FullBrandedNavigationController);
                }
            }
		}

        
        protected override void TryHonorIntentAsTvContextRecreation()
        {
            if (ShouldHonorTVContextRecreationIntent())
            {
                var appContext = TvContextRecreationHelper.IntentToTvContext(this.Intent);

                long channelId = appContext?.ChannelId ?? 0;

                long collectionId = appContext?.ContentContext?.ContentCollectionId ?? 0;
                
                // Set whether the context is launched now or deferred. When parsing yields null,
                // null is stored as the deferred context, which drops any earlier one.
                IsRecreationIntentConsumed = true;

                // Launch now only when a context was parsed and the groups are loaded, since the
                // title lookup needs them; otherwise keep it for OnHandleViewModel.
                if (appContext != null && m_subViewModel.IsActivated && !m_subViewModel.IsRetrieving)
                {
                    TryLaunchRemoteContentActivity(appContext);
                }
                else
                {
                    DeferredRecreationContext = appContext;
                }
            }
        }


        private void TryLaunchRemoteContentActivity(IApplicationContext applicationContext)
        {
            long channelId      = 0;
            long collectionId   = 0;

            channelId           = applicationContext.ChannelId;
            // A null ContentCollectionId becomes 0, which selects a group-level name in
            // LookupLocationContextName.
            collectionId        = (applicationContext.ContentContext?.ContentCollectionId != null) ? applicationContext.ContentContext.ContentCollectionId.Value : 0;

            var subscriptions = m_subViewModel.SubscriptionGroups;
            // Example: channelId 7 with collectionId 0 gives group 7's name; collectionId 12 gives
            // the name of collection 12 inside group 7, or null if it is absent.
            var subscriptionName = LookupLocationContextName(subscriptions, channelId, collectionId);
            // The title, possibly null, is assigned before the browsing context loads and the
            // activity starts.
            HetakusoNaVM.RemoteContentTitle = subscriptionName;
            ApplicationCoreState.Instance.ApplicationController.ApplicationViewModel
                .RemoteOrganizerViewModel.LoadBrowsingContext(channelId, applicationContext.ContentContext, true);

            // need to do this to receieve updated playlist contents for changing selected channels)
            if (collectionId != 0)
                ApplicationCoreState.Instance.ApplicationController.ApplicationViewModel.RemoteOrganizerViewModel
                    .BrowsingViewModel.PresenterItemListerViewModel.Activate(true);

            // The intent carries the TV context and the force-refresh extras; both
            // ApplicationCoreState flags are set to false before StartActivity.
            var intent = new Intent(this, typeof(RemoteContentActivity));

            TvContextRecreationHelper.AddTvContextAsExtraTo(applicationContext, intent);
            ApplicationCoreState.Instance.RemoteContentActivityIsTaskRoot = false;
            ApplicationCoreState.Instance.RemoteContentActivityForNavigation = false;
            RemoteContentActivity.AddForceRefreshExtras(intent);

            this.StartActivity(intent);
        }


        /// <summary>
        /// Matches channelId against group Ids. With collectionId 0 it returns the group's name;
        /// otherwise it searches only that group's ISubscribedCollection entries by Id. A group
        /// with null or empty Subscriptions is skipped and the search continues. Null or empty
        /// input, or no match, returns null.
        /// </summary>
        private static string LookupLocationContextName(ISubscriptionGroup[] subscriptions, long channelId, long collectionId)
        {
            if (subscriptions == null || subscriptions.Length <= 0)
                return null;

            foreach (var subscriptionGroup in subscriptions)
            {
                if (subscriptionGroup.Id == channelId)
                {
                    if (collectionId == 0)
                        return subscriptionGroup.Name;

                    if (subscriptionGroup.Subscriptions == null || subscriptionGroup.Subscriptions.Length <= 0)
                        continue;

                    foreach (var subscribedContent in subscriptionGroup.Subscriptions)
                    {
                        if (subscribedContent is ISubscribedCollection && subscribedContent.Id == collectionId)
                            return subscribedContent.Name;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// IActivityUpdateDrawer entry point that lets other code rebuild this screen's drawer.
        /// </summary>
        public void UpdateDrawer()
        {
            BuildDrawer(Resource.Id.ChannelNavigationView);
        }
    }
}
