namespace Renmevik.Library.Base
{
    /// <summary>
    /// A segment's thumbnail, locally and on the server.
    /// </summary>
    public interface ISegment
    {
        string Thumbnail { get; set; }
        string ThumbnailRemote { get; set; }
    }
}
