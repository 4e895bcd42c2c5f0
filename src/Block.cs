using System.Collections;
using UnityEngine;

/// <summary>
/// A block of a group, of the player or of the bomb cursor; appears, hides and ripples as a
/// placeholder does.
/// </summary>
public class Block : PlaceholderBlock {

    public int currentLayer; // ring around the player, 1 being the ring next to its centre
    public int value;
    public bool isDestroying;

    void Start() {
        value = Settings.Current.pointsForBlock;
    }

    /// <summary>
    /// Rings go round the five block colours, the first ring red; a block with no ring number (0) takes the first.
    /// </summary>
    public ThemeColor GetLayerColor() {
        ThemeColor[] colors = { ThemeColor.Red, ThemeColor.Green, ThemeColor.Blue, ThemeColor.Yellow, ThemeColor.Orange };
        return colors[System.Math.Max(currentLayer - 1, 0) % colors.Length];
    }

    /// <summary>
    /// Not an iterator, so currentLayer is set as soon as it is called; the returned coroutine
    /// eases the colour to the ring's colour.
    /// </summary>
    public IEnumerator ChangeLayer(int layer) {
        currentLayer = layer;
        return GetComponent<UseThemeColor>().ChangeColor(GetLayerColor());
    }

    public IEnumerator MoveBy(Vector2 by, float delay) {
        yield return new WaitForSeconds(delay);

        AnimationController anim = AnimationController.Current;
        Vector3 start = transform.position;
        Vector3 end = start + (Vector3)by;

        float timer = 0f;
        while (timer <= anim.blockMoveTimeSeconds) {
            transform.position = Vector3.Lerp(start, end, anim.blockMoveAnimCurve.Evaluate(timer / anim.blockMoveTimeSeconds));
            timer += GameManager.deltaTime;
            yield return null;
        }

        transform.position = end;
    }

    /// <summary>
    /// Leaves the grid (when asked) and its parent at once, then shrinks away and is destroyed.
    /// </summary>
    public IEnumerator StartDelete(bool removeFromGrid) {
        isDestroying = true;
        if (removeFromGrid) {
            Grid.Current.removeBlockAt(transform.position);
        }
        transform.SetParent(null, true);

        AnimationController anim = AnimationController.Current;
        Vector3 startScale = transform.localScale;

        float timer = 0f;
        // Like hiding, it runs on Time.deltaTime, so it also ends after the game is over.
        while (timer <= anim.layerBlockDeleteTimeSeconds) {
            transform.localScale = Vector3.Lerp(startScale, Vector3.zero, timer / anim.layerBlockDeleteTimeSeconds);
            timer += Time.deltaTime;
            yield return null;
        }

        Destroy(gameObject);
    }

    public IEnumerator StartDeleteCutOff() {
        return StartDelete(true);
    }
}
