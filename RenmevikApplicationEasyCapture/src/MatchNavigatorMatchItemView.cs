/*
 * Shows one match as a navigator row: it inflates the match cell, keeps the name, duration and
 * event/sequence count labels in step with the item, and presents the match when the row is
 * selected. Setting PresenterItem moves weak PropertyChanged listeners from the old item and its
 * view model to the new ones, then posts ViewModelToView to the dispatcher. ReceiveWeakEvent
 * redraws the row when the tracked source raises Name, IsSelected, IsPlaying or IsPlayingEnabled.
 * Name-label taps reach the base OnNameLabelClicked through an EventProxy and a static forwarder,
 * and the base calls OnCellSelected when the row is not yet selected.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Tagger;

using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace Renmevik.Application.EasyCapture
{
	/// <summary>
	/// Match-level row: name, overall duration, event and sequence counts, and selection colour.
	/// </summary>
	public class MatchNavigatorMatchItemView : MatchNavigatorItemViewBase
	{
		public MatchNavigatorMatchItemView(Context context) : base(context)
		{
			// Only the Context constructor inflates the layout and hooks up clicks; the
			// Java-handle constructor does neither, so its label fields stay null.
			Initialize(context);
		}

		protected MatchNavigatorMatchItemView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>
		/// Clearing PresenterItem before disposal removes the weak listeners added in the setter.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			PresenterItem = null;
			base.Dispose(disposing);
		}

		#region View Setup
		/// <summary>
		/// Base.Initialize is called before the lookups here.
		/// </summary>
		void Initialize(Context context)
		{
			var inflater = LayoutInflater.From(context);
			var view = inflater.Inflate(Resource.Layout.MatchNavigationMatchCell, null, false);
			AddView(view);
			base.Initialize(view);

			m_nameLabel = view.FindViewById<TextView>(Resource.Id.NameLabel);
			m_durationLabel = view.FindViewById<TextView>(Resource.Id.DurationLabel);
			m_eventCountLabel = view.FindViewById<TextView>(Resource.Id.EventCountLabel);

			// Must run after the label lookups, because the name-label click is attached only when
			// m_nameLabel was found.
			InitEventHandlers();
		}
		#endregion

		#region Data
		/// <summary>
		/// Same remove-before-replace, add-after order as the clip row, but only Name and
		/// IsSelected are tracked.
		/// </summary>
		public override IPresenterItem PresenterItem
		{
			get
			{
				return base.PresenterItem;
			}
			set
			{
				if (m_presenterItem != null)
				{
					PropertyChangedEventManager.RemoveListener(m_presenterItem, this, IPresenterItemNames.Name);
				}
				if (m_presenterItemViewModel != null)
				{
					PropertyChangedEventManager.RemoveListener(m_presenterItemViewModel, this, IPresenterItemViewModelNames.IsSelected);
				}

				base.PresenterItem = value;

				if (m_presenterItem != null)
				{
					PropertyChangedEventManager.AddListener(m_presenterItem, this, IPresenterItemNames.Name);
				}
				if (m_presenterItemViewModel != null)
				{
					PropertyChangedEventManager.AddListener(m_presenterItemViewModel, this, IPresenterItemViewModelNames.IsSelected);
				}

				if (m_presenterItem != null && m_presenterItemViewModel != null)
				{
					// Posted rather than run inline, so the redraw happens after the setter
					// returns, and only when both the item and its view model are present.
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
				// prev comes from the weak reference, so a view model that was already collected
				// yields null and its listeners are not removed here.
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
		public override bool ReceiveWeakEvent(System.Type managerType, object sender, System.EventArgs e)
		{
			bool processed = false;
			if (managerType == typeof(PropertyChangedEventManager))
			{
				// The view model is compared before the item, so an object that is both is handled
				// only as the view model.
				if (sender != null && sender == m_presenterItemViewModel)
				{
					if (BindableObject.IsProperty(sender, (PropertyChangedEventArgs)e, IPresenterItemViewModelNames.IsSelected))
					{
						ViewModelToView();
					}
					// processed is true for any change from a tracked source, even a property this
					// row ignores, and false for other senders or managers.
					processed = true;
				}
				else if (sender != null && sender == m_presenterItem)
				{
					if (BindableObject.IsProperty(sender, (PropertyChangedEventArgs)e, IPresenterItemNames.Name))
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

		void ViewModelToView()
		{
			if (m_presenterItem == null || m_presenterItemViewModel == null)
				return;

			var presenterItemMatch = m_presenterItem as IPresenterItemMatch;
			m_nameLabel.Text = m_presenterItem.Name;

			long durationInMs = 0;
			var eventCount = 0;
			var sequenceCount = 0;
			// Counts come from scene children only; other child types are skipped, and a non-match
			// item shows zero duration and counts.
			if (presenterItemMatch != null)
			{
				durationInMs = presenterItemMatch.OverallVideoDuration;
				// Example: two scene children with NormalSegmentCount 3 and 2, whose view models
				// report 4 and 0 expanded children, give sequenceCount 5 and eventCount 4.
				for (var i = 0; i < presenterItemMatch.GetChildCount(); i++)
				{
					var presenterItemScene = presenterItemMatch.GetChild(i) as IPresenterItemScene;
					if (presenterItemScene != null)
					{
						sequenceCount += presenterItemScene.NormalSegmentCount;

						// Events are counted from each scene's expanded children in its view
						// model, so unexpanded scenes contribute nothing.
						var presenterItemSectorViewModel = presenterItemScene.Extension as IPresenterItemViewModel;
						if (presenterItemSectorViewModel != null)
							eventCount += presenterItemSectorViewModel.ExpandedChildrenCount;
					}
				}
			}
			m_durationLabel.Text = DataFormatter.FormatReferenceTime(durationInMs, 0, true, false);
			// The format string receives eventCount as argument 0 and sequenceCount as argument 1.
			m_eventCountLabel.Text = string.Format(EasyCaptureStrings.IDS_MATCHNAV_EVENTCOUNT, eventCount, sequenceCount);

			UpdateAudioButton();

			// Selection only changes the background colour here; match rows have no expanded cells
			// to show or hide.
			if (m_presenterItemViewModel.IsSelected)
			{
				SetBackgroundColor(TaggerViewExtensionMethod.SelectedForegroundColor(this));
			}
			else
			{
				SetBackgroundColor(TaggerViewExtensionMethod.BackgroundColor(this));
			}
		}

		protected void InitEventHandlers()
		{
			base.InitEventHandlers();
			if (m_nameLabel != null)
			{
				var eventProxy = new EventProxy<MatchNavigatorMatchItemView, EventArgs>(this);
				eventProxy.Handle = OnNameLabelClicked;
				// Unlike the clip row, the click is attached to the label itself, with no separate
				// background view.
				m_nameLabel.Click += eventProxy.HandleEvent;
			}
		}

		static void OnNameLabelClicked(MatchNavigatorMatchItemView sender, object s, EventArgs args)
		{
			if (sender != null)
			{
				sender.OnNameLabelClicked(s, args);
			}
		}

		/// <summary>
		/// Always highlights and presents the match, whatever the selected argument; the command is
		/// posted to run after the tap handler returns.
		/// </summary>
		public override void OnCellSelected(bool selected)
        {
			// The highlight is applied at once; any later ViewModelToView redraw sets the colour
			// from IsSelected again.
			SetBackgroundColor(TaggerViewExtensionMethod.SelectedForegroundColor(this));
			ExtendedDispatcher.Dispatcher.BeginInvoke (() => {
				RoutedCommand presentMatchCommand = PresenterCommands.PresentMatchCommand;
				// m_presenterItem is read when the posted action runs, not at tap time, so it
				// reflects whatever item the row holds by then.
				PresentCommandParameter parameter = new PresentCommandParameter(m_presenterItem, PlayModeEnum.None, false);
				presentMatchCommand.Execute(parameter, this);
			});
		}

		#region Data
		TextView m_nameLabel;
		TextView m_durationLabel;
		TextView m_eventCountLabel;
		View m_separator;
		#endregion
	}
}
