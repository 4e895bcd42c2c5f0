/*
 * Base for full-screen views: InitWithCanvas stores the canvas manager, disables the root Image
 * and centers the object; Show hides the other root views, marks this one current, activates it
 * and raises a view-changed event with the object's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseView : MonoBehaviour
{
    protected CanvasManager canvasManager;

    public virtual void Update()
    {
        // Escape is also what Unity reports for the Android back button, so each view gets
        // OnBackPressed from either.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackPressed();
        }
    }

    public virtual void OnBackPressed()
    {
    }

    public void InitWithCanvas(CanvasManager canvasManager)
    {
        this.canvasManager = canvasManager;
        GetComponent<Image>().enabled = false;
        gameObject.CenterView();
        AfterInit();
    }

    protected virtual void AfterInit()
    {
    }

    public virtual void Show()
    {
        canvasManager.HideRootViews(gameObject);
        canvasManager.currentView = gameObject;
        gameObject.SetActive(true);

        EventManager.Current.RaiseViewChanged(gameObject.name);
    }

    public virtual void Hide()
    {
        if (gameObject.activeSelf)
        {
            SetInactive();
        }
    }

    public void SetInactive()
    {
        gameObject.SetActive(false);
    }
}
