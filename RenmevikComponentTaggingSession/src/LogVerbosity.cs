namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// The level a message is logged at
    /// </summary>
    public enum LogVerbosity
    {
        /// <summary> An error </summary>
        Error,
        /// <summary> A warning </summary>
        Warning
    }
}
