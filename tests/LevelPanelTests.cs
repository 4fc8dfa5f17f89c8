/*
 * Builds the story menu's level panel and save data through StoryMenu. It checks how the panel
 * shows a level's number, name and scores, how each play button stores the difficulty and level in
 * LoadSceneHelper or opens the lock popup, and how LevelSaveData keeps stars and best scores and
 * lights a level button's all-stars mark.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using Xunit;

public class LevelPanelTests
{
    [Fact]
    public void PanelShowsTheLevelAndPlaysOnlyWhatIsOpen()
    {
        Host.Reset();
        LocalizationManager.CurrentLanguage = "English";
        PlayerPrefs.SetInt("lastUnlockedLevel", 5);
        // Scores are read from keys built from the level id and difficulty; 12345 is shown as "12
        // 345".
        PlayerPrefs.SetInt("level_isaoL2_scoreNormal", 12345);
        var menu = StoryMenu.BuildAdventure();
        var panel = StoryMenu.BuildPanel("Panel", menu);
        var helper = LoadSceneHelper.Instance;
        // One second of frames lets the menu finish starting.
        Host.RunFor(1);

        panel.RetrieveLevelData(2);
        Assert.Equal(new[] { "Level 2", "Night Road", "12 345", "0" },
            new[] { panel.levelNumber.text, panel.levelName.text, panel.normalScore.text, panel.hardScore.text });
        LocalizationManager.CurrentLanguage = "Arabic";
        panel.RetrieveLevelData(2);
        LocalizationManager.CurrentLanguage = "English";
        Assert.Equal("المستوى 2", panel.levelNumber.text);

        panel.PlayHard();
        Host.RunFor(1);
        // Playing stores the difficulty and level number for the gameplay scene, requests that
        // scene and fades the level info to 0.
        Assert.Equal(GameDifficulty.Hard, helper.GetData("difficulty", null));
        Assert.Equal(2, helper.GetData("level", null));
        Assert.Equal("Gameplay", Host.SceneRequest);
        Assert.Equal(0, menu.levelInfo.alpha);

        // Past the last unlocked level: locked until the cheat opens it.
        PlayerPrefs.SetInt("lastUnlockedLevel", 2);
        panel.RetrieveLevelData(3);
        Assert.Equal("<b><color=red>Locked</color></b>", panel.levelName.text);
        // Removing the key first shows that a locked level writes nothing.
        helper.Remove("level");
        panel.PlayNormal();
        Assert.True(menu.lockPopup.gameObject.activeSelf);
        Assert.False(helper.KeyExists("level"));

        // Two quick taps turn the cheat on, which opens locked levels.
        menu.cheat.CheatTap();
        menu.cheat.CheatTap();
        // Alpha is set to 1 to show that PlayRelax leaves it there after a second.
        menu.levelInfo.alpha = 1;
        panel.PlayRelax();
        Host.RunFor(1);
        Assert.Equal(GameDifficulty.Relax, helper.GetData("difficulty", null));
        Assert.Equal(3, helper.GetData("level", null));
        Assert.Equal(1, menu.levelInfo.alpha);

        // The full version's lock stays, cheat or not.
        menu.lockPopup.gameObject.SetActive(false);
        panel.RetrieveLevelData(5);
        helper.Remove("level");
        panel.PlayNormal();
        Assert.True(menu.lockPopup.gameObject.activeSelf);
        Assert.False(helper.KeyExists("level"));
    }

    [Fact]
    public void SaveDataKeepsStarsAndHigherScoresAndReportsCompletionOnce()
    {
        Host.Reset();
        // The level button at index 1 belongs to level 2.
        var button = StoryMenu.BuildGlobal(2).levelUnlock.levels[1];
        var data = new LevelSaveData("isaoL2", true, 2);
        data.SaveScore(500, true);
        // A lower score later does not replace 500.
        data.SaveScore(400, true);
        data.SaveStars(new List<int> { 0, 2 }, true);
        Assert.False(button.allStarsNormal.activeSelf);
        // Stars 0 and 2, then 1, complete the three normal stars, which shows the normal mark but
        // not the hard one.
        data.SaveStars(new List<int> { 1 }, true);
        Assert.True(button.allStarsNormal.activeSelf);
        Assert.False(button.allStarsHard.activeSelf);
        button.allStarsNormal.SetActive(false);
        // Saving an already-complete set does not turn the mark on again.
        data.SaveStars(new List<int> { 1 }, true);
        Assert.False(button.allStarsNormal.activeSelf);

        var loaded = SaveUtilities.GetSaveData("isaoL2");
        Assert.True(loaded.AllStarsNormal);
        Assert.False(loaded.star1H);
        loaded.SaveScore(300, true);
        // The hard score is kept apart from the normal one, so 800 stands while normal stays at
        // 500.
        loaded.SaveScore(800, false);
        loaded = SaveUtilities.GetSaveData("isaoL2");
        Assert.Equal(500, loaded.scoreNormal);
        Assert.Equal(800, loaded.scoreHard);
    }
}
