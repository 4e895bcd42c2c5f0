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
}
