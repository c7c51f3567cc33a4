/// <summary>
/// Corner variant tag with two values, A and B.
/// </summary>
public enum CornerABType
{
    A,
    B
}
