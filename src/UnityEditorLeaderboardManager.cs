/*
 * Leaderboard implementation that keeps login as a local flag set by Login and cleared by Logout.
 * It ignores submitted scores and shows a prompt dialog in place of a leaderboard.
 */
using UnityEngine;


public class UnityEditorLeaderboardManager : IStoreLeaderboardManager {

    /// <summary>
    /// Starts false, so IsLoggedIn returns false until Login is called.
    /// </summary>
    private bool isLoggedIn;

    public void AddScoreToLeaderBoard(string leaderboardId, long score) {
    }

    public string GetLeaderBoardId(string type) {
        return "UNITY_EDITOR_LEADERBOARD";
    }

    public string GetNotLoggedInMessage() {
        return "NOT LOGGED INTO LEADERBOARD";
    }

    public bool IsLoggedIn() {
        return isLoggedIn;
    }

    public void Login() {
        isLoggedIn = true;
    }

    public void Logout() {
        isLoggedIn = false;
    }

    public void ShowLeaderBoard(string leaderboardId) {
        CanvasManager.Current.ShowPromptModal("Global Leaderboard", "Mock unity leaderboard\n", null);
    }
}
