/*
 * Plain data for one ice block: key, anchor row/column, shape, direction, sprite index.
 */
using UnityEngine;

public class IceCream
{
    public string Key;
    public Vector2 Position;
    public int shape;
    public int direction;
    public int imgIndex;
}
