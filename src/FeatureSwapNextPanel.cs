/*
 * Swap-next button panel. It works only with charges left and the game in the Normal state. A
 * click raises FeatureSwapNext with the spawner's next group name, spends one charge, saves, and
 * redraws the count and colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeatureSwapNextPanel : MonoBehaviour
{
    public GameObject Btn;
    public GameObject Lbl;

    private void OnEnable()
    {
        UpdateDisplay(true);
    }

    public void Btn_Click()
    {
        int numChangeNext = AppDataManager.AppData.numChangeNext;
        // Both checks run before the sound plays, so a blocked click is silent.
        if (numChangeNext == 0 || GameManager.Current.runningState != RunningState.Normal) return;

        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        GetComponent<Animator>().Play("GameViewFeatureSwapNextTap");
        // The next group's name is read and sent before the charge is spent.
        EventManager.Current.RaiseFeatureSwapNext(GameManager.Current.spawner.GetNameOfNextGroup());

        // Update and save swap next data
        --AppDataManager.AppData.numChangeNext;
        AppDataManager.Save();

        UpdateDisplay();
    }

    public void UpdateDisplay(bool isReset = false)
    {
        int numChangeNext = AppDataManager.AppData.numChangeNext;
        Lbl.GetComponent<Text>().text = numChangeNext.ToString();
        // At zero charges both the button and the label are greyed; otherwise the button is dark
        // grey and the count orange.
        if (numChangeNext == 0)
        {
            Btn.GetComponent<UseThemeColor>().UpdateColor(ThemeColor.LightGray);
            Lbl.GetComponent<UseThemeColor>().UpdateColor(ThemeColor.LightGray);
        }
        else
        {
            Btn.GetComponent<UseThemeColor>().UpdateColor(ThemeColor.DarkGray);
            Lbl.GetComponent<UseThemeColor>().UpdateColor(ThemeColor.Orange);
        }
    }
}
