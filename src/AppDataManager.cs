using UnityEngine;

/// <summary>
/// Owns the saved player record: loaded once through StorageService, saved on request.
/// </summary>
public class AppDataManager : MonoBehaviour {

    private const string KEY = "appdata";

    private static StorageService storage = new StorageService();
    private static AppData appData;

    public static AppData AppData {
        get {
            if (appData == null) {
                appData = storage.Load<AppData>(KEY);
                // Nothing saved yet: a fresh record with its defaults.
                if (appData == null) {
                    appData = new AppData();
                    appData.Init();
                    Save();
                }
            }
            return appData;
        }
    }

    public static void Save() {
        storage.Save(AppData, KEY);
    }

    void Awake() {
        // A new scene reads the saved record again.
        appData = null;
    }

    void OnEnable() {
        EventManager.Current.OnPurchaseComplete += OnPurchaseCompleteHandler;
    }

    void OnDisable() {
        EventManager.Current.OnPurchaseComplete -= OnPurchaseCompleteHandler;
    }

    private void OnPurchaseCompleteHandler(PurchaseCompleteEventArgs e) {
        if (!e.IsSuccess) {
            return;
        }

        if (e.ProductId == IAPManager.kProductIDRemoveAds) {
            AppData.hasRemovedAds = 1;
        }
        else if (e.ProductId == IAPManager.kProductIDMoreBombs) {
            AppData.numBomb += 25;
        }
        else if (e.ProductId == IAPManager.kProductIDMoreSwapBlocks) {
            AppData.numChangeNext += 25;
        }
        Save();

        EventManager.Current.RaiseAfterPurchaseComplete(e);
    }
}
