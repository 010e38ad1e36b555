using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The launcher: shows the logo while the application state is set up (settings, controller,
    /// sign-in), then lets the controller choose the first screen (organizer, navigation tree,
    /// sign-in or the license screen) when it resumes.
    /// </summary>
    [Activity(Label = "@string/app_name", MainLauncher = true, NoHistory = true)]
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
    }
}
