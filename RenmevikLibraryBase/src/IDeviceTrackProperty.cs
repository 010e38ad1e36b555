namespace Renmevik.Library.Base
{
    /// <summary>
    /// A device track property's thumbnail, locally and on the server.
    /// </summary>
    public interface IDeviceTrackProperty
    {
        string Thumbnail { get; set; }
        string ThumbnailRemote { get; set; }
    }
}
