using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A falling shape. Its children are blocks at whole-cell offsets from its origin, the top-left
/// cell, spreading right and down.
/// </summary>
public class Group : MonoBehaviour {

    public bool hasPositionInit;

    private float timeSinceLastMove;

    void Update() {
        if (!hasPositionInit || GameManager.Current.state != GameState.Running || GameManager.Current.runningState != RunningState.Normal) {
            return;
        }

        timeSinceLastMove += GameManager.deltaTime;
        if (timeSinceLastMove < GameManager.Current.secondsBetweenBlockMove) {
            return;
        }
        timeSinceLastMove = 0f;

        // Moves first, then undoes the step when it is blocked; it tries again next time.
        transform.position += Vector3.down;
        if (isValidGridPos()) {
            updateGrid();
        }
        else {
            transform.position += Vector3.up;
        }
    }

    /// <summary>
    /// In game, the grid is checked before the first yield, since the Spawner reads
    /// hasPositionInit right after starting this. A group that cannot be placed ends the game.
    /// </summary>
    public IEnumerator InitPosition(Vector2 pos, bool isInGame) {
        transform.position = pos;

        if (isInGame) {
            if (isValidGridPos()) {
                updateGrid();
                hasPositionInit = true;
            }
            else {
                var blocksInTheWay = new List<Block>();
                foreach (Transform child in transform) {
                    Transform other = Grid.Current.getFromGrid(Grid.Current.roundVec2(child.position));
                    if (other != null && other.GetComponent<Block>() != null) {
                        blocksInTheWay.Add(other.GetComponent<Block>());
                    }
                }
                EventManager.Current.RaiseBeginGameOver(blocksInTheWay);
            }
        }

        foreach (Block block in GetComponentsInChildren<Block>()) {
            block.StartCoroutine(block.StartAppear());
        }

        yield return null;
    }

    /// <summary>
    /// Every block inside the board, on a free cell or one of this group's own.
    /// </summary>
    bool isValidGridPos() {
        foreach (Transform child in transform) {
            Vector2 v = Grid.Current.roundVec2(child.position);
            if (!Grid.Current.insideBorder(v)) {
                return false;
            }
            Transform other = Grid.Current.getFromGrid(v);
            if (other != null && other.parent != transform) {
                return false;
            }
        }
        return true;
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
        foreach (Transform child in transform) {
            Vector2 v = Grid.Current.roundVec2(child.position);
            Grid.Current.grid[(int)v.x, (int)v.y] = child;
        }
    }

    public int getNumBlocks() {
        return transform.childCount;
    }

    /// <summary>
    /// The blocks become the player's before the first yield, keeping their world positions and
    /// their cells in the grid. Their ripples run on the blocks themselves, since the emptied group
    /// is destroyed.
    /// </summary>
    public IEnumerator addBlocksToPlayer() {
        AnimationController anim = AnimationController.Current;
        Block[] blocks = GetComponentsInChildren<Block>();
        for (int i = 0; i < blocks.Length; i++) {
            blocks[i].transform.SetParent(GameManager.Current.player.transform, true);
            blocks[i].StartCoroutine(blocks[i].StartRipple(i * anim.blockAddToPlayerSubsequentDelayTimeSeconds));
        }
        Destroy(gameObject);
        yield return null;
    }

    public float calculateTimeToAddBlocks(int numBlocks) {
        AnimationController anim = AnimationController.Current;
        return (numBlocks - 1) * anim.blockAddToPlayerSubsequentDelayTimeSeconds + anim.blockAddToPlayerTimeSeconds;
    }

    /// <summary>
    /// The blocks' deletes run on the blocks, which leave the group at once.
    /// </summary>
    public IEnumerator StartDelete() {
        foreach (Block block in GetComponentsInChildren<Block>()) {
            block.StartCoroutine(block.StartDelete(false));
        }
        yield return null;
    }

    public void DestroyInSeconds(float seconds) {
        Destroy(gameObject, seconds);
    }

    public void Destroy() {
        Destroy(gameObject);
    }
}
