/// <summary>
/// An enum with no named members, so its default is plain zero.
/// </summary>
public enum SessionType {
}
