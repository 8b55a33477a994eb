// Plain stand-in for Easy Save 2: values saved under "file?tag=key" paths. All tags of one file
// live in one text file under Application.persistentDataPath, written on each Save and Delete and
// read on each Load and Exists, so it survives a restart of the program. With settings.encrypt a
// value is stored AES-encrypted under a key derived (PBKDF2) from settings.encryptionPassword and
// the file's own random salt. Values are written as invariant-culture text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class ES2
{
	const int Iterations = 10000;
	static Dictionary<string, byte[]> m_keys = new Dictionary<string, byte[]>();

	public static void Save<T>(T data, string path, ES2Settings settings)
	{
		ES2PathData where = Where(path, settings);
		Dictionary<string, string> entries = Read(where.filename);
		string text = Convert.ToString(data, CultureInfo.InvariantCulture);
		if (settings != null && settings.encrypt)
			entries[where.tag] = "aes:" + Encrypt(text, settings.encryptionPassword, Salt(entries));
		else
			entries[where.tag] = "plain:" + Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		Write(where.filename, entries);
	}

	public static T Load<T>(string path, ES2Settings settings)
	{
		ES2PathData where = Where(path, settings);
		Dictionary<string, string> entries = Read(where.filename);
		string stored;
		if (where.tag == null || !entries.TryGetValue(where.tag, out stored))
			throw new IOException("ES2: no tag '" + where.tag + "' in " + where.filename);
		string text;
		if (stored.StartsWith("aes:"))
			text = Decrypt(stored.Substring(4), settings == null ? "" : settings.encryptionPassword, Salt(entries));
		else
			text = Encoding.UTF8.GetString(Convert.FromBase64String(stored.Substring(6)));
		return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
	}

	// A path with a tag: does the file hold that tag; without one: does the file exist.
	public static bool Exists(string path)
	{
		ES2PathData where = ES2PathData.Parse(path);
		if (where.tag == null)
			return File.Exists(FullPath(where.filename));
		return Read(where.filename).ContainsKey(where.tag);
	}

	// A path with a tag removes that tag; without one, the whole file.
	public static void Delete(string path)
	{
		ES2PathData where = ES2PathData.Parse(path);
		if (where.tag == null)
		{
			File.Delete(FullPath(where.filename));
			return;
		}
		Dictionary<string, string> entries = Read(where.filename);
		if (entries.Remove(where.tag))
			Write(where.filename, entries);
	}

	static ES2PathData Where(string path, ES2Settings settings)
	{
		ES2PathData where = ES2PathData.Parse(path);
		if (where.tag == null && settings != null)
			where.tag = settings.filenameData.tag;
		if (where.tag == null)
			throw new ArgumentException("ES2: path without a tag: " + path);
		return where;
	}

	static string FullPath(string filename)
	{
		return Path.Combine(Application.persistentDataPath, filename);
	}

	// One "tag<TAB>value" line per tag; the entry "" holds the file's salt.
	static Dictionary<string, string> Read(string filename)
	{
		Dictionary<string, string> entries = new Dictionary<string, string>();
		string file = FullPath(filename);
		if (!File.Exists(file))
			return entries;
		foreach (string line in File.ReadAllLines(file))
		{
			int tab = line.IndexOf('\t');
			if (tab >= 0)
				entries[Uri.UnescapeDataString(line.Substring(0, tab))] = line.Substring(tab + 1);
		}
		return entries;
	}

	static void Write(string filename, Dictionary<string, string> entries)
	{
		string file = FullPath(filename);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> entry in entries)
			lines.Add(Uri.EscapeDataString(entry.Key) + "\t" + entry.Value);
		string temp = file + ".tmp";
		File.WriteAllLines(temp, lines);
		File.Move(temp, file, true);
	}

	static byte[] Salt(Dictionary<string, string> entries)
	{
		string salt;
		if (!entries.TryGetValue("", out salt))
		{
			salt = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
			entries[""] = salt;
		}
		return Convert.FromBase64String(salt);
	}

	static byte[] Key(string password, byte[] salt)
	{
		string id = password + "\n" + Convert.ToBase64String(salt);
		byte[] key;
		if (!m_keys.TryGetValue(id, out key))
		{
			key = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password ?? ""), salt, Iterations, HashAlgorithmName.SHA256, 32);
			m_keys[id] = key;
		}
		return key;
	}

	static string Encrypt(string text, string password, byte[] salt)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = Key(password, salt);
			byte[] iv = RandomNumberGenerator.GetBytes(16);
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv);
			byte[] all = new byte[iv.Length + cipher.Length];
			iv.CopyTo(all, 0);
			cipher.CopyTo(all, iv.Length);
			return Convert.ToBase64String(all);
		}
	}

	static string Decrypt(string stored, string password, byte[] salt)
	{
		byte[] all = Convert.FromBase64String(stored);
		using (Aes aes = Aes.Create())
		{
			aes.Key = Key(password, salt);
			byte[] iv = new byte[16];
			Array.Copy(all, iv, 16);
			byte[] cipher = new byte[all.Length - 16];
			Array.Copy(all, 16, cipher, 0, cipher.Length);
			return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, iv));
		}
	}
}
