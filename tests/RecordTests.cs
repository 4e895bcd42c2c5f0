// Leaderboards by the player's preference, the saved record across a restart, the debug test group.
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class RecordTests : Play
{
    /// <summary>
    /// The lookup creates an empty list under the leaderboard key, so callers can count it before
    /// anything has been posted. It returns the dictionary's own list, so posts made after the call
    /// appear in it.
    /// </summary>
    static List<long> Posted()
    {
        var scores = ((PlayGamesPlatform)UnityEngine.Social.Active).scores;
        if (!scores.ContainsKey("YOUR_LEADERBOARD_ID")) scores["YOUR_LEADERBOARD_ID"] = new List<long>();
        return scores["YOUR_LEADERBOARD_ID"];
    }

    // The player's choice, as a menu's leaderboards switch makes it.
    void WantLeaderboards(bool wants)
    {
        Run("click LeaderboardManager SetDoesWantLeaderboards " + (wants ? 1 : 0));
    }

    // A debug build's run: the test group's ring is caught for 80 points, then the player climbs until no group fits.
    void ScoreAndEndAGame()
    {
        // The new debug scene reuses this test's save folder, so a second call in one test starts
        // from the high score the first call saved.
        scene = new Scene(debug: true, seed: 1);
        StartGame();
        Run("key T", "wait 0.2", "key UpArrow", "wait 5", "key UpArrow", "wait 0.5", "key UpArrow", "wait 0.5", "key UpArrow", "wait 3");
        Assert.StartsWith("state Ended Normal level 1 score 80", Board()[11]);
    }

    [Fact]
    public void SignsInTwoSecondsAfterStartAndFollowsThePreference()
    {
        // With no preference set, 2.1 seconds pass without a sign-in, and choosing leaderboards
        // then signs in at once.
        Run("wait 2.1");
        Assert.False(UnityEngine.Social.localUser.authenticated);
        WantLeaderboards(true);
        Assert.True(UnityEngine.Social.localUser.authenticated);
        // A restarted app starts signed out.
        ((PlayGamesPlatform)UnityEngine.Social.Active).SignOut();
        scene = new Scene(seed: 1);
        // After the restart the saved preference drives the sign-in: the player is still signed
        // out at 1.5 seconds and signed in by 2.1 (1.5 + 0.6).
        Run("wait 1.5");
        Assert.False(UnityEngine.Social.localUser.authenticated);
        Run("wait 0.6");
        Assert.True(UnityEngine.Social.localUser.authenticated);
        // Turning the preference off signs out at once, and turning it on again signs in without
        // the two-second wait.
        WantLeaderboards(false);
        Assert.False(UnityEngine.Social.localUser.authenticated);
        WantLeaderboards(true);
        Assert.True(UnityEngine.Social.localUser.authenticated);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ANewHighScoreIsPostedAndShownOnlyWhenWanted(bool wants)
    {
        WantLeaderboards(wants);
        int before = Posted().Count;
        ScoreAndEndAGame();
        // GetRange(before, Count - before) keeps only the entries this game added: a single 80
        // when the player wants leaderboards, none when not.
        Assert.Equal(wants ? new long[] { 80 } : new long[0], Posted().GetRange(before, Posted().Count - before));
        // Showing the leaderboard writes its scores to the log, which is captured to check that
        // the 80 is there only when wanted.
        string log = Capture.Log(() => Run("click LeaderboardManager ShowHighScoresLeaderboard"));
        Assert.Equal(wants, log.Contains("leaderboard YOUR_LEADERBOARD_ID: 80"));
    }

    [Fact]
    public void AScoreThatOnlyEqualsTheHighScoreIsNotPosted()
    {
        WantLeaderboards(true);
        ScoreAndEndAGame();
        int before = Posted().Count;
        // The second game reloads the saved high score of 80 and scores 80 again, which only ties
        // it, so the list does not grow.
        ScoreAndEndAGame();
        Assert.Equal(before, Posted().Count);
    }

    [Fact]
    public void TheSavedRecordSurvivesARestartAndUnsavedBrowsingDoesNot()
    {
        StartGame();
        // The swap is spent in a game and so saved, while the control scheme is only browsed in
        // the dialog and never confirmed.
        Run("click FeatureSwapNextPanel Btn_Click");
        Run("click CanvasManager ShowModal ChooseControlSchemeDialog", "click ChooseControlSchemeDialog BtnNextControlScheme_Click");
        scene = new Scene(seed: 1);
        // After the restart the spent swap remains (swaps 2), and the scheme is back to Taps
        // because browsing saved nothing.
        Assert.Contains("bombs 3 swaps 2", Board()[11]);
        Assert.Equal(ControlScheme.Taps, AppDataManager.AppData.controlScheme);
    }

    [Fact]
    public void InADebugBuildTPlacesTheTestGroupAtThePlayer()
    {
        scene = new Scene(debug: true, seed: 1);
        StartGame();
        Run("wait 2");
        // At two seconds the debug build shows '-' as the next group, so nothing is queued before
        // T places its group.
        Assert.EndsWith("next -", Board()[11]);
        Run("key T");
        string[] screen = Board();
        Assert.Equal(new[] { "....o.o....", "....ooo....", "....o@o....", "....ooo...." }, screen[3..7]);
    }

    [Fact]
    public void WithoutDebugTDoesNothingAndTheSpawnerRuns()
    {
        StartGame();
        Run("key T", "wait 1");
        string[] screen = Board();
        Assert.Equal(new[] { "...........", ".....@.....", "..........." }, screen[4..7]);
        Assert.Contains("o", string.Concat(screen[0..3]));
        Assert.EndsWith("next I(Clone)", screen[11]);
    }
}
