using UnityEngine;

/// <summary>
/// The game's save, kept with the engine's PlayerPrefs so it lasts from one run to the next.
/// </summary>
public static class SaveGame
{
	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
