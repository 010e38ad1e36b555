using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Component.Media;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The text shown to the user for a recorder (or IP source) failure, chosen by its error type.
    /// </summary>
    public static class MediaRecorderExceptionMessages
    {
        /// <summary>
        /// Connection, credential and encoding profile errors get their own text; any other error
        /// shows the exception's message, or the generic IP source error when it has none.
        /// </summary>
        public static string MessageFor(MediaRecorderException exception)
        {
            switch (exception.ErrorType)
            {
                case MediaRecorderErrorType.ConnectionMissingAuthentication:
                case MediaRecorderErrorType.AuthorizationRequired:
                    return EasyCaptureStrings.IDS_IPC_CREDENTIALSNEEDED;
                case MediaRecorderErrorType.ConnectionAuthenticationFailure:
                case MediaRecorderErrorType.WrongCorruptedCredentials:
                    return EasyCaptureStrings.IDS_IPC_WRONGCREDENTIALS;
                case MediaRecorderErrorType.ConnectionFailure:
                case MediaRecorderErrorType.UnableToConnectToIPCamera:
                    return EasyCaptureStrings.IDS_IPC_CANNOTCONNECT;
                case MediaRecorderErrorType.UnableToGetProfilesFromIP:
                    return EasyCaptureStrings.IDS_IPC_ERROR_ENCODING_PROFILE_NOT_EXIST;
                case MediaRecorderErrorType.UnableToGetProfileFormIP:
                case MediaRecorderErrorType.PreferredEncodingProfileNotFoundFromIP:
                    return EasyCaptureStrings.IDS_IPC_ERROR_ENCODING_PROFILE_NOT_FOUND;
                case MediaRecorderErrorType.H264ProfilesOnly:
                    return EasyCaptureStrings.IDS_IPC_ERROR_ENCODING_PROFILE_NOT_SUPPORTED;
                case MediaRecorderErrorType.UnableToGetURIFromProfile:
                    return EasyCaptureStrings.IDS_IPC_ERROR_STREAM_URL_NULL;
                default:
                    return string.IsNullOrEmpty(exception.Message) ? EasyCaptureStrings.IDS_IPC_ERROR : exception.Message;
            }
        }
    }
}
