/*
 * Colours an object's SpriteRenderer, Text, Image or Camera background from a theme colour plus
 * alpha, resolved by ThemeManager. It recolours on Start unless already set, on each theme-change
 * event while enabled, and on re-enable; ChangeColor animates between two theme colours over the
 * animation controller's set duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UseThemeColor : MonoBehaviour
{
    public ThemeColor themeColor;
    /// <summary>
    /// Kept between calls; passing -1 to the colour methods leaves it unchanged.
    /// </summary>
    public float alpha = 1f;
    /// <summary>
    /// Set by any colour update, so Start skips its default colouring if a colour was applied
    /// before it ran.
    /// </summary>
    bool hasSet = false;

    void Start()
    {
        if (!hasSet)
        {
            UpdateColor();
        }
    }

    void OnEnable()
    {
        EventManager.Current.OnThemeChanged += OnThemeChangedHandler;
        // A theme may have changed while it was hidden.
        if (hasSet)
        {
            UpdateColor();
        }
    }

    void OnDisable()
    {
        EventManager.Current.OnThemeChanged -= OnThemeChangedHandler;
    }

    void OnThemeChangedHandler(System.EventArgs e)
    {
        UpdateColor();
    }

    public IEnumerator ChangeColor(ThemeColor newThemeColor, float alpha = -1f)
    {
        if (alpha != -1f)
        {
            this.alpha = alpha;
        }

        // Both ends of the fade use the current alpha, so the fade changes hue only.
        Color oldColor = ColorWithAlpha(themeColor);
        Color newColor = ColorWithAlpha(newThemeColor);

        float timer = 0f;

        // Sampling uses timer divided by the duration, so curve input runs from 0 up to at most 1;
        // with a 0.5 s duration and 0.2 s steps the samples are 0, 0.4 and 0.8.
        while (timer <= AnimationController.Current.blockChangeColorTimeSeconds)
        {
            // Stops early when the object's transform has been destroyed.
            if (transform == null)
            {
                yield break;
            }

            Color lerpColor = Color.Lerp(oldColor, newColor, AnimationController.Current.blockChangeColorAnimCurve.Evaluate(timer / AnimationController.Current.blockChangeColorTimeSeconds));
            UpdateColor(lerpColor);
            timer += GameManager.deltaTime;
            yield return null;
        }

        // Stored only after the loop, so a theme change during the fade recolours from the old
        // theme colour.
        themeColor = newThemeColor;
    }

    public void UpdateColor()
    {
        UpdateColor(themeColor, -1f);
    }

    public void UpdateColor(ThemeColor themeColor, float alpha = -1f)
    {
        if (alpha != -1f)
        {
            this.alpha = alpha;
        }

        this.themeColor = themeColor;
        Color color = ColorWithAlpha(this.themeColor);
        UpdateColor(color);
    }

    public void UpdateColor(Color color)
    {
        hasSet = true;

        // Every one of the four supported components present on the object gets the colour.
        if (GetComponent<SpriteRenderer>() != null)
        {
            GetComponent<SpriteRenderer>().color = color;
        }

        if (GetComponent<Text>() != null)
        {
            GetComponent<Text>().color = color;
        }

        if (GetComponent<Image>() != null)
        {
            GetComponent<Image>().color = color;
        }

        if (GetComponent<Camera>() != null)
        {
            GetComponent<Camera>().backgroundColor = color;
        }

    }

    Color ColorWithAlpha(ThemeColor themeColor)
    {
        return ThemeManager.ColorWithAlpha(themeColor, alpha);
    }
}
