using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Renmevik.Application.EasyCaptureBase
{
	/// <summary>
	/// Encrypts settings values before they are stored (ActivationSettings keeps the account id
	/// only in this form). AES-256-CBC with PKCS7 padding; each call draws a fresh salt and IV, the
	/// key is derived from the application's settings passphrase with PBKDF2 (SHA-256), and the
	/// text returned is Base64 of salt, IV and cipher text.
	/// </summary>
	public static class Encryptor
	{
		private const string	SettingsPassphrase = "Renmevik.Application.EasyCaptureBase.Settings";
		private const int		SaltSize = 16;
		private const int		IvSize = 16;
		private const int		KeySize = 32;
		private const int		Iterations = 10000;

		/// <summary>
		/// Encrypts the text; the same text gives a different result on each call.
		/// </summary>
		public static string Encrypt(string plainText)
		{
			if (plainText == null)
				throw new ArgumentNullException("plainText");

			var salt = RandomNumberGenerator.GetBytes(SaltSize);
			using (var aes = Aes.Create())
			{
				aes.Key = DeriveKey(salt);
				aes.GenerateIV();

				using (var output = new MemoryStream())
				{
					output.Write(salt, 0, salt.Length);
					output.Write(aes.IV, 0, aes.IV.Length);
					var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV, PaddingMode.PKCS7);
					output.Write(cipher, 0, cipher.Length);
					return Convert.ToBase64String(output.ToArray());
				}
			}
		}

		/// <summary>
		/// Decrypts a text made by Encrypt. Throws FormatException or CryptographicException when
		/// the text was not made by Encrypt or was altered.
		/// </summary>
		public static string Decrypt(string cipherText)
		{
			if (cipherText == null)
				throw new ArgumentNullException("cipherText");

			var data = Convert.FromBase64String(cipherText);
			if (data.Length < SaltSize + IvSize + 16)
				throw new CryptographicException("The encrypted text is too short.");

			var salt = new byte[SaltSize];
			var iv = new byte[IvSize];
			Buffer.BlockCopy(data, 0, salt, 0, SaltSize);
			Buffer.BlockCopy(data, SaltSize, iv, 0, IvSize);
			var cipher = new byte[data.Length - SaltSize - IvSize];
			Buffer.BlockCopy(data, SaltSize + IvSize, cipher, 0, cipher.Length);

			using (var aes = Aes.Create())
			{
				aes.Key = DeriveKey(salt);
				return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, iv, PaddingMode.PKCS7));
			}
		}

		private static byte[] DeriveKey(byte[] salt)
		{
			return Rfc2898DeriveBytes.Pbkdf2(SettingsPassphrase, salt, Iterations, HashAlgorithmName.SHA256, KeySize);
		}
	}
}
