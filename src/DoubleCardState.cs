/// <summary>
/// Five states of a double card: Init, InPlace, MovingToSide, OnSide and Dragging.
/// </summary>
public enum DoubleCardState
{
    Init,
    InPlace,
    MovingToSide,
    OnSide,
    Dragging
}
