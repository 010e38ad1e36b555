
/*
 * Failure reasons, grouped by kind: generic or unknown errors, format and file problems, local and
 * remote source issues, server and HTTP errors, network loss, and display problems. Several values
 * are close in name, such as Unknown and UnknownError, so a switch over this enum must list each
 * one it handles. Unknown is value zero, the value of an unset field.
 */
namespace Renmevik.Component.Media
{
    /// <summary>
    /// Why media could not be opened or played.
    /// </summary>
    public enum MediaFailedErrorType
    {
        Unknown,
        UnknownError,
        GeneralError,
        GenericFail,
        UnsupportedFormat,
        VideoFormatNotSupported,
        MediaFailedFormatError,
        MediaFailedNotStarted,
        Incompatible,
        InvalidFile,
        InvalidMediaUri,
        NoTrack,
        FileNotFound,
        LocalFileNotFound,
        LocalSourceInvalid,
        RemoteFileNotFound,
        RemoteSourceInvalid,
        ServerNotReached,
        ServerError,
        ServiceUnavailable,
        HttpError,
        HttpConnectionLostDuringPlayback,
        NoInternetConnexion,
        NetworkConnectionLost,
        NetworkNotAvailable,
        NetworkUnreachableDuringPlayback,
        NetworkUnrelated,
        NetworkDownloadProcess,
        ConnectionProblem,
        VideoOpen,
        VideoSmoothPlayback,
        Display,
        ColorDepth,
    }
}
