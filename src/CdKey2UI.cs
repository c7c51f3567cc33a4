/*
 * A code-entry panel that sends typed text to the Android activity on the Google build and runs
 * local commands that change saved data. ClickCdKeyBtn passes the text to TestFunc. TestFunc calls
 * the Java CheckCdKey method when running on Android with b_isGoolge set, then always calls GM. GM
 * runs GMRun at once in the Windows editor. On every platform it also fetches a remote page and
 * runs GMRun only if the body is exactly "open". Quit plays the close button animation and closes
 * the panel after DataManager.btnAnimationTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CdKey2UI : BaseUI {
    
    public GameObject Close_Btn;
    /// <summary>
    /// Set in OnStart so other code can reach the panel; it points at whichever instance started
    /// last.
    /// </summary>
    public static CdKey2UI action;
    public Text CdKeyText;


    private string oldstr = string.Empty;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.CdKey2UI;
    }

    public override void OnStart()
    {
        action = this;
    }
    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnRelease()
    { }

    /// <summary>
    /// The wait lets the close button animation play before CloseUI runs.
    /// </summary>
    IEnumerator Call_Quit(float time)
    {
        yield return new  WaitForSeconds(time);

        SoundController.Sound.playNow("button");

        CloseUI(false);
    }

    public void Quit()
    {
        // Quit does nothing while DataManager.bClick is false.
        if (DataManager.bClick == false)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(Close_Btn.gameObject);

        StartCoroutine(Call_Quit(DataManager.btnAnimationTime));
        
    }


    public void ClickCdKeyBtn()
    {
        // Submitting the same non-empty text twice in a row is ignored, so only a changed code
        // triggers TestFunc and the button sound again.
        if (oldstr != string.Empty && oldstr == CdKeyText.text.ToString())
        {
            return;
        }
        oldstr = CdKeyText.text.ToString();
        TestFunc(oldstr);


        SoundController.Sound.playNow("button");

    }

    void TestFunc(string code)
    {
        if (Application.platform == RuntimePlatform.Android &&  Singleton<DataManager>.Instance.b_isGoolge == true) 
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("CheckCdKey", code);
            
        }


        GM(code);
    }

    public void GM(string code)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            GMRun(code);
        }

        StartCoroutine(IEGMDebug(code));
    }

    IEnumerator IEGMDebug(string code)
    {
        WWW www = new WWW("http://gm.example/cdeky.html");
        yield return www;
        if (www.text.Equals("open"))
        {
            GMRun(code);

        }
    }

    public void GMRun(string code)
    {
        Debug.Log("code= " + code);

        if (code == "clear")
        {
            PlayerPrefs.DeleteAll();
        }

        // Commands are matched anywhere in the text with LastIndexOf, and the amount is the second
        // space-separated word. For example, "pay 500" adds 500 gold and refreshes LevelSceneUI.
        // One code can trigger several of these blocks.
        if (code.LastIndexOf("pay") >= 0)
        {
            string[] codeArr = code.Split(new char[] { ' ' });

            int value = int.Parse(codeArr[1]);
            Singleton<UserManager>.Instance.addGold(value);
            
            LevelSceneUI.action.RefreshUI();
        }

        if (code.LastIndexOf("love") >= 0)
        {
            string[] codeArr = code.Split(new char[] { ' ' });

            int value = int.Parse(codeArr[1]);
            // A value of 99 grants infinite love through AddLoveInfinite(2f) and returns before
            // the scene change. Any other n calls delPower(1) n times and then reloads MainScene.
            if (value == 99)
            {
                Singleton<UserManager>.Instance.AddLoveInfinite(2f);

                return;
            }

            for (int i = 0; i < value; i++)
            {
                Singleton<UserManager>.Instance.delPower(1);
            }
            Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.MainScene);
        }

        if (code.LastIndexOf("open") >= 0)
        {
            string[] codeArr = code.Split(new char[] { ' ' });
            int value = int.Parse(codeArr[1]);
            // Levels 1 through value each get 3 stars and score 88888. DB_iNowPassLevelID and
            // iNowPassLevelID are raised to value when the saved value was lower; for example,
            // "open 20" marks levels 1 to 20 passed.
            for (int i = 1; i <= value; i++)
            {
                Singleton<DataManager>.Instance.SaveDBKey("DB_LevelStar_" + i, int.Parse("3"));
                Singleton<DataManager>.Instance.SaveDBKey("DB_LevelScore_" + i, int.Parse("88888"));

                int bStart = Singleton<DataManager>.Instance.GetDBKey("DB_iNowPassLevelID", 0);

                if (value > bStart)
                {
                    Singleton<DataManager>.Instance.SaveDBKey("DB_iNowPassLevelID", value);
                    Singleton<UserManager>.Instance.iNowPassLevelID = value;
                }
            }
            Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.MainScene);
        }
    }
}
