namespace Renmevik.Model.WebSession
{
    /// <summary>
    /// A file attached to content on the back-end: where to download it and its original name.
    /// </summary>
    public class DownloadFileInfo
    {
        public string DirectUrl { get; set; }
        public string OriginalFilename { get; set; }
    }
}
