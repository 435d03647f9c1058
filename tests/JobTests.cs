/*
 * Plays the example game end to end: each test builds a Game from level layouts (sometimes with a
 * returning player's save), feeds it text commands through Game.Play and checks the printed scene
 * loads, "show" lines, "sound:" lines and the save file. Count and Scenes turn that printout into
 * numbers and an ordered list of scene loads. Some tests keep driving the engine with Input.Set,
 * Game.Hand and Engine.Frame after Play returns; this works because the last scene stays live in
 * the static engine state. In a layout the first line is the top row and the last is row 0, which
 * Game.Drag(x, y) counts from.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job the game offers, played through the example's commands.</summary>
public class JobTests
{
    /// <summary>
    /// Moving the right 101 one cell left with Game.Drag(2, 0, -100) puts it beside the other 101,
    /// which wins the level in one move.
    /// </summary>
    internal const string Pair = "1 2 0 0\n101 . 101\n";
    /// <summary>
    /// The header's first two numbers appear as the 3-star and 2-star turn limits, 3 and 4, in
    /// LevelStartShowsTheLevelAndItsBeaver. Here 102 sits on the top row above the free cell (1,
    /// 0).
    /// </summary>
    internal const string Level1 = "3 4 0 0\n102 . . .\n101 . 101 102\n";
    /// <summary>
    /// After Game.Drag(2, 0, -100) joins the two 101s, 102 is left alone on the board, and the
    /// level is lost.
    /// </summary>
    internal const string Lose = "9 9 0 0\n101 . 101 102\n";

    /// <summary>
    /// Counts how often part occurs. For example, "AbAb" split on "b" gives three pieces, "A", "A"
    /// and "", so the result is 2.
    /// </summary>
    internal static int Count(string text, string part)
    {
        return text.Split(part).Length - 1;
    }

    internal static string Scenes(string output)
    {
        // Keeps only the "scene N" lines that the host prints on each load, in order, for example
        // "scene 0,scene 2".
        return string.Join(",", output.Split('\n').Where(line => line.StartsWith("scene")));
    }

    [Fact]
    public void TitleOpensTheFirstLevelForANewPlayerAndTheLevelSelectForAReturningOne()
    {
        Game game = new Game(Pair);
        // A new player has no save, so a key on the title (scene 0) loads the first level, which
        // is scene 2. The first Play leaves a save behind, so the second Play's key opens the
        // level select, scene 1.
        Assert.Equal("scene 0,scene 2", Scenes(game.Play("key", Game.Drag(2, 0, -100))));
        Assert.Equal("scene 0,scene 1", Scenes(game.Play("key")));
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        Game game = new Game(Pair);
        // The first run adds a try with Retry, wins, moves to world 2 with Forward and switches to
        // German. The second and third runs start from what was saved.
        game.Play("key", "press Retry", Game.Drag(2, 0, -100), "press Level Select", "press Forward", "press Language");
        string output = game.Play("key", "show", "press Back", "press Level 1", "press Pause", "press Sound");
        Assert.Contains("World Text (0.00, 400.00) \"Welt 2\"", output);
        Assert.Contains("Language (500.00, 400.00) sprite German Flag button on", output);
        Assert.Contains("Stars Text (-400.00, 400.00) \"3\"", output);
        Assert.Equal(3, Count(output, "sprite Star Full"));
        output = game.Play("key", "press Level 1", Game.Drag(2, 0, -100), "show Score");
        Assert.Contains("\"ZÜGE: 1     VERSUCHE: 2\"", output);
        // The second run turned the sound off in the pause menu, so the third run prints no sound
        // lines.
        Assert.DoesNotContain("sound:", output);
    }

    [Fact]
    public void LanguageButtonSwitchesTheFlagAndEveryText()
    {
        // Returning() gives no stars. Scene 3 holds Lose and is reached as Level 2, so the failed
        // banner is also seen in German.
        Game game = new Game(Pair, Lose).Returning();
        string output = game.Play("key", "press Language", "show Language", "show World Text",
            "press Level 1", "show", Game.Drag(2, 0, -100), "show Level Complete", "show Score",
            "press Level Select", "press Level 2", Game.Drag(2, 0, -100), "show Level Failed", "press Level Select",
            "press Language", "show Language");
        // The first Language press gives the German flag and German text on every screen. The
        // second press, back on the level select, restores the English flag.
        Assert.Contains("Language (500.00, 400.00) sprite German Flag button on", output);
        Assert.Contains("World Text (0.00, 400.00) \"Welt 1\"", output);
        Assert.Contains("Welcome Text German (0.00, 0.00) sprite Welcome German", output);
        Assert.Contains("Tutorial Text (3.96, 8.04) \"Berühr und zieh einen Block", output);
        Assert.Contains("Turn Text (8.46, 8.04) \"ZÜGE\"", output);
        Assert.Contains("Goal Text (8.46, 7.04) \"ZIEL\"", output);
        Assert.Contains("Level Complete (4.00, 6.65) sprite Level Complete German", output);
        Assert.Contains("Score Text (4.00, 4.65) \"ZÜGE: 1     VERSUCHE: 1\"", output);
        Assert.Contains("Level Failed (4.00, 6.65) sprite Level Failed German", output);
        Assert.Contains("Language (500.00, 400.00) sprite English Flag button on", output);
    }

    [Fact]
    public void LevelSelectShowsStarsAndMovesBetweenWorlds()
    {
        // Levels 1 to 3 hold 3, 2 and 1 stars. Each level lists its stars by number, and the total
        // text is 3 + 2 + 1 = 6.
        Game game = new Game(Pair).Returning(3, 2, 1);
        string output = game.Play("key", "show Level Star", "show Stars Text", "show Back",
            "press Forward", "press Forward", "press Forward", "press Forward", "show World Text", "show Forward",
            "show Level 41", "press Level 41", "press Back", "press Back", "press Back", "press Back", "press Level 1");
        Assert.Contains("Level Star 3 (-360.00, 40.00) sprite Star Full", output);
        Assert.Contains("Level Star 2 (-200.00, 40.00) sprite Star Full", output);
        Assert.Contains("Level Star 3 (-160.00, 40.00) sprite Star Empty", output);
        Assert.Contains("Level Star 1 (-40.00, 40.00) sprite Star Full", output);
        Assert.Contains("Level Star 2 (0.00, 40.00) sprite Star Empty", output);
        Assert.Contains("Stars Text (-400.00, 400.00) \"6\"", output);
        // Back is off on world 1. After four Forward presses the page reads World 5, and Forward
        // is off there.
        Assert.Contains("Back (-500.00, 0.00) sprite Back button off", output);
        Assert.Contains("World Text (0.00, 400.00) \"World 5\"", output);
        Assert.Contains("Forward (500.00, 0.00) sprite Forward button off", output);
        Assert.Contains("Level 41 (-400.00, 100.00)", output);
        // Pressing Level 41 loads no scene; only the final Level 1 press adds scene 2 after the
        // level select.
        Assert.Equal("scene 0,scene 1,scene 2", Scenes(output));
    }

    [Fact]
    public void CreditsOpenAndCloseOnAKeyOrATouch()
    {
        string output = new Game().Returning().Play("key", "press Credits", "show Credits Canvas", "key", "show Credits Canvas",
            "press Credits", "touch 10 10 10 10", "show Credits Canvas");
        // Only the show right after the first Credits press finds the canvas. A key closes it the
        // first time, and a touch closes it after the second press.
        Assert.Equal(1, Count(output, "Credits Canvas (0.00, 0.00) sprite Credits"));
    }

    [Fact]
    public void MouseDragMovesABlockOneCell()
    {
        Game game = new Game(Level1);
        // The first drag pushes off the left edge and the second runs into 102 at (3, 0), so both
        // are refused and the counter stays 0. The third drag moves 102 off the top row, and it
        // falls into (1, 0).
        string output = game.Play("key", Game.Drag(0, 0, -100), Game.Drag(2, 0, 100), "show Turn Counter",
            Game.Drag(0, 1, 100), "show Block 102", "show Turn Counter");
        Assert.Contains("Turn Counter (8.46, 7.64) \"0\"", output);
        Assert.Contains("sound: Movement", output);
        Assert.Contains("Block 102 (1.00, 0.00)", output);
        Assert.Contains("Turn Counter (8.46, 7.64) \"1\"", output);

        // The level is still live after Play, so a held mouse at pixel (254, 26), which is cell
        // (1, 0), can be fed in directly. The cursor sits on that cell at z = -1.
        Input.Set(new Vector3(254, 26, 0), true);
        Engine.Frame();
        Assert.Equal(new Vector3(1, 0, -1), GameObject.Find("Cursor").transform.position);

        // A preview toward the free side, then a release past 50 pixels toward the blocked one.
        new Game(Level1).Play("key");
        // The press is on pixel 354, cell (2, 0). The hand previews 20 pixels left toward the free
        // (1, 0), then releases 60 pixels right, where 102 blocks the way, so a block remains at
        // (2, 0).
        Game.Hand(false, 26, 354, 334, 414);
        Assert.Contains(GameObject.FindGameObjectsWithTag("Block"), block => block.transform.position == new Vector3(2, 0, 0));
    }

    [Fact]
    public void FingerDragMovesABlockOneCell()
    {
        // The same move as the mouse case, made with a single finger, counts one turn.
        string output = new Game(Level1).Play("key", Game.Drag(0, 1, 100, "touch"), "show Block 102", "show Turn Counter");
        Assert.Contains("sound: Movement", output);
        Assert.Contains("Block 102 (1.00, 0.00)", output);
        Assert.Contains("Turn Counter (8.46, 7.64) \"1\"", output);

        new Game(Level1).Play("key");
        // The same press, preview and release as the mouse case, made with one finger instead.
        Game.Hand(true, 26, 354, 334, 414);
        Assert.Contains(GameObject.FindGameObjectsWithTag("Block"), block => block.transform.position == new Vector3(2, 0, 0));
    }

    [Fact]
    public void BlocksFallAndMatchingPairsVanishInChains()
    {
        // Moving 101 from (2, 1) to (1, 1) pairs it with the 101 at (0, 1). Once that pair
        // vanishes, the top 103 falls onto the 103 at (0, 0), and that pair vanishes too. That
        // makes four zaps, and only 102 and 104 remain.
        Game game = new Game("9 9 1 0\n103 . .\n101 . 101\n103 102 104\n");
        string output = game.Play("key", Game.Drag(2, 1, -100), "show", "wait 3", "show Zap");
        Assert.Equal(4, Count(output, "sound: Zap"));
        Assert.Equal(4, Count(output, "sprite Zap"));
        Assert.Equal(2, Count(output, "\nBlock "));
        Assert.Contains("Block 102 (1.00, 0.00)", output);
        Assert.Contains("Block 104 (2.00, 0.00)", output);
        Assert.Contains("Beaver (-2.65, 0.60) sprite Beaver animation Beaver Jump", output);
    }

    [Fact]
    public void WinningShowsTheResultsAndSavesTheStars()
    {
        Game game = new Game(Pair, Pair);
        // Retry reloads scene 2, Next moves on to scene 3, and both one-move wins save 3 stars,
        // while level 3 stays at 0.
        string output = game.Play("key", Game.Drag(2, 0, -100), "show Level Complete", "show Star", "show Score", "show Next",
            "press Retry", Game.Drag(2, 0, -100), "press Next", Game.Drag(2, 0, -100), "press Level Select");
        Assert.Contains("Level Complete (4.00, 6.65) sprite Level Complete English", output);
        Assert.Contains("Second Star (4.00, 5.65) sprite Star Full", output);
        Assert.Contains("Third Star (5.00, 5.65) sprite Star Full", output);
        Assert.Contains("Score Text (4.00, 4.65) \"TURNS: 1        TRIES: 1\"", output);
        Assert.Contains("Next (5.00, 3.65) sprite Next button on", output);
        Assert.Equal("scene 0,scene 2,scene 2,scene 3,scene 1", Scenes(output));
        Assert.Contains("levelStars=3,3,0,", game.Saved);

        // A replay with fewer stars keeps the best result.
        game = new Game("1 2 0 0\n101 . 101 102 . 102\n").Returning(3);
        // The two pairs take two moves, past the 3-star limit of 1, yet the saved 3 stars remain.
        game.Play("key", "press Level 1", Game.Drag(2, 0, -100), Game.Drag(5, 0, -100));
        Assert.Contains("levelStars=3,", game.Saved);
    }

    [Fact]
    public void TurnsPastEachLimitCostAStar()
    {
        // The two 101s are four cells apart, so three moves are needed against limits of 1 and 2.
        Game game = new Game("1 2 0 0\n101 . . . 101\n");
        string output = game.Play("key", Game.Drag(4, 0, -100), "show Stars", Game.Drag(3, 0, -100), "show Stars",
            Game.Drag(2, 0, -100), "show Stars", "show Second Star", "show Third Star");
        // shows[1] follows the first move, shows[2] the second and shows[3] the third. The second
        // move passes the limit of 1 and fades the 3-star row; the third passes 2 and fades the
        // 2-star row, so only one star is saved.
        string[] shows = output.Split("sound: Movement");
        Assert.DoesNotContain("alpha", shows[1]);
        Assert.Equal(3, Count(shows[2], "alpha 0.20"));
        Assert.Contains("3 Stars 3 (8.86, 6.64) sprite Star Full alpha 0.20", shows[2]);
        Assert.Contains("2 Stars 2 (8.56, 6.24) sprite Star Full alpha 0.20", shows[3]);
        Assert.Contains("Second Star (4.00, 5.65) sprite Star Empty", shows[3]);
        Assert.Contains("Third Star (5.00, 5.65) sprite Star Empty", shows[3]);
        Assert.Contains("levelStars=1,", game.Saved);
        Assert.Equal(1f, GameObject.Find("First Star").transform.localScale.x, 0.05f);
    }

    [Fact]
    public void ALoneBlockLosesTheLevel()
    {
        Game game = new Game(Lose);
        // Lose fails the level. Its retry reloads scene 2, and the final level select is scene 1.
        string output = game.Play("key", Game.Drag(2, 0, -100), "show Beaver", "show Level Failed",
            "press Retry", Game.Drag(2, 0, -100), "press Level Select");
        Assert.Contains("Beaver (-2.65, 0.60) sprite Beaver animation Beaver Sad", output);
        Assert.Contains("Level Failed (4.00, 6.65) sprite Level Failed English", output);
        Assert.Equal("scene 0,scene 2,scene 2,scene 1", Scenes(output));
        // Level 1's tries go from 1 to 2 through the retry, while level 2 stays at 1.
        Assert.Contains("levelTries=2,1,", game.Saved);
    }

    [Fact]
    public void AHeavierBlockCrushesTheOneBelow()
    {
        // 102/1 rests on 101 from the start. After an unrelated move of 104 from (2, 0) to (3, 0),
        // 102/1 crushes 101 and takes its cell (0, 0).
        string output = new Game("9 9 1 0\n102/1 . . .\n101 . 104 .\n").Play("key", Game.Drag(2, 0, 100), "show Poof", "show Block");
        Assert.Contains("sound: Merging", output);
        Assert.Contains("Poof (0.00, 0.00) sprite Poof", output);
        Assert.Contains("Block 102/1 (0.00, 0.00)", output);
        Assert.DoesNotContain("Block 101", output);
    }

    [Fact]
    public void BreakBlockCracksAndBreaks()
    {
        // Three moves are made while 101 rests on X3 at (0, 0). The break block is listed in two
        // of the three shows, once cracked and once broken, and 101 ends at (0, 0).
        Game game = new Game("9 9 0 0\n101 . . . . . . . .\nX3 . 103 . . . 103 . 101\n");
        string output = game.Play("key", Game.Drag(6, 0, -100), "show Break", Game.Drag(5, 0, -100), "show Break",
            Game.Drag(4, 0, -100), "show Break", "show Block 101");
        Assert.Contains("Break Block (0.00, 0.00) sprite Break Block Cracked", output);
        Assert.Contains("Break Block (0.00, 0.00) sprite Break Block Broken", output);
        Assert.Equal(2, Count(output, "Break Block (0.00, 0.00)"));
        Assert.Contains("Block 101 (0.00, 0.00)", output);

        // A move that also clears a pair uses one move, however many weight checks it runs.
        output = new Game("9 9 0 0\n101 . . . .\nX3 . 103 . 103\n").Play("key", Game.Drag(4, 0, -100), "show Break");
        // Moving 103 from (4, 0) to (3, 0) clears the 103 pair within that same move, and the
        // break block is only cracked.
        Assert.Contains("Break Block (0.00, 0.00) sprite Break Block Cracked", output);
    }

    [Fact]
    public void AcidDestroysABlockAndTheCountFollows()
    {
        // 103, moved onto the acid at (1, 0), is destroyed. The 101 pair then wins on the second
        // move.
        string output = new Game("9 9 0 0\n103 . . . .\n. A 101 . 101\n").Play("key", Game.Drag(0, 1, 100), "show Block",
            Game.Drag(4, 0, -100), "show Score");
        Assert.DoesNotContain("Block 103", output);
        Assert.Equal(2, Count(output, "sound: Movement"));
        // Both moves count, including the one the acid consumed, giving TURNS: 2.
        Assert.Contains("Score Text (4.00, 4.65) \"TURNS: 2        TRIES: 1\"", output);
    }

    [Fact]
    public void AButtonOpensItsDoorsUnderWeightAndClosesThemWithout()
    {
        // B2 under 103 shows counter 1. Moving 105 onto 103 brings it to 0, presses the button,
        // opens D1 (drawn at alpha 0.25) and lets 104 fall through (3, 1) to (3, 0). Moving 105
        // back raises the button and closes the door again.
        Game game = new Game("9 9 1 0\n. 105 . 104 .\n103 102 . D1 .\nB2 101 . . .\n");
        string output = game.Play("key", "show Button", Game.Drag(1, 2, -100), "show Button", "show Door", "show Block 104",
            Game.Drag(0, 2, 100), "show Button", "show Door");
        string[] shows = output.Split("sound: Movement");
        Assert.Contains("Button Counter (0.00, 0.00) sprite Counter 1", shows[0]);
        Assert.Contains("Button Top (0.00, 0.00) sprite Button Down", shows[1]);
        Assert.Contains("Button Counter (0.00, 0.00) sprite Counter 0", shows[1]);
        Assert.Contains("Door (3.00, 1.00) sprite Door alpha 0.25", shows[1]);
        Assert.Contains("Block 104 (3.00, 0.00)", shows[1]);
        Assert.Contains("Button Top (0.00, 0.00) sprite Button Up", shows[2]);
        Assert.Contains("Door (3.00, 1.00) sprite Door\n", shows[2]);
    }

    [Fact]
    public void ElevatorCarriesItsStackEachTurnAndChangesDirectionOnAClick()
    {
        // The elevator starts at (1, 0) under 103. The first turn lifts it to (1, 1), which raises
        // 103 beside the other 103 at (2, 2) and clears that pair with two zaps.
        Game game = new Game("9 9 1 0\n. . 103 . .\n. 103 104 . .\n. E 105 . 106\n");
        string output = game.Play("key", Game.Drag(4, 0, -100), "show Zap", "show Elevator", "show Block 103",
            Game.Click(1, 1), "show Elevator", Game.Click(1, 1), "show Elevator", Game.Click(1, 1), "show Elevator");
        Assert.Contains("Elevator (1.00, 1.00) sprite Elevator Up", output);
        Assert.DoesNotContain("Block 103", output);
        Assert.Equal(2, Count(output, "sound: Zap"));
        Assert.Equal(2, Count(output, "sprite Zap"));
        // Each click on cell (1, 1) cycles the elevator's sprite Up, Down, Pause, Up, so Up is
        // shown twice.
        Assert.Contains("Elevator (1.00, 1.00) sprite Elevator Down", output);
        Assert.Contains("Elevator (1.00, 1.00) sprite Elevator Pause", output);
        Assert.Equal(2, Count(output, "Elevator (1.00, 1.00) sprite Elevator Up"));
    }

    [Fact]
    public void PortalMovesABlockToTheSecondPortal()
    {
        // 103, dropped onto the portal at (0, 0), comes out on top of the second portal at (4, 0),
        // in cell (4, 1).
        string output = new Game("9 9 1 0\n. 103 . . .\nP 104 . . P\n").Play("key", Game.Drag(1, 1, -100), "show Block 103");
        Assert.Contains("Block 103 (4.00, 1.00)", output);

        // A second portal above a stack: the block comes out on top of the portal.
        output = new Game("9 9 1 0\n. 103 . . .\nP 104 . . P\n. 105 . . 106\n").Play("key", Game.Drag(1, 2, -100), "show Block 103");
        Assert.Contains("Block 103 (4.00, 2.00)", output);

        // Free cells under a higher second portal: the block stays on top of it.
        output = new Game("9 9 1 0\n. 103 . . . .\nP D1 . . P .\n. . . . . .\n. . . . . .\n. 105 . 106 104 101\n")
            .Play("key", Game.Drag(1, 4, -100), "show Block 103", Game.Drag(3, 0, -100), "show Block 103");
        // 103 stays at (4, 4) on the portal at (4, 3) both after the move and after one more turn
        // elsewhere, although (4, 1) and (4, 2) below are free.
        Assert.Equal(2, Count(output, "Block 103 (4.00, 4.00)"));
    }

    [Fact]
    public void GravityTickerCountsDownAndFlipsGravity()
    {
        // The counter reads 1 at the start and 0 after one move. The next move flips gravity; then
        // 102/1 crushes 101 and ends at (0, 0).
        Game game = new Game("9 9 1 2\n101 . . .\n102/1 . 104 .\n");
        string output = game.Play("key", "show Gravity", Game.Drag(2, 0, 100), "show Gravity", Game.Drag(3, 0, -100), "show Block");
        string[] shows = output.Split("sound: Movement");
        Assert.Contains("Gravity Counter (5.00, 1.00) sprite Gravity 1", shows[0]);
        Assert.Contains("Gravity Counter (5.00, 1.00) sprite Gravity 0", shows[1]);
        Assert.Contains("sound: Merging", shows[2]);
        Assert.Contains("Block 102/1 (0.00, 0.00)", shows[2]);
        Assert.DoesNotContain("Block 101", shows[2]);

        // While blocks fall after a flip, the counter already shows the new cycle's first count.
        new Game("9 9 1 1\n103 . . . . . . .\n102 . B1 . . . . .\n101/1 . 104 . D1 . 105 .\n").Play("key");
        // Pixels 754 and then 854 drag 105 from (6, 0) one cell right. For each of the next 120
        // frames, the counter must show Gravity 0.
        Game.Hand(false, 26, 754, 854);
        for (int i = 0; i < 120; i++)
        {
            Engine.Frame();
            Assert.Equal("Gravity 0", GameObject.Find("Gravity Counter").GetComponent<SpriteRenderer>().sprite.name);
        }
    }

    [Fact]
    public void UndoPutsBackTheBoardOfTheTurnBefore()
    {
        Game game = new Game("9 9 1 0\n100 . 102 . . .\n");
        // 102 moves from (2, 0) to (3, 0) and then to (4, 0), and Undo puts it back at (3, 0). It
        // then moves to (2, 0), and Undo again returns it to (3, 0).
        string output = game.Play("key", Game.Drag(2, 0, 100), "show Undo", Game.Drag(3, 0, 100), "show Undo",
            "press Undo", "show Block", Game.Drag(3, 0, -100), "press Undo", "show Block");
        Assert.Contains("Undo (-1.04, 6.84) sprite Undo button off", output);
        Assert.Contains("Undo (-1.04, 6.84) sprite Undo button on", output);
        // Each part after the second move lists exactly two blocks: 102 at (3, 0) and 100 at (0,
        // 0).
        foreach (string shown in output.Split("sound: Movement").Skip(2))
        {
            Assert.Contains("Block 102 (3.00, 0.00)", shown);
            Assert.Contains("Block 100 (0.00, 0.00)", shown);
            Assert.Equal(2, Count(shown, "\nBlock "));
        }
    }

    [Fact]
    public void RetryCountsATryAndLoadsTheLevelAgain()
    {
        Game game = new Game(Pair);
        // A 10-pixel drag moves nothing. Retry still adds a try (levelTries 2) and reloads scene
        // 2.
        string output = game.Play("key", Game.Drag(2, 0, -10), "press Retry", "show Turn Counter");
        Assert.Equal("scene 0,scene 2,scene 2", Scenes(output));
        Assert.Contains("levelTries=2,1,", game.Saved);
    }

    [Fact]
    public void PauseMenuStopsTimeAndMutesTheSound()
    {
        Game game = new Game(Level1);
        // "|" is no command, so the host prints "unknown command: |", which splits the output into
        // a before and an after part.
        string output = game.Play("key", "press Pause", "show Sound", Game.Drag(2, 0, -100), "wait 5", "show Zap",
            "press Sound", "show Sound", "press Resume", "show Resume", "wait 3", "show Zap", "|",
            Game.Drag(3, 0, -100), Game.Drag(2, 0, -100), "press Pause", "press Level Select");
        string[] parts = output.Split("unknown command: |");
        Assert.Contains("Sound (4.00, 5.65) sprite Sound On button on", parts[0]);
        // Before the split, the output holds both Sound shows, two Zap sprites and three sound
        // lines, and no Resume after Resume is pressed. After muting, no sound lines follow, and
        // the save keeps soundOff=True.
        Assert.Equal(2, Count(parts[0], "sprite Zap"));
        Assert.Contains("Sound (4.00, 5.65) sprite Sound Off button on", parts[0]);
        Assert.DoesNotContain("Resume", parts[0]);
        Assert.Equal(3, Count(parts[0], "sound:"));
        Assert.DoesNotContain("sound:", parts[1]);
        Assert.Equal("scene 0,scene 2,scene 1", Scenes(output));
        Assert.Contains("soundOff=True", game.Saved);
    }

    [Fact]
    public void LevelStartShowsTheLevelAndItsBeaver()
    {
        Game game = new Game(Level1);
        string output = game.Play("key", "show", "key", "show Welcome", "wait 11", "show Beaver");
        // Level1's limits, 3 and 4, appear as the 3-star and 2-star texts. The welcome text is
        // shown only before the second key.
        Assert.Contains("Level Counter (-0.54, 8.04) \"Level 1\"", output);
        Assert.Contains("3 Stars Text (9.26, 6.64) \"3\"", output);
        Assert.Contains("2 Stars Text (9.26, 6.24) \"4\"", output);
        Assert.Contains("Tutorial Text (3.96, 8.04) \"Touch and drag a block to move it!", output);
        Assert.Equal(1, Count(output, "Welcome Text English"));
        // The beaver starts with no animation. After an 11-second wait it plays one of three
        // movement animations.
        Assert.Contains("Beaver (-2.65, 0.60) sprite Beaver animation none", output);
        Assert.Matches("Beaver \\(-2.65, 0.60\\) sprite Beaver animation Beaver (Eye|Hand|Tail) Movement", output);
        Assert.NotNull(Camera.main);
        Assert.NotNull(GameObject.Find("Particles Camera"));

        // Here scene 2 is loaded directly through the engine. After two frames, a block's scale
        // rises above 1.2 within 60 frames and ends at 1, within Vector3's 1e-5 tolerance.
        Engine.LoadScene(2);
        Engine.Frame();
        Engine.Frame();
        Transform block = GameObject.FindGameObjectWithTag("Block").transform;
        float largest = 0;
        for (int i = 0; i < 60; i++)
        {
            Engine.Frame();
            largest = System.Math.Max(largest, block.localScale.x);
        }
        Assert.True(largest > 1.2f);
        Assert.Equal(new Vector3(1, 1, 1), block.localScale);
    }
}
