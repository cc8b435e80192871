using System;
using System.IO;
using UnityEngine;

/// <summary>Data kept as JSON of its serialized fields (JsonUtility's rules).</summary>
[Serializable]
public class MgBaseJSONData<T> where T : MgBaseJSONData<T>
{
	public static T CreateFromFile(string path)
	{
		if (!File.Exists(path))
		{
			return null;
		}
		return CreateFromString(File.ReadAllText(path));
	}

	/// <summary>Null when the text is not JSON of T.</summary>
	public static T CreateFromString(string json)
	{
		try
		{
			return JsonUtility.FromJson<T>(json);
		}
		catch (ArgumentException)
		{
			return null;
		}
	}

	public bool SaveToFile(string path, bool prettyPrint)
	{
		try
		{
			File.WriteAllText(path, JsonUtility.ToJson(this, prettyPrint));
			return true;
		}
		catch (IOException e)
		{
			Debug.LogError(e.Message);
			return false;
		}
	}
}
