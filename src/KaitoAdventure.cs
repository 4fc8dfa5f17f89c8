using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class KaitoAdventure : MonoBehaviour
{
	public List<int> forceBlock = new List<int>();
	public CheatComponent cheat;
	public PopupScript lockPopup;
	public CanvasGroup levelInfo;

	/// <summary>
	/// The double-tap cheat opens the progression locks only, never the full-version one.
	/// </summary>
	public bool unlockAll
	{
		get { return cheat.unlockAll; }
	}

	public void ShowLockPopUp()
	{
		lockPopup.Show();
	}

	public void Gameplay(int level)
	{
		LoadSceneHelper.Instance.Add("level", level);
		SceneManager.LoadScene("Gameplay");
	}

	public void LevelInfoFade(bool show)
	{
		StartCoroutine(levelInfo.Fade(0.5f, show, true));
	}
}
