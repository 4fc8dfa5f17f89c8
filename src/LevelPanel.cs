/*
 * Fills one level's info card from its save entry and localized strings, showing the lock text
 * when the level is locked. Its Play buttons apply one lock test, store the chosen difficulty in
 * LoadSceneHelper, and ask the menu to start that level. RetrieveLevelData must run first, because
 * it sets the levelId that every Play method and SwitchInfo use.
 */
using System;
using System.Xml.Serialization;
using I2.Loc;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class LevelPanel : MonoBehaviour
{
    public Text levelNumber;
    public Text levelName;
    public Text normalScore, hardScore;
    public KaitoAdventure menu;

    public Image normalStar1;
    public Image normalStar2;
    public Image normalStar3;
    public Image hardStar1;
    public Image hardStar2;
    public Image hardStar3;

    public string lockString;

    private int levelId;
    private bool init;

    private void Start()
    {
        lockString = string.Format("<b><color=red>{0}</color></b>", ScriptLocalization.GetOrTerm("KAITO_TITLE_LOCKED", "Locked"));
    }

    public void RetrieveLevelData(int level, bool update = false)
    {
        levelId = level;

        // Save entries and the "uid" passed on to the loaded scene share the key "isaoL" plus the
        // level number, for example "isaoL3".
        var data = SaveUtilities.GetSaveData("isaoL" + level);

        LoadSceneHelper.Instance.Add("uid", "isaoL" + level);

        // D2 pads the number, so level 3 reads the key KAITO_TITLE_MAP_03.
        levelName.text = ScriptLocalization.GetOrTerm("KAITO_TITLE_MAP_" + level.ToString("D2"), string.Empty);

        // The translation may write its placeholder with an Arabic-Indic zero; that is turned into
        // {0} so string.Format can insert the level number.
        levelNumber.text = string.Format(ScriptLocalization.GetOrTerm("KAITO_TITLE_LOAD_MAIN").Replace("{٠}", "{0}"), level);

        if (!menu.unlockAll)
        {
            // A level counts as locked if the menu blocks it explicitly or if it lies past the
            // last unlocked level; unlockAll skips both checks.
            if (menu.forceBlock.Contains(levelId) || levelId > SaveUtilities.LastUnlockedLevel)
            {
                levelName.text = lockString;
            }
        }

        // The "n" format with a space separator and no decimals renders 1234567 as "1 234 567".
        normalScore.text = data.scoreNormal.ToString("n", new System.Globalization.NumberFormatInfo()
        {
            NumberGroupSeparator = " ",
            NumberDecimalDigits = 0
        });
        hardScore.text = data.scoreHard.ToString("n", new System.Globalization.NumberFormatInfo()
        {
            NumberGroupSeparator = " ",
            NumberDecimalDigits = 0
        });

        LoadSceneHelper.Instance.Add("scorekey", "level" + level);
    }

    public void PlayNormal()
    {
        // The same gate appears in all three Play methods: it applies the map lock, and it also
        // blocks level 5 and above without the full version.
        if ((!menu.unlockAll && 
            (menu.forceBlock.Contains(levelId) || levelId > SaveUtilities.LastUnlockedLevel)) ||
            (!SaveUtilities.HasFullVersion && levelId >= 5))
        {
            menu.ShowLockPopUp();
            return;
        }
        LoadSceneHelper.Instance.Add("difficulty", GameDifficulty.Normal);
        menu.Gameplay(levelId);
        menu.LevelInfoFade(false);
    }

    public void PlayHard()
    {
        if ((!menu.unlockAll &&
            (menu.forceBlock.Contains(levelId) || levelId > SaveUtilities.LastUnlockedLevel)) ||
            (!SaveUtilities.HasFullVersion && levelId >= 5))
        {
            menu.ShowLockPopUp();
            return;
        }
        LoadSceneHelper.Instance.Add("difficulty", GameDifficulty.Hard);
        menu.Gameplay(levelId);
        menu.LevelInfoFade(false);
    }

    public void PlayRelax()
    {
        if ((!menu.unlockAll &&
            (menu.forceBlock.Contains(levelId) || levelId > SaveUtilities.LastUnlockedLevel)) ||
            (!SaveUtilities.HasFullVersion && levelId >= 5))
        {
            menu.ShowLockPopUp();
            return;
        }
        LoadSceneHelper.Instance.Add("difficulty", GameDifficulty.Relax);
        menu.Gameplay(levelId);
    }

    public void SwitchInfo()
    {
        RetrieveLevelData(levelId, true);
    }
}
