/*
 * Plays levels through the Play helpers and checks what appears around a merge. The helpers start
 * a level, find a mergeable group, merge it, and read the board's types and the score. The checks
 * cover the back step and its camera shake, the points label and tile particles, the once-per-game
 * new-record pop-up, and the text after the last level. Shell.SettleSeconds sets how long each
 * command lets the game run, and is shortened here to catch the camera while it is still moving.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PopupTests
{
    [Fact]
    public void BackStepUndoesTheLastMergeOnceAndShakesTheCamera()
    {
        Shell shell = Play.StartLevel(1);                                                   // level 1 allows back steps
        Assert.Contains("cannot be clicked now", shell.Do("click BackStep"));              // nothing to undo yet
        int[,] before = Play.Types(shell);
        // After a merge, BackStep joins the buttons.
        Assert.Contains("buttons: BackStep  Pause  Goal", Play.Merge(shell, Play.Group(shell).Value));
        Assert.NotEqual(before.Cast<int>(), Play.Types(shell).Cast<int>());

        Vector3 rest = Camera.main.transform.localPosition;
        // A short settle returns from the click while the shake is still running.
        shell.SettleSeconds = 0.1f;
        shell.Do("click BackStep");
        Assert.NotEqual(rest, Camera.main.transform.localPosition);                         // shaking
        // A longer settle again, so the following wait lets the shake finish.
        shell.SettleSeconds = 0.6f;
        string screen = shell.Do("wait 0.5");
        Assert.Equal(rest, Camera.main.transform.localPosition);                            // and back in place
        Assert.Equal(before.Cast<int>(), Play.Types(shell).Cast<int>());                    // the board before the merge
        // The BackStep button is gone once it has been used.
        Assert.Contains("buttons: Pause  Goal", screen);
        Assert.Contains("cannot be clicked now", shell.Do("click BackStep"));              // once only

        shell = Play.StartLevel(5);                                                         // a level without back steps
        Assert.Contains("buttons: Pause  Goal", Play.Merge(shell, Play.Group(shell).Value));
    }

    [Fact]
    public void EachMergeShowsItsPointsAndTheTileEffects()
    {
        Shell shell = Play.StartLevel(1);
        var at = Play.Group(shell).Value;
        GameTile root = Play.Tile(shell, at);
        var effects = root.GetComponent<ParticleController>();
        int type = root._iType;
        // For example, a root of type 2 with 4 counted tiles must show +40 (2 * 4 * 5) after the
        // merging tap.
        int tiles = shell.Do("tap " + at.col + " " + at.row).Count(ch => ch == '*');        // selected, less the legend's, plus the root
        string screen = shell.Do("tap " + at.col + " " + at.row);
        Assert.Contains("+" + type * tiles * 5, screen);
        // Each particle system played exactly once for this merge.
        Assert.Equal(1, effects._goPSWarrior.GetComponent<ParticleSystem>().PlayCount);
        Assert.Equal(1, effects._goPSStars.GetComponent<ParticleSystem>().PlayCount);
        Assert.DoesNotContain("+" + type * tiles * 5, shell.Do("wait 2"));                  // the label goes after its clip
    }

    [Fact]
    public void NewRecordShowsOnceAGameWhenTheBestIsPassed()
    {
        string prefs = Play.Prefs(2);
        Data.SaveLevelScore(Data._LEVEL_STORY_SCORE + 2, 40);                               // the best so far
        Shell shell = Play.StartLevel(2, prefs);
        AudioSource sound = shell.App._goNewRecord.GetComponent<AudioSource>();
        bool seen = false;
        // Merges until the score passes 100, well above the saved best of 40, and notes whether
        // any merge showed the pop-up.
        while (Play.Score(shell) <= 100)
            seen |= Play.Merge(shell, Play.Group(shell).Value).Contains("pop-ups: new record");
        Assert.True(seen);
        Assert.Single(sound.Played);                                                         // shown once, not at each merge above the best
        Assert.Contains("NEW RECORD!", shell.App._goNewRecord.GetComponentInChildren<EasyFontTextMesh>().Text);

        shell.Do("click Pause", "click Restart", "click GoalWindow");                       // a new game may show it again
        while (Play.Score(shell) <= 40) Play.Merge(shell, Play.Group(shell).Value);
        // After the restart, passing 40 again plays the record sound a second time, two plays in
        // all.
        Assert.Equal(2, sound.Played.Count);

        shell = Play.StartLevel(2);                                                         // no saved best: no new record
        Play.Merge(shell, Play.Group(shell).Value);
        Assert.DoesNotContain("new record", shell.Do("look"));
    }

    [Fact]
    public void AfterTheLastLevelTheLevelsCompleteTextShowsAndTheGameReturnsByItself()
    {
        Shell shell = Play.StartLevel(80);
        GameObject gameOver = shell.App._scenes._sceneGameOver;
        // key P leads to GameOver, which appears only after the win animation.
        shell.Do("key P");
        while (!gameOver.activeSelf) shell.Do("wait 0.1");                                  // after the win animation
        float shown = Time.time;
        string screen = shell.Do("wait 2");
        Assert.Contains("ALL LEVELS COMPLETE!", screen);
        Assert.Contains("buttons: -", screen);                                              // no restart, home or next
        while (shell.App._eScene == AppController.eScene._eGameOver) shell.Do("wait 0.1");
        // With no buttons shown, the game leaves GameOver by itself about 5 s after the screen
        // appears.
        Assert.InRange(Time.time - shown, 4.9f, 5.6f);
        Assert.Contains("79# 80", shell.Do("look"));                                       // back on the level list
        // It returns to the levels, not to the game mode.
        Assert.Equal(AppController.eScene._eLevels, shell.App._eScene);
    }
}
