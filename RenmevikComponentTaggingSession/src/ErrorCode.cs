namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// The cause of a <see cref="TaggingSessionException"/>
    /// </summary>
    public enum ErrorCode
    {
        /// <summary> Any other failure </summary>
        Unknown,
        /// <summary> The operation is not allowed in the current state </summary>
        InvalidOperation,
        /// <summary> The service refused an argument (such as an unknown token or identifier) </summary>
        InvalidArgument,
        /// <summary> The service can not be reached </summary>
        ServiceUnreachable,
        /// <summary> The operation was cancelled by the caller </summary>
        UserCancelled,
        /// <summary> No local clock has been given to the client </summary>
        ClockNotInitialized,
        /// <summary> The local clock is not synchronized with the service clock yet </summary>
        ClocksNotSynchronized,
        /// <summary> The tagging session library is not installed </summary>
        LibNotInstalled,
        /// <summary> The tagging session library has a version that can not be used </summary>
        InvalidLibVersion
    }
}
