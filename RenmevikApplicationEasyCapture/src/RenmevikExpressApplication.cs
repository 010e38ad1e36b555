using Android.App;
using Android.Content;
using Android.Gms.Security;
using Android.OS;
using Android.Runtime;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Common;
using Renmevik.Common.Statistics;
using Renmevik.DCPSecurity.Base;
using Renmevik.Library.Synchronization;
using Renmevik.Model.WebSession;
using Renmevik.MonoDroidControl;
using Renmevik.Platform.Common.NetAndroid;
using Renmevik.ViewModel.Session;
using Java.Lang;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Linq;
using System.Runtime;

namespace Renmevik.Application.EasyCapture
{
	// This gets loaded every time your project gets launched (even when receiving a notification)
	// NOTE: For Xamarin.Forms or Xamarin.Android, this will be the place to start your app's execution
	//       while Java Based apps will have an Activity as an entry point.
	//
	// More information on the Application class can be found here:
	// http://developer.android.com/reference/android/app/Application.html
	[Application(Label = "@string/ApplicationName", Icon = "@drawable/ba_icon")]
	public class RenmevikExpressApplication : Android.App.Application, ISignInActivityCallback, ISettingsManagerProvider, ViewModel.IServiceViewModel, IGoogleAnalyticsSender
	{

		#region Constructors
		/// <summary>
		/// Constructor used when the runtime creates the managed peer for the Java application
		/// object.
		/// </summary>
		public RenmevikExpressApplication(IntPtr handle, JniHandleOwnership transfer)
			: base(handle, transfer)
		{
		}
		#endregion

		public ApplicationController ApplicationController
		{
			get { return ApplicationCoreState.Instance.ApplicationController; }
		}

		public Renmevik.Application.EasyCaptureBase.IApplicationConfiguration ApplicationConfiguration
		{
			get { return ApplicationCoreState.Instance.ApplicationController?.ApplicationViewModel?.ApplicationConfiguration; }
		}

		/// <summary>
		/// Indicate wether this activity is the one in the remote content activity task or root
		/// </summary>
		public bool RemoteContentActivityIsTaskRoot
		{
			get
			{
				return ApplicationCoreState.Instance.RemoteContentActivityIsTaskRoot;
			}
			set
			{
				ApplicationCoreState.Instance.RemoteContentActivityIsTaskRoot = value;
			}
		}

		public bool RemoteContentActivityForNavigation
		{
			get { return ApplicationCoreState.Instance.RemoteContentActivityForNavigation; }
			set { ApplicationCoreState.Instance.RemoteContentActivityForNavigation = value; }
		}

		#region IGoogleAnalyticsSender Members

		public void SendGoogleAnalyticsPageView(string url)
		{
			ApplicationCoreState.Instance.SendGoogleAnalyticsPageView(url);
		}

		/// <summary>
		/// Send google analytics event based on a inherited class as sizeInKB parameter
		/// </summary>
		public void SendGoogleAnalyticsEvent(string category, string action, string label, float sizeInKB)
		{
			ApplicationCoreState.Instance.SendGoogleAnalyticsEvent(category, action, label, sizeInKB);
		}

		public void SendGoogleAnalyticsEvent(string category, string action, string url)
		{
			ApplicationCoreState.Instance.SendGoogleAnalyticsEvent(category, action, url);
		}

		#endregion

		#region OnCreate

		/// <summary>
		/// Called when the application is starting, before any other application objects have been created. 
		/// Overriders should call up to this method first. Applications shouldn't normally implement this method, 
		/// it is mainly useful for testing.
		/// </summary>
		/// <remarks>
		/// The application doesn't have any screen
		/// When the OnCreate internal method is called, it means that the app has already been killed and have been recreated by the System.
		/// In any case, we are here already in a new UI thread    
		/// - Either it's a new thread given by the system after creating the app
		/// - Either it's a new thread given by the main activity when the system wants to recreate it.       
		/// </remarks>
		public override void OnCreate()
		{
			base.OnCreate();
			// Pairs with OnTrimMemory: UiHidden sets the background flag and the next resume
			// clears it.
			this.RegisterActivityLifecycleCallbacks(new ActivityResumedFromBackground());

			// Initialize in ApplicationCoreState starts App Center with the same key as well.
			string analyticsAppCenterAppKey = this.Resources.GetString(Resource.String.AppCenterAppKey);
			if (!string.IsNullOrEmpty(analyticsAppCenterAppKey))
			{
				AppCenter.Start(analyticsAppCenterAppKey, typeof(Analytics), typeof(Crashes));
			}

			//android wants us to call stopService if service is implementing OnTaskRemoved because startService starts an instance of this service if it is not running 
			try
			{
				Intent i = new Intent(BaseContext, typeof(ApplicationTerminatedDetectionService));
				StartService(i);
			}
			catch
			{
			}
		}
		#endregion

