// The bomb and the swap-next power-ups.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test here inherits a fresh scene seeded with 1 and its own save folder from Play, so a new
/// Scene built later in a test reads back what the first one saved.
/// </summary>
public class PowerUpTests : Play
{
    /// <summary>
    /// Each row pairs a control scheme with the command that moves the bomb cursor one step up
    /// under it and the command that sets the bomb off.
    /// </summary>
    [Theory]
    [InlineData(ControlScheme.Taps, "key UpArrow", "key Space")]
    [InlineData(ControlScheme.Taps, "click ButtonsPanel BtnMoveUp_Click", "click ButtonsPanel BtnRotate_Click")]
    [InlineData(ControlScheme.Taps, "tap 5 10.5", "tap 5 9")]
    [InlineData(ControlScheme.Swipes, "swipe 0 0 0 2", "tap 0 0")]
    public void ABombMovedOverAGroupExplodesItsBlocksAndIsSpentAndSaved(ControlScheme scheme, string move, string explode)
    {
        // The scheme is set in the loaded app data before the game starts, so the row's input
        // commands are read under that scheme.
        AppDataManager.AppData.controlScheme = scheme;
        StartGame();
        Run("click FeatureBombPanel Btn_Click", "wait 2"); // the cursor shows on the player and the O group waits
        string[] screen = Board();
        Assert.Equal(new[] { "....oo.....", "....oo.....", "...........", "...........", "....***....", "....***...." }, screen[0..6]);
        Assert.StartsWith("state Running ChoosingBomb", screen[11]);
        // Four steps up take the three-row cursor from rows 4–6 to rows 0–2, over the waiting O
        // group.
        Run(move, move, move, move);
        Assert.Equal(new[] { "....***....", "....***....", "....***....", "...........", "...........", ".....@....." }, Board()[0..6]);
        // After the blast the O blocks are gone and a new group shows in row 0, while the player
        // at '@' is untouched.
        Run(explode, "wait 1");
        screen = Board();
        Assert.Equal(new[] { "....oooo...", "...........", "...........", "...........", "...........", ".....@....." }, screen[0..6]);
        // Bombs drop from 3 to 2 while swaps stay at 3, and the score stays 0, so exploded blocks
        // earn no points.
        Assert.Equal("state Running Normal level 1 score 0 highscore 0 bombs 2 swaps 3 next L(Clone)", screen[11]);
        Assert.Contains("LblBomb: 2", screen);
        // The new scene reads the same save folder, so the 2 read next is the count that was
        // saved, not the one left in memory.
        scene = new Scene(seed: 1);
        Assert.Equal(2, AppDataManager.AppData.numBomb);
    }

    [Fact]
    public void ABombOverThePlayersBlocksRemovesThemAndTheFallingGroupFallsOn()
    {
        // The cursor starts on the player and covers the lower row of the caught O; the I group keeps falling, none spawns.
        StartGame();
        // Space follows the button with no move, so the bomb goes off where the cursor first
        // appears.
        Run("wait 5", "key UpArrow", "wait 0.3", "click FeatureBombPanel Btn_Click", "key Space", "wait 1");
        string[] screen = Board();
        Assert.Equal(new[] { "....oooo...", "...........", "...........", "....##.....", "...........", ".....@....." }, screen[0..6]);
        // One bomb is spent and the next group is still L, because no group was spawned in place
        // of the falling one.
        Assert.EndsWith("bombs 2 swaps 3 next L(Clone)", screen[11]);
    }

    [Fact]
    public void TheCursorStaysOnTheBoardABombOverNothingDoesNothingAndClickingAgainCancels()
    {
        StartGame();
        Run("click FeatureBombPanel Btn_Click");
        // The cursor starts on columns 4–6, so four moves reach column 0 and the fifth is held at
        // the edge.
        for (int i = 0; i < 5; i++) Run("key LeftArrow");
        // Space over empty cells leaves the mode at ChoosingBomb and the bomb count at 3, as the
        // next asserts check.
        Run("key Space");
        string[] screen = Board();
        Assert.Equal(new[] { "***........", "***..@.....", "***........" }, screen[4..7]);
        Assert.StartsWith("state Running ChoosingBomb level 1 score 0 highscore 0 bombs 3", screen[11]);
        // A second click on the bomb button leaves bomb mode without spending a bomb, and after
        // the wait the O group is shown one row lower, so falling has resumed.
        Run("click FeatureBombPanel Btn_Click", "wait 1");
        screen = Board();
        Assert.Equal(new[] { "...........", "....oo.....", "....oo.....", "...........", "...........", ".....@....." }, screen[0..6]);
        Assert.StartsWith("state Running Normal level 1 score 0 highscore 0 bombs 3", screen[11]);
    }

