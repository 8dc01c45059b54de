using UnityEngine;

/// <summary>
/// Game data read from the JSON files in Resources.
/// </summary>
public static class Config
{
	public static T Load<T>(string name)
	{
		TextAsset file = Resources.Load<TextAsset>(name);
		if (file == null)
		{
			Debug.LogError("Config: no data file " + name);
			return default(T);
		}
		return JsonUtility.FromJson<T>(file.text);
	}
}
