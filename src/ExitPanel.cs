/*
 * Confirms leaving the current screen; the remark text and image depend on the scene. Confirming
 * quits the app from the main scene, returns to the main scene from the level scene, or otherwise
 * returns to the level scene. Opening the panel may also show an interstitial on Android, while
 * close and continue only close the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ExitPanel : ExitPanelBase
{
    public static ExitPanel panel;

    public Image Img;
    public Sprite lose_img_3exitImg;
    public Text ExitUIRemark;
    public Text ExitUIConBtn;
    public Text ExitUISureBtn;
    public Text ExitTitle;
    public Text consumeText;

    public void InitLanguageFont()
    {
        // Main, level and None scenes use the quit-style image and remark 1; every other scene
        // uses remark 2.
        if ( DataManager.Instance.ChangeSceneType == EnumSceneType.MainScene  || DataManager.Instance.ChangeSceneType == EnumSceneType.LevelScene || DataManager.Instance.ChangeSceneType == EnumSceneType.None)
        {
            Img.sprite = lose_img_3exitImg;
            DataManager.Instance.SetLanguageFont(ExitUIRemark, DataManager.Instance.LanguageColor[3], DataManager.Instance.LanguageColor[3], 0, "ExitUIRemark1", "Public");
        }
        else
        {
            DataManager.Instance.SetLanguageFont(ExitUIRemark, DataManager.Instance.LanguageColor[3], DataManager.Instance.LanguageColor[3], 0, "ExitUIRemark2", "Public");
        }
        DataManager.Instance.SetLanguageFont(ExitTitle, DataManager.Instance.LanguageColor[3], DataManager.Instance.LanguageColor[3], 0, "ExitTitle", "Public");
        DataManager.Instance.SetLanguageFont(ExitUIConBtn, DataManager.Instance.LanguageColor[3], DataManager.Instance.LanguageColor[3], 0, "ExitUIConBtn", "Public");
        DataManager.Instance.SetLanguageFont(ExitUISureBtn, DataManager.Instance.LanguageColor[3], DataManager.Instance.LanguageColor[3], 0, "ExitUISureBtn", "Public");
    }

    //初始化UI时调用
    public override void InitUI()
    {
        panel = this;
        InitLanguageFont();

        // Cost shown for leaving: -5 in China builds, -1 elsewhere; only the text is set here.
        if (InitGame.isChina)
        {
            consumeText.text = "-5";
        }
        else
        {
            consumeText.text = "-1";
        }

        showInterstitial();
    }

    
    /// <summary>
    /// An interstitial shows only after level 23, on every second opening (exitCount even), without
    /// db_ADFree set, and on Android with b_isGoolge. Example: on level 30 the first opening raises
    /// exitCount to 1 and returns, and the second opening reaches the ad call.
    /// </summary>
    public void showInterstitial()
    {
        if (DataManager.iSelectNowLv <= 23)
        {
            return;
        }

        DataManager.Instance.exitCount++;
        if ((DataManager.Instance.exitCount) % 2 != 0)
        {
            return;
        }

        if (DataManager.Instance.GetDBKey("db_ADFree", 0) == 1)
        {
            return;
        }

        if (Application.platform == RuntimePlatform.Android && DataManager.Instance.b_isGoolge)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("showInterstitial", "pause");
        }
    }

    public override void OnS_Close_Button()
    {
        UI.Instance.ClosePanel(true);
    }

    public override void OnContinue_Button()
    {
        UI.Instance.ClosePanel(true);
    }

    public override void OnSure_Button()
    {
		YunBuAD.Instance.ShowChinaInterstitialhome ();
        if (DataManager.Instance.ChangeSceneType == EnumSceneType.MainScene || DataManager.Instance.ChangeSceneType == EnumSceneType.None)
        {
            Application.Quit();
        }
        else if (DataManager.Instance.ChangeSceneType == EnumSceneType.LevelScene)
        {
            SceneManager.Instance.ChangeScene(EnumSceneType.MainScene);
        }
        else
        {
            // If a replay was armed, overlevelGame runs, and bReplay and iReplay record the level
            // index before the scene change.
            if (DataManager.Instance.bOpenReplay)
            {
                DataManager.Instance.bOpenReplay = false;
                PassLevel.action.overlevelGame();
                DataManager.Instance.bReplay = true;
                DataManager.Instance.iReplay = LevelManager.Instance.iLevelIndex;
            }

            SceneManager.Instance.ChangeScene(EnumSceneType.LevelScene);
        }
    }
}
