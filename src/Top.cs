/*
 * Plain data record with a key, a Vector2 position and an effect string.
 */
using UnityEngine;

public class Top
{
    public string Key;
    public Vector2 Position;
    public string Effect;
}
