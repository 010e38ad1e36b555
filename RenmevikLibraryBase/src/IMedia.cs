namespace Renmevik.Library.Base
{
    /// <summary>
    /// A media with its paths both locally and on the server (the *Remote values), as the
    /// synchronization visitors remap them.
    /// </summary>
    public interface IMedia
    {
        string Thumbnail { get; set; }
        string ThumbnailRemote { get; set; }
        string LocalURL { get; set; }
        string LocalURLRemote { get; set; }
        string PreviewPDURL { get; set; }
        string PreviewPDURLRemote { get; set; }
        MediaProperties VideoProperties { get; }
        bool HasRemoteMedia { get; }
    }
}
