/// <summary>
/// A plain pair of integer width and height values.
/// </summary>
public class VisibleSize
{
    public int width;
    public int height;
}
