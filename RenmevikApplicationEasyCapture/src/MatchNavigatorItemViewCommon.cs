/*
 * An abstract middle layer that finds named child views in an inflated layout, listens weakly for
 * property changes and pushes item data into those views. Setting PresenterItem removes listeners
 * from the old item and view model, lets the base swap them, adds listeners to the new ones and
 * queues the abstract ViewModelToView on the dispatcher. ReceiveWeakEvent calls ViewModelToView
 * again when a watched property changes on the item, its view model or the audio player.
 * Subclasses must call Initialize before InitEventHandlers, because handlers attach only to views
 * Initialize found. UpdateRest and UpdateKeywords fill the views and do nothing until both item
 * and view model are set.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.ComponentModel;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Tagger;
using Renmevik.ViewModel;
using System.Windows;
using Renmevik.Common;
using Renmevik.Application.EasyCaptureBase.Resources;

namespace Renmevik.Application.EasyCapture
{
	public abstract class MatchNavigatorItemViewCommon : MatchNavigatorItemViewBase
	{
		public MatchNavigatorItemViewCommon(Context context) : base(context)
		{
		}

		protected MatchNavigatorItemViewCommon(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		#region View Setup
		/// <summary>
		/// Finds the row's child views by resource id. m_keywordsGridView is used without a null
		/// check, so the layout must contain KeywordsGridView.
		/// </summary>
		protected void Initialize(View view)
		{
			base.Initialize(view);
			m_descriptionCell = view.FindViewById<ViewGroup>(Resource.Id.DescriptionCell);
			m_keywordsCell = view.FindViewById<ViewGroup>(Resource.Id.KeywordsCell);
			m_nameLabel = view.FindViewById<TextView>(Resource.Id.NameLabel);
			m_descriptionLabel = view.FindViewById<TextView>(Resource.Id.DescriptionLabel);
			m_durationLabel = view.FindViewById<TextView>(Resource.Id.DurationLabel);
			m_replayButton = view.FindViewById<ImageButton>(Resource.Id.ReplayButton);

			m_keywordsGridView = view.FindViewById<GridView>(Resource.Id.KeywordsGridView);
			m_keywordListAdapter = new MatchNavigatorKeywordListAdapter();
			m_keywordsGridView.Adapter = m_keywordListAdapter;

			// The name and description labels double as their own tap targets, and
			// InitEventHandlers attaches its click handlers to these background views.
			m_nameBgView = m_nameLabel;
			m_descriptionBgView = m_descriptionLabel;
		}
		#endregion

		#region Data
		public override IPresenterItem PresenterItem
		{
			get
			{
				return base.PresenterItem;
			}
			set
			{
				// Unsubscribing must run before base.PresenterItem replaces the fields. After that
				// call, m_presenterItem and m_presenterItemViewModel already refer to the new
				// objects.
				if (m_presenterItem != null)
				{
					// These counters fall on each detach and rise on each attach, so they count
					// the bound views. Example: binding A gives 1, rebinding to B goes to 0 and
					// then 1, and setting null gives 0.
					g_refCountPI--;
					PropertyChangedEventManager.RemoveListener(m_presenterItem, this, IPresenterItemNames.Name);
					PropertyChangedEventManager.RemoveListener(m_presenterItem, this, IPresenterItemNames.Description);
					PropertyChangedEventManager.RemoveListener(m_presenterItem, this, IPresenterItemNames.KeywordList);
				}
				// Sector items also report IsPlayable, which needs its own listener keyed on the
				// sector property names.
				if (m_presenterItem is IPresenterItemSector)
				{
					PropertyChangedEventManager.RemoveListener(m_presenterItem, this, IPresenterItemSectorNames.IsPlayable);
				}
				if (m_presenterItemViewModel != null)
				{
					g_refCountVM--;
					PropertyChangedEventManager.RemoveListener(m_presenterItemViewModel, this, IPresenterItemViewModelNames.IsSelected);
				}

				base.PresenterItem = value;

				if (m_presenterItem != null)
				{
					g_refCountPI++;
					PropertyChangedEventManager.AddListener(m_presenterItem, this, IPresenterItemNames.Name);
					PropertyChangedEventManager.AddListener(m_presenterItem, this, IPresenterItemNames.Description);
					PropertyChangedEventManager.AddListener(m_presenterItem, this, IPresenterItemNames.KeywordList);
				}
				if (m_presenterItem is IPresenterItemSector)
				{
					PropertyChangedEventManager.AddListener(m_presenterItem, this, IPresenterItemSectorNames.IsPlayable);
				}
				if (m_presenterItemViewModel != null)
				{
					g_refCountVM++;
					PropertyChangedEventManager.AddListener(m_presenterItemViewModel, this, IPresenterItemViewModelNames.IsSelected);
				}

				if (m_presenterItem != null && m_presenterItemViewModel != null)
				{
					// The refresh is queued rather than run inline, and only when both item and
					// view model exist. A null item leaves the previous content on screen.
					ExtendedDispatcher.Dispatcher.BeginInvoke(ViewModelToView);
				}
			}
		}

		public override IAudioAnnotationPlayerAndRecorderViewModel AudioAnnotationPlayerAndRecorderViewModel
		{
			get
			{
				return base.AudioAnnotationPlayerAndRecorderViewModel;
			}
			set
			{
				// The previous player is read through the weak getter; if it has already been
				// collected, its listeners are not removed here.
				var prev = AudioAnnotationPlayerAndRecorderViewModel;
				if (prev != null)
				{
					PropertyChangedEventManager.RemoveListener(prev, this, IAudioAnnotationPlayerAndRecorderViewModelNames.IsPlaying);
					PropertyChangedEventManager.RemoveListener(prev, this, IAudioAnnotationPlayerAndRecorderViewModelNames.IsPlayingEnabled);
				}

				base.AudioAnnotationPlayerAndRecorderViewModel = value;

				var cur = value;
				if (cur != null)
				{
					PropertyChangedEventManager.AddListener(cur, this, IAudioAnnotationPlayerAndRecorderViewModelNames.IsPlaying);
					PropertyChangedEventManager.AddListener(cur, this, IAudioAnnotationPlayerAndRecorderViewModelNames.IsPlayingEnabled);
				}
			}
		}
		#endregion

		#region Weak Event Handling
		public override bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			bool processed = false;
			// The source is matched by reference against the current fields, so events from
			// objects this view no longer holds fall through and return false.
			if (managerType == typeof(PropertyChangedEventManager))
			{
				if (sender != null && sender == m_presenterItemViewModel)
				{
					if (BindableObject.IsProperty(sender, (PropertyChangedEventArgs)e, IPresenterItemViewModelNames.IsSelected))
					{
						ViewModelToView();
					}
					// Any property change from the view model counts as processed, even one that
					// causes no refresh.
					processed = true;
				}
				else if (sender != null && sender == m_presenterItem)
				{
					if (BindableObject.IsProperty(sender, (PropertyChangedEventArgs)e, IPresenterItemNames.Name) || BindableObject.IsProperty(sender, (PropertyChangedEventArgs)e, IPresenterItemNames.Description))
                    {
						ViewModelToView();
					}
					else if (BindableObject.IsProperty(sender, (PropertyChangedEventArgs)e, IPresenterItemNames.KeywordList))
                    {
						ViewModelToView();

						// For a selected item with a non-null list, this walks up the parent chain
						// to the first MatchNavigatorView and queues its UpdateSelectedItem.
						if (m_presenterItem.IsKeywordListNull == false && m_presenterItemViewModel != null && m_presenterItemViewModel.IsSelected == true)
                        {
							for (var v = Parent; v != null; v = v.Parent)
                            {
								var matchView = v as MatchNavigatorView;
								if (matchView != null)
                                {
									ExtendedDispatcher.Dispatcher.BeginInvoke(() => { matchView.UpdateSelectedItem(); });
									break;
                                }
                            }
						}
                    }
					else if (sender is IPresenterItemSector && BindableObject.IsProperty(sender, (PropertyChangedEventArgs)e, IPresenterItemSectorNames.IsPlayable))
					{
						ViewModelToView();
					}
					processed = true;
				}
				else if (sender != null && sender == AudioAnnotationPlayerAndRecorderViewModel)
				{
					if (BindableObject.IsProperty(sender, (PropertyChangedEventArgs)e, IAudioAnnotationPlayerAndRecorderViewModelNames.IsPlaying)
						|| BindableObject.IsProperty(sender, (PropertyChangedEventArgs)e, IAudioAnnotationPlayerAndRecorderViewModelNames.IsPlayingEnabled))
					{
						ViewModelToView();
					}
					processed = true;
				}
			}
			return processed;
		}
		#endregion

		#region Event Handling
		/// <summary>
		/// Requires Initialize to have run first. Each view gets its own proxy instance.
		/// </summary>
		protected void InitEventHandlers()
		{
			base.InitEventHandlers();
			if (m_replayButton != null)
			{
				var eventProxy = new EventProxy<MatchNavigatorItemViewCommon, EventArgs>(this);
				eventProxy.Handle = OnReplayButtonClicked;
				m_replayButton.Click += eventProxy.HandleEvent;
			}
			if (m_nameLabel != null)
			{
				var eventProxy = new EventProxy<MatchNavigatorItemViewCommon, EventArgs>(this);
				eventProxy.Handle = OnNameLabelClicked;
				// The null check uses m_nameLabel but the handler goes on m_nameBgView; Initialize
				// sets both to the same view.
				m_nameBgView.Click += eventProxy.HandleEvent;
			}
			if (m_descriptionLabel != null)
			{
				var eventProxy = new EventProxy<MatchNavigatorItemViewCommon, EventArgs>(this);
				eventProxy.Handle = OnDescriptionLabelClicked;
				m_descriptionBgView.Click += eventProxy.HandleEvent;
			}
		}

		static void OnReplayButtonClicked(MatchNavigatorItemViewCommon sender, object s, EventArgs args)
		{
			if (sender != null)
			{
				sender.OnReplayButtonClicked(s, args);
			}
		}

		public void OnReplayButtonClicked(object sender, EventArgs e)
		{
			if (m_presenterItem == null)
				return;

			ReplayPresenterItem();
		}

		static void OnNameLabelClicked(MatchNavigatorItemViewCommon sender, object s, EventArgs args)
		{
			if (sender != null)
			{
				// Forwards to the base class's OnNameLabelClicked, which selects the cell first or
				// opens the name editor.
				sender.OnNameLabelClicked(s, args);
			}
		}

		static void OnDescriptionLabelClicked(MatchNavigatorItemViewCommon sender, object s, EventArgs args)
		{
			if (sender != null)
			{
				sender.OnDescriptionLabelClicked(s, args);
			}
		}

		/// <summary>
		/// Unlike name taps, a description tap does not select the cell first; it opens the
		/// description editor directly when the item is editable.
		/// </summary>
		public void OnDescriptionLabelClicked(object sender, EventArgs e)
		{
			if (m_presenterItem == null)
				return;

			if (m_isEditable == false)
				return;

			var command = PresenterCommands.OpenPresenterItemInfoEditorCommand;
			var commandParameter = new OpenPresenterItemInfoEditorParams();
			commandParameter.PresenterItem = m_presenterItem;
			commandParameter.PropertyToEdit = PropertyToEditEnum.Description;
			command.Execute(commandParameter, this);
		}
		#endregion

		#region Data to View
		protected void UpdateRest()
		{
			if (m_presenterItem == null || m_presenterItemViewModel == null)
				return;

			// The real text is set first, and the placeholders below replace it only when the row
			// is selected and the field is empty.
			m_nameLabel.Text = m_presenterItem.Name;
			m_descriptionLabel.Text = m_presenterItem.Description;

			UpdateAudioButton();

			if (m_presenterItemViewModel.IsSelected)
			{
				SetBackgroundColor(TaggerViewExtensionMethod.SelectedForegroundColor(this));
				m_keywordsCell.Visibility = ViewStates.Visible;

				var hasDescription = string.IsNullOrEmpty(m_presenterItem.Description) == false;
				// Example: a selected, non-editable item with an empty description hides the cell.
				// The same item when editable shows the cell with the tap-to-add text.
				var showDescription = m_isEditable || hasDescription;
				m_descriptionCell.Visibility = showDescription == true ? ViewStates.Visible : ViewStates.Gone;

				if (string.IsNullOrEmpty(m_presenterItem.Name))
					m_nameLabel.Text = EasyCaptureStrings.IDS_TAP_TO_ADD_NAME;

				if (string.IsNullOrEmpty(m_presenterItem.Description))
					m_descriptionLabel.Text = EasyCaptureStrings.IDS_TAP_TO_ADD_DESCRIPTION;
			}
			else
            {
				// Unselected rows collapse both the keyword and description cells, leaving the
				// name line.
				SetBackgroundColor(TaggerViewExtensionMethod.BackgroundColor(this));
				m_keywordsCell.Visibility = ViewStates.Gone;
				m_descriptionCell.Visibility = ViewStates.Gone;
			}
		}

		protected void UpdateKeywords()
		{
			if (m_presenterItem == null || m_presenterItemViewModel == null)
				return;

			KeywordList keywordList = null;
			if (m_presenterItem.IsKeywordListNull == false)
				keywordList = m_presenterItem.KeywordList;

			m_keywordListAdapter.KeywordList = keywordList;
			m_keywordListAdapter.NotifyDataSetChanged();

			int rows = 0;
			if (keywordList != null)
				rows = (keywordList.Count + 1) / 2;

			// Each row is MatchNavigatorKeywordView.MAX_HEIGHT points converted to pixels, the
			// same cap each keyword cell measures to.
			var rowHeight = UIHelper.PointsToPixels(Context, MatchNavigatorKeywordView.MAX_HEIGHT);
			var height = rows * rowHeight;

			// Fresh full-width LinearLayout params with the computed pixel height replace the
			// grid's params on every update.
			m_keywordsGridView.LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, height);
		}
		#endregion

		protected abstract void ViewModelToView();
		protected abstract void ReplayPresenterItem();

		#region Data
		protected TextView m_nameLabel;
		protected View m_nameBgView;
		protected TextView m_durationLabel;
		protected ViewGroup m_descriptionCell;
		protected ViewGroup m_keywordsCell;
		protected TextView m_descriptionLabel;
		protected View m_descriptionBgView;
		protected GridView m_keywordsGridView;
		protected MatchNavigatorKeywordListAdapter m_keywordListAdapter;
		protected ImageButton m_replayButton;
		#endregion

		/// <summary>
		/// Public static counts of views currently bound to a presenter item and to a view model,
		/// kept by the PresenterItem setter.
		/// </summary>
		public static int g_refCountPI;
		public static int g_refCountVM;
	}
}
