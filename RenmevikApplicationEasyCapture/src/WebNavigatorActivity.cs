/*
 * Hosts a WebView that opens at the configured web navigation URL, with a navigation drawer and a
 * toolbar for back, home, reload and forward. Each link the page follows reaches
 * ShouldOverrideUrlLoading, which cancels it and starts TryHandle. TryHandle asks a
 * MobileApplicationContextRetriever whether the app can open the URL natively, then starts either
 * the remote content (organizer) activity or tagger mode. Otherwise it loads the URL back into the
 * WebView and remembers it as deferred, so the next matching request is let through. WebView
 * clients and event handlers are attached in OnStart and detached in OnStop, and WebView state is
 * saved and restored across activity recreation.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Android;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;


using AndroidX.DrawerLayout.Widget;
using ActionBarDrawerToggle = AndroidX.AppCompat.App.ActionBarDrawerToggle;

using Renmevik.Application.EasyCaptureBase.Resources;

using Renmevik.Library.Common;

using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;

using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using Renmevik.ViewModel.Organizer;

using Renmevik.Application.EasyCaptureBase;
using Renmevik.Component.ReporterLib;

using AndroidX.AppCompat.App;
using Google.Android.Material.Navigation;
using AndroidX.AppCompat.Widget;
using Renmevik.Common.Statistics;
using Renmevik.Common;
using Renmevik.ViewModel;
using AndroidX.Core.Content;

namespace Renmevik.Application.EasyCapture
{
    [Activity(Label = "@string/ApplicationName",
        Theme = "@style/RenmevikExpressTheme",
        WindowSoftInputMode = SoftInput.AdjustPan,
	    ResizeableActivity = true)]
    public class WebNavigatorActivity : AppCompatActivity, IActivityUpdateDrawer
    {
        /// <summary>
        /// Item ids of the four toolbar actions; OnCreateOptionsMenu and OnOptionsItemSelected
        /// match on these values, so they must stay distinct from each other and from
        /// Android.Resource.Id.Home.
        /// </summary>
        private const int GOBACK_MENU_ID = 11;
        private const int GOFORWARD_MENU_ID = 12;
		private const int GOHOME_MENU_ID = 13;
		private const int REFRESH_MENU_ID = 14;


		/// <summary>
		/// Toolbar actions listed in the order back, home, reload, forward; each is an icon with an
		/// empty title and is always kept on the bar.
		/// </summary>
		private static readonly MenuBuilder.MenuDesc[] TOOL_BAR_MENU = new[]
{
		    new MenuBuilder.MenuDesc (GOBACK_MENU_ID, string.Empty, Resource.Drawable.BackMenu, Android.Views.ShowAsAction.Always)
		    ,
		    new MenuBuilder.MenuDesc (GOHOME_MENU_ID, string.Empty, Resource.Drawable.BrandedHomeMenu, Android.Views.ShowAsAction.Always)
		    ,
		    new MenuBuilder.MenuDesc (REFRESH_MENU_ID, string.Empty, Resource.Drawable.ReloadMenu, Android.Views.ShowAsAction.Always)
		    ,
		    new MenuBuilder.MenuDesc (GOFORWARD_MENU_ID, string.Empty, Resource.Drawable.NextMenu, Android.Views.ShowAsAction.Always)
		};

		/// <summary>
		/// Bundle keys shared by OnSaveInstanceState and OnRestoreInstanceState for the last URL
		/// and for the WebView's own saved state.
		/// </summary>
		private static string CURRENT_URL_TAG = "CurrentUrl";
		private static string WEBVIEW_STATE_TAG = "WebViewState";

		DrawerLayout m_drawerLayout = null;
        ActionBarDrawerToggle m_drawerToggle = null;

        private WebView m_webView;
		private ProgressBar m_busyIndicator;
		private ProgressBar m_progressIndicator;

		/// <summary>
		/// Read once from the application configuration in OnCreate; both the first load and the
		/// home action use it.
		/// </summary>
		private string m_homeUrl;
		/// <summary>
		/// Set for the duration of a TryHandle call; while it is set, ShouldOverrideUrlLoading
		/// cancels every new navigation.
		/// </summary>
		private bool m_isBusy = false;
		/// <summary>
		/// The request last handed back to the WebView by DeferToWebNavigator; a later override
		/// request with the same URL is allowed through once, and then this is cleared.
		/// </summary>
		private IWebResourceRequest m_deferredRequest;
		private Handler m_handler = new Handler(Looper.MainLooper);

		string htmlForTest =
                  "<html> " +
                  "<body>" +
                  "<ul>" +
                  "<li> " + "<a href=\"https://www.videoportal.example/Videos?CR=p104025#AQEBAAEEAAABAQcAAAECAQICAgACABJHZW5lcmFsIEZpZWxkIEFyZWEMQXR0YWNraW5nIDYwAAIAEkRpcmVjdGlvbiBBY3Rpb24gMghTdHJhaWdodAABAQAAAAAA \" " + "> Video list (with > 1 result)</a> " + "</li>" +
                  "<li> " + "<a href=\"https://www.videoportal.example/Videos?CR=p104025#AQEBAAEEAAABAQcAAAECAQICAgACABJHZW5lcmFsIEZpZWxkIEFyZWEMQXR0YWNraW5nIDYwAAIAEkRpcmVjdGlvbiBBY3Rpb24gMgRMZWZ0AAEBAAAAAAA= \">Video list (with 1 result)</a> " + "</li>" +
                  "<li> " + "<a href=\"https://www.videoportal.example/Videos?CR=p104025#AQEBAAEEAAABAQEAAAECAQIEAQACAAxDYW1lcmEgQW5nbGUETGl2ZQAAAAAAAAAA \">Event link (in organizer)</a> " + "</li>" +
                  "<li> " + "<a href=\"https://www.videoportal.example/PlayerPlaylist?CR=p104025&ctx=AQECAAEEAAABAQEAAAECAQIEAQACAAxDYW1lcmEgQW5nbGUETGl2ZQAAAAAAAAABAyhwMTA0MDI1YzQ0NDMzMm03NzE1ODY5czEwMzM5ODgyZzcwODE5NzIwAAABAP4PAAA%3d \">Event link (in player)</a> " + "</li>" +
                  "<li> " + "<a href=\"https://www.videoportal.example/PlayerPlaylist?CR=p112989c397021&ctx=AQECAAEEAd0OBgAAAQEHAAABAgICAgEAAgAQQ2F0w6lnb3JpZSBQb2lkcwcrMTAwIGtnAAECBAEAAgAFUG9pbnQCMTAAAAAAAAAAAQMAAAABAP4PAAA%3d&plid=658 \">Event link (in player no playercontext)</a> " + "</li>" +
                  "</ul>" +

                  "</body>" +
                  "</html>";

		public WebNavigatorActivity()
        {
        }

		protected WebNavigatorActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

		#region Activity life cycle

		protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The Application object is cast to RenmevikExpressApplication here and in many
            // handlers below; the cast throws if it is another type.
            m_homeUrl = ((RenmevikExpressApplication)Application).ApplicationConfiguration.WebNavigationUrl;
			this.SetContentView(Resource.Layout.web_navigation_layout);

			var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbarApp);
            toolbar.SetTitleTextColor(ContextCompat.GetColor (this, Resource.Color.White));
            this.SetSupportActionBar(toolbar);
            this.SupportActionBar.Title = string.Empty;

            m_drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);

            m_drawerToggle = new ActionBarDrawerToggle(
                this,
                m_drawerLayout,
                Resource.String.drawer_open_content_description,
                Resource.String.drawer_open_content_description
            );

            // Listening to the drawer lets the toggle animate the toolbar home icon as the drawer
            // opens and closes.
            m_drawerLayout.AddDrawerListener(m_drawerToggle);

            this.SupportActionBar.SetHomeButtonEnabled(true);
            this.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            BuildDrawer(Resource.Id.navigationView);

            // The busy spinner starts hidden and appears only through IsBusy; the progress bar
            // starts visible and is driven by UpdateProgress.
            m_busyIndicator = FindViewById<ProgressBar>(Resource.Id.webBusyIndicator);
            if (m_busyIndicator != null)
                m_busyIndicator.Visibility = ViewStates.Gone;

			m_progressIndicator = FindViewById<ProgressBar>(Resource.Id.webProgressIndicator);
			if (m_progressIndicator != null)
				m_progressIndicator.Visibility = ViewStates.Visible;

			// Settings are applied before the first load, so the home page runs with JavaScript
			// and DOM storage already enabled.
			m_webView = FindViewById<WebView>(Resource.Id.webView);
            ConfigureWebView(m_webView);
            m_webView.LoadUrl(m_homeUrl);

			// Called after the action bar home button is enabled, so the toggle draws the icon
			// that matches the drawer's current state.
			m_drawerToggle.SyncState();
		}

        /// <summary>
        /// A null view is skipped. JavaScript, DOM storage and content URI access are turned on,
        /// and network and image loads are explicitly left unblocked.
        /// </summary>
        protected void ConfigureWebView(WebView webView)
        {
			if (webView == null)
				return;

			webView.Settings.JavaScriptEnabled = true;
			webView.Settings.DomStorageEnabled = true;
			webView.Settings.AllowContentAccess = true;
            webView.Settings.BlockNetworkLoads = false;
            webView.Settings.BlockNetworkImage = false;
        }

		public override void OnBackPressed()
		{
			base.OnBackPressed();
		}

		protected override void OnStart()
        {
            base.OnStart();

			// Handlers are attached here and detached in OnStop in reverse order, so each
			// start/stop cycle adds and removes them once; while the activity is stopped the
			// WebView has no custom clients, and navigation is not routed through TryHandle.
			RegisterUIHandlers(true);
			RegisterGeneralViewModelOrModelHandlers(true);
			((RenmevikExpressApplication)Application).SendGoogleAnalyticsPageView(StatisticsTrackingEventPage.WebNavigationPage.ToString());
		}

		protected override void OnResume()
		{
			base.OnResume();
		}


		protected override void OnStop ()
		{
			base.OnStop ();
			RegisterGeneralViewModelOrModelHandlers (false);
			RegisterUIHandlers (false);
		}

		/// <summary>
		/// Releases the drawer, toggle, handler, WebView and progress bar wrappers and nulls each
		/// field, so null checks elsewhere skip them; the WebView clients, which hold a reference
		/// to this activity, are removed before the view is disposed.
		/// </summary>
		protected override void OnDestroy()
		{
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

			if (m_webView != null)
			{
				m_webView.SetWebChromeClient(null);
				m_webView.SetWebViewClient(null);
				m_webView.Dispose();
				m_webView = null;
			}

			if (m_busyIndicator != null)
			{
				m_busyIndicator.Dispose();
				m_busyIndicator = null;
			}

			if (m_progressIndicator != null)
			{
				m_progressIndicator.Dispose();
				m_progressIndicator = null;
			}


			base.OnDestroy();  // Always call the superclass
			this.Dispose();
		}

		/// <summary>
		/// Android calls this only with a non-null bundle. Both keys are optional: the saved URL is
		/// loaded first, then the WebView's saved state bundle is restored, each only when its key
		/// exists and the WebView is present.
		/// </summary>
		protected override void OnRestoreInstanceState(Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState(savedInstanceState);

			// Recover the WebView state and url
			if (savedInstanceState.ContainsKey(CURRENT_URL_TAG))
			{
				var url = savedInstanceState.GetString(CURRENT_URL_TAG);
				if (m_webView != null)
				{
					m_webView.LoadUrl(url);
				}
			}

			if (savedInstanceState.ContainsKey(WEBVIEW_STATE_TAG))
			{
				Bundle webviewStateBundle = savedInstanceState.GetBundle(WEBVIEW_STATE_TAG);
				if (m_webView != null)
				{
					m_webView.RestoreState(webviewStateBundle);
				}
			}
		}

		/// <summary>
		/// The URL is written only when non-empty, so a blank WebView leaves CURRENT_URL_TAG
		/// absent; the WebView state bundle is written whenever the view exists.
		/// </summary>
		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			var webUrl = m_webView?.Url ?? string.Empty;
			if (!string.IsNullOrEmpty(webUrl))
			{
				outState.PutString(CURRENT_URL_TAG, webUrl);
			}

			if (m_webView != null)
			{
				Bundle webviewStateBundle = new Bundle();
				m_webView.SaveState(webviewStateBundle);
				outState.PutBundle(WEBVIEW_STATE_TAG, webviewStateBundle);
			}
		}


		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#endregion

		/// <summary>
		/// Rebuilt on every InvalidateOptionsMenu call, which CustomWebViewClient makes after each
		/// page finishes. Back and forward are enabled only when the WebView history allows them;
		/// home and reload need only the WebView to exist.
		/// </summary>
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			base.OnCreateOptionsMenu(menu);

			bool canBack = m_webView != null && m_webView.CanGoBack();
			bool canForward = m_webView != null && m_webView.CanGoForward();
			bool isLoaded = m_webView != null;
			bool isValue = m_webView != null ;

			MenuBuilder.Build(this.ApplicationContext, menu, TOOL_BAR_MENU);
			MenuBuilder.EnableAndGreyMenuItem (menu, GOBACK_MENU_ID, canBack, UIHelper.GetColor (this, Resource.Color.White));
			MenuBuilder.EnableAndGreyMenuItem(menu, GOHOME_MENU_ID, isLoaded, UIHelper.GetColor(this, Resource.Color.White));
			MenuBuilder.EnableAndGreyMenuItem(menu, REFRESH_MENU_ID, isValue, UIHelper.GetColor(this, Resource.Color.White));
			MenuBuilder.EnableAndGreyMenuItem (menu, GOFORWARD_MENU_ID, canForward, UIHelper.GetColor (this, Resource.Color.White));

			return true;
		}

		/// <summary>
		/// Each toolbar action reports the item as handled even when the WebView is missing or has
		/// no history in that direction. The home button is passed to the drawer toggle; other ids
		/// fall through to the base class.
		/// </summary>
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case GOBACK_MENU_ID:
					{
						if (m_webView != null && m_webView.CanGoBack())
							m_webView.GoBack();
						return true;
					}

				case GOHOME_MENU_ID:
					{
						if (m_webView != null)
							m_webView.LoadUrl(m_homeUrl);
						return true;
					}
				case REFRESH_MENU_ID:
					{
						if (m_webView != null)
							m_webView.Reload();
						return true;
					}

				case GOFORWARD_MENU_ID:
					{
						if (m_webView != null && m_webView.CanGoForward())
							m_webView.GoForward();
						return true;
					}

				case Android.Resource.Id.Home:
					m_drawerToggle.OnOptionsItemSelected(item);
					return true;

				default:
					return base.OnOptionsItemSelected(item);
			}
		}


		/// <summary>
		/// Closes the drawer before handing the selected item, with this page's screen id, to the
		/// shared navigation helper.
		/// </summary>
		public void OnNavigationItemSelected(object sender, Google.Android.Material.Navigation.NavigationView.NavigationItemSelectedEventArgs arg) 
		{
			m_drawerLayout.CloseDrawers();
			NavigationHelpers.ProcessNavigationItemSelected(this, arg.MenuItem, (int)ScreenId.WebNavigationPage);
		}

		#region life cycle Helpers

		/// <summary>
		/// Passing true attaches and false detaches, and both paths touch the same objects, so the
		/// pair stays balanced. New client instances wrapping this activity are created on every
		/// registration.
		/// </summary>
		private void RegisterUIHandlers(bool register)
		{
			if (m_webView != null)
			{
				if (register)
				{
					m_webView.SetWebChromeClient(new CustomWebChromeClient(this));
					m_webView.SetWebViewClient(new CustomWebViewClient(this));
				}
				else
				{ 
					m_webView.SetWebChromeClient(null);
					m_webView.SetWebViewClient(null);
				}
			}

			if (FindViewById(Resource.Id.navigationView) is NavigationView navView)
			{
				if (register)
				{
					navView.NavigationItemSelected += OnNavigationItemSelected;
				}
				else
				{
					navView.NavigationItemSelected -= OnNavigationItemSelected;
				}

				// Register for Header navigation
				View header = navView.GetHeaderView(0);
				if (header == null)
					return;

				// Only the brandedNavHome view inside the header gets a click handler; when it is
				// absent, no header handler is attached.
				var brandedNavHome = header.FindViewById(Resource.Id.brandedNavHome);
				if (brandedNavHome != null)
				{
					if (register)
					{
						brandedNavHome.Click += OnHandleNavigatioHeaderClick;
					}
					else
					{ 
						brandedNavHome.Click -= OnHandleNavigatioHeaderClick;
					}
				}			
			}
		}

		/// <summary>
		/// Casts the application configuration to INotifyPropertyChanged to watch its property
		/// changes; the cast throws if the configuration does not implement it.
		/// </summary>
		private void RegisterGeneralViewModelOrModelHandlers(bool register)
		{
			if (register)
			{
				((INotifyPropertyChanged)((RenmevikExpressApplication)Application).ApplicationConfiguration).PropertyChanged += OnHandleApplicationConfiguration;				
			}
			else
			{
				((INotifyPropertyChanged)((RenmevikExpressApplication)Application).ApplicationConfiguration).PropertyChanged -= OnHandleApplicationConfiguration;
			}			
		}

		#endregion

		#region Navigation Event Handler

		/// <summary>
		/// Closes the drawer, then lets the navigation helper act on the header click using the
		/// login view model.
		/// </summary>
		private void OnHandleNavigatioHeaderClick(object sender, EventArgs a)
		{
			if (m_drawerLayout != null)
				m_drawerLayout.CloseDrawers();

			NavigationHelpers.ProcessNavigationHeaderClick(this, (Application as RenmevikExpressApplication).ApplicationController.ApplicationViewModel.LoginViewModel);
		}
			/// <summary>
			/// Only a change of AvailableSpaces rebuilds the drawer and the toolbar menu; every
			/// other property name is ignored.
			/// </summary>
			private void OnHandleApplicationConfiguration(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "AvailableSpaces")
			{
				BuildDrawer(Resource.Id.navigationView);
				this.InvalidateOptionsMenu();
			}
		}
		#endregion

		#region Handle Navigation Drawer Menu

		/// <summary>
		/// The using block disposes the managed NavigationView wrapper obtained here once the
		/// drawer is built; other code looks the view up again by id. Whenever the view is found,
		/// the menu and header are rebuilt, and the branded channel list is added only when
		/// ShowBrandedMenu is set.
		/// </summary>
		private void BuildDrawer(int navViewIdInLayout)
		{
			using(var navView = FindViewById(navViewIdInLayout) as NavigationView)
			{
				if (navView != null)
				{
					// Create the primary navigation menu for the left drawer
					NavigationHelpers.CreateLeftDrawerMenu(this, navView);

					// Update navigation drawer header informations from account settings.
					NavigationHelpers.UpdateNavigationDrawerHeader(navView, ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.LoginViewModel);

					// Override default values to either set defaul value if user not authenticated any more or retrieve 
					// information for an authenticated user.
					if (((RenmevikExpressApplication)Application).ApplicationConfiguration.ShowBrandedMenu)
						NavigationHelpers.UpdateNavigationDrawerBrandedChannelListWithViewModel(this, navViewIdInLayout, ((RenmevikExpressApplication)Application).ApplicationController.BrandedNavigationController as BrandedNavigationController);

				}
			}
		}

		#endregion

		#region Main (lifecycle) and IFrameView Handlers
		/// <summary>
		/// Loads the browsing context for the channel and content context, then the player context.
		/// If either step fails, it logs and returns false, so TryHandle falls back to the WebView.
		/// On success it enters tagger mode with the loaded item and the player context.
		/// </summary>
		private async Task<bool> LaunchTaggerActivity(IApplicationContext applicationContext)
		{
			IRemoteOrganizerViewModel organizerVM = ApplicationCoreState.Instance.
				ApplicationController.
				ApplicationViewModel.
				RemoteOrganizerViewModel;

            RemoteBrowsingHelper browsingHelper = new RemoteBrowsingHelper(organizerVM);

			// Let the helper load the browsing championship
            if (!await browsingHelper.LoadBrowsingContext(applicationContext.ChannelId, applicationContext.ContentContext))
            {
                ViewModelBase.SystemUIHandlerStatic?.LogError($"WebNavigatorActivity.LaunchTaggerActivity: Failed in loading browsing context");
                return false;
            }

			// Load the player context (should it be in the class?
			IPresenterItem currentItem = await browsingHelper.LoadPlayerContextAsync(applicationContext);

			if (currentItem == null)
			{
                ViewModelBase.SystemUIHandlerStatic?.LogError($"WebNavigatorActivity.LaunchTaggerActivity: Failed in loading player context");
                return false;
			}

            DoEnterTaggerMode(currentItem, (applicationContext.PlayerContext));
			return true;
		}

		/// <summary>
		/// Opens the organizer for a non-player context. The content collection id becomes 0 when
		/// the content context or its id is null: a null ContentContext gives 0 and skips
		/// activating the item lister, while any non-zero id activates the lister before the
		/// activity starts.
		/// </summary>
		private void LaunchRemoteContentActivity(IApplicationContext applicationContext)
        {
            long channelId = 0;
            long contentCollectionId = 0;

            channelId = applicationContext.ChannelId;

            contentCollectionId = (applicationContext.ContentContext?.ContentCollectionId != null)? (applicationContext.ContentContext.ContentCollectionId ?? 0):0;

            // Propagate the browsing path loaded at the beginning of the event through the organizer lifetime
            HetakusoNaVM.RemoteContentTitle = null;

            IRemoteOrganizerViewModel organizerVM = ApplicationCoreState.Instance.
                ApplicationController.
                ApplicationViewModel.
                RemoteOrganizerViewModel;

            organizerVM.LoadBrowsingContext(channelId, applicationContext.ContentContext, true);

            if (contentCollectionId != 0)
            {
                var lister = organizerVM.BrowsingViewModel.PresenterItemListerViewModel;
                lister.Activate(true);
            }

			Intent remoteContentActivity = new Intent(this, typeof(RemoteContentActivity));

            ApplicationCoreState.Instance.RemoteContentActivityIsTaskRoot = false;
            ApplicationCoreState.Instance.RemoteContentActivityForNavigation = false;
			RemoteContentActivity.AddForceRefreshExtras(remoteContentActivity);
			this.StartActivity(remoteContentActivity);
        }

		#endregion

		#region Helpers
		/// <summary>
		/// Setting a new value switches the busy spinner between visible and gone; setting the
		/// current value does nothing.
		/// </summary>
		protected bool IsBusy
		{
			set
			{
				if (m_isBusy == value)
					return;

				m_isBusy = value;
				if (m_busyIndicator != null)
					m_busyIndicator.Visibility = m_isBusy ? ViewStates.Visible : ViewStates.Gone;
			}
			get
			{
				return m_isBusy;
			}
		}

		#endregion

		#region CustomWebViewClient

		/// <summary>
		/// Updated progress indicator according to new progress
		/// </summary>
		/// <param name="progress"></param>
		public void UpdateProgress(int progress)
		{
			// WebChromeClient reports progress from 0 to 100, and this value is written straight
			// to the progress bar; a missing bar is skipped.
			if (m_progressIndicator != null)
				m_progressIndicator.Progress = progress;
		}

		/// <summary>
		/// Receives a request from WebView to redirect current url to a new one
		/// </summary>
		/// <param name="view"></param>
		/// <param name="request"></param>
		/// <returns></returns>
		public bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
		{
			// Returning true cancels the WebView's own navigation, and false lets it load. While
			// TryHandle is running, every request is cancelled; a request matching the deferred
			// URL is let through once and clears the marker.
			ViewModelBase.SystemUIHandlerStatic?.LogError($"WebNavigatorActivity.ShouldOverrideUrlLoading with {request?.Url}");

			if (IsBusy)
				return true;
			if (IsDeferredRequest(request))
			{
				ViewModelBase.SystemUIHandlerStatic?.LogError($"WebNavigatorActivity.ShouldOverrideUrlLoading: request was deferred ==> browser");
				ResetDeferredRequest();
				return false;
			}

			ViewModelBase.SystemUIHandlerStatic?.LogError($"WebNavigatorActivity.ShouldOverrideUrlLoading: assessing request internal handling");

			// TryHandle runs synchronously until its first await and is not awaited here, so the
			// navigation is always cancelled at this point; TryHandle later either opens a native
			// screen or loads the URL into the WebView itself.
			var handling = TryHandle(request);

			return true;
		}

		/// <summary>
		/// Returns true only when a native screen was opened. A URL that is not absolute HTTP(S),
		/// no remote presenter, a retriever code other than NoError, no application context, a
		/// failed launch or any exception all load the URL into the WebView through
		/// DeferToWebNavigator and return false. IsBusy is set on entry and cleared in finally.
		/// </summary>
		public async Task<bool> TryHandle(IWebResourceRequest request)
		{
			Android.Net.Uri url = request?.Url;

			try
			{
				IsBusy = true;

				if (url == null)
				{
					DeferToWebNavigator(request);
					return false;
				}

                ViewModelBase.SystemUIHandlerStatic?.LogInfo($"WebNavigatorActivity.TryHandle: Entering with URL {url}");

				System.Uri uri;

				// Test for HTTP(s) link
				try
				{
                    // Parsing as absolute makes relative strings throw, which the catch below
                    // handles; mailto:x, for example, parses but has the scheme mailto and is
                    // deferred.
                    uri = new System.Uri(url.ToString(), UriKind.Absolute);
					if (uri.Scheme.ToLower() != "http" && uri.Scheme.ToLower() != "https")
					{
                        ViewModelBase.SystemUIHandlerStatic?.LogInfo($"WebNavigatorActivity.TryHandle: Url is not http/https");
						DeferToWebNavigator(request);
						return false;
					}
				}
				catch
				{
                    ViewModelBase.SystemUIHandlerStatic?.LogInfo($"WebNavigatorActivity.TryHandle: Url is not a valid Uri");
					DeferToWebNavigator(request);
					return false;
				}

				// If it is not possible to get the remote presenter (case where User is not logged or Reporter currently offline), present url directly in WebView
                var presenter = ApplicationCoreState.Instance.ApplicationController.ApplicationViewModel.RemotePresenterContext;
				if (presenter == null)
				{
					DeferToWebNavigator(request);
					return false;
				}

				// Retrieve relevant native Android context (either to launch Player (tagger) context or Organizer (content))
				MobileApplicationContextRetriever contextRetriever = new MobileApplicationContextRetriever(
					presenter.SessionManager,
					url.ToString());

				// The retriever uses the URL and the session manager to decide whether the app can
				// handle it; only NoError continues, and its ApplicationContext must also be
				// non-null.
				var responseCode = await contextRetriever.CanAppHandleUrl();
				if (responseCode != ContextRetrieverCode.NoError)
				{
                    ViewModelBase.SystemUIHandlerStatic?.LogInfo($"WebNavigatorActivity.TryHandle: Url {url} cannot be handled. Code: {responseCode}");

					DeferToWebNavigator(request);
					return false;
				}

				var applicationContext = contextRetriever.ApplicationContext;
				if (applicationContext == null)
				{
					DeferToWebNavigator(request);
					return false;
				}

                ViewModelBase.SystemUIHandlerStatic?.LogInfo($"WebNavigatorActivity.TryHandle: URL {url} will be handled");

				// If we can launch the native organizer or the native tagger we do so,
				// otherwise we load the URL in the WebView content of the current Reporter activity
				var launchResult = await HandleContext(applicationContext);
				if (!launchResult)
				{
                    ViewModelBase.SystemUIHandlerStatic?.LogError($"WebNavigatorActivity.TryHandle: Failed in opening proper  context for ({contextRetriever.LongUrl}) - fallback on browser ");
					DeferToWebNavigator(request);
					return false;
				}

				return true;
			}
			catch
			{
				DeferToWebNavigator(request);
				return false;
			}
			finally
			{
				// IsBusy is still set while DeferToWebNavigator runs and is cleared only here,
				// after every return path.
				IsBusy = false;
			}
		}

		#region Temporaryy Deferral System

		/// <summary>
		/// Defer the request to the WebView
		/// </summary>
		/// <param name="request"></param>
		private void DeferToWebNavigator(IWebResourceRequest request)
		{
			// Records the request before loading its URL, so a later override request for the same
			// URL is recognised by IsDeferredRequest and allowed.
			ViewModelBase.SystemUIHandlerStatic?.LogError($"WebNavigatorActivity.DeferToWebNavigator: defer {request?.Url}");

			m_deferredRequest = request;
			m_webView.LoadUrl(request.Url.ToString());
		}

		/// <summary>
		/// Check if the request was deferred
		/// </summary>
		/// <param name="request"></param>
		/// <returns></returns>
		public bool IsDeferredRequest(IWebResourceRequest request)
		{
			// Matches by URL only; a null request, a null URL or no stored request gives false.
			if (request?.Url == null)
				return false;
			if (m_deferredRequest?.Url == null)
				return false;

			return request.Url.CompareTo(m_deferredRequest.Url) == 0;
		}

		/// <summary>
		/// Resets the deferral system
		/// </summary>
		public void ResetDeferredRequest()
		{
			m_deferredRequest = null;
		}

		#endregion

		#endregion

		#region IActivityWithApplicationContext member

		/// <summary>
		/// Anything that is not a player context opens the organizer and counts as success; a
		/// player context returns whatever LaunchTaggerActivity reports.
		/// </summary>
		private async Task<bool> HandleContext(IApplicationContext applicationContext)
		{
			// Distinguish between Tagger and organizer case
			if (!RemoteBrowsingHelper.IsPlayerContext(applicationContext))
			{
				LaunchRemoteContentActivity(applicationContext);
				return true;
			}

			bool res = await LaunchTaggerActivity(applicationContext);
			return res;
		}

		#region Tagger Navigation

		/// <summary>
		/// Enters the tagger mode
		/// </summary>
		/// <param name="currentItem"></param>
		/// <param name="playerContext"></param>
		private void DoEnterTaggerMode (IPresenterItem currentItem, IPlayerContext playerContext)
		{
			((RenmevikExpressApplication)Application).
				ApplicationController.
                TaggerModeEntered += ApplicationController_TaggerModeEntered;

			((RenmevikExpressApplication)Application).
				ApplicationController.
				EnterTaggerMode (currentItem, playerContext);
		}
		
		/// <summary>
		/// Triggered when the tagger mode is entered
		/// </summary>
		void ApplicationController_TaggerModeEntered (IPresenterItem presenterItem)
		{
			((RenmevikExpressApplication)Application).
				ApplicationController.
				TaggerModeEntered -= ApplicationController_TaggerModeEntered;

			// The handler removes itself before anything else, which makes each DoEnterTaggerMode
			// subscription one-shot. A null item ends here; otherwise the tagger opens only when a
			// tagger view model exists and the network is available.
			if (presenterItem == null)
				return;

			if (((RenmevikExpressApplication)Application).
				ApplicationController.
				ApplicationViewModel.
					TaggerViewModel != null)
			{
				if (Renmevik.Common.NetworkInformation.Instance.IsNetworkAvailable)
				{
					Intent intent = new Intent(this, typeof(TaggerActivity));
					this.StartActivity(intent);
				}
				else
				{
					// Without network, a dialog offers Cancel, which does nothing, or Retry, which
					// re-enters tagger mode with the same item but no player context.
					using (var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(this, Resource.Style.AlertDialogStyle))
					{
						builder.SetMessage(EasyCaptureStrings.IDS_TAGGER_NO_NETWORK);
						builder.SetCancelable(true);

						builder.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, delegate { });
						builder.SetPositiveButton(EasyCaptureStrings.IDS_RETRY,
							delegate {
								DoEnterTaggerMode(presenterItem, null);
							});

						builder.Create().Show();
					}
				}
			}
		}

		#endregion

		#endregion




		#region IActivityUpdateDrawer Members

		public void UpdateDrawer()
		{
			// Rebuilds the drawer menu and header from the current login and configuration state.
			BuildDrawer(Resource.Id.navigationView);
		}

		#endregion
	}
}
