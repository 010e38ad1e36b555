namespace VAST.RTP
{
    /// <summary>
    /// The library's own RTP header extensions.
    /// </summary>
    internal enum RtpHeaderExtension
    {
        None = 0,
        /// <summary>
        /// A CRC-32 of the payload, checked on receipt.
        /// </summary>
        Crc32 = 1
    }
}
