/*
 * Checks the first-run tutorial on classic level 1. It covers the goals, the cells left open to
 * tap, the select, merge and back-step steps, and the saved tutorial flag. Types copies tile types
 * from Game into a [col,row] array, so boards can be compared after they change. OpenCells asks
 * TutorialController which flat indexes are free, and turns them into the (col,row) pairs that tap
 * commands take. Marked counts numbered cells carrying a mark in the screen text, such as '@' for
 * the root and '*' for the selected tiles.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The first run: the menu's Play opens the tutorial on classic level 1.</summary>
public class TutorialTests
{
    static int[,] Types(Shell shell)
    {
        Game game = shell.App._scenes._sceneGame.GetComponent<Game>();
        LevelConfig level = game.getLevelConfig();
        // The array is sized from LevelConfig, so the copy follows the level's board size.
        var types = new int[level._iTOTAL_COLS, level._iTOTAL_ROWS];
        for (int c = 0; c < level._iTOTAL_COLS; c++)
            for (int r = 0; r < level._iTOTAL_ROWS; r++)
                types[c, r] = game.getGameTiles()[c, r]._iType;
        return types;
    }

    // The cells TutorialController leaves open, in its scan order (rows from the top, left to right).
    static (int col, int row)[] OpenCells(Shell shell)
    {
        LevelConfig level = shell.App._scenes._sceneGame.GetComponent<Game>().getLevelConfig();
        var tutorial = shell.App._scenes._sceneGame.GetComponent<SceneGame>()._gameObjects._goTutorial.GetComponent<TutorialController>();
        // Worked: on a 5x5 board index 0 becomes (0,4) and index 7 becomes (2,3), since rows count
        // down from the top.
        return Enumerable.Range(0, level._iTOTAL_COLS * level._iTOTAL_ROWS).Where(tutorial.isFreeTile)
            .Select(i => (i % level._iTOTAL_COLS, level._iTOTAL_ROWS - 1 - i / level._iTOTAL_COLS)).ToArray();
    }

    /// <summary>
    /// Needs digits before the mark, so 12* counts and a lone * does not.
    /// </summary>
    static int Marked(string screen, string mark) => Regex.Matches(screen, @"\d+" + Regex.Escape(mark)).Count;

    [Fact]
    public void FirstPlayRunsTheTutorialAndItsBackStepSavesIt()
    {
        // Fresh prefs, so the tutorial has not been done yet.
        string prefs = Harness.NewPrefs();
        Shell shell = Harness.Start(prefs);
        string screen = shell.Do("click Play");
        Assert.Contains("== Goals ==", screen);
        Assert.Equal("/levels1", TmpData._sPath);
        int[,] tutorialBoard = Types(shell);
        Assert.Contains("Tap the group of equal warriors.", shell.Do("click GoalWindow"));

        var (col, row) = OpenCells(shell)[0];
        screen = shell.Do("tap " + col + " " + row);
        Assert.Contains("Tap the same warrior again to merge them!", screen);
        // One root and four selected tiles.
        Assert.Equal(1, Marked(screen, "@"));
        Assert.Equal(4, Marked(screen, "*"));

        screen = shell.Do("tap " + col + " " + row);
        Assert.Contains("Made a mistake? You can go one step back. / Tap the arrow!", screen);
        Assert.Contains("score 25", screen);
        Assert.Contains("buttons: BackStep", screen);
        // The flag is still set after the merge; the tutorial is not over yet.
        Assert.True(Data.LoadTurorial());

        screen = shell.Do("click BackStep");
        Assert.DoesNotContain("Tap the arrow!", screen);
        Assert.Contains("buttons: Pause  Goal", screen);
        Assert.False(shell.App.isTutorial());
        // Only the back step ends the tutorial and clears the saved flag.
        Assert.False(Data.LoadTurorial());

        // A later start: Play opens the game mode screen, and classic level 1 starts from random tiles.
        shell = Harness.Start(prefs);
        Assert.Contains("== GameMode ==", shell.Do("click Play"));
        Assert.Contains("board 5x5  mode Classic", shell.Do("click Classic"));
        // Classic level 1 no longer uses the fixed tutorial board.
        Assert.NotEqual(tutorialBoard, Types(shell));
    }

    [Fact]
    public void TutorialBlocksTheOtherCellsAndTheBackKeyUntilTheBackStep()
    {
        Shell shell = Harness.Start();
        shell.Do("click Play", "click GoalWindow");
        var open = OpenCells(shell);
        int[,] types = Types(shell);
        // Every open cell holds the same type as the first one.
        Assert.All(open, cell => Assert.Equal(types[open[0].col, open[0].row], types[cell.col, cell.row]));

        // A pair of equal tiles outside the open cells is covered, and Escape is ignored.
        var covered = Enumerable.Range(0, 4).SelectMany(c => Enumerable.Range(0, 5).Select(r => (col: c, row: r)))
            .First(p => !open.Contains(p) && types[p.col, p.row] == types[p.col + 1, p.row]);
        // A tap on a covered cell, Escape at once, and Escape again after 2 s all leave the game
        // and the tutorial text as they were.
        string screen = shell.Do("tap " + covered.col + " " + covered.row, "key Escape", "wait 2", "key Escape");
        Assert.Contains("== Game ==", screen);
        Assert.Equal(0, Marked(screen, "*"));
        Assert.Contains("Tap the group of equal warriors.", screen);

        var (col, row) = open[0];
        shell.Do("tap " + col + " " + row, "tap " + col + " " + row);
        // The third step leaves only the back step: a tap on the board selects nothing.
        types = Types(shell);
        // Only rows 0 to 3 are searched, since each cell is paired with the one above it.
        var pair = Enumerable.Range(0, 5).SelectMany(c => Enumerable.Range(0, 4).Select(r => (c, r)))
            .First(p => types[p.c, p.r] == types[p.c, p.r + 1]);
        screen = shell.Do("tap " + pair.c + " " + pair.r);
        Assert.Equal(0, Marked(screen, "*"));
        Assert.True(shell.App.isTutorial());

        // After the back step and a 2 s wait, Escape pauses as it does in any game.
        shell.Do("click BackStep", "wait 2");
        Assert.Contains("== GamePause ==", shell.Do("key Escape"));
    }
}
