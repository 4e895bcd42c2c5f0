using UnityEngine;

public static class GameObjectExtensions {

    /// <summary>
    /// Puts a view, a child of the canvas, at the canvas's centre.
    /// </summary>
    public static void CenterView(this GameObject gameObject) {
        gameObject.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// A block is one world unit wide at scale 1, so its world size is its world scale.
    /// </summary>
    public static Vector3 GetWorldSize(this GameObject gameObject) {
        return gameObject.transform.lossyScale;
    }
}
