/*
 * Encrypts and decrypts with AES in CBC mode under one built-in 16-byte key and IV, so Decrypt
 * reverses Encrypt. The string overloads wrap the byte ones: UTF-8 then Base64 on the way out,
 * Base64 then UTF-8 on the way back.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 暗号化
/// AES with the project's fixed key; strings travel as Base64 text.
/// </summary>
public static class Crypt
{
	private static readonly byte[] key = Encoding.UTF8.GetBytes("kc8QeT2vWn5xR7aZ");
	private static readonly byte[] iv = Encoding.UTF8.GetBytes("p4LmY9sD3hJ6uB1f");

	public static string Encrypt(string text)
	{
		return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(text)));
	}

	public static string Decrypt(string text)
	{
		// Text that is not Base64 throws FormatException here. Bytes that are not Encrypt output
		// usually fail the padding check and throw CryptographicException.
		return Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(text)));
	}

	public static byte[] Encrypt(byte[] data)
	{
		using (var aes = Aes.Create())
		{
			aes.Key = key;
			return aes.EncryptCbc(data, iv);
		}
	}

	public static byte[] Decrypt(byte[] data)
	{
		using (var aes = Aes.Create())
		{
			aes.Key = key;
			return aes.DecryptCbc(data, iv);
		}
	}
}
