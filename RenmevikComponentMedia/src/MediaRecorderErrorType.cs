
/*
 * Recorder failure reasons: configuration and audio problems, missing capture devices or sources,
 * and buffer source and file errors. It also covers connection, authentication and profile
 * failures when reaching an IP camera. Unknown is value zero.
 */
namespace Renmevik.Component.Media
{
    /// <summary>
    /// Why a recorder (or its IP camera source) failed.
    /// </summary>
    public enum MediaRecorderErrorType
    {
        Unknown,
        ConfigurationError,
        AudioRecord,
        RecordingNoCaptureDevice,
        NoMediaSource,
        MediaSourceError,
        FilterGraphInvalidSetup,
        BufferSourceInitialization,
        BufferSourceNotFound,
        InternalFileIoError,
        ConnectionFailure,
        ConnectionMissingAuthentication,
        ConnectionAuthenticationFailure,
        AuthorizationRequired,
        WrongCorruptedCredentials,
        UnableToConnectToIPCamera,
        UnableToGetProfilesFromIP,
        UnableToGetProfileFormIP,
        UnableToGetURIFromProfile,
        PreferredEncodingProfileNotFoundFromIP,
        H264ProfilesOnly,
    }
}
