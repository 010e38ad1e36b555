using System;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// What synchronization needs of a document, local or remote: its ids, where its media lie
    /// locally and on the server, and its thumbnail in both places.
    /// </summary>
    public interface IDocument
    {
        long Id { get; }
        long RemoteDBId { get; set; }
        string MediaRootDir { get; set; }
        string MediaRootDirRemote { get; set; }
        string Thumbnail { get; set; }
        string ThumbnailRemote { get; set; }
        DateTime ModifiedDate { get; set; }
    }
}
