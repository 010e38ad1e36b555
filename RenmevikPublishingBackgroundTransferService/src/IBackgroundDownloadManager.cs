namespace Renmevik.Publishing.BackgroundTransferService
{
    /// <summary>
    /// Transfers from the back-end (or any web address) to files on the device.
    /// </summary>
    public interface IBackgroundDownloadManager : IBackgroundTransferManager
    {
    }
}
