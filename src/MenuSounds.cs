/*
 * Registers itself as Instance on Awake and plays the valid or cancel clip one-shot on its source.
 */
using UnityEngine;

public class MenuSounds : MonoBehaviour
{
	public static MenuSounds Instance { get; private set; }

	public AudioSource source;
	public AudioClip validClip;
	public AudioClip cancelClip;

	void Awake()
	{
		Instance = this;
	}

	public void ValidSound()
	{
		source.PlayOneShot(validClip);
	}

	public void CancelSound()
	{
		source.PlayOneShot(cancelClip);
	}
}
