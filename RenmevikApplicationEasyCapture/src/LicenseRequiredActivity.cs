using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AndroidX.AppCompat.App;
using Renmevik.Application.EasyCaptureBase.Resources;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Shown to a user without a license (not signed in, or signed in without a license or valid
    /// subscription): it says so and handles its own sign-in. The controller leaves it for the
    /// organizer once the user is signed in (and the subscription is valid where it is forced).
    /// </summary>
    [Activity(Label = "@string/app_name")]
    public class LicenseRequiredActivity : AppCompatActivity
    {
        Button m_signInButton = null;

        public LicenseRequiredActivity()
        {
        }

        protected LicenseRequiredActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.license_required);

            // Started after the process was recreated, the application state is set up here.
            ApplicationCoreState.Instance.Initialize(Application);

            using (TextView title = FindViewById<TextView>(Resource.Id.license_required_title))
            {
                if (title != null && EasyCaptureStrings.IDS_INTRO_TITLE1 != null)
                    title.Text = EasyCaptureStrings.IDS_INTRO_TITLE1;
            }
            using (TextView text = FindViewById<TextView>(Resource.Id.license_required_text))
            {
                if (text != null && EasyCaptureStrings.IDS_INTRO_TEXT1 != null)
                    text.Text = EasyCaptureStrings.IDS_INTRO_TEXT1;
            }

            m_signInButton = FindViewById<Button>(Resource.Id.license_required_signin_button);
            if (m_signInButton != null)
            {
                if (EasyCaptureStrings.IDS_LOGIN != null)
                    m_signInButton.Text = EasyCaptureStrings.IDS_LOGIN;
                m_signInButton.Click += SignInButton_Click;
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Leaves for the organizer when the user is licensed by now (back from the sign-in).
            ApplicationCoreState.Instance.ApplicationController?.Resume();
        }

        public override void OnBackPressed()
        {
            // Back leaves the app: nothing below the license screen is open to a user without one.
            FinishAffinity();
        }

        protected override void OnDestroy()
        {
            if (m_signInButton != null)
            {
                m_signInButton.Click -= SignInButton_Click;
                m_signInButton.Dispose();
                m_signInButton = null;
            }
            base.OnDestroy();
        }

        private void SignInButton_Click(object sender, EventArgs e)
        {
            StartActivity(new Intent(this, typeof(Renmevik.MonoDroidControl.Activities.SignInActivity)));
        }
    }
}
