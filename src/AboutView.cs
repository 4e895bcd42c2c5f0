using UnityEngine;

public class AboutView : BaseView
{
    public GameObject BtnMoreGames;
    public GameObject BtnRate;
    public GameObject BtnTwitter;
    public GameObject BtnWebsite;

    public override void OnBackPressed()
    {
        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        canvasManager.GoHome();
    }

    public void BtnRateGame_Click()
    {
        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        string url = string.Empty;
        #if UNITY_IPHONE
        url = Settings.Current.appStoreLink;
        #endif

        #if UNITY_ANDROID
        url = Settings.Current.googlePlayLink;
        #endif

        Application.OpenURL(url);

        if (!AppDataManager.AppData.hasRated)
        {
            AppDataManager.AppData.hasRated = true;
            AppDataManager.Save();
            Show();
            TryReward();
        }
    }

    public void BtnTwitter_Click()
    {
        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        Application.OpenURL("https://www.twitter.com/brightpinestudio");

        if (!AppDataManager.AppData.hasViewedTwitter)
        {
            AppDataManager.AppData.hasViewedTwitter = true;
            AppDataManager.Save();
            Show();
            TryReward();
        }
    }

    public void BtnFacebook_Click()
    {
        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        Application.OpenURL("https://www.brightpinestudio.example");

        if (!AppDataManager.AppData.hasViewedWebsite)
        {
            AppDataManager.AppData.hasViewedWebsite = true;
            AppDataManager.Save();
            Show();
            TryReward();
        }
    }

    public void BtnMoreDormedexGames_Click()
    {
        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        string url = string.Empty;

        #if UNITY_IPHONE
        url = "https://itunes.apple.com/us/developer/alex-morgan/idYOUR_DEVELOPER_ID";
        #endif

        #if UNITY_ANDROID
        url = "https://play.google.com/store/apps/developer?id=Alex%20Morgan&hl=en";
        #endif

        Application.OpenURL(url);
    }

    void TryReward()
    {
        if (AppDataManager.AppData.hasRated && AppDataManager.AppData.hasViewedWebsite && AppDataManager.AppData.hasViewedTwitter)
        {
            AppDataManager.AppData.numBomb += 15;
            AppDataManager.AppData.numChangeNext += 15;
            AppDataManager.Save();
            CanvasManager.Current.ShowPromptModal("YOUR REWARD", "Thanks a bunch! You have been rewarded\n with extra bombs and block swaps.", null);
        }
    }

    public void BtnGoHome_Click()
    {
        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        canvasManager.GoHome();
    }

    public override void Show()
    {
        base.Show();
        UseThemeColor[] themeColors = FindObjectsOfType<UseThemeColor>();
        foreach (UseThemeColor themeColor in themeColors)
        {
            themeColor.UpdateColor();
        }

        AppData appData = AppDataManager.AppData;

        BtnRate.GetComponent<UseThemeColor>().UpdateColor((appData.hasRated) ? ThemeColor.DarkGreyA : ThemeColor.GreyA);
        BtnWebsite.GetComponent<UseThemeColor>().UpdateColor((appData.hasViewedWebsite) ? ThemeColor.DarkGreyA : ThemeColor.GreyA);
        BtnTwitter.GetComponent<UseThemeColor>().UpdateColor((appData.hasViewedTwitter) ? ThemeColor.DarkGreyA : ThemeColor.GreyA);
    }
}
