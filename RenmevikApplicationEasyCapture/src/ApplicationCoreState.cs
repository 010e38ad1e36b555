/*
 * Holds the app-wide state in one lazily created instance. Initialize builds it in a fixed order:
 * platform factory, UI handler, client app info, media logger, settings, Firebase Analytics,
 * optional AppCenter, then the controller. It then awaits the Firebase messaging setup and starts
 * login. The analytics send methods write Bundles to Firebase Analytics and report failures
 * through the UI handler's error log. The controller-derived properties return null until
 * Initialize has created the controller.
 */
using Android.Gms.Security;
using Android.Net.Http;
using Android.OS;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Common;
using Renmevik.Common.Statistics;
using Renmevik.DCPSecurity.Base;
using Renmevik.Platform.Common.NetAndroid;
using Firebase.Analytics;
using Java.Security;
using System;
using System.Linq;
using System.Text;

namespace Renmevik.Application.EasyCapture
{
	sealed class ApplicationCoreState : Renmevik.Common.Statistics.IGoogleAnalyticsSender
	{
		#region Members

		/// <summary>
		/// Stays null until Initialize creates it, and a non-null value is what makes later
		/// Initialize calls return at once.
		/// </summary>
		ApplicationController m_applicationController = null;
		/// <summary>
		/// Whichever of UpdateFireBaseToken or Initialize runs first creates this; the other reuses
		/// it, so a token stored early survives until Initialize assigns the token from the
		/// Firebase setup.
		/// </summary>
		ClientAppInfo m_clientAppInfo = null;
		Renmevik.ViewModel.Session.SettingsManager m_settingsManager = null;
		PresenterUIHandler m_uiHandler;
		FirebaseAnalytics m_firebaseAnalytics;

		#endregion

		/// <summary>
		/// Null or empty tokens are ignored, so a stored token is never cleared; this may run
		/// before Initialize, hence the lazy creation.
		/// </summary>
		public void UpdateFireBaseToken(string token)
		{
			if (string.IsNullOrEmpty(token))
			{
				return;
			}

			if (m_clientAppInfo == null)
				m_clientAppInfo = new Renmevik.DCPSecurity.Base.ClientAppInfo();
			m_clientAppInfo.FirebaseToken = token;
		}

		public async void Initialize(Android.App.Application application)
		{
			if (m_applicationController != null)
			{
				//Application already initialized
				//Has been sent here from the LicenseRequiredActivity
				//Normal situation
				return;
			}

			Renmevik.Common.PlatformCommonFactorySupplier.Factory = new PlatformCommonFactory(application.ApplicationContext);

			// Initialization of the PresenterUIHandler
			m_uiHandler = new PresenterUIHandler(application.Resources.GetString(Resource.String.ProductBranding));

			// In order to pop up logout lightbox in LoginActivity when the logout message is catched in DeviceRegistrationFailureHandler.DoProcessLogout()
			application.RegisterActivityLifecycleCallbacks(new ActivityResumedCallback(m_uiHandler));

			if (m_clientAppInfo == null)
				m_clientAppInfo = new Renmevik.DCPSecurity.Base.ClientAppInfo();
			// new Guid throws FormatException if the ProductCode resource is not a GUID string,
			// which stops Initialize before the controller is created.
			m_clientAppInfo.ProductCode = new Guid(application.Resources.GetString(Resource.String.ProductCode));
			m_clientAppInfo.ProductUniqueId = Android.Provider.Settings.Secure.GetString(application.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
			m_clientAppInfo.ProductVersion = application.PackageManager.GetPackageInfo(application.PackageName, 0).VersionName;

			InitializeMediaComponentLogger(m_uiHandler);

			// Initialization of all settings notably user settings in AppSettings, player settings, etc.
			InitializeSettings();

			// Runs after the UI handler exists because its failure path logs through it; on
			// failure m_firebaseAnalytics stays null.
			StartNewGoogleAnalyticsSession(application);

			string analyticsAppCenterAppKey = application.Resources.GetString(Resource.String.AppCenterAppKey);
			if (!string.IsNullOrEmpty(analyticsAppCenterAppKey))
			{
				Microsoft.AppCenter.AppCenter.Start(analyticsAppCenterAppKey, typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));
			}

			// The controller is assigned before the await, so an Initialize call made during the
			// Firebase setup returns at the first check.
			m_applicationController = new ApplicationController(
				m_clientAppInfo, m_uiHandler,
				application.ApplicationContext,
				m_settingsManager);

			// Register for Firebase
			m_clientAppInfo.FirebaseToken = await RenmevikFBMessagingService.SetUp(application.ApplicationContext); // because await here, the rest of the code executes later probably after initialization

			// Process the login
			m_applicationController.ProcessLogin();
		}

