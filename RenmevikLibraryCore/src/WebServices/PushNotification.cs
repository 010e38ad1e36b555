using System;

namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// A push message from the back-end, carried as named string values (the push service's
    /// data fields). The "type" value says which kind of notification it is.
    /// </summary>
    public abstract class PushNotification
    {
        public const string TypeKey = "type";

        /// <summary>
        /// Reads a notification from its named values; null when they hold none or one of an
        /// unknown kind.
        /// </summary>
        public static PushNotification TryUnMarshallFrom(Func<string, string> getValue)
        {
            if (getValue == null)
                return null;

            string type = getValue(TypeKey);
            if (type == ContentPushNotification.TypeName)
                return ContentPushNotification.TryUnMarshallFrom(getValue);

            return null;
        }
    }
}
