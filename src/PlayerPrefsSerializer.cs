/*
 * Passes integer reads, writes and saves straight to PlayerPrefs; a missing key gives
 * defaultValue.
 */
using UnityEngine;

public static class PlayerPrefsSerializer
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
