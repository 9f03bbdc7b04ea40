/*
 * Plays classic mode through the text shell: each test starts the app from a prefs path, sends
 * commands such as clicks, taps and waits through Shell.Do, searches the screen text it returns,
 * and reads board, score and scene state through Play. Saved progress is checked through Data
 * under the "/levels1" key. The second test seeds that key before starting, so clicking Yes
 * resumes its board.
 */
using System.Linq;
using Xunit;

public class ClassicTests
{
    [Fact]
    public void ClassicIsMergedUntilNoMergeIsLeftAndSavesTheBestWarrior()
    {
        Shell shell = Harness.Start(Play.Prefs());
        shell.Do("click Play");
        string screen = shell.Do("click Classic");
        Assert.Contains("pop-ups: goals", screen);
        Assert.Contains("Merge warriors as long as you can", screen);
        Assert.Contains("board 5x5  mode Classic", screen);
        shell.Do("click GoalWindow");

        Play.PlayToEnd(shell);
        Assert.Null(Play.Group(shell));                                                     // no merge left
        int best = Play.Board(shell).getMaxTileValue(), score = Play.Score(shell);
        screen = shell.Do("wait 8");
        Assert.Contains("NO MORE COMBINATIONS", screen);
        Assert.Contains("buttons: Home", screen);
        Assert.Equal(SceneGame.eGameState._eOverWin, Play.Scene(shell)._eGameState);      // every classic ending counts as a win
        Assert.Equal(best, Data.LoadMyBestWarrior("/levels1"));
        // The score of the "/levels1" game is read back under _LEVEL_CLASSIC_SCORE + 1.
        Assert.Equal(score, Data.LoadLevelScore(Data._LEVEL_CLASSIC_SCORE + 1));
        Assert.Equal("", Data.LoadLevel("/levels1"));                                       // nothing left to resume
        Assert.Contains("== GameMode ==", shell.Do("click Home"));
    }

    [Fact]
    public void ReachingWarriorThirteenEndsClassic()
    {
        // A saved board (the game's own format, top row first) with two 12s, and two 1s so merges remain.
        string prefs = Play.Prefs();
        // Read row by row with five columns, the two 12s sit at indices 22 and 23, which are
        // columns 2 and 3 of the last row.
        Data.SaveLevel("/levels1", "{\"tiles\":[1,1,3,4,5, 6,7,8,9,10, 11,1,2,3,4, 5,6,7,8,9, 10,11,12,12,1],\"score\":500}");
        Shell shell = Harness.Start(prefs);
        shell.Do("click Play", "click Classic", "click Yes", "click GoalWindow");
        Assert.Equal(500, Play.Score(shell));
        // (2, 0) picks column 2 of the bottom row, the first of the two 12s; merging the pair
        // makes the 13.
        Play.Merge(shell, (2, 0));
        Assert.Equal(13, Play.Board(shell).getMaxTileValue());
        Assert.Equal(SceneGame.eGameState._eOverWin, Play.Scene(shell)._eGameState);
        Assert.Contains("YOU WIN!", shell.Do("wait 8"));
        // A group is still left, so the game ended on the 13 and not for lack of merges.
        Assert.NotNull(Play.Group(shell));
        Assert.Equal(13, Data.LoadMyBestWarrior("/levels1"));
        // The 500 saved points plus 12 * 2 * 5 = 120 for the pair of 12s gives 620.
        Assert.Equal(500 + 12 * 2 * 5, Data.LoadLevelScore(Data._LEVEL_CLASSIC_SCORE + 1));
    }

    [Fact]
    public void PausingSavesTheBoardAndTheNextClassicOffersToResumeIt()
    {
        Shell shell = Harness.Start(Play.Prefs());
        shell.Do("click Play", "click Classic", "click GoalWindow");
        Play.Merge(shell, Play.Group(shell).Value);
        int[,] board = Play.Types(shell);
        int score = Play.Score(shell);
        shell.Do("click Pause");
        Assert.NotEqual("", Data.LoadLevel("/levels1"));
        shell.Do("click Home");

        string screen = shell.Do("click Classic");
        Assert.Contains("pop-ups: resume saved game?", screen);
        Assert.Contains("Continue the saved game?", screen);
        shell.Do("click Yes");                                                              // yes: the same board and score
        // Cast<int> flattens both 2D arrays so they compare cell by cell.
        Assert.Equal(board.Cast<int>(), Play.Types(shell).Cast<int>());
        Assert.Equal(score, Play.Score(shell));

        // Pausing again saves the board once more, so this Classic click offers to resume as well.
        shell.Do("click GoalWindow", "click Pause", "click Home", "click Classic");
        shell.Do("click No");                                                               // no: a fresh game
        Assert.Equal(0, Play.Score(shell));
        Assert.NotEqual(board.Cast<int>(), Play.Types(shell).Cast<int>());
    }
}
