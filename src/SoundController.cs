/*
 * Plays named sounds when DataManager's sound switch is on and saves the switch as DB_SoundSwitch
 * 1 or 0; play adds a minimum gap per name.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController Sound;
    private Dictionary<string, float> lastPlay = new Dictionary<string, float>();

    private void Awake()
    {
        Sound = this;
    }

    public void playNow(string name)
    {
        if (Singleton<DataManager>.Instance.SoundSwitch)
        {
            Debug.Log("sound " + name);
        }
    }

    public void play(string name, int intervalMs)
    {
        float last;
        // Time.time is in seconds, so the gap is scaled to ms: last 2.00 s, now 2.05 s and
        // interval 100 give 50 < 100, so the call is skipped. The first call for a name always
        // plays.
        if (lastPlay.TryGetValue(name, out last) && (Time.time - last) * 1000f < intervalMs)
        {
            return;
        }
        lastPlay[name] = Time.time;
        playNow(name);
    }

    public void SoundOFF()
    {
        Singleton<DataManager>.Instance.SoundSwitch = false;
        Singleton<DataManager>.Instance.SaveDBKey("DB_SoundSwitch", 0);
    }

    public void SoundON()
    {
        Singleton<DataManager>.Instance.SoundSwitch = true;
        Singleton<DataManager>.Instance.SaveDBKey("DB_SoundSwitch", 1);
    }
}
