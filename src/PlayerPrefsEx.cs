/*
 * Stores ints and floats by key in one encrypted ES2 file, each value under a tag named after its
 * key. Init must run first because it builds the shared settings that every Set and Get uses, and
 * calling it again does nothing.
 */
using UnityEngine;

public class PlayerPrefsEx
{
	private static string m_filename="dinoboyrushdata.txt";
	public static bool m_initalized = false;

	private static ES2Settings m_settings;

	public static void Test()
	{
		Init();
		PlayerPrefsEx.SetInt("intqwer", 777);
		PlayerPrefsEx.SetFloat("float", 1.23f);
		
		float savedFloat = PlayerPrefsEx.GetFloat("float", 0.0f);
		
		int savedInt=PlayerPrefsEx.GetInt("intqwer", 0);
		int unsavedInt=PlayerPrefsEx.GetInt("asd", 7);
	}

	public static void Save()
	{
	}

	public static void Init()
	{
		if(m_initalized)
			return;

		string path=Application.persistentDataPath;
   		Debug.Log("Application.persistentDataPath: " + path);


		m_settings = new ES2Settings( m_filename + "?tag=mySettingsTag" );
		m_settings.encrypt              = true;
		m_settings.encryptionPassword   = "YOUR_ENCRYPTION_PASSWORD";
		m_settings.pcDataPath = "C:/";

		m_initalized = true;
	}

	public static void DeleteAll()
	{
		// Deletes the whole file, so every stored key is removed at once.
		ES2.Delete(m_filename);
	}

	public static void SetInt(string key, int data)
	{
		// The key goes into both the path tag and the shared settings, so each call overwrites the
		// tag left by the previous call.
		string _fullpath = m_filename + "?tag=" + key;
		m_settings.filenameData.tag    = key;
		ES2.Save(data, _fullpath, m_settings);
	}
	public static int GetInt(string key, int defaultValue)
	{
		// Returns defaultValue unchanged when no entry exists for the key; for example,
		// GetInt("asd", 7) gives 7 for a key that was never set.
		int data = defaultValue;
		string _fullpath = m_filename + "?tag=" + key;

		if(ES2.Exists(_fullpath))
		{
			m_settings.filenameData.tag    = key;
			data = ES2.Load<int>(_fullpath, m_settings);
		}
		return data;
	}

	public static void SetFloat(string key, float value)
	{
		string _fullpath = m_filename + "?tag=" + key;
		m_settings.filenameData.tag    = key;
		ES2.Save(value, _fullpath, m_settings);
	}
	public static float GetFloat(string key, float defaultValue)
	{
		float data = defaultValue;
		string _fullpath = m_filename + "?tag=" + key;
		if(ES2.Exists(_fullpath))
		{
			m_settings.filenameData.tag    = key;
			data = ES2.Load<float>(_fullpath, m_settings);
		}
		return data;
	}
}
