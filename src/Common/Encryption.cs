/*
 * Encrypts and decrypts strings with AES under a key stretched from the shared secret by PBKDF2,
 * with a new random salt for each message. EncryptStringAES writes salt, then IV, then cipher
 * bytes into one base64 string, and DecryptStringAES reads them back at the same offsets. It
 * passes the stored salt to CreateAes, so it derives the same key again.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WelnoLin.Common {

	/// <summary>
	/// AES with a key derived from the shared secret. The cipher text is base64 of salt, IV and the encrypted bytes.
	/// An empty or null text gives an empty string both ways.
	/// </summary>
	public static class Encryption {

		private const int SaltSize = 16;

		public static string EncryptStringAES(string plainText, string sharedSecret) {
			if (string.IsNullOrEmpty(plainText)) {
				return string.Empty;
			}
			byte[] salt = new byte[SaltSize];
			using (RandomNumberGenerator random = RandomNumberGenerator.Create()) {
				random.GetBytes(salt);
			}
			using (Aes aes = CreateAes(sharedSecret, salt))
			using (MemoryStream output = new MemoryStream()) {
				// The IV goes after the salt and before the cipher bytes because decryption reads
				// it from exactly that place.
				aes.GenerateIV();
				output.Write(salt, 0, salt.Length);
				output.Write(aes.IV, 0, aes.IV.Length);
				// Disposing the CryptoStream flushes the final padded block into output, so
				// ToArray has to come after this using block ends.
				using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write)) {
					byte[] plain = Encoding.UTF8.GetBytes(plainText);
					crypto.Write(plain, 0, plain.Length);
				}
				return Convert.ToBase64String(output.ToArray());
			}
		}

		public static string DecryptStringAES(string cipherText, string sharedSecret) {
			if (string.IsNullOrEmpty(cipherText)) {
				return string.Empty;
			}
			byte[] data = Convert.FromBase64String(cipherText);
			byte[] salt = new byte[SaltSize];
			Array.Copy(data, salt, SaltSize);
			using (Aes aes = CreateAes(sharedSecret, salt)) {
				// BlockSize is in bits, so AES's 128 gives a 16-byte IV, the size GenerateIV
				// wrote, and the cipher bytes start at offset 32.
				byte[] iv = new byte[aes.BlockSize / 8];
				Array.Copy(data, SaltSize, iv, 0, iv.Length);
				aes.IV = iv;
				int offset = SaltSize + iv.Length;
				using (ICryptoTransform decryptor = aes.CreateDecryptor()) {
					return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, offset, data.Length - offset));
				}
			}
		}

		private static Aes CreateAes(string sharedSecret, byte[] salt) {
			Aes aes = Aes.Create();
			using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(sharedSecret, salt, 10000)) {
				aes.Key = key.GetBytes(aes.KeySize / 8);
			}
			return aes;
		}
	}
}
