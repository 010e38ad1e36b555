/*
 * Two settings screens share this code. The first shows a list fragment of IP capture sources and
 * lays a details pane over it in a second container: for viewing or editing an existing source,
 * for adding a new shared camera or RTSP feed, or for a tutorial. A non-null m_detailsFragment
 * marks that pane as open, and only one pane can be open at a time. Closing the pane saves edits
 * to an existing device and tells the list fragment to refresh. The second screen edits the shared
 * event button through a fragment and serves as its colour-selection client, using indexes into
 * one shared colour-tag array.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using Renmevik.Application.EasyCapture;

using Renmevik.Component.Media;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel.Tagger;
using Renmevik.Application.EasyCapture.PrefDialog;
using Renmevik.Application.EasyCaptureBase.Resources;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The listed configuration changes are handled by the activity itself, so rotation or keyboard
    /// changes do not recreate it and an open details pane survives them.
    /// </summary>
    [Activity (Label = "@string/ApplicationName", Theme = "@style/LiveReplayPreferenceTheme", WindowSoftInputMode = SoftInput.AdjustPan, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.KeyboardHidden | global::Android.Content.PM.ConfigChanges.Orientation, ResizeableActivity=true)]			
	public class LiveReplaySettingsActivity : AndroidX.AppCompat.App.AppCompatActivity
	{
		/// <summary>
		/// The list fragment; its events are subscribed in OnCreate and unsubscribed in OnDestroy,
		/// and it stays null when the layout has no settings container.
		/// </summary>
		private LiveReplaySettingsFragment m_liveReplaySettingsFragment;
		private Android.Widget.Button m_addCameraButton;
		/// <summary>
		/// The details pane currently shown; set by the three Open methods and cleared only by
		/// CloseDetails, which is how AreDetailsOpen knows a pane is up.
		/// </summary>
		private AndroidX.Preference.PreferenceFragmentCompat m_detailsFragment;
		/// <summary>
		/// The device being edited; null while adding a source or showing the tutorial, which sends
		/// CloseDetails down its add path instead of saving.
		/// </summary>
		private IIPCaptureDevice m_currentCaptureDevice;

		/// <summary>
		/// Opacity given to the add button while it is disabled; DetailsFragment_CanSaveChanged
		/// restores it to 1.
		/// </summary>
		private const float disabledAlpha = 0.6f;

		public LiveReplaySettingsActivity()
		{
		}

		/// <summary>
		/// Constructor the Xamarin runtime uses to wrap an existing Java instance.
		/// </summary>
		protected LiveReplaySettingsActivity(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			SetContentView(Resource.Layout.activity_settings);

			AndroidX.AppCompat.Widget.Toolbar toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar> (Resource.Id.toolbar);
			toolbar.SetTitleTextColor (AndroidX.Core.Content.ContextCompat.GetColor(this, Resource.Color.White));
			SetSupportActionBar (toolbar);
			
			SupportActionBar.Title = EasyCaptureStrings.IDS_SETTINGS_CAMERA;
			SupportActionBar.SetDisplayHomeAsUpEnabled (true);
			
			m_addCameraButton = FindViewById<Android.Widget.Button> (Resource.Id.addButton);
			m_addCameraButton.Text = EasyCaptureStrings.IDS_IPC_ADD;
			
			// The inspector view model is created lazily on the application-wide view model, so
			// later instances of this activity reuse the same one.
			var settings = ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel;
			
			if (settings.IPCameraInspectorViewModel == null)
			{
				settings.IPCameraInspectorViewModel = new IPCameraInspectorViewModelImp(((RenmevikExpressApplication)Application).ApplicationController.CaptureComponentFactory);
			}

			// When the layout lacks this container, no list fragment is set up and
			// m_liveReplaySettingsFragment stays null, which OnDestroy and CloseDetails check for.
			if (FindViewById(Resource.Id.settings_container) != null)
			{
				var fragment = SupportFragmentManager.FindFragmentById(Resource.Id.settings_container);
				
				bool mustAddFragment = false;
				
				// After recreation the fragment manager may already hold the list fragment, so it
				// is reused rather than added a second time; its properties and handlers are still
				// set again because this activity instance is new.
				if (fragment != null && fragment is LiveReplaySettingsFragment)
				{
					m_liveReplaySettingsFragment = fragment as LiveReplaySettingsFragment;
				}
				else
				{
					m_liveReplaySettingsFragment = new LiveReplaySettingsFragment();
					mustAddFragment = true;
				}
				
				m_liveReplaySettingsFragment.IPCameraInspectorViewModel = settings.IPCameraInspectorViewModel;
				m_liveReplaySettingsFragment.AllowAnyIPSource = settings.ApplicationConfiguration.AllowAnyIPSource;
				m_liveReplaySettingsFragment.SharedCameraTutorialRequested += LiveReplaySettingsFragment_SharedCameraTutorialRequested;
				m_liveReplaySettingsFragment.IPCaptureDeviceInfoRequested += LiveReplaySettingsFragment_IPCaptureDeviceInfoRequested;
				m_liveReplaySettingsFragment.IPCaptureDeviceAddRequested += LiveReplaySettingsFragment_IPCaptureDeviceAddRequested;
				
				if (mustAddFragment)
				{
					var fragTransaction = SupportFragmentManager.BeginTransaction();
					fragTransaction.Add(Resource.Id.settings_container, m_liveReplaySettingsFragment);
					fragTransaction.Commit();
				}
			}
		}
		
		/// <summary>
		/// An open pane is closed with false, which clears the container's views instead of
		/// committing a fragment transaction during teardown; then settings are saved and every
		/// handler is detached before the reference is dropped.
		/// </summary>
		protected override void OnDestroy()
		{
			if (AreDetailsOpen())
			{
				CloseDetails(false);
			}
			if (m_liveReplaySettingsFragment != null)
			{
				m_liveReplaySettingsFragment.SaveSettings();
				m_liveReplaySettingsFragment.SharedCameraTutorialRequested -= LiveReplaySettingsFragment_SharedCameraTutorialRequested;
				m_liveReplaySettingsFragment.IPCaptureDeviceInfoRequested -= LiveReplaySettingsFragment_IPCaptureDeviceInfoRequested;
				m_liveReplaySettingsFragment.IPCaptureDeviceAddRequested -= LiveReplaySettingsFragment_IPCaptureDeviceAddRequested;
				
				m_liveReplaySettingsFragment.IPCameraInspectorViewModel = null;
				
				m_liveReplaySettingsFragment = null;
			}
			
			base.OnDestroy();
		}

		protected override void OnResume()
		{
			base.OnResume();

			// Attached here and detached in OnPause so each resume adds exactly one handler.
			m_addCameraButton.Click += this.AddCameraButton_Click;

			((RenmevikExpressApplication)Application).SendGoogleAnalyticsPageView(Renmevik.Common.Statistics.StatisticsTrackingEventPage.ApplicationSettingsPopup.ToString());
		}
		
		protected override void OnPause()
		{
			base.OnPause();
			
			m_addCameraButton.Click -= this.AddCameraButton_Click;
		}
		
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			int id = item.ItemId;
			
			// Up navigation closes an open details pane first and finishes only when none is open;
			// true marks the item as handled.
			if (Android.Resource.Id.Home == id)
			{
				if (AreDetailsOpen())
				{
					CloseDetails(true);
				}
				else
				{
					Finish();
				}
				
				return true;
			}
			
			return base.OnOptionsItemSelected(item);
		}
		
		public override void OnBackPressed()
		{
			// Back follows the same rule as the Up button: it closes the pane first, and
			// CloseDetails may keep the pane open if an edited device cannot be saved.
			if (AreDetailsOpen())
			{
				CloseDetails(true);
				return;
			}
			
			base.OnBackPressed();
		}
		
		/// <summary>
		/// The button is visible only in add mode, so the details pane is an add form here; nothing
		/// happens until it can save, and afterwards CloseDetails takes the null-device path and
		/// skips a second save.
		/// </summary>
		private void AddCameraButton_Click(object sender, System.EventArgs e)
		{
			var details = m_detailsFragment as IDetailsFragment;
			if (!details.CanSave())
			{
				return;
			}
			
			details.AddNewCameraAndSave ();
			
			CloseDetails (true);
		}
		
		private void LiveReplaySettingsFragment_SharedCameraTutorialRequested ()
		{
			OpenSharedCameraTutorial ();
		}
		
		private void LiveReplaySettingsFragment_IPCaptureDeviceInfoRequested (Renmevik.Component.Media.IIPCaptureDevice ipDevice)
		{
			OpenDetails (ipDevice);
		}
		
		private void LiveReplaySettingsFragment_IPCaptureDeviceAddRequested(IPCaptureDeviceType type)
		{
			OpenDetailsForAdding (type);
		}
		
		private bool AreDetailsOpen ()
		{
			return (m_detailsFragment != null);
		}
		
		/// <summary>
		/// The Open methods share one pattern: refuse while a pane is open, clear and show the
		/// container, set the fragment and title, then add it.
		/// </summary>
		private void OpenSharedCameraTutorial ()
		{
			if (AreDetailsOpen())
			{
				return;
			}
			
			var detailsContainer = FindViewById<ViewGroup> (Resource.Id.ip_settings_container);
			detailsContainer.RemoveAllViews ();
			detailsContainer.Visibility = ViewStates.Visible;
			// The tutorial uses the theme background, while the details panes use a white
			// background.
			detailsContainer.SetBackgroundColor (UIHelper.GetThemeBackgroundColor (this));
			
			m_detailsFragment = new SharedCameraTutorialFragment ();
			m_currentCaptureDevice = null;
			
			SupportActionBar.Title = EasyCaptureStrings.IDS_SHAREDCAMERA_FOOTER;
			
			var fragTransaction = SupportFragmentManager.BeginTransaction ();
			fragTransaction.Add (Resource.Id.ip_settings_container, m_detailsFragment);
			fragTransaction.Commit ();
			
			m_addCameraButton.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Opens an empty form: CaptureDevice null tells the fragment it edits a new entry, and the
		/// add button starts disabled and dimmed until CanSaveChanged reports valid input.
		/// </summary>
		private void OpenDetailsForAdding(IPCaptureDeviceType type)
		{
			if (AreDetailsOpen())
			{
				return;
			}
			
			var settings = ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel;

			var detailsContainer = FindViewById<ViewGroup> (Resource.Id.ip_settings_container);
			detailsContainer.RemoveAllViews ();
			detailsContainer.Visibility = ViewStates.Visible;
			detailsContainer.SetBackgroundColor (UIHelper.GetColor(this, Resource.Color.RENMEVIKWHITE));
			
			// Only the shared camera and RTSP types get a fragment here; any other type throws
			// before the container receives a fragment.
			if (type == IPCaptureDeviceType.SharedCamera)
			{
				var fragment = new SharedCameraDetailsFragment();
				fragment.IPCameraInspectorViewModel = settings.IPCameraInspectorViewModel;
				fragment.CaptureDevice = null;
				m_detailsFragment = fragment;
				SupportActionBar.Title = EasyCaptureStrings.IDS_SHAREDCAMERA_MANUAL_EDITION;
			}
			else if (type == IPCaptureDeviceType.Camera)
			{
				throw new NotImplementedException(); // not supported yet
			}
			else if (type == IPCaptureDeviceType.RTSPCamera)
			{
				var fragment = new RTSPFeedDetailsFragment ();
				fragment.IPCameraInspectorViewModel = settings.IPCameraInspectorViewModel;
				fragment.CaptureDevice = null;
				m_detailsFragment = fragment;
				var caption = EasyCaptureStrings.IDS_RTSP_MANUAL_EDITION;
				SupportActionBar.Title = caption;
			}
			else
			{
				throw new NotImplementedException();
			}

			// A null current device makes CloseDetails treat this pane as an add form.
			m_currentCaptureDevice = null;

            var detailsFragment= m_detailsFragment as IDetailsFragment;
			// Subscribed only for add forms; CloseDetails unsubscribes in its null-device branch.
			detailsFragment.CanSaveChanged += this.DetailsFragment_CanSaveChanged;
            
			var fragTransaction = SupportFragmentManager.BeginTransaction ();
			fragTransaction.Add (Resource.Id.ip_settings_container, m_detailsFragment);
			fragTransaction.Commit ();
			
			m_addCameraButton.Visibility = ViewStates.Visible;
			m_addCameraButton.Enabled = false;
			m_addCameraButton.Alpha = disabledAlpha;
		}

		/// <summary>
		/// Chooses the editor by the device's runtime interface, checking ISharedCamera, then
		/// IIPCamera, then IRTSPFeed; the add button is hidden because edits are saved when the
		/// pane closes.
		/// </summary>
		private void OpenDetails (Renmevik.Component.Media.IIPCaptureDevice ipDevice)
		{
			if (AreDetailsOpen())
			{
				return;
			}
			
			var settings = ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel;
			
			var detailsContainer = FindViewById<ViewGroup> (Resource.Id.ip_settings_container);
			detailsContainer.RemoveAllViews ();
			detailsContainer.Visibility = ViewStates.Visible;
			detailsContainer.SetBackgroundColor (UIHelper.GetColor(this, Resource.Color.RENMEVIKWHITE));
			
			// A device that implements several of these interfaces is handled by the first check
			// that matches.
			var sharedCamera = ipDevice as ISharedCamera;
			if (sharedCamera != null)
			{
				var fragment = new SharedCameraDetailsFragment();
				fragment.IPCameraInspectorViewModel = settings.IPCameraInspectorViewModel;
				fragment.CaptureDevice = sharedCamera;
				m_detailsFragment = fragment;
				SupportActionBar.Title = IPSourceSummaryElement.ComputeCaption(sharedCamera);
			}
			else
			{
				var ipCamera = ipDevice as Renmevik.Component.Media.IIPCamera;
				if (ipCamera != null)
				{
					throw new NotImplementedException(); // not supported yet
				}
				else
				{
				
					var rtspFeed = ipDevice as IRTSPFeed;
					if (rtspFeed != null)
					{
						var fragment = new RTSPFeedDetailsFragment ();
						fragment.IPCameraInspectorViewModel = settings.IPCameraInspectorViewModel;
						fragment.CaptureDevice = rtspFeed;
						m_detailsFragment = fragment;
						SupportActionBar.Title = IPSourceSummaryElement.ComputeCaption(rtspFeed);
					}
					else
					{
						throw new NotImplementedException();
					}
				}
			}

			m_currentCaptureDevice = ipDevice;
			
			var fragTransaction = SupportFragmentManager.BeginTransaction ();
			fragTransaction.Add (Resource.Id.ip_settings_container, m_detailsFragment);
			fragTransaction.Commit ();
			
			m_addCameraButton.Visibility = ViewStates.Gone;
		}
		
		/// <summary>
		/// For an existing device, closing is refused while the fragment cannot save, and otherwise
		/// saves; an add form is closed without saving here, so Back discards it and only the add
		/// button stores it.
		/// </summary>
		private void CloseDetails (bool removeDetailsFragment)
		{
			if (m_detailsFragment == null)
			{
				return;
			}

            // Every fragment placed in m_detailsFragment, the tutorial included, is used through
            // IDetailsFragment.
            var detailsFragment= m_detailsFragment as IDetailsFragment;

			if (m_currentCaptureDevice != null)
			{
				if (!detailsFragment.CanSave())
				{
					return;
				}
				
				detailsFragment.Save ();
			}
			else
			{
				detailsFragment.CanSaveChanged -= this.DetailsFragment_CanSaveChanged;
			}
			
			var detailsContainer = FindViewById<ViewGroup> (Resource.Id.ip_settings_container);

			// False comes only from OnDestroy; Up, Back and the add button remove the fragment
			// through a transaction.
			if (removeDetailsFragment)
			{
				var fragTransaction = SupportFragmentManager.BeginTransaction ();
				fragTransaction.Remove (m_detailsFragment);
				fragTransaction.Commit ();
			}
			else
			{
				detailsContainer.RemoveAllViews ();
			}
			
			detailsContainer.Visibility = ViewStates.Gone;

			m_addCameraButton.Visibility = ViewStates.Gone;
			
			// This runs before the fields are cleared below, so the list receives the edited
			// device, or null after adding or after the tutorial.
			if (m_liveReplaySettingsFragment != null && detailsFragment.MustUpdateOnClose())
			{
				m_liveReplaySettingsFragment.UpdateAfterDetails(m_currentCaptureDevice);
			}
			
			m_detailsFragment = null;
			m_currentCaptureDevice = null;
			
			SupportActionBar.Title = EasyCaptureStrings.IDS_SETTINGS_CAMERA;
		}
		
		/// <summary>
		/// For example, when CanSave turns true the button becomes enabled at full opacity, and
		/// when it turns false it goes back to disabled at disabledAlpha.
		/// </summary>
		private void DetailsFragment_CanSaveChanged (IDetailsFragment sender)
		{
			bool canSave = sender.CanSave();
			
			m_addCameraButton.Enabled = canSave;
			m_addCameraButton.Alpha = canSave ? 1f : disabledAlpha;
		}
	}
	
	/// <summary>
	/// The event settings screen handles configuration changes the same way and supplies the
	/// palette for colour selection through IColorSelectionClient.
	/// </summary>
	[Activity (Label = "@string/ApplicationName", Theme = "@style/LiveReplayPreferenceTheme", WindowSoftInputMode = SoftInput.AdjustPan, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.KeyboardHidden | global::Android.Content.PM.ConfigChanges.Orientation, ResizeableActivity=true)]			
	public class EventSettingsActivity : AndroidX.AppCompat.App.AppCompatActivity, IColorSelectionClient
	{
		private EventSettingsFragment m_eventSettingsFragment;
		/// <summary>
		/// Hidden in OnCreate; its click handler is attached only while the activity is resumed.
		/// </summary>
		private Android.Widget.Button m_saveButton;

		public EventSettingsActivity()
		{
		}

		protected EventSettingsActivity(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
		
		/// <summary>
		/// Read fresh from the application view model on each access, so changes made through it
		/// edit the shared live-replay settings directly.
		/// </summary>
		private EventButton EventButton
		{
			get
			{
				var settings = ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel;
				var eventButton = settings.LiveReplaySettings.EventButton;
				return eventButton;
			}
		}

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			SetContentView(Resource.Layout.activity_event_settings);

			AndroidX.AppCompat.Widget.Toolbar toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar> (Resource.Id.event_settings_toolbar);
			toolbar.SetTitleTextColor (AndroidX.Core.Content.ContextCompat.GetColor(this, Resource.Color.White));
			SetSupportActionBar (toolbar);
			
			SupportActionBar.Title = EasyCaptureStrings.IDS_EVENTSETTINGS_TITLE;
			SupportActionBar.SetDisplayHomeAsUpEnabled (true);

			m_saveButton = FindViewById<Android.Widget.Button> (Resource.Id.event_settings_save_button);
			m_saveButton.Text = EasyCaptureStrings.IDS_SAVE;
			m_saveButton.Visibility = ViewStates.Gone;
			
			if (FindViewById(Resource.Id.event_settings_container) != null)
			{
				var fragment = SupportFragmentManager.FindFragmentById(Resource.Id.event_settings_container);
				
				// A restored fragment is reused and gets the event button again, because its
				// property is not restored with the fragment.
				if (fragment != null && fragment is EventSettingsFragment)
				{
					m_eventSettingsFragment = fragment as EventSettingsFragment;
					m_eventSettingsFragment.EventButton = EventButton;
				}
				else
				{
					var eventSettingsFragment = new EventSettingsFragment();
					eventSettingsFragment.EventButton = EventButton;
					m_eventSettingsFragment = eventSettingsFragment;
					var fragTransaction = SupportFragmentManager.BeginTransaction ();
					fragTransaction.Add (Resource.Id.event_settings_container, eventSettingsFragment);
					fragTransaction.Commit ();
				}
			}
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		protected override void OnResume()
		{
			base.OnResume();

			m_saveButton.Click += this.SaveButton_Click;

			((RenmevikExpressApplication)Application).SendGoogleAnalyticsPageView(Renmevik.Common.Statistics.StatisticsTrackingEventPage.ApplicationSettingsPopup.ToString());
		}
		
		protected override void OnPause()
		{
			base.OnPause();

			// Detached here to match the attach in OnResume.
			m_saveButton.Click -= this.SaveButton_Click;
		}
		
		#region IColorSelectionClient
		
		/// <summary>
		/// Builds one colour per entry of g_colorTags in the same order, so an index means the same
		/// tag here, in GetSelectedColorIndex and in OnColorChanged; the Invisible tag is shown as
		/// grey and every other tag takes the default style's standard colour, converted to integer
		/// RGB.
		/// </summary>
		public Android.Graphics.Color[] GetColors ()
		{
			var button = EventButton;

			var style = Renmevik.Control.Presenter.Style.DefaultStyle;
			
			var colorTags = FilterStatsViewModel.g_colorTags;
			var colors = new Android.Graphics.Color [colorTags.Length];
			
			for (int i = 0; i < colorTags.Length; i++)
			{
				var colorTag = colorTags[i];
				var color = UIHelper.GetColor(this, Resource.Color.Grey);
				
				if (colorTag != Renmevik.Model.Presenter.ColorTag.Invisible)
				{
					var styleColor = style.GetStyleStandardColor (colorTag);
				
					color = Android.Graphics.Color.Rgb ((int)styleColor.Red, (int)styleColor.Green, (int)styleColor.Blue);
				}
				
				colors[i] = color;
			}
			
			return colors;
		}

		/// <summary>
		/// Linear search for the button's current tag; returns -1 when it is not in the array.
		/// </summary>
		public int GetSelectedColorIndex ()
		{
			var button = EventButton;
			
			var colorTags = FilterStatsViewModel.g_colorTags;
			for (int i = 0; i < colorTags.Length; i++)
			{
				var colorTag = colorTags[i];
				if (colorTag == button.Color)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// The call is ignored before the fragment exists or when the index is out of range; with
		/// five tags, index 3 sets the button to colorTags[3] and refreshes the fragment, while
		/// index 5 is ignored.
		/// </summary>
		public void OnColorChanged (int colorIndex)
		{
			if (m_eventSettingsFragment == null)
			{
				return;
			}
			
			var button = EventButton;
			var colorTags = FilterStatsViewModel.g_colorTags;
			
			if (colorIndex >= 0 && colorIndex < colorTags.Length)
			{
				button.Color = colorTags [colorIndex];
				m_eventSettingsFragment.UpdateColor ();
			}
		}
		
		#endregion

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			int id = item.ItemId;
			
			// Up saves and closes only when the fragment can save; otherwise the item is still
			// reported as handled and the screen stays open.
			if (Android.Resource.Id.Home == id)
			{
				if (!m_eventSettingsFragment.CanSave())
				{
					return true;
				}

				m_eventSettingsFragment.Save();
				Finish();
				return true;
			}
			
			return base.OnOptionsItemSelected(item);
		}
		
		public override void OnBackPressed ()
		{
			// Back is silently blocked while the fragment cannot save, so the user stays until the
			// input is valid.
			if (!m_eventSettingsFragment.CanSave())
			{
				return;
			}

			m_eventSettingsFragment.Save();

			base.OnBackPressed ();
		}

		/// <summary>
		/// Same save rule as Up, reached from the save button.
		/// </summary>
		private void SaveButton_Click (object sender, System.EventArgs e)
		{
			if (!m_eventSettingsFragment.CanSave())
			{
				return;
			}

			m_eventSettingsFragment.Save();
			Finish();
		}
	}
}
