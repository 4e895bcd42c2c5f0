/*
 * Singleton front end that forwards leaderboard calls to a store-specific IStoreLeaderboardManager
 * created in Start. Two seconds after start, and whenever the player's opt-in flag changes, it
 * logs in or out to match AppData.doesWantLeaderboards. At game over it submits the score if a new
 * highscore was reached and the user is logged in. The forwarding members need Start to have run,
 * since the implementation is assigned there.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LeaderboardManager : MonoBehaviour {

    public static LeaderboardManager Current;

    #region Leaderboard and Achievement IDs

    // Leaderboard IDs
    public const string LEADERBOARD_HIGH_SCORE = "highscore";

    #endregion


    #region Constants

    /// <summary>
    /// GameCenterService reads this to space out its login attempts, in seconds.
    /// </summary>
    public const int SECONDS_BETWEEN_SOCIAL_LOGIN_ATTEMPTS = 60;

    #endregion

    private IStoreLeaderboardManager storeLeaderboardManager = null;

    void Awake() {
        if (Current == null) {
            Current = this;
        }
    }

    void Start() {
        storeLeaderboardManager = new GooglePlayService();
        Invoke("DelayedStart", 2f);
    }

    void OnEnable() {
        EventManager.Current.OnDoesWantLeaderboardsChanged += OnDoesWantLeaderboardsChangedHandler;
        EventManager.Current.OnBeginGameOver += OnBeginGameOverHandler;
    }

    void OnDisable() {
        EventManager.Current.OnDoesWantLeaderboardsChanged -= OnDoesWantLeaderboardsChangedHandler;
        EventManager.Current.OnBeginGameOver -= OnBeginGameOverHandler;
    }

    private void OnBeginGameOverHandler(MultiBlockEventArgs e) {
        if (ScoreManager.Current.hasAchievedNewHighscore) {
            int score = ScoreManager.Current.score;
            UpdateHighScoresLeaderboard(score);
        }
    }

    private void OnDoesWantLeaderboardsChangedHandler(EventArgs e) {
        DoLogInOrOut();
    }

    private void DelayedStart() {
        DoLogInOrOut();
    }

    public void DoLogInOrOut() {
        if (AppDataManager.AppData.doesWantLeaderboards) {
            Login();
        }
        else {
            Logout();
        }
    }

    /// <summary>
    /// Saves the preference and raises the change event. This class handles that event with
    /// DoLogInOrOut, so opting in starts a login and opting out a logout.
    /// </summary>
    public void SetDoesWantLeaderboards(bool doesWantLeaderboards) {
        AppDataManager.AppData.doesWantLeaderboards = doesWantLeaderboards;
        AppDataManager.Save();
        EventManager.Current.RaiseDoesWantLeaderboardsChanged();
    }

    public string NotLoggedInMessage {
        get {
            return storeLeaderboardManager.GetNotLoggedInMessage();
        }
    }

    public bool IsLoggedIn() {
        return storeLeaderboardManager.IsLoggedIn();
    }

    public void Login() {
        storeLeaderboardManager.Login();
    }

    public void Logout() {
        storeLeaderboardManager.Logout();
    }

    public void ShowHighScoresLeaderboard() {
        // Returns without showing anything while the player has not opted in, whatever the login
        // state.
        if (!AppDataManager.AppData.doesWantLeaderboards) {
            return;
        }

        string leaderboardId = storeLeaderboardManager.GetLeaderBoardId(LEADERBOARD_HIGH_SCORE);
        storeLeaderboardManager.ShowLeaderBoard(leaderboardId);
    }

    public void UpdateHighScoresLeaderboard(int score) {
        // A score sent while logged out is dropped; this method keeps no copy to send later.
        if (!IsLoggedIn()) {
            return;
        }

        string leaderboardId = storeLeaderboardManager.GetLeaderBoardId(LEADERBOARD_HIGH_SCORE);
        storeLeaderboardManager.AddScoreToLeaderBoard(leaderboardId, score);
    }

}
