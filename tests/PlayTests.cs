using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Playing levels as a person would: typed clicks, taps and keys; groups found from the game's own board.</summary>
public static class Play
{
    /// <summary>Saved progress with the tutorial done, story mode open (warrior 7 won) and the given story levels unlocked.</summary>
    public static string Prefs(params int[] levels)
    {
        string path = Harness.Progress();
        PlayerPrefs.SetInt(Data._WARRIOR_ACHVIEVEMENT + 6, 0);
        Data.SaveFirstCharacter();
        foreach (int level in levels) Data.SaveLevelScore(Data._LEVEL_STORY_SCORE + level, 1);
        return path;
    }

    /// <summary>Opens story level n from the level list and closes its goal window.</summary>
    public static Shell StartLevel(int n, string prefs = null)
    {
        Shell shell = Harness.Start(prefs ?? Prefs(n));
        shell.Do("click Play", "click Story", "click " + ((n - 1) / 16 + 1) + ".Stage/" + ((n - 1) % 16 + 1) + ".Level", "click Play", "click GoalWindow");
        return shell;
    }

    public static SceneGame Scene(Shell shell) => shell.App._scenes._sceneGame.GetComponent<SceneGame>();
    public static Game Board(Shell shell) => shell.App._scenes._sceneGame.GetComponent<Game>();
    public static GameTile Tile(Shell shell, (int col, int row) at) => Board(shell).getGameTiles()[at.col, at.row];
    public static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    public static int Score(Shell shell) => Field<int>(Scene(shell), "_iScore");
    public static int Moves(Shell shell) => Field<int>(Scene(shell), "_iMoves");
    public static float TimeLeft(Shell shell) => Field<float>(Scene(shell), "_fTimeToEndLevel");

    /// <summary>The types on the board by column and row (0 where no active tile).</summary>
    public static int[,] Types(Shell shell)
    {
        Game game = Board(shell);
        LevelConfig level = game.getLevelConfig();
        var types = new int[level._iTOTAL_COLS, level._iTOTAL_ROWS];
        for (int c = 0; c < level._iTOTAL_COLS; c++)
            for (int r = 0; r < level._iTOTAL_ROWS; r++)
                types[c, r] = game.isActiveGameTile(c, r) ? game.getGameTiles()[c, r]._iType : 0;
        return types;
    }

    /// <summary>A tile with an equal neighbour, of the highest type (or the lowest), or null when no merge is left.</summary>
    public static (int col, int row)? Group(Shell shell, bool lowest = false)
    {
        int[,] t = Types(shell);
        (int, int)? best = null;
        int bestType = lowest ? int.MaxValue : -1;
        for (int c = 0; c < t.GetLength(0); c++)
            for (int r = 0; r < t.GetLength(1); r++)
            {
                int type = t[c, r];
                bool pair = type > 0 && new[] { (c + 1, r), (c - 1, r), (c, r + 1), (c, r - 1) }
                    .Any(p => p.Item1 >= 0 && p.Item2 >= 0 && p.Item1 < t.GetLength(0) && p.Item2 < t.GetLength(1) && t[p.Item1, p.Item2] == type);
                if (pair && (lowest ? type < bestType : type > bestType)) { best = (c, r); bestType = type; }
            }
        return best;
    }

    /// <summary>Selects the group at a tile (it becomes the root) and taps the root to merge it; returns the screen after.</summary>
    public static string Merge(Shell shell, (int col, int row) at)
    {
        shell.Do("tap " + at.col + " " + at.row);
        return shell.Do("tap " + at.col + " " + at.row, "wait 1");
    }

    /// <summary>Merges groups until the game is over (or the limit); returns the merges made.</summary>
    public static int PlayToEnd(Shell shell, bool lowest = false, int limit = 300)
    {
        int merges = 0;
        while (shell.App._eScene == AppController.eScene._eGame && merges < limit)
        {
            var at = Group(shell, lowest);
            if (at == null) { shell.Do("wait 1"); continue; }
            Merge(shell, at.Value);
            merges++;
        }
        return merges;
    }
}

