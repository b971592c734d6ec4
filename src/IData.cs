using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Base of the saved data sets (GamePlayData, SystemData): string values by key, written out as
/// "key=value" lines. Encrypted, the lines are led by their SHA-256 and the whole is AES-encrypted
/// (Cryptography) with a key derived from the class name, as base64 text; a save that does not
/// decrypt or whose hash does not match is rejected whole, and the values already set (the
/// defaults) stay.
/// </summary>
public abstract class IData
{
	private Dictionary<string, string> data = new Dictionary<string, string>();

	/// <summary>
	/// null for a key never set.
	/// </summary>
	public string GetData(string key)
	{
		string value = null;
		data.TryGetValue(key, out value);
		return value;
	}

	public void SetData<T>(string key, T value)
	{
		data[key] = (value == null) ? string.Empty : value.ToString();
	}

	public string ExportSaveData(bool encrypt)
	{
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, string> pair in data)
		{
			sb.Append(pair.Key).Append('=').Append(Escape(pair.Value)).Append('\n');
		}
		string text = sb.ToString();
		if (!encrypt)
		{
			return text;
		}

		string key, iv;
		MakeKey(out key, out iv);
		return Cryptography.EncryptAES(Hash(text) + "\n" + text, key, iv);
	}

	/// <summary>
	/// Sets every key the save holds over the current values. Returns false, and changes nothing,
	/// for a missing (null or empty), undecryptable, tampered or malformed save.
	/// </summary>
	public bool ImportSaveData(string saveData, bool encrypt)
	{
		if (string.IsNullOrEmpty(saveData))
		{
			return false;
		}

		string text = saveData;
		if (encrypt)
		{
			string key, iv;
			MakeKey(out key, out iv);
			try
			{
				text = Cryptography.DecryptAES(saveData.Trim(), key, iv);
			}
			catch (Exception)
			{
				Debug.Log("save data is damaged : " + GetType().Name);
				return false;
			}

			int split = text.IndexOf('\n');
			if (split < 0 || text.Substring(0, split) != Hash(text.Substring(split + 1)))
			{
				Debug.Log("save data is damaged : " + GetType().Name);
				return false;
			}
			text = text.Substring(split + 1);
		}

		Dictionary<string, string> loaded = new Dictionary<string, string>();
		foreach (string line in text.Split('\n'))
		{
			if (line.Length == 0)
				continue;
			int split = line.IndexOf('=');
			if (split <= 0)
			{
				Debug.Log("save data is damaged : " + GetType().Name);
				return false;
			}
			loaded[line.Substring(0, split)] = Unescape(line.Substring(split + 1));
		}

		foreach (KeyValuePair<string, string> pair in loaded)
		{
			data[pair.Key] = pair.Value;
		}
		return true;
	}

	private void MakeKey(out string key, out string iv)
	{
		string seed = Hash("IData/" + GetType().Name);
		key = seed.Substring(0, 32);
		iv = seed.Substring(32, 16);
	}

	private static string Hash(string text)
	{
		using (SHA256 sha = SHA256.Create())
		{
			byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash)
				sb.Append(b.ToString("x2"));
			return sb.ToString();
		}
	}

	private static string Escape(string value)
	{
		return value.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
	}

	private static string Unescape(string value)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < value.Length; i++)
		{
			char c = value[i];
			if (c == '\\' && i + 1 < value.Length)
			{
				i++;
				c = value[i] == 'n' ? '\n' : (value[i] == 'r' ? '\r' : value[i]);
			}
			sb.Append(c);
		}
		return sb.ToString();
	}
}
