/// <summary>
/// Direction a corner faces: left, top, right or bottom.
/// </summary>
public enum CornerDirectionType
{
    Left,
    Top,
    Right,
    Bot
}
