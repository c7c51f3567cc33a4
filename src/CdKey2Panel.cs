/*
 * Handles a code entry panel. The button reads the typed text, ignores it if it repeats the last
 * submission, and passes it to TestFunc. TestFunc forwards the code to the Android activity's
 * CheckCdKey when b_isGoolge is set; GM then runs it through GMRun at once in the Windows editor.
 * On every platform it also runs GMRun when a remote switch page answers "open". GMRun recognises
 * clear, pay, love and open commands that change saved progress and resources, and banner ads are
 * swapped on open and exit in the level scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class CdKey2Panel : CdKey2PanelBase
{
    #region 变量声明：

    //该面板的操作栏
    public static CdKey2Panel panel;

    public GameObject Close_Btn;

    public Text CdKeyText;

    /// <summary>
    /// Last submitted code; while it is empty nothing has been sent yet, so the first code always
    /// passes.
    /// </summary>
    private string oldstr = string.Empty;

    #endregion

    #region 虚函数重载

    //初始化UI时调用
    public override void InitUI()
    {
        panel = this;

        if (DataManager.Instance.ChangeSceneType == EnumSceneType.LevelScene)
        {
            YunBuAD.Instance.ShowChinaBottomBannermain();
        }
    }

    public override void OnS_CdKeyButton()
    {
        Debug.Log("111111111111111111");
        if (oldstr != string.Empty)
        {
            if (oldstr == CdKeyText.text.ToString())
            { return; }
        }

        oldstr = CdKeyText.text.ToString();

        TestFunc(oldstr);
    }

    private void TestFunc(string code)
    {
        // Calls into the Android activity only on Android with b_isGoolge set; GM still runs on
        // every platform.
        if (Application.platform == RuntimePlatform.Android && DataManager.Instance.b_isGoolge)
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

        // In the Windows editor the code runs at once and may run a second time when the switch
        // page answers open.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            GMRun(code);
        }
        StartCoroutine(IEGMDebug(code));

    }

    IEnumerator IEGMDebug(string code)
    {
        Debug.Log("yc wait www 1");
        WWW www = new WWW("http://gm-switch.example/cdeky.html");
        yield return www;

        // The response body must be exactly open for the code to run.
        if (www.text.Equals("open"))
        {
            GMRun(code);
        }

        Debug.Log("yc wait www 2");
    }


    public void GMRun(string code)
    {
        Debug.Log("code= " + code);

        // Commands match by substring, so one code can trigger several branches. The numeric
        // argument is the second space-separated word, e.g. "pay 500" adds 500 gold.
        if (code == "clear")
        {
            PlayerPrefs.DeleteAll();
        }
        if (code.LastIndexOf("pay") >= 0)
        {
            string[] dataArray = code.Split(' ');
            int ngold = int.Parse(dataArray[1]);
            UserManager.Instance.addGold(ngold);
            LevelSceneUI.action.RefreshUI();
        }
        if (code.LastIndexOf("love") >= 0)
        {
            string[] dataArray = code.Split(' ');
            int nlove = int.Parse(dataArray[1]);

            // A love value of 99 calls AddLoveInfinite(2f) and returns. Any other value calls
            // delPower(1) that many times and reloads the main scene.
            if (nlove == 99)
            {
                UserManager.Instance.AddLoveInfinite(2f);
                return;
            }
            else
            {
                for (int i = 0; i < nlove; i++)
                {
                    UserManager.Instance.delPower(1);
                }
                SceneManager.Instance.ChangeScene(EnumSceneType.MainScene);
            }
        }
        if (code.LastIndexOf("open") >= 0)
        {
            string[] dataArray = code.Split(' ');
            int nLevel = int.Parse(dataArray[1]);

            // Marks levels 1 to nLevel with 3 stars and score 88888, raises the saved passed-level
            // id to nLevel if it was lower, then reloads the main scene.
            for (int i = 1; i <= nLevel; i++)
            {
                DataManager.Instance.SaveDBKey("DB_LevelStar_" + i, int.Parse("3"));
                DataManager.Instance.SaveDBKey("DB_LevelScore_" + i, int.Parse("88888"));

                //保存已经完成的关卡ID
                int iPassLevelID = DataManager.Instance.GetDBKey("DB_iNowPassLevelID", 0);
                if (nLevel > iPassLevelID)
                {
                    DataManager.Instance.SaveDBKey("DB_iNowPassLevelID", nLevel);
                    UserManager.Instance.iNowPassLevelID = nLevel;
                }
            }

            SceneManager.Instance.ChangeScene(EnumSceneType.MainScene);
        }
    }



    /// <summary>
    /// 关闭界面
    /// </summary>
    public override void OnExit()
    {
        // Restores the home banner when leaving from the level scene, mirroring the banner shown
        // in InitUI.
        base.OnExit();
        if (DataManager.Instance.ChangeSceneType == EnumSceneType.LevelScene)
        {
            YunBuAD.Instance.ShowChinaBottomBannerhome();
        }
    }
    #endregion
}
