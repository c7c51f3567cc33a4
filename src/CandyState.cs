/// <summary>
/// Life stages of a candy piece, from idle through moving to removal.
/// </summary>
public enum CandyState
{
    IDLE,
    MOVE,
    MOVING,
    REMOVE,
    REMOVING,
    REMOVEEND,
    WAIT
}
