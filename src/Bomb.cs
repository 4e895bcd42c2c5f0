/*
 * Lets the player steer a bomb over the grid and detonate it to clear the blocks beneath it. The
 * bomb only reacts while the game is Running and in the ChoosingBomb state. Update turns arrow
 * keys, Space, or touches into moves or a detonation; touches are read as taps or swipes depending
 * on the saved control scheme. TryMove steps the whole bomb one unit and undoes the step if any
 * child cell leaves the grid border, then UpdateDisplay tints each child by whether a grid block
 * sits under it. Explode collects those grid blocks, spends one stored bomb, hides the bomb and
 * raises the exploded event. The bomb-selected event either places the bomb on the player's center
 * block or hides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Bomb : MonoBehaviour
{
    /// <summary>
    /// World position recorded when a swipe starts (Began phase); the Ended branch subtracts it to
    /// get the swipe vector.
    /// </summary>
    private Vector3 startTouchPos;

    private void OnEnable()
    {
        // Subscribed only while enabled and removed in OnDisable, so a disabled bomb ignores the
        // selection toggle.
        EventManager.Current.OnFeatureBombSelected += OnFeatureBombSelectedHandler;
    }

    private void OnDisable()
    {
        EventManager.Current.OnFeatureBombSelected -= OnFeatureBombSelectedHandler;
    }

    private void Update()
    {
        // Do not continue if user is interacting some UI element
        var eventSystem = EventSystem.current;
        if (eventSystem.currentSelectedGameObject != null) return;

        // Make sure state is valid; otherwise, no processing should be done
        if ((GameManager.Current.state != GameState.Running) || (GameManager.Current.runningState != RunningState.ChoosingBomb)) return;

        var touchAdapter = this.GetTouchAdapter();
        // Keys are checked before touches in one else-if chain, so on a frame with both a key
        // press and a touch only the key is handled.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            TryMove(Vector3.left);
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            TryMove(Vector3.right);
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            TryMove(Vector3.up);
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            TryMove(Vector3.down);
        }
        else if (Input.GetKeyDown(KeyCode.Space))
        {
            Explode();
        }
        else if ((AppDataManager.AppData.controlScheme == ControlScheme.Taps) && touchAdapter.isTouched && (touchAdapter.phase == TouchPhase.Began))
        {
            // Taps scheme
            var worldPos = touchAdapter.worldPosition;
            var touchVector = worldPos - transform.position;
            // The centre zone scales with block size: for example, a ratio of 1.5 and a block
            // width of 1 gives a radius of 1.5, so a tap 1.2 units from the bomb explodes and a
            // tap 2 units away moves it.
            var rotateTouchRadius = GameManager.Current.player.rotateTouchRadiusBlockRatio * GameManager.Current.player.centerBlock.GetWorldSize().x;
            var touchVectorMagnitude = Vector3.Magnitude(touchVector);
            if (touchVectorMagnitude < rotateTouchRadius)
            {
                Explode();
            }
            else
            {
                var direction = GetDirectionFromTouchVector(touchVector);
                TryMove(direction);
            }
        }
        else if ((AppDataManager.AppData.controlScheme == ControlScheme.Swipes) && touchAdapter.isTouched && (touchAdapter.phase == TouchPhase.Began))
        {
            // Swipes scheme: initial touch
            startTouchPos = touchAdapter.worldPosition;
        }
        else if ((AppDataManager.AppData.controlScheme == ControlScheme.Swipes) && touchAdapter.isTouched && (touchAdapter.phase == TouchPhase.Ended))
        {
            // Swipes scheme: detect swipe to move
            var endTouchPos = touchAdapter.worldPosition;
            var touchVector = endTouchPos - startTouchPos;
            var touchVectorMagnitude = Vector3.Magnitude(touchVector);
            // A swipe shorter than this threshold, in world units, counts as a tap and detonates
            // instead of moving.
            if (touchVectorMagnitude < Settings.Current.swipeMagnitudeAsWorldRatio)
            {
                Explode();
            }
            else
            {
                var direction = GetDirectionFromTouchVector(touchVector);
                TryMove(direction);
            }
        }
    }

    public void TryMove(Vector3 direction)
    {
        transform.position += direction;

        // Check for out-of-bounds
        if (isOutOfBounds())
        {
            // Undo the step so the bomb stays fully inside the border; UpdateDisplay still runs in
            // both cases.
            transform.position += (direction * -1);
        }
        UpdateDisplay();
    }

    public void Explode()
    {
        // Gathers the grid's own Block under each bomb cell, not the bomb's children; empty cells
        // and non-Block occupants are skipped.
        var blocks = new List<Block>();
        foreach (Transform child in transform)
        {
            var pos = Grid.Current.roundVec2(child.position);
            var other = Grid.Current.getFromGrid(pos);
            if (other != null && other.GetComponent<Block>() != null)
            {
                blocks.Add(other.GetComponent<Block>());
            }
        }
        // Detonating over empty cells does nothing: the state stays ChoosingBomb and no bomb is
        // spent.
        if (blocks.Count == 0) return;

        // Leaving ChoosingBomb makes Update ignore further input, so a second detonation cannot
        // start during the blast.
        GameManager.Current.runningState = RunningState.Bombing;

        // Update bomb data
        --AppDataManager.AppData.numBomb;
        AppDataManager.Save();

        // Hide
        StartCoroutine(StartHide());

        // Send event to animate block destroy
        EventManager.Current.RaiseFeatureBombExploded(blocks);
    }

    /// <summary>
    /// Reactivates the object but scales every child to zero at once, without the hide animation.
    /// </summary>
    public void Reset()
    {
        gameObject.SetActive(true);
        Hide();
    }

    /// <summary>
    /// FeatureBombPanel sets runningState before raising the event, so ChoosingBomb here means the
    /// bomb was just selected; any other state means it was deselected.
    /// </summary>
    private void OnFeatureBombSelectedHandler(System.EventArgs e)
    {
        if (GameManager.Current.runningState == RunningState.ChoosingBomb)
        {
            transform.position = GameManager.Current.player.centerBlock.transform.position;
            StartCoroutine(StartAppear());
        }
        else
        {
            StartCoroutine(StartHide());
        }
    }

    private void Hide()
    {
        var blocks = getBlocks();
        foreach (var block in blocks)
        {
            block.transform.localScale = Vector3.zero;
        }
    }

    public IEnumerator StartHide()
    {
        var blocks = getBlocks();
        foreach (var block in blocks)
        {
            StartCoroutine(block.StartHide());
        }
        yield return null;
    }

    public IEnumerator StartAppear()
    {
        var blocks = getBlocks();
        foreach (var block in blocks)
        {
            StartCoroutine(block.StartAppear());
        }
        UpdateDisplay();
        yield return null;
    }

    /// <summary>
    /// Angles in [45,135) map to right, [135,225) to down, [225,315) to left, and anything else to
    /// up; e.g. 90 gives right and 320 gives up. The Vector2 becomes a Vector3 with z = 0 when
    /// passed to TryMove.
    /// </summary>
    private Vector2 GetDirectionFromTouchVector(Vector3 touchVector)
    {
        var degrees = touchVector.Degrees2D();
        if ((degrees >= 45.0f) && (degrees < 135.0f)) return Vector2.right;
        if ((degrees >= 135.0f) && (degrees < 225.0f)) return Vector2.down;
        if ((degrees >= 225.0f) && (degrees < 315.0f)) return Vector2.left;
        return Vector2.up;
    }

    /// <summary>
    /// Returns the Block component on each direct child of the bomb, in child order.
    /// </summary>
    private List<Block> getBlocks()
    {
        var blocks = new List<Block>();
        foreach (Transform child in transform)
        {
            blocks.Add(child.GetComponent<Block>());
        }
        return blocks;
    }

    /// <summary>
    /// A bomb cell over a grid Block is drawn in full red; over an empty cell it is drawn at 0.3
    /// strength.
    /// </summary>
    private void UpdateDisplay()
    {
        foreach (Transform child in transform)
        {
            var pos = Grid.Current.roundVec2(child.position);
            var other = Grid.Current.getFromGrid(pos);
            if (other == null || other.GetComponent<Block>() == null)
            {
                child.GetComponent<UseThemeColor>().UpdateColor(ThemeColor.Red, 0.3f);
            }
            else
            {
                child.GetComponent<UseThemeColor>().UpdateColor(ThemeColor.Red, 1.0f);
            }
        }
    }

    /// <summary>
    /// Returns true as soon as any child's rounded position lies outside the grid border.
    /// </summary>
    private bool isOutOfBounds()
    {
        foreach (Transform child in transform)
        {
            var pos = Grid.Current.roundVec2(child.position);
            if (!Grid.Current.insideBorder(pos))
            {
                return true;
            }
        }
        return false;
    }
}
