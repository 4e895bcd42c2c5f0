// The day/night theme, the screens, the About screen and the control scheme chooser.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : Play
{
    // A theme's own colour, read from its ThemeDefinition in the scene.
    static string Colour(string theme, ThemeColor color)
    {
        // This finds the theme object by name, and First throws if none matches. It then reads the
        // ThemeDefinition field named "colour" plus the enum member's name by reflection, so
        // ThemeColor.White reads colourWhite.
        var definition = ThemeManager.Current.themes.First(t => t.name == theme).GetComponent<ThemeDefinition>();
        return Rgb((Color)typeof(ThemeDefinition).GetField("colour" + color).GetValue(definition));
    }

    static string Rgb(Color c)
    {
        // Only red, green and blue are printed, each to two decimals, so colours are compared as
        // text at that precision and alpha is ignored.
        return string.Format("{0:F2} {1:F2} {2:F2}", c.r, c.g, c.b);
    }

    static Color Shown(UseThemeColor u)
    {
        // The first of these components found on the object gives its shown colour, and an object
        // with none of the first three is read as a camera.
        if (u.GetComponent<SpriteRenderer>() != null) return u.GetComponent<SpriteRenderer>().color;
        if (u.GetComponent<Text>() != null) return u.GetComponent<Text>().color;
        if (u.GetComponent<Image>() != null) return u.GetComponent<Image>().color;
        return u.GetComponent<Camera>().backgroundColor;
    }

    // The objects on screen whose colour is not the theme's colour for them.
    static string[] NotIn(string theme)
    {
        // Each themed object is checked against its own themeColor in the named theme. Names are
        // made distinct so that objects sharing a name are listed once.
        return UnityEngine.Object.FindObjectsOfType<UseThemeColor>().Where(u => Rgb(Shown(u)) != Colour(theme, u.themeColor))
            .Select(u => u.name).Distinct().ToArray();
    }

    [Fact]
    public void ToggleDayNightRecoloursEverything()
    {
        StartGame();
        Run("click ThemeManager ToggleDayNight");
        // The camera background and one placeholder cell are checked directly before the sweep
        // over every themed object.
        Assert.Equal(Colour("NightTheme", ThemeColor.White), Rgb(Camera.main.backgroundColor));
        Assert.Equal(Colour("NightTheme", ThemeColor.LightGray), Rgb(Grid.Current.placeholderGrid[0, 0].GetComponent<SpriteRenderer>().color));
        Assert.Empty(NotIn("NightTheme"));
        // A second toggle returns to the day theme, and every object follows it back.
        Run("click ThemeManager ToggleDayNight");
        Assert.Equal(Colour("DayTheme", ThemeColor.White), Rgb(Camera.main.backgroundColor));
        Assert.Empty(NotIn("DayTheme"));
    }

    [Fact]
    public void ObjectsHiddenDuringAToggleShowTheNewThemeLater()
    {
        // Toggled on the main menu: the game's player, up-next board and feature buttons were hidden then.
        Run("click ThemeManager ToggleDayNight");
        // The game's objects first show here, after the toggle, and the sweep checks that they
        // took the night colours when shown.
        StartGame();
        Assert.Empty(NotIn("NightTheme"));
    }

    [Fact]
    public void AViewShowsAloneAndEscapeGoesBackHomeFromAbout()
    {
        Run("click CanvasManager ShowView AboutView");
        // Row 12 of the output is the view and modal line, where '-' means no modal. Find
        // returning null shows that the main menu view was removed, not only covered.
        Assert.Equal("view AboutView modal -", Board()[12]);
        Assert.Null(GameObject.Find("MainMenuView"));
        // Escape from About goes back to the main menu and removes the About view.
        Run("key Escape");
        Assert.Equal("view MainMenuView modal -", Board()[12]);
        Assert.Null(GameObject.Find("AboutView"));
    }

    [Fact]
    public void APromptShowsItsTextsAndClosingItCallsBackOnce()
    {
        int closed = 0;
        // The prompt is called directly rather than through a command so a callback can be passed,
        // and closed counts its calls.
        CanvasManager.Current.ShowPromptModal("HELLO", "Line one\nline two", () => closed++);
        // The line break in the message prints as a space, and the rows from 12 on hold the view
        // line followed by the open dialog's texts.
        Assert.Equal(new[] { "view MainMenuView modal PromptDialog", "Title: HELLO", "Message: Line one line two" }, Board().Skip(12));
        Run("click PromptDialog BtnClose_Click");
        // Closing the prompt removes its lines and calls back exactly once.
        Assert.Equal(new[] { "view MainMenuView modal -" }, Board().Skip(12));
        Assert.Equal(1, closed);
        // A later prompt without a callback (or message, as the example's click leaves it null) does not call the old one.
        Run("click CanvasManager ShowPromptModal AGAIN");
        Assert.Equal("Title: AGAIN", Board()[13]);
        Run("click PromptDialog BtnClose_Click");
        // The count stays at 1 after the second prompt closes.
        Assert.Equal(1, closed);
    }

    [Fact]
    public void AboutLinksOpenMarkThemselvesAndAllThreeRewardOnce()
    {
        Run("click CanvasManager ShowView AboutView");
        // The game writes each opened URL to standard output, so Capture.Out collects them.
        // Removing '\r' keeps the comparison the same whatever line endings the platform uses.
        string opened = Capture.Out(() => Run("click AboutView BtnRateGame_Click", "click AboutView BtnTwitter_Click", "click AboutView BtnFacebook_Click"));
        Assert.Equal("open url: https://play.google.com/store/apps/details?id=com.example.game\nopen url: https://www.twitter.com/brightpinestudio\n"
            + "open url: https://www.brightpinestudio.example\n", opened.Replace("\r", ""));
        // Each link that has been used greys its own button to DarkGreyA.
        foreach (string button in new[] { "BtnRate", "BtnTwitter", "BtnWebsite" })
        {
            Assert.Equal(Colour("DayTheme", ThemeColor.DarkGreyA), Rgb(GameObject.Find(button).GetComponent<Image>().color));
        }
        string[] screen = Board();
        // Once all three links are used, bombs and swaps both rise from 3 to 18 and a reward
        // prompt opens over About.
        Assert.Contains("bombs 18 swaps 18", screen[11]);
        Assert.Equal(new[] { "view AboutView modal PromptDialog", "Title: YOUR REWARD" }, screen.Skip(12).Take(2));
        // Using the three links again after closing the prompt opens no second reward prompt.
        Run("click PromptDialog BtnClose_Click", "click AboutView BtnRateGame_Click", "click AboutView BtnTwitter_Click", "click AboutView BtnFacebook_Click");
        Assert.Equal(new[] { "view AboutView modal -" }, Board().Skip(12));
        scene = new Scene(seed: 1);
        AppData saved = AppDataManager.AppData;
        // After the restart, all three used-link flags and both raised counts are read back from
        // the save.
        Assert.True(saved.hasRated && saved.hasViewedTwitter && saved.hasViewedWebsite);
        Assert.Equal(18, saved.numBomb);
        Assert.Equal(18, saved.numChangeNext);
    }

    [Theory]
    [InlineData("BtnRateGame_Click", "BtnRate")]
    [InlineData("BtnTwitter_Click", "BtnTwitter")]
    [InlineData("BtnFacebook_Click", "BtnWebsite")]
    public void ALinkUsedTwiceOpensTwiceGreysOnlyItsButtonAndGivesNoReward(string click, string button)
    {
        Run("click CanvasManager ShowView AboutView");
        string opened = Capture.Out(() => Run("click AboutView " + click, "click AboutView " + click));
        // Counting "open url: " lines rather than comparing their text lets the same check hold
        // for each of the three links.
        Assert.Equal(2, opened.Split('\n').Count(l => l.StartsWith("open url: ")));
        foreach (string other in new[] { "BtnRate", "BtnTwitter", "BtnWebsite" })
        {
            // Only the clicked link's button turns DarkGreyA, and the other two keep GreyA.
            ThemeColor expected = other == button ? ThemeColor.DarkGreyA : ThemeColor.GreyA;
            Assert.Equal(Colour("DayTheme", expected), Rgb(GameObject.Find(other).GetComponent<Image>().color));
        }
        string[] screen = Board();
        // A single link, even used twice, grants nothing: both counts stay at 3 and no prompt
        // opens.
        Assert.Contains("bombs 3 swaps 3", screen[11]);
        Assert.Equal(new[] { "view AboutView modal -" }, screen.Skip(12));
    }

    [Fact]
    public void ControlSchemeChooserWrapsShowsTheBlurbAndConfirmSaves()
    {
        Run("click CanvasManager ShowModal ChooseControlSchemeDialog");
        // The dialog opens on the current scheme, Taps, and shows its description.
        Assert.Equal(new[] { "view MainMenuView modal ChooseControlSchemeDialog", "LblControlScheme: Taps",
            "TextTaps: Tap beside the square to move it that way, on it to rotate.", "LblInfo: You can change this later." }, Board().Skip(12));
        Run("click ChooseControlSchemeDialog BtnNextControlScheme_Click");
        Assert.Equal(new[] { "LblControlScheme: Swipes", "TextSwipes: Swipe to move the square, tap to rotate." }, Board().Skip(13).Take(2));
        // Next from Swipes comes back to Taps.
        Run("click ChooseControlSchemeDialog BtnNextControlScheme_Click");
        Assert.Equal("LblControlScheme: Taps", Board()[13]);
        // Prev from Taps gives Swipes. Confirming then closes the dialog and saves both the scheme
        // and the flag that the player was asked.
        Run("click ChooseControlSchemeDialog BtnPrevControlScheme_Click", "click ChooseControlSchemeDialog BtnConfirmControlScheme_Click");
        Assert.Equal(new[] { "view MainMenuView modal -" }, Board().Skip(12));
        scene = new Scene(seed: 1);
        Assert.True(AppDataManager.AppData.hasAskedToChooseControlScheme);
        Run("click CanvasManager ShowModal ChooseControlSchemeDialog");
        // After the restart the dialog opens on the saved Swipes.
        Assert.Equal(new[] { "view MainMenuView modal ChooseControlSchemeDialog", "LblControlScheme: Swipes",
            "TextSwipes: Swipe to move the square, tap to rotate." }, Board().Skip(12));
    }
}

// What the game writes to standard output (Application.OpenURL) or to its log on standard error.
static class Capture
{
    /// <summary>
    /// Out collects standard output and Log collects standard error, both through Into.
    /// </summary>
    public static string Out(Action action) { return Into(() => Console.Out, Console.SetOut, action); }
    public static string Log(Action action) { return Into(() => Console.Error, Console.SetError, action); }

    /// <summary>
    /// The current writer is read before the swap so it can be put back. The finally block restores
    /// it even if the action throws, and the result is everything written while the action ran.
    /// </summary>
    static string Into(Func<TextWriter> current, Action<TextWriter> set, Action action)
    {
        var writer = new StringWriter();
        TextWriter old = current();
        set(writer);
        try { action(); } finally { set(old); }
        return writer.ToString();
    }
}