		#region OnTerminate
		public override void OnTerminate()
		{
			base.OnTerminate();
		}
		#endregion

		public override void OnTrimMemory([GeneratedEnum] Android.Content.TrimMemory level)
		{
			base.OnTrimMemory(level);

			// UiHidden arrives when none of the app's UI is visible, which is used as the
			// background signal.
			if (level == Android.Content.TrimMemory.UiHidden)
			{
				// App goes in the background
				this.ApplicationController?.ApplicationViewModel.SystemUIHandler.LogInfo("ApplicationLifeCycle --- App goes in background");
				ApplicationLifeCycle.Instance.IsInBackground = true;
			}
		}

		public void BackToMainActivity()
		{

		}


		public void BackToPromoActivity()
		{
		}
		#region ILoginViewModelProvider Members

		public ILoginViewModel LoginViewModel
		{
			get
			{
				return ApplicationCoreState.Instance.ApplicationController?.ApplicationViewModel.LoginViewModel;
			}
		}

		#endregion

		#region ISignInActivityCallback Members

		/// <summary>
		/// Give back the product information
		/// Warning: Do not ask the application controller for the product info because it 
		/// wasn't reinitialized yet when it asks for the info
		/// </summary>
		public ClientAppInfo ClientAppInfo
		{
			get
			{
				return ApplicationCoreState.Instance.ClientAppInfo;
			}
		}

		public string FacebookAppId
		{
			get
			{
				return this.Resources.GetString(Resource.String.FacebookAppId);
			}
		}

		/// <summary>
		/// True when login is not forced, or when it is forced and the current activity is exactly
		/// LicenseRequiredActivity; a subclass does not match.
		/// </summary>
		public bool CancelSignInAllowed
		{
			get
			{
				var sysUIHandler = ViewModel.ViewModelBase.SystemUIHandlerStatic;
				Android.Content.Context currentContext = (Android.Content.Context)sysUIHandler.ActivityContext;

				// The cancel shouldn't be allowed if we force the license and are not currently in the license ativity
				return (!ApplicationCoreState.Instance.ApplicationController.ApplicationViewModel.ApplicationConfiguration.ForceLogin) ||
					(ApplicationCoreState.Instance.ApplicationController.ApplicationViewModel.ApplicationConfiguration.ForceLogin &&
					currentContext != null && (currentContext.GetType() == typeof(LicenseRequiredActivity)));
			}
		}

		/// <summary>
		/// This and the following getters need Initialize to have created the controller.
		/// </summary>
		public bool AllowAnonymousLogin
		{
			get
			{
				return ApplicationCoreState.Instance.ApplicationController.ApplicationViewModel.ApplicationConfiguration.AllowAnonymousLogin;
			}
		}

		public bool SignUpAllowed
		{
			get
			{
				return ApplicationCoreState.Instance.ApplicationController.ApplicationViewModel.ApplicationConfiguration.AllowSignUp;
			}
		}

		public bool FacebookSignInAllowed
		{
			get
			{
				return ApplicationCoreState.Instance.ApplicationController.ApplicationViewModel.ApplicationConfiguration.AllowFacebookSignIn;
			}
		}

		/// <summary>
		/// Give back the SettingsManager
		/// </summary>
		public ISettingsManager SettingsManager
		{
			get { return ApplicationCoreState.Instance.SettingsManager; }
		}

		#endregion

		#region Subcalsses

		private class ActivityResumedFromBackground : Java.Lang.Object, IActivityLifecycleCallbacks
		{
			public void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState)
			{

			}

			public void OnActivityDestroyed(Activity activity)
			{

			}

			public void OnActivityPaused(Activity activity)
			{

			}

			public void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState)
			{

			}

			public void OnActivityStarted(Activity activity)
			{

			}

			public void OnActivityStopped(Activity activity)
			{

			}

			public void OnActivityResumed(Activity activity)
			{
				// Resumes are ignored until the controller exists; the flag stays set, so the
				// first resume after that still triggers a sync.
				if (ApplicationCoreState.Instance.ApplicationController != null)
				{
					if (ApplicationLifeCycle.Instance.IsInBackground == true)
					{
						// App is comming back from the background
						ApplicationCoreState.Instance.ApplicationController.ApplicationViewModel.SystemUIHandler.LogInfo("ApplicationLifeCycle --- App comes back from the background");

						// Synchronisation is scheduled before the flag is cleared.
						Renmevik.Library.Synchronization.SynchronizationScheduler.Instance.ScheduleSynchronization();

						ApplicationLifeCycle.Instance.IsInBackground = false;
					}
				}
			}
		}
		#endregion
	}
}
