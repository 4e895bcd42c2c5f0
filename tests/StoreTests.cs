// The store dialog, the billing stand-in's unpaid answers, and a paid answer by the test's own call.
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : Play
{
    /// <summary>
    /// This calls the purchase handler directly, as the billing library would after a paid
    /// purchase. Every id, remove-ads included, is wrapped as a consumable product.
    /// </summary>
    static void Pay(string productId)
    {
        IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(productId, ProductType.Consumable), true)));
    }

    [Theory]
    [InlineData("BtnRemoveAds_Click")]
    [InlineData("BtnMoreBombs_Click")]
    [InlineData("BtnSwapBlock_Click")]
    public void BuyingIsAnsweredUnpaidAndGrantsNothing(string button)
    {
        // An unpaid answer grants nothing: both counts stay at 3 and the store stays open with no
        // prompt over it.
        Run("click CanvasManager ShowModal StoreDialog", "click StoreDialog " + button);
        string[] screen = Board();
        Assert.Contains("bombs 3 swaps 3", screen[11]);
        Assert.Equal("view MainMenuView modal StoreDialog", screen[12]);
        // After the restart the save shows nothing was granted either.
        scene = new Scene(seed: 1);
        Assert.Equal(0, AppDataManager.AppData.hasRemovedAds);
        Assert.Equal(3, AppDataManager.AppData.numBomb);
        Assert.Equal(3, AppDataManager.AppData.numChangeNext);
    }

    [Fact]
    public void RestorePurchasesIsNotSupportedOffApplePlatforms()
    {
        Run("click CanvasManager ShowModal StoreDialog");
        string log = Capture.Log(() => Run("click StoreDialog BtnRestorePurchases_Click"));
        // The failure is reported only in the log, which names the current platform as Android.
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", log);
        // Find returning null shows the restore button is not in the scene.
        Assert.Null(UnityEngine.GameObject.Find("BtnRestorePurchases"));
        string[] screen = Board();
        Assert.Contains("bombs 3 swaps 3", screen[11]);
        Assert.Equal("view MainMenuView modal StoreDialog", screen[12]);
        // Home closes the store and leaves the main menu with no modal.
        Run("click StoreDialog BtnHome_Click");
        Assert.Equal("view MainMenuView modal -", Board()[12]);
    }

    /// <summary>
    /// Each row gives a product id, then the expected remove-ads flag, bombs and swaps. A bomb or
    /// swap pack adds 25 to the starting 3, giving 28.
    /// </summary>
    [Theory]
    [InlineData("com.altavan.makesquares.removeads", 1, 3, 3)]
    [InlineData("com.altavan.makesquares.25bombs", 0, 28, 3)]
    [InlineData("com.altavan.makesquares.25blockswaps", 0, 3, 28)]
    public void APaidProductIsGrantedSavedAndThanked(string productId, int removedAds, int bombs, int swaps)
    {
        Run("click CanvasManager ShowModal StoreDialog");
        Pay(productId);
        string[] screen = Board();
        Assert.Contains("bombs " + bombs + " swaps " + swaps, screen[11]);
        // The range from row 12 on holds the view line and the dialog's texts, and the thank-you
        // prompt has taken the store's place as the modal.
        Assert.Equal(new[] { "view MainMenuView modal PromptDialog", "Title: PURCHASE COMPLETE", "Message: Thank you for your purchase" }, screen[12..]);
        scene = new Scene(seed: 1);
        Assert.Equal(removedAds, AppDataManager.AppData.hasRemovedAds);
        Assert.Equal(bombs, AppDataManager.AppData.numBomb);
        Assert.Equal(swaps, AppDataManager.AppData.numChangeNext);
    }

    [Fact]
    public void AnUnknownPaidProductGrantsNothing()
    {
        Run("click CanvasManager ShowModal StoreDialog");
        // An unknown id leaves the counts and the remove-ads flag unchanged, and the store stays
        // open with no thank-you prompt.
        Pay("com.altavan.makesquares.unknown");
        string[] screen = Board();
        Assert.Contains("bombs 3 swaps 3", screen[11]);
        Assert.Equal("view MainMenuView modal StoreDialog", screen[12]);
        Assert.Equal(0, AppDataManager.AppData.hasRemovedAds);
    }
}
