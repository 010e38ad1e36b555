/*
 * Shows a searchable, sortable list of playlists with kind filter buttons, pull-to-refresh and an
 * empty-list hint, and opens the tagger screen when a playlist is tapped. OnCreateView inflates
 * the layout, fills the sort spinner, builds the search view and takes the list view model from
 * the application view model, so a recreated fragment reuses the same list state. OnStart
 * subscribes the widget and view model handlers and refreshes the data, OnResume copies view model
 * state into the widgets, and OnStop unsubscribes. While the fragment is started, PropertyChanged
 * events from the list, search and sorting view models drive the Update methods. Tapping a
 * playlist asks the application controller to enter tagger mode and waits for its
 * TaggerModeEntered event.
 */
using System;
using System.ComponentModel;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using Renmevik.Common.Statistics;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.AppCompat.Widget;
using SupportSearchView = AndroidX.AppCompat.Widget.SearchView;

namespace Renmevik.Application.EasyCapture
{
	/// <summary>
	/// Implements the swipe layout's refresh listener itself, so RegisterUIHandlers can pass this
	/// to SetOnRefreshListener and pass null to detach it.
	/// </summary>
	public class PlaylistListFragment : Fragment, AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout.IOnRefreshListener
	{
		public PlaylistListFragment()
			: base()
		{
		}

		/// <summary>
		/// Constructor used by the Xamarin runtime when it has to wrap an existing Java instance of
		/// this fragment.
		/// </summary>
		protected PlaylistListFragment(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		#region Fragment lifecycle

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Inflating with a null root means the layout params of the XML root are not resolved
			// against the container.
			View view = inflater.Inflate(Resource.Layout.playlistlistfragment, null);
			// Without this flag the system does not call OnCreateOptionsMenu for this fragment.
			HasOptionsMenu = true;

			// Spinner positions come from the order of SortingEntries, and SortingIndexToValue and
			// SortingValueToIndex depend on that same order.
			SortingContextAdapter entriesAdapter = new SortingContextAdapter(view.Context, SortingEntries);
			InitializeFillSortSpinnerView(view, entriesAdapter);

			// Disposing releases only the managed wrapper; the layout manager stays attached to
			// the Java view.
			using (var recyclerView = view.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.PlaylistRecyclerView))
			{
				if (recyclerView != null)
					recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
			}

			// The search view must exist before OnStart hooks its events and before
			// OnCreateOptionsMenu makes it the action view of the search item.
			CreateSearchView();

			// Needs Activity, because the shared view model is read from the application object.
			CreateViewModel();

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();
			// Brings the kind buttons, sort spinner, list and search text into line with the view
			// model, which may have changed while the fragment was not visible.
			ViewModelToView();
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			base.OnCreateOptionsMenu(menu, inflater);

			if (Activity == null)
				return;

			MenuBuilder.MenuDesc[] menuDesc =
			{
				new MenuBuilder.MenuDesc(SEARCH_MENU_ID, string.Empty, Resource.Drawable.ic_search,
					ShowAsAction.Always | ShowAsAction.CollapseActionView)
			};

			MenuBuilder.Build(Activity.ApplicationContext, menu, menuDesc);

			// The item looked up here is the one MenuBuilder just created from menuDesc with
			// SEARCH_MENU_ID.
			IMenuItem searchMenuItem = menu.FindItem(SEARCH_MENU_ID);
			if (searchMenuItem != null)
			{
				searchMenuItem.SetActionView(m_searchView);

				// A search string still held by the shared view model, for example after the view
				// was recreated, is restored by expanding the item and putting the text back into
				// the field.
				string searchString = m_playlistListerViewModel?.SearchViewModel?.StringToSearch;
				if (!string.IsNullOrEmpty(searchString))
				{
					searchMenuItem.ExpandActionView();
					m_searchView.SetQuery(searchString, true);
				}

				MenuBuilder.EnableAndGreyMenuItem(menu, SEARCH_MENU_ID, true, UIHelper.GetColor(Activity, Resource.Color.white));
			}
		}

		#endregion

		#region SwipeRefreshLayout.IOnRefreshListener

		/// <summary>
		/// Reset runs before Refresh. The swipe indicator is turned off later in UpdateListLoading,
		/// once IsRetrievingData becomes false.
		/// </summary>
		public void OnRefresh()
		{
			if (m_playlistListerViewModel != null)
			{
				m_playlistListerViewModel.Reset();
				m_playlistListerViewModel.Refresh();
			}
		}

