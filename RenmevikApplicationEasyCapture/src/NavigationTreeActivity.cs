/*
 * Shows the navigation groups held by the application's branded navigation controller in a hosted
 * list fragment, and keeps that list, its loading indicator and the toolbar title in step with the
 * controller's view models. The activity subscribes to their PropertyChanged events in OnStart and
 * drops those subscriptions in OnStop, so updates only reach it while it is visible. A click on a
 * group navigates forward into that group, and a click past the last group asks for the next page.
 * Back and Home step back through the controller until it can go no further, and then the activity
 * closes. When the organizer switches to browsing mode, RemoteContentActivity is started, and
 * whenever OnStart finds the organizer still browsing it navigates back first.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Common.Statistics;
using Renmevik.ViewModel.Session;
using Renmevik.Library.Base;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.Application.EasyCapture
{

	#region NavigationTreeActivity

	[Activity (Label = "@string/ApplicationName", Theme = "@style/RenmevikExpressTheme", WindowSoftInputMode = SoftInput.AdjustPan, ResizeableActivity = true)]
	public class NavigationTreeActivity : AppCompatActivity
	{

		#region Methods

		public NavigationTreeActivity () : base ()
		{
		}

		protected NavigationTreeActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		protected override void OnCreate (Bundle savedInstanceState)
		{
			// UI Test
			Android.OS.StrictMode.VmPolicy.Builder builder = new Android.OS.StrictMode.VmPolicy.Builder ();
			// Turns on StrictMode activity-leak detection for the whole process, and leaks are
			// only logged.
			Android.OS.StrictMode.SetVmPolicy (builder.DetectActivityLeaks ().PenaltyLog ().Build ());

			base.OnCreate (savedInstanceState);

			m_appViewModel = (this.Application as RenmevikExpressApplication).ApplicationController.ApplicationViewModel;

			// The cast uses "as", so a controller of another type leaves this null, and most
			// handlers below check for that.
			m_brandedNavCtrlModel = ((RenmevikExpressApplication)this.Application).ApplicationController.BrandedNavigationController as BrandedNavigationController;

			SetContentView (Resource.Layout.NavigationTreeLayout);
			var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar> (Resource.Id.toolbar);
			toolbar.SetTitleTextColor(ContextCompat.GetColor(this, Resource.Color.tertiary_text));
			SetSupportActionBar (toolbar);
			// This must come after SetSupportActionBar, because it writes SupportActionBar.Title.
			UpdateActionBarTitleWithCurrentItem ();

			m_drawerLayout = FindViewById<AndroidX.DrawerLayout.Widget.DrawerLayout> (Resource.Id.drawer_layout);
			// The drawer is locked closed, so it cannot be swiped open on this screen.
			m_drawerLayout.SetDrawerLockMode (AndroidX.DrawerLayout.Widget.DrawerLayout.LockModeLockedClosed);

			SupportActionBar.SetDisplayHomeAsUpEnabled (true);

			AndroidX.Fragment.App.Fragment myFragment = SupportFragmentManager.FindFragmentById (Resource.Id.NavigationTreeListFragmentContainer);
			// After recreation the fragment manager restores the list fragment itself, so it is
			// reused instead of a second one being added. If the container holds some other
			// fragment type, m_navGroupListFragment stays null and list updates and click handling
			// are skipped.
			if (myFragment == null) {
				m_navGroupListFragment = new NavigationGroupListFragment ();
				var fragmentTransaction = SupportFragmentManager.BeginTransaction ();
				fragmentTransaction.Add (Resource.Id.NavigationTreeListFragmentContainer, m_navGroupListFragment);
				fragmentTransaction.Commit ();
			} else if (myFragment is NavigationGroupListFragment) {
				m_navGroupListFragment = (NavigationGroupListFragment)myFragment;
			}
		}

		protected override void OnStart ()
		{
			base.OnStart ();

			// Each subscription made here is removed in OnStop, so the shared view models hold no
			// callbacks into a stopped activity.
			RegisterGeneralViewModelOrModelHandlers (true);
			RegisterBrandedNavigationControllerChangedHandlers (true);
			RegisterNavigationGroupListFragmentHandlers (true);

			// If we are showing a back arrow, then we must have just been brwosing.  Perform the back operation
			if (m_brandedNavCtrlModel.OrganizerViewModel.IsOrganizerModeBrowsing) {
				m_brandedNavCtrlModel.NavigateBack ();
			}

			// The list and indicator are refreshed after subscribing, so changes made while the
			// activity was stopped are shown.
			UpdateUIWithNavigationGroupList ();
			UpdateUIWithWithLoadingIndicator ();
		}

		protected override void OnStop ()
		{
			base.OnStop ();

			RegisterGeneralViewModelOrModelHandlers (false);
			RegisterBrandedNavigationControllerChangedHandlers (false);
			RegisterNavigationGroupListFragmentHandlers (false);
		}

		protected override void OnDestroy()
		{
			m_navGroupListFragment = null;

			if( m_drawerLayout != null )
			{
				m_drawerLayout.Dispose();
				m_drawerLayout = null;
			}

      base.OnDestroy ();
      Dispose();
		}

		protected override void OnResume ()
		{
			base.OnResume ();
		}

		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);

			GC.Collect (GC.MaxGeneration);
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId) {
			case global::Android.Resource.Id.Home:
				// The up arrow steps back inside the navigation tree first, and only closes the
				// activity when the controller has nothing to go back to.
				if (m_brandedNavCtrlModel != null && m_brandedNavCtrlModel.CanNavigateBack ()) {
					m_brandedNavCtrlModel.NavigateBack ();
				} else {
					Finish ();
				}
				return true;
			}

			return base.OnOptionsItemSelected (item);
		}

		public override void OnBackPressed ()
		{
			if (m_brandedNavCtrlModel != null && m_brandedNavCtrlModel.CanNavigateBack ()) {
				m_brandedNavCtrlModel.NavigateBack ();
			} else {
				base.OnBackPressed ();
			}
		}

		private void RegisterGeneralViewModelOrModelHandlers (bool register)
		{
			if (m_brandedNavCtrlModel != null) {
				if (register) {
					m_brandedNavCtrlModel.OrganizerViewModel.PropertyChanged += OnHandleRemoteOrganizerViewModel;
				} else {
					m_brandedNavCtrlModel.OrganizerViewModel.PropertyChanged -= OnHandleRemoteOrganizerViewModel;
				}
			}
		}

		private void RegisterBrandedNavigationControllerChangedHandlers (bool register)
		{
			// Controller and group-list changes are only watched when the configuration shows the
			// branded menu. The group-list subscription also needs NavigationViewModel to be set.
			if (((RenmevikExpressApplication)this.Application).ApplicationConfiguration.ShowBrandedMenu &&
			    				m_brandedNavCtrlModel != null) {
				if (register) {
					m_brandedNavCtrlModel.PropertyChanged += OnHandleBrandedNavigationControllerChanged;
				} else {
					m_brandedNavCtrlModel.PropertyChanged -= OnHandleBrandedNavigationControllerChanged;
				}

				if (m_brandedNavCtrlModel.NavigationViewModel != null) {
					if (register) {
						m_brandedNavCtrlModel.NavigationViewModel.NavigationGroupListerViewModel.PropertyChanged += OnHandleNavigationGroupListChanged;
					} else {
						m_brandedNavCtrlModel.NavigationViewModel.NavigationGroupListerViewModel.PropertyChanged -= OnHandleNavigationGroupListChanged;
					}
				}
			}
		}

		private void RegisterNavigationGroupListFragmentHandlers (bool register)
		{
			if (m_navGroupListFragment != null) {
				if (register) {
					m_navGroupListFragment.NavigationGroupClicked += HandleNavigationGroupClick;
				} else {
					m_navGroupListFragment.NavigationGroupClicked -= HandleNavigationGroupClick;
				}
			}
		}

		private void OnHandleBrandedNavigationControllerChanged(object sender, PropertyChangedEventArgs e)
		{
			// A changed channel list rebuilds the drawer's channel list in
			// NavigationTreeChannelListFragmentContainer. A changed current channel only refreshes
			// the title.
			if( e.PropertyName == "ChannelList" )
			{
				NavigationHelpers.UpdateNavigationDrawerBrandedChannelListWithViewModel( this, Resource.Id.NavigationTreeChannelListFragmentContainer, ((RenmevikExpressApplication)this.Application).ApplicationController.BrandedNavigationController as BrandedNavigationController );
			}
			else if( e.PropertyName == "CurrentChannelInfo" )
			{
				UpdateActionBarTitleWithCurrentItem();
			}
		}

		private void OnHandleNavigationGroupListChanged(object sender, PropertyChangedEventArgs e)
		{
			// Property names are compared as plain strings, and the two checks are independent.
			if (e.PropertyName == "NavigationGroupList") {
				UpdateUIWithNavigationGroupList ();
				UpdateActionBarTitleWithCurrentItem ();
			} 

			if (e.PropertyName == "IsRetrievingData") {
				UpdateUIWithWithLoadingIndicator ();
			}
		}

		private void OnHandleRemoteOrganizerViewModel (object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "OrganizerMode" && m_brandedNavCtrlModel != null) {
				// Entering navigation mode records an analytics page view. Entering browsing mode
				// opens the content screen.
				if (m_brandedNavCtrlModel.OrganizerViewModel.IsOrganizerModeNavigation) {
					(this.Application as RenmevikExpressApplication).SendGoogleAnalyticsPageView (StatisticsTrackingEventPage.Navigation.ToString ());

				}

				if (m_brandedNavCtrlModel.OrganizerViewModel.IsOrganizerModeBrowsing) {
					StartVideoBrowsingActivity ();
				}
			}
		}

		private void UpdateUIWithNavigationGroupList ()
		{
			if (m_navGroupListFragment != null && m_brandedNavCtrlModel != null) {
				m_navGroupListFragment.ChangeNavigationGroupList (m_brandedNavCtrlModel.NavigationViewModel.NavigationGroupListerViewModel.NavigationGroupList);
			}
		}

		private void UpdateUIWithWithLoadingIndicator ()
		{
			if (m_navGroupListFragment != null && m_brandedNavCtrlModel != null) {
				m_navGroupListFragment.ChangeNavigationGroupLoadingIndicator (m_brandedNavCtrlModel.NavigationViewModel.NavigationGroupListerViewModel.IsRetrievingData);
			}
		}

		/// <summary>
		/// Handle click (select a group or call paging)
		/// </summary>
		private void HandleNavigationGroupClick (int index)
		{
			// An index inside the group list selects that group. Any index at or past its count is
			// taken as a paging request. For example, with 20 groups, index 20 increments the page
			// index, but only if ShowPaging is set and a paging view model exists.
			if (index < m_brandedNavCtrlModel.NavigationViewModel.NavigationGroupListerViewModel.NavigationGroupList.Count) {
				NavigationGroupViewModel vm = m_brandedNavCtrlModel.NavigationViewModel.NavigationGroupListerViewModel.NavigationGroupList [index] as NavigationGroupViewModel;
				// Entries that are not NavigationGroupViewModel are ignored.
				if (vm != null) {
					m_brandedNavCtrlModel.NavigateForward (vm);
				}
			} else if (m_brandedNavCtrlModel.NavigationViewModel.NavigationGroupListerViewModel.ShowPaging && m_brandedNavCtrlModel.NavigationViewModel.NavigationGroupListerViewModel.PagingViewModel != null) {
				m_brandedNavCtrlModel.NavigationViewModel.NavigationGroupListerViewModel.PagingViewModel.IncrementPageIndex ();
		}
		}

		private void UpdateActionBarTitleWithCurrentItem()
		{
			NavigationContext context = m_brandedNavCtrlModel.NavigationViewModel.NavigationContext;

			// At the root, meaning a null or empty path, the title is the current channel name.
			// Deeper in, it is the first keyword of the navigation header, and an empty keyword
			// list leaves the title unchanged.
			if( context.NavigationPath == null || context.NavigationPath.Count == 0 )
			{
				if( m_brandedNavCtrlModel != null && m_brandedNavCtrlModel.CurrentChannelInfo != null )
				{
					this.SupportActionBar.Title = m_brandedNavCtrlModel.CurrentChannelInfo.Name;
				}
				return;
			}

			if (context.NavigationHeader.KeywordHeader.Count > 0) {
				this.SupportActionBar.Title = context.NavigationHeader.KeywordHeader [0];
			}
		}

		private void StartVideoBrowsingActivity ()
		{
			Intent intent = new Intent (this, typeof(RemoteContentActivity));
			(this.Application as RenmevikExpressApplication).RemoteContentActivityIsTaskRoot = false;
			(this.Application as RenmevikExpressApplication).RemoteContentActivityForNavigation = true;
			StartActivity (intent);
		}

		#endregion

		#region Fields
		private ApplicationViewModel m_appViewModel;
		/// <summary>
		/// Shared controller taken from the application controller; all navigation state lives
		/// there, not in this activity.
		/// </summary>
		private BrandedNavigationController m_brandedNavCtrlModel;
		private AndroidX.DrawerLayout.Widget.DrawerLayout m_drawerLayout;
		private NavigationGroupListFragment m_navGroupListFragment;
		
		#endregion
	}
	#endregion

}
