/// <summary>
/// Labels a block position as valid, or as invalid for being out of bounds or for colliding with a
/// group.
/// </summary>
public enum BlockValidityStatus {
    Valid,
    InvalidOutOfBounds,
    InvalidCollisionWithGroup
}
