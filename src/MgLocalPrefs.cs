/*
 * Holds the string values in memory and writes them to disk only through Save.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>The app's own key/value store, kept as a file under persistentDataPath.</summary>
public class MgLocalPrefs
{
	private static MgLocalPrefs _instance;
	private static string _loadedFrom;
	private Dictionary<string, string> _values = new Dictionary<string, string>();
	private bool _dirty;

	private static string filePath
	{
		get { return Path.Combine(Application.persistentDataPath, "mg_localprefs.json"); }
	}

	public static MgLocalPrefs instance
	{
		get
		{
			// A changed persistentDataPath reloads from the new file, and unsaved values in the
			// old instance are lost.
			if (_instance == null || _loadedFrom != filePath)
			{
				_instance = new MgLocalPrefs();
				_loadedFrom = filePath;
				if (File.Exists(filePath))
				{
					_instance._values = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(filePath));
				}
			}
			return _instance;
		}
	}

	public string[] GetKeys()
	{
		return _values.Keys.ToArray();
	}

	public string this[string key]
	{
		get
		{
			string val;
			// A missing key reads as null.
			return _values.TryGetValue(key, out val) ? val : null;
		}
		set
		{
			_values[key] = value;
			// Setting only marks the store dirty. Save(false) writes just when something changed,
			// while Save(true) writes anyway.
			_dirty = true;
		}
	}

	public bool GetInt(string key, ref int value)
	{
		int parsed;
		// On a missing key or a non-integer text such as "12a", the ref value stays untouched and
		// false is returned.
		if (_values.ContainsKey(key) && int.TryParse(_values[key], out parsed))
		{
			value = parsed;
			return true;
		}
		return false;
	}

	public void SetInt(string key, int value)
	{
		this[key] = value.ToString();
	}

	public void Save(bool force)
	{
		if (_dirty || force)
		{
			File.WriteAllText(filePath, JsonConvert.SerializeObject(_values));
			_dirty = false;
		}
	}
}
