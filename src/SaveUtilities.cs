public static class SaveUtilities
{
	public static LevelSaveData GetSaveData(string uid)
	{
		return new LevelSaveData(uid);
	}

	public static int LastUnlockedLevel
	{
		get { return PlayerPrefsSerializer.GetInt("lastUnlockedLevel", 1); }
	}

	public static bool HasFullVersion
	{
		get { return PlayerPrefsSerializer.GetInt("fullVersion", 0) == 1; }
	}

	/// <summary>
	/// Called only after the server verified a purchase; nothing else sets the full-version flag.
	/// </summary>
	public static void UnlockFull()
	{
		PlayerPrefsSerializer.SetInt("fullVersion", 1);
		PlayerPrefsSerializer.Save();
	}

	public static void UnlockPMCF()
	{
		PlayerPrefsSerializer.SetInt("pmcf", 1);
		PlayerPrefsSerializer.Save();
	}
}
