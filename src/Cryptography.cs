using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES (CBC, PKCS7 padding) over text: the key and IV are given as text whose UTF-8 bytes are
/// 16, 24 or 32 bytes (key) and 16 bytes (IV) long; the cipher text travels as base64.
/// </summary>
public class Cryptography
{
	public static string EncryptAES(string text, string key, string iv)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = Encoding.UTF8.GetBytes(key);
			aes.IV = Encoding.UTF8.GetBytes(iv);
			byte[] plain = Encoding.UTF8.GetBytes(text);
			byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
			return Convert.ToBase64String(cipher);
		}
	}

	/// <summary>
	/// Throws on text that is not base64 or not made with the same key and IV.
	/// </summary>
	public static string DecryptAES(string text, string key, string iv)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = Encoding.UTF8.GetBytes(key);
			aes.IV = Encoding.UTF8.GetBytes(iv);
			byte[] cipher = Convert.FromBase64String(text);
			byte[] plain = aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length);
			return Encoding.UTF8.GetString(plain);
		}
	}
}
