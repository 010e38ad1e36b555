/*
 * A frame layout that inflates the playback-controls layout and binds its buttons, timeline and
 * jog wheel to two view models. The video-player model supplies play state, rate, position,
 * sections and live status. The controls model supplies which buttons exist, the toolbar state and
 * the timeline heights. Setting either model unsubscribes the previous one, subscribes to
 * PropertyChanged and pushes the current state into the views, after which the change handlers
 * refresh only the affected pieces. Clicks either change the video-player model directly (rate,
 * jumps, view selection) or raise requests on the controls model, and are wired only after
 * RegisterUIEventHandlers(true).
 */
using System;
using System.ComponentModel;

using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Android.Graphics.Drawables;
using Android.Util;

using Renmevik.Common;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Tagger;
using Renmevik.ViewModel.Media;


namespace Renmevik.Application.EasyCapture
{
	/// <summary>
	/// The playback controls that are shown in the EasyCapture app for Android.
	/// </summary>
	public class PlaybackControlsView : FrameLayout
	{
		/// <summary>
		/// Both models stay null until assigned through their properties, and most update methods
		/// return early while a model they need is null.
		/// </summary>
		IVideoPlayerViewModel m_videoPlayerViewModel;
		IPlaybackControlsViewModel m_playbackControlsViewModel;

		View m_containerView;
		View m_toolbarView;
		ImageButton m_togglePlayPauseButton, m_togglePlaybackRateButton;
		ImageButton m_jumpNegativeButton, m_jumpPositiveButton;
		ImageButton m_liveButton;
		TimelineView m_timelineView;
		CompositionJogWheel m_jogWheel;
		FrameLayout m_videoPositionContainerView;
		TextView m_videoPositionLabel;
		ImageButton m_sectorEditorButton, m_addEventButton;
		LinearLayout m_multiViewButtonsContainerView;
		/// <summary>
		/// Four fixed slots filled from the layout; UpdateMultiViewButtons pairs slot k with
		/// drawables 2k and 2k+1.
		/// </summary>
		ImageButton[] m_multiViewButtons = new ImageButton[4];

		/// <summary>
		/// Together these make UpdateLiveButton set the live image on its first full run and
		/// afterwards only when IsLive changes value.
		/// </summary>
		bool m_liveButtonFirstTime = true;
		bool m_liveButtonIsLive = true;

		public PlaybackControlsView(Context context)
			: base(context)
		{
			Initialize(context);
		}

		public PlaybackControlsView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			Initialize(context);
		}

