/// <summary>
/// The game's phases; Show prints the current one, and a Group moves only while it is Running.
/// </summary>
public enum GameState {
    Starting,
    Running,
    Ending,
    Ended
}
