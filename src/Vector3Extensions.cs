using UnityEngine;

public static class Vector3Extensions {

    /// <summary>
    /// Angle in the x/y plane in [0, 360): 0 is up, 90 right, 180 down, 270 left.
    /// </summary>
    public static float Degrees2D(this Vector3 vector) {
        return (Mathf.Atan2(vector.x, vector.y) * Mathf.Rad2Deg + 360f) % 360f;
    }
}
