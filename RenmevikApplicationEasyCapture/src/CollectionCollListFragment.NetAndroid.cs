using System;
using System.ComponentModel;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;

using Google.Android.Material.Snackbar;

using Renmevik.Common;
using Renmevik.Common.Statistics;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Library.Base;
using Renmevik.Library.Synchronization;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.Application.EasyCapture
{
	public class CollectionCollListFragment : AndroidX.Fragment.App.Fragment
	{
		/// <summary>
		/// Each entry's index is the spinner position handled in OnSpinnerSortCriteriaItemClick.
		/// </summary>
		private static readonly string[] SORT_SPINNER_LIST = new string[]
        {
            UIHelper.AddTrailingSpaceOnDevice (EasyCaptureStrings.IDS_SORT_AZ),
            UIHelper.AddTrailingSpaceOnDevice (EasyCaptureStrings.IDS_SORT_ZA),
            UIHelper.AddTrailingSpaceOnDevice (EasyCaptureStrings.IDS_SORT_MOSTCONTENT)
        };

		// Own view objects
		private Google.Android.Material.FloatingActionButton.FloatingActionButton m_addButton;	

		// Listers
		private IPresenterItemCollectionListerViewModel m_collectionListerViewModel;

		// Snackbar
		private Snackbar m_snackbar;

		const int DELETE_MENU_ID = 21;
		bool m_viewItemPopupMenuIsShow;

		public event Action ActionButtonPlusClicked;

		/// <summary>
		/// Initializes a new instance of the <see cref="Renmevik.Application.EasyCapture.CollectionCollListFragment"/> class.
		/// </summary>
		public CollectionCollListFragment()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="Renmevik.Application.EasyCapture.CollectionCollListFragment"/> class.
        /// </summary>
        protected CollectionCollListFragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Create this instance.
        /// </summary>
        /// <param name="savedInstanceState">Saved instance state.</param>
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
		}

        /// <summary>
        /// Creates the view.
        /// </summary>
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View collListView;

            // Load the view.
            collListView = inflater.Inflate(Resource.Layout.CollectionCollListLayout, null);
			HasOptionsMenu = true;

			// Create the adapter for the Spinner.
			SortingContextAdapter adapter = new SortingContextAdapter(collListView.Context, SORT_SPINNER_LIST);

			// Fill the Spinner.
			InitializeFillSortSpinnerView(collListView, adapter);

			// Get the add button.
			m_addButton = collListView.FindViewById(Resource.Id.Add) as Google.Android.Material.FloatingActionButton.FloatingActionButton;

            // Set up the collection list.
            using (RecyclerView recyclerView = collListView.FindViewById<RecyclerView>(Resource.Id.ItemCollList))
            {
                // The adapter is not set here. DoUpdateCollectionList creates it on the first list
                // change and registers its click handlers at that point.
                if (recyclerView != null)
                {
                    recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
                    ItemTouchHelper.Callback touchCallback = new CollectionCollItemViewSimpleCallback();
                    ItemTouchHelper itemTouchHelper = new ItemTouchHelper(touchCallback);
                    itemTouchHelper.AttachToRecyclerView(recyclerView);
                }
            }

            CreateViewModel();

			return collListView;
		}

		private void CreateViewModel()
		{
			// The view model is created only once per fragment instance. OnCreateView can run
			// again after the view is destroyed, and the existing view model is reused then.
			if (m_collectionListerViewModel == null)
			{
				PresenterItemCollectionListerViewModel viewModel = new PresenterItemCollectionListerViewModel();
                var root = ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel;
                viewModel.Init(root.PresenterContext, root.PresenterContext.PresenterItemRetrieverFactory);
				m_collectionListerViewModel = viewModel;
			}
		}

		public override void OnStart()
		{
			// The view model is activated only once, because OnStart can run many times over the
			// fragment's life. Handlers are registered after base.OnStart and before Refresh, so
			// the PropertyChanged raised by Refresh reaches this fragment.
			if (!m_collectionListerViewModel.IsActive)
			{
				((IContentListerViewModel)m_collectionListerViewModel).Activate(true);
			}

			base.OnStart();

			RegisterUIHandlers(true);
			RegisterViewModelHandlers(true);

			m_collectionListerViewModel.Refresh();
			((RenmevikExpressApplication)Activity.Application).SendGoogleAnalyticsPageView(StatisticsTrackingEventPage.DEVICE_LOCAL_COLLECTION.ToString());
		}

        /// <summary>
        /// Called when when is stopping.
        /// </summary>
		public override void OnStop()
		{
			// Every handler added in OnStart is removed here. Handlers on the scheduler singletons
			// and the global cache would otherwise keep this fragment alive and call into a
			// stopped view.
			base.OnStop();

			RegisterUIHandlers(false);
			RegisterViewModelHandlers(false);
		}

        /// <summary>
        /// Called when [destroy view].
        /// </summary>
		public override void OnDestroyView()
		{
			base.OnDestroyView();

			// The add button wrapper is disposed with the view. FreezeUIInputForForeignActionMode
			// and the click registration check for null afterwards.
			if (m_addButton != null)
			{
				m_addButton.Dispose();
				m_addButton = null;
			}
            DismissSnackbar();
		}

		/// <summary>
		/// Called when [destroy].
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();
        }

		/// <summary>
		/// Called when the options menu has to be created.
		/// </summary>
		/// <param name="menu">Menu.</param>
		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			base.OnCreateOptionsMenu(menu, inflater);
		}

		/// <summary>
		/// Called when an option menu item is selected.
		/// </summary>
		/// <returns><c>true</c>, if option item selected was called, <c>false</c> otherwise.</returns>
		/// <param name="item">Item.</param>
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			return base.OnOptionsItemSelected(item);
		}

		/// <summary>
		/// Freezes the user interface for foreign action mode.
		/// </summary>
		/// <param name="freeze">If set to <c>true</c> freeze.</param>
		public void FreezeUIInputForForeignActionMode(bool freeze)
		{
			if (m_addButton != null)
			{
				// The button is enabled only while the UI is not frozen.
				m_addButton.Enabled = freeze == false;
			}
		}

		/// <summary>
		/// Registers the UI handlers.
		/// </summary>
		private void RegisterUIHandlers(bool register)
		{
            if (m_addButton is not null)
            {
				if (register) m_addButton.Click += OnActionButtonPlusClick; else m_addButton.Click -= OnActionButtonPlusClick;
            }

            RegisterRecyclerViewHandler(register);

			// View is read directly here, so this method must only run while the fragment has a
			// view, from OnStart to OnStop.
			using (Spinner spinnerSortCriteria = View.FindViewById(Resource.Id.spinner1) as Spinner)
			{
				if (spinnerSortCriteria != null)
				{
					if (register) spinnerSortCriteria.ItemSelected += OnSpinnerSortCriteriaItemClick; else spinnerSortCriteria.ItemSelected -= OnSpinnerSortCriteriaItemClick;
				}
			}
		}

		/// <summary>
		/// Register the RecyclerView handlers.
		/// </summary>
		/// <param name="register">If set to <c>true</c> register.</param>
		private void RegisterRecyclerViewHandler(bool register)
		{
			using (RecyclerView lv = View.FindViewById(Resource.Id.ItemCollList) as RecyclerView)
			{
				if (lv != null)
				{
					CollectionCollItemListRecyclerViewAdapter viewAdapter = lv.GetAdapter() as CollectionCollItemListRecyclerViewAdapter;
					
					if (viewAdapter != null)
					{
						if (register)
						{
							viewAdapter.ItemClick += OnRecyclerViewItemClicked;
							viewAdapter.EllipsisClick += OnViewItemEllipsisClicked;
						}
						else
						{
							viewAdapter.ItemClick -= OnRecyclerViewItemClicked;
							viewAdapter.EllipsisClick -= OnViewItemEllipsisClicked;
						}
					}
				}
			}
		}

		/// <summary>
		/// Registers the view model handlers.
		/// </summary>
		/// <param name="register">If set to <c>true</c> register.</param>
		private void RegisterViewModelHandlers(bool register)
		{
			if (m_collectionListerViewModel != null)
			{
				if (register)
				{
					m_collectionListerViewModel.PropertyChanged += OnViewModelPropertyChanged;
					SynchronizationScheduler.Instance.PropertyChanged += OnHandleSynchronizationScheduler;
					SynchronizationScheduler.Instance.SynchronizationJobScheduler.PropertyChanged += OnHandleSynchronizationJobScheduler;
					((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemMatchAdded += PresenterDataGlobalCache_PresenterItemMatchAdded;
					((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemMatchRemoved += PresenterDataGlobalCache_PresenterItemMatchRemoved;
					((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemMatchMovedTo += PresenterDataGlobalCache_PresenterItemMatchMovedTo;
                }
                else
				{
					m_collectionListerViewModel.PropertyChanged -= OnViewModelPropertyChanged;
					SynchronizationScheduler.Instance.PropertyChanged -= OnHandleSynchronizationScheduler;
                    SynchronizationScheduler.Instance.SynchronizationJobScheduler.PropertyChanged -= OnHandleSynchronizationJobScheduler;
					((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemMatchAdded -= PresenterDataGlobalCache_PresenterItemMatchAdded;
					((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemMatchRemoved -= PresenterDataGlobalCache_PresenterItemMatchRemoved;
					((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemMatchMovedTo -= PresenterDataGlobalCache_PresenterItemMatchMovedTo;
				}
			}
		}

		/// <summary>
		/// Called when action button plus is clicked.
		/// </summary>
		/// <param name="o">Sender.</param>
		/// <param name="a">Event args.</param>
		private void OnActionButtonPlusClick(object o, EventArgs a)
		{
			// Nothing is raised once the fragment is detached, or when there are no subscribers.
			if (Activity != null && ActionButtonPlusClicked != null)
			{
				ActionButtonPlusClicked();
			}
		}

		/// <summary>
		/// Raises the view model property changed event.
		/// </summary>
		/// <param name="sender">Object.</param>
		/// <param name="e">Property change events args.</param>
		private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(IPresenterItemCollectionListerViewModel.PresenterItemCollectionList))
			{
				DoUpdateCollectionList();
			}
		}

		/// <summary>
		/// Called when there are changes in synchro scheduler.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">Property Changed Event Args</param>
		private void OnHandleSynchronizationScheduler(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(SynchronizationScheduler.IsSynchronizing))
			{
				if (SynchronizationScheduler.Instance.IsSynchronizing)
				{
					// The bar is dismissed and then rebuilt so that its message and action match
					// the current state. MakeAndShowSnackbar would otherwise keep the existing bar
					// unchanged.
					DismissSnackbar();
					MakeAndShowSnackbar();
				}
				else
				{
					DismissSnackbar();
					// The synchronization may have bound collections to the server or brought new ones.
					ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { m_collectionListerViewModel.Refresh(); }));
				}
			}
			else if (e.PropertyName == nameof(SynchronizationScheduler.IsOutdated))
			{
				if (SynchronizationScheduler.Instance.IsOutdated)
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
		/// Called to dismiss the snackbar.
		/// </summary>
		private void DismissSnackbar()
		{
			// The snackbar is disposed and the field cleared even when it is no longer shown, so
			// the next MakeAndShowSnackbar call builds a fresh one.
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
		/// Called to make a snackbar.
		/// </summary>
		private void MakeAndShowSnackbar()
		{
			// The snackbar is never recreated while one exists, so callers that want new content
			// must call DismissSnackbar first, as the scheduler handler does. Syncing takes
			// priority over outdated when both flags are set. If neither flag is set, no bar is
			// made and the method returns early.
			if (m_snackbar == null && View != null)
			{
				if (SynchronizationScheduler.Instance.IsSynchronizing)
				{
					m_snackbar = Snackbar.Make(View, EasyCaptureStrings.IDS_SYNCSTATUS_SYNCING2, Snackbar.LengthIndefinite);
					// The syncing bar gets an action with empty text and a handler that does
					// nothing. It shows no button the user can act on.
					m_snackbar.SetAction("", delegate (View x) { });
				}

				else if (SynchronizationScheduler.Instance.IsOutdated)
				{
					m_snackbar = Snackbar.Make(View, EasyCaptureStrings.IDS_SYNCSTATUS_TITLE_OUTDATED, Snackbar.LengthIndefinite);
					m_snackbar.SetAction(EasyCaptureStrings.IDS_SYNCHRONIZE, delegate (View x) 
					{
						SynchronizationScheduler.Instance.ScheduleSynchronization();
					});
				}
				if (m_snackbar is null) return;
				global::Android.Views.View sbView = m_snackbar.View;
                if (sbView is not null)
                {
                    sbView.SetBackgroundColor(UIHelper.GetColor(sbView.Context, Resource.Color.color_surface_primary));
                    var textv = sbView.FindViewById<TextView>(Resource.Id.snackbar_text);
                    if (textv is not null) textv.SetTextColor(UIHelper.GetColor(Activity, Resource.Color.color_text_primary));
                }
                m_snackbar.Show();
			}
		}

		/// <summary>
		/// Called when there are changes in the synchro scheduler job.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">Property Changed Event Args</param>
		private void OnHandleSynchronizationJobScheduler(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(SynchronizationScheduler.Instance.SynchronizationJobScheduler.Progress))
			{
				// Progress is read as a fraction, so 0.375 gives 37. The int cast truncates
				// instead of rounding, so 0.999 shows 99 until the job reports 1.0.
				int percentProgress = (int)(SynchronizationScheduler.Instance.SynchronizationJobScheduler.Progress * 100);

				// A progress change creates the snackbar when none exists, so a progress event can
				// bring the bar back after it was dismissed. MakeAndShowSnackbar does nothing
				// while one is already shown, so only the text is updated here.
				MakeAndShowSnackbar();

				if (m_snackbar != null)
				{
					m_snackbar.SetText(string.Format("{0}  {1:F0}%", EasyCaptureStrings.IDS_SYNCSTATUS_SYNCING2, percentProgress));
				}
			}
		}

		/// <summary>
		/// Raises the list view item clicked event.
		/// </summary>
		/// <param name="sender">Object.</param>
		/// <param name="e">Item click event event.</param>
		private void OnListViewItemClicked(object sender, AdapterView.ItemClickEventArgs e)
		{
			if (Activity != null)
			{
				LocalBrowsingViewModel organizerBrowsingViewModel = ((this.Activity.Application as RenmevikExpressApplication).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel as LocalBrowsingViewModel);
				
				if (e.Position == 0)
				{
					organizerBrowsingViewModel.PresenterItemCollection = m_collectionListerViewModel.LocalPresenterItemCollection;
				}
				else
				{
					organizerBrowsingViewModel.PresenterItemCollection = m_collectionListerViewModel.PresenterItemCollectionList[e.Position - 1];
				}

				organizerBrowsingViewModel.Refresh();

				// Go to the device media items view with the current collection
				Intent intent = new Intent(this.Activity, typeof(OrganizerActivity));
				StartActivity(intent);
			}
		}

		/// <summary>
		/// Raises the recycler view item clicked event.
		/// </summary>
		/// <param name="sender">Object.</param>
		/// <param name="e">Item click event event.</param>
		private void OnRecyclerViewItemClicked(object sender, int e)
		{
			// e is -1 (NO_POSITION) for a tap during a change of the list; such a tap is ignored.
			if (Activity != null && e >= 0)
			{
				LocalBrowsingViewModel organizerBrowsingViewModel = ((this.Activity.Application as RenmevikExpressApplication).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel as LocalBrowsingViewModel);
				
				// Position 0 is the local collection that the adapter shows ahead of the list, so
				// every later row maps to PresenterItemCollectionList[position - 1]. For example,
				// row 3 opens list index 2. Changing the order in the adapter breaks this mapping.
				if (e == 0)
				{
					organizerBrowsingViewModel.PresenterItemCollection = m_collectionListerViewModel.LocalPresenterItemCollection;
				}
				else
				{
					organizerBrowsingViewModel.PresenterItemCollection = m_collectionListerViewModel.PresenterItemCollectionList[e - 1];
				}

				organizerBrowsingViewModel.Refresh();

				// Go to the device media items view with the current collection
				Intent intent = new Intent(this.Activity, typeof(OrganizerActivity));
				StartActivity(intent);
			}
		}

		/// <summary>
		/// Raises the view item ellipsis clicked event.
		/// </summary>
		/// <param name="sender">Object.</param>
		/// <param name="e">Item click event event.</param>
		private void OnViewItemEllipsisClicked(object sender, int e)
		{
			using (RecyclerView lv = View.FindViewById(Resource.Id.ItemCollList) as RecyclerView)
			{
				if (lv != null)
				{
					// The view holder is looked up by adapter position at click time (none while
					// the list is being shown again). It is cast to CollectionCollItemViewHolder
					// here and again inside the item handler.
					RecyclerView.ViewHolder viewHolder = lv.FindViewHolderForAdapterPosition(e);
					// This flag lets only one overflow menu be open at a time. It is reset only by
					// DismissEvent, so it is set only for a menu that is shown.
					if (!m_viewItemPopupMenuIsShow && viewHolder != null)
					{
						m_viewItemPopupMenuIsShow = true;
						AndroidX.AppCompat.Widget.PopupMenu overflow = new AndroidX.AppCompat.Widget.PopupMenu(Context, ((CollectionCollItemViewHolder)viewHolder).Ellipsis);
						var editItem = overflow.Menu.Add(EasyCaptureStrings.IDS_RENAME);
	                    var deleteItem = overflow.Menu.Add(EasyCaptureStrings.IDS_DELETE);
	                    var shareItem = overflow.Menu.Add(EasyCaptureStrings.IDS_ACTION_SHARE);
	                    overflow.DismissEvent += (sender2, e2) =>
						{
							m_viewItemPopupMenuIsShow = false;
						};
						overflow.MenuItemClick += (sender2, e2) =>
						{
							// The collection is read from the view holder when a menu item is
							// picked, not when the menu opened. A holder rebound in the meantime
							// yields its current collection.
							if (e2.Item == editItem) EditPICollection(((CollectionCollItemViewHolder)viewHolder).PICollection);
							else if (e2.Item == deleteItem) DeletePICollection(((CollectionCollItemViewHolder)viewHolder).PICollection);
	                        else if (e2.Item == shareItem) SharePICollection(((CollectionCollItemViewHolder)viewHolder).PICollection);
	                    };
						overflow.Show();
					}
				}
			}
		}

		/// <summary>
		/// Deletes the particular collection
		/// </summary>
		/// <param name="piCollection">Collection.</param>
		private void DeletePICollection(IPresenterItemCollection piCollection)
		{
			using (AndroidX.AppCompat.App.AlertDialog.Builder builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Context, Resource.Style.RenmevikAlertDialogTheme))
			{
				builder.SetTitle(EasyCaptureStrings.IDS_DELETE_ITEM);
				builder.SetMessage(EasyCaptureStrings.IDS_DELETE_CLOUD_COLLECTION_CONFIRMATIONFormat(piCollection.Name));
				builder.SetCancelable(true);
				builder.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, delegate { });
				builder.SetNeutralButton(EasyCaptureStrings.IDS_DELETE, delegate(object sender2, DialogClickEventArgs e2)
				{
					// Delete the Collection locally
					piCollection.DeleteCollection();
					// Schedule the remote delete
					SynchronizationScheduler.Instance.CollectionDeleted(piCollection);
				});

				builder.Create().Show();
			}
		}

		/// <summary>
		/// Renames the particular collection
		/// </summary>
		/// <param name="piCollection">Collection.</param>
		private void EditPICollection(IPresenterItemCollection piCollection)
		{
			Dialog dialog = null;

			LayoutInflater layoutInflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
			using (View view = layoutInflater.Inflate(Resource.Layout.CollectionRenameLayout, null))
			{
				using (EditText input = view.FindViewById<EditText>(Resource.Id.RenameText))
				{
					input.Text = piCollection.Name;
					input.Hint = EasyCaptureStrings.IDS_COLLECTION_NAME;
					using (AndroidX.AppCompat.App.AlertDialog.Builder builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Context, Resource.Style.RenmevikAlertDialogTheme))
					{
						builder.SetTitle(EasyCaptureStrings.IDS_RENAME_COLLECTION);
						builder.SetView(view);
						builder.SetCancelable(true);
						builder.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, delegate { });
						builder.SetPositiveButton(EasyCaptureStrings.IDS_OK, delegate (object sender2, DialogClickEventArgs e2)
						{
							// The EditText is looked up again through the dialog, because the view
							// inflated above is disposed once the builder block ends.
							using (var text = ((Dialog)sender2).FindViewById<EditText>(Resource.Id.RenameText))
							{
								if (text is not null)
								{
									string newCollectionNameWithoutDiacritics = DataFormatter.RemoveDiacritics(text.Text);
									// The duplicate check ignores diacritics and case, so a name
									// that differs only in accents or letter case counts as taken.
									// The name stored in the collection keeps the text exactly as
									// typed.
									IPresenterItemCollection checkAvailableName = m_collectionListerViewModel.PresenterItemCollectionList.FirstOrDefault(x => DataFormatter.RemoveDiacritics(x.Name).ToLowerInvariant() == newCollectionNameWithoutDiacritics.ToLowerInvariant());
									if (checkAvailableName != null)
									{
										using (AndroidX.AppCompat.App.AlertDialog.Builder alertBuilder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.RenmevikAlertDialogTheme))
										{
											alertBuilder.SetTitle(EasyCaptureStrings.IDS_RENAME_COLLECTION);
											alertBuilder.SetMessage(EasyCaptureStrings.IDS_COLLECTION_NAME_ALREADY_IN_USE);
											alertBuilder.SetCancelable(false);
											alertBuilder.SetPositiveButton(Renmevik.Control.Presenter.Resources.PresenterCommonStrings.IDS_OK, delegate { });
											alertBuilder.Create().Show();
										}
									}
									else
									{
	                                    piCollection.Name = text.Text;
	                                    SynchronizationScheduler.Instance.CollectionModified(piCollection);
	                                }
								}
							}
						});
						dialog = builder.Create();
					}

					// Select-all and the forced soft keyboard let the user type over the old name
					// right away.
					if (input is not null && dialog is not null && dialog.Window is not null)
					{
						input.SetSelectAllOnFocus(true);
						input.RequestFocus();
						dialog.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
					}
				}
			}

			// Show runs after the inflated view and input wrappers have been disposed. The dialog
			// keeps its own reference to the view set through SetView.
			dialog.Show();
		}

        /// <summary>
        /// Share the particular collection
        /// </summary>
        /// <param name="piCollection">Collection.</param>        
        private void SharePICollection(IPresenterItemCollection piCollection)
		{
			ShareItemHelper.ShareItem(Activity, piCollection);
		}

		/// <summary>
		/// Raises the spinner sort criteria item click event.
		/// </summary>
		/// <param name="o">Sender.</param>
		/// <param name="a">Item selected event args.</param>
		private void OnSpinnerSortCriteriaItemClick(object o, AdapterView.ItemSelectedEventArgs a)
		{
			// The case numbers follow the order of SORT_SPINNER_LIST: 0 is A–Z, 1 is Z–A and 2 is
			// most content. Any other position leaves the sort unchanged.
			switch (a.Position)
			{
				case 0:
					m_collectionListerViewModel.SortAlphaAZ();
					break;
				case 1:
					m_collectionListerViewModel.SortAlphaZA();
					break;
				case 2:
					m_collectionListerViewModel.SortMostContent();
					break;
			}

			if (a.View != null)
			{
				// The selected position is copied into the adapter's Selection, presumably so the
				// adapter can mark the chosen criterion.
				Android.Widget.Spinner spinner = a.View.Parent as Android.Widget.Spinner;

				if (spinner != null && spinner.Adapter != null)
				{
					(spinner.Adapter as SortingContextAdapter).Selection = a.Position;
				}
			}
		}

		/// <summary>
		/// Refreshes the collection list when a match is moved to another collection.
		/// </summary>
		/// <param name="presenterItemMatch">The PresenterItemMatch</param>
		/// <param name="fromCollection">The old Collection</param>
		/// <param name="toCollection">The new Collection</param>
		private void PresenterDataGlobalCache_PresenterItemMatchMovedTo(IPresenterItemMatch presenterItemMatch, IPresenterItemCollection fromCollection, IPresenterItemCollection toCollection)
		{
			// Cache events may arrive off the UI thread, so the list update is posted to the
			// dispatcher before views are touched.
			ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => {  DoUpdateCollectionList(); }));
		}

		/// <summary>
		/// Refreshes the collection list when a match is removed.
		/// </summary>
		/// <param name="presenterItemMatch">The PresenterItemMatch</param>
		/// <param name="index">The index of the removed match</param>
		void PresenterDataGlobalCache_PresenterItemMatchRemoved(IPresenterItemMatch presenterItemMatch, int index)
		{
			ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { DoUpdateCollectionList(); }));
		}
				
		/// <summary>
		/// Refreshes the collection list when a match is added.
		/// </summary>
		/// <param name="presenterItemMatch">The PresenterItemMatch</param>
		void PresenterDataGlobalCache_PresenterItemMatchAdded(IPresenterItemMatch presenterItemMatch)
		{
			ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { DoUpdateCollectionList(); }));
		}

        /// <summary>
        /// Performs the refresh of the collection list.
        /// </summary>
        private void DoUpdateCollectionList()
		{
			// Updates that arrive after the view is gone are ignored.
			if (View != null)
			{
				using (RecyclerView lv = View.FindViewById(Resource.Id.ItemCollList) as RecyclerView)
				{
					if (lv != null)
					{
						RecyclerView.Adapter viewAdapter = lv.GetAdapter();
						
						if (viewAdapter == null)
						{
							viewAdapter = new CollectionCollItemListRecyclerViewAdapter(m_collectionListerViewModel.PresenterItemCollectionList, m_collectionListerViewModel.LocalPresenterItemCollection);
							// An adapter created after OnStart has had no handlers attached yet,
							// so registration happens here. Later calls reuse this adapter and
							// only update its list.
							lv.SetAdapter(viewAdapter);
							RegisterRecyclerViewHandler(true);
						}
	                    else
	                    {
							(viewAdapter as CollectionCollItemListRecyclerViewAdapter).UpdateViewModelList(m_collectionListerViewModel.PresenterItemCollectionList, m_collectionListerViewModel.LocalPresenterItemCollection);
						}
					}
				}

				using (TextView n = View.FindViewById(Resource.Id.content_nb) as TextView)
				{
					if (n != null)
					{
						// The local collection is not counted in ContentCount, so one is added for
						// it. The total is therefore at least 1, which picks the singular string
						// whenever ContentCount is zero.
						int nbItemsTot = m_collectionListerViewModel.ContentCount + 1;
						n.Text = nbItemsTot <= 1 ? EasyCaptureStrings.IDS_1_COLLECTIONFormat(nbItemsTot) : EasyCaptureStrings.IDS_N_COLLECTIONSFormat(nbItemsTot);
					}
				}
			}
		}

		/// <summary>
		/// Fills the sort spinner view.
		/// </summary>
		/// <param name="view">The View</param>
		/// <param name="adapter">The adapter</param>
		private static void InitializeFillSortSpinnerView(View view, SortingContextAdapter adapter)
		{
			if (view != null)
			{
				using (Spinner spinnerSortCriteria = (Spinner)view.FindViewById(Resource.Id.spinner1))
				{
					if (spinnerSortCriteria != null)
					{
						spinnerSortCriteria.Adapter = adapter;
					}
				}
			}
		}

		/// <summary>
		/// Get the ListView item view by position
		/// </summary>
		/// <returns>View at this position, null if not visible.</returns>
		/// <param name="position">The position of the listview item</param>
		public Android.Views.View GetViewByPosition(int position)
		{
			if (View == null)
			{
				return null;
			}

			using (ListView lv = View.FindViewById(2131296524) as ListView)
			{
				if (lv == null)
				{
					return null;
				}

				// Check if the first item is already reached on screen.
				if (position < lv.FirstVisiblePosition || position > lv.LastVisiblePosition)
				{
					return null;
				}

				return lv.GetChildAt(position - lv.FirstVisiblePosition);
			}
		}
	}

}