		#endregion

		#region Search Handling

		/// <summary>
		/// Tints the close, go and search icons white with SrcAtop, which recolours each icon while
		/// keeping its shape. A child that is not found is skipped.
		/// </summary>
		void CreateSearchView()
		{
			m_searchView = new SupportSearchView(Context);

			ImageView searchClose = m_searchView.FindViewById<ImageView>(Resource.Id.search_close_btn);
			if (searchClose != null)
			    searchClose.SetColorFilter(new PorterDuffColorFilter(UIHelper.GetColor(Activity, Resource.Color.white), PorterDuff.Mode.SrcAtop));

			ImageView searchGo = m_searchView.FindViewById<ImageView>(Resource.Id.search_go_btn);
			if (searchGo != null)
			    searchGo.SetColorFilter(new PorterDuffColorFilter(UIHelper.GetColor(Activity, Resource.Color.white), PorterDuff.Mode.SrcAtop));

			ImageView searchButton = m_searchView.FindViewById<ImageView>(Resource.Id.search_button);
			if (searchButton != null)
			    searchButton.SetColorFilter(new PorterDuffColorFilter(UIHelper.GetColor(Activity, Resource.Color.white), PorterDuff.Mode.SrcAtop));

			// Changing the color of cursor and highlight colors of the text when searching is not possible. 
			// The workaround is to change the text color of the textfield manually
			EditText queryTextView = m_searchView.FindViewById<EditText>(Resource.Id.search_src_text);
			if(queryTextView != null)
			queryTextView.SetTextColor(UIHelper.GetColor(Activity, Resource.Color.white));


		}

		/// <summary>
		/// Closing the search view clears the search in the view model, so the list is no longer
		/// filtered.
		/// </summary>
		void OnSearchViewClose(object sender, SupportSearchView.CloseEventArgs e)
		{
			if (m_playlistListerViewModel?.SearchViewModel != null)
				m_playlistListerViewModel.SearchViewModel.ClearSearch();
		}

		/// <summary>
		/// Every text change, including a single keystroke, runs a new search in the view model.
		/// Setting Handled marks the change as consumed by this handler.
		/// </summary>
		void OnSearchViewQueryTextChange(object sender, SupportSearchView.QueryTextChangeEventArgs e)
		{
			if (m_playlistListerViewModel?.SearchViewModel == null)
				return;
			e.Handled = true;
			m_playlistListerViewModel.SearchViewModel.Search(e.NewText);
		}

		/// <summary>
		/// False when no list view model exists or its search string is null or empty.
		/// </summary>
		public bool IsInSearch => !string.IsNullOrEmpty(m_playlistListerViewModel?.SearchViewModel.StringToSearch);

		public void ClearSearch()
		{
			if (m_playlistListerViewModel?.SearchViewModel == null)
				return;

			m_playlistListerViewModel.SearchViewModel.ClearSearch();
		}
		#endregion

		#region Model-View Interaction

		/// <summary>
		/// The list view model is stored on the application view model, so later fragment instances
		/// reuse it instead of building a new one. Only the first call creates it and gives it the
		/// remote presenter context.
		/// </summary>
		void CreateViewModel()
		{
			ApplicationViewModel applicationViewModel = ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel;

			m_playlistListerViewModel = applicationViewModel.PlaylistListViewModel;
			if (m_playlistListerViewModel == null)
			{
				m_playlistListerViewModel = new PlaylistPresenterItemListerViewModel();
				m_playlistListerViewModel.InitPresenterContext(applicationViewModel.RemotePresenterContext);

				applicationViewModel.PlaylistListViewModel = m_playlistListerViewModel;
			}
		}

		#endregion

		#region Callbacks

		/// <summary>
		/// Handlers are attached before Refresh, so property changes raised by the refresh reach
		/// the Update methods.
		/// </summary>
		public override void OnStart()
		{
			base.OnStart();

			RegisterUIHandlers(true);
			RegisterViewModelHandlers(true);

			if (m_playlistListerViewModel != null)
				m_playlistListerViewModel.Refresh();

			((RenmevikExpressApplication)Activity.Application).SendGoogleAnalyticsPageView(StatisticsTrackingEventPage.Plalist.ToString());
		}

