/*
 * Holds one level's best scores and three star flags per difficulty, loaded from and written to
 * PlayerPrefsSerializer under the prefix "level_{uid}_". SaveStars and SaveScore write to storage
 * first and then update the fields. When a story level newly gains every star of a difficulty, it
 * reports this to GlobalScript's level unlock list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSaveData
{
	public string uid;

	public int scoreNormal;
	public int scoreHard;

	public bool star1N;
	public bool star2N;
	public bool star3N;
	public bool star1H;
	public bool star2H;
	public bool star3H;

	private bool story;
	private int number;
	private string key;

	public LevelSaveData(string uid, bool story = false, int number = 0){
		this.uid = uid;
		this.story = story;
		this.number = number;
		// An empty uid loads nothing and leaves key unset, and both save methods return early for
		// it.
		if (uid != string.Empty) {
			key = string.Format ("level_{0}_", uid);
			scoreHard = PlayerPrefsSerializer.GetInt (key + "scoreHard", 0);
			scoreNormal = PlayerPrefsSerializer.GetInt (key + "scoreNormal", 0);

			// Fields are numbered from 1 but keys from 0, so star1N reads "star0N".
			star1N = PlayerPrefsSerializer.GetInt (key + "star0N", 0) == 1;
			star2N = PlayerPrefsSerializer.GetInt (key + "star1N", 0) == 1;
			star3N = PlayerPrefsSerializer.GetInt (key + "star2N", 0) == 1;
			star1H = PlayerPrefsSerializer.GetInt (key + "star0H", 0) == 1;
			star2H = PlayerPrefsSerializer.GetInt (key + "star1H", 0) == 1;
			star3H = PlayerPrefsSerializer.GetInt (key + "star2H", 0) == 1;
		}
	}

	public LevelSaveData(){
	}

	public bool AllStarsNormal{
		get{return star1N && star2N && star3N;}
	}

	public bool AllStarsHard{
		get{return star1H && star2H && star3H;}
	}

	public void SaveStars(List<int> stars, bool normal){
		if (uid == string.Empty)
			return;
		foreach (var index in stars) {
			// Example: star index 2 on normal for uid "a" sets "level_a_star2N", which is read
			// back into star3N.
			PlayerPrefsSerializer.SetInt (string.Format ("level_{0}_star{1}{2}", uid, index, normal ? "N" : "H"), 1);
		}

		if (normal) {
			// Capturing the state before rereading makes the unlock fire only on the save that
			// completes the set.
			var before = AllStarsNormal;
			star1N = PlayerPrefsSerializer.GetInt (key + "star0N", 0) == 1;
			star2N = PlayerPrefsSerializer.GetInt (key + "star1N", 0) == 1;
			star3N = PlayerPrefsSerializer.GetInt (key + "star2N", 0) == 1;
			// number is 1-based, so story level 1 uses levels[0].
			if (story && AllStarsNormal && !before)
				GlobalScript.Instance.levelUnlock.levels [number - 1].SetStarsComplete (normal);
		} else {
			var before = AllStarsHard;
			star1H = PlayerPrefsSerializer.GetInt (key + "star0H", 0) == 1;
			star2H = PlayerPrefsSerializer.GetInt (key + "star1H", 0) == 1;
			star3H = PlayerPrefsSerializer.GetInt (key + "star2H", 0) == 1;
			if (story && AllStarsHard && !before)
				GlobalScript.Instance.levelUnlock.levels [number - 1].SetStarsComplete (normal);
		}
	}

	public void SaveScore(int score, bool normal){
		if (uid == string.Empty)
			return;
		// Only a higher score is written, and kept in the field for the next comparison.
		if (score > (normal ? scoreNormal : scoreHard)) {
			PlayerPrefsSerializer.SetInt (key + (normal ? "scoreNormal" : "scoreHard"), score);
			if (normal) scoreNormal = score; else scoreHard = score;
		}
	}
}
