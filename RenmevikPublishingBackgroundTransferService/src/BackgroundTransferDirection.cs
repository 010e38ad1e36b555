/*
 * Chooses whether a transfer job GETs a file down or PUTs one up.
 */
namespace Renmevik.Publishing.BackgroundTransferService
{
    public enum BackgroundTransferDirection
    {
        Download,
        Upload
    }
}
