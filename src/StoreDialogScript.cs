/*
 * Store pop-up whose buttons play the click sound and then ask IAPManager to buy a product by its
 * ID or to restore purchases; the home button closes the panel through Hide, which runs the
 * callback given to Show. Each showing refreshes the display, which hides the restore button.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class StoreDialogScript : BaseModalView
{
    public GameObject BtnRestorePurchases;

    public override void AfterShow()
    {
        base.AfterShow();
        UpdateDisplay();
    }

    public void BtnRemoveAds_Click()
    {
        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        IAPManager.Instance.BuyProductID(IAPManager.kProductIDRemoveAds);
    }

    public void BtnMoreBombs_Click()
    {
        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        IAPManager.Instance.BuyProductID(IAPManager.kProductIDMoreBombs);
    }

    public void BtnSwapBlock_Click()
    {
        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        IAPManager.Instance.BuyProductID(IAPManager.kProductIDMoreSwapBlocks);
    }

    public void BtnRestorePurchases_Click()
    {
        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        IAPManager.Instance.RestorePurchases();
    }

    public void BtnHome_Click()
    {
        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        // Hide comes from BaseModalView, so it clears the current modal before the callback runs.
        Hide();
    }

    public void UpdateDisplay()
    {
        // Deactivated on every display, so the restore handler is reached only if something else
        // reactivates this button.
        BtnRestorePurchases.SetActive(false);

    }
}
