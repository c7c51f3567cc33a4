/// <summary>
/// Button click style: NONE gets the press squash; STATIC does not.
/// </summary>
public enum BtnType
{
    NONE,
    STATIC,
}
