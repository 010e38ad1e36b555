
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The states of a media converter.
    /// </summary>
    public enum MediaConverterState
    {
        Ready,
        Started,
        Running,
        Converting,
        Completed,
        Finished,
        Cancelled,
        Canceled,
        Failed,
        Error,
        Disposed,
    }
}
