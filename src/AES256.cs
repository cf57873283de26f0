using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The request encoding of the game server protocol: the request dictionary, written as
/// url-encoded key=value pairs joined by '&amp;', encrypted with AES-256 (CBC, PKCS7) under the key
/// the game and the server share. The result is Base64 of a random 16-byte IV followed by the
/// ciphertext; it travels in the form field "data".
/// </summary>
public static class AES256
{
	/// <summary>The 32-byte key shared with the game server.</summary>
	public const string m_Key = "PHPServerLayer-AES256-SharedKey!";

	/// <summary>
	/// The "select" of the last request encoded; the network layer takes it over when the
	/// request's WWW is assigned to it.
	/// </summary>
	public static string m_LastSelect;

	public static string GetEncryptString(Dictionary<string, string> data)
	{
		StringBuilder plain = new StringBuilder();
		foreach (KeyValuePair<string, string> pair in data)
		{
			if (plain.Length > 0)
				plain.Append('&');
			plain.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value ?? string.Empty));
		}

		string select;
		m_LastSelect = data.TryGetValue("select", out select) ? select : null;

		using (Aes aes = Aes.Create())
		{
			aes.Key = Encoding.UTF8.GetBytes(m_Key);
			aes.GenerateIV();
			byte[] bytes = Encoding.UTF8.GetBytes(plain.ToString());
			byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length);
			byte[] result = new byte[aes.IV.Length + cipher.Length];
			Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
			Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
			return Convert.ToBase64String(result);
		}
	}
}
