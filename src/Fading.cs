/*
 * Fades this object's CanvasGroup alpha in or out over fadeTime, one step per frame, using
 * coroutines. Fade-in finishes by setting alpha to exactly 1; fade-out finishes by deactivating
 * the object and never sets alpha to 0.
 */
using UnityEngine;

public class Fading : MonoBehaviour
{
    public float fadeTime;

    public void BeginFadeIn()
    {
        StartCoroutine(FadeIn(fadeTime));
    }

    public void BeginFadeOut()
    {
        StartCoroutine(FadeOut(fadeTime));
    }

    private System.Collections.IEnumerator FadeIn(float time)
    {
        float elapsedTime = 0;
        // If time is zero or less the loop never runs, so fade-in jumps straight to full alpha and
        // fade-out deactivates at once.
        while (elapsedTime < time)
        {
            GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0f, 1f, (elapsedTime / time));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        GetComponent<CanvasGroup>().alpha = 1f;
    }

    private System.Collections.IEnumerator FadeOut(float time)
    {
        float elapsedTime = 0;
        while (elapsedTime < time)
        {
            GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1f, 0f, (elapsedTime / time));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        gameObject.SetActive(false);
    }
}
