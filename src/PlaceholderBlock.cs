/*
 * Coroutines that animate a placeholder block's scale: growing in from zero, rippling toward an
 * enlarged size, and shrinking back to zero. Each one steps a timer by the frame delta, passes
 * timer/duration through an AnimationController curve and lerps the scale. After the loop it sets
 * the end scale exactly. Appear and ripple advance by GameManager.deltaTime, while hide uses
 * Time.deltaTime.
 */
using System.Collections;
using UnityEngine;

public class PlaceholderBlock : MonoBehaviour {
    public IEnumerator StartAppear() {

        AnimationController anim = AnimationController.Current;

        float timer = 0f;

        // The timer is checked before each sample, so the curve input stays within 0..1. With a
        // 0.3 s duration and 0.1 s frames it samples 0, 0.33, 0.67 and 1.
        while (timer <= AnimationController.Current.placeholderBlockAppearTimeSeconds) {

            // Scale up
            transform.localScale = Vector3.Lerp(
                Vector3.zero,
                Vector3.one,
                anim.placeholderBlockAppearAnimCurve.Evaluate(timer / anim.placeholderBlockAppearTimeSeconds)
            );

            timer += GameManager.deltaTime;

            yield return null;
        }

        transform.localScale = Vector3.one;
    }

    public IEnumerator StartRipple(float initialDelay) {
        AnimationController anim = AnimationController.Current;
        yield return new WaitForSeconds(initialDelay);
        float timer = 0f;

        Vector3 normalScale = Vector3.one;
        // Z stays at 1, so only the 2D footprint grows.
        Vector3 rippleScale = new Vector3(anim.blockAddToPlayerScaleTo, anim.blockAddToPlayerScaleTo, 1f);
        // Animate the blocks scaling up and down as they enter the player
        while (timer <= AnimationController.Current.blockAddToPlayerTimeSeconds) {

            // Stops early if the block has been destroyed during the wait or between frames.
            if (transform == null) {
                // weird sometimes happens with the android
                yield break;
            }

            // Scale towards the ripple size
            transform.localScale = Vector3.Lerp(
                normalScale,
                rippleScale,
                anim.blockAddToPlayerAnimCurve.Evaluate(timer / anim.blockAddToPlayerTimeSeconds)
            );

            timer += GameManager.deltaTime;
            yield return null;

        }

        // Restores normal scale once the ripple has run.
        transform.localScale = normalScale;
    }


    public IEnumerator StartHide() {
        AnimationController anim = AnimationController.Current;

        float timer = 0f;

        while (timer <= AnimationController.Current.placeholderBlockHideTimeSeconds) {

            // Scale down
            transform.localScale = Vector3.Lerp(
                Vector3.one,
                Vector3.zero,
                anim.placeholderBlockHideAnimCurve.Evaluate(timer / anim.placeholderBlockHideTimeSeconds)
            );

            timer += Time.deltaTime;

            yield return null;
        }

        transform.localScale = Vector3.zero;
    }
}
