/*
 * Keeps the music switch in DataManager and saves it as DB_MusicSwitch 1 or 0. InitGame attaches
 * this component, so Music is set at boot.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public static MusicController Music;

    private void Awake()
    {
        Music = this;
    }

    public void MusicOFF()
    {
        Singleton<DataManager>.Instance.MusicSwitch = false;
        Singleton<DataManager>.Instance.SaveDBKey("DB_MusicSwitch", 0);
    }

    public void MusicON()
    {
        Singleton<DataManager>.Instance.MusicSwitch = true;
        Singleton<DataManager>.Instance.SaveDBKey("DB_MusicSwitch", 1);
    }

    public void ReturnLevelMusic()
    {
        // With the switch off nothing happens; with it on, this only logs.
        if (Singleton<DataManager>.Instance.MusicSwitch)
        {
            Debug.Log("music level");
        }
    }
}