		public ApplicationController ApplicationController
		{
			get { return m_applicationController; }
		}

		public IApplicationConfiguration ApplicationConfiguration
		{
			get { return m_applicationController?.ApplicationViewModel.ApplicationConfiguration; }
		}

		public ViewModel.Session.ILoginViewModel LoginViewModel
		{
			get
			{
				return m_applicationController?.ApplicationViewModel.LoginViewModel;
			}
		}

		public ClientAppInfo ClientAppInfo
		{
			get { return m_clientAppInfo; }
		}

		public ViewModel.Session.ISettingsManager SettingsManager
		{
			get { return m_settingsManager; }
		}

		public bool RemoteContentActivityIsTaskRoot { get; set; }
		public bool RemoteContentActivityForNavigation { get; set; }

		#region Singleton pattern

		/// <summary>
		/// The instance is built on first access to Nested; the empty static constructor keeps the
		/// runtime from initializing the field earlier, and type initialization runs once per
		/// process.
		/// </summary>
		public static ApplicationCoreState Instance
		{
			get
			{
				return Nested.m_instance;
			}
		}

		class Nested
		{
			static Nested()
			{
			}

			internal static readonly ApplicationCoreState m_instance = new ApplicationCoreState();
		}

		ApplicationCoreState()
		{
		}

		#endregion

		/// <summary>
		/// Returns without sending when Firebase Analytics failed to initialize; exceptions from
		/// building or logging the Bundle are caught and written to the UI handler's error log.
		/// </summary>
		public void SendGoogleAnalyticsPageView(string url)

		{
			try
			{
				if (m_firebaseAnalytics == null)
				{
					return;
				}

				Bundle firEvent = new Bundle();
				// Add the screen url
				firEvent.PutString("view_item", url);
				// Send the event
				m_firebaseAnalytics.LogEvent(StatisticsTrackingKey.Screen, firEvent);
			}
			catch (Exception e)
			{
				m_uiHandler.LogError(String.Format("A Firebase Analytics logging of a screen has failed"), e);
			}
		}

		public void SendGoogleAnalyticsEvent(string category, string action, string label)
		{
			// Passes 0 as the size, so the event's value field is sent as "0".
			SendGoogleAnalyticsEvent(category, action, label, 0);
		}

		/// <summary>
		/// If Firebase Analytics did not initialize, LogEvent throws inside the try and the failure
		/// is logged instead of sent.
		/// </summary>
		public void SendGoogleAnalyticsEvent(string category, string action, string label, float sizeInKB)
		{
			try
			{
				Bundle firEvent = new Bundle();

				firEvent.PutString(StatisticsTrackingEventKey.Category, category);
				firEvent.PutString(StatisticsTrackingEventKey.Action, action);
				firEvent.PutString(StatisticsTrackingEventKey.Label, label);
				// The size is floored and sent as text: 12.7 becomes "12" and 0.4 becomes "0".
				firEvent.PutString(StatisticsTrackingEventKey.Value, System.Math.Floor(sizeInKB).ToString());

				// Send the event
				m_firebaseAnalytics.LogEvent(StatisticsTrackingKey.TrackingEvent, firEvent);
			}
			catch (Exception e)
			{
				m_uiHandler.LogError(String.Format("A Firebase Analytics logging of an event has failed"), e);
			}
		}

		/// <summary>
		/// Points the media component's static logger at the UI handler, so media logging goes
		/// through the same handler as the rest of the app.
		/// </summary>
		private void InitializeMediaComponentLogger(Renmevik.Component.ReporterLib.IComponentLogger componentLogger)
		{
			Renmevik.Component.Media.Logger.ComponentLogger = componentLogger;
		}

		/// <summary>
		/// Initialize the application settings
		/// </summary>
		private void InitializeSettings()
		{
			m_settingsManager = new Renmevik.ViewModel.Session.SettingsManager();

			//Tagger settings
			var taggerSettings = new Renmevik.ViewModel.Tagger.TaggerSettings();

			//Player settings
			var playbackSettings = new Renmevik.ViewModel.Media.PlaybackSettings(false, false, 3/*Every 3 seconds*/);

			m_settingsManager.TaggerSettings = taggerSettings;
			m_settingsManager.PlaybackSettings = playbackSettings;
		}

		private void StartNewGoogleAnalyticsSession(Android.App.Application application)
		{
			try
			{
				m_firebaseAnalytics = FirebaseAnalytics.GetInstance(application);
			}
			catch (Exception e)
			{
				m_uiHandler.LogError(String.Format("The initialization of Firebase Analytics failed"), e);
			}
		}
	}
}
