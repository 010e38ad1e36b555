/*
 * Shows one presenter segment as a cell in the match navigator list: it inflates its layout, finds
 * its child views and wires the edit and delete buttons. ViewModelToView renders the presenter
 * item and its view model: the cue-in timecode, a play or tag icon, a coloured circle, a button
 * row that depends on selection, duration and editability, and a translucent cover for items that
 * cannot be played. Selecting the cell highlights it and queues a replay of the item. Delete asks
 * for confirmation on a worker thread, then runs the delete command on the dispatcher.
 */
using System;
using System.Threading;
using System.Windows.Input;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using Android.Widget;
using Renmevik.Common;
using Renmevik.Control.Presenter;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Tagger;
using Renmevik.Application.EasyCaptureBase.Resources;

namespace Renmevik.Application.EasyCapture
{
	public class MatchNavigatorSegmentItemView : MatchNavigatorItemViewCommon
	{
		View m_titleCell;
		View m_buttonsCell;
		TextView m_timecodeLabel;
		View m_timecodeBgView;
		View m_circleView;
		ImageView m_iconView;
		View m_topLineView;
		View m_bottomLineView;
		View m_timecodeBgArrowView;
		View m_nameBgArrowView;
		ShapeDrawable m_circleDrawable;

		bool m_hasArrows = false;

		protected ImageButton m_editButton;
		protected ImageButton m_deleteButton;
		protected View m_disablerView;

		public MatchNavigatorSegmentItemView(Context context) : base(context)
		{
			Initialize(context);
		}

		protected MatchNavigatorSegmentItemView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) 
		{
		}

