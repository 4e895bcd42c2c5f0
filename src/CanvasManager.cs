/*
 * Runs the UI canvas. Init scans the canvas's direct children, sorts those tagged RootView and
 * ModalView into two lists, gives each view this manager and leaves it hidden. Start then shows
 * the configured initial view. Other code opens views and modals by GameObject name through
 * ShowView, ShowModal and ShowPromptModal, and closes groups of them through HideRootViews and
 * HideModalViews. A completed purchase raised through EventManager opens the prompt dialog.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CanvasManager : MonoBehaviour {

	/// <summary>
	/// Set by the first instance's Awake; later instances leave it unchanged.
	/// </summary>
	public static CanvasManager Current;

	public GameObject canvas;
	public GameObject initialView;
	public GameObject adContainer;

	public GameObject homeView;

	public GameObject currentView; // root view that is currently shown
	public GameObject currentModalView;	// modal view that is currently blocking from input

	private List<GameObject> allRootViews;	// list of all rootViews
	private List<GameObject> allModalViews;	// list of all modal views

	void Awake(){
		if (Current == null) {
			Current = this;
		}
	}

	void Start () {
		Init ();
		initialView.GetComponent<BaseView> ().Show ();
	}
	
	private void OnEnable() {
		// Removed again in OnDisable, so a disabled manager shows no purchase prompt.
		EventManager.Current.OnAfterPurchaseComplete += OnAfterPurchaseCompleteHandler;
	}

	private void OnDisable() {
		EventManager.Current.OnAfterPurchaseComplete -= OnAfterPurchaseCompleteHandler;
	}

	private void OnAfterPurchaseCompleteHandler(PurchaseCompleteEventArgs e) {
		ShowPromptModal ("PURCHASE COMPLETE", "Thank you for your purchase\n", null);
	}

	public void Init() {
		allRootViews = new List<GameObject> ();
		allModalViews = new List<GameObject> ();

		// Only direct children are scanned and untagged ones are skipped; each tagged child must
		// carry a BaseView or BaseModalView component, or the lookups below return null.
		foreach (Transform child in canvas.transform) {
			if (child.tag == "RootView") {
				allRootViews.Add(child.gameObject);
				child.gameObject.GetComponent<BaseView>().InitWithCanvas(this);
				child.gameObject.GetComponent<BaseView> ().SetInactive ();
			} else if (child.tag == "ModalView") {
				allModalViews.Add (child.gameObject);
				child.gameObject.GetComponent<BaseModalView> ().InitWithCanvas (this);
			}
		}
		// Runs after the loop, so every modal found is known and each active one gets hidden.
		HideModalViews ();
		UpdateAdsView ();
	}

	public void ShowView(string name) {
		// Needs Init to have run first; First throws InvalidOperationException when no root view
		// has this name.
		GameObject view = allRootViews.First (x => x.name == name);
		view.GetComponent<BaseView> ().Show ();
	}

	public void ShowModal(string name, BaseModalView.BaseModalViewCallback callback) {
		GameObject view = allModalViews.First (x => x.name == name);
		view.GetComponent<BaseModalView> ().Show(callback);
	}

	public void ShowPromptModal(string title, string message, BaseModalView.BaseModalViewCallback callback = null) {
		// Needs a modal named PromptDialog with a PromptDialogScript; its text is set before Show
		// so it opens with the new title and message.
		GameObject view = allModalViews.First(x => x.name == "PromptDialog");
		view.GetComponent<PromptDialogScript> ().SetText (title, message);
		view.GetComponent<PromptDialogScript> ().Show (callback);
	}
	
	public void GoHome() {
		homeView.GetComponent<BaseView> ().Show ();
	}

	public void MainMenuView_ViewAltaVan() {
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example%20Developer&hl=en");
	}

	public Vector2 GetAdContainerSize() {
		if (AppDataManager.AppData.hasRemovedAds == 1) {
			return new Vector2(0.0f, 0.0f);
		}

		float width = Screen.width;

		RectTransform rt = adContainer.GetComponent<RectTransform> ();
		// The container's share of its parent's height is scaled to screen pixels; e.g. 100 of
		// 1920 units on a 2400-pixel screen gives 125.
		float canvasHeightFactor = rt.rect.height / rt.parent.GetComponent<RectTransform> ().rect.height;
		float canvasHeight = canvasHeightFactor * Screen.height;

		Vector2 size = new Vector2(width, canvasHeight);

		return size;
	}

	public void UpdateAdsView() {

	}

	public void HideRootViews(GameObject excludeGO=null) {
		foreach (GameObject go in allRootViews) {
			// Views are matched against the exclusion by name, not by reference, and inactive ones
			// are skipped.
			if (go.activeSelf && (excludeGO == null || excludeGO.name != go.name)) {
				// When GameView is the excluded view, MainMenuView is set inactive instead of
				// going through Hide.
				if (excludeGO != null && excludeGO.name == "GameView" && go.name == "MainMenuView") {
					go.GetComponent<BaseView> ().SetInactive ();
				} else {
					go.GetComponent<BaseView> ().Hide ();
				}
			}
		}
	}

	public void HideModalViews(GameObject excludeGO=null) {
		foreach (GameObject go in allModalViews) {
			if (go.activeSelf && (excludeGO == null || excludeGO.name != go.name)) {
				go.GetComponent<BaseModalView> ().Hide ();
			}
		}
	}

}
