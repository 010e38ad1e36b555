using System;
using Renmevik.Library.Base;

namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// A push message about a piece of content: the reference ("dcpref", in DCPReference path
    /// form) of the collection or match it concerns.
    /// </summary>
    public class ContentPushNotification : PushNotification
    {
        public const string TypeName = "content";
        public const string ReferenceKey = "dcpref";

        public DCPReference DCPReference { get; set; }

        internal new static ContentPushNotification TryUnMarshallFrom(Func<string, string> getValue)
        {
            string reference = getValue(ReferenceKey);
            if (string.IsNullOrEmpty(reference))
                return null;

            try
            {
                return new ContentPushNotification { DCPReference = new DCPReference(reference) };
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
