using UnityEngine;

/// <summary>
/// The first touch of this frame, its position in world space.
/// </summary>
public class TouchAdapter {
    public bool isTouched;
    public TouchPhase phase;
    public Vector3 worldPosition;
}

public static class TouchAdapterExtensions {

    public static TouchAdapter GetTouchAdapter(this MonoBehaviour behaviour) {
        TouchAdapter touchAdapter = new TouchAdapter();
        touchAdapter.isTouched = Input.touchCount > 0;
        if (touchAdapter.isTouched) {
            Touch touch = Input.GetTouch(0);
            touchAdapter.phase = touch.phase;
            // The camera's z is dropped so distances to the board stay in its plane.
            Vector3 worldPosition = Camera.main.ScreenToWorldPoint(touch.position);
            touchAdapter.worldPosition = new Vector3(worldPosition.x, worldPosition.y, 0f);
        }
        return touchAdapter;
    }
}
