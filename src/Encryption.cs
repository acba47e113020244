/*
 * Encrypt and Decrypt share one byte layout: Decrypt splits off as many leading bytes as Encrypt's
 * IV holds, one AES block, then reads the rest as CBC cipher text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES with the key's SHA-256; the random IV is stored before the cipher text, all in base64.
/// </summary>
public static class Encryption
{
	public static string Encrypt(string text, string key)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = KeyBytes(key);
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
			byte[] data = new byte[aes.IV.Length + cipher.Length];
			aes.IV.CopyTo(data, 0);
			cipher.CopyTo(data, aes.IV.Length);
			return Convert.ToBase64String(data);
		}
	}

	public static string Decrypt(string text, string key)
	{
		byte[] data = Convert.FromBase64String(text);
		using (Aes aes = Aes.Create())
		{
			aes.Key = KeyBytes(key);
			// AES blocks are 128 bits, so the first 16 bytes are the IV.
			int ivLength = aes.BlockSize / 8;
			byte[] plain = aes.DecryptCbc(data.AsSpan(ivLength), data.AsSpan(0, ivLength));
			return Encoding.UTF8.GetString(plain);
		}
	}

	private static byte[] KeyBytes(string key)
	{
		// A null key hashes like an empty one; every key becomes a 32-byte AES-256 key.
		return SHA256.HashData(Encoding.UTF8.GetBytes(key ?? string.Empty));
	}
}