public class PlayTests
{
    [Fact]
    public void StoryLevelOpensOnItsGoalsAndMergesATappedGroup()
    {
        Shell shell = Harness.Start(Play.Prefs(5));
        shell.Do("click Play", "click Story", "click 1.Stage/5.Level");
        string screen = shell.Do("click Play");
        Assert.Contains("pop-ups: goals", screen);
        Assert.Contains("Reach 230 points / You have limited moves!", screen);          // score plus moves: the mode's rules
        Assert.Contains("mode ScorePlusMoves  score 0  moves 16", screen);

        screen = shell.Do("key Escape");                                                    // closes the goals...
        Assert.DoesNotContain("goals", screen);
        Assert.Contains("== Game ==", shell.Do("key Escape"));                              // ...and the back key rests 2 s
        Assert.Contains("buttons: Pause  Goal", shell.Do("tap 0 99"));                      // a tap off the board does nothing

        var at = Play.Group(shell).Value;
        GameTile root = Play.Tile(shell, at);
        int type = root._iType;
        screen = shell.Do("tap " + at.col + " " + at.row);
        int tiles = screen.Count(ch => ch == '*');                                          // the selected, less the legend's, plus the root
        Assert.Contains(type + "@", screen);
        screen = shell.Do("tap " + at.col + " " + at.row, "wait 0.5");
        Assert.Equal(type + 1, root._iType);                                                // the root rose by one
        Assert.Equal(type * tiles * 5, Play.Score(shell));                                 // value x tiles x 5
        Assert.Contains("score " + type * tiles * 5 + "  moves 15", screen);                // moves count down
        Assert.DoesNotContain(0, Play.Types(shell).Cast<int>());                            // new tiles fell in

        Assert.Contains("pop-ups: goals", shell.Do("click Goal"));                          // the goal button reopens them
        Assert.Contains("buttons: Pause  Goal", shell.Do("click GoalWindow"));
        Assert.Contains("== GamePause ==", shell.Do("wait 2", "key Escape"));               // the back key is free again
    }

    [Fact]
    public void GameOverCountsTheScoreSavesTheBestAndUnlocksTheNextLevel()
    {
        Shell shell = Play.StartLevel(2);
        Play.PlayToEnd(shell);
        int score = Play.Score(shell);
        string screen = shell.Do("wait 5");
        Assert.Equal(SceneGame.eGameState._eOverWin, Play.Scene(shell)._eGameState);
        Assert.Contains("texts: YOU WIN!\n", screen);                                       // a story level's score texts are scaled away
        var over = shell.App._scenes._sceneGameOver.GetComponent<SceneGameOver>();
        Assert.Equal(score.ToString(), Play.Field<EasyFontTextMesh>(over, "_fntActScore").Text);   // counted up to the score
        Assert.Equal(score.ToString(), Play.Field<EasyFontTextMesh>(over, "_fntBestScore").Text);  // and the best score is this one
        Assert.Contains("buttons: Restart  Next", screen);
        Assert.Equal(score, Data.LoadLevelScore(Data._LEVEL_STORY_SCORE + 2));
        Assert.Equal(1, Data.LoadLevelScore(Data._LEVEL_STORY_SCORE + 3));

        screen = shell.Do("click Restart");                                                 // the same level again, from its goals
        Assert.Contains("pop-ups: goals", screen);
        Assert.Contains("score 0  moves 15", screen);
        Assert.Contains("== Game ==", shell.Do("click GoalWindow"));
        screen = shell.Do("key P", "wait 5", "click Next");                                 // next: back to the level list
        Assert.Contains("1.Stage: 1 2*** 3 4#", screen);
    }

