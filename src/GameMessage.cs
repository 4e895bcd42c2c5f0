/*
 * Floating game message. It is placed on the canvas at the point where a world position appears on
 * screen, drifts downward, and fades its background image to half alpha over timeToLive. It then
 * plays a hide animation and destroys itself half a second later. Awake caches the "Text" child
 * that InitWithMessage writes into.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMessage : MonoBehaviour
{
    public float timeToLive;
    private Transform textControl;

    private void Awake()
    { 
        // Must run before InitWithMessage, which reads this child's Text component.
        this.textControl = transform.Find("Text");
    }

    public void InitWithMessage(Vector3 worldPos, string message)
    {
        var pos = WorldToCanvas(worldPos);
        transform.localPosition = pos;

        var txt = this.textControl.GetComponent<Text>();
        txt.text = message;

        float scale = 1;
        transform.localScale = new Vector3(scale, scale, scale);
        gameObject.GetComponent<Image>().CrossFadeAlpha(0.5f, timeToLive, true);

        //To trigger the disappearing animation
        Invoke("StartDestroy", timeToLive);
    }

    private void Update()
    {
        // Drifts 20 world units per second downward, scaled by the game's own delta time.
        transform.position -= new Vector3(0, 20*GameManager.deltaTime, 0);
    }

    private void StartDestroy()
    {
        GetComponent<Animator>().Play("GameViewGameMessageHide");
        // The 0.5 second delay lets the hide animation play before the object is removed.
        Invoke("Destroy", 0.5f);
    }

    private void Destroy()
    {
        Destroy(gameObject);
    }

    private Vector2 WorldToCanvas(Vector3 world_position, Camera camera = null)
    {
        if (camera == null)
        {
            camera = Camera.main;
        }
            
        // Viewport coordinates run from 0 to 1 and are shifted to be relative to the canvas
        // centre; e.g. viewport (0.75, 0.5) on an 800x600 canvas gives (600 - 400, 300 - 300) =
        // (200, 0).
        var viewport_position = camera.WorldToViewportPoint(world_position);
        var canvasRect = CanvasManager.Current.canvas.GetComponent<RectTransform>();

        //Some Math Equations used to determine the location
        return new Vector2(
        ((viewport_position.x * canvasRect.sizeDelta.x) - (canvasRect.sizeDelta.x * 0.5f)),
        ((viewport_position.y * canvasRect.sizeDelta.y) - (canvasRect.sizeDelta.y * 0.5f)));
    }
}
