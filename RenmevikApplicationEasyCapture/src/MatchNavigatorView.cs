/*
 * Hosts the match navigator: a toolbar, a list of presenter items, a top spacer and a busy
 * spinner. Assigning MatchNavigatorViewModel subscribes the view to the model's property changes,
 * sector add and delete events, and the list's overscroll. It detaches the same handlers from any
 * previous model. Property changes refresh the adapter's list, scroll to the selection, pass on
 * editability, or toggle the spinner. Overscroll asks the model to grow the document at that end.
 * List clicks are wired separately through RegisterUIEventHandlers, and UpdateView does a full
 * refresh.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Tagger;
using Renmevik.ViewModel.Presenter;
using Renmevik.Application.EasyCaptureBase.Resources;

namespace Renmevik.Application.EasyCapture
{
	public class MatchNavigatorView : FrameLayout
	{
		IPresenterItemNavigatorViewModel m_matchNavigatorViewModel;
		IAudioAnnotationPlayerAndRecorderViewModel m_audioAnnotationPlayerAndRecorderViewModel;
		public MatchNavigatorToolbar Toolbar { get { return m_toolbar; } }

		MatchNavigatorListAdapter m_matchNavigatorListAdapter;
		View m_topSpaceView;
		MatchNavigatorListView m_listView;
		ProgressBar m_busyIndicator;
		MatchNavigatorToolbar m_toolbar;

		/// <summary>
		/// -1 means no selection, the same value ScrollToSelectedPresenterItem treats as nothing to
		/// scroll to.
		/// </summary>
		int m_lastSelectedItemIndex = -1;

		LastActionDispatcherTimer m_scrollNewItemsIntoViewTimer = new LastActionDispatcherTimer();

		public MatchNavigatorView(Context context) : base(context)
		{
			Initialize (context);
		}

		public MatchNavigatorView(Context context, IAttributeSet attrs) : base(context, attrs) 
		{
			Initialize (context);
		}

		public MatchNavigatorView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) 
		{
			Initialize (context);
		}

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java object. It skips Initialize,
		/// so the child views and the adapter stay null on this path.
		/// </summary>
		protected MatchNavigatorView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) 
		{
		}

		void Initialize(Context context)
		{
			LayoutInflater li = (LayoutInflater)LayoutInflater.From(context);
			View view = li.Inflate(Renmevik.Application.EasyCapture.Resource.Layout.match_navigator_view, null, false);
			AddView(view);

			m_toolbar = view.FindViewById<MatchNavigatorToolbar>(Resource.Id.match_navigator_toolbar);
			m_listView = view.FindViewById<MatchNavigatorListView>(Resource.Id.match_navigator_list_view);

			m_topSpaceView = view.FindViewById<View>(Resource.Id.match_navigator_top_space);

			m_busyIndicator = view.FindViewById<ProgressBar>(Resource.Id.match_navigator_busy_indicator);
			// The spinner starts hidden and is shown only while the model reports IsBusy.
			m_busyIndicator.Visibility = ViewStates.Gone;

			// The adapter starts with no list. It gets one only from a list property change or
			// from UpdateView.
			m_matchNavigatorListAdapter = new MatchNavigatorListAdapter();

			m_listView.Adapter = m_matchNavigatorListAdapter;
		}

		public IPresenterItemNavigatorViewModel MatchNavigatorViewModel
		{
			get
			{
				return m_matchNavigatorViewModel;
			}
			set
			{
				// Handlers are removed from the old model before the field is replaced, so a
				// swapped-out model no longer drives this view. Both the old and the new model
				// must have a non-null SearchViewModel. Assigning a model does not fill the list;
				// call UpdateView for that.
				if (m_matchNavigatorViewModel != null)
				{
					m_listView.OverScrolled -= ListView_OverScrolled;
					m_matchNavigatorViewModel.PropertyChanged -= MatchNavigatorViewModel_PropertyChanged;
					m_matchNavigatorViewModel.SectorAdded -= MatchNavigatorViewModel_SegmentAdded;
					m_matchNavigatorViewModel.SectorDeleted -= MatchNavigatorViewModel_SegmentDeleted;
					m_matchNavigatorViewModel.PresenterItemContextChanged -= MatchNavigatorViewModel_PresenterItemContextChanged;
					m_matchNavigatorViewModel.SearchViewModel.PropertyChanged -= SearchViewModel_PropertyChanged;
				}

				m_matchNavigatorViewModel = value;

				if (m_matchNavigatorViewModel != null)
				{
					m_matchNavigatorViewModel.PropertyChanged += MatchNavigatorViewModel_PropertyChanged;
					m_matchNavigatorViewModel.SectorAdded += MatchNavigatorViewModel_SegmentAdded;
					m_matchNavigatorViewModel.SectorDeleted += MatchNavigatorViewModel_SegmentDeleted;
					m_matchNavigatorViewModel.PresenterItemContextChanged += MatchNavigatorViewModel_PresenterItemContextChanged;
					m_matchNavigatorViewModel.SearchViewModel.PropertyChanged += SearchViewModel_PropertyChanged;
					m_listView.OverScrolled += ListView_OverScrolled;

					UpdateIsEditable();
				}
			}
		}

		public IAudioAnnotationPlayerAndRecorderViewModel AudioAnnotationPlayerAndRecorderViewModel
		{
			get
			{
				return m_audioAnnotationPlayerAndRecorderViewModel;
			}
			set
			{
				m_audioAnnotationPlayerAndRecorderViewModel = value;
			}
		}

		public View TopSpaceView
		{
			get
			{
				return (View)m_topSpaceView;
			}
		}

		/// <summary>
		/// Calls should be paired: registering twice adds ListView_ItemClick twice. Toolbar events
		/// follow the same flag.
		/// </summary>
		public void RegisterUIEventHandlers(bool register)
		{
			if (m_listView != null)
			{
				if (register)
				{
					m_listView.ItemClick += ListView_ItemClick;
				}
				else
				{
					m_listView.ItemClick -= ListView_ItemClick;
				}
			}

			if (m_toolbar != null)
			{
				m_toolbar.RegisterUIEventHandlers(register);
			}
		}

		void UpdateIsEditable()
		{
			// This reads the model without a null check. The setter calls it only after assigning
			// a non-null model.
			if (m_matchNavigatorListAdapter != null)
			{
				m_matchNavigatorListAdapter.IsEditable = m_matchNavigatorViewModel.IsEditable;
			}
		}

		void UpdateBusyIndicator()
		{
			bool isBusy = false;
			if (m_matchNavigatorViewModel != null)
			{
				isBusy = m_matchNavigatorViewModel.IsBusy;
			}
			// With no model, the spinner is hidden.
			m_busyIndicator.Visibility = isBusy ? ViewStates.Visible : ViewStates.Gone;
		}

		void UpdatePresenterItemList()
		{
			if (m_matchNavigatorViewModel == null)
			{
				return;
			}

			if (m_matchNavigatorListAdapter == null)
			{
				return;
			}

			if (m_listView == null)
			{
				return;
			}

			// The list is assigned before NotifyDataSetChanged so the adapter redraws from the new
			// list. The list view is then told whether the model can grow at the start and at the
			// end.
			m_matchNavigatorListAdapter.PresenterItemList = m_matchNavigatorViewModel.FilteredPresenterItemList;
			m_matchNavigatorListAdapter.NotifyDataSetChanged();

			m_lastSelectedItemIndex = m_matchNavigatorViewModel.SelectedPresenterItemIndex;

			bool canTop = m_matchNavigatorViewModel.CanGrow(PlaylistGrowPosition.Start);
			bool canBottom = m_matchNavigatorViewModel.CanGrow(PlaylistGrowPosition.End);
			m_listView.SetCanGrow(canTop, canBottom);
		}

		public void HandleSelectedItemChanged()
		{
			try
			{
				// Any exception while reading the index leaves the previous stored value.
				var index = m_matchNavigatorViewModel.SelectedPresenterItemIndex;
				m_lastSelectedItemIndex = index;
			}
			catch (Exception)
			{
			}
		}

		public void UpdateSelectedItem()
		{
			try
			{
				if (m_matchNavigatorViewModel == null)
				{
					return;
				}

				var index = m_matchNavigatorViewModel.SelectedPresenterItemIndex;
			}
			catch (Exception)
			{
			}
		}

		public void ScrollToSelectedPresenterItem (bool animated)
		{
			if (m_matchNavigatorViewModel == null)
			{
				return;
			}

			if (m_matchNavigatorListAdapter == null)
			{
				return;
			}

			if (m_listView == null)
			{
				return;
			}

			var index = m_matchNavigatorViewModel.SelectedPresenterItemIndex;
			if (index == -1)
			{
				return;
			}

			// The index points into FilteredPresenterItemList, the same list the adapter shows, so
			// it matches the row position. For example, index 5 scrolls to the sixth row. Items
			// that are not sectors are not scrolled to.
			var segment = m_matchNavigatorViewModel.FilteredPresenterItemList[index] as IPresenterItemSector;
			if (segment == null)
			{
				return;
			}

			m_listView.SmoothScrollToPosition(index);

		}

		void MatchNavigatorViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Properties are matched by name, and the first match returns. Both list properties
			// lead to the same full refresh.
			if (BindableObject.IsProperty(sender, e, "PresenterItemList"))
			{
				UpdatePresenterItemList();
				return;
			}

			if (BindableObject.IsProperty(sender, e, "FilteredPresenterItemList"))
			{
				UpdatePresenterItemList();
				return;
			}

			if (BindableObject.IsProperty(sender, e, "SelectedPresenterItem"))
			{
				HandleSelectedItemChanged();
				// The selection change scrolls through the same path as UpdateView, which passes
				// false instead of true.
				ScrollToSelectedPresenterItem(true);
				return;
			}

			if (BindableObject.IsProperty(sender, e, "IsEditable"))
			{
				UpdateIsEditable();
				return;
			}

			if (BindableObject.IsProperty(sender, e, "IsBusy"))
			{
				UpdateBusyIndicator();
				return;
			}
		}

		void MatchNavigatorViewModel_SegmentAdded(object sender, SectorEventArgs e)
		{
			// This only tells the adapter to redraw; the list it holds is not reassigned here.
			m_matchNavigatorListAdapter.NotifyDataSetChanged();
		}

		void MatchNavigatorViewModel_SegmentDeleted(object sender, SectorEventArgs e)
		{
            m_matchNavigatorListAdapter.NotifyDataSetChanged();
		}

		void MatchNavigatorViewModel_PresenterItemContextChanged(object sender, PresenterItemContextChangedEventArgs e)
		{
			var item = e.PresentertItemContext;
		}

		void SearchViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
		}

		void ListView_ItemClick (object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
		{
			// Selection is handed to the adapter with the clicked position and row view.
			m_matchNavigatorListAdapter.SelectItem(e.Position, e.View);
		}

		void ListView_OverScrolled(OverScrolledPosition position)
		{
			// While the model reports busy, overscroll makes no request. A top overscroll grows at
			// the start, and any other position grows at the end.
			if (m_matchNavigatorViewModel != null && !m_matchNavigatorViewModel.IsBusy)
			{
				m_matchNavigatorViewModel.TryGrowDocument(position == OverScrolledPosition.Top ? PlaylistGrowPosition.Start : PlaylistGrowPosition.End);
			}
		}

		bool IsProperty(object sender, System.ComponentModel.PropertyChangedEventArgs e, string propertyName)
		{
			return BindableObject.IsProperty(sender, e, propertyName);
		}

		/// <summary>
		/// This refreshes the list and selection state, then moves to the selected item.
		/// </summary>
		public void UpdateView ()
		{
			UpdatePresenterItemList();
			ScrollToSelectedPresenterItem(false);
		}
	}
}
