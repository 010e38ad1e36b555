/*
 * Sets up Firebase Cloud Messaging for the app and turns incoming messages into system
 * notifications. SetUp checks Google Play services, creates the notification channel and fetches
 * the current token, returning null when the token cannot be read. Firebase calls OnNewToken when
 * the token changes, which forwards it to the shared application state, and OnMessageReceived,
 * which builds a notification that reopens the splash screen with the message data as intent
 * extras. The channel id constant ties the channel created in CreateNotificationChannel to the
 * notifications built in SendNotification.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Renmevik.Application.EasyCaptureBase.Resources;
using Firebase.Messaging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Gms.Common;
using Android.Gms.Extensions;
using AndroidX.Core.App;
using static Android.Gms.Common.ConnectionResult;

namespace Renmevik.Application.EasyCapture
{
    [Service(Exported = false)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class RenmevikFBMessagingService : FirebaseMessagingService
    {

        #region Constant
        //==========================================================================
        //
        // CONSTANT
        //
        //==========================================================================

        public const string NOTIFICATION_CHANNEL_CONTENT_ID = "df.content";

        #endregion
        #region Private and protected fields
        //==========================================================================
        // 
        // PRIVATE AND PROTECTED FIELDs
        //
        //==========================================================================


        #endregion
        #region Public Properties
        //==========================================================================
        // 
        // PUBLIC PROPERTIES
        //
        //==========================================================================


        #endregion
        #region Public methods

        //===================================================================
        // 
        // PUBLIC METHODS
        // 
        //===================================================================

        /// <summary>
        /// Gets the current Firebase token (returns null if not available or not initialized)
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static async Task<string> SetUp(Context context)
        {
            string token = null;

            // Missing Play services is only logged; the method still creates the channel and tries
            // to fetch a token, and a failure of that call is caught below.
            if (!IsPlayServicesAvailable(context))
            {
                ApplicationCoreState.Instance.ApplicationController?.ApplicationViewModel?.SystemUIHandler?.LogError("Google Play service is not available on this device. Renmevik Push notifications will not work");
            }

            // On Android 8.0 and later the channel must exist before anything is posted to it,
            // since notifications on a missing channel are not shown.
            CreateNotificationChannel(context);
            
            // Any failure of the token request leaves token null, which is what the caller gets
            // back.
            try
            {
                var tokenId = await FirebaseMessaging.Instance.GetToken();
                token = tokenId.ToString();
            }
            catch (Exception)
            {
                ApplicationCoreState.Instance.ApplicationController?.ApplicationViewModel?.SystemUIHandler?.LogError("Firebase instance NOT initialized (is null) - no Firebase token (yet) available");
            }
            return token;
        }

        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);

            // Null or empty tokens are skipped, so UpdateFireBaseToken only ever receives a
            // non-empty value.
            if (!string.IsNullOrEmpty(token))
            {
                ApplicationCoreState.Instance.UpdateFireBaseToken(token);
            }
        }

        public static bool IsPlayServicesAvailable(Context context)
        {
            try
            {
                var servicesAvailability = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(context);
                // Any result other than Success, such as an outdated or disabled Play services
                // install, counts as unavailable.
                return servicesAvailability == Success;
            }
            catch (Exception)
            {
                // nothing to do, Exception might occur on devices which does not have Google Play installed at all 
                return false;
            }
        }

        public static void CreateNotificationChannel(Context context)
        {
            // Notification channels exist only from API 26 (Oreo); on older versions nothing is
            // created and NotificationCompat ignores the channel id.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var channel = new NotificationChannel(NOTIFICATION_CHANNEL_CONTENT_ID, EasyCaptureStrings.IDS_NOTIFICATION_CHANNEL_CONTENT_NAME, NotificationImportance.Default)
                {
                    Description = EasyCaptureStrings.IDS_NOTIFICATION_CHANNEL_DESCRIPTION
                };

                var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
                notificationManager.CreateNotificationChannel(channel);
            }
        }

        #endregion
        #region Protected methods
        //===================================================================
        // 
        // PROTECTED METHODS
        // 
        //===================================================================


        #endregion
        #region Overridden methods


        //===================================================================
        // 
        // OVERRIDDEN METHODS
        // 
        //===================================================================

        public override void OnMessageReceived(RemoteMessage message)
        {
            // Only messages with a notification payload produce a banner here; data-only messages
            // are dropped.
            if (message?.GetNotification() != null)
            {
                SendNotification(message.GetNotification().Title, message.GetNotification().Body, message.Data);
            }
        }

        #endregion
        #region Privates methods 

        private void SendNotification(string title, string messageBody, IDictionary<string,string> data)
        {
            // Specify an intent to be triggered, when the user clicks the notification
            var intent = new Intent(this, typeof(SplashScreenActivity));
            // ClearTop closes any activities above an existing splash screen in the task rather
            // than stacking a new one over them.
            intent.AddFlags(ActivityFlags.ClearTop);
            
            // Pass the notification data through intend
            foreach (var key in data.Keys)
            {
                // Every data entry becomes a string extra under the same key, so the splash screen
                // can read the message payload.
                intent.PutExtra(key, data[key]);
            }

            // Request code 0 is reused for every notification, so UpdateCurrent replaces the
            // extras of any earlier pending intent with this message's data; OneShot lets it fire
            // once, and apps targeting Android 12 or later must state mutability explicitly, here
            // Immutable.
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            var notificationColor = AndroidX.Core.Content.ContextCompat.GetColor(this, Resource.Color.green_200);

            // set some custom icon, title and color for the notification banner
            var notificationBuilder = new NotificationCompat.Builder(this, NOTIFICATION_CHANNEL_CONTENT_ID)
                                .SetContentTitle(title)
                                .SetContentText(messageBody)
                                .SetColor(notificationColor)
                                .SetSmallIcon(Resource.Drawable.df_android_statusbar_notification_icon)
                                .SetAutoCancel(true) //When true, the notification will be automatically removed when the user clicks on it.
                                .SetContentIntent(pendingIntent);

            var notificationManager = NotificationManager.FromContext(this);

            // display the (banner) notification
            notificationManager.Notify(0, notificationBuilder.Build());
        }

        #endregion
    }
}
