using Android.Content;
using Android.Icu.Util;
using Android.OS;
using Renmevik.Library.Common;
using System.Linq;
using System.Text;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// this class provides "eye candy" to simplify check of TV context recreation requests
    /// </summary>
    public static class TvContextRecreationHelper
    {
        /// <summary>
        /// Intent extra key holding the serialized application context.
        /// </summary>
        private const string TVCONTEXTRECREATION_KEY = "df.tv.context.recreate";

        /// <summary>
        /// this tests whether the whether the requesting intent is a context recreation request
        /// </summary>
        /// <param name="intent">the intent to test</param>
        /// <returns>true if the intent is a context recreation request</returns>
        public static bool IsIntentTvContextRecreation(Intent intent)
        {
            // no Extras - return default
            if (intent?.Extras == null)
            {
                return false;
            }
            // test for key
            var tvcontextrecreation = intent.Extras.GetString(TVCONTEXTRECREATION_KEY);
            // An empty string counts as no request, so every caller also treats a present but
            // empty extra as absent.
            return !string.IsNullOrEmpty(tvcontextrecreation);
        }

        /// <summary>
        /// extracts a TvContext object from a context recreation request. This method may return null
        /// with no failure
        /// </summary>
        /// <param name="intent">an intent to query</param>
        /// <returns>the application context, or null</returns>
        public static IApplicationContext IntentToTvContext(Intent intent)
        {
            // not a context recreation request - return default
            if (!IsIntentTvContextRecreation(intent))
            {
                return null;
            }
            // a context recreation string exists - try to convert to object, returning null in failure
            var serialized = intent.Extras.GetString(TVCONTEXTRECREATION_KEY);
            // Can still return null when the string does not parse back into a context.
            var retVal = ApplicationContext.FromStringRepresentation(serialized);
            return retVal;
        }

        /// <summary>
        /// copies a TvContext to an Intent if a context recreation request
        /// </summary>
        /// <param name="toIntent">the destination intent</param>
        /// <param name="fromIntent">the intent with the tvcontext</param>
        /// <returns>true if the context was copied</returns>
        public static bool CopyTvContextToFrom(Intent toIntent, Intent fromIntent)
        {
            // bail if no destination intent
            if (toIntent == null)
            {
                return false;
            }
            // bail if no source intent
            if (fromIntent?.Extras == null)
            {
                return false;
            }
            // is it a recreate request
            if (!IsIntentTvContextRecreation(fromIntent))
            {
                // nope - return false
                return false;
            }
            // retrieve the string representation of the context
            string value = fromIntent.Extras.GetString(TVCONTEXTRECREATION_KEY);
            // Already ruled out by the recreation check above, but it keeps an empty value from
            // being copied.
            if (string.IsNullOrEmpty(value))
            {
                // nope - nothing to return
                return false;
            }
            // place the value in the destination intent
            toIntent.PutExtra(TVCONTEXTRECREATION_KEY, value);
            // success
            return true;
        }

        /// <summary>
        /// sets the TvContext request of a destination request
        /// </summary>
        /// <param name="applicationContext">the application context to add to the request</param>
        /// <param name="toIntent">the destination request</param>
        /// <returns>true if the context was added</returns>
        public static bool AddTvContextAsExtraTo(IApplicationContext applicationContext, Intent toIntent)
        {
            // bail if no destination intent
            if (toIntent == null)
            {
                return false;
            }
            // bail if no object in
            if (applicationContext == null)
	        {
                return false;
	        }
            // retrieve a serialized representation
            var asString = ApplicationContext.ToStringRepresentation(applicationContext);
            // A context that serializes to an empty string is not added, since the receiver would
            // not read it as a request.
            if (string.IsNullOrEmpty(asString))
            {
                // nope, bail
                return false;
            }
            // add to intent
            toIntent.PutExtra(TVCONTEXTRECREATION_KEY, asString);
            // return success
            return true;
        }
    }
}
