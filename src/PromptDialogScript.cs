/*
 * Modal dialog whose title and message are set through SetText. The close button plays the click
 * sound and hides the dialog through BaseModalView.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromptDialogScript : BaseModalView {
    #region UI

    public GameObject title;
    public GameObject message;

    #endregion


    public void SetText(string title, string message) {
        this.title.GetComponent<Text>().text = title;
        this.message.GetComponent<Text>().text = message;
    }

    public void BtnClose_Click() {
        AudioManager.Current.PlaySfx(AudioManager.Current.sfxButtonClick);
        this.Hide();
    }

}
