/*
 * Implements the store leaderboard interface on Unity's Social API. Login spaces out
 * authentication attempts with a static timestamp that every instance shares. A successful login
 * clears that timestamp, so a later call may retry at once. Scores are reported only while the
 * local user is authenticated. Showing a leaderboard and logging out do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;



public class GameCenterService : IStoreLeaderboardManager {

    private static bool hasOne;
    
    #region Logging In

    /// <summary>
    /// Time.time of the last Authenticate call. A value of 0 means no wait applies, either because
    /// login was never tried or because the last attempt succeeded.
    /// </summary>
    private static float lastLoginAttempt;

    public string GetNotLoggedInMessage() {
        return "You are not logged into Google Play Services yet - please try again later";
    }
        
    public void Login() {

        // Make sure we are not logged in already
        if (Social.localUser != null && Social.localUser.authenticated) {
            return;
        }

        float now = Time.time;
        // With the 60-second gap, an attempt at t=10 blocks further attempts until t=70, so a call
        // at t=50 only logs and returns.
        float threshold = lastLoginAttempt + LeaderboardManager.SECONDS_BETWEEN_SOCIAL_LOGIN_ATTEMPTS;

        if (lastLoginAttempt > 0 && now < threshold) {
            Debug.Log("Attempting to login again too soon");
            return;
        }

        try {

            // Recorded before authenticating, so repeated calls made while the callback is still
            // pending are held back too.
            lastLoginAttempt = now;

            Social.localUser.Authenticate((bool success, string msg) =>{
                if (success) {
                    lastLoginAttempt = 0f;
                    Debug.Log("Login Sucess");
                }
                else {
                    Debug.Log("Login failed");
                }
            });
        }
        catch (Exception e) {
            Debug.LogException(e);
        }
        return;
    }

    public bool IsLoggedIn() {
        return Social.localUser != null && Social.localUser.authenticated;
    }

    #endregion

    #region Leaderboards

    public void ShowLeaderBoard(string leaderboard) {
    }

    public void AddScoreToLeaderBoard(string leaderboard, long value) {
        if (Social.localUser.authenticated) {
            Social.ReportScore(value, leaderboard, success => {
                if (success) {
                    Debug.Log("Update Score Success");
                }
                else {
                    Debug.Log("Update Score Fail");
                }
            });
        }
    }

    public string GetLeaderBoardId(string type) {
        return "com.kinorogames.makesquares.leaderboard.highscores";
    }

    #endregion

    public void Logout() {
        // Cannot logout using Social API
    }
}
