/// <summary>
/// Plain data record holding a cell's key, row/column position and effect text.
/// </summary>
public class Cell
{
    public string Key;
    public UnityEngine.Vector2 Position;
    public string Effect;

}
