/*
 * Shows a promotional screen whose title, text and image come from intent extras under the
 * PromoTitle, PromoText and PromoImageId keys. A try-or-renew button opens either a renewal page
 * or a plans page in the browser, and a login button starts the login dialog. On resume, a
 * logged-in user with a valid subscription closes the screen at once. Otherwise it listens to the
 * subscription's property changes and finishes as soon as the subscription becomes valid, and
 * stops listening in OnPause. Button handlers are attached in OnCreate and removed in OnDestroy.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Renmevik.Model.Session;
using Renmevik.Library.Web;
using Android.Net;
using Renmevik.Library.Synchronization;
using Renmevik.Application.EasyCaptureBase.Resources;
using Android.Graphics;
using Renmevik.Model.WebSession;
using AndroidX.AppCompat.App;
using Renmevik.Common.Statistics;
using Renmevik.Application.EasyCaptureBase;

namespace Renmevik.Application.EasyCapture
{
    [Activity(Label = "@string/ApplicationName", Theme = "@style/RenmevikExpressTheme", ResizeableActivity = true)]
    public class PromoMyRenmevikActivity : AppCompatActivity
    {
        /// <summary>
        /// Extra keys shared with callers; OrganizerCollListMoveToDialog fills all three when the
        /// user has no subscription.
        /// </summary>
        public static string PromoTitle = "PromoTitle";
        public static string PromoText = "PromoText";
        public static string PromoImageId = "PromoImageId";

        Button m_tryOrRenewMyRenmevikButton = null;
        Button m_start = null;

        public PromoMyRenmevikActivity()
        {
        }

        protected PromoMyRenmevikActivity(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.promo_myrenmevik_view);

            Intent intent = Intent;

            // Title
            using (TextView artifactTitleView = FindViewById<TextView>(Resource.Id.artifact_title))
            {
                if (artifactTitleView != null)
                {
                    // Each part is filled only when its key is present; otherwise the layout's
                    // default content stays.
                    if (intent.Extras.ContainsKey(PromoTitle))
                    {
                        artifactTitleView.Text = intent.Extras.GetString(PromoTitle);
                    }
                }
            }

            ////////////////////////
            // Modal Text 
            using (TextView artifactTextView = FindViewById<TextView>(Resource.Id.artifact_textview))
            {
                if (artifactTextView != null)
                {
                    if (intent.Extras.ContainsKey(PromoText))
                    {
                        artifactTextView.Text = intent.Extras.GetString(PromoText);
                    }
                }
            }

            ///////////////////////
            // Image view
            using (ImageView artifactImage = FindViewById<ImageView>(Resource.Id.artifact_image))
            {
                if (artifactImage != null)
                {
                    if (intent.Extras.ContainsKey(PromoImageId))
                    {
                        // The extra holds a drawable resource id, which UIHelper turns into the
                        // drawable shown.
                        artifactImage.SetImageDrawable(UIHelper.GetDrawable(this, intent.Extras.GetInt(PromoImageId)));
                    }
                }
            }

            ////////////////////////////
            // Try my Renmevik
            m_tryOrRenewMyRenmevikButton = FindViewById<Button>(Resource.Id.artifact_try_or_renew_myrenmevik_button);
            if (m_tryOrRenewMyRenmevikButton != null)
            {
                m_tryOrRenewMyRenmevikButton.Text = EasyCaptureStrings.IDS_PROMO_TRYMYRENMEVIK2;
                m_tryOrRenewMyRenmevikButton.Click += TryOrRenewMyRenmevikButton_Click;
            }

            ////////////////////////////
            // Start button - login
            m_start = FindViewById<Button>(Resource.Id.start_button);
            if (m_start != null)
            {
                m_start.Text = EasyCaptureStrings.IDS_LOGIN;
                m_start.Click += Start_Click;
            }
        }

        protected override void OnDestroy()
        {
            if (m_tryOrRenewMyRenmevikButton != null)
            {
                m_tryOrRenewMyRenmevikButton.Click -= TryOrRenewMyRenmevikButton_Click;
                m_tryOrRenewMyRenmevikButton.Dispose();
                m_tryOrRenewMyRenmevikButton = null;
            }

            if (m_start != null)
            {
                m_start.Click -= Start_Click;
                m_start.Dispose();
                m_start = null;
            }

            base.OnDestroy();
        }


        protected override void OnResume()
        {
            base.OnResume();
            // For a logged-in user the login button is hidden but keeps its layout space; if the
            // user is not logged in, nothing here changes and the screen stays as built.
            if (((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel.LoginViewModel.IsUserLoggedIn)
            {
                //When r user is logged in we change how the text is displayed
                if (m_start != null) m_start.Visibility = Android.Views.ViewStates.Invisible;

                ImyRenmevikSubscription mds = SynchronizationScheduler.Instance.myRenmevikSubscription;
                if (mds != null)
                {
                    // A valid subscription means the promo is not needed, so the screen closes
                    // immediately without subscribing to changes.
                    if (mds.IsValid)
                    {
                        Finish();
                    }
                    else
                    {
                        // Register for changes if the myrenmevik subscription
                        mds.PropertyChanged += MyRenmevikSubscription_PropertyChanged;

                        // IF expired , need to offer for re-subscribe text
                        if (mds.HasExpired && m_tryOrRenewMyRenmevikButton != null)
                        {
                            // An expired subscription gets the renew label, matching the
                            // HasExpired branch in TryOrRenewMyRenmevikButton_Click.
                            m_tryOrRenewMyRenmevikButton.Text = EasyCaptureStrings.IDS_RENEW_MYRENMEVIK;
                        }
                    }
                }
            }
        }


        protected override void OnPause()
        {
            // Unregister a subscription listener the myrenmevik subscription
            ImyRenmevikSubscription mds = SynchronizationScheduler.Instance.myRenmevikSubscription;
            // Removal runs on every pause, even when OnResume attached nothing; removing a handler
            // that is not attached has no effect.
            if (mds != null)
            {
                mds.PropertyChanged -= MyRenmevikSubscription_PropertyChanged;
            }

            base.OnPause();
        }


        /// <summary>
        /// The changed property's name is ignored; every change rechecks IsValid and closes the
        /// screen once it is true.
        /// </summary>
        private void MyRenmevikSubscription_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // If the subscription has become valid, close
            ImyRenmevikSubscription mds = SynchronizationScheduler.Instance.myRenmevikSubscription;
            if (mds != null)
            {
                if (mds.IsValid)
                {
                    Finish();
                }
            }
        }

        /// <summary>
        /// With no subscription object, the button does nothing.
        /// </summary>
        private void TryOrRenewMyRenmevikButton_Click(object sender, EventArgs e)
        {
            ImyRenmevikSubscription mds = SynchronizationScheduler.Instance.myRenmevikSubscription;
            if (mds != null)
            {
                if (mds.HasExpired)
                {
                    //Open permalink page for user to renew the subscription
                    bool isProd = !WebServiceClientMobileAdapter.ServerBaseUrl.Contains("dcpdev");
                    PermaLinkBuilder builder = new PermaLinkBuilder(isProd);
                    // The permalink targets the preferences page and carries the app's package
                    // name as edition and its installed version name.
                    string url = builder.BuildPermaLink(PermaLinkTarget.Preferences, new AppTrackingInfoBase(StatisticsAppType.Android) { Edition = PackageName, AppVersion = PackageManager.GetPackageInfo(PackageName, 0).VersionName });
                    Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                    StartActivity(intent);

                    String eventCategory = StatisticsTrackingEventCategory.Upsell.ToString();
                    String eventAction = StatisticsTrackingEventAction.TrialDialog_RenewMyRenmevik.ToString();
                    String eventLabel = StatisticsTrackingEventLabel.MyRenmevikActivityTryMyRenmevikButton.ToString();
                    ((RenmevikExpressApplication)Application).SendGoogleAnalyticsEvent(eventCategory, eventAction, eventLabel);
                }
                else
                {
                    // Open product page
                    Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(@"http://www.vendor.example/Plans?df_source=Android"));
                    StartActivity(intent);

                    // Send google analytics event
                    String eventCategory = StatisticsTrackingEventCategory.Upsell.ToString();
                    String eventAction = StatisticsTrackingEventAction.TrialDialog_TryMyRenmevik.ToString();
                    String eventLabel = StatisticsTrackingEventLabel.MyRenmevikActivityTryMyRenmevikButton.ToString();
                    ((RenmevikExpressApplication)Application).SendGoogleAnalyticsEvent(eventCategory, eventAction, eventLabel);
                }
            }
        }

        /// <summary>
        /// Starts the application's login dialog; if login succeeds, the next OnResume applies the
        /// logged-in checks.
        /// </summary>
        private void Start_Click(object sender, EventArgs e)
        {
            ((RenmevikExpressApplication)Application).ApplicationController.LoginDialog();
        }
    }
}
