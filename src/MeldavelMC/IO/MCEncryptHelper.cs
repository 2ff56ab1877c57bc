/*
 * Encrypts and decrypts byte files and makes hash-key strings, using only System.IO and
 * System.Security.Cryptography. WriteToFile calls EncryptData, and ReadFromFile calls DecryptData.
 * Both build their cipher through CreateAes, so a file reads back only with the same key string it
 * was written with. ToHashKey is separate and does not touch the cipher.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MeldavelMC.Unity.IO
{
	/// <summary>
	/// 暗号化ファイルの読み書きとハッシュキー.
	/// 暗号化: AES-256-CBC(PKCS7)、鍵 = SHA-256(鍵文字列のUTF-8)、データ = [IV 16バイト][暗号文].
	/// ハッシュキー: MD5 の16進小文字32文字.
	/// (UnityEngine を使わないので、サーバのスタンドインからも同じ形式で読み書きできる)
	/// </summary>
	public static class MCEncryptHelper
	{
		/// <summary>
		/// AES block size. It is both the length of the IV prefix and the minimum data length
		/// accepted for decryption.
		/// </summary>
		const int IVSize = 16;

		/// <summary>
		/// 暗号化ファイルを読んで復号する. ファイルが無ければ null.
		/// </summary>
		public static byte[] ReadFromFile(string key, string path)
		{
			// A missing file gives null. A file that exists but has the wrong key or is damaged
			// throws from DecryptData.
			if (!File.Exists(path))
			{
				return null;
			}
			return DecryptData(key, File.ReadAllBytes(path));
		}

		public static void WriteToFile(byte[] data, string key, string path)
		{
			string dir = Path.GetDirectoryName(path);
			// GetDirectoryName is empty for a bare file name, so no directory is created in that
			// case.
			if (!string.IsNullOrEmpty(dir))
			{
				Directory.CreateDirectory(dir);
			}
			File.WriteAllBytes(path, EncryptData(key, data));
		}

		public static byte[] EncryptData(string key, byte[] data)
		{
			using (Aes aes = CreateAes(key))
			{
				// A new random IV is made on each call, so encrypting the same data twice gives
				// different bytes. It is stored in front of the ciphertext so decryption can
				// recover it.
				aes.GenerateIV();
				using (ICryptoTransform encryptor = aes.CreateEncryptor())
				{
					byte[] body = encryptor.TransformFinalBlock(data, 0, data.Length);
					// Example: 20 bytes of data pad to 32 bytes of ciphertext, so the output is 16
					// + 32 = 48 bytes.
					byte[] ret = new byte[IVSize + body.Length];
					Buffer.BlockCopy(aes.IV, 0, ret, 0, IVSize);
					Buffer.BlockCopy(body, 0, ret, IVSize, body.Length);
					return ret;
				}
			}
		}

		/// <summary>
		/// 復号. 鍵違い・壊れたデータは CryptographicException.
		/// </summary>
		public static byte[] DecryptData(string key, byte[] data)
		{
			if (data == null || data.Length < IVSize)
			{
				throw new CryptographicException("[MCEncryptHelper] data too short");
			}
			using (Aes aes = CreateAes(key))
			{
				// The first 16 bytes are the IV, and only the rest is decrypted.
				byte[] iv = new byte[IVSize];
				Buffer.BlockCopy(data, 0, iv, 0, IVSize);
				aes.IV = iv;
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					return decryptor.TransformFinalBlock(data, IVSize, data.Length - IVSize);
				}
			}
		}

		public static string ToHashKey(string source)
		{
			return ToHashKey(source, Encoding.UTF8);
		}

		public static string ToHashKey(string source, Encoding encoding)
		{
			using (MD5 md5 = MD5.Create())
			{
				// The 16-byte MD5 digest becomes 32 characters. Format "x2" keeps leading zeros,
				// so 0x0a becomes "0a".
				byte[] hash = md5.ComputeHash(encoding.GetBytes(source));
				var sb = new StringBuilder(hash.Length * 2);
				foreach (byte b in hash)
				{
					sb.Append(b.ToString("x2"));
				}
				return sb.ToString();
			}
		}

		static Aes CreateAes(string key)
		{
			Aes aes = Aes.Create();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			using (SHA256 sha = SHA256.Create())
			{
				// The 32-byte SHA-256 digest gives the 256-bit key. A null key is hashed as an
				// empty string, so it gives the same key as "".
				aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
			}
			return aes;
		}
	}
}
