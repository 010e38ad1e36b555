using System.Collections.Generic;

namespace VAST.RTSP
{
    /// <summary>
    /// The Accept header: media types separated by commas; "*" matches any type or subtype.
    /// </summary>
    internal class MimeTypeList
    {
        private List<MimeType> list = new List<MimeType>();

        public MimeTypeList(string value)
        {
            foreach (string item in value.Split(RtspGlobal.COMMA))
            {
                if (!string.IsNullOrWhiteSpace(item))
                {
                    list.Add(new MimeType(item));
                }
            }
        }

        /// <summary>
        /// The accepted entry that matches the type, or null.
        /// </summary>
        public MimeType IsSupported(string mediaType, string mediaSubType)
        {
            foreach (MimeType item in list)
            {
                if ((item.MediaType == "*" || item.MediaType == mediaType.ToLowerInvariant()) &&
                    (item.MediaSubType == "*" || item.MediaSubType == mediaSubType.ToLowerInvariant()))
                {
                    return item;
                }
            }
            return null;
        }

        public override string ToString()
        {
            return string.Join(", ", list);
        }
    }
}
