/*
 * Holds the animation timings, in seconds, and their easing curves, shared through the static
 * Current. Block and Group read these values while their coroutines run.
 */
using UnityEngine;

/// <summary>
/// Timings and curves of the game's animations.
/// </summary>
public class AnimationController : MonoBehaviour {

    public static AnimationController Current;

    public float placeholderBlockAppearTimeSeconds;
    public float placeholderBlockAppearTimeDelaySeconds;
    public AnimationCurve placeholderBlockAppearAnimCurve;

    public float placeholderBlockHideTimeSeconds;
    public float placeholderBlockHideTimeDelaySeconds;
    public AnimationCurve placeholderBlockHideAnimCurve;

    public float playerAppearTimeSeconds;
    public AnimationCurve playerAppearAnimCurve;

    public float blockAddToPlayerTimeSeconds;
    /// <summary>
    /// Each later block starts this much after the one before. Group.calculateTimeToAddBlocks gives
    /// (n - 1) × delay + blockAddToPlayerTimeSeconds, so four blocks at 0.02 and 0.1 take 0.16 s.
    /// </summary>
    public float blockAddToPlayerSubsequentDelayTimeSeconds;
    public float blockAddToPlayerScaleTo;
    public AnimationCurve blockAddToPlayerAnimCurve;

    public float blockChangeColorTimeSeconds;
    public AnimationCurve blockChangeColorAnimCurve;

    public float blockMoveTimeSeconds;
    public float blockMoveInitialDelayTimeSeconds;
    public float blockMoveSubsequentDelayTimeSeconds;
    public AnimationCurve blockMoveAnimCurve;

    public float layerBlockDeleteTimeSeconds;

    public float countToDurationSeconds;

    void Awake() {
        if (Current == null) {
            Current = this;
        }
    }
}
