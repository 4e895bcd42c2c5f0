/*
 * Result of checking the player's position: a status, plus the hit group's transform on a
 * collision.
 */
using UnityEngine;

public class BlockValidity {
    public BlockValidity() {
        status = BlockValidityStatus.Valid;
    }

    public BlockValidityStatus status;
    public Transform groupTransform;
}
