namespace Renmevik.Library.Base
{
    /// <summary>
    /// An attached file's location, locally and on the server.
    /// </summary>
    public interface IAttachedFile
    {
        string DownloadURL { get; set; }
        string DownloadURLRemote { get; set; }
    }
}
