/*
 * Plain data for one belt: its key and its grid cell.
 */
using UnityEngine;

public class Belt  {
    public string Key;
    public Vector2 Position;

}
