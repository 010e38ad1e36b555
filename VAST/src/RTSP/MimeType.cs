/*
 * Parses a media type value into lowercase type and subtype, dropping everything from the first
 * semicolon on; " Application/SDP; x=1" gives "application" and "sdp", and a value without a slash
 * leaves the subtype empty.
 */
namespace VAST.RTSP
{
    /// <summary>
    /// A media type such as "application/sdp", without its parameters.
    /// </summary>
    internal class MimeType
    {
        public MimeType(string value)
        {
            string type = value.Split(RtspGlobal.SEMICOLON)[0].Trim();
            int slash = type.IndexOf('/');
            MediaType = (slash < 0 ? type : type.Substring(0, slash)).Trim().ToLowerInvariant();
            MediaSubType = (slash < 0 ? "" : type.Substring(slash + 1)).Trim().ToLowerInvariant();
        }

        public string MediaType { get; private set; }

        public string MediaSubType { get; private set; }

        public override string ToString()
        {
            return MediaType + "/" + MediaSubType;
        }
    }
}
