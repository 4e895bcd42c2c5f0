/*
 * Routes on-screen arrow and rotate presses to the player piece in the Normal state and to the
 * bomb in every other state, where the rotate button detonates instead. Show and Hide toggle the
 * panel and keep a visibility flag in step.
 */
using UnityEngine;

public class ButtonsPanelScript : MonoBehaviour
{
    /// <summary>
    /// Reflects the last Show or Hide call, not whether the object is actually active.
    /// </summary>
    private bool isVisible;

    public void Show()
    {
        gameObject.SetActive(true);
        this.isVisible = true;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        this.isVisible = false;
    }

    public bool IsVisible()
    {
        return this.isVisible;
    }

    public void BtnMoveUp_Click()
    {
        // Any state other than Normal, including Bombing, sends the move to the bomb.
        if (GameManager.Current.runningState == RunningState.Normal)
            GameManager.Current.player.TryMove(Vector3.up);
        else
            GameManager.Current.bomb.TryMove(Vector3.up);
    }

    public void BtnMoveRight_Click()
    {
        if (GameManager.Current.runningState == RunningState.Normal)
            GameManager.Current.player.TryMove(Vector3.right);
        else
            GameManager.Current.bomb.TryMove(Vector3.right);
    }

    public void BtnMoveDown_Click()
    {
        if (GameManager.Current.runningState == RunningState.Normal)
            GameManager.Current.player.TryMove(Vector3.down);
        else
            GameManager.Current.bomb.TryMove(Vector3.down);
    }

    public void BtnMoveLeft_Click()
    {
        if (GameManager.Current.runningState == RunningState.Normal)
            GameManager.Current.player.TryMove(Vector3.left);
        else
            GameManager.Current.bomb.TryMove(Vector3.left);
    }

    public void BtnRotate_Click()
    {
        // Outside Normal there is nothing to rotate, so this button detonates the bomb.
        if (GameManager.Current.runningState == RunningState.Normal)
            GameManager.Current.player.TryRotate();
        else
            GameManager.Current.bomb.Explode();
    }
}
