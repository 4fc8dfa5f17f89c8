/*
 * Activates either the normal or the hard all-stars object of a level button.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
	public GameObject allStarsNormal;
	public GameObject allStarsHard;

	public void SetStarsComplete(bool normal)
	{
		(normal ? allStarsNormal : allStarsHard).SetActive(true);
	}
}
