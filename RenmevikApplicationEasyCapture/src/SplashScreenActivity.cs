using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;
using Renmevik.Library.Common;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The launcher: shows the logo while the application state is set up (settings, controller,
    /// sign-in), then lets the controller choose the first screen (organizer, navigation tree,
    /// sign-in or the license screen) when it resumes.
    /// </summary>
    [Activity(Label = "@string/app_name", MainLauncher = true, NoHistory = true)]
    // The app's links (its web hosts, and the back-end stand-in's on this machine).
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataSchemes = new[] { "http", "https" },
        DataHosts = new[] { "vendortv.example", "www.vendortv.example", "dcpdev.vendor.example", "vendorshort.example", "shortdev.vendor.example", "127.0.0.1" })]
    public class SplashScreenActivity : AppCompatActivity
    {
        public SplashScreenActivity()
        {
        }

        protected SplashScreenActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.splash_screen);

            ApplicationCoreState.Instance.Initialize(Application);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Resume sees this screen on top and starts the first screen of the app.
            ApplicationCoreState.Instance.ApplicationController?.Resume();
        }

        protected override void OnStop()
        {
            base.OnStop();

            // A tapped link of the app, or a tapped notification's content, opens once the app can:
            // handed on when the first screen has covered this one (it has no history and goes), so
            // what it opens, or its alert, comes over the screen that stays.
            var controller = ApplicationCoreState.Instance.ApplicationController;
            if (SharedLinkHelpers.IsIntentOpenRenmevikTVLink(Intent))
                controller.TryOrScheduleOpenTVContext(SharedLinkHelpers.IntentToLink(Intent));
            else if (PushNotificationHelpers.IsIntentPushNoticationContent(Intent))
                controller.TryOrScheduleOpenTVContext(PushNotificationToApplicationContext.CreateApplicationContext(PushNotificationHelpers.IntentToContentPushNotication(Intent)));
        }
    }
}
