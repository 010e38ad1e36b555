/*
 * Both helpers read an intent's string extras through Bundle.GetString passed as the lookup
 * function to PushNotification.TryUnMarshallFrom, and only accept a ContentPushNotification
 * result. An intent with no extras gives false or null.
 */
using System;
using Android.Content;
using Renmevik.LibraryCore.WebServices;

namespace Renmevik.Application.EasyCapture
{
    public static class PushNotificationHelpers
    {
        public static bool IsIntentPushNoticationContent(Intent intent)
        {
            if (intent?.Extras == null)
                return false;

            var bundle = intent.Extras;
            // TryUnMarshallFrom receives the bundle's string lookup instead of the bundle itself.
            Func<string, string> getExtraFunc = bundle.GetString;
            var notification = PushNotification.TryUnMarshallFrom(getExtraFunc);
            // Any other kind of push notification, or none, gives false.
            return notification != null && notification is ContentPushNotification;
        }

        public static ContentPushNotification IntentToContentPushNotication(Intent intent)
        {
            if (intent?.Extras == null)
                return null;

            var bundle = intent.Extras;
            Func<string, string> getExtraFunc = bundle.GetString;
            var notification = PushNotification.TryUnMarshallFrom(getExtraFunc);
            // Any other kind of push notification, or none, gives null.
            return notification as ContentPushNotification;
        }
    }
}
