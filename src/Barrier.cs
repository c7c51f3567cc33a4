/*
 * Plain data for one barrier: its data key, grid cell and numeric type.
 */
using UnityEngine;

public class Barrier {

    public string Key;
    public Vector2 Position;
    public int Type;
}
