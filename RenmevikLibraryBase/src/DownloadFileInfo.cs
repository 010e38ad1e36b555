using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A file of a match that can be downloaded: where to get it and the name it had.
    /// </summary>
    [DataContract]
    public class DownloadFileInfo
    {
        public DownloadFileInfo() { }

        public DownloadFileInfo(string directUrl, string originalFilename)
        {
            DirectUrl = directUrl;
            OriginalFilename = originalFilename;
        }

        [DataMember]
        public string DirectUrl { get; set; }
        [DataMember]
        public string OriginalFilename { get; set; }
    }
}
