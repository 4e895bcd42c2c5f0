/// <summary>
/// A store's leaderboard backend, as LeaderboardManager uses it.
/// </summary>
public interface IStoreLeaderboardManager {
    string GetNotLoggedInMessage();
    bool IsLoggedIn();
    void Login();
    void Logout();
    string GetLeaderBoardId(string type);
    void ShowLeaderBoard(string leaderboard);
    void AddScoreToLeaderBoard(string leaderboard, long value);
}
