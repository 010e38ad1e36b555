/*
 * Shows the organizer's captured videos in a grid, with a video-count header, a sort spinner,
 * empty-state texts, toolbar search and sync items, and a floating plus button that offers capture
 * sources. Lists come in from outside through ChangeOrganizerDocItemViewModelList, and item
 * property changes are gathered by a PropertyChangedEventGatherDispatcher so that only the
 * matching visible cell is redrawn. Two action modes are used: the grid's framework multi-choice
 * mode for selecting and then sharing, deleting, publishing or moving videos, and an AppCompat
 * support mode started by the plus button to pick a capture source. m_actionModeKind records which
 * one is open, and FreezeUIForActionMode reads it to lock or reveal controls. UI handlers live
 * from OnStart to OnStop, while the synchronization subscriptions that drive the progress snackbar
 * live from OnCreate to OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Collections.ObjectModel;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;

using AndroidX.AppCompat.View;
using ActionMode = AndroidX.AppCompat.View.ActionMode;
using SupportSearchView = AndroidX.AppCompat.Widget.SearchView;
using AppCompatActivity = AndroidX.AppCompat.App.AppCompatActivity;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;

using Google.Android.Material.Snackbar;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.ViewModel.Session;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Presenter;
using Renmevik.Model.Presenter;

using Debug = System.Diagnostics.Debug;
using Renmevik.Common.Statistics;
using Renmevik.Library.Synchronization;
using Renmevik.Model.Session;
using Renmevik.Application.EasyCaptureBase.Resources;
using static Renmevik.Common.ExtendedDispatcher;

namespace Renmevik.Application.EasyCapture

{
	/// <summary>
	/// Implements both the framework ActionMode.ICallback, used by the grid's multi-choice mode,
	/// and the AppCompat ActionMode.ICallback, used by the plus button. The two sets of callbacks
	/// share m_actionModeKind, so a change to one path must keep the other in mind.
	/// </summary>
	public class OrganizerDocListFragment : Fragment, Android.Widget.AbsListView.IMultiChoiceModeListener, Android.Views.ActionMode.ICallback, AbsListView.IOnScrollListener, ActionMode.ICallback
	{
		// ActionBar menu ids
		const int SEARCH_MENU_ID = 10;
		/// <summary>
		/// Toolbar ids are 10 and 11 and action-mode ids are 20 to 23. OnOptionsItemSelected and
		/// OnActionItemClicked switch on these values, so they must stay distinct.
		/// </summary>
		const int SYNCHRO_MENU_ID = 11;
		
		// ContextMenu ids
		const int SHARE_MENU_ID = 20;
		const int DELETE_MENU_ID = 21;
        const int PUBLISH_MENU_ID = 22;
        const int MOVOTO_MENU_ID = 23;

        /// <summary>
        /// Tells the shared callbacks which action mode is open. The grid's selection path sets
        /// MultiSelect, the plus button sets CaptureChoice, and both destroy callbacks reset it to
        /// None.
        /// </summary>
        enum ActionModeKindEnum
        {
            None,
            MultiSelect,
            CaptureChoice,
            Search,
        }

		/// <summary>
		/// The order must match the positions handled in OnSpinnerSortCriteriaItemClick (0 to 3).
		/// InitializeFillSortSpinnerView finds the initial entry by comparing strings against this
		/// array after the same trailing-space transform.
		/// </summary>
		private static readonly String[] SORT_SPINNER_MENU = {
																UIHelper.AddTrailingSpaceOnDevice(EasyCaptureStrings.IDS_SORT_MOSTRECENT), 
																UIHelper.AddTrailingSpaceOnDevice(EasyCaptureStrings.IDS_SORT_LASTMODIFIED), 
																UIHelper.AddTrailingSpaceOnDevice(EasyCaptureStrings.IDS_SORT_AZ), 
																UIHelper.AddTrailingSpaceOnDevice(EasyCaptureStrings.IDS_SORT_ZA)
															};
		
		/// <summary>
		/// Used when no search is running and the list has content, so the search item appears only
		/// when there is something to search.
		/// </summary>
		private static readonly MenuBuilder.MenuDesc[] TOOL_BAR_MENU = {
			                                                               new MenuBuilder.MenuDesc(SEARCH_MENU_ID, "", Resource.Drawable.baseline_search_white_24, ShowAsAction.Always | ShowAsAction.CollapseActionView),
                                                                           new MenuBuilder.MenuDesc(SYNCHRO_MENU_ID, EasyCaptureStrings.IDS_SYNCSTATUS_TITLE, Resource.Drawable.renmevik_ic_explayer_synchro_24dp, ShowAsAction.Always)
                                                                       };

        /// <summary>
        /// Used while a search string is set or the list is empty, leaving only the sync item.
        /// </summary>
        private static readonly MenuBuilder.MenuDesc[] TOOL_BAR_NO_SEARCH_MENU = {
                                                                                     new MenuBuilder.MenuDesc(SYNCHRO_MENU_ID, EasyCaptureStrings.IDS_SYNCSTATUS_TITLE, Resource.Drawable.renmevik_ic_explayer_synchro_24dp, ShowAsAction.Always)
                                                                                 };
       
	    /// <summary>
	    /// Share and Delete always show as icons. Publish and Move-to have no icon (0) and go to
	    /// the overflow when the bar lacks room.
	    /// </summary>
	    private static readonly MenuBuilder.MenuDesc[] ACTION_MODE_MULTISELECT_BAR_MENU = {
                                                                                              new MenuBuilder.MenuDesc(SHARE_MENU_ID, EasyCaptureStrings.IDS_ACTION_SHARE, Resource.Drawable.ic_share, ShowAsAction.Always),
                                                                                              new MenuBuilder.MenuDesc(DELETE_MENU_ID, EasyCaptureStrings.IDS_ACTION_DELETE, Resource.Drawable.ic_delete_black, ShowAsAction.Always),
                                                                                              new MenuBuilder.MenuDesc(PUBLISH_MENU_ID, EasyCaptureStrings.IDS_SHARE_PUBLISH_ON_RENMEVIKTV, 0, ShowAsAction.IfRoom),
                                                                                              new MenuBuilder.MenuDesc(MOVOTO_MENU_ID, EasyCaptureStrings.IDS_ACTION_MOVETO, 0, ShowAsAction.IfRoom)
                                                                                          };
       
        /// <summary>
        /// Raised with the grid position of the tapped cell, only while the fragment is attached to
        /// an activity.
        /// </summary>
        public event Action<int> ItemClicked;
        public event Action ActionButtonCameraRollClicked;
        public event Action ActionButtonVideoCameraClicked;
        public event Action ActionButtonLiveReplayClicked;
        public event Action SynchroMenuClicked;
        
        /// <summary>
        /// -1 means no cell is marked. MarkCurrentItem sets it and a new list resets it.
        /// </summary>
        private int m_lastSelectedItemPosition = -1;
        /// <summary>
        /// Created in OnCreate and fed the current list by ChangeOrganizerDocItemViewModelList. It
        /// reports each item's property change with the item's list index to
        /// OnGatheredDocListPropertyChanged.
        /// </summary>
        PropertyChangedEventGatherDispatcher m_modelEventCollector;
		GridView m_gridview;
		/// <summary>
		/// Read by both OnCreateActionMode overloads and by FreezeUIForActionMode to choose their
		/// branch, so it must be set before a mode is created.
		/// </summary>
		ActionModeKindEnum m_actionModeKind;
        /// <summary>
        /// Holds the AppCompat support mode started from the plus button, so the source buttons and
        /// OnStop can finish it.
        /// </summary>
        ActionMode m_actionMode;
		/// <summary>
		/// Holds the framework mode the grid opens for multi-selection, so OnStop can finish it.
		/// </summary>
		Android.Views.ActionMode m_actionMode2;

		/// <summary>
		/// At most one snackbar exists at a time. null means none is built, which
		/// MakeAndShowSnackbar requires before it creates a new one.
		/// </summary>
		private Snackbar m_snackbar;

		/// <summary>
		/// Applied to the inflated layout to fill the two empty-state text views with localized
		/// strings.
		/// </summary>
		private readonly LocalizedStringMapper.ResMapperDesc[] STRING_MAPPER = {
			new LocalizedStringMapper.ResMapperDesc(LocalizedStringMapper.UIControlTypeEnum.TextView, Resource.Id.OrganizerDocList_Empty_Title_text, EasyCaptureStrings.IDS_NO_VIDEOS),
			new LocalizedStringMapper.ResMapperDesc(LocalizedStringMapper.UIControlTypeEnum.TextView, Resource.Id.OrganizerDocList_Empty_Desc_text, EasyCaptureStrings.IDS_RECORD_FIRST)
		};

		public OrganizerDocListFragment()
		{
		}

		/// <summary>
		/// JNI constructor used by the Xamarin runtime when it wraps an existing Java instance of
		/// this fragment.
		/// </summary>
		protected OrganizerDocListFragment(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>
		/// These subscriptions outlive the view, because they are removed only in OnDestroy. The
		/// handlers they reach therefore check View before touching the UI.
		/// </summary>
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

            m_modelEventCollector = new PropertyChangedEventGatherDispatcher();
            // Every gathered item change flows to OnGatheredDocListPropertyChanged, which updates
            // just the affected visible cell.
            m_modelEventCollector.PropertyChanged += OnGatheredDocListPropertyChanged;

            // The scheduler is a singleton, so these handlers must be removed in OnDestroy or it
            // would keep calling into a dead fragment.
            SynchronizationScheduler.Instance.PropertyChanged += OnHandleSynchronizationScheduler;
            SynchronizationScheduler.Instance.SynchronizationJobScheduler.PropertyChanged += OnHandleSynchronizationJobScheduler;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Inflated with no parent, so the layout is attached by the fragment machinery when it
			// returns this view.
			var view = inflater.Inflate(Resource.Layout.fragment_organizer_doc_list, null);
			// Without this flag OnCreateOptionsMenu would never be called and the toolbar would
			// have no search or sync items.
			HasOptionsMenu = true;

			LocalizedStringMapper.ApplyStringRemapping(view, STRING_MAPPER);
			
			m_gridview = (GridView) view.FindViewById(Resource.Id.OrganizerDocList_DocList_GridView);

			// Shows a count of none until the list arrives.
			SetDocCountInHeader(view, 0);
			
			// Direct cast, so the lister view model must implement
			// IContentListerWithSortingViewModel or an InvalidCastException is thrown while the
			// view is built.
			var session = (IContentListerWithSortingViewModel)((RenmevikExpressApplication) Activity.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
			var currentSortingContext = session.SortingViewModel.SortingContext;
			var adapter = new SortingContextAdapter(view.Context, SORT_SPINNER_MENU);
			// Seeds the spinner with the sorting already active in the session, so the shown
			// choice matches the list order.
			InitializeFillSortSpinnerView(view, currentSortingContext, adapter);

			return view;
		}

        /// <summary>
        /// Runs each time the options menu is rebuilt, including after the InvalidateOptionsMenu
        /// call in ChangeOrganizerDocItemViewModelList.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            if (null == this.Activity)
            {
                return;
            }
            
            bool isInSearch = !string.IsNullOrEmpty(((RenmevikExpressApplication)this.Activity.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.SearchViewModel.StringToSearch);
            bool hasContent = ((RenmevikExpressApplication)this.Activity.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel.HasContentData;
            // For example, a search string of "abc" or a list with no content picks the sync-only
            // menu. Only a non-empty list with no active search shows the search item.
            MenuBuilder.Build(this.Activity.ApplicationContext, menu, (isInSearch || !hasContent) ? TOOL_BAR_NO_SEARCH_MENU : TOOL_BAR_MENU);
            MenuBuilder.EnableAndGreyMenuItem(menu, SYNCHRO_MENU_ID, true, UIHelper.GetColor(this.Activity, Resource.Color.organizer_colorAccent_grey));

            // Get the SearchView and set the searchable configuration
            var searchMenuItem = menu.FindItem(SEARCH_MENU_ID);
            if (null != searchMenuItem)
            {
                // A new SearchView is created on every rebuild, and the search settings come from
                // the activity's searchable configuration.
                var searchView = new SupportSearchView(Context);
                searchMenuItem.SetActionView(searchView);
                
                var searchManager = (SearchManager)this.Activity.GetSystemService(Context.SearchService);
                searchView.SetSearchableInfo(searchManager.GetSearchableInfo(Activity.ComponentName));
				 
				// The inner close, go and magnifier icons and the text field are looked up by id
				// and tinted grey. Each lookup is null-checked because any of them may be absent.
				var closeButton = searchView.FindViewById<ImageView> (Resource.Id.search_close_btn);
				if (null != closeButton)
				{
					closeButton.SetColorFilter (new PorterDuffColorFilter (UIHelper.GetColor(this.Activity, Resource.Color.organizer_colorAccent_grey), PorterDuff.Mode.SrcAtop));
				}
				
				var goButton = searchView.FindViewById<ImageView> (Resource.Id.search_go_btn);
				if (null != goButton)
				{
					goButton.SetColorFilter (new PorterDuffColorFilter (UIHelper.GetColor(this.Activity, Resource.Color.organizer_colorAccent_grey), PorterDuff.Mode.SrcAtop));
				}
				
				var magButton = searchView.FindViewById<ImageView> (Resource.Id.search_mag_icon);
				if (null != magButton)
				{
					magButton.SetColorFilter (new PorterDuffColorFilter (UIHelper.GetColor(this.Activity, Resource.Color.organizer_colorAccent_grey), PorterDuff.Mode.SrcAtop));
				}
				
				var editText = searchView.FindViewById<EditText> (Resource.Id.search_src_text);
				if(null != editText)
				{
					editText.SetTextColor (UIHelper.GetColor(this.Activity, Resource.Color.organizer_colorAccent_grey));
				}
				
				MenuBuilder.EnableAndGreyMenuItem(menu, SEARCH_MENU_ID, true, UIHelper.GetColor(this.Activity, Resource.Color.organizer_colorAccent_grey));
            }
        }

        public override void OnOptionsMenuClosed(IMenu menu)
        {
            base.OnOptionsMenuClosed(menu);
		}

		/// <summary>
		/// Handlers are attached here and removed in OnStop, so they are active only while the
		/// fragment is visible. This relies on m_gridview and View from OnCreateView.
		/// </summary>
		public override void OnStart()
		{
			base.OnStart();

            this.RegisterUIHandlers(true);

			var isInSearch = !string.IsNullOrEmpty(((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.SearchViewModel.StringToSearch);
			// Reports a search-result page when a search string is set, otherwise the captures
			// page.
			if ( isInSearch)
			{
				((RenmevikExpressApplication) Activity.Application).SendGoogleAnalyticsPageView(StatisticsTrackingEventPage.OrganizerSearchResult.ToString());
			}
			else
			{
				((RenmevikExpressApplication) Activity.Application).SendGoogleAnalyticsPageView(StatisticsTrackingEventPage.OrganizerMyCaptures.ToString());
			}
			
		}

		/// <summary>
		/// Clears any checked cells left over when the fragment comes back, so a stale selection is
		/// not shown.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();

			if (View != null)
			{
				if (m_gridview != null && m_gridview.CheckedItemCount != 0)
				{
					m_gridview.ClearChoices();
				}
			}
		}

		public override void OnStop()
		{
			// Finish any current action modes.
			if (null != m_actionMode)
			{
				// Finishing a mode runs its OnDestroyActionMode callback, which unfreezes the
				// controls and, for the framework mode, deselects the model. This is done before
				// the handlers are removed.
				m_actionMode.Finish();
				m_actionMode = null;
			}
			if (null != m_actionMode2)
			{
				m_actionMode2.Finish();
				m_actionMode2 = null;
			}

			base.OnStop();

            this.RegisterUIHandlers(false);
            // Passing no sources stops item change tracking until the next list arrives.
            m_modelEventCollector.SetEventSources(null, -1);
		}

		/// <summary>
		/// The grid wrapper is disposed and set to null, so later calls such as GetViewByPosition
		/// and ScrollToMakeItemAtPositionVisible see null and do nothing.
		/// </summary>
		public override void OnDestroyView()
		{
			base.OnDestroyView();
			if (m_gridview != null)
			{
				m_gridview.Dispose();
				m_gridview = null;
			}

			// The snackbar is tied to this view, so it is dismissed and released together with it.
			DismissSnackbar();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
         
            // Matches the subscriptions made in OnCreate.
            m_modelEventCollector.PropertyChanged -= OnGatheredDocListPropertyChanged;
            SynchronizationScheduler.Instance.PropertyChanged -= OnHandleSynchronizationScheduler;
            SynchronizationScheduler.Instance.SynchronizationJobScheduler.PropertyChanged -= OnHandleSynchronizationJobScheduler;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Raises SynchroMenuClicked, but still returns the base result instead of consuming
            // the click.
            if (item.ItemId == SYNCHRO_MENU_ID && SynchroMenuClicked != null)
            {
                SynchroMenuClicked();
            }
            return ( base.OnOptionsItemSelected(item));
		}

        /// <summary>
        /// Does nothing when the view does not exist. The first list creates the adapter and later
        /// lists are handed to the existing adapter.
        /// </summary>
        public void ChangeOrganizerDocItemViewModelList(IList<IPresenterItem> newList, bool isRefreshing, bool isInSearch)
        {
            if (View != null)
            {
                if (m_gridview.Adapter == null)
                {
                    m_gridview.Adapter = new OrganizerDocItemListAdapter(newList);
                }
                else
                {
					var adapter = m_gridview.Adapter as OrganizerDocItemListAdapter;
					if( null != adapter )
					{
						adapter.ChangeOrganizerDocItemViewModelList(newList);
					}
                }

                // The count passed here is the range of indexes that
                // OnGatheredDocListPropertyChanged later maps to cells. A null list counts as 0.
                m_modelEventCollector.SetEventSources(newList, newList == null ? 0 : (newList.Count));         // enables handling of property changes within the document model objects

				// A null list, or an empty list that is still refreshing, keeps the empty state
				// hidden. Only a finished, empty list shows it.
				SetEmptyContentVisibility(newList != null && newList.Count == 0 && isRefreshing == false, isInSearch);
				SetDocCountInHeader(View, newList == null ? 0 : (newList.Count));
				
                m_lastSelectedItemPosition = -1;
				// Rebuilds the toolbar so the search item follows the new content state.
				Activity.InvalidateOptionsMenu();
			}
		}

		/// <summary>
		/// Only cells currently on screen can be marked. For an off-screen position nothing changes
		/// and m_lastSelectedItemPosition keeps its old value. Hiding the mark never resets the
		/// position.
		/// </summary>
		public void MarkCurrentItem(int position, bool visible)
		{
			View itemView = GetViewByPosition(position);
			if (itemView != null)
			{
				var imageView = itemView.FindViewById<ImageView>(Resource.Id.OrganizerDocItem_Check_image);

				if (imageView != null)
				{
					imageView.Visibility = visible ? ViewStates.Visible : ViewStates.Invisible;
					if (visible)
					{
						m_lastSelectedItemPosition = position;
					}
				}
			}
		}

		/// <summary>
		/// Negative positions, such as the -1 no-selection value, are ignored.
		/// </summary>
		public void ScrollToMakeItemAtPositionVisible(int position)
		{
			if (position < 0)
			{
				return;
			}

			if (View != null)
			{
				if (m_gridview != null)
				{
					m_gridview.SetSelection(position);
				}
			}
		}
        
		/// <summary>
		/// Keeps the mode title and menu in step with the grid's check count. For example, 3
		/// checked cells give the formatted "3 videos" title and grey out Share and Move-to, which
		/// allow at most one item.
		/// </summary>
		public void OnItemCheckedStateChanged(Android.Views.ActionMode mode, int position, long id, bool @checked)
		{
			if (View != null)
			{
				IPresenterItemMatchViewModel presenterItemView = null;
				if (m_gridview != null)
				{
					if (m_gridview.CheckedItemCount == 1)
					{
						mode.Title = EasyCaptureStrings.IDS_1_VIDEO_SELECTED;
					}
					else
					{
						mode.Title = EasyCaptureStrings.IDS_X_VIDEOS_SELECTEDFormat(m_gridview.CheckedItemCount);
					}

					MenuBuilder.EnableAndGreyMenuItem(mode.Menu, SHARE_MENU_ID, m_gridview.CheckedItemCount <= 1, UIHelper.GetColor(this.Activity, Resource.Color.organizer_colorAccent_grey));
					MenuBuilder.EnableAndGreyMenuItem(mode.Menu, MOVOTO_MENU_ID, m_gridview.CheckedItemCount <= 1, UIHelper.GetColor(this.Activity, Resource.Color.organizer_colorAccent_grey));

                    var adapter = m_gridview.Adapter as OrganizerDocItemListAdapter;
                    if (adapter != null)
                    {
                        presenterItemView = adapter[position] as IPresenterItemMatchViewModel;
                    }
                }

                // Mirrors the check into the item's IsSelected only for items with a Match and
                // only when it differs, so the selection read by OnActionItemClicked follows the
                // grid.
                if( null != presenterItemView && null != presenterItemView.Match && presenterItemView.IsSelected != @checked )
                {
                    presenterItemView.IsSelected = @checked;
                }
			}
		}

        /// <summary>
        /// Reads the selection from the view model rather than the grid. Returning false for an
        /// unknown id lets the framework handle it.
        /// </summary>
        public bool OnActionItemClicked(Android.Views.ActionMode mode, IMenuItem item)
        {
            switch (item.ItemId)
            {
                case SHARE_MENU_ID:
                    {
                        var model = ((RenmevikExpressApplication) Activity.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
                        // Share works on the single SelectedPresenterItem. A non-match item is
                        // skipped, but the mode still finishes.
                        var presenterItem = model.SelectedPresenterItem as IPresenterItemMatch;
                        if (null != presenterItem)
                        {
							ShareItemHelper.ShareItem(base.Activity, presenterItem);
                        }
                        mode.Finish();
                    }
                    break;

                case MOVOTO_MENU_ID:
                    {
                        var currentSubs = SynchronizationScheduler.Instance.myRenmevikSubscription;
                        // Without a valid subscription a promo screen is opened instead of the
                        // move dialog.
                        if (null == currentSubs || false == currentSubs.IsValid)
						{
							var intentPromo = new Intent(base.Activity, typeof(PromoMyRenmevikActivity));
							intentPromo.PutExtra(PromoMyRenmevikActivity.PromoTitle, EasyCaptureStrings.IDS_MISSINGMYDDFSUBS_MOVETOCLOUDCOLLECTION_TITLE);
							intentPromo.PutExtra(PromoMyRenmevikActivity.PromoText, EasyCaptureStrings.IDS_MISSINGMYDDFSUBS_MOVETOCLOUDCOLLECTION_MSG);
							intentPromo.PutExtra(PromoMyRenmevikActivity.PromoImageId, Resource.Drawable.easycapturepromo_movetocollection);
							StartActivity (intentPromo);
                        }
                        else
                        {
                            var model = ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
                            var presenterItem = model.SelectedPresenterItem as IPresenterItemMatch;
                            if (null != presenterItem)
                            {
                                // Locked items cannot be moved, so an alert is shown in place of
                                // the collection dialog.
                                if (false == presenterItem.IsLocked)
                                {
                                    var dialog = OrganizerCollListMoveToDialog.CreateDialog();
                                    dialog.PresenterItemMatch = presenterItem;
                                    dialog.Show(this.Activity.SupportFragmentManager, "OrganizerCollListMoveToDialog");
                                }
                                else
                                {
                                    // The builder wrapper is disposed after Create().Show(); the
                                    // dialog it built stays on screen.
                                    using (var alert = new AlertDialog.Builder(this.Context, Resource.Style.CustomDialog))
                                    {
                                        alert.SetTitle(string.Empty);
                                        alert.SetMessage(EasyCaptureStrings.IDS_WARNING_MSG_CANNOTMOVETOCOL_LOCKED);
                                        alert.SetCancelable(true);
                                        // A null listener means the OK button only closes the
                                        // dialog.
                                        alert.SetNegativeButton(EasyCaptureStrings.IDS_OK, (EventHandler<DialogClickEventArgs>)null);
                                        alert.Create().Show();
                                    }
                                }
                            }
                        }
                        mode.Finish();
                    }
                    break;

                case DELETE_MENU_ID:
                    {
                        var model = ((RenmevikExpressApplication) Activity.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
                        // One selection uses the single-document delete. More than one gathers all
                        // selected items into an array for a batch delete. A count of 0 deletes
                        // nothing.
                        if (model.SelectedItemCount == 1)
                        {
                            if (model.SelectedItem is IPresenterItemMatch)
                            {
                                var presenterItem = model.SelectedPresenterItem;
                                DocumentDeleter.DeleteDocument(base.Activity, presenterItem as IPresenterItemMatch);
                            }
                        }
                        else if (model.SelectedItemCount > 1)
                        {
                            // The array is sized from SelectedItemCount and filled from
                            // SelectedPresenterItems. The as-cast stores null for any selected
                            // item that is not an IPresenterItemMatch.
                            IPresenterItemMatch[] presenterItems = new IPresenterItemMatch[model.SelectedItemCount];
                            var selectedItems = model.SelectedPresenterItems;
                            int index = 0;
                            foreach (var presenterItem in selectedItems)
                            {
                                presenterItems[index++] = presenterItem as IPresenterItemMatch;
                            }

                            DocumentDeleter.DeleteDocuments(base.Activity, presenterItems);
                        }

                        mode.Finish();
                    }
                    break;

                case PUBLISH_MENU_ID:
                    {
                        // Grab all the selected items
                        var presenterModel = ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
                        // With no selection, or later with no valid subscription, this returns
                        // without finishing the mode, so the selection stays open.
                        if (presenterModel.SelectedItemCount == 0)
                        {
                            return true;
                        }
                        
                        var currentSubs = SynchronizationScheduler.Instance.myRenmevikSubscription;
                        if (null == currentSubs || false == currentSubs.IsValid)
                        {
							var intentPromo = new Intent(Activity, typeof(PromoMyRenmevikActivity));
							intentPromo.PutExtra(PromoMyRenmevikActivity.PromoTitle, EasyCaptureStrings.IDS_MISSINGMYDDFSUBS_PUBLISH_TITLE);
							intentPromo.PutExtra(PromoMyRenmevikActivity.PromoText, EasyCaptureStrings.IDS_MISSINGMYDDFSUBS_PUBLISH_MSG);
							intentPromo.PutExtra(PromoMyRenmevikActivity.PromoImageId, Resource.Drawable.easycapturepromo_publish);
							Activity.StartActivity(intentPromo);
							return true;
						}

                        var selectedItems = presenterModel.SelectedPresenterItems;
                        ReadOnlyObservableCollection<IPresenterItem> selectedSingleItem = selectedItems;
                        // Cast throws InvalidCastException if any selected item is not an
                        // IPresenterItemMatch. ToArray below takes a snapshot of the selection.
                        IEnumerable<IPresenterItemMatch> selectedMatches = selectedSingleItem.Cast<IPresenterItemMatch>();

                        ((RenmevikExpressApplication) Activity.Application).ApplicationController.ApplicationViewModel.PIMatchesToPublish = selectedMatches.ToArray();
                        var publish = new Intent(this.Activity, typeof(PublishActivity));
                        StartActivity(publish);

                        mode.Finish();
                        return true;
                    }
                default:
                    return false;
            }
			return true;
		}

        /// <summary>
        /// The grid's multi-choice mode arrives here with kind None and is treated as MultiSelect.
        /// The kind is set before FreezeUIForActionMode because that method branches on it.
        /// </summary>
        public bool OnCreateActionMode(Android.Views.ActionMode mode, IMenu menu)
        {
            // No mode means we're being called from the action bar - start up appropriately.
            if (m_actionModeKind == ActionModeKindEnum.None)
            {
                m_actionModeKind = ActionModeKindEnum.MultiSelect;
            }

			this.FreezeUIForActionMode(true);
			
            if (m_actionModeKind == ActionModeKindEnum.MultiSelect)
            {
				mode.Title = EasyCaptureStrings.IDS_SELECT_VIDEOS;
                MenuBuilder.Build(this.Activity.ApplicationContext, menu, ACTION_MODE_MULTISELECT_BAR_MENU);
                if (Context.PackageName == "com.renmevik.clienta" ||
                    Context.PackageName == "com.renmevik.android.clientb" ||
                    Context.PackageName == "com.renmevik.clientc" ||
                    Context.PackageName == "com.renmevik.clientd" ||
                    Context.PackageName == "com.renmevik.cliente" ||
                    Context.PackageName == "com.renmevik.clientf" ||
                    Context.PackageName == "com.renmevik.clientg")
                {
                    MenuBuilder.EnableAndGreyMenuItem(menu, DELETE_MENU_ID, true, UIHelper.GetColor(this.Activity, Resource.Color.organizer_colorAccent_grey));
                }
                MenuBuilder.EnableAndGreyMenuItem(menu, DELETE_MENU_ID, true, UIHelper.GetColor(this.Activity, Resource.Color.organizer_colorAccent_grey));
            }
            else if (m_actionModeKind == ActionModeKindEnum.CaptureChoice)
            {
				mode.Title = EasyCaptureStrings.IDS_SELECTCAPTURESOURCE;
            }
            else
            {
                mode.Title = "";
            }

			// Kept so OnStop can finish this framework mode.
			m_actionMode2 = mode;
            return true;
        }

        /// <summary>
        /// Unfreezes first, while the kind still says MultiSelect, so the plus button is
        /// re-enabled. Then it clears the model selection and the grid checks.
        /// </summary>
        public void OnDestroyActionMode(Android.Views.ActionMode mode)
        {
			this.FreezeUIForActionMode(false);
			
            if (m_actionModeKind == ActionModeKindEnum.MultiSelect)
            {
                var model = ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
                model.DeselectAll();
                if (m_gridview != null)
                {
                    m_gridview.ClearChoices();
                }
            }

            // Resetting to None lets the plus button start a capture-choice mode again.
            m_actionModeKind = ActionModeKindEnum.None;
            m_actionMode = null;
        }
        
        public bool OnPrepareActionMode(Android.Views.ActionMode mode, IMenu menu)
		{
            return true;
		}

		public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
		{
		}

		/// <summary>
		/// Part of IOnScrollListener; no scroll state triggers any work.
		/// </summary>
		public void OnScrollStateChanged(AbsListView view, ScrollState scrollState)
		{
			switch (scrollState)
			{
				case ScrollState.Fling:
					{
						break;
					}
				case ScrollState.TouchScroll:
					{
						break;
					}
				case ScrollState.Idle:
					{
						break;
					}
			}
		}
		
		/// <summary>
		/// freeze true locks or reveals controls for the open mode and false restores them. The
		/// spinner is always toggled. MultiSelect only disables the plus button, while
		/// CaptureChoice disables the grid, shows the source buttons and swaps the plus icon.
		/// </summary>
		private void FreezeUIForActionMode(bool freeze)
		{
			if (View != null)
			{
                // Disposing in using releases only the managed wrapper. The Android view stays in
                // the layout.
                using (var sortSpinner = View.FindViewById(Resource.Id.OrganizerDocList_SortCriteria_spinner) as Spinner)
				{
					if (sortSpinner != null)
					{
						sortSpinner.Enabled = freeze ? false : true;
					}
				}

				if (m_actionModeKind == ActionModeKindEnum.MultiSelect)
			    {
                    using (var btnPlus = View.FindViewById(Resource.Id.OrganizerDocList_ActionButtonPlus_image_button))
				    {
				        if (btnPlus != null)
				        {
                            btnPlus.Enabled = freeze ? false : true;
                        }
                    }
                }
			    else if (m_actionModeKind == ActionModeKindEnum.CaptureChoice)
			    {
                    if (m_gridview != null)
				    {
						m_gridview.Enabled = freeze ? false : true;
					}
												
					int buttonCount = 0;					
                    // The remote-camera button is shown or hidden with the others but is not
                    // counted toward the landscape layout.
                    using (var btnQRCode = View.FindViewById(Resource.Id.OrganizerDocList_ActionButtonRemoteCamera_image_button))
				    {
				        if (btnQRCode != null)
				        {
				            btnQRCode.Visibility = freeze ? ViewStates.Visible : ViewStates.Invisible;
				        }
				    }

					buttonCount = 0;					
                    using (var btnVideoCamera = View.FindViewById(Resource.Id.OrganizerDocList_ActionButtonVideoCamera_image_button))
				    {
				        if (btnVideoCamera != null)
				        {
				            btnVideoCamera.Visibility = (freeze ? ViewStates.Visible : ViewStates.Invisible);
							buttonCount += freeze ? 1 : 0;
							
							// Each TranslationY is reset to 0 so that offsets from an earlier
							// FixActionButtonsLayout run do not carry over into a new measurement.
							btnVideoCamera.TranslationY = 0;
                        }
				    }
				    
                    using (var btnCameraRoll = View.FindViewById(Resource.Id.OrganizerDocList_ActionButtonCameraRoll_image_button))
				    {
				        if (btnCameraRoll != null)
				        {
				            btnCameraRoll.Visibility = (freeze ? ViewStates.Visible : ViewStates.Invisible);
							buttonCount += (freeze ? 1 : 0);

							btnCameraRoll.TranslationY = 0;
                        }
				    }

                    using (var btnLiveReplay = View.FindViewById(Resource.Id.OrganizerDocList_ActionButtonLiveReplay_image_button))
                    {
                        if (btnLiveReplay != null)
                        {
                            var isIPSourcesAllowed = ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.ApplicationConfiguration.AllowSomeIPSources;
                            // Live replay appears only while frozen and when the configuration
                            // allows IP sources, so buttonCount reaches 3 only in that case.
                            btnLiveReplay.Visibility = (((freeze == true) && (isIPSourcesAllowed == true)) ? ViewStates.Visible : ViewStates.Invisible);
                            buttonCount += ((freeze == true) && (isIPSourcesAllowed == true)) ? 1 : 0;

                            btnLiveReplay.TranslationY = 0;
                        }
                    }
                    
					using (var btnPlus = View.FindViewById(Resource.Id.OrganizerDocList_ActionButtonPlus_image_button) as Google.Android.Material.FloatingActionButton.FloatingActionButton)
				    {
				        if (btnPlus != null)
				        {
				            btnPlus.SetImageResource(freeze ? Resource.Drawable.ic_close_white_24dp : Resource.Drawable.renmevik_ic_stop_alert_24dp);
				        }
				    }


                    // fix layout of buttons in landscape
					var isScreenInLandscapeOrientation = View.Width > View.Height;
					// The layout fix applies only when all three counted source buttons are shown
					// and the view is wider than tall. It is queued through the dispatcher instead
					// of running inside this call.
					if (buttonCount == 3 && isScreenInLandscapeOrientation == true)
					{
						Dispatcher.BeginInvoke(FixActionButtonsLayout);
					}
			    }
            }
		}

		/// <summary>
		/// Spreads the camera-roll and video-camera buttons evenly between the plus and live-replay
		/// buttons along Y. For example, plus at y=1000 and live replay at y=400 give targets of
		/// 800 and 600. A camera-roll center of 900 moves it by -100, and a video-camera center of
		/// 850 needs -250, set as -150 relative to camera roll.
		/// </summary>
		private void FixActionButtonsLayout()
	    {
            // get all action buttons and their abolute position on screen
            var btnPlus = View.FindViewById(Resource.Id.OrganizerDocList_ActionButtonPlus_image_button);
            var btnCameraRoll = View.FindViewById(Resource.Id.OrganizerDocList_ActionButtonCameraRoll_image_button);
            var btnVideoCamera = View.FindViewById(Resource.Id.OrganizerDocList_ActionButtonVideoCamera_image_button);
			var btnLiveReplay = View.FindViewById(Resource.Id.OrganizerDocList_ActionButtonLiveReplay_image_button);
			// If any of the four buttons is missing, nothing is moved.
			if (btnPlus == null || btnCameraRoll == null || btnVideoCamera == null || null == btnLiveReplay)
			{
				return;
			}

			var globalVisibleRectPlus = new Rect();
			var globalVisibleRectCameraRoll = new Rect();
			var globalVisibleRectVideoCamera = new Rect();
			var globalVisibleRectLiveReplay = new Rect();
            // GetGlobalVisibleRect gives screen coordinates of the visible part only, so a partly
            // clipped button gets a shifted center.
            btnPlus.GetGlobalVisibleRect(globalVisibleRectPlus);
            btnCameraRoll.GetGlobalVisibleRect(globalVisibleRectCameraRoll);
            btnVideoCamera.GetGlobalVisibleRect(globalVisibleRectVideoCamera);
			btnLiveReplay.GetGlobalVisibleRect(globalVisibleRectLiveReplay);
            
            // compute delta Y values to move buttons to align together
            var centerYValuePlus = (globalVisibleRectPlus.Top + globalVisibleRectPlus.Bottom) * 0.5f;
            var centerYValueCameraRoll = (globalVisibleRectCameraRoll.Top + globalVisibleRectCameraRoll.Bottom) * 0.5f;
            var centerYValueVideoCamera = (globalVisibleRectVideoCamera.Top + globalVisibleRectVideoCamera.Bottom) * 0.5f;
            var centerYValueLiveReplay = (globalVisibleRectLiveReplay.Top + globalVisibleRectLiveReplay.Bottom) * 0.5f;
            var distanceBetweenPlusAndLiveReplay = centerYValuePlus - centerYValueLiveReplay;
            var deltaYCameraRoll = centerYValuePlus - distanceBetweenPlusAndLiveReplay / 3;
            var deltaYVideoCamera = centerYValuePlus - 2 * distanceBetweenPlusAndLiveReplay / 3;
            var translateYCameraRoll = deltaYCameraRoll - centerYValueCameraRoll;
            var translateYVideoCamera = deltaYVideoCamera - centerYValueVideoCamera;

            // set Y axis translation in screen coordinates on CameraRoll & VideoCamera buttons
            btnCameraRoll.TranslationY = translateYCameraRoll;
            // translation in screen coordinates on VideoCamera button has to be relative to CameraRoll button
            btnVideoCamera.TranslationY = translateYVideoCamera - translateYCameraRoll;
		}

		///////////////
		// ActionModeCallback
		///////////////
		public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
		{
			// Support-mode menu clicks are not handled here. Capture-choice actions come from the
			// source buttons instead.
			return false;
		}

		/// <summary>
		/// Reached from StartSupportActionMode in OnActionButtonPlusClick with kind CaptureChoice.
		/// Freezing shows the source buttons and turns the plus icon into a close icon.
		/// </summary>
		public bool OnCreateActionMode(ActionMode mode, IMenu menu)
		{
			this.FreezeUIForActionMode(true);
			
			if (m_actionModeKind == ActionModeKindEnum.MultiSelect)
			{
				mode.Title = EasyCaptureStrings.IDS_SELECT_VIDEOS;
				// Keeps the first support mode stored, so a mode already held is not replaced.
				if (m_actionMode == null)
					m_actionMode = mode;
                MenuBuilder.Build(this.Activity.ApplicationContext, menu, ACTION_MODE_MULTISELECT_BAR_MENU);
				
			}
			else if(m_actionModeKind == ActionModeKindEnum.CaptureChoice)
			{
				mode.Title = EasyCaptureStrings.IDS_SELECT_VIDEO_SOURCE;
			}
			else
			{
				mode.Title = "bouzou";
			}
			return true;
		}
		
		/// <summary>
		/// Unfreezes before resetting the kind so the capture-choice branch hides the buttons and
		/// restores the plus icon. This path leaves the model selection untouched.
		/// </summary>
		public void OnDestroyActionMode(ActionMode mode)
		{
			this.FreezeUIForActionMode(false);
			m_actionModeKind = ActionModeKindEnum.None;
			m_actionMode = null;
		}
		
		public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
		{
			return true;
		}

		/// <summary>
		/// Static, so it uses only its arguments. The selection is found by matching the formatted
		/// current sort text against SORT_SPINNER_MENU.
		/// </summary>
		private static void InitializeFillSortSpinnerView(View view, SortingContext currentSortingContext, SortingContextAdapter adapter)
		{
			if (view != null)
			{
                var sortSpinner = view.FindViewById(Resource.Id.OrganizerDocList_SortCriteria_spinner) as Spinner;
				if (sortSpinner != null)
				{
					sortSpinner.Adapter = adapter;
                    // The same trailing-space transform used to build SORT_SPINNER_MENU is applied
                    // here, otherwise IndexOf could not match an entry.
                    var currentlySelectedSortingCriteriaAsString = UIHelper.AddTrailingSpaceOnDevice(FormatSortingOrder(currentSortingContext));
                    var indexSelected = Array.IndexOf(SORT_SPINNER_MENU, currentlySelectedSortingCriteriaAsString);
                    sortSpinner.SetSelection(indexSelected);
				}
            }
		}

        /// <summary>
        /// Turns a sorting context into the text of its spinner entry. Descending creation date
        /// gives entry 0, descending modification date entry 1, name ascending entry 2 and name
        /// descending entry 3. A null context gives an empty string.
        /// </summary>
        private static string FormatSortingOrder(SortingContext sortingContext)
        {
            if (null != sortingContext)
            {
                switch (sortingContext.SortOrder)
                {
                    case SortingContext.SortOrderEnum.SortByCreationDate:
                        return sortingContext.IsAscending ? "Oldest" : EasyCaptureStrings.IDS_SORT_MOSTRECENT;
                    case SortingContext.SortOrderEnum.SortByLastModificationDate:
                        return sortingContext.IsAscending ? "Oldest modified" : EasyCaptureStrings.IDS_SORT_LASTMODIFIED;
                    case SortingContext.SortOrderEnum.SortByName:
                        return sortingContext.IsAscending ? EasyCaptureStrings.IDS_SORT_AZ : EasyCaptureStrings.IDS_SORT_ZA;
                }
                return "Undefined sorting";
            }
            return string.Empty;
        }
		

		/// <summary>
		/// The texts are written only when showing. The container is toggled both ways, and
		/// Invisible still keeps its layout space. A search swaps in the no-result title and a
		/// blank description.
		/// </summary>
		private void SetEmptyContentVisibility(bool visible, bool isInSearch)
		{
			if (View != null)
			{
				if (visible)
				{
	                using (var txtEmptyTitle = View.FindViewById(Resource.Id.OrganizerDocList_Empty_Title_text) as TextView)
					{
	                    if (txtEmptyTitle != null)
						{
							txtEmptyTitle.Visibility = ViewStates.Visible;
							if (isInSearch)
							{
								txtEmptyTitle.Text = EasyCaptureStrings.IDS_NO_RESULT;
							}
							else
							{
								txtEmptyTitle.Text = EasyCaptureStrings.IDS_NO_VIDEOS;
							}
						}
					}
					
	                using (var txtEmptyDesc = View.FindViewById(Resource.Id.OrganizerDocList_Empty_Desc_text) as TextView)
	                {
	                    if (txtEmptyDesc != null)
						{
							txtEmptyDesc.Visibility = ViewStates.Visible;
							if (isInSearch)
							{
								txtEmptyDesc.Text = "";
							}
							else
							{
								txtEmptyDesc.Text = EasyCaptureStrings.IDS_RECORD_FIRST;
							}
						}
					}
				}
				
                using (var containerEmpty = View.FindViewById<LinearLayout>(Resource.Id.OrganizerDocList_Empty_container))
				{
					if (containerEmpty != null)
					{
						containerEmpty.Visibility = (visible ? ViewStates.Visible : ViewStates.Invisible);
					}
				}
			}
		}

		/// <summary>
		/// Exactly 1 uses the singular format. Any other count, 0 included, uses the plural format.
		/// </summary>
		private static void SetDocCountInHeader(View view, int docCount)
		{
			if (view != null)
			{
				TextView textView = view.FindViewById<TextView>(Resource.Id.OrganizerDocList_NbVideos_text);
				if (textView != null)
				{
					textView.Text = (docCount == 1) ? EasyCaptureStrings.IDS_1_VIDEOFormat(docCount) : EasyCaptureStrings.IDS_X_VIDEOSFormat(docCount);
				}
			}
		}

        /// <summary>
        /// The grid holds child views only for visible rows, so a position is turned into a child
        /// index. For example, with the first visible row at 12, position 15 gives child 3, and any
        /// position past LastVisiblePosition gives null.
        /// </summary>
        public View GetViewByPosition(int position)
        {
			if (null == View) return null;
			if (null == m_gridview) return null;
			if ((position < m_gridview.FirstVisiblePosition) || (position > m_gridview.LastVisiblePosition)) return null;
			return m_gridview.GetChildAt(position - m_gridview.FirstVisiblePosition);
        }

		/// <summary>
		/// One method both adds and removes, so the two sets stay symmetric. A second registration
		/// without removal would make every click fire twice.
		/// </summary>
		private void RegisterUIHandlers(bool register)
		{
			if (m_gridview != null)
			{
				if (register == true)
				{
					m_gridview.ItemClick += this.OnGridViewItemClick;
					// The fragment becomes the grid's multi-choice listener, which routes checks
					// to OnItemCheckedStateChanged and the framework action-mode callbacks.
					m_gridview.SetMultiChoiceModeListener(this);
                    m_gridview.Recycler += this.OnGridViewRecycler;
                }
				else
				{
					m_gridview.ItemClick -= this.OnGridViewItemClick;
					m_gridview.SetMultiChoiceModeListener(null);
                    m_gridview.Recycler -= this.OnGridViewRecycler;
                }
			}

            using (var doBtnPlus = View.FindViewById(Resource.Id.OrganizerDocList_ActionButtonPlus_image_button))
			{
				if (doBtnPlus != null)
				{
					if (register == true)
					{
						doBtnPlus.Click += this.OnActionButtonPlusClick;
					}
					else
					{
						doBtnPlus.Click -= this.OnActionButtonPlusClick;
					}
				}
			}
			
            using (var spinner = View.FindViewById(Resource.Id.OrganizerDocList_SortCriteria_spinner) as Spinner)
			{
				if (spinner != null)
				{
					if (register == true)
					{
						spinner.ItemSelected += this.OnSpinnerSortCriteriaItemClick;
					}
					else
					{
						spinner.ItemSelected -= this.OnSpinnerSortCriteriaItemClick;
					}
				}
			}

			
            using (var doBtnVideoCamera = View.FindViewById(Resource.Id.OrganizerDocList_ActionButtonVideoCamera_image_button))
		    {
		        if (doBtnVideoCamera != null)
		        {
		            if (register == true)
		            {
		                doBtnVideoCamera.Click += this.OnActionButtonVideoCameraClick;
		            }
		            else
		            {
		                doBtnVideoCamera.Click -= this.OnActionButtonVideoCameraClick;
		            }
		        }
		    }

            using (var doBtnCameraRoll = View.FindViewById(Resource.Id.OrganizerDocList_ActionButtonCameraRoll_image_button))
			{
				if (doBtnCameraRoll != null)
				{
					if (register == true)
					{
						doBtnCameraRoll.Click += this.OnActionButtonCameraRollClick;
					}
					else
					{
						doBtnCameraRoll.Click -= this.OnActionButtonCameraRollClick;
					}
				}
			}

            using (var doBtnLiveReplay = View.FindViewById(Resource.Id.OrganizerDocList_ActionButtonLiveReplay_image_button))
            {
                if (doBtnLiveReplay != null)
                {
                    if (register == true)
                    {
                        doBtnLiveReplay.Click += this.OnActionButtonLiveReplayClick;
                    }
                    else
                    {
                        doBtnLiveReplay.Click -= this.OnActionButtonLiveReplayClick;
                    }
                }
            }
        }

        /// <summary>
        /// The index is the item's place in the list given to SetEventSources. Only a visible cell
        /// is updated; off-screen items are skipped.
        /// </summary>
        private void OnGatheredDocListPropertyChanged(object sender, int index, string propertyName)
        {
            var orgDocMatch = sender as IPresenterItemMatchViewModel;
            if (null != orgDocMatch)
            {
                var theView = this.GetViewByPosition(index);
                if (null != theView)
                {
                    OrganizerDocItemView.UpdateViewWithViewModelData(theView, orgDocMatch, propertyName);


                    // make sure that we refresh a viewholder that is transforming from job status icon to image on a new asset upload
                    // in such a case, we don't get any event on the itemMatchViewModel property change
                    // we have to test if we meet the conditions on the Itemmatch model and the viewholder UI view
                    if (propertyName == "JobStatus" && orgDocMatch.Match.JobStatus == null)
                    {
                        // Direct cast, so the cell's Tag must hold an OrganizerDocItemViewHolder.
                        // The full refresh with a null property name runs only while the status
                        // mark is still visible.
                        var viewHolder = (OrganizerDocItemViewHolder) theView.Tag;
                        if (null != viewHolder && viewHolder.StatusMark.Visibility == ViewStates.Visible)
                        {
                            OrganizerDocItemView.UpdateViewWithViewModelData(theView, orgDocMatch, null);
                        }
                    }
                } 
            }
        }

        /// <summary>
        /// Both properties follow the same pattern. Dismissing first is needed because
        /// MakeAndShowSnackbar does nothing while a snackbar exists, so its text could not switch
        /// between syncing and outdated.
        /// </summary>
        private void OnHandleSynchronizationScheduler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSynchronizing")
            {
                if (SynchronizationScheduler.Instance.IsSynchronizing == true)
                {
                    DismissSnackbar();
                    MakeAndShowSnackbar();
                }
                else
                {
                    DismissSnackbar();
                }
            }
            else if (e.PropertyName == "IsOutdated")
            {
                if (SynchronizationScheduler.Instance.IsOutdated == true)
                {
                    DismissSnackbar();
                    MakeAndShowSnackbar();
                }
                else
                {
                    DismissSnackbar();
                }
            }
        }

		/// <summary>
		/// Dismisses only if shown, then releases the wrapper and sets the field to null so the
		/// next MakeAndShowSnackbar can build a new one.
		/// </summary>
		void DismissSnackbar()
		{
			if (m_snackbar != null)
			{
				if (m_snackbar.IsShown)
				{
					m_snackbar.Dismiss();
				}
				m_snackbar.Dispose();
				m_snackbar = null;
			}
		}
		
		/// <summary>
		/// Does nothing while a snackbar exists or the view is gone. Syncing takes precedence over
		/// outdated, and when neither is true it returns without showing anything.
		/// </summary>
		void MakeAndShowSnackbar()
		{
			if (m_snackbar == null)
			{
				if (View != null)
				{
					// make
					if (SynchronizationScheduler.Instance.IsSynchronizing)
					{
						m_snackbar = Snackbar.Make(View, EasyCaptureStrings.IDS_SYNCSTATUS_SYNCING2, Snackbar.LengthIndefinite);
						m_snackbar.SetAction(@"", x => { });
					}
					else if (SynchronizationScheduler.Instance.IsOutdated)
					{
						m_snackbar = Snackbar.Make(View, EasyCaptureStrings.IDS_SYNCSTATUS_TITLE_OUTDATED, Snackbar.LengthIndefinite);
						// The outdated snackbar's action asks the scheduler to start a
						// synchronization.
						m_snackbar.SetAction(EasyCaptureStrings.IDS_SYNCHRONIZE, x =>
							{
								SynchronizationScheduler.Instance.ScheduleSynchronization();
							});
					}
					
					if (m_snackbar == null)
					{
						return;
					}
					
					var view = m_snackbar.View;

					// UI changes.
					if( view != null )
					{
						// Restyles the snackbar's own view: background and text color come from
						// app resources.
						view.SetBackgroundColor(UIHelper.GetColor(view.Context, Resource.Color.dark_blue_background_50pc));
						var textView = view.FindViewById<TextView>(Resource.Id.snackbar_text);
						if( textView != null )
						{
							textView.SetTextColor(UIHelper.GetColor(view.Context, Resource.Color.organizer_secondary_text));
						}
					}
					
					m_snackbar.Show();
				}
			}
		}

        /// <summary>
        /// Each Progress change while syncing makes sure a snackbar exists and rewrites its text.
        /// For example, a progress of 0.425 becomes 42.5, is truncated to 42 and is shown as the
        /// syncing text followed by 42%.
        /// </summary>
        private void OnHandleSynchronizationJobScheduler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Progress")
            {
                if (SynchronizationScheduler.Instance.IsSynchronizing == true)
                {
					var progress = (int) (SynchronizationScheduler.Instance.SynchronizationJobScheduler.Progress * 100);
                    MakeAndShowSnackbar();
                    if ( m_snackbar != null ) 
                    {
                        m_snackbar.SetText( string.Format("{0}  {1:F0}%", EasyCaptureStrings.IDS_SYNCSTATUS_SYNCING2,  progress )); 
						m_snackbar.SetAction(@"", x => { });
                    }
                }
            }
        }

        private void OnGridViewLongClick(object o, EventArgs a)
        {
        }

        /// <summary>
        /// Forwards the tapped position through ItemClicked, only while an activity is attached and
        /// someone listens.
        /// </summary>
        private void OnGridViewItemClick(object o, AdapterView.ItemClickEventArgs a)
        {
            if (null != Activity)
            {
                if (ItemClicked != null)
                {
                    ItemClicked(a.Position);
                }
            }
        }

        /// <summary>
        /// Runs when the grid moves a cell to its recycle heap. The cell's bitmap object is
        /// disposed and the image cleared, so a reused cell starts empty.
        /// </summary>
        private void OnGridViewRecycler(object o, AbsListView.RecyclerEventArgs a)
        {
			using (var imageView = a.View.FindViewById(Resource.Id.OrganizerDocItem_Icon_image) as ImageView)
			{
				if (imageView != null)
				{
					// The following code is to make sure that image view's bitmap is cleared when the view is recycled.
					using (var bitmapDrawable = imageView.Drawable as BitmapDrawable)
					{
						if (bitmapDrawable != null && bitmapDrawable.Bitmap != null)
						{
							bitmapDrawable.Bitmap.Dispose();
						}
					}
					imageView.SetImageBitmap(null);
				}
			}
		}

        /// <summary>
        /// Acts as a toggle. With no mode open it starts the capture-choice support mode, and the
        /// kind is set first because the support OnCreateActionMode reads it. While capture choice
        /// is open a second click finishes it, and during MultiSelect the click is ignored.
        /// </summary>
        private void OnActionButtonPlusClick(object o, EventArgs a)
        {
			if( m_actionModeKind == ActionModeKindEnum.None )
			{
				m_actionModeKind = ActionModeKindEnum.CaptureChoice;
				m_actionMode = ((AppCompatActivity)this.Activity).StartSupportActionMode(this);
			}
			else if( m_actionModeKind == ActionModeKindEnum.CaptureChoice )
			{
				if( m_actionMode != null )
				{
					m_actionMode.Finish();
					m_actionMode = null;
				}
			}
		}
        
        /// <summary>
        /// Raises the request first, then closes the capture-choice mode, whose destroy callback
        /// hides the source buttons again.
        /// </summary>
        private void OnActionButtonVideoCameraClick(object o, EventArgs a)
		{
            if (this.Activity != null)
            {
                if (ActionButtonVideoCameraClicked != null)
                {
                    ActionButtonVideoCameraClicked();
                }
                if (m_actionMode != null)
                {
                    m_actionMode.Finish();
                    m_actionMode = null;
                }
            }
		}
        
        /// <summary>
        /// Same flow as the video-camera button: notify listeners, then finish the capture-choice
        /// mode.
        /// </summary>
        private void OnActionButtonCameraRollClick(object o, EventArgs a)
		{
			if (this.Activity != null)
			{
                if (ActionButtonCameraRollClicked != null)
                {
                    ActionButtonCameraRollClicked();
                }
				if (m_actionMode != null)
				{
					m_actionMode.Finish();
					m_actionMode = null;
				}
			}
        }

        /// <summary>
        /// Same flow as the other source buttons: notify listeners, then finish the capture-choice
        /// mode.
        /// </summary>
        private void OnActionButtonLiveReplayClick(object o, EventArgs a)
        {
            if (this.Activity != null)
            {
                if (ActionButtonLiveReplayClicked != null)
                {
                    ActionButtonLiveReplayClicked();
                }
                if (m_actionMode != null)
                {
                    m_actionMode.Finish();
                    m_actionMode = null;
                }
            }
        }

        /// <summary>
        /// Positions follow SORT_SPINNER_MENU: 0 is newest by creation, 1 is newest by
        /// modification, 2 is name ascending and 3 is name descending. Any other position falls
        /// back to the factory's default sorting.
        /// </summary>
        private void OnSpinnerSortCriteriaItemClick(object o, AdapterView.ItemSelectedEventArgs a)
		{
            var sortingContextFactory = new SortingContextFactory();
            SortingContext sortingContext = null;
            
            switch (a.Position)
            {
                case 0:
                    sortingContext = sortingContextFactory.CreateSortingContext(SortingContext.SortOrderEnum.SortByCreationDate, false);
                    break;
                case 1:
                    sortingContext = sortingContextFactory.CreateSortingContext(SortingContext.SortOrderEnum.SortByLastModificationDate, false);
                    break;
                case 2:
                    sortingContext = sortingContextFactory.CreateSortingContext(SortingContext.SortOrderEnum.SortByName, true);
                    break;
                case 3:
                    sortingContext = sortingContextFactory.CreateSortingContext(SortingContext.SortOrderEnum.SortByName, false);
                    break;
                default:
                    sortingContext = sortingContextFactory.DefaultMatchSorting;
                    break;
            }
            
            if (a.View != null)
            {
                // The adapter's Selection is updated only when the selected item's parent is a
                // Spinner. The direct cast then requires a SortingContextAdapter.
                var spinner = a.View.Parent as Spinner;
                if (spinner != null && spinner.Adapter != null)
                {
                    var sortingContextAdapter = (SortingContextAdapter)spinner.Adapter;
                    sortingContextAdapter.Selection = a.Position;
                }
            }

			// The as-cast means a lister without sorting support is skipped instead of throwing.
			var session = ((RenmevikExpressApplication) Activity.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel as IContentListerWithSortingViewModel;
			if( null != session )
			{
				session.SortingViewModel.Sort(sortingContext);
			}
		}
	}
}
