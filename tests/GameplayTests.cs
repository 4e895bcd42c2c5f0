// Start a game, move and rotate the player, falling groups, catching, clearing rings, levels, game over.
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : Play
{
    // A group of the spawner's prefabs put with its top-left cell on (x, y), the way Spawner puts one in the game.
    static void Place(string shape, int x, int y)
    {
        GameObject prefab = GameManager.Current.spawner.groups.First(g => g.name == shape);
        Group group = Object.Instantiate(prefab).GetComponent<Group>();
        GameManager.Current.StartCoroutine(group.InitPosition(new Vector2(x, y), true));
    }

    // The board's rows from row `top` down to row `bottom`.
    string[] Rows(int top, int bottom)
    {
        return Board()[(10 - top)..(11 - bottom)];
    }

    // The first group (O) lands on the player, who moves up into it.
    void CatchTheFirstGroup()
    {
        StartGame();
        Run("wait 5", "key UpArrow");
    }

    static float[] PlaceholderScales()
    {
        return Grid.Current.placeholderGrid.Cast<Transform>().Select(t => t.localScale.x).Distinct().ToArray();
    }

    [Fact]
    public void StartingAGameShowsTheBoardThePlayerAndTheNextGroupAndSpawnsTheFirstAtTheTop()
    {
        StartGame();
        string[] screen = Board();
        Assert.Equal(new[] { "....oo.....", "....oo.....", "..........." }, screen[0..3]);
        Assert.Equal(".....@.....", screen[5]);
        Assert.Equal("state Running Normal level 1 score 0 highscore 0 bombs 3 swaps 3 next I(Clone)", screen[11]);
        Assert.Equal(new[] { "view GameView modal -", "LblBomb: 3", "LblSwapNext: 3" }, screen[12..]);
        Assert.Equal(new[] { 1f }, PlaceholderScales());
        Assert.Equal(new Vector3(12, 10, 0), GameObject.FindGameObjectsWithTag("NextGroup").Single().transform.position);
    }

    [Theory]
    [InlineData(ControlScheme.Taps, "key LeftArrow", 4, 5)]
    [InlineData(ControlScheme.Taps, "key RightArrow", 6, 5)]
    [InlineData(ControlScheme.Taps, "key UpArrow", 5, 6)]
    [InlineData(ControlScheme.Taps, "key DownArrow", 5, 4)]
    [InlineData(ControlScheme.Taps, "click ButtonsPanel BtnMoveLeft_Click", 4, 5)]
    [InlineData(ControlScheme.Taps, "click ButtonsPanel BtnMoveRight_Click", 6, 5)]
    [InlineData(ControlScheme.Taps, "click ButtonsPanel BtnMoveUp_Click", 5, 6)]
    [InlineData(ControlScheme.Taps, "click ButtonsPanel BtnMoveDown_Click", 5, 4)]
    [InlineData(ControlScheme.Taps, "tap 2 5.5", 4, 5)]
    [InlineData(ControlScheme.Taps, "tap 9 4", 6, 5)]
    [InlineData(ControlScheme.Taps, "tap 6 8", 5, 6)]
    [InlineData(ControlScheme.Taps, "tap 5 1", 5, 4)]
    [InlineData(ControlScheme.Swipes, "swipe 8 0 7 3", 5, 6)]
    public void KeysButtonsTapsAndSwipesMoveThePlayerOneCell(ControlScheme scheme, string command, int x, int y)
    {
        AppDataManager.AppData.controlScheme = scheme;
        StartGame();
        Run(command);
        Assert.Equal(new string('.', x) + "@" + new string('.', 10 - x), Board()[10 - y]);
    }

    [Theory]
    [InlineData(ControlScheme.Taps, "key Space")]
    [InlineData(ControlScheme.Taps, "click ButtonsPanel BtnRotate_Click")]
    [InlineData(ControlScheme.Taps, "tap 5.4 5.4")]
    [InlineData(ControlScheme.Swipes, "swipe 1 1 1.3 1")]
    public void SpaceTheRotateButtonATapOnThePlayerOrAShortSwipeRotateItClockwise(ControlScheme scheme, string command)
    {
        AppDataManager.AppData.controlScheme = scheme;
        CatchTheFirstGroup();
        Run(command);
        Assert.Equal(new[] { "...........", "......##...", ".....@##..." }, Rows(7, 5));
    }

    [Fact]
    public void AMoveOrRotationThatWouldLeaveTheBoardIsUndone()
    {
        CatchTheFirstGroup();
        for (int i = 0; i < 6; i++) Run("key RightArrow"); // the sixth would leave the board
        Assert.Equal(new[] { ".........##", ".........##", "..........@" }, Rows(7, 5));
        Run("key Space", "key LeftArrow"); // the turn would leave the board: the blocks move left unturned
        Assert.Equal(new[] { "........##.", "........##.", ".........@." }, Rows(7, 5));
    }

    [Fact]
    public void ARotationIntoAGroupIsUndoneAndDoesNotCatchIt()
    {
        // Three turns put the caught blocks left of the player; the I group lands on them, where the fourth turn would go.
        CatchTheFirstGroup();
        Run("key Space", "key Space", "key Space", "wait 5");
        Assert.Equal(new[] { "....oooo...", "...##@.....", "...##......" }, Rows(6, 4));
        Run("key Space", "key DownArrow");
        Assert.Equal(new[] { "....oooo...", "...........", "...##@.....", "...##......" }, Rows(6, 3));
    }

    [Theory]
    [InlineData(1, 1f)]
    [InlineData(10, 0.25f)]
    public void GroupsFallACellEveryIntervalOfTheLevelAndRestOnThePlayer(int level, float seconds)
    {
        StartGame(level);
        Assert.Equal(new[] { "....oo.....", "....oo.....", "..........." }, Rows(10, 8));
        scene.Wait(seconds);
        Assert.Equal(new[] { "...........", "....oo.....", "....oo....." }, Rows(10, 8));
        scene.Wait(seconds * 10);
        Assert.Equal(new[] { "...........", "....oo.....", "....oo.....", ".....@....." }, Rows(8, 5));
    }

    [Fact]
    public void AGroupRestingOnThePlayerFallsOnWhenThePlayerMovesAway()
    {
        StartGame();
        Run("wait 5", "key RightArrow", "wait 8");
        Assert.Equal(new[] { "......@....", "...........", "...........", "...........", "....oo.....", "....oo....." }, Rows(5, 0));
    }

    [Fact]
    public void MovingIntoAGroupCatchesItsBlocksInRingColoursAndTheNextGroupSpawns()
    {
        CatchTheFirstGroup();
        Run("wait 0.3");
        Assert.Equal(new[] { "....oooo...", "...........", "...........", "....##.....", "....##.....", ".....@....." }, Rows(10, 5));
        Assert.EndsWith("next L(Clone)", Board()[11]);
        foreach (Block block in GameManager.Current.player.GetComponentsInChildren<Block>())
        {
            int ring = (int)block.transform.position.y - 5;
            Assert.Equal(ring, block.currentLayer);
            Assert.Equal(ring == 1 ? ThemeColor.Red : ThemeColor.Green, block.GetComponent<UseThemeColor>().themeColor);
        }
    }

    [Fact]
    public void AFullRingIsClearedTheBlocksOutsideShiftInAndTheHighScoreIsSaved()
    {
        scene = new Scene(debug: true, seed: 1);
        StartGame();
        Run("key T", "key UpArrow", "wait 1.5");
        Assert.Equal(new[] { "...........", "....#.#....", ".....@.....", "..........." }, Rows(7, 4));
        Assert.Contains("score 80 highscore 80", Board()[11]);
        scene = new Scene(seed: 1);
        Assert.Equal(80, AppDataManager.AppData.highscore);
    }

    [Fact]
    public void ARingFilledByTheShiftIsClearedInTheSamePass()
    {
        // A debug build's spawner waits for T, so only the placed groups are on the board. Four O groups round the
        // player fill ring 1 with a block beyond the middle of each side, which the shift moves into ring 1 again.
        scene = new Scene(debug: true, seed: 1);
        StartGame();
        Place("O", 3, 5);
        Run("key LeftArrow");
        Place("O", 4, 7);
        Run("key UpArrow");
        Place("O", 5, 4);
        Run("key DownArrow");
        Place("O", 6, 6);
        Run("key RightArrow", "wait 3");
        Assert.Equal(new[] { "...........", "...........", ".....@.....", "...........", "..........." }, Rows(7, 3));
        Assert.Contains("score 160", Board()[11]);
    }

    [Fact]
    public void TwoFullRingsClearTogetherTheOutsideShiftsInByTwoAndCutOffBlocksGoForPointsEach()
    {
        // Seven groups, each placed and then caught by a move into it, fill rings 1 and 2 (24 blocks) with 4 blocks outside:
        // shifted in by two, one lands next to the player and three are cut off.
        scene = new Scene(debug: true, seed: 1);
        StartGame();
        string[] moves = { "I 3 4 Down", "I 1 3 Down", "L 3 7 Left", "I 4 6 Up", "I 4 7 Up", "I 5 3 Down", "T 6 5 Right" };
        foreach (string[] m in moves.Select(m => m.Split(' ')))
        {
            Place(m[0], int.Parse(m[1]), int.Parse(m[2]));
            Run("key " + m[3] + "Arrow");
        }
        Run("wait 4");
        Assert.Equal(new[] { "...........", "...........", ".....@#....", "...........", "...........", "..........." }, Rows(7, 2));
        Assert.Contains("score " + (24 * 10 * 2 + 3 * 5), Board()[11]);
    }

    [Fact]
    public void TheLevelRisesEverySecondsBetweenLevelChangeUpToMaxLevelAndTheFallIntervalFollows()
    {
        // Levels 9 and 10 come after 30 and 60 s of play; at 90 s the level stays at maxLevel.
        StartGame(8);
        Run("wait 29");
        Assert.Contains("level 8", Board()[11]);
        Run("wait 1.5");
        Assert.Contains("level 9", Board()[11]);
        Assert.Equal(1f - 0.75f * 8 / 9, GameManager.Current.secondsBetweenBlockMove, 4);
        Run("wait 60");
        Assert.Contains("level 10", Board()[11]);
        Assert.Equal(0.25f, GameManager.Current.secondsBetweenBlockMove, 4);
        scene = new Scene(seed: 1);
        Assert.Equal(10, AppDataManager.AppData.highestLevel);
    }

    [Fact]
    public void WhenANewGroupCannotBePlacedTheBoardIsDestroyedAndTheGameEnds()
    {
        // The player climbs into the I group at the top; the next group, L, has no room there.
        CatchTheFirstGroup();
        Run("wait 0.3", "key UpArrow", "key UpArrow", "key UpArrow", "wait 0.2");
        Assert.StartsWith("state Ending", Board()[11]);
        Run("wait 1");
        string[] screen = Board();
        Assert.StartsWith("state Ended", screen[11]);
        Assert.DoesNotContain("@", string.Concat(screen[0..11]));
        Assert.Equal(new[] { 0f }, PlaceholderScales());
    }
}
