/*
 * One daily challenge row, plus TakeChallenges, which resets the saved day, open flag, shared
 * counter and the three challenge ids once per calendar day. All three rows read the same counter,
 * each capped at its own target.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日挑战一行: challenge id 1..3 counts the fleas removed (DataManager.SetChallenge("killtz"));
/// the button shows when the target is reached.
/// </summary>
public class ChallengeObj : MonoBehaviour
{
    public Text Name;
    public Text Count;
    public GameObject btn;
    public GameObject jiesuo;
    public Text H24Text;
    private int challengeId;

    private const string Key = "DB_Challenge_killtz";
    /// <summary>
    /// Indexed by challenge id 1 to 3, with slot 0 unused; for example, id 2 has target 15.
    /// </summary>
    private static readonly int[] targets = { 0, 5, 15, 30 };

    //接受今天的挑战: once a day the three challenges are taken afresh
    public static void TakeChallenges()
    {
        string today = Util.GetNowTime_Day();
        // On the same day the method returns early, so progress is not reset by repeated calls.
        if (Singleton<DataManager>.Instance.GetDBKey("DB_ChallengeDay", string.Empty) == today)
        {
            return;
        }
        Singleton<DataManager>.Instance.SaveDBKey("DB_ChallengeDay", today);
        Singleton<DataManager>.Instance.SaveDBKey("DB_ChallengeOpen", 1);
        Singleton<DataManager>.Instance.SaveDBKey(Key, 0);
        for (int id = 1; id <= 3; id++)
        {
            Singleton<DataManager>.Instance.SaveDBKey("DB_ChallengeID" + id, id);
        }
    }

    public void InitObj(int id, int index)
    {
        challengeId = id;
        name = "Challenge" + index;
        // Rows stack 150 units apart downward: index 1 sits at y = -150.
        transform.localPosition = new Vector3(0, -150 * index, 0);
        jiesuo.SetActive(false);
        // The %s in the localized name is replaced with the target count.
        Name.text = Singleton<DataManager>.Instance.dDataLanguage["ChallengeName"][DataManager.Language]
            .Replace("%s", targets[id] + string.Empty);
        Resbtn2();
    }

    private int Progress()
    {
        // Capped at the target, so a counter of 20 on id 2 shows 15/15.
        return Mathf.Min(Singleton<DataManager>.Instance.GetDBKey(Key, 0), targets[challengeId]);
    }

    public void Resbtn2()
    {
        Count.text = Progress() + "/" + targets[challengeId];
        btn.SetActive(Progress() >= targets[challengeId]);
    }
}
