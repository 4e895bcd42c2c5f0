/*
 * Base for pop-up panels: InitWithCanvas must run first, since Show and Hide use the stored canvas
 * manager; Show registers this object as the current modal, and Hide clears it, then runs the
 * callback that Show stored.
 */
using UnityEngine;

public class BaseModalView : MonoBehaviour
{
    CanvasManager canvasManager;
    BaseModalViewCallback callback;

    public delegate void BaseModalViewCallback();

    public void InitWithCanvas(CanvasManager canvasManager)
    {
        this.canvasManager = canvasManager;
        gameObject.CenterView();
        AfterInit();
    }

    protected virtual void AfterInit()
    {
    }

    public virtual void Show(BaseModalViewCallback callback)
    {
        this.callback = callback;
        canvasManager.currentModalView = gameObject;
        // AfterShow runs before activation, so subclasses can refresh content while the panel is
        // still hidden.
        AfterShow();
        gameObject.SetActive(true);
    }

    public virtual void AfterShow()
    {
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
        canvasManager.currentModalView = null;
        if (callback != null)
        {
            callback();
        }
    }
}
