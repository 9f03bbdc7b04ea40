/*
 * Checks the game's pause from three ways in (Escape, the Pause button, and the shell's pause and
 * resume commands for the application), and what the pause's buttons do. Prefs builds progress
 * with the tutorial done, and optionally opens one story level. TimeLeft reads SceneGame's private
 * level clock by reflection, so the tests can show that paused time is not counted. The board
 * saved by a classic pause is read back with Data.LoadLevel under /levels1.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The pause — Escape, the pause button and an application pause; what its buttons do.</summary>
public class PauseTests
{
    // Saved progress with the tutorial done (and, for story levels, warrior 7 and the given level open).
    static string Prefs(int storyLevel = 0)
    {
        string path = Harness.Progress();
        // A story level needs warrior index 6 at 0 and a saved score of 1 for that level before
        // the test plays it.
        if (storyLevel > 0)
        {
            PlayerPrefs.SetInt(Data._WARRIOR_ACHVIEVEMENT + 6, 0);
            Data.SaveLevelScore(Data._LEVEL_STORY_SCORE + storyLevel, 1);
        }
        return path;
    }

    /// <summary>
    /// Uses reflection because _fTimeToEndLevel is private; unboxing throws if the field is not a
    /// float.
    /// </summary>
    static float TimeLeft(Shell shell) => (float)typeof(SceneGame)
        .GetField("_fTimeToEndLevel", BindingFlags.Instance | BindingFlags.NonPublic)
        .GetValue(shell.App._scenes._sceneGame.GetComponent<SceneGame>());

    [Fact]
    public void EscapePauseButtonAndApplicationPauseOpenThePauseWhoseButtonsWork()
    {
        Shell shell = Harness.Start(Prefs());
        // The 2 s wait after the goal window outlasts the lock on Escape.
        shell.Do("click Play", "click Classic", "click GoalWindow", "wait 2");
        // Resume is hidden while the game runs, so the shell refuses the click.
        Assert.Contains("cannot be clicked now (it is hidden)", shell.Do("click Resume"));

        string screen = shell.Do("key Escape");
        Assert.Contains("== GamePause ==", screen);
        Assert.Contains("PAUSE | RESTART | MUSIC | SOUNDS | INSTRUCTIONS | RESUME", screen);
        Assert.Contains("== Game ==", shell.Do("click Resume"));
        Assert.Contains("== GamePause ==", shell.Do("click Pause"));

        Assert.Contains("== InstructionsGame ==", shell.Do("click Instructions"));
        Assert.Contains("== GamePause ==", shell.Do("click Back"));

        Assert.Contains("music: - (music off", shell.Do("click 1.BtnMusic"));
        Assert.Contains("music: Game (music on", shell.Do("click 1.BtnMusic"));     // turned on in the pause: the game's track
        screen = shell.Do("click 2.BtnSound");
        Assert.Contains("sounds off", screen);
        Assert.Contains("2.BtnSound[off]", screen);
        // After sounds are switched off, the value stored under sounds is 1.
        Assert.Equal(1, PlayerPrefs.GetInt("sounds"));

        screen = shell.Do("click Restart");
        Assert.Contains("== Goals ==", screen);
        // Restart begins the same level again, with its goals window and a score of 0.
        Assert.Contains("score 0", screen);
        shell.Do("click GoalWindow", "wait 2");

        // The pause command opens the pause during play, and Home from a classic game leads to
        // GameMode.
        Assert.Contains("== GamePause ==", shell.Do("pause"));
        Assert.Contains("== GameMode ==", shell.Do("click Home"));
    }

    [Fact]
    public void PausedTimeDoesNotCountAndHomeFromAStoryLevelLeadsToTheLevels()
    {
        Shell shell = Harness.Start(Prefs(6));
        shell.Do("click Play", "click Story", "click 1.Stage/6.Level", "click Play", "click GoalWindow");
        shell.Do("tap 0 0", "wait 2");                 // the clock starts at the first input
        float before = TimeLeft(shell);
        // The clock has already run during the 2 s wait.
        Assert.True(before < 62f);
        shell.Do("key Escape", "wait 5", "click Resume");
        Assert.InRange(TimeLeft(shell), before - 1f, before - 0.3f);   // only the time played after Resume
        shell.Do("pause", "wait 5", "resume");
        Assert.Contains("== GamePause ==", shell.Do("look"));        // an application resume leaves the pause open
        shell.Do("click Back");
        // Neither the Escape pause nor the application pause counted, only the frames after each
        // resume.
        Assert.InRange(TimeLeft(shell), before - 2f, before - 0.9f);
        Assert.Contains("== Levels ==", shell.Do("click Pause", "click Home"));
        Assert.Equal("", Data.LoadLevel(TmpData._sPath));               // a story level's board is not saved
    }

    [Fact]
    public void OnlyAGameInPlayPausesAndAClassicPauseSavesTheBoard()
    {
        Shell shell = Harness.Start(Prefs());
        // Pause and resume on the menu leave the menu unchanged.
        Assert.Contains("== Menu ==", shell.Do("pause", "resume"));
        shell.Do("click Play", "click Classic");
        Assert.Contains("== Goals ==", shell.Do("pause"));              // the goal window is not paused
        Assert.Contains("== Game ==", shell.Do("resume", "click GoalWindow", "key Escape"));   // Escape locked 2 s after the goals
        // Nothing is saved yet: starting a classic level does not save its board.
        Assert.Equal("", Data.LoadLevel("/levels1"));

        // Once the lock is over, Escape pauses and saves the classic board.
        shell.Do("wait 2", "key Escape");
        Game game = shell.App._scenes._sceneGame.GetComponent<Game>();
        string saved = Data.LoadLevel("/levels1");
        Assert.Contains("\"score\":0", saved);
        // The saved tile list opens with the tiles at (0,4) and (1,4), the top row of a 5-row
        // board, read left to right.
        Assert.Contains("[" + game.getGameTiles()[0, 4]._iType + "," + game.getGameTiles()[1, 4]._iType + ",", saved);

        shell.Do("click Home", "click Classic");
        // Because of that save, the next Classic asks whether to resume.
        Assert.Contains("pop-ups: resume saved game?", shell.Do("look"));
    }
}
