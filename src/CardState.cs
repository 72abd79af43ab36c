/// <summary>
/// Six card states: face down or face up, flipping either way, moving to the bin, or in the bin.
/// </summary>
public enum CardState
{
    FaceDown,
    FlippingDown,
    FaceUp,
    FlippingUp,
    MovingBin,
    InBin,
}
