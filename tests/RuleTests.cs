/*
 * Tests the game rules end to end. Each test builds a Game from a text layout or from saved
 * progress and runs a Play script that starts with "key", followed by drags, clicks, presses and
 * "show" queries. It then searches the returned text. The assertions match printed object lines
 * (name, position, sprite or text) and "sound:" lines, so they depend on that exact output format.
 * Each layout is a header line of four numbers followed by rows of cells.
 */
using System.Linq;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// The only input that changes is the third header number, 0 or 1. The same two drags should
    /// lose in the first case and not in the second.
    /// </summary>
    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void ALoneBlockTypeLosesUnlessTheLevelHasWeightedBlocks(int weightedBlocks, bool lost)
    {
        Game game = new Game("9 9 " + weightedBlocks + " 0\n101 . 101 102 . 103 .\n");
        // The drags move the blocks in columns 2 and 5, leaving 103 as the only block of its type.
        string output = game.Play("key", Game.Drag(2, 0, -100), Game.Drag(5, 0, 100), "show Beaver", "show Level Failed", "show Block");
        Assert.Equal(lost, output.Contains("Level Failed (4.00, 6.65)"));
        Assert.Equal(lost, output.Contains("animation Beaver Sad"));
        // Single throws unless exactly one line starts with "Block 103". Substring(0, 22) keeps
        // just the name and position: "Block 103 (5.00, 0.00)" is exactly 22 characters.
        Assert.Equal(lost ? "Block 103 (5.00, 0.00)" : "Block 103 (6.00, 0.00)", output.Split('\n').Single(l => l.StartsWith("Block 103")).Substring(0, 22));
    }

    [Fact]
    public void ABlockOfEqualWeightOnTopCrushesNothing()
    {
        // Block 102/1 sits on 101/1, both with the same suffix. No "Merging" sound and both
        // positions unchanged mean neither block crushed the other.
        string output = new Game("9 9 1 0\n102/1 . . .\n101/1 . 104 .\n").Play("key", Game.Drag(2, 0, 100), "show Block");
        Assert.DoesNotContain("sound: Merging", output);
        Assert.Contains("Block 101/1 (0.00, 0.00)", output);
        Assert.Contains("Block 102/1 (0.00, 1.00)", output);
    }

    [Fact]
    public void ButtonCounterShowsTheWeightStillMissingAndStopsAtZero()
    {
        // The left button's column holds three blocks, and the right button has one block beside
        // it. The counters should read 0 and 2, so a counter never drops below zero.
        string output = new Game("9 9 1 0\n104 . .\n103 . .\n102 . 105\nB2 . B3\n").Play("key", "show Button");
        Assert.Contains("Button Top (0.00, 0.00) sprite Button Down", output);
        Assert.Contains("Button Counter (0.00, 0.00) sprite Counter 0", output);
        Assert.Contains("Button Top (2.00, 0.00) sprite Button Up", output);
        Assert.Contains("Button Counter (2.00, 0.00) sprite Counter 2", output);
    }

    [Fact]
    public void ABlockInTheDoorwayKeepsTheDoorOpen()
    {
        Game game = new Game("9 9 1 0\n. 105 . 104 .\n103 102 . D1 .\nB2 101 . 106 .\n");
        // The first drag moves a block so that 104 lands in the doorway at (3, 1). The second drag
        // should then release the button. The door is expected to stay faded at alpha 0.25 because
        // the block is still in it.
        string output = game.Play("key", Game.Drag(1, 2, -100), "show Block 104", Game.Drag(0, 2, 100), "show Button Top", "show Door");
        Assert.Contains("Block 104 (3.00, 1.00)", output);
        Assert.Contains("Button Top (0.00, 0.00) sprite Button Up", output);
        Assert.Contains("Door (3.00, 1.00) sprite Door alpha 0.25", output);
    }

    [Fact]
    public void NextIsHiddenAfterTheTenthLevel()
    {
        // Eleven levels of the shared two-block pair are created. Pressing "Level 10" and
        // finishing it should show no Next button while Level Select stays on.
        Game game = new Game().Level(11, JobTests.Pair).Returning();
        string output = game.Play("key", "press Level 10", Game.Drag(2, 0, -100), "show Next", "show Level Select");
        Assert.DoesNotContain("Next", output);
        Assert.Contains("Level Select (3.00, 3.65) sprite Level Select button on", output);
    }

    [Theory]
    [InlineData(19, "2345")]
    [InlineData(20, "345")]
    [InlineData(40, "45")]
    [InlineData(60, "5")]
    [InlineData(80, "")]
    public void WorldsUnlockEveryTwentyStars(int stars, string locked)
    {
        // Builds saved star counts that add up to the given total. For example, 20 gives six 3s
        // plus a final 2, and 19 gives six 3s plus a 1.
        int[] levels = Enumerable.Repeat(3, stars / 3).Append(stars % 3).ToArray();
        string output = new Game().Returning(levels).Play("key", "show Locked");
        // Character 6 of each "World " line is its number. Joining them gives the locked worlds in
        // order, for example "345" at 20 stars.
        Assert.Equal(locked, string.Concat(output.Split('\n').Where(l => l.StartsWith("World ")).Select(l => l[6])));
    }

    [Fact]
    public void ADragShorterThanFiftyPixelsSnapsBack()
    {
        // The drag is 49, one short of the fifty the test name gives. The block must stay put, the
        // turn counter must stay at "0", and no sound must play.
        string output = new Game(JobTests.Level1).Play("key", Game.Drag(2, 0, -49), "show Block 101", "show Turn Counter");
        Assert.Contains("Block 101 (2.00, 0.00)", output);
        Assert.Contains("Turn Counter (8.46, 7.64) \"0\"", output);
        Assert.DoesNotContain("sound:", output);
    }

    [Fact]
    public void AFirstStartOnAGermanSystemPlaysInGerman()
    {
        // The process environment is shared, so LANG is cleared again in finally to keep the other
        // tests out of German.
        System.Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
        try
        {
            Game game = new Game(JobTests.Level1);
            string output = game.Play("key", "show Turn Text", "show Welcome");
            Assert.Contains("Turn Text (8.46, 8.04) \"ZÜGE\"", output);
            Assert.Contains("Welcome Text German", output);
            Assert.Contains("language=1", game.Saved);
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("LANG", null);
        }
    }

    [Fact]
    public void AnElevatorPausedAtTheTopGoesDownAfterOneMoreClick()
    {
        string layout = "9 9 1 0\n" + string.Concat(Enumerable.Repeat(". . . . . .\n", 8)) + ". E . 104 . 105\n";
        // Alternates eight drags: even turns drag column 3 by +100 and odd turns drag column 4 by
        // -100.
        string[] turns = Enumerable.Range(0, 8).Select(i => Game.Drag(3 + i % 2, 0, i % 2 == 0 ? 100 : -100)).ToArray();
        // Two clicks on the elevator and one more drag should move it from row 8 down to row 7.
        string output = new Game(layout).Play(turns.Concat(new[] { "show Elevator", Game.Click(1, 8), Game.Click(1, 8),
            Game.Drag(3, 0, 100), "show Elevator" }).Prepend("key").ToArray());
        Assert.Contains("Elevator (1.00, 8.00) sprite Elevator Down", output);
        Assert.Contains("Elevator (1.00, 7.00) sprite Elevator Down", output);
    }

    [Fact]
    public void AnElevatorWithNoWayDownStaysOnTheBoardAndTheGameGoesOn()
    {
        Game game = new Game("9 9 1 0\n. . . D1 . . . . .\n. D1 . E . . . . .\n. E . 103 . 102 . . 102\n");
        // The three drags alternate between columns 8 and 7. The turn counter reaching "3" shows
        // that play went on even though an elevator could not move down.
        string output = game.Play("key", Game.Drag(8, 0, -100), Game.Drag(7, 0, 100), Game.Drag(8, 0, -100),
            "show Elevator", "show Turn Counter");
        Assert.Contains("Elevator (1.00, 0.00)", output);
        Assert.Contains("Elevator (3.00, 1.00)", output);
        Assert.Contains("Turn Counter (8.46, 7.64) \"3\"", output);
    }

    [Fact]
    public void BlocksClearedOffARidingStackFallAndTheNextTurnGoesOn()
    {
        string layout = "9 9 1 0\n" + string.Concat(Enumerable.Repeat(". . . . . . .\n", 5))
            + ". 104 . . . . .\n. 102 103 . . . .\n. 103 106 . 105 . .\n. E 105 . 104 . 101\n";
        string output = new Game(layout).Play("key", Game.Drag(6, 0, -100), Game.Drag(4, 1, -100), "show Block 105",
            "show Elevator", Game.Drag(5, 0, 100), "show Block");
        // Four "Zap" sounds are expected, block 105 should disappear entirely, and the elevator
        // should end at row 2.
        Assert.Equal(4, JobTests.Count(output, "sound: Zap"));
        Assert.DoesNotContain("Block 105", output);
        Assert.Contains("Elevator (1.00, 2.00)", output);
        Assert.Contains("Block 106 (2.00, 0.00)", output);
        // No printed value after a comma may be negative, so no shown position fell below zero.
        Assert.DoesNotContain(", -", output);
    }

    [Fact]
    public void TheGravityTickerCountsOneAMoveWhenBlocksLandOnButtons()
    {
        Game game = new Game("9 9 1 3\n. 101 . 103 .\n. 102 . 104 .\nB1 105 . 106 B1\n");
        string output = game.Play("key", "show Gravity", Game.Drag(1, 2, -100), "show Gravity", Game.Drag(3, 2, 100),
            "show Gravity");
        // Splitting on the movement sound groups the output by drag: segment 0 comes before the
        // first drag, 1 after it and 2 after the second drag.
        string[] shows = output.Split("sound: Movement");
        Assert.Contains("Gravity Counter (6.00, 2.00) sprite Gravity 2", shows[0]);
        Assert.Contains("Gravity Counter (6.00, 2.00) sprite Gravity 1", shows[1]);
        Assert.Contains("Gravity Counter (6.00, 2.00) sprite Gravity 0", shows[2]);
    }

    [Fact]
    public void AfterAFlipCrushesABlockTheButtonAndDoorFollowTheFlippedGravity()
    {
        Game game = new Game("9 9 1 1\n103 . . . . . . .\n102 . B1 . . . . .\n101/1 . 104 . D1 . 105 .\n");
        // One drag should cause two merges. The button, door and gravity counter should then
        // reflect the gravity after the flip.
        string output = game.Play("key", Game.Drag(6, 0, 100), "show Button Top", "show Door", "show Gravity");
        Assert.Equal(2, JobTests.Count(output, "sound: Merging"));
        Assert.Contains("Button Top (2.00, 1.00) sprite Button Down", output);
        Assert.Contains("Door (4.00, 0.00) sprite Door alpha 0.25", output);
        Assert.Contains("Gravity Counter (9.00, 2.00) sprite Gravity 0", output);
    }

    [Fact]
    public void ABlockFallingThroughAnOpenedDoorLandsOnTheFloorWhileAnotherLandsOnAButton()
    {
        Game game = new Game("9 12 1 0\n. . 104 . 106 .\n. . 103 . D1 .\n. B1 B3 . . 105\n");
        // The first drag opens the door and the second lets 104 fall. Block 106 should end at (4,
        // 0) and 104 at (3, 0), with the turn counter reading "2".
        string output = game.Play("key", Game.Drag(2, 1, -100), "show Block 106", Game.Drag(2, 1, 100), "show Block 104",
            "show Turn Counter");
        Assert.Contains("Block 106 (4.00, 0.00)", output);
        Assert.Contains("Block 104 (3.00, 0.00)", output);
        Assert.Contains("Turn Counter (8.46, 7.64) \"2\"", output);
    }
}