    // Each mode (SceneGame.setGameMode) on the first story level that uses it, played to its end.
    // Puzzle boards are solved by a fixed order of taps; the others merge the highest group first.
    [Theory]
    [InlineData(1, "MaxValue", null)]
    [InlineData(2, "Moves", null)]
    [InlineData(3, "Puzzle", "2 0,0 0")]
    [InlineData(4, "Collector", null)]
    [InlineData(5, "ScorePlusMoves", null)]
    [InlineData(6, "Time", null)]
    [InlineData(7, "TimePerception", null)]
    [InlineData(8, "MaxPlusMoves", null)]
    [InlineData(9, "ScorePlusMax", null)]
    [InlineData(10, "PuzzlePlusMax", "2 0,0 0")]
    [InlineData(11, "TimePlusCollector", null)]
    [InlineData(12, "TimePlusMax", null)]
    [InlineData(13, "TimePlusScore", null)]
    [InlineData(14, "TimePlusPuzzle", "1 0,1 0,1 0")]
    [InlineData(15, "TimePerPlusCollector", null)]
    [InlineData(16, "TimePerPlusMax", null)]
    [InlineData(17, "TimePerPlusScore", null)]
    [InlineData(18, "TimePerPlusPuzzle", "4 0,1 0,2 0,3 0")]
    [InlineData(20, "Score", null)]
    public void EachModeIsWonByItsGoal(int n, string mode, string taps)
    {
        Shell shell = Play.StartLevel(n);
        Assert.Equal("_e" + mode, Play.Scene(shell)._eGameMode.ToString());
        if (taps != null)
            foreach (string tap in taps.Split(','))
                Play.Merge(shell, (int.Parse(tap.Split(' ')[0]), int.Parse(tap.Split(' ')[1])));
        Play.PlayToEnd(shell);
        Assert.Equal(SceneGame.eGameState._eOverWin, Play.Scene(shell)._eGameState);

        LevelConfig level = Play.Board(shell).getLevelConfig();
        SceneGame scene = Play.Scene(shell);
        int[] left = Play.Types(shell).Cast<int>().Where(t => t > 0).ToArray();
        if (level._bModeMaxValues && !level._bModePuzzle) Assert.True(Play.Board(shell)._iMaxTileValue >= level._iGoalValue);
        if (level._bModeScore) Assert.True(Play.Score(shell) >= level._iMinScore);
        if (level._bModeCollection) Assert.Equal(0, scene._iCollectorType1Count + scene._iCollectorType2Count + scene._iCollectorType3Count);
        if (level._bModePuzzle) Assert.True(left.Length == 1 && left[0] >= level._iGoalValue - 1);
        if (mode == "Moves") Assert.True(Play.Moves(shell) == 0 && Play.Score(shell) >= level._iMinScore);
        if (mode.StartsWith("Time") && !level._bModeMaxValues && !level._bModeScore && !level._bModeCollection && !level._bModePuzzle)
            Assert.True(Play.TimeLeft(shell) <= 0f && Play.Score(shell) >= level._iMinScore);
        Assert.Contains("YOU WIN!", shell.Do("wait 8"));
    }

