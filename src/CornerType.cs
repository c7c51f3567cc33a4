/// <summary>
/// Corner kind: Line, OutSide or InSide.
/// </summary>
public enum CornerType
{
    Line,
    OutSide,
    InSide
}
