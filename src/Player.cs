/*
 * Controls the player's piece. Each frame it reads keyboard or touch input and turns it into a
 * one-cell move or a 90-degree clockwise turn, keeping its child blocks registered in
 * Grid.Current.grid. A move or turn is applied first, then checked with getBlockValidity, and
 * either committed with updateGrid or undone. Hitting a group starts coroutines that attach the
 * group's blocks and renumber the rings around the player, then clear full layers or spawn the
 * next group after the attach time.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class Player : MonoBehaviour {

    /// <summary>
    /// Tap radius in units of the center block's world width; taps closer than this to the player's
    /// position rotate.
    /// </summary>
    public float rotateTouchRadiusBlockRatio;

    public GameObject centerBlock;

    /// <summary>
    /// World position where the current swipe began. It is set when a touch begins and read when
    /// the touch ends.
    /// </summary>
    private Vector3 startTouchPos;

    // Use this for initialization
    void Start() {
        centerBlock = transform.GetChild(0).gameObject;
    }

    void Update() {

        EventSystem eventSystem = EventSystem.current;

        if (eventSystem.currentSelectedGameObject != null) {
            return;
        }

        if (GameManager.Current.state != GameState.Running) {
            return;
        }

        if (GameManager.Current.runningState != RunningState.Normal) {
            return;
        }

        var t = this.GetTouchAdapter();

        // Need to calculate movement

        if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            TryMove(Vector3.left);
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow)) {
            TryMove(Vector3.right);
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow)) {
            TryMove(Vector3.up);
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow)) {
            TryMove(Vector3.down);
        }
        else if (Input.GetKeyDown(KeyCode.Space)) {
            TryRotate();
        }
        // regular taps so tapping in the middle will
        else if (
          AppDataManager.AppData.controlScheme == ControlScheme.Taps
          && t.isTouched
          && t.phase == TouchPhase.Began
        ) {
            // img, location of touch
            Vector3 touchPos = t.worldPosition;
            Vector3 touchVector = touchPos - transform.position;
            // With a ratio of 1.5 and a center block 1 unit wide, a tap within 1.5 units rotates,
            // and any farther tap moves in the tap's direction.
            float radius = rotateTouchRadiusBlockRatio * GameObjectExtensions.GetWorldSize(centerBlock).x;
            float touchMagnitude = Vector3.Magnitude(touchVector);
            if (touchMagnitude < radius) {
                // Try Rotation
                TryRotate();
            }
            else {
                Vector2 d = GetDirectionFromTouchVector(touchVector);
                TryMove(d);
            }
        }
        else if (
            AppDataManager.AppData.controlScheme == ControlScheme.Swipes
            && t.isTouched
            && t.phase == TouchPhase.Began
        ) {
            startTouchPos = t.worldPosition;
        }
        else if (
            AppDataManager.AppData.controlScheme == ControlScheme.Swipes
            && t.isTouched
            && t.phase == TouchPhase.Ended
        ) {
            // User is attempting a gesture - work out direction and magnitude of gesture
            Vector3 endTouchPos = t.worldPosition;

            Vector3 touchVector = endTouchPos - startTouchPos;
            float touchMagnitude = Vector3.Magnitude(touchVector);

            // The threshold is compared directly with the world-space swipe length: with 0.5, a
            // drag of 0.3 units counts as a tap and rotates.
            if (touchMagnitude < Settings.Current.swipeMagnitudeAsWorldRatio) {
                TryRotate();
            }
            else {
                Vector2 d = GetDirectionFromTouchVector(touchVector);
                TryMove(d);
            }

        }

    }

    public void TryMove(Vector3 direction) {
        // Moves first and checks afterwards; the grid is rewritten only when the new position is
        // valid.
        transform.position += direction;

        BlockValidity blockValidity = getBlockValidity();

        if (blockValidity.status == BlockValidityStatus.Valid) {
            // Update in grid logic
            updateGrid();

        }
        else {

            // undo move
            transform.position += direction * -1;

            // The position is already restored here, so the coroutines below see the player at its
            // last valid cell.
            if (blockValidity.status == BlockValidityStatus.InvalidCollisionWithGroup) {

                Group group = blockValidity.groupTransform.GetComponent<Group>();

                // Counted before addBlocksToPlayer starts. calculateTimeToAddBlocks turns the
                // count into the delay handed to the clear or spawn coroutine.
                int numBlocks = group.getNumBlocks();

                StartCoroutine(group.addBlocksToPlayer());

                // Update the layer numbers (for score multipliers etc.)
                StartCoroutine(updateBlockLayerNumbers());

                float timeToAddBlocks = group.calculateTimeToAddBlocks(numBlocks);

                // Exactly one follow-up runs: clearing full layers or spawning the next group,
                // each delayed by the attach time.
                if (Grid.Current.hasFullLayers()) {
                    StartCoroutine(Grid.Current.deleteFullLayers(timeToAddBlocks));
                }
                else {
                    Spawner spawner = GameManager.Current.spawner;
                    StartCoroutine(spawner.SpawnNext(timeToAddBlocks));
                }
            }
        }
    }

    public void TryRotate() {
        // Rotates -90 degrees about Z, which is clockwise. It turns back by +90 if any block lands
        // out of bounds or on another group.
        transform.Rotate(0, 0, -90);
        BlockValidity blockValidity = getBlockValidity();
        if (blockValidity.status == BlockValidityStatus.Valid) {
            updateGrid();
        }
        else {
            transform.Rotate(0, 0, 90);
        }
    }

    /// <summary>
    /// Destroys every Block under the player, then re-registers the remaining children in the grid
    /// one second later via Invoke.
    /// </summary>
    public void Reset() {
        transform.rotation = Quaternion.identity;
        Block[] blocks = GetComponentsInChildren<Block>();
        foreach (var b in blocks) {
            Destroy(b.gameObject);
        }
        gameObject.SetActive(true);
        Invoke("updateGrid", 1f);
    }

    public IEnumerator StartAppear() {

        // Starts on the placeholder cell at half the width and height, using integer division; a
        // 9x9 grid gives cell [4,4].
        var middleBlock = Grid.Current.placeholderGrid[Grid.Current.w / 2, Grid.Current.h / 2].transform;
        this.transform.position = middleBlock.position;

        AnimationController anim = AnimationController.Current;

        float timer = 0f;
        while (timer <= AnimationController.Current.playerAppearTimeSeconds) {
            
            // Scale up
            transform.localScale = Vector3.Lerp(
                Vector3.zero,
                Vector3.one,
                anim.playerAppearAnimCurve.Evaluate(timer / anim.playerAppearTimeSeconds)
            );

            timer += GameManager.deltaTime;

            yield return null;
        }

        transform.localScale = Vector3.one;
    }

    public IEnumerator StartEndGame() {
        AnimationController anim = AnimationController.Current;

        float timer = 0f;
        while (timer <= AnimationController.Current.playerAppearTimeSeconds) {

            // Scale down
            transform.localScale = Vector3.Lerp(
                Vector3.one,
                Vector3.zero,
                anim.playerAppearAnimCurve.Evaluate(timer / anim.playerAppearTimeSeconds)
            );

            timer += GameManager.deltaTime;

            yield return null;
        }

        transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Returns max+min of the children's rounded local X and Y, which is twice the center of their
    /// bounding box. Children spanning x 0..2 and y 0..1 give (2,1).
    /// </summary>
    Vector2 GetAnchor() {
        int maxY = -1, minX = -1, minY = -1, maxX = -1;
        foreach (Transform t in transform) {
            Vector2 v = Grid.Current.roundVec2(t.localPosition);

            if (minX == -1 || v.x < minX) minX = (int)v.x;
            if (minY == -1 || v.y < minY) minY = (int)v.y;
            if (maxX == -1 || v.x > maxX) maxX = (int)v.x;
            if (maxY == -1 || v.y > maxY) maxY = (int)v.y;
        }

        return new Vector2(maxX + minX, maxY + minY);
    }

    Vector2 GetDirectionFromTouchVector(Vector3 touchVector) {

        float angle = Vector3Extensions.Degrees2D(touchVector);

        // Positive X
        if (angle >= 45f && angle < 135f) {
            return Vector2.right;
        }
        else if (angle >= 135f && angle < 225f) {
            return Vector2.down;
        }
        else if (angle >= 225f && angle < 315f) {
            return Vector2.left;
        }
        // <= 45f || > 315f
        else {
            return Vector2.up;
        }
    }

    /// <summary>
    /// Stops at the first block that fails. For that block, being out of bounds is checked before
    /// collision. A collision records the parent transform of the grid entry that was hit.
    /// </summary>
    BlockValidity getBlockValidity() {
        BlockValidity blockValidity = new BlockValidity();
        foreach (Transform t in transform) {
            Vector2 v = Grid.Current.roundVec2(t.position);
            if (!isBlockInsideBorder(v)) {
                blockValidity.status = BlockValidityStatus.InvalidOutOfBounds;
                break;
            }
            else if (isBlockCollided(v)) {
                blockValidity.status = BlockValidityStatus.InvalidCollisionWithGroup;
                blockValidity.groupTransform = getCollidedBlockTransform(v).parent;
                break;
            }
        }
        return blockValidity;
    }

    bool isBlockInsideBorder(Vector2 v) {
        return Grid.Current.insideBorder(v);
    }

    bool isBlockCollided(Vector2 v) {
        Transform t = getCollidedBlockTransform(v);
        // Cells holding the player's own children do not count, because updateGrid stores those in
        // the grid too.
        if (t != null && t.parent != transform) {
            return true;
        }
        else {
            return false;
        }
    }

    Transform getCollidedBlockTransform(Vector2 pos) {
        return Grid.Current.getFromGrid(pos);
    }

    /// <summary>
    /// Walks outward rings n = 1, 2, ... around the player's position and starts ChangeLayer(n) on
    /// each Block found. It stops at the first ring with no blocks or if any step throws. The whole
    /// walk finishes in the first frame; the trailing yield only makes the method a coroutine.
    /// </summary>
    public IEnumerator updateBlockLayerNumbers() {

        for (int n = 1; n < Grid.Current.w; n++) {

            Transform[] layer = Grid.Current.getLayer(transform.position, n, true);

            try {

                if (!layer.Any(t => t != null)) {
                    break;
                }

                foreach (Transform t in layer) {
                    if (t == null) {
                        continue;
                    }
                    Block b = t.GetComponent<Block>();
                    if (b != null) {
                        StartCoroutine(b.ChangeLayer(n));
                    }

                }
            }
            catch (Exception) {
                break;
            }
        }

        yield return null;
    }

    public void updateGrid() {
        // First remove children from the grid
        for (int y = 0; y < Grid.Current.h; y++) {
            for (int x = 0; x < Grid.Current.w; x++) {
                if (Grid.Current.grid[x, y] != null && Grid.Current.grid[x, y].parent == transform) {
                    Grid.Current.grid[x, y] = null;
                }
            }
        }

        // Update the grid with new locations
        foreach (Transform t in transform) {
            Vector2 pos = Grid.Current.roundVec2(t.position);
            // Rounded world positions index the grid directly, so each child must sit inside the
            // border. TryMove and TryRotate check this with getBlockValidity before calling here.
            Grid.Current.grid[(int)pos.x, (int)pos.y] = t;
        }
    }

}
