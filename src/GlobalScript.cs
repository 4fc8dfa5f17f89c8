/*
 * Keeps the last awakened instance as Instance, and the static calls show or hide its preloader
 * through it.
 */
using UnityEngine;

public class GlobalScript : MonoBehaviour
{
	public static GlobalScript Instance { get; private set; }

	public BackButton backButton;
	public LevelUnlock levelUnlock;
	public GameObject preloader;

	void Awake()
	{
		Instance = this;
	}

	public static void ShowPreloader()
	{
		Instance.preloader.SetActive(true);
	}

	public static void HidePreloader()
	{
		Instance.preloader.SetActive(false);
	}
}