    [Fact]
    public void ModesAreLostByTheirOwnRules()
    {
        // Time: the clock starts at the first tap and runs out below the level's score.
        Shell shell = Play.StartLevel(6);
        Play.Merge(shell, Play.Group(shell).Value);
        Assert.Contains("TIME'S UP!", shell.Do("wait 64", "wait 1"));
        Assert.Equal(SceneGame.eGameState._eOverLose, Play.Scene(shell)._eGameState);
        Assert.Contains("buttons: Restart  Home", shell.Do("wait 2"));
        Assert.Equal(0, Data.LoadLevelScore(Data._LEVEL_STORY_SCORE + 7));                  // nothing unlocked by a loss

        // Time perception: each merge buys time back, up to the level's seconds.
        shell = Play.StartLevel(7);
        var at = Play.Group(shell).Value;
        shell.Do("tap " + at.col + " " + at.row, "wait 5");
        float before = Play.TimeLeft(shell);
        shell.Do("tap " + at.col + " " + at.row);
        Assert.True(Play.TimeLeft(shell) > before);
        Assert.Contains("TIME'S UP!", shell.Do("wait 30", "wait 1"));

        // Moves that run out before the goal warrior; a puzzle merged in a wrong order.
        shell = Play.StartLevel(8);
        Play.PlayToEnd(shell, lowest: true);
        Assert.Equal(0, Play.Moves(shell));
        Assert.True(Play.Board(shell)._iMaxTileValue < 5);
        Assert.Contains("NO MORE MOVES", shell.Do("wait 1"));

        shell = Play.StartLevel(3);
        Play.PlayToEnd(shell);
        Assert.Equal(2, Play.Types(shell).Cast<int>().Count(t => t > 0));
        Assert.Contains("NO MORE COMBINATIONS", shell.Do("wait 1"));
        Assert.Equal(SceneGame.eGameState._eOverLose, Play.Scene(shell)._eGameState);
    }

    [Fact]
    public void AGoalWarriorMadeOnTheLastMoveWins()
    {
        Shell shell = Play.StartLevel(8);
        int merges = Play.PlayToEnd(shell);                                                  // the merges that make the goal warrior
        shell = Play.StartLevel(8);
        typeof(SceneGame).GetField("_iMoves", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(Play.Scene(shell), merges);
        Play.PlayToEnd(shell);
        Assert.Equal(0, Play.Moves(shell));
        Assert.Equal(SceneGame.eGameState._eOverWin, Play.Scene(shell)._eGameState);
    }

    [Fact]
    public void LevelEightyReturnsByItselfOnlyFromItsOwnGameOver()
    {
        Shell shell = Play.StartLevel(80);
        Assert.Contains("== Levels ==", shell.Do("key P", "wait 12"));                       // the last level leads back by itself

        shell.Do("click 5.Stage/16.Level", "click Play", "click GoalWindow", "key P", "wait 6", "key Escape");
        Assert.Contains("== Goals ==", shell.Do("click 5.Stage/16.Level", "click Play", "wait 6"));    // left in the wait: the new game stays

        shell.Do("click GoalWindow", "click Pause", "click Home", "wait 1", "key Escape", "click Classic", "click GoalWindow", "key P");
        Assert.Contains("== GameOver ==", shell.Do("wait 10"));                              // a classic game after it stays on its game over
    }

    [Fact]
    public void EndlessPlayStartsTheClassicBoardFromGameMode()
    {
        Shell shell = Harness.Start(Play.Prefs());
        shell.Do("click Play");
        string screen = shell.Do("send play");
        Assert.Contains("pop-ups: goals", screen);
        Assert.Contains("board 6x7  mode Classic", screen);
        Assert.Equal(99999, TmpData._iLevelId);
        Assert.Contains("== Game ==", shell.Do("key Escape"));                              // the back key closes its goals
        Play.Merge(shell, Play.Group(shell).Value);
        Assert.True(Play.Score(shell) > 0);
        Assert.Contains("== GameMode ==", shell.Do("click Pause", "click Home"));           // a classic game: home is the mode screen
    }

    [Fact]
    public void DebugKeysPlayTheWinAnimationAndWinTheLevel()
    {
        Shell shell = Play.StartLevel(1);
        GameTile tile = Play.Tile(shell, (0, 0));
        shell.Do("key A");
        Assert.Equal(tile._animClips._alTileWin, tile.GetComponent<Animation>().clip);
        Assert.Equal(SceneGame.eGameState._ePlay, Play.Scene(shell)._eGameState);

        shell.Do("key P");
        Assert.Equal(SceneGame.eGameState._eOverWin, Play.Scene(shell)._eGameState);
        Assert.Contains("YOU WIN!", shell.Do("wait 5"));
        Assert.Equal(1, Data.LoadLevelScore(Data._LEVEL_STORY_SCORE + 2));
    }
}
