/// <summary>
/// Four named states, numbered zero to three; Normal is the default.
/// </summary>
public enum RunningState {
    Normal,
    ChoosingBomb,
    Bombing,
    DeletingLayers
}
