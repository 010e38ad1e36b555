using System;
using System.Security.Cryptography;

namespace VAST.Common
{
    /// <summary>
    /// AES-128 CBC with PKCS7 padding over single units of media data (a NAL unit, an RTP
    /// payload); each call is a complete message that starts from the same initialization vector.
    /// </summary>
    public class Encrypter : IDisposable
    {
        private Aes aes;
        private byte[] iv;

        /// <param name="key">16-byte key.</param>
        /// <param name="iv">16-byte initialization vector; zeros if not given.</param>
        public Encrypter(byte[] key, byte[] iv = null)
        {
            aes = Aes.Create();
            aes.Key = key;
            this.iv = iv ?? new byte[16];
        }

        /// <summary>
        /// Encrypts the data and appends the result to the output packet.
        /// </summary>
        /// <returns>Number of bytes appended.</returns>
        public int EncryptFinal(byte[] data, int offset, int length, PacketBuffer output)
        {
            byte[] result = aes.EncryptCbc(new ReadOnlySpan<byte>(data, offset, length), iv, PaddingMode.PKCS7);
            return output.Append(result) ? result.Length : 0;
        }

        /// <summary>
        /// Decrypts the data and appends the result to the output packet.
        /// </summary>
        /// <returns>Number of bytes appended.</returns>
        public int DecryptFinal(byte[] data, int offset, int length, PacketBuffer output)
        {
            byte[] result = aes.DecryptCbc(new ReadOnlySpan<byte>(data, offset, length), iv, PaddingMode.PKCS7);
            return output.Append(result) ? result.Length : 0;
        }

        public void Dispose()
        {
            aes.Dispose();
        }
    }
}
