using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// All settings live in one dictionary serialised as a single PlayerPrefs entry, with a second
/// entry holding its hash so edits made outside the game are detected on load.
/// </summary>
public class EncryptedPrefs
{
	private const string CONTENT_KEY = "_ep";
	private const string SIGNATURE_KEY = "_sp";
	private const string SALT = "YOUR_PREFS_SALT_HERE";
	
	/// <summary>
	/// Cached copy of the stored settings; after the first Load every read and write goes through
	/// this, not PlayerPrefs.
	/// </summary>
	private static Dictionary<string, string> content = new Dictionary<string, string>();
	private static bool loaded = false;
	

	/// <summary>
	/// Deletes the stored entries and empties the in-memory dictionary, so later reads and the next
	/// Save see no old values.
	/// </summary>
	public static void Clear()
	{
		PlayerPrefs.DeleteKey(CONTENT_KEY);
		PlayerPrefs.DeleteKey(SIGNATURE_KEY);
		content.Clear();
	}

	/// <summary>
	/// Sets the specified int value.
	/// </summary>
	/// <param name='key'>
	/// Key.
	/// </param>
	/// <param name='value'>
	/// Value.
	/// </param>
	/// <param name='save'>
	/// Save.
	/// </param>
	public static void Set(string key, int value, bool save = true)
	{
		Set(key, value.ToString(), save);
	}

	/// <summary>
	/// Sets the specified string value.
	/// </summary>
	/// <param name='key'>
	/// Key.
	/// </param>
	/// <param name='value'>
	/// Value.
	/// </param>
	/// <param name='save'>
	/// Save.
	/// </param>
	public static void Set(string key, string value, bool save = true)
	{
		Load();
		// Adds the key if it is absent and overwrites it otherwise, so repeated Sets never throw.
		if(!content.ContainsKey(key)) {
			content.Add(key, value);
		} else {
			content[key] = value;
		}
		// Passing save false lets several Sets be batched into one Save; until then the change
		// exists only in memory.
		if(save) {
			Save();
		}
	}

	/// <summary>
	/// Unsets the value for the specified key.
	/// </summary>
	/// <param name='key'>
	/// Key.
	/// </param>
	/// <param name='save'>
	/// Save.
	/// </param>
	public static void Unset(string key, bool save = true)
	{
		Load();
		bool success = content.Remove(key);
		// Nothing is written when the key was absent.
		if(success && save) {
			Save();
		}

	}

	/// <summary>
	/// Gets the specified string value.
	/// </summary>
	/// <returns>
	/// The specified string value.
	/// </returns>
	/// <param name='key'>
	/// Key.
	/// </param>
	public static string Get(string key)
	{
		Load();
		// Throws KeyNotFoundException for a missing key; use the overload taking a default when
		// absence is expected.
		return content[key];
	}

	/// <summary>
	/// Gets the float value of the specified key.
	/// </summary>
	/// <returns>
	/// The float value.
	/// </returns>
	/// <param name='key'>
	/// Key.
	/// </param>
	public static float GetFloat(string key)
	{
		Load();
		// Uses the current culture, the same as float.ToString, so values written in one culture
		// may fail to parse in another.
		return float.Parse(content[key]);
	}

	public static bool GetBool(string key)
	{
		Load();
		return bool.Parse(content[key]);
	}

	/// <summary>
	/// Gets the int value of the specified key.
	/// </summary>
	/// <returns>
	/// The int value.
	/// </returns>
	/// <param name='key'>
	/// Key.
	/// </param>
	public static int GetInt(string key)
	{
		Load();
		return int.Parse(content[key]);
	}

	/// <summary>
	/// Gets the uint value of the specified key.
	/// </summary>
	/// <returns>
	/// The uint value.
	/// </returns>
	/// <param name='key'>
	/// Key.
	/// </param>
	public static uint GetUInt(string key)
	{
		Load();
		return uint.Parse(content[key]);
	}

	/// <summary>
	/// Gets the string value of the specified key, or the default value if the key does not exists.
	/// </summary>
	/// <returns>
	/// The string value.
	/// </returns>
	/// <param name='key'>
	/// Key.
	/// </param>
	/// <param name='def'>
	/// The default value.
	/// </param>
	public static string Get(string key, string def)
	{
		Load();
		string value = def;
		// TryGetValue sets value to null on a miss, so the ternary is what returns def.
		return content.TryGetValue(key, out value) ? value : def;
	}

	/// <summary>
	/// Gets the float value of the specified key, or the default value if the key does not exists.
	/// </summary>
	/// <returns>
	/// The float value.
	/// </returns>
	/// <param name='key'>
	/// Key.
	/// </param>
	/// <param name='def'>
	/// The default value.
	/// </param>
	public static float GetFloat(string key, float def)
	{
		Load();
		string value;
		// The default only covers a missing key; a stored value that does not parse still throws.
		return content.TryGetValue(key, out value) ? float.Parse(value) : def;
	}

