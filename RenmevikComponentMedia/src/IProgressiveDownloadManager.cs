
/*
 * Tracks the arrived segments of progressively loaded media, read by index or as the last one.
 * OnDownloadProgressChanged takes an offset and a progress value and returns a bool, and
 * DownloadProgressChanged notifies listeners.
 */
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The parts of a progressively downloaded media that have arrived.
    /// </summary>
    public interface IProgressiveDownloadManager
    {
        event DownloadProgressChangedHandler DownloadProgressChanged;

        int DownloadSegmentCount { get; }
        int TimeStamp { get; }
        bool IsAnySourceRemote { get; set; }

        void Reset();
        ProgressiveDownloadSegment GetDownloadSegment(int i);
        ProgressiveDownloadSegment GetLastSegment();
        bool IsComplete();
        bool HasReceivedOnlyZeroStartSegments();
        bool OnDownloadProgressChanged(double progressOffset, double progress);
    }
}
