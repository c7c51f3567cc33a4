/*
 * Runs the in-game pause panel: it sets the localized labels, syncs the music and sound scrollbars
 * with the saved switches in DataManager, and closes the panel through restart, quit or close
 * buttons. OnStart does the setup and raises initFlag last, so the toggle handlers stay inert
 * until the scrollbars are synced. Each close button checks DataManager.bClick, plays the press
 * animation, then waits DataManager.btnAnimationTime seconds in a coroutine before it sets
 * DataManager flags and calls CloseUI. A scrollbar handle value of 1 marks off and 0 marks on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏内弹出窗口
/// </summary>
public class PauseUI : BaseUI
{
    /// <summary>
    /// Set to the newest instance in OnStart, so other code can reach the open pause panel through
    /// PauseUI.action.
    /// </summary>
    public static PauseUI action;

    public Scrollbar MusicScrollbar; //声音开关

    public Scrollbar SoundScrollbar; //音效开关

    public Button QuitBtu;

    /// <summary>
    /// Handle sprites are swapped onto the Image under each scrollbar's handleRect to show the
    /// state; the Sound pair goes with SoundScrollbar and the Audio pair with MusicScrollbar.
    /// </summary>
    public Sprite settings_btn_Sound_off;

    public Sprite settings_btn_Sound_on;

    public Sprite settings_btn_Audio_off;

    public Sprite settings_btn_Audio_on;

    public Text Setting_Music;

    public Text Setting_Sound;

    public Text Fail_InterFace_Restart;

    public Text Game_Interface_Reset;

    public Text Game_Interface_Quit;

    public Text Setting_On1;

    public Text Setting_Off1;

    public Text Setting_On2;

    public Text Setting_Off2;

    public Text Game_Interface_Pause;

    public Text Game_Interface_Pause1;
    public GameObject Close_Btn;
    public GameObject Quit_Btn_S;
    public GameObject RePlay_Btn_S;
    /// <summary>
    /// Guards setMusicBtn and setSoundBtn. Writing a Scrollbar's value raises its onValueChanged
    /// event, and OnStart writes values before setup is done, so the handlers must ignore calls
    /// until this is true.
    /// </summary>
    private bool initFlag;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.PauseUI;
    }

    public void InitLanguageFont()
    {
        Singleton<DataManager>.Instance.SetLanguageFont(
            Game_Interface_Pause,
            Singleton<DataManager>.Instance.LanguageColor[0],
            Singleton<DataManager>.Instance.LanguageColor[2],
            0,
            "Game_Interface_Pause",
            "Public"
        );
        // The second title line is built from the word "Level" and the current level index rather
        // than from a language key.
        Game_Interface_Pause1.text = "Level " + Singleton<LevelManager>.Instance.iLevelIndex;
        Singleton<DataManager>.Instance.SetLanguageFont(
            Fail_InterFace_Restart,
            Singleton<DataManager>.Instance.LanguageColor[0],
            Singleton<DataManager>.Instance.LanguageColor[2],
            0,
            "Fail_InterFace_Restart",
            "Public"
        );
        Singleton<DataManager>.Instance.SetLanguageFont(
            Setting_Music,
            Singleton<DataManager>.Instance.LanguageColor[3],
            Singleton<DataManager>.Instance.LanguageColor[3],
            0,
            "Setting_Music",
            "Public"
        );
        Singleton<DataManager>.Instance.SetLanguageFont(
            Setting_Sound,
            Singleton<DataManager>.Instance.LanguageColor[3],
            Singleton<DataManager>.Instance.LanguageColor[3],
            0,
            "Setting_Sound",
            "Public"
        );
        // Both on/off label pairs use the same "Setting_On" and "Setting_Off" keys; only the Text
        // targets differ.
        Singleton<DataManager>.Instance.SetLanguageFont(
            Setting_On1,
            Singleton<DataManager>.Instance.LanguageColor[5],
            Singleton<DataManager>.Instance.LanguageColor[2],
            0,
            "Setting_On",
            "Public"
        );
        Singleton<DataManager>.Instance.SetLanguageFont(
            Setting_Off1,
            Singleton<DataManager>.Instance.LanguageColor[4],
            Singleton<DataManager>.Instance.LanguageColor[2],
            0,
            "Setting_Off",
            "Public"
        );
        Singleton<DataManager>.Instance.SetLanguageFont(
            Setting_On2,
            Singleton<DataManager>.Instance.LanguageColor[5],
            Singleton<DataManager>.Instance.LanguageColor[2],
            0,
            "Setting_On",
            "Public"
        );
        Singleton<DataManager>.Instance.SetLanguageFont(
            Setting_Off2,
            Singleton<DataManager>.Instance.LanguageColor[4],
            Singleton<DataManager>.Instance.LanguageColor[2],
            0,
            "Setting_Off",
            "Public"
        );
        Singleton<DataManager>.Instance.SetLanguageFont(
            Game_Interface_Reset,
            Singleton<DataManager>.Instance.LanguageColor[0],
            Singleton<DataManager>.Instance.LanguageColor[2],
            0.2f,
            "Game_Interface_Reset",
            "Public"
        );
        Singleton<DataManager>.Instance.SetLanguageFont(
            Game_Interface_Quit,
            Singleton<DataManager>.Instance.LanguageColor[0],
            Singleton<DataManager>.Instance.LanguageColor[6],
            0.2f,
            "Game_Interface_Quit",
            "Public"
        );
    }

    public override void OnStart()
    {
        action = this;
        InitLanguageFont();
        GameLogic.action.isTouch = false;
        // When the saved switch is off, the controller is told to stop and the handle moves to 1,
        // the same position setSoundBtn uses for off. When it is on, only the sprite is set and
        // the value is left as the scene has it.
        if (!Singleton<DataManager>.Instance.SoundSwitch)
        {
            SoundController.Sound.SoundOFF();
            SoundScrollbar.value = 1;
            Image img = SoundScrollbar.handleRect.GetComponentInChildren<Image>();
            img.sprite = settings_btn_Sound_off;
        }
        else
        {
            Image img = SoundScrollbar.handleRect.GetComponentInChildren<Image>();
            img.sprite = settings_btn_Sound_on;
        }
        // The same sync for music, with the Audio sprites.
        if (!Singleton<DataManager>.Instance.MusicSwitch)
        {
            MusicController.Music.MusicOFF();
            MusicScrollbar.value = 1;
            Image img = MusicScrollbar.handleRect.GetComponentInChildren<Image>();
            img.sprite = settings_btn_Audio_off;
        }
        else
        {
            Image img = MusicScrollbar.handleRect.GetComponentInChildren<Image>();
            img.sprite = settings_btn_Audio_on;
        }
        // Set last, so the toggle handlers ignore the scrollbar writes above.
        initFlag = true;
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnRelease() { }

    #region 关闭界面

    /// <summary>
    /// Runs after the button animation delay. Both flags are raised before CloseUI, so they are
    /// already set while the panel closes.
    /// </summary>
    private IEnumerator Call_LevelReset(float time)
    {
        yield return new WaitForSeconds(time);
        Singleton<DataManager>.Instance.bOpenExitUI = true;
        Singleton<DataManager>.Instance.bOpenReplay = true;
        CloseUI();
    }

    /// <summary>
    /// Does nothing while DataManager.bClick is false; otherwise it animates the replay button and
    /// defers the reset by DataManager.btnAnimationTime seconds.
    /// </summary>
    public void LevelReset()
    {
        if (DataManager.bClick == false)
            return;

        BaseUIAnimation.action.ClickButton(RePlay_Btn_S.gameObject);
        StartCoroutine(Call_LevelReset(DataManager.btnAnimationTime));
    }

    /// <summary>
    /// Unlike Call_LevelReset, this raises only bOpenExitUI and plays the button sound itself.
    /// </summary>
    private IEnumerator Call_Quit(float time)
    {
        yield return new WaitForSeconds(time);
        SoundController.Sound.playNow("button");
        Singleton<DataManager>.Instance.bOpenExitUI = true;
        CloseUI();
    }

    public void Quit()
    {
        if (DataManager.bClick == false)
            return;

        BaseUIAnimation.action.ClickButton(Quit_Btn_S.gameObject);
        StartCoroutine(Call_Quit(DataManager.btnAnimationTime));
    }

    /// <summary>
    /// Closes the panel without touching any DataManager flag.
    /// </summary>
    private IEnumerator Call_PaseUI_Close(float time)
    {
        yield return new WaitForSeconds(time);
        CloseUI();
    }

    public void PaseUI_Close()
    {
        if (DataManager.bClick == false)
            return;

        BaseUIAnimation.action.ClickButton(Close_Btn.gameObject);
        StartCoroutine(Call_PaseUI_Close(DataManager.btnAnimationTime));
    }

    #endregion

    #region 声音

    /// <summary>
    /// Toggles from the current MusicSwitch, not from the scrollbar value. If music is on, it turns
    /// music off and puts the handle at 1; if off, it turns music on and puts the handle at 0. The
    /// button sound is requested in both directions before the music call.
    /// </summary>
    public void setMusicBtn()
    {
        if (!initFlag)
            return;
        if (Singleton<DataManager>.Instance.MusicSwitch)
        {
            MusicScrollbar.value = 1;
            SoundController.Sound.playNow("button");
            MusicController.Music.MusicOFF();
            Image img = MusicScrollbar.handleRect.GetComponentInChildren<Image>();
            img.sprite = settings_btn_Audio_off;
        }
        else
        {
            MusicScrollbar.value = 0;
            SoundController.Sound.playNow("button");
            MusicController.Music.MusicON();
            Image img = MusicScrollbar.handleRect.GetComponentInChildren<Image>();
            img.sprite = settings_btn_Audio_on;
        }
    }

    /// <summary>
    /// The same toggle for sound effects. When switching off, no button sound is requested; when
    /// switching on, it is requested before SoundON runs.
    /// </summary>
    public void setSoundBtn()
    {
        if (!initFlag)
            return;
        if (Singleton<DataManager>.Instance.SoundSwitch)
        {
            SoundScrollbar.value = 1;
            SoundController.Sound.SoundOFF();
            Image img = SoundScrollbar.handleRect.GetComponentInChildren<Image>();
            img.sprite = settings_btn_Sound_off;
        }
        else
        {
            SoundScrollbar.value = 0;
            SoundController.Sound.playNow("button");
            SoundController.Sound.SoundON();
            Image img = SoundScrollbar.handleRect.GetComponentInChildren<Image>();
            img.sprite = settings_btn_Sound_on;
        }
    }

    #endregion
}
