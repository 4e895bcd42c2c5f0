// Stand-in for the sign-in and leaderboard services (UnityEngine.Social, UnityEngine.SocialPlatforms and
// Google Play Games): no server; the local player is signed in when asked, reported scores are kept in
// memory, showing a leaderboard logs them, and SignOut signs out.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Social.Active starts as a Local platform. PlayGamesPlatform.Activate replaces it with one
    /// shared instance, whose ShowLeaderboardUI logs the scores reported to that board, highest
    /// first.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool, string> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }

    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool, string> callback)
        {
            authenticated = true;
            callback(true, string.Empty);
        }
    }

    public class Local : ISocialPlatform
    {
        readonly LocalUser user = new LocalUser();
        public readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.ContainsKey(board)) scores[board] = new List<long>();
            scores[board].Add(score);
            callback(user.authenticated);
        }

        protected void SignOutUser() { user.authenticated = false; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }

        /// <summary>
        /// The configuration is ignored here; only the first call creates the instance.
        /// </summary>
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            if (instance == null) instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            InitializeInstance(null);
            UnityEngine.Social.Active = instance;
            return instance;
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            List<long> board;
            scores.TryGetValue(leaderboardId, out board);
            UnityEngine.Debug.Log("leaderboard " + leaderboardId + ": " + string.Join(", ", (board ?? new List<long>()).OrderByDescending(s => s)));
        }

        public void SignOut() { SignOutUser(); }
    }
}
