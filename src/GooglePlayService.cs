/*
 * Wraps Google Play Games behind IStoreLeaderboardManager: the constructor configures and
 * activates the platform, and Login authenticates through Social.localUser, throttling retries
 * with a static timestamp shared by all instances. Leaderboard display and sign-out cast
 * Social.Active to PlayGamesPlatform, so they rely on Activate having run; score reports are sent
 * only once the user is authenticated.
 */
using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GooglePlayService : IStoreLeaderboardManager
{
    private static bool hasOne = false;
    /// <summary>
    /// Time.time of the last unfinished login attempt; zero means no throttling is in effect.
    /// </summary>
    static float lastLoginAttempt = 0f;
    static Action<bool, string> alr;
    static Action<bool> als;

    public GooglePlayService()
    {
        Init();
    }

    private void Init()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        // The platform instance must be initialized with a config before Activate makes it
        // Social.Active.
        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = Debug.isDebugBuild;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
    }

    public string GetNotLoggedInMessage()
    {
        return "You are not logged into Google Play Services yet - please try again later";
    }

    public bool IsLoggedIn()
    {
        return Social.localUser != null && Social.localUser.authenticated;
    }

    public void Login()
    {
        if (Social.localUser != null && Social.localUser.authenticated)
        {
            return;
        }

        float curTime = Time.time;
        float threshold = lastLoginAttempt + LeaderboardManager.SECONDS_BETWEEN_SOCIAL_LOGIN_ATTEMPTS;

        // With a gap of 30 seconds, an attempt at time 5 gives a threshold of 35, so a call at 20
        // returns; an attempt made at time 0 is never throttled because zero is treated as no
        // attempt.
        if (lastLoginAttempt > 0f && curTime < threshold)
        {
            Debug.Log("Attempting to login again too soon");
            return;
        }

        try
        {
            // Stamped before Authenticate, so calls made while authentication is pending are also
            // throttled.
            lastLoginAttempt = curTime;

            Social.localUser.Authenticate(
                (bool success, string msg) =>
                {
                    if (success)
                    {
                        // Clearing the stamp on success lets a later login, after a sign-out,
                        // proceed at once.
                        lastLoginAttempt = 0f;
                        Debug.Log("Login Sucess");

                    }
                    else
                    {
                        Debug.Log("Login failed");
                    }
                });
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// The cast throws if Social.Active is not the Play Games platform.
    /// </summary>
    public void ShowLeaderBoard(string leaderboard)
    {
        ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
    }

    public void AddScoreToLeaderBoard(string leaderboard, long value)
    {
        // When not authenticated the score is dropped without any retry or log.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(value, leaderboard, (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Update Score Success");
                }
                else
                {
                    Debug.Log("Update Score Fail");
                }
            });
        }
    }

    public void Logout()
    {
        ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
    }

    /// <summary>
    /// The same ID is returned whatever type is passed.
    /// </summary>
    public string GetLeaderBoardId(string type)
    {
        return "YOUR_LEADERBOARD_ID";
    }

}
