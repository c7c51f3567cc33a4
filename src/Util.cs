/*
 * Static helpers for clock readings in seconds, milliseconds and local day strings, and for
 * loading a sprite from Resources.
 */
using UnityEngine;
using System;

public class Util
{
    //当前时间（秒）
    public static int GetNowTime()
    {
        return (int)DateTimeOffset.Now.ToUnixTimeSeconds();
    }

    public static string GetNowTime_Day()
    {
        return DateTime.Now.ToString("yyyyMMdd");
    }

    //毫秒, only differences are used
    public static int GetNowTime_fff()
    {
        return (int)(Time.time * 1000f);
    }

    public static string getInterNetTime()
    {
        return GetNowTime_Day();
    }

    /// <summary>
    /// width and height are not used.
    /// </summary>
    public static Sprite GetResourcesSprite(string path, int width, int height)
    {
        return Resources.Load<Sprite>(path);
    }
}
