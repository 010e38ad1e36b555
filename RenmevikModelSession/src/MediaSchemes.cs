namespace Renmevik.Model.Session
{
    /// <summary>
    /// The URI schemes of media paths: a live capture buffer ("buffer://..."), or a file on a web
    /// server.
    /// </summary>
    public static class MediaSchemes
    {
        public const string BufferScheme = "buffer";
        public const string HttpScheme = "http";
        public const string HttpsScheme = "https";
    }
}
