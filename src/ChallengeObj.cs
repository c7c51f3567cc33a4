using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日挑战一行: challenge id 1..3 counts the progress DataManager.SetChallenge keeps under its key
/// (fleas removed, "killtz"); when the target is reached the reward can be taken once.
/// </summary>
public class ChallengeObj : MonoBehaviour
{
    public Text Name;
    public Text Count;
    public GameObject btn;
    public GameObject jiesuo;
    public Text H24Text;
    private int challengeId;

    private static readonly string[] keys = { "", "killtz", "killtz", "killtz" };
    private static readonly int[] targets = { 0, 5, 15, 30 };
    private static readonly int[] rewards = { 0, 20, 50, 100 };

    //接受今天的挑战: once a day the three challenges are taken afresh
    public static void TakeChallenges()
    {
        string today = Util.GetNowTime_Day();
        if (Singleton<DataManager>.Instance.GetDBKey("DB_ChallengeDay", string.Empty) == today)
        {
            return;
        }
        Singleton<DataManager>.Instance.SaveDBKey("DB_ChallengeDay", today);
        Singleton<DataManager>.Instance.SaveDBKey("DB_ChallengeOpen", 1);
        for (int id = 1; id <= 3; id++)
        {
            Singleton<DataManager>.Instance.SaveDBKey("DB_ChallengeID" + id, id);
            Singleton<DataManager>.Instance.SaveDBKey("DB_ChallengeGet" + id, 0);
            Singleton<DataManager>.Instance.SaveDBKey("DB_Challenge_" + keys[id], 0);
        }
    }

    public void InitObj(int id, int index)
    {
        challengeId = id;
        name = "Challenge" + index;
        transform.localPosition = new Vector3(0, -150 * index, 0);
        jiesuo.SetActive(false);
        Name.text = Singleton<DataManager>.Instance.dDataLanguage["ChallengeName"][DataManager.Language]
            .Replace("%s", targets[id] + string.Empty);
        Resbtn2();
    }

    private int Progress()
    {
        return Mathf.Min(Singleton<DataManager>.Instance.GetDBKey("DB_Challenge_" + keys[challengeId], 0), targets[challengeId]);
    }

    public void Resbtn2()
    {
        Count.text = Progress() + "/" + targets[challengeId];
        btn.SetActive(Progress() >= targets[challengeId]
            && Singleton<DataManager>.Instance.GetDBKey("DB_ChallengeGet" + challengeId, 0) == 0);
    }

    //领取奖励
    public void GetReward()
    {
        if (DataManager.bClick == false || !btn.activeSelf || jiesuo.activeSelf)
            return;
        Singleton<DataManager>.Instance.SaveDBKey("DB_ChallengeGet" + challengeId, 1);
        Singleton<UserManager>.Instance.addGold(rewards[challengeId]);
        SoundController.Sound.playNow("reward");
        Resbtn2();
        if (LevelSceneUI.action)
        {
            LevelSceneUI.action.RefreshUI();
        }
    }
}
