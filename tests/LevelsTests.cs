/*
 * Walks the story level list through the shell. Progress seeds saved scores on top of an opened
 * story mode, and each test reads the list text, where # marks a locked level and each * a star.
 * The tests then open quick views and check the path left in TmpData. Stars are checked against
 * the minimum score read from the level's own config, and the button objects' star children must
 * agree with the text.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The story level list: 80 buttons in 5 stages, locks and stars from saved scores, the quick view.</summary>
public class LevelsTests
{
    /// <summary>Saved progress with the tutorial done, story mode open (warrior 7) and the given story scores.</summary>
    static string Progress(params (int level, int score)[] scores)
    {
        string path = Harness.Progress();
        // Warrior 7 (index 6) at 0 opens story mode.
        PlayerPrefs.SetInt(Data._WARRIOR_ACHVIEVEMENT + 6, 0);
        foreach (var (level, score) in scores) Data.SaveLevelScore(Data._LEVEL_STORY_SCORE + level, score);
        return path;
    }

    /// <summary>
    /// Loads from stage 1's folder only, so this helper serves levels 1 to 16.
    /// </summary>
    static int MinScore(int level) =>
        ((LevelConfigData)Resources.Load("Levels/Story/1/levels" + level, typeof(LevelConfigData)))._iMinScore;

    [Fact]
    public void StoryLevelsShowLocksAndStarsAndOpenTheirQuickView()
    {
        Shell shell = Harness.Start(Progress((1, 500), (2, 1)));
        shell.Do("click Play");
        string screen = shell.Do("click Story");
        Assert.Contains("== Levels ==", screen);
        // Level 1 with 500 shows two stars, level 2 with a score of 1 shows none, and levels 3, 4
        // and 5 are locked.
        Assert.Contains("1.Stage: 1** 2 3# 4# 5#", screen);
        Assert.Contains("5.Stage: 65# 66#", screen);
        // Counts every level entry, a number with an optional # and stars, across the five stages:
        // 80 in all.
        Assert.Equal(80, Regex.Matches(screen, @" \d+#?\**(?= |\n)").Count);

        screen = shell.Do("click 1.Stage/1.Level");
        Assert.Contains("== QuickView ==", screen);
        Assert.Contains("texts: LEVEL 1", screen);
        Assert.Contains("medal", screen);
        Assert.Contains("mini board of level 1 (5x5):", screen);
        Assert.Contains("buttons: Play  Back", screen);
        Assert.Contains("== Levels ==", shell.Do("click Back"));
        Assert.Contains("== GameMode ==", shell.Do("click Back"));

        shell.Do("click Story");
        screen = shell.Do("click 1.Stage/2.Level");
        Assert.Contains("texts: LEVEL 2", screen);
        Assert.DoesNotContain("medal", screen);
        screen = shell.Do("click Play");
        Assert.Contains("== Goals ==  music: Game", screen);
        Assert.Contains("board 5x5", screen);
        // Play stores the story path and clears the classic flag for the game scene.
        Assert.Equal("1/levels2", TmpData._sPath);
        Assert.False(TmpData._bClassic);
    }

    [Fact]
    public void ALockedLevelShowsTheLockPopUpAndStaysOnTheList()
    {
        Shell shell = Harness.Start(Progress((1, 500)));
        shell.Do("click Play", "click Story");
        string screen = shell.Do("click 1.Stage/3.Level");
        Assert.Contains("== Levels ==", screen);
        Assert.Contains("pop-ups: locked level", screen);
        Assert.Contains("Win the previous level to unlock this one.", screen);
        // The quick-view scene did not open.
        Assert.False(shell.App._scenes._sceneView.activeSelf);
        Assert.Contains("== QuickView ==", shell.Do("wait 3", "click 1.Stage/1.Level"));
        // A quick Back, while the list's hide clip still plays, leaves the list open.
        shell.SettleSeconds = 0.1f;
        shell.Do("click Back", "wait 0.5", "click 1.Stage/1.Level", "wait 0.15", "click Back", "wait 1");
        Assert.True(shell.App._scenes._sceneLevels.activeSelf);
        SceneLevelsClassic classic = shell.App._scenes._sceneLevelsClassic.GetComponent<SceneLevelsClassic>();
        classic.Show();
        shell.Do("wait 1");
        // Hide right after Show, then Show again, must still leave the classic list shown once the
        // clips end.
        classic.Hide();
        classic.Show();
        shell.Do("wait 1");
        Assert.True(classic.gameObject.activeSelf);
    }

    [Fact]
    public void StarsFollowTheSavedScoreAgainstTheLevelsMinimum()
    {
        // Level 2, one point under its minimum, gets no star; level 3, at exactly its minimum,
        // gets one.
        Shell shell = Harness.Start(Progress((2, MinScore(2) - 1), (3, MinScore(3))));
        shell.Do("click Play");
        Assert.Contains("1.Stage: 1 2 3* 4# ", shell.Do("click Story"));
        // Level 4 is won with top marks after it was shown locked: all three stars show; level 3 has one.
        Data.SaveLevelScore(Data._LEVEL_STORY_SCORE + 4, 100000);
        Assert.Contains("1.Stage: 1 2 3* 4*** 5# ", shell.Do("click Back", "click Story"));
        Transform stage = GameObject.Find("1.Stage").transform;
        // Children 3 and 2 of the stage are the buttons of levels 4 and 3.
        BtnLevelGameObjects won = stage.GetChild(3).GetComponent<ButtonLevel>()._gameObjects, one = stage.GetChild(2).GetComponent<ButtonLevel>()._gameObjects;
        Assert.True(won._goStar1.activeSelf && won._goStar2.activeSelf && won._goStar3.activeSelf);
        Assert.True(one._goStar1.activeSelf && !one._goStar2.activeSelf && !one._goStar3.activeSelf);
    }

    [Fact]
    public void ButtonsFindTheirLevelFromTheStageAndButtonNames()
    {
        // Level = (stage - 1) * 16 + button: 2.Stage/1.Level is 17, and 5.Stage/16.Level is 4 * 16
        // + 16 = 80.
        Shell shell = Harness.Start(Progress((17, 1), (80, 1)));
        shell.Do("click Play", "click Story");
        string screen = shell.Do("click 2.Stage/1.Level");
        Assert.Contains("texts: LEVEL 17", screen);
        Assert.Contains("mini board of level 17", screen);
        Assert.Equal("2/levels17", TmpData._sPath);
        shell.Do("click Back");
        screen = shell.Do("click 5.Stage/16.Level");
        Assert.Contains("texts: LEVEL 80", screen);
        Assert.Contains("mini board of level 80", screen);
        Assert.Equal("5/levels80", TmpData._sPath);
    }
}