    [Fact]
    public void ACancelledBombRipplesOverCaughtBlocksLeftWithNoRingNumber()
    {
        // The first bomb takes the player's only ring-1 block, so the next group caught keeps ring number 0.
        scene = new Scene(seed: 3);
        // Play sends standard error to nowhere, so the commands run inside Capture.Log to keep any
        // exception the game logs for the check below.
        string log = Capture.Log(() => Run("click GameManager BeginStartingGame 1", "click CanvasManager ShowView GameView", "wait 6", "key UpArrow", "wait 0.5",
            "click FeatureBombPanel Btn_Click", "wait 0.5", "key Space", "wait 1", "key DownArrow", "key DownArrow", "key DownArrow", "wait 6", "key UpArrow",
            "wait 1", "click FeatureBombPanel Btn_Click", "wait 0.5", "click FeatureBombPanel Btn_Click", "wait 1"));
        Assert.DoesNotContain("exception:", log);
        Assert.StartsWith("state Running Normal", Board()[11]);
    }

    [Fact]
    public void WithNoBombsLeftTheBombButtonDoesNothing()
    {
        // The bomb count is set to zero before the game starts.
        AppDataManager.AppData.numBomb = 0;
        StartGame();
        Run("click FeatureBombPanel Btn_Click");
        string[] screen = Board();
        // Rows 0–10 are the board and row 11 is the status line, so no '*' in the board means no
        // cursor was drawn.
        Assert.DoesNotContain("*", string.Concat(screen[0..11]));
        Assert.StartsWith("state Running Normal", screen[11]);
    }

    [Fact]
    public void SwapNextGivesADifferentNextGroupThatSpawnsNextAndSpendsASavedSwap()
    {
        scene = new Scene(seed: 5); // its next draw after the start is O again, which the swap must not give
        StartGame();
        Assert.EndsWith("swaps 3 next O(Clone)", Board()[11]);
        Run("click FeatureSwapNextPanel Btn_Click", "wait 2.5");
        string[] screen = Board();
        Assert.EndsWith("swaps 2 next J(Clone)", screen[11]);
        Assert.Contains("LblSwapNext: 2", screen);
        // Single throws unless exactly one object has the NextGroup tag, so the swap must replace
        // the old preview rather than add a second one.
        Assert.Equal("J(Clone)", GameObject.FindGameObjectsWithTag("NextGroup").Single().name);
        Run("wait 3", "key UpArrow", "wait 0.3");
        // The J shape now sits in rows 0–2 just above the player's blocks, so the swapped-in group
        // was the one that spawned.
        Assert.Equal(new[] { ".....o.....", ".....o.....", "....oo.....", "....###...." }, Board()[0..4]);
        scene = new Scene(seed: 1);
        Assert.Equal(2, AppDataManager.AppData.numChangeNext);
    }

    [Theory]
    [InlineData(0, "")]
    [InlineData(3, "click FeatureBombPanel Btn_Click")]
    public void SwapNextDoesNothingWithNoSwapsLeftOrWhileChoosingABomb(int swaps, string before)
    {
        // Row one gives zero swaps with nothing run first; row two gives three swaps with the bomb
        // cursor already up.
        AppDataManager.AppData.numChangeNext = swaps;
        StartGame();
        Run(before, "click FeatureSwapNextPanel Btn_Click");
        // In both cases the swap count and the starting next group, I, stay as they were.
        Assert.EndsWith("swaps " + swaps + " next I(Clone)", Board()[11]);
    }
}
