/// <summary>
/// Taps comes first: ChooseControlSchemeScript wraps over the values starting from it.
/// </summary>
public enum ControlScheme {
    Taps,
    Swipes
}
