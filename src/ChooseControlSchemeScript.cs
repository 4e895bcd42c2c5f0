/*
 * Modal for picking the control scheme. The previous and next buttons cycle AppData.controlScheme
 * through the ControlScheme values with wrap-around, writing each change straight into AppData and
 * refreshing the name label and the matching blurb. Only Confirm marks the question as asked,
 * saves, raises ControlSchemeChanged and closes the modal.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChooseControlSchemeScript : BaseModalView
{
    public GameObject LblControlScheme;
    public GameObject[] LblBlurbs;
    public GameObject LblInfo;

    public override void AfterShow()
    {
        UpdateDisplay();
    }

    public void BtnPrevControlScheme_Click()
    {
        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        var controlScheme = AppDataManager.AppData.controlScheme;
        if (controlScheme == ControlScheme.Taps)
        {
            // Wraps from Taps to the last value, found as count minus one; this holds only if the
            // values are numbered 0 upward with Taps as 0. With three values, Taps becomes
            // (ControlScheme)2.
            AppDataManager.AppData.controlScheme = (ControlScheme)(Enum.GetValues(typeof(ControlScheme)).Length - 1);
        }
        else
        {
            // Steps the enum's underlying integer down by one.
            --AppDataManager.AppData.controlScheme;
        }
        UpdateDisplay();
    }

    public void BtnNextControlScheme_Click()
    {
        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        var controlScheme = AppDataManager.AppData.controlScheme;
        // The mirror of the previous button: the last value wraps back to Taps.
        if (controlScheme == (ControlScheme)(Enum.GetValues(typeof(ControlScheme)).Length - 1))
        {
            AppDataManager.AppData.controlScheme = ControlScheme.Taps;
        }
        else
        {
            ++AppDataManager.AppData.controlScheme;
        }
        UpdateDisplay();
    }

    public void BtnConfirmControlScheme_Click()
    {
        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        AppDataManager.AppData.hasAskedToChooseControlScheme = true;
        AppDataManager.Save();
        EventManager.Current.RaiseControlSchemeChanged();
        Hide();
    }

    private void UpdateDisplay()
    {
        var controlScheme = AppDataManager.AppData.controlScheme;
        LblControlScheme.GetComponent<Text>().text = controlScheme.ToString();
        foreach (var lblBlurb in LblBlurbs)
        {
            // A blurb is shown only if its object name matches "text" plus the scheme name,
            // ignoring case; e.g. "TextSwipes" for Swipes.
            lblBlurb.SetActive(lblBlurb.name.ToLower() == "text" + controlScheme.ToString().ToLower());
        }
        // Once a choice has been confirmed the info label is hidden; nothing here shows it again.
        if (AppDataManager.AppData.hasAskedToChooseControlScheme)
        {
            LblInfo.SetActive(false);
        }
    }
}
