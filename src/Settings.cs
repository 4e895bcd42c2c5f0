/*
 * Holds tuning values, sprites and store links set in the inspector, and publishes the first
 * instance to run Awake as the static Current; a later instance leaves Current unchanged and
 * remains in the scene.
 */
using UnityEngine;

public class Settings : MonoBehaviour
{
    public static Settings Current;

    public float swipeMagnitudeAsWorldRatio;

    public int numStartWithChangeNext;
    public int numStartWithBomb;

    public int maxLevel;
    public float secondsBetweenLevelChange;

    public int pointsForBlock;
    public int pointsForCutOffBlock;

    public float minSecondsBetweenBlockMove;
    public float maxSecondsBetweenBlockMove;

    public Sprite spriteMoon;
    public Sprite spriteSun;

    public string appStoreLink;
    public string googlePlayLink;

    void Awake()
    {
        if (Current == null)
        {
            Current = this;
        }
    }
}
