/*
 * Stores named lists of strings and persists them in PlayerPrefs as one string under a single key.
 * Each entry is written as its ID, then its values each preceded by a semicolon, then a newline.
 * Loading splits the text back by lines and semicolons, so values must not contain semicolons or
 * line breaks or they come back split. The static Load returns null instead of an empty object,
 * which callers treat as no saved data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class SaveDataString
{
	private string savestringkey;

	/// <summary>
	/// Keys are save IDs; each value array holds that entry's fields by position.
	/// </summary>
	private Dictionary<string, string[]> saveDict = new Dictionary<string, string[]>();


	public SaveDataString(string key)
	{
		savestringkey = key;
	}


	/// <summary>
	/// Returns null when the key is absent, when the stored text is the "#cheater#" marker, or when
	/// parsing yields no entries.
	/// </summary>
	public static SaveDataString Load(string key)
	{
		SaveDataString sds = new SaveDataString(key);
		sds.Load();
		
		if (sds.saveDict.Count > 0)
		{
			return sds;
		}

		return null;
	}


	/// <summary>
	/// Rejects a null or empty ID and an ID already present, logging an error and leaving the
	/// dictionary unchanged.
	/// </summary>
	public void Add(string saveID, string[] saveStringArray)
	{
		if (string.IsNullOrEmpty(saveID))
		{
			Debug.LogError("Couldn't add save data to save key: " + savestringkey + ". Must have save ID and at least 1 save string");
			return;
		}

		if (saveDict.ContainsKey(saveID))
		{
			Debug.LogError("Cannot add save key: " + saveID + ". It already exists.");
			return;
		}

		saveDict.Add(saveID, saveStringArray);
	}

	public string[] GetKeys()
	{
		List<string> keys = new List<string>();
		foreach (string key in saveDict.Keys)
		{
			keys.Add(key);
		}

		return keys.ToArray();
	}


	/// <summary>
	/// An unknown ID gives an empty array rather than null.
	/// </summary>
	public string[] Get(string saveID)
	{
		if (!saveDict.ContainsKey(saveID))
		{
			return new string[0];
		}

		return saveDict[saveID];
	}

	/// <summary>
	/// This and the typed getters below return defaultValue when the ID is missing or the index is
	/// past the end of its array.
	/// </summary>
	public string GetString(string saveID, int index, string defaultValue)
	{
		if (!saveDict.ContainsKey(saveID) || saveDict[saveID].Length <= index)
		{
			return defaultValue;
		}
		
		return saveDict[saveID][index];
	}

	/// <summary>
	/// Example: for the values ["12", "x"], index 0 gives 12, index 1 gives defaultValue because
	/// "x" does not parse, and index 2 gives defaultValue because it is out of range.
	/// </summary>
	public int GetInt(string saveID, int index, int defaultValue)
	{
		if (!saveDict.ContainsKey(saveID) || saveDict[saveID].Length <= index)
		{
			return defaultValue;
		}
		
		string val = saveDict[saveID][index];
		int outVal = 0;
		if (int.TryParse(val, out outVal))
		{
			return outVal;
		}

		return defaultValue;
	}

	/// <summary>
	/// float.TryParse without a format provider uses the current culture, so the decimal separator
	/// it accepts depends on the device settings.
	/// </summary>
	public float GetFloat(string saveID, int index, float defaultValue)
	{
		if (!saveDict.ContainsKey(saveID) || saveDict[saveID].Length <= index)
		{
			return defaultValue;
		}
		
		string val = saveDict[saveID][index];
		float outVal = 0;
		if (float.TryParse(val, out outVal))
		{
			return outVal;
		}
		
		return defaultValue;
	}

	public bool GetBool(string saveID, int index, bool defaultValue)
	{
		if (!saveDict.ContainsKey(saveID) || saveDict[saveID].Length <= index)
		{
			return defaultValue;
		}

		// Once the value exists, any text other than "true" in any letter case gives false, not
		// defaultValue. An empty string, as written for locked unlockables, reads as false.
		return saveDict[saveID][index].ToLower() == "true";
	}


	public bool ContainsKey(string key)
	{
		return saveDict.ContainsKey(key);
	}

	public int Count(string saveID)
	{
		if (!saveDict.ContainsKey(saveID))
		{
			return 0;
		}

		return saveDict[saveID].Length;
	}

	/// <summary>
	/// Overwrites whatever was stored under the key.
	/// </summary>
	public void Save()
	{
		string saveString = CreateFormattedSaveString();
		PlayerPrefs.SetString(savestringkey, saveString);
	}

	/// <summary>
	/// Leaves the dictionary empty when the key has never been written.
	/// </summary>
	private void Load()
	{
		if (PlayerPrefs.HasKey(savestringkey))
		{
			DecryptSaveString(PlayerPrefs.GetString(savestringkey));
		}
	}


	/// <summary>
	/// Example: the entries a with ["1", "2"] and b with [] produce the lines "a;1;2" and "b", each
	/// ending in a newline.
	/// </summary>
	private string CreateFormattedSaveString()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach (KeyValuePair<string, string[]> item in saveDict)
		{
			sb.Append(item.Key);

			foreach (string data in item.Value)
			{
				sb.Append(";" + data);
			}

			sb.Append("\n");
		}

		return sb.ToString();
	}

	private void DecryptSaveString(string saveString)
	{
		// Parses only into an empty dictionary; a second call logs an error and changes nothing.
		if (saveDict.Count > 0)
		{
			Debug.LogError("Cannot decrypt save string. Dictinary already filled in.");
			return;
		}

		// This exact marker string counts as no data, so the static Load returns null for it.
		if (saveString == "#cheater#")
		{
			Debug.LogError("Cheated at save data string: " + savestringkey);
			return;
		}

		StringReader stringReader = new StringReader(saveString);
		string line;
		while ((line = stringReader.ReadLine()) != null)
		{
			string[] items = line.Split(';');
			
			// Example: the line "t1;true" gives key "t1" with ["true"], while "t2" alone gives key
			// "t2" with an empty array. A key repeated in the stored text makes Dictionary.Add
			// throw.
			string key = items[0];
			string[] dataBundle = new string[items.Length - 1];
			
			for (int i = 1; i < items.Length; i++)
			{
				dataBundle[i-1] = items[i];
			}
			
			saveDict.Add(key, dataBundle);
		}
	}
}