		public PlaybackControlsView(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{
			Initialize(context);
		}

		/// <summary>
		/// Runtime constructor for wrapping an existing Java object; it skips Initialize, so the
		/// child view fields stay null on this path.
		/// </summary>
		protected PlaybackControlsView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		void Initialize(Context context)
		{
			var inflater = LayoutInflater.From(context);
			// Inflated without a parent, so the XML root's layout attributes are not resolved
			// against this view before AddView attaches it.
			var v = inflater.Inflate(Resource.Layout.PlaybackControlsView, null, false);
			AddView(v);

			// Each lookup relies on the layout defining that id; the later unguarded uses of these
			// fields need them non-null.
			m_containerView = v.FindViewById<View>(Resource.Id.ViewContainer);
			m_toolbarView = v.FindViewById<View>(Resource.Id.Toolbar);
			m_togglePlayPauseButton = v.FindViewById<ImageButton>(Resource.Id.TogglePlayPauseButton);
			m_togglePlaybackRateButton = v.FindViewById<ImageButton>(Resource.Id.TogglePlaybackRateButton);
			m_jumpNegativeButton = v.FindViewById<ImageButton>(Resource.Id.JumpNegativeButton);
			m_jumpPositiveButton = v.FindViewById<ImageButton>(Resource.Id.JumpPositiveButton);
			m_liveButton = v.FindViewById<ImageButton>(Resource.Id.LiveButton);
			m_sectorEditorButton = v.FindViewById<ImageButton>(Resource.Id.SectorEditorButton);
			m_addEventButton = v.FindViewById<ImageButton>(Resource.Id.AddEventButton);
			m_timelineView = v.FindViewById<TimelineView>(Resource.Id.TimelineView);
			m_jogWheel = v.FindViewById<CompositionJogWheel>(Resource.Id.JogWheel);
			m_videoPositionContainerView = v.FindViewById<FrameLayout>(Resource.Id.FramePositionContainer);
			m_videoPositionLabel = v.FindViewById<TextView>(Resource.Id.FramePositionLabel);
			m_multiViewButtonsContainerView = v.FindViewById<LinearLayout>(Resource.Id.MultiViewContainer);

			m_multiViewButtons[0] = v.FindViewById<ImageButton>(Resource.Id.MultiViewButton1);
			m_multiViewButtons[1] = v.FindViewById<ImageButton>(Resource.Id.MultiViewButton2);
			m_multiViewButtons[2] = v.FindViewById<ImageButton>(Resource.Id.MultiViewButton3);
			m_multiViewButtons[3] = v.FindViewById<ImageButton>(Resource.Id.MultiViewButton4);

			m_jogWheel.DelayMS = 0;

			// The timeline is created once here, before either setter hands it a view model.
			m_timelineView.Create();
		}

		/// <summary>
		/// Gets and sets the <see cref="IVideoPlayerViewModel"/> of this view.
		/// </summary>
		public IVideoPlayerViewModel VideoPlayerViewModel
		{
			// Only this class reads the getter; it returns the same object as the field.
			private get
			{
				return m_videoPlayerViewModel;
			}
			set
			{
				// Detach from the old model first, so its notifications no longer reach this view
				// and the children drop their reference.
				if (m_videoPlayerViewModel != null)
				{
					m_videoPlayerViewModel.PropertyChanged -= VideoPlayerViewModel_PropertyChanged;
					m_jogWheel.VideoPlayerViewModel = null;
					m_timelineView.VideoPlayerViewModel = null;
				}

				m_videoPlayerViewModel = value;

				if (m_videoPlayerViewModel != null)
				{
					m_videoPlayerViewModel.PropertyChanged += VideoPlayerViewModel_PropertyChanged;
					// Relative cue points are computed before the state is pushed into the views
					// and before the jog wheel and timeline receive the model.
					UpdateTimelineViewModelList();
					ViewModelToView();
					m_jogWheel.VideoPlayerViewModel = m_videoPlayerViewModel;
					m_timelineView.VideoPlayerViewModel = m_videoPlayerViewModel;
				}
			}
		}

		/// <summary>
		/// Gets and sets the <see cref="IPlaybackControlsViewModel"/> of this view.
		/// </summary>
		public Renmevik.ViewModel.Tagger.IPlaybackControlsViewModel PlaybackControlsViewModel
		{
			get
			{
				return m_playbackControlsViewModel;
			}
			set
			{
				if (m_playbackControlsViewModel != null)
				{
					m_playbackControlsViewModel.PropertyChanged -= PlaybackControlsViewModel_PropertyChanged;
					m_timelineView.PlaybackControlsViewModel = null;
				}

				m_playbackControlsViewModel = value;

				if (m_playbackControlsViewModel != null)
				{
					m_playbackControlsViewModel.PropertyChanged += PlaybackControlsViewModel_PropertyChanged;
					// Heights are stored in pixels, computed as one point in pixels times a point
					// size; if one point is 2 pixels, the toolbar becomes 84, the timecode 48 and
					// the thin timeline 6.
					float pixels = UIHelper.PointsToPixels(Context, 1);
					m_playbackControlsViewModel.StaticToolbarHeight = pixels * 42;
					m_playbackControlsViewModel.StaticTimecodeHeight = pixels * 24;
					m_playbackControlsViewModel.StaticThinTimelineHeight = pixels * 3;
					m_playbackControlsViewModel.StaticLargeTimelineHeight = pixels * TimelineView.LARGE_TIMELINE_HEIGHT;

					// The timeline gets the model before UpdateTimeline, which reads
					// DynamicTimelineHeight from the controls model.
					m_timelineView.PlaybackControlsViewModel = m_playbackControlsViewModel;
					ViewModelToView();
					UpdateTimeline();
				}
			}
		}

		/// <summary>
		/// Pure pass-through to the timeline; nothing is stored in this view.
		/// </summary>
		public IFilterStatsViewModel FilterStatsViewModel
		{
			get
			{
				return m_timelineView.FilterStatsViewModel;
			}
			set
			{
				m_timelineView.FilterStatsViewModel = value;
			}
		}

		/// <summary>
		/// Registers all required UI event handlers.
		/// </summary>
		public void RegisterUIEventHandlers(bool register)
		{
			// C# event += does not deduplicate, so calling with true twice makes each click run
			// twice; calls with true and false should alternate.
			if (register)
			{
				m_togglePlayPauseButton.Click += TogglePlayPauseButton_Click;
				m_togglePlaybackRateButton.Click += TogglePlaybackRateButton_Click;
				m_sectorEditorButton.Click += SectorEditorButton_Click;
				m_addEventButton.Click += AddEventButton_Click;
				m_jumpNegativeButton.Click += JumpNegativeButton_Click;
				m_jumpPositiveButton.Click += JumpPositiveButton_Click;
				m_liveButton.Click += LiveButton_Click;
			}
			else
			{
				m_togglePlayPauseButton.Click -= TogglePlayPauseButton_Click;
				m_togglePlaybackRateButton.Click -= TogglePlaybackRateButton_Click;
				m_sectorEditorButton.Click -= SectorEditorButton_Click;
				m_addEventButton.Click -= AddEventButton_Click;
				m_jumpNegativeButton.Click -= JumpNegativeButton_Click;
				m_jumpPositiveButton.Click -= JumpPositiveButton_Click;
				m_liveButton.Click -= LiveButton_Click;
			}

			// Multi-view buttons are null-checked and share one handler, which tells them apart by
			// comparing the sender with each slot.
			for (int i = 0; i < m_multiViewButtons.Length; i++)
			{
				var button = m_multiViewButtons[i];
				if (button != null)
				{
					if (register)
					{
						button.Click += MultiViewButton_Click;
					}
					else
					{
						button.Click -= MultiViewButton_Click;
					}
				}
			}

			// The jog wheel is registered or unregistered along with the buttons, so one call
			// covers every input on this control.
			if (m_jogWheel != null)
			{
				m_jogWheel.RegisterUIEventHandlers(register);
			}
		}

		/// <summary>
		/// Enables/disables the view.
		/// </summary>
		public void Enable(bool enabled)
		{
			// UpdateSectorEditorButton sets Enabled itself, so the next model change that runs it
			// overrides the value set here for that button.
			m_timelineView.Enabled = enabled;
			m_jogWheel.Enabled = enabled;
			m_togglePlayPauseButton.Enabled = enabled;
			m_togglePlaybackRateButton.Enabled = enabled;
			m_sectorEditorButton.Enabled = enabled;
			m_liveButton.Enabled = enabled;
			m_jumpNegativeButton.Enabled = enabled;
			m_jumpPositiveButton.Enabled = enabled;
			for (int i = 0; i < m_multiViewButtons.Length; i++)
			{
				// No null check here, so all four multi-view slots must exist in the layout.
				m_multiViewButtons[i].Enabled = enabled;
			}
		}

		/// <summary>
		/// Updates the values of the TimelineSectionViewModel relative position and duration values.
		/// </summary>
		void UpdateTimelineViewModelList()
		{
			// Two passes: sum the durations, then lay the sections end to end on a 0 to 1 scale.
			// Durations 30, 10 and 60 give cue ranges 0 to 0.3, 0.3 to 0.4 and 0.4 to 1.0. With a
			// zero total the double divisions yield NaN instead of throwing.
			long totalDuration = 0;
			foreach (var section in m_videoPlayerViewModel.TimelineSectionViewModelList)
			{
				totalDuration += section.Duration;
			}

			long currentDuration = 0;
			foreach (var section in m_videoPlayerViewModel.TimelineSectionViewModelList)
			{
				section.RelativeCueIn = (double)currentDuration / totalDuration;
				currentDuration += section.Duration;
				section.RelativeCueOut = (double)currentDuration / totalDuration;
			}
		}

		/// <summary>
		/// Updates all user interface elements based on the current <see cref="IVideoPlayerViewModel"/>.
		/// </summary>
		void ViewModelToView()
		{
			// Called from both setters; each step checks the models it needs, so a partly bound
			// view is refreshed as far as possible.
			UpdateTogglePlayPauseButton();
			UpdateTogglePlaybackRateButton();
			UpdateSectorEditorButton();
			UpdatePlayhead();
			UpdateVideoPositionText();
			UpdateMultiViewButtons();
			UpdateLiveReplayButtons();
			UpdateLiveButton();
			UpdateAddEventButton();
		}

		/// <summary>
		/// Updates the TogglePlayPauseButton.
		/// </summary>
		void UpdateTogglePlayPauseButton()
		{
			if (m_videoPlayerViewModel == null || m_playbackControlsViewModel == null)
			{
				return;
			}

			Drawable drawable;
			// The button shows the pause image while playing and the play image otherwise.
			if (m_videoPlayerViewModel.IsPlaying)
			{
				drawable = UIHelper.GetDrawable(Context, Resource.Drawable.pause);
			}
			else
			{
				drawable = UIHelper.GetDrawable(Context, Resource.Drawable.play);
			}
			m_togglePlayPauseButton.SetImageDrawable(drawable);
		}

		/// <summary>
		/// Updates the TogglePlaybackRateButton.
		/// </summary>
		void UpdateTogglePlaybackRateButton()
		{
			if (m_videoPlayerViewModel == null || m_playbackControlsViewModel == null)
			{
				return;
			}

			Drawable drawable;
			// Exact comparisons hold for the values the rate button produces, since halving 1
			// gives exact doubles: 1 shows full, 0.5 shows half, and anything else, such as 0.25,
			// shows the third image.
			if (m_videoPlayerViewModel.PlaybackRate == 1)
			{
				drawable = UIHelper.GetDrawable(Context, Resource.Drawable.playrate_full);
			}
			else if (m_videoPlayerViewModel.PlaybackRate == 0.5)
			{
				drawable = UIHelper.GetDrawable(Context, Resource.Drawable.playrate_half);
			}
			else
			{
				drawable = UIHelper.GetDrawable(Context, Resource.Drawable.playrate_audio);
			}
			m_togglePlaybackRateButton.SetImageDrawable(drawable);
		}

		/// <summary>
		/// Updates the SectorEditorButton.
		/// </summary>
		void UpdateSectorEditorButton()
		{
			if (m_playbackControlsViewModel == null)
			{
				return;
			}

			// Invisible rather than Gone, so the button keeps its space and the other toolbar
			// items do not shift.
			if (!m_playbackControlsViewModel.IsEditable || !m_playbackControlsViewModel.HasSectorEditorButton)
			{
				m_sectorEditorButton.Visibility = ViewStates.Invisible;
				m_sectorEditorButton.Enabled = false;
			}
			else
			{
				m_sectorEditorButton.Visibility = ViewStates.Visible;
				m_sectorEditorButton.Enabled = true;
				Drawable drawable;
				// Collapse mode shows the hide image; every other mode shows the show image.
				if (m_playbackControlsViewModel.SectorEditorButtonDisplayMode == SectorEditorButtonDisplayMode.Collapse)
				{
					drawable = UIHelper.GetDrawable(Context, Resource.Drawable.toolbar_hide);
				}
				else
				{
					drawable = UIHelper.GetDrawable(Context, Resource.Drawable.toolbar_show);
				}
				m_sectorEditorButton.SetImageDrawable(drawable);
			}
		}

		/// <summary>
		/// Updates the add event button.
		/// </summary>
		void UpdateAddEventButton()
		{
			// Returns early until the video-player model is activated, so the
			// CurrentSection/IsActivated notification is what first applies the state.
			if (m_videoPlayerViewModel == null || !m_videoPlayerViewModel.IsActivated)
			{
				return;
			}

			if (m_playbackControlsViewModel == null || !m_playbackControlsViewModel.HasAddEventButton)
			{
				return;
			}

			// Adding an event is allowed only while no special sector is set; the disabled state
			// is shown at 30% opacity.
			bool enabled = m_videoPlayerViewModel.SpecialSector == null;
			m_addEventButton.Enabled = enabled;
			m_addEventButton.Alpha = enabled ? 1 : 0.3f;
		}

		/// <summary>
		/// Updates the playhead position in the TimelineViews.
		/// </summary>
		public void UpdatePlayhead()
		{
			if (m_videoPlayerViewModel == null)
			{
				return;
			}

			// Skipped while SectionDuration is zero, so neither the timeline playhead nor the
			// label changes for a zero-length section.
			if (m_videoPlayerViewModel.SectionDuration != 0)
			{
				var playheadPosition = (float)m_videoPlayerViewModel.RelativeVideoPosition;
				// The timeline reads the position from the model it holds, so nothing is passed
				// in.
				m_timelineView.UpdatePlayhead();
				UpdateVideoPositionText();
			}
		}

		/// <summary>
		/// Updates the timeline (Large and Small).
		/// </summary>
		void UpdateTimeline()
		{
			// The as-cast yields null unless the timeline's parent gives it LinearLayout
			// parameters; reassigning LayoutParameters makes the new height take effect.
			var largeColorTimelineLayoutParams = m_timelineView.LayoutParameters as LinearLayout.LayoutParams;
			largeColorTimelineLayoutParams.Height = (int)(m_playbackControlsViewModel.DynamicTimelineHeight);
			m_timelineView.LayoutParameters = largeColorTimelineLayoutParams;
		}

		/// <summary>
		/// Updates the toolbar.
		/// </summary>
		void UpdateToolbar()
		{
			// Collapsed: the container moves down by the toolbar height. With a 100-pixel play
			// button and an 80-pixel sector button, Show mode shifts the multi-view row left by
			// 180, while Collapse mode shifts it by 100 and also drops the sector button by the
			// toolbar height.
			if (!m_playbackControlsViewModel.IsToolbarExpanded)
			{
				float toolbarHeight = m_playbackControlsViewModel.StaticToolbarHeight;
				m_containerView.TranslationY = toolbarHeight;

				float diffX = m_togglePlayPauseButton.Width;
				if (m_playbackControlsViewModel.SectorEditorButtonDisplayMode == SectorEditorButtonDisplayMode.Collapse)
				{
					m_sectorEditorButton.TranslationY = toolbarHeight;
				}
				else
				{
					m_sectorEditorButton.TranslationY = 0;
					diffX += m_sectorEditorButton.Width;
				}
				// The position label moves right by the play button width, and the multi-view row
				// moves left by diffX (negative X).
				m_videoPositionContainerView.TranslationX = m_togglePlayPauseButton.Width;
				m_multiViewButtonsContainerView.TranslationX = -diffX;
			}
			else
			{
				// Expanded: every offset goes back to zero, including the multi-view row's
				// vertical one.
				m_containerView.TranslationY = 0;
				m_sectorEditorButton.TranslationY = 0;

				m_videoPositionContainerView.TranslationX = 0;
				m_multiViewButtonsContainerView.TranslationX = 0;
				m_multiViewButtonsContainerView.TranslationY = 0;
			}
		}

		/// <summary>
		/// Update the text representation of the current HD time.
		/// </summary>
		void UpdateVideoPositionText(double newRelativePosition)
		{
			// Figure out what accuracy we need.
			int accuracy = 2;
			// Fewer decimals for longer sections: 3600 seconds or more gives accuracy 0, 600 or
			// more gives 1, and shorter gives 2, so a 2700-second section uses 1.
			double duration = TimeConversion.ReferenceTimeToSeconds(m_videoPlayerViewModel.SectionDuration);
			if (duration >= 3600)
			{
				accuracy = 0;
			}
			else if (duration >= 600)
			{
				accuracy = 1;
			}

			// Scales a 0 to 1 position by the section length, so 0.25 of a section yields a
			// quarter of its reference time. Needs the video-player model set, as there is no null
			// check here.
			long videoPatternPosition = (long)(newRelativePosition * m_videoPlayerViewModel.SectionDuration);
			m_videoPositionLabel.Text = DataFormatter.FormatReferenceTime(videoPatternPosition, accuracy, false);
		}

		/// <summary>
		/// Update the text representation of the current HD time.
		/// </summary>
		void UpdateVideoPositionText()
		{
			if (m_videoPlayerViewModel == null)
			{
				return;
			}

			// Figure out what accuracy we need.
			int accuracy = 2;
			double duration = TimeConversion.ReferenceTimeToSeconds(m_videoPlayerViewModel.SectionDuration);
			if (duration >= 3600)
			{
				accuracy = 0;
			}
			else if (duration >= 600)
			{
				accuracy = 1;
			}

			// Uses the model's own field position rather than a relative value; the accuracy rule
			// matches the overload above.
			long videoPatternPosition = m_videoPlayerViewModel.VideoFieldPosition;
			m_videoPositionLabel.Text = DataFormatter.FormatReferenceTime(videoPatternPosition, accuracy, false);
		}

		void SetImageDrawable(ImageButton button, int rc1, int rc2, bool b)
		{
		}

		/// <summary>
		/// Updates the multiview buttons drawables.
		/// </summary>
		void UpdateMultiViewButtons()
		{
			// Needs the whole chain down to the video player plus the controls model; otherwise
			// the buttons keep their previous images.
			if (m_videoPlayerViewModel == null || m_videoPlayerViewModel.VideoPlayerInterfaceProvider == null || m_videoPlayerViewModel.VideoPlayerInterfaceProvider.VideoPlayer == null ||
				m_playbackControlsViewModel == null)
				return;

			// Two images per slot: the even entry is the normal image and the odd entry the
			// selected one.
			int[] multiViewButtonsDrawableList = new int[]
			{
				Resource.Drawable.button_multiview1A,
				Resource.Drawable.button_multiview1B,
				Resource.Drawable.button_multiview2A,
				Resource.Drawable.button_multiview2B,
				Resource.Drawable.button_multiview3A,
				Resource.Drawable.button_multiview3B,
				Resource.Drawable.button_multiview4A,
				Resource.Drawable.button_multiview4B
			};

			var availableSectionViews = VideoPlayerViewModel.AvailableSectionViews;
			// With fewer than two section views there is nothing to choose between, so the whole
			// row is hidden.
			if (availableSectionViews.Length < 2)
			{
				m_multiViewButtonsContainerView.Visibility = ViewStates.Gone;
				return;
			}

			m_multiViewButtonsContainerView.Visibility = ViewStates.Visible;
			int currentViewIndex = m_videoPlayerViewModel.GetEnabledViewIndex(m_videoPlayerViewModel.CurrentSection);

			for (int k = 0; k < m_multiViewButtons.Length; k++)
			{
				bool enabled = false;
				int index = -1;
				// Slots past the available count are hidden and disabled. With available views [0,
				// 2] and current view 2, slot 0 gets image 1A, slot 1 gets 2B, and slots 2 and 3
				// are hidden.
				if (k < availableSectionViews.Length)
				{
					enabled = true;
					index = availableSectionViews[k];
				}
				m_multiViewButtons[k].Visibility = (enabled ? ViewStates.Visible : ViewStates.Gone);
				m_multiViewButtons[k].Enabled = enabled;
				m_multiViewButtons[k].SetImageDrawable(UIHelper.GetDrawable(Context, (index == currentViewIndex ? multiViewButtonsDrawableList[k * 2 + 1] : multiViewButtonsDrawableList[k * 2])));
			}
		}

		/// <summary>
		/// Updates the live / replay buttons visibility.
		/// </summary>
		public void UpdateLiveReplayButtons()
		{
			var vm = m_playbackControlsViewModel;
			// A null controls model hides all four of these buttons.
			m_addEventButton.Visibility = vm != null && vm.HasAddEventButton ? ViewStates.Visible : ViewStates.Gone;
			m_liveButton.Visibility = vm != null && vm.HasLiveButton ? ViewStates.Visible : ViewStates.Gone;
			m_jumpNegativeButton.Visibility = vm != null && vm.HasJumpNegativeButton ? ViewStates.Visible : ViewStates.Gone;
			m_jumpPositiveButton.Visibility = vm != null && vm.HasJumpPositiveButton ? ViewStates.Visible : ViewStates.Gone;
		}

		/// <summary>
		/// Updates the live button.
		/// </summary>
		void UpdateLiveButton()
		{
			if (m_videoPlayerViewModel == null || !m_videoPlayerViewModel.IsActivated)
			{
				return;
			}

			if (m_playbackControlsViewModel == null || !m_playbackControlsViewModel.HasLiveButton)
			{
				return;
			}

			bool isLive = m_videoPlayerViewModel.IsLive;
			// Redraws only on the first run or when IsLive differs from the last applied value.
			if ((m_liveButtonFirstTime || (isLive != m_liveButtonIsLive)))
			{
				m_liveButton.SetImageDrawable(UIHelper.GetDrawable(Context, (isLive ? Resource.Drawable.button_live1 : Resource.Drawable.button_live2)));
				m_liveButtonFirstTime = false;
				m_liveButtonIsLive = isLive;
			}
		}

		void TogglePlayPauseButton_Click(object sender, EventArgs e)
		{
			// Only raises a request, and the icon updates later on the PlayPauseState
			// notification; both models must be set.
			if (m_videoPlayerViewModel.CanTogglePlayPause)
			{
				m_playbackControlsViewModel.RaiseTogglePlayPauseRequested();
			}
		}

		void TogglePlaybackRateButton_Click(object sender, EventArgs e)
		{
			// Cycles by halving and wraps below 0.25: 1 to 0.5 to 0.25, then 0.125 resets to 1. A
			// start rate of 0.4 gives 0.2, which also resets to 1.
			double rate = m_videoPlayerViewModel.PlaybackRate / 2;
			if (rate < 0.25d)
			{
				rate = 1;
			}

			m_videoPlayerViewModel.PlaybackRate = rate;
		}

		void SectorEditorButton_Click(object sender, EventArgs e)
		{
			// Raises the request on the controls model; any handling happens in its subscribers.
			m_playbackControlsViewModel.RaiseOpenSectorEditorRequested();
		}

		void AddEventButton_Click(object sender, EventArgs e)
		{
			// Same request pattern for adding an event; the button is disabled while a special
			// sector is set.
			m_playbackControlsViewModel.RaiseAddEventRequested();
		}

		void JumpNegativeButton_Click(object sender, EventArgs e)
		{
			if ((m_videoPlayerViewModel != null) && (m_playbackControlsViewModel != null))
			{
				// The seconds value is negated here, so a positive JumpNegativeSecs jumps
				// backwards within the current section.
				m_videoPlayerViewModel.JumpInCurrentSection(TimeConversion.SecondsToReferenceTime(-m_playbackControlsViewModel.JumpNegativeSecs), m_videoPlayerViewModel.LiveOffset, PlayModeEnum.Reference);
			}
		}

		void JumpPositiveButton_Click(object sender, EventArgs e)
		{
			if ((m_videoPlayerViewModel != null) && (m_playbackControlsViewModel != null))
			{
				// Same call with the unnegated value; both jumps pass the model's LiveOffset
				// along.
				m_videoPlayerViewModel.JumpInCurrentSection(TimeConversion.SecondsToReferenceTime(m_playbackControlsViewModel.JumpPositiveSecs), m_videoPlayerViewModel.LiveOffset, PlayModeEnum.Reference);
			}
		}

		void LiveButton_Click(object sender, EventArgs e)
		{
			if (m_playbackControlsViewModel != null)
			{
				// Raises a request only; the live image changes later through the IsLive
				// notification.
				m_playbackControlsViewModel.RaiseJumpToLiveRequested();
			}
		}

		void MultiViewButton_Click(object sender, EventArgs e)
		{
			// Finds the slot by reference equality with the sender and maps it through
			// AvailableSectionViews to a section view index.
			for (int i = 0; i < m_multiViewButtons.Length; i++)
			{
				var button = m_multiViewButtons[i];
				if (button == sender)
				{
					var availableSectionViews = VideoPlayerViewModel.AvailableSectionViews;
					if (i < availableSectionViews.Length)
					{
						int index = availableSectionViews[i];
						// Sets the selection and redraws the images at once, without waiting for
						// the EnabledSectionViewIndex notification.
						m_videoPlayerViewModel.EnabledSectionViewIndex = index;
						UpdateMultiViewButtons();
						return;
					}
					try
					{
						throw new System.Exception();
					}
					catch (System.Exception) { }
					break;
				}
			}
		}

		void VideoPlayerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// One branch per notification, matched by name, so a property name without a branch is
			// ignored.
			if (BindableObject.IsProperty(sender, e, "VideoDuration"))
			{
				UpdatePlayhead();
			}
			else if (BindableObject.IsProperty(sender, e, "VideoPosition"))
			{
				UpdatePlayhead();
			}
			else if (BindableObject.IsProperty(sender, e, "IsLive"))
			{
				UpdateLiveButton();
			}
			else if (BindableObject.IsProperty(sender, e, "SpecialSector"))
			{
				UpdateAddEventButton();
			}
			else if (BindableObject.IsProperty(sender, e, "TimelineSectionViewModelList"))
			{
				// Only recomputes relative cue points; nothing is redrawn in this branch.
				UpdateTimelineViewModelList();
			}
			else if (BindableObject.IsProperty(sender, e, "CurrentSection") || BindableObject.IsProperty(sender, e, "IsActivated"))
			{
				UpdateMultiViewButtons();
				UpdateLiveButton();
				UpdateAddEventButton();
			}
			else if (BindableObject.IsProperty(sender, e, "PlayPauseState"))
			{
				UpdateTogglePlayPauseButton();
			}
			else if (BindableObject.IsProperty(sender, e, "PlaybackRate"))
			{
				UpdateTogglePlaybackRateButton();
			}
			else if (BindableObject.IsProperty(sender, e, "AvailableSectionViews"))
			{
				UpdateMultiViewButtons();
			}
			else if (BindableObject.IsProperty(sender, e, "EnabledSectionViewIndex"))
			{
				UpdateMultiViewButtons();
			}
		}

