/*
 * Holds the player's saved progress, purchase and power-up counts, one-time prompt flags, control
 * and audio preferences and ISO timestamps as public fields so the class can be serialized. Init
 * fills in a fresh record's defaults. Other code reads and writes the fields through
 * AppDataManager.AppData and stores them with AppDataManager.Save.
 */
using System;

[Serializable]
public class AppData {
    public int highscore;
    public int highestLevel;
    public int initialLevel;
    public int numCredits;
    public int hasRemovedAds;
    public int numChangeNext;
    public int numBomb;
    public bool doesWantLeaderboards;
    public bool hasAskedToChooseControlScheme;
    public bool hasAskedToEnableLeaderboards;
    public bool hasShownHowToPlay;
    public bool hasViewedMoreGames;
    public bool hasViewedTwitter;
    public bool hasViewedWebsite;
    public bool hasRated;
    public bool hasSharedFacebook;
    public ControlScheme controlScheme;
    public bool isMusicEnabled;
    public bool isSoundEnabled;
    public string createdAtString;
    public string updatedAtString;
    public string lastInterstitialAtString;
    public string latestVersionOpened;
    public SessionType sessionType;

    public AppData() {

    }

    /// <summary>
    /// Stamps both timestamps with the current UTC time in round-trip "o" format and takes the
    /// starting power-up counts from Settings. Fields not set here keep their defaults of zero,
    /// false or null.
    /// </summary>
    public void Init() {
        createdAtString = updatedAtString = DateTime.UtcNow.ToString("o");
        numChangeNext = Settings.Current.numStartWithChangeNext;
        numBomb = Settings.Current.numStartWithBomb;

        // Set the initial level
        highestLevel = initialLevel = 1;

        isMusicEnabled = true;
        isSoundEnabled = true;
    }

}
