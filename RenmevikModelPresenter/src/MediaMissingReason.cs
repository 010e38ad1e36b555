/*
 * Lists the reasons why a media file can be reported as unavailable.
 */
namespace Renmevik.Model.Presenter
{
    public enum MediaMissingReason
    {
        UnknownReason,
        FileNotFound,
        DriveNotConnected,
        NetworkNotConnected,
        NetworkHostUnreachable,
        UnknownHost
    }
}
