/*
 * Singleton that owns the active theme. The theme is an instance of one of the prefabs in themes,
 * parented under this object, and its ThemeDefinition supplies the colors. Awake picks the first
 * prefab when none is set, and ToggleDayNight swaps between the prefabs named DayTheme and
 * NightTheme. Every switch destroys the old instance and raises a theme-changed event.
 */
using System;
using System.Linq;
using UnityEngine;

public class ThemeManager : MonoBehaviour {

    public const string DAY_THEME_NAME = "DayTheme";
    public const string NIGHT_THEME_NAME = "NightTheme";

    /// <summary>
    /// Keeps the theme color's RGB and replaces its alpha: Red with alpha 0.5 returns the theme's
    /// red at half opacity. Needs Current to be set and to hold a theme.
    /// </summary>
    public static Color ColorWithAlpha(ThemeColor themeColor, float alpha) {
        Color c = Current.GetColor(themeColor);
        return new Color(c.r, c.g, c.b, alpha);
    }

    // Singleton
    public static ThemeManager Current;

    public GameObject[] themes;

    public GameObject currentTheme;

    void Awake()
    {
        if (Current == null)
        {
            Current = this;
        }

        // Picks a default only when no theme was assigned, using the first entry of themes, which
        // must then be non-empty.
        if (currentTheme == null)
        {
            ChangeTheme(themes[0]);
        }

    }

    /// <summary>
    /// Each change instantiates a new theme under this object and destroys the previous instance.
    /// </summary>
    void ChangeTheme(GameObject themePrefab)
    {
        Destroy(currentTheme);
        currentTheme = Instantiate(
            themePrefab,
            Vector3.zero,
            Quaternion.identity,
            this.transform);

        EventManager.Current.RaiseThemeChanged();
    }

    public void ToggleDayNight() {
        GameObject theme = null;
        // Instantiate names an instance after its prefab with a "(Clone)" suffix, so Contains
        // matches "DayTheme(Clone)". Any other name counts as night and switches to day.
        if (currentTheme.name.Contains(DAY_THEME_NAME)) {
            theme = GetThemeByName(NIGHT_THEME_NAME);
        }
        else {
            theme = GetThemeByName(DAY_THEME_NAME);
        }
        ChangeTheme(theme);
    }

    GameObject GetThemeByName(string name) {
        foreach (var t in themes) {
            if (t.name == name) {
                return t;
            }
        }
        // Returns null if no prefab in themes has exactly that name.
        return null;
    }

    public Color GetColor(ThemeColor themeColor)
    {
        var themeDefinition = currentTheme.GetComponent<ThemeDefinition>();
        switch (themeColor)
        {
            case ThemeColor.Red:
                return themeDefinition.colourRed;
            case ThemeColor.Green:
                return themeDefinition.colourGreen;
            case ThemeColor.Blue:
                return themeDefinition.colourBlue;
            case ThemeColor.Yellow:
                return themeDefinition.colourYellow;
            case ThemeColor.Orange:
                return themeDefinition.colourOrange;
            case ThemeColor.White:
                return themeDefinition.colourWhite;
            case ThemeColor.LightGray:
                return themeDefinition.colourLightGray;
            case ThemeColor.DarkGray:
                return themeDefinition.colourDarkGray;
            case ThemeColor.Black:
                return themeDefinition.colourBlack;
            case ThemeColor.ButtonWhite:
                return themeDefinition.colourButtonWhite;
            case ThemeColor.GreyA:
                return themeDefinition.colourGreyA;
            case ThemeColor.DarkGreyA:
                return themeDefinition.colourDarkGreyA;
            default:
                // Throws for any ThemeColor value not listed above.
                throw new Exception("Not configured color mapping for ThemeColor - " + themeColor.ToString());
        }
    }
}
