using UnityEngine;

public class LevelUnlock : MonoBehaviour
{
	/// <summary>
	/// One button a story level; level n is levels[n - 1].
	/// </summary>
	public LevelButton[] levels;
}