		/// <summary>
		/// The presenter item is cleared through its property before the base view is disposed.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			PresenterItem = null;
			base.Dispose (disposing);
		}

		/// <summary>
		/// The inflated view is added as a child and passed to the base Initialize overload first.
		/// The duration label and replay button used later are inherited members, not fields
		/// declared in this class.
		/// </summary>
		void Initialize(Context context)
		{
			LayoutInflater li = (LayoutInflater)LayoutInflater.From(context);
			View view = li.Inflate(Renmevik.Application.EasyCapture.Resource.Layout.match_navigator_segment_cell, null, false);
			AddView(view);
			Initialize(view);

			m_titleCell = view.FindViewById<ViewGroup>(Resource.Id.match_navigator_segment_cell_background);
			m_buttonsCell = view.FindViewById<ViewGroup>(Resource.Id.match_navigator_segment_cell_buttons_background);

			m_timecodeLabel = view.FindViewById<TextView>(Resource.Id.match_navigator_segment_cell_tc_label);
			m_editButton = view.FindViewById<ImageButton>(Resource.Id.match_navigator_segment_cell_bt_edit);
			m_deleteButton = view.FindViewById<ImageButton>(Resource.Id.match_navigator_segment_cell_bt_delete);
			m_circleView = view.FindViewById<View>(Resource.Id.match_navigator_segment_cell_icon_circle);
			m_iconView = view.FindViewById<ImageView>(Resource.Id.match_navigator_segment_cell_icon_view);

			// A single oval drawable is created once per cell. Each ViewModelToView call then sets
			// its colour and size again.
			m_circleDrawable = new ShapeDrawable(new OvalShape());

			m_disablerView = view.FindViewById<View>(Resource.Id.match_navigator_segment_cell_disabler_layout);

			// This runs after the lookups because InitEventHandlers skips any button that was not
			// found, and that button then gets no click handler.
			InitEventHandlers();
		}

		/// <summary>
		/// The direct cast throws if the presenter item is not an IPresenterItemSector, and a null
		/// item stays null.
		/// </summary>
		IPresenterItemSector Sector
		{
			get
			{
				return (IPresenterItemSector)m_presenterItem;
			}
		}

		/// <summary>
		/// Static, so every segment cell takes its standard colours from the same style.
		/// </summary>
		static Style g_style = Style.DefaultStyle;

		protected override void ViewModelToView()
		{
			// Nothing is drawn until both the item and its view model are set, so a cell that is
			// not bound yet keeps its old content.
			if (m_presenterItem == null || m_presenterItemViewModel == null)
			{
				return;
			}

			UpdateKeywords();

			// A cue-in before 6000 seconds is shown with precision 2. At or past 6000 seconds it
			// is shown with precision 0. For example, 5999 s keeps precision 2 and 6000 s drops to
			// 0.
			var precision = 2;
			var refTime = Sector.CueIn;
			if (refTime >= TimeConversion.SecondsToReferenceTime(6000.0))
			{
				precision = 0;
			}
			var text = DataFormatter.FormatReferenceTime(refTime, precision);
			m_timecodeLabel.Text = text;

			UpdateRest();

			// Items with a non-zero duration get the play icon, and zero-duration items get the
			// tag icon.
			if (Sector.IsDurationNotZero)
			{
				m_iconView.SetImageDrawable(UIHelper.GetDrawable(Context, Resource.Drawable.match_navigator_tagger_play));
			}
			else
			{
				m_iconView.SetImageDrawable(UIHelper.GetDrawable(Context, Resource.Drawable.match_navigator_tagger_tag));
			}

			// The dark background colour is the default. Only a segment with a colour other than
			// Unknown replaces it, taking the style's RGB with alpha forced to 255.
			var c = this.DarkBackgroundColor();

			IPresenterItemSegment itemSegment = Sector as IPresenterItemSegment;
			if (itemSegment != null)
			{
				if (itemSegment.HasColor)
				{
					if (itemSegment.Color != ColorTag.Unknown)
					{
						var col = g_style.GetStyleStandardColor(itemSegment.Color);
						var color = new Android.Graphics.Color(col.Red, col.Green, col.Blue, (byte)255);
						c = color;
					}
				}
			}

			m_circleDrawable.Paint.Color = c;
			// The circle is 23 points square, converted to pixels on every refresh.
			m_circleDrawable.SetIntrinsicWidth(Context.PointsToPixels(23));
			m_circleDrawable.SetIntrinsicHeight(Context.PointsToPixels(23));

			m_circleView.Background = m_circleDrawable;

			if (m_presenterItemViewModel.IsSelected)
			{
				m_buttonsCell.Visibility = ViewStates.Visible;

				if (Sector.IsDurationNotZero)
				{
					// The duration is CueOut minus CueIn, formatted with precision 0. Edit is
					// hidden in this branch, so only zero-duration items can be edited.
					m_durationLabel.Text = DataFormatter.FormatReferenceTime(Sector.CueOut - Sector.CueIn, 0, true);
					m_durationLabel.Visibility = ViewStates.Visible;

					m_replayButton.Visibility = ViewStates.Visible;
					m_replayButton.Enabled = true;

					m_editButton.Visibility = ViewStates.Invisible;
					m_editButton.Enabled = false;
				}
				else
				{
					m_durationLabel.Visibility = ViewStates.Invisible;

					m_replayButton.Visibility = ViewStates.Invisible;
					m_replayButton.Enabled = false;

					m_editButton.Visibility = m_isEditable ? ViewStates.Visible : ViewStates.Invisible;
					m_editButton.Enabled = m_isEditable;
				}

				m_deleteButton.Visibility = m_isEditable ? ViewStates.Visible : ViewStates.Invisible;
				m_deleteButton.Enabled = m_isEditable;

				// If no button is visible, the whole row is set to Gone so it takes no space.
				// Buttons marked Invisible inside a visible row still keep their space.
				if (m_replayButton.Visibility != ViewStates.Visible &&
				    m_editButton.Visibility != ViewStates.Visible &&
				    m_deleteButton.Visibility != ViewStates.Visible)
				{
					m_buttonsCell.Visibility = ViewStates.Gone;
				}
				else
				{
					m_buttonsCell.Visibility = ViewStates.Visible;
				}
			}
			else
			{
				// Only the unselected branch resets the background here. The selected highlight is
				// set by OnCellSelected.
				SetBackgroundColor(this.BackgroundColor());

				m_durationLabel.Visibility = ViewStates.Invisible;

				m_replayButton.Visibility = ViewStates.Invisible;
				m_replayButton.Enabled = false;

				m_editButton.Visibility = ViewStates.Invisible;
				m_editButton.Enabled = false;

				m_deleteButton.Visibility = ViewStates.Invisible;
				m_deleteButton.Enabled = false;

				m_buttonsCell.Visibility = ViewStates.Gone;
			}

			if (Sector.IsPlayable)
			{
				m_disablerView.Visibility = ViewStates.Gone;
			}
			else
			{
				// Non-playable items are covered by the cell's background colour at alpha 127 of
				// 255, which dims the row.
				m_disablerView.Visibility = ViewStates.Visible;

				var bgcol = this.BackgroundColor();
				bgcol.A = 127;
				m_disablerView.SetBackgroundColor(bgcol);
			}
		}

		/// <summary>
		/// Each button's Click goes to an EventProxy that holds this cell. The proxy forwards to a
		/// static handler that receives the cell as sender and calls the instance method.
		/// </summary>
		protected void InitEventHandlers()
		{
			base.InitEventHandlers();

			if (m_editButton != null)
			{
				var proxy = new EventProxy<MatchNavigatorSegmentItemView, EventArgs>(this);
				proxy.Handle = OnEditButtonClicked;
				m_editButton.Click += proxy.HandleEvent;
			}
			if (m_deleteButton != null)
			{
				var proxy = new EventProxy<MatchNavigatorSegmentItemView, EventArgs>(this);
				proxy.Handle = OnDeleteButtonClicked;
				m_deleteButton.Click += proxy.HandleEvent;
			}
		}

		static void OnEditButtonClicked(MatchNavigatorSegmentItemView sender, object s, EventArgs args)
		{
			// A null cell from the proxy is ignored.
			if (sender != null)
			{
				sender.OnEditButtonClicked(s, args);
			}
		}

		public void OnEditButtonClicked (object sender, EventArgs e)
		{
			if (m_presenterItem == null)
			{
				return;
			}

			var cmd = PresenterCommands.EnterEditKeyPositionCommand as RoutedCommand;
			// The routed command receives the presenter item as its parameter and this cell as its
			// target.
			cmd.Execute(m_presenterItem, this);
		}

		static void OnDeleteButtonClicked(MatchNavigatorSegmentItemView sender, object s, EventArgs args)
		{
			if (sender != null)
			{
				sender.OnDeleteButtonClicked(s, args);
			}
		}

		/// <summary>
		/// Confirm returns its answer as a bool, so it runs on a new thread rather than the UI
		/// thread. The command and the status-bar call are then queued back onto the dispatcher.
		/// The status bar is hidden whether the user confirms or cancels.
		/// </summary>
		public void OnDeleteButtonClicked (object sender, EventArgs e)
		{
			if (m_presenterItem == null)
			{
				return;
			}

			var item = m_presenterItem;
			var dlo = new Thread (() =>
				{
					if (Renmevik.ViewModel.ViewModelBase.SystemUIHandlerStatic.LocalShellHandler.Confirm(EasyCaptureStrings.IDS_DELETE_ITEM, EasyCaptureStrings.IDS_CONFIRM_DELETE_SEGMENT, EasyCaptureStrings.IDS_DELETE, EasyCaptureStrings.IDS_CANCEL))
					{
						// Uses the item captured when the dialog opened, so a recycled cell
						// still deletes the moment the user confirmed.
						ExtendedDispatcher.Dispatcher.BeginInvoke ((Action)(()=> {
							var cmd = PresenterCommands.DeleteSegmentCommand;
							cmd.Execute(item, this);
						}));
					}
					ExtendedDispatcher.Dispatcher.BeginInvoke ((Action)(()=> {
						Context.HideStatusBar();
					}));
				});
			dlo.Start ();
		}

		public override void OnCellSelected(bool selected)
		{
			// The selected argument is not read. The work depends on the sector and on the view
			// model's current selection.
			if (m_presenterItem == null || m_presenterItemViewModel == null)
			{
				return;
			}

			// A missing or non-playable sector only shows an OK-only warning and returns, so the
			// item is not presented.
			if (Sector == null || Sector.IsPlayable == false)
			{
				ExtendedDispatcher.Dispatcher.BeginInvoke ((Action)(()=> {
					Renmevik.ViewModel.ViewModelBase.SystemUIHandlerStatic.LocalShellHandler.Confirm(null, EasyCaptureStrings.IDS_WARNING_MSG_PLAYLISTITEM_NONPLAYABLE, EasyCaptureStrings.IDS_OK, null, (bool ok) => {
						Context.HideStatusBar();
					});
				}));
				return;
			}	

			// When the item is already selected, nothing happens. Otherwise the highlight is
			// applied at once and the replay is queued on the dispatcher.
			if (m_presenterItemViewModel.IsSelected == false)
			{
				SetBackgroundColor(this.SelectedForegroundColor());

				ExtendedDispatcher.Dispatcher.BeginInvoke ((Action)(()=> {
					ReplayPresenterItem();
				}));
			}
		}

		protected override void ReplayPresenterItem()
		{
			var cmd = PresenterCommands.PresentSegmentCommand;

			// The segment is presented in RepeatThenNormal mode through PresentSegmentCommand,
			// with this view as the command target.
			var playMode = Renmevik.ViewModel.Media.PlayModeEnum.RepeatThenNormal;

			cmd.Execute(new PresentCommandParameter(m_presenterItem, playMode, false), this);
		}
	}
}