		void PlaybackControlsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Display mode affects both the image and the toolbar offsets, because diffX includes
			// the sector button width only outside Collapse mode.
			if (BindableObject.IsProperty(sender, e, "SectorEditorButtonDisplayMode"))
			{
				UpdateSectorEditorButton();
				UpdateToolbar();
			}
			else if (BindableObject.IsProperty(sender, e, "DynamicTimelineHeight"))
			{
				// The new height is applied first and the toolbar offsets are then recomputed.
				UpdateTimeline();
				UpdateToolbar();
			}
			else if (BindableObject.IsProperty(sender, e, "IsToolbarExpanded"))
			{
				UpdateToolbar();
			}
			else if (BindableObject.IsProperty(sender, e, "HasSectorEditorButton"))
			{
				UpdateSectorEditorButton();
			}
			else if (BindableObject.IsProperty(sender, e, "HasAddEventButton") ||
				BindableObject.IsProperty(sender, e, "HasLiveButton") ||
				BindableObject.IsProperty(sender, e, "HasJumpNegativeButton") ||
				BindableObject.IsProperty(sender, e, "HasJumpPositiveButton"))
			{
				// Any change to one of these four flags refreshes the visibility of all four
				// buttons at once.
				UpdateLiveReplayButtons();
			}
		}
	}
}
