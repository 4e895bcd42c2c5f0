/*
 * Bomb button panel. A click, allowed only while bombs remain, toggles runningState between Normal
 * and ChoosingBomb and raises FeatureBombSelected so Bomb shows or hides. When a bomb explodes it
 * plays the blast sound and refreshes the count. The display greys out at zero and turns the
 * button red while a bomb is being chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeatureBombPanel : MonoBehaviour
{
    public GameObject Btn;
    public GameObject Lbl;

    private void OnEnable()
    {
        EventManager.Current.OnFeatureBombExploded += OnFeatureBombExplodedHandler;
        // isReset ignores the current state, so the button is drawn dark grey even if runningState
        // is still ChoosingBomb.
        UpdateDisplay(true);
    }

    private void OnDisable()
    {
        EventManager.Current.OnFeatureBombExploded -= OnFeatureBombExplodedHandler;
    }

    public void OnFeatureBombExplodedHandler(MultiBlockEventArgs e)
    {
        AudioManager.Current.PlaySfx(AudioManager.Current.sfxBombExplode);
        UpdateDisplay();
    }

    public void Btn_Click()
    {
        int numBomb = AppDataManager.AppData.numBomb;
        // With no bombs the click is ignored silently: no sound or animation.
        if (numBomb == 0) return;

        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        GetComponent<Animator>().Play("GameViewFeatureBombTap");
        // No bomb is spent here; Bomb.Explode decrements the count. In other states, such as
        // Bombing, the tap still plays the sound and animation but changes nothing.
        switch (GameManager.Current.runningState)
        {
            case RunningState.Normal:
                GameManager.Current.runningState = RunningState.ChoosingBomb;
                EventManager.Current.RaiseFeatureBombSelected();
                UpdateDisplay();
                break;
            case RunningState.ChoosingBomb:
                GameManager.Current.runningState = RunningState.Normal;
                EventManager.Current.RaiseFeatureBombSelected();
                UpdateDisplay();
                break;
            default:
                break;
        }
    }

    public void UpdateDisplay(bool isReset = false)
    {
        int numBomb = AppDataManager.AppData.numBomb;
        Lbl.GetComponent<Text>().text = numBomb.ToString();
        // A zero count greys both the button and the label whatever the state.
        if (numBomb == 0)
        {
            Btn.GetComponent<UseThemeColor>().UpdateColor(ThemeColor.LightGray);
            Lbl.GetComponent<UseThemeColor>().UpdateColor(ThemeColor.LightGray);
        }
        else
        {
            if (!isReset && (GameManager.Current.runningState == RunningState.ChoosingBomb))
            {
                Btn.GetComponent<UseThemeColor>().UpdateColor(ThemeColor.Red);
            }
            else
            {
                Btn.GetComponent<UseThemeColor>().UpdateColor(ThemeColor.DarkGray);
            }
            Lbl.GetComponent<UseThemeColor>().UpdateColor(ThemeColor.Orange);
        }
    }
}
