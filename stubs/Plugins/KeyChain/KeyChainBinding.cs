// Stand-in for the iOS Keychain plug-in binding (KeyChainBinding): written from the calls in src/ (YTSApp, LoginData);
// not the plug-in's code. The device keychain is a file "keychain.dat" under the folder given to Init, its values
// encrypted with AES under a key derived from the cipher key given to Init.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class KeyChainBinding
{
	const string FileName = "keychain.dat";

	static string filePath;
	static byte[] aesKey;
	static readonly Dictionary<string, string> items = new Dictionary<string, string>();

	/// <summary>Where the plug-in reports what it does (the game points it at its logger).</summary>
	public static Action<string> LogEvent;

	public static void Init(string directory, string cipherKey)
	{
		Directory.CreateDirectory(directory);
		filePath = Path.Combine(directory, FileName);
		aesKey = SHA256.HashData(Encoding.UTF8.GetBytes(cipherKey ?? string.Empty));
		items.Clear();
		if (!File.Exists(filePath)) return;
		try
		{
			foreach (var line in Decrypt(File.ReadAllBytes(filePath)).Split('\n'))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) items[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}
		catch (Exception e)
		{
			Log("[KeyChainBinding] unreadable keychain file, starting empty: " + e.Message);
		}
	}

	public static bool SetItem(string key, string value)
	{
		if (filePath == null) { Log("[KeyChainBinding] SetItem before Init: " + key); return false; }
		if (value == null) items.Remove(key); else items[key] = value;
		try
		{
			var sb = new StringBuilder();
			foreach (var kv in items) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			File.WriteAllBytes(filePath, Encrypt(sb.ToString()));
			return true;
		}
		catch (IOException e)
		{
			Log("[KeyChainBinding] SetItem failed: " + key + " : " + e.Message);
			return false;
		}
	}

	public static string GetItem(string key)
	{
		string value;
		return items.TryGetValue(key, out value) ? value : null;
	}

	static void Log(string msg) { LogEvent?.Invoke(msg); }

	static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

	static string Unescape(string s)
	{
		var sb = new StringBuilder();
		for (int i = 0; i < s.Length; i++)
		{
			if (s[i] == '\\' && i + 1 < s.Length) { i++; sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]); }
			else sb.Append(s[i]);
		}
		return sb.ToString();
	}

	static byte[] Encrypt(string text)
	{
		using (var aes = Aes.Create())
		{
			aes.Key = aesKey;
			aes.GenerateIV();
			byte[] body = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
			var result = new byte[aes.IV.Length + body.Length];
			aes.IV.CopyTo(result, 0);
			body.CopyTo(result, aes.IV.Length);
			return result;
		}
	}

	static string Decrypt(byte[] data)
	{
		using (var aes = Aes.Create())
		{
			aes.Key = aesKey;
			return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
		}
	}
}
