/// <summary>
/// Kinds of board object that a Sprite_cow target slot can count.
/// </summary>
public enum ObjType
{
    CANDY,
    BARRIER,
    TOP,
    ICE
}
