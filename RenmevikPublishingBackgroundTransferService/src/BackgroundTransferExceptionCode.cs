/*
 * Reasons a transfer can fail, carried by its exception.
 */
namespace Renmevik.Publishing.BackgroundTransferService
{
    public enum BackgroundTransferExceptionCode
    {
        Unknown,
        MissingFile,
        /// <summary>
        /// An alias with MissingFile's value, so the two compare equal.
        /// </summary>
        ReportedMissing = MissingFile,
        SessionNotOpen,
        ServerRefused
    }
}