		public override void OnViewStateRestored(Bundle savedInstanceState)
		{
			base.OnViewStateRestored(savedInstanceState);
		}

		/// <summary>
		/// Undoes exactly what OnStart attached, so the shared view model keeps no handlers of a
		/// stopped fragment and the next OnStart does not add a second copy.
		/// </summary>
		public override void OnStop()
		{
			base.OnStop();

			RegisterUIHandlers(false);
			RegisterViewModelHandlers(false);
		}

		/// <summary>
		/// The search view belongs to this view instance; the next OnCreateView builds a new one
		/// through CreateSearchView.
		/// </summary>
		public override void OnDestroyView()
		{
			base.OnDestroyView();

			if (m_searchView != null)
			{
				m_searchView.Dispose();
				m_searchView = null;
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			return base.OnOptionsItemSelected(item);
		}

		public void FreezeUIInputForForeignActionMode(bool freeze)
		{
		}

		/// <summary>
		/// Attaches or detaches every widget handler with the same code path. The kind buttons get
		/// their PlaylistKind as an int Tag here, and OnPlaylistKindButtonClicked and
		/// UpdatePlaylistKind read it back. Because OnStart runs before OnResume, the tags are set
		/// by the time ViewModelToView first runs.
		/// </summary>
		void RegisterUIHandlers(bool register)
		{
			RegisterRecyclerViewHandler(register);

			using (var sortSpinner = View.FindViewById(Resource.Id.PlaylistSortSpinnerView) as Spinner)
			{
				if (sortSpinner != null)
				{

					if (register)
						sortSpinner.ItemSelected += OnSpinnerSortCriteriaItemClick;
					else
						sortSpinner.ItemSelected -= OnSpinnerSortCriteriaItemClick;
				}
			}

			using (var playlistButton = View.FindViewById(Resource.Id.AllPlaylistButton) as Button)
			{
				if (playlistButton != null)
				{
					if (register)
					{
						playlistButton.Tag = (int) PlaylistKind.All;
						playlistButton.Click += OnPlaylistKindButtonClicked;
					}
					else
						playlistButton.Click -= OnPlaylistKindButtonClicked;
				}
			}

			using (var playlistButton = View.FindViewById(Resource.Id.MyPlaylistButton) as ImageButton)
			{
				if (playlistButton != null)
				{
					if (register)
					{
						playlistButton.Tag = (int) PlaylistKind.Static;
						playlistButton.Click += OnPlaylistKindButtonClicked;
					}
					else
						playlistButton.Click -= OnPlaylistKindButtonClicked;
				}
			}

			using (var playlistButton = View.FindViewById(Resource.Id.MasterPlaylistButton) as ImageButton)
			{
				if (playlistButton != null)
				{
					if (register)
					{
						playlistButton.Tag = (int) PlaylistKind.Smart;
						playlistButton.Click += OnPlaylistKindButtonClicked;
					}
					else
						playlistButton.Click -= OnPlaylistKindButtonClicked;
				}
			}

			if (m_searchView != null)
			{
				if (register)
				{
					m_searchView.QueryTextChange += OnSearchViewQueryTextChange;
					m_searchView.Close += OnSearchViewClose;
				}
				else
				{
					m_searchView.QueryTextChange -= OnSearchViewQueryTextChange;
					m_searchView.Close -= OnSearchViewClose;
				}
			}

			using (var swipeRefreshLayout = View.FindViewById(Resource.Id.SwipeContainer) as AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout)
			{
				if (swipeRefreshLayout != null)
				{
					swipeRefreshLayout.SetOnRefreshListener(register ? this : null);
				}
			}
		}

		/// <summary>
		/// At the first OnStart the recycler may have no adapter yet, so only the recycle event is
		/// hooked. UpdatePlaylistList calls this again once it has created the adapter, so
		/// PlaylistClicked gets hooked too.
		/// </summary>
		void RegisterRecyclerViewHandler(bool register)
		{
			using (var owerView = View.FindViewById(Resource.Id.PlaylistRecyclerView) as AndroidX.RecyclerView.Widget.RecyclerView)
			{
				if (owerView != null)
				{
					if (register)
						owerView.RecyclerEvent += OnViewRecycler;
					else
						owerView.RecyclerEvent -= OnViewRecycler;

					var playlistAdapter = owerView.GetAdapter() as PlaylistListRecyclerViewAdapter;
					if (playlistAdapter != null)
					{
						if (register)
							playlistAdapter.PlaylistClicked += OnRecyclerViewItemClicked;
						else
							playlistAdapter.PlaylistClicked -= OnRecyclerViewItemClicked;
					}
				}
			}
		}

		/// <summary>
		/// Subscribes to three sources: the list view model and, when present, its search and
		/// sorting view models.
		/// </summary>
		void RegisterViewModelHandlers(bool register)
		{
			if (m_playlistListerViewModel != null)
			{
				if (register)
				{
					m_playlistListerViewModel.PropertyChanged += OnPlaylistListerViewModelPropertyChanged;
					if (m_playlistListerViewModel.SearchViewModel != null)
						m_playlistListerViewModel.SearchViewModel.PropertyChanged += OnSearchViewModelPropertyChanged;
					if (m_playlistListerViewModel.SortingViewModel != null)
						m_playlistListerViewModel.SortingViewModel.PropertyChanged += OnSortingViewModelPropertyChanged;
				}
				else if (m_playlistListerViewModel != null)
				{
					m_playlistListerViewModel.PropertyChanged -= OnPlaylistListerViewModelPropertyChanged;
					if (m_playlistListerViewModel.SearchViewModel != null)
						m_playlistListerViewModel.SearchViewModel.PropertyChanged -= OnSearchViewModelPropertyChanged;
					if (m_playlistListerViewModel.SortingViewModel != null)
						m_playlistListerViewModel.SortingViewModel.PropertyChanged -= OnSortingViewModelPropertyChanged;
				}
			}
		}

		/// <summary>
		/// List changes rebuild the list and count. Changes to the loading state update the
		/// progress indicators and the empty-list hint.
		/// </summary>
		void OnPlaylistListerViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "PresenterItemList")
				UpdatePlaylistList();
			else if (BindableObject.IsProperty(sender, e, "IsRetrievingData"))
			{
				UpdateListLoading();
			}
		}

		void OnSortingViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (BindableObject.IsProperty(sender, e, "SortOrder"))
			{
				UpdateSortingSpinner();
			}
		}

		void OnSearchViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (BindableObject.IsProperty(sender, e, "Kind"))
			{
				UpdatePlaylistKind();
			}
		}

		void OnRecyclerViewItemClicked(object sender, IPlaylistBase playlist)
		{
			if (Activity == null)
				return;

			DoEnterTaggerMode(playlist);
		}

		/// <summary>
		/// When a row is recycled, its owner bitmap is recycled and disposed to free its native
		/// memory. The image is then cleared so the recycled bitmap is never drawn again.
		/// </summary>
		void OnViewRecycler(object o, AndroidX.RecyclerView.Widget.RecyclerView.RecyclerEventArgs a)
		{
			using (var imageView = a.Holder?.ItemView?.FindViewById(Resource.Id.OwnerImage) as ImageView)
			{
				if (imageView != null)
				{
					using (var drawable = imageView.Drawable as BitmapDrawable)
						if (drawable != null && drawable.Bitmap != null)
						{
							drawable.Bitmap.Recycle();
							drawable.Bitmap.Dispose();
						}

					imageView.SetImageBitmap(null);
				}
			}
		}

		/// <summary>
		/// The spinner position is mapped to a sort order; position 2, for example, sorts by
		/// CreationDateDescending.
		/// </summary>
		void OnSpinnerSortCriteriaItemClick(object o, AdapterView.ItemSelectedEventArgs a)
		{
			if (m_playlistListerViewModel?.SortingViewModel == null)
				return;

			m_playlistListerViewModel.SortingViewModel.Sort(SortingIndexToValue(a.Position));
		}

		/// <summary>
		/// The Tag set in RegisterUIHandlers is unboxed as an int and cast back to PlaylistKind, so
		/// the search is filtered to that kind.
		/// </summary>
		void OnPlaylistKindButtonClicked(object sender, EventArgs e)
		{
			var button = sender as View;
			if (button == null)
				return;

			if (m_playlistListerViewModel?.SearchViewModel == null)
				return;

			var kind = (PlaylistKind) (int) button.Tag;
			m_playlistListerViewModel.SearchViewModel.SearchKind(kind);
		}
		#endregion

		#region Data

		/// <summary>
		/// Builds a new array on each read. Position 0 is name A to Z, 1 is Z to A, 2 and 3 are the
		/// two date orders.
		/// </summary>
		static string[] SortingEntries => new[]
		{
			UIHelper.AddTrailingSpaceOnDevice(EasyCaptureStrings.IDS_SORT_AZ),
			UIHelper.AddTrailingSpaceOnDevice(EasyCaptureStrings.IDS_SORT_ZA),
			UIHelper.AddTrailingSpaceOnDevice(EasyCaptureStrings.IDS_SORT_LASTMODIFIED),
			UIHelper.AddTrailingSpaceOnDevice(EasyCaptureStrings.IDS_SORT_MOSTRECENT),
		};

		/// <summary>
		/// Index 3 gives CreationDateAscending. Any index outside 0 to 3 falls back to
		/// CreationDateDescending.
		/// </summary>
		static PlaylistSortOrder SortingIndexToValue(int index)
		{
			switch (index)
			{
				case 0:
					return PlaylistSortOrder.NameAscending;
				case 1:
					return PlaylistSortOrder.NameDescending;
				case 2:
					return PlaylistSortOrder.CreationDateDescending;
				case 3:
					return PlaylistSortOrder.CreationDateAscending;
				default:
					return PlaylistSortOrder.CreationDateDescending;
			}
		}

		/// <summary>
		/// Reverse of SortingIndexToValue for the four listed orders. Any other order gives index
		/// 1.
		/// </summary>
		static int SortingValueToIndex(PlaylistSortOrder order)
		{
			switch (order)
			{
				case PlaylistSortOrder.NameAscending:
					return 0;
				case PlaylistSortOrder.NameDescending:
					return 1;
				case PlaylistSortOrder.CreationDateDescending:
					return 2;
				case PlaylistSortOrder.CreationDateAscending:
					return 3;
			}
			return 1;
		}

		#endregion

		#region View Update

		/// <summary>
		/// Each update reads the shared view model, so all four run again on each resume.
		/// </summary>
		void ViewModelToView()
		{
			UpdatePlaylistKind();
			UpdateSortingSpinner();
			UpdatePlaylistList();
			UpdateSearchView();
		}

		void UpdateSearchView()
		{
			if (m_searchView == null)
				return;

			if (m_playlistListerViewModel?.SearchViewModel == null)
				return;

			// When the field already holds the view model's text, the query is left alone and no
			// new text-change event is raised.
			if (m_searchView.Query == m_playlistListerViewModel.SearchViewModel.StringToSearch)
				return;

			m_searchView.SetQuery(m_playlistListerViewModel.SearchViewModel.StringToSearch, true);
		}

		/// <summary>
		/// The selection is set only when the spinner has an adapter, because the index refers to
		/// the adapter's entries.
		/// </summary>
		void UpdateSortingSpinner()
		{
			if (m_playlistListerViewModel?.SortingViewModel == null)
				return;

			using (var spinner = (Spinner) View.FindViewById(Resource.Id.PlaylistSortSpinnerView))
			{
				if (spinner != null)
				{
					if (spinner.Adapter != null)
						spinner.SetSelection(SortingValueToIndex(m_playlistListerViewModel.SortingViewModel.SortOrder));
				}
			}
		}

		/// <summary>
		/// Marks as selected the button whose Tag equals the current kind and clears the other two.
		/// </summary>
		void UpdatePlaylistKind()
		{
			if (m_playlistListerViewModel?.SearchViewModel == null)
				return;

			var kind = m_playlistListerViewModel.SearchViewModel.Kind;
			var allPlaylistButton = View.FindViewById(Resource.Id.AllPlaylistButton);
			var myPlaylistButton = View.FindViewById(Resource.Id.MyPlaylistButton);
			var masterPlaylistButton = View.FindViewById(Resource.Id.MasterPlaylistButton);
			allPlaylistButton.Selected = (int) kind == (int) allPlaylistButton.Tag;
			myPlaylistButton.Selected = (int) kind == (int) myPlaylistButton.Tag;
			masterPlaylistButton.Selected = (int) kind == (int) masterPlaylistButton.Tag;
		}

		/// <summary>
		/// The adapter is created on the first update and then kept. Count text: 0 and 1 use the
		/// singular string (0 shows as IDS_1_PLAYLIST with 0), and 5 uses IDS_N_PLAYLISTS.
		/// </summary>
		void UpdatePlaylistList()
		{
			if (View == null)
				return;

			using (var recyclerView = View.FindViewById(Resource.Id.PlaylistRecyclerView) as AndroidX.RecyclerView.Widget.RecyclerView)
			{
				if (recyclerView != null)
				{
					var adapter = recyclerView.GetAdapter();
					if (adapter == null)
					{
						adapter = new PlaylistListRecyclerViewAdapter();
						recyclerView.SetAdapter(adapter);
						RegisterRecyclerViewHandler(register: true);
					}

					var playlistAdapter = adapter as PlaylistListRecyclerViewAdapter;
					playlistAdapter.PlaylistList = m_playlistListerViewModel?.PresenterItemList;
				}
			}

			using (var countView = View.FindViewById(Resource.Id.PlaylistCountView) as TextView)
			{
				if (countView != null)
				{
					var count = m_playlistListerViewModel.ContentCount;
					countView.Text = count <= 1 ? string.Format(EasyCaptureStrings.IDS_1_PLAYLIST, count) : string.Format(EasyCaptureStrings.IDS_N_PLAYLISTS, count);
				}
			}

			UpdateLibraryHints();
		}

		/// <summary>
		/// The hint is hidden first. It is shown only when data is not loading and the list is null
		/// or empty. The no-network message appears only when network information is initialized
		/// and reports no network; otherwise a signed-out user sees the sign-in message and a
		/// signed-in user with a network sees the no-result message. Any other case hides the hint
		/// again.
		/// </summary>
		protected void UpdateLibraryHints()
		{
			var alertTitleView = View.FindViewById(Resource.Id.AlertTitle) as TextView;
			var alertDescriptionView = View.FindViewById(Resource.Id.AlertDescription) as TextView;
			var alertView = View.FindViewById(Resource.Id.AlertView);

			if (alertTitleView == null ||
				alertDescriptionView == null ||
				alertView == null)
				return;


			alertView.Visibility = ViewStates.Invisible;

			// need to retrieve players and item first
			if (m_playlistListerViewModel == null)
				return;

			// still retriving ? !
			if (m_playlistListerViewModel.IsRetrievingData)
				return;

			// if there are some things to display... we can stop
			if (m_playlistListerViewModel?.PresenterItemList != null && m_playlistListerViewModel.PresenterItemList.Count > 0)
				return;

			var controller = ((RenmevikExpressApplication)Activity.Application).ApplicationController;
			var applicationViewModel = controller.ApplicationViewModel;
			if (applicationViewModel == null)
				return;

			alertView.Visibility = ViewStates.Visible;

			if (NetworkInformation.Instance.IsInitialized && !NetworkInformation.Instance.IsNetworkAvailable)
			{
				alertTitleView.Text = EasyCaptureStrings.IDS_SYNCSTATUS_TITLE_CONNECTIONERROR;
				alertDescriptionView.Text = EasyCaptureStrings.IDS_SYNCSTATUS_DESC_VERIFYNETWORK;
			}
			else if (!applicationViewModel.RemotePresenterContext.SessionManager.IsUserLoggedIn)
			{
				alertTitleView.Text = EasyCaptureStrings.IDS_ONLINESTATUS_TITLE_NOTSIGNEDIN;
				alertDescriptionView.Text = EasyCaptureStrings.IDS_ONLINESTATUS_DESC_NOTSIGNEDIN;
			}
			else if (NetworkInformation.Instance.IsNetworkAvailable &&
					  applicationViewModel.RemotePresenterContext.SessionManager.IsUserLoggedIn)
			{
				alertTitleView.Text = EasyCaptureStrings.IDS_NO_RESULT;
				alertDescriptionView.Text = string.Empty;
			}
			else
			{
				alertView.Visibility = ViewStates.Invisible;
			}
		}

		/// <summary>
		/// While loading, the progress view is shown only when the swipe layout is not already
		/// showing its own refresh indicator, so a pull-to-refresh does not show two indicators.
		/// When loading ends, both are turned off.
		/// </summary>
		protected virtual void UpdateListLoading()
		{
			if (m_playlistListerViewModel == null)
				return;

			var progressView = View.FindViewById(Resource.Id.ProgressView);
			AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout refreshView = View.FindViewById(Resource.Id.SwipeContainer) as AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout;

			if (m_playlistListerViewModel.IsRetrievingData)
			{
				if (progressView != null && (refreshView == null || !refreshView.Refreshing))
					progressView.Visibility = ViewStates.Visible;
			}
			else
			{
				if (progressView != null)
					progressView.Visibility = ViewStates.Invisible;
				if (refreshView != null)
					refreshView.Refreshing = false;
			}

			UpdateLibraryHints();
		}

		#endregion

		#region Entering player

		/// <summary>
		/// m_isloadingPlaylist blocks a second tap until the controller answers. The handler is
		/// declared as null first so the delegate can remove itself, which makes it run only once
		/// per request.
		/// </summary>
		void DoEnterTaggerMode(IPresenterItem presenterItem)
		{
			if (presenterItem == null) return;

			if (m_isloadingPlaylist) return;

			var controller = ((RenmevikExpressApplication)Activity.Application).ApplicationController;

			m_isloadingPlaylist = true;

			TaggerModeEnteredHandler taggerEnteredHandler = null;
			taggerEnteredHandler = delegate (IPresenterItem piItem)
			{
				// Unsubscribing first keeps a later TaggerModeEntered from reaching this request's
				// handler.
				controller.TaggerModeEntered -= taggerEnteredHandler;

				var playlistFromIPresenterItem = presenterItem?.Extension as IPresenterItemPlaylistBaseViewModel;
				if (playlistFromIPresenterItem != null)
				{
					playlistFromIPresenterItem.IsCurrent = false;
				}

				// A null item means tagger mode was not entered; the flag is cleared so another
				// playlist can be tapped.
				if (piItem == null)
				{
					m_isloadingPlaylist = false;
					return;
				}

				if (controller.ApplicationViewModel.TaggerViewModel != null)
				{
					if (NetworkInformation.Instance.IsNetworkAvailable)
					{
						// The tagger activity is started from the activity context held by the
						// system UI handler.
						Context taggerContext = (Context)ViewModelBase.SystemUIHandlerStatic.ActivityContext;
						Intent intent = new Intent(taggerContext, typeof(TaggerActivity));
						taggerContext.StartActivity(intent);
					}
					else
					{
						using (var dialog = new AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme))
						{
							dialog.SetMessage(EasyCaptureStrings.IDS_TAGGER_NO_NETWORK);
							dialog.SetCancelable(true);
							dialog.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, (IDialogInterfaceOnClickListener)null);
							// Retry runs the whole entry again with the item from the callback.
							// The flag is cleared at the end of this block, after the dialog is
							// shown, so the retry is not blocked.
							dialog.SetPositiveButton(EasyCaptureStrings.IDS_RETRY, (sender, e) => DoEnterTaggerMode(piItem));
							dialog.Create().Show();
						}
					}

					m_isloadingPlaylist = false;
				}
			};

			// The playlist is marked current before the controller is asked to enter tagger mode.
			// The callback clears the mark once the controller reports back.
			var playlistFromIPresenterItemPreEnter = presenterItem?.Extension as IPresenterItemPlaylistBaseViewModel;
			if (playlistFromIPresenterItemPreEnter != null)
			{
				playlistFromIPresenterItemPreEnter.IsCurrent = true;
			}

			controller.TaggerModeEntered += taggerEnteredHandler;

			// The result arrives through TaggerModeEntered, which is why the handler is subscribed
			// before this call.
			controller.EnterTaggerMode(presenterItem, null);
		}

		#endregion

		#region Misc

		/// <summary>
		/// Static so it can run from OnCreateView with the freshly inflated view. A null view or a
		/// missing spinner leaves things unchanged.
		/// </summary>
		private static void InitializeFillSortSpinnerView(View view, SortingContextAdapter adapter)
		{
			if (view != null)
			{
				using (var spinner = (Spinner) view.FindViewById(Resource.Id.PlaylistSortSpinnerView))
				{
					if (spinner != null)
						spinner.Adapter = adapter;
				}
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// Created in OnCreateView and disposed in OnDestroyView. Its events are hooked between
		/// OnStart and OnStop.
		/// </summary>
		private SupportSearchView m_searchView;

		/// <summary>
		/// Shared with the application view model, so it outlives this fragment's views.
		/// </summary>
		private IPlaylistPresenterItemListerViewModel m_playlistListerViewModel;

		/// <summary>
		/// Menu item id used to build, find and enable the search action.
		/// </summary>
		private int SEARCH_MENU_ID = 10;

        /// <summary>
        /// Set when a tagger entry request starts and cleared by its callback.
        /// </summary>
        private bool m_isloadingPlaylist;

		#endregion
	}
}