	/// <summary>
	/// Gets the bool value of the specified key, or the default value if the key does not exists.
	/// </summary>
	/// <returns>
	/// The bool value.
	/// </returns>
	/// <param name='key'>
	/// Key.
	/// </param>
	/// <param name='def'>
	/// The default value.
	/// </param>
	public static bool GetBool(string key, bool def)
	{
		Load();
		string value;
		return content.TryGetValue(key, out value) ? bool.Parse(value) : def;
	}

	/// <summary>
	/// Gets the int value of the specified key, or the default value if the key does not exists.
	/// </summary>
	/// <returns>
	/// The int value.
	/// </returns>
	/// <param name='key'>
	/// Key.
	/// </param>
	/// <param name='def'>
	/// The default value.
	/// </param>
	public static int GetInt(string key, int def)
	{
		Load();
		string value;
		return content.TryGetValue(key, out value) ? int.Parse(value) : def;
	}

	/// <summary>
	/// Gets the uint value of the specified key, or the default value if the key does not exists.
	/// </summary>
	/// <returns>
	/// The uint value.
	/// </returns>
	/// <param name='key'>
	/// Key.
	/// </param>
	/// <param name='def'>
	/// The default value.
	/// </param>
	public static uint GetUInt(string key, uint def)
	{
		Load();
		string value;
		return content.TryGetValue(key, out value) ? uint.Parse(value) : def;
	}

	/// <summary>
	/// Gets the enum value of the specified key, or the default value if the key does not exists.
	/// </summary>
	/// <returns>
	/// The enum value.
	/// </returns>
	/// <param name='key'>
	/// Key.
	/// </param>
	/// <param name='def'>
	/// The default value.
	/// </param>
	public static object GetEnum(string key, object def)
	{
		Load();
		string value;
		// The enum type is taken from def, so def must be a non-null value of the wanted enum.
		return content.TryGetValue(key, out value) ? System.Enum.Parse(def.GetType(), value) : def;
	}

	/// <summary>
	/// Outputs the prefs content to the console, with an optionnal prefix value.
	/// </summary>
	/// <param name='pre'>
	/// A prefix value, printed before the prefs content.
	/// </param>
	public static void DebugContent(string pre = null)
	{
		var values = string.IsNullOrEmpty(pre) ? new StringBuilder() : new StringBuilder(pre);
		foreach(var kvp in content) {
			values.Append(kvp.Key);
			values.Append(":");
			values.Append(kvp.Value);
			values.Append("\n");
		}
		Debug.Log(values.ToString());
	}

	/// <summary>
	/// Runs at most once per session; after that PlayerPrefs changes made elsewhere are not seen.
	/// </summary>
	public static void Load()
	{
		if(!loaded) {
			content.Clear();
			// When either entry is missing the settings start empty.
			if(PlayerPrefs.HasKey(CONTENT_KEY) && PlayerPrefs.HasKey(SIGNATURE_KEY)) {
				// Read set content
				string signature = PlayerPrefs.GetString(SIGNATURE_KEY);
				// The hash is checked over the Base64 text before any decoding, the same string
				// Save signs.
				string enryptedString = PlayerPrefs.GetString(CONTENT_KEY);
				// Signature check
				if(Hash(enryptedString, SALT).Equals(signature)) {
					// Decrypt
					enryptedString = Encoding.UTF8.GetString(Convert.FromBase64String(enryptedString));
					// XorCrypt with the same salt undoes the XorCrypt in Save.
					enryptedString = Encryption.XorCrypt(enryptedString, SALT);
					// Parse load result
					var content = JSON.ToObject<Dictionary<string, string>>(enryptedString);
					// Fill content
					if(content != null) {
						// A null parse result leaves the dictionary empty rather than null.
						EncryptedPrefs.content = content;
					}
				} else {
					// A signature mismatch drops all stored settings; the next Save replaces them.
					Debug.LogError("[PREFS] Invalid content found");
				}
			}
			// Set even after a failed check so the error is reported once, not on every access.
			loaded = true;
		}
	}

	/// <summary>
	/// Writes the whole dictionary each time; call Load first or any unloaded stored settings are
	/// overwritten.
	/// </summary>
	public static void Save()
	{
		// Set save time
		content["_time"] = DateTime.Now.ToFileTime().ToString();

		// String content
		string enryptedString = JSON.ToJson(content, false);
		// Encrypt
		enryptedString = Encryption.XorCrypt(enryptedString, SALT);
		// Conver to non unicode for Base64
		enryptedString = Convert.ToBase64String(Encoding.UTF8.GetBytes(enryptedString));
		
		// Save string and signature
		PlayerPrefs.SetString(CONTENT_KEY, enryptedString);
		// The signature must be computed from exactly the string stored under CONTENT_KEY or Load
		// rejects it.
		PlayerPrefs.SetString(SIGNATURE_KEY, Hash(enryptedString, SALT));
	}

	private static string Hash(string data, string salt)
	{
		return Encryption.Hash(data, salt, Encryption.Type.SHA256);
	}
}
