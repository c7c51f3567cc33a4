/*
 * Shared game data and settings. Init loads comma-separated tables from Resources into
 * dictionaries keyed by row key, then column name, builds the colour palette and reads the music
 * and sound switches. GetDBKey and SaveDBKey wrap PlayerPrefs, and every write is saved at once.
 * Static fields hold values many classes read directly, such as the board cell size, the global
 * click lock and the button animation time. Text helpers look up strings by key and the current
 * Language, and load the font with that name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DataManager : Singleton<DataManager>
{
    /// <summary>
    /// Board cell size in local units; CandyObj uses it for spawn offsets and path times.
    /// </summary>
    public static float CandySzie = 0.684f;
    /// <summary>
    /// While this is false, BtnAnimationBase and the close handlers ignore clicks.
    /// </summary>
    public static bool bClick = true;
    /// <summary>
    /// ClickButton splits this time over squash and release, and BtnAnimationBase waits this long
    /// before running its action.
    /// </summary>
    public static float btnAnimationTime = 0.2f;
    public static int iSelectNowLv = 1;
    public static bool isLocalDataLeve = true;
    public static string Language = "English";
    public static string FacebookAskString = "Please send me a life!";
    public static string FacebookSendLiftString = "Here is a life for you!";

    public Dictionary<string, Dictionary<string, string>> dDataGameObj;
    public Dictionary<string, Dictionary<string, string>> dDataGameTop;
    public Dictionary<string, Dictionary<string, string>> dDataGameSub;
    public Dictionary<string, Dictionary<string, string>> dDataGameBarrier;
    public Dictionary<string, Dictionary<string, string>> dDataGameTransfer;
    public Dictionary<string, Dictionary<string, string>> dDataIce;
    public Dictionary<string, Dictionary<string, string>> dDataLevelSelect;
    public Dictionary<string, Dictionary<string, string>> dDataLanguage;
    public Dictionary<string, Dictionary<string, string>> dDataBuyGold;
    public Dictionary<string, Dictionary<string, string>> dDataBuyDaojuGoogle;
    public Dictionary<string, Dictionary<string, string>> dDataBuyDaojuChina;
    public Dictionary<string, Dictionary<string, string>> dDataPayGoldChina;

    public List<Color> LanguageColor;

    public EnumSceneType ChangeSceneType = EnumSceneType.None;
    /// <summary>
    /// Read once when the singleton is created, so InitGame.isChina must be set before then;
    /// iLoveMaxAll, by contrast, reads it on every call.
    /// </summary>
    public bool b_isGoolge = !InitGame.isChina;
    public bool b_isIOS = false;
    public bool b_openGoolgeVideo;
    public bool MusicSwitch = true;
    public bool SoundSwitch = true;
    /// <summary>
    /// The life cap is 30 in China mode and 5 otherwise.
    /// </summary>
    public int iLoveMaxAll { get { return InitGame.isChina ? 30 : 5; } }

    public bool badrewardadd3;
    public bool bBuyLivesUI;
    public bool bBuyPlaySkill;
    public bool bBuySkillType;
    public bool bFacebookSend;
    public bool bGameingOpenUI;
    public bool bHaoPin;
    public bool bLevelMoveing;
    public bool bLoseOpenSale;
    public bool bLoseOpenSaleReplay;
    public bool bLoseTip;
    public bool bOpenExitUI;
    public bool bOpenReplay;
    public bool bReplay;
    public bool bSelectPlaySkill1;
    public bool bSelectPlaySkill2;
    public bool bSelectPlaySkill3;
    public bool isBuyStep;
    public bool OpenSaleChina;
    public bool OpenUILive_Money;
    public Put_SkillType OpenBuySkillSwitchIconType;

    public int ADNotificationNumber;
    public int BuySkillCount;
    public int BuySkillId;
    public int BuySkillIndex;
    public int BuySkillMoney;
    public string BuySkillIntro = string.Empty;
    public string BuySkillName = string.Empty;
    public int exitCount;
    public int FreeDropsID = 1;
    public int FreeDropsCount = 1;
    public int iLoseTipCount1;
    public int iLoseTipCount2;
    public int iReplay;
    public int iSaleKey;
    public int iSelectBuyChinaType;
    public int levelLoseCount;
    public int LoseBuyStepCount;
    public int loseCount;

    public override void Init()
    {
        // Every table is loaded by asset name, and a missing asset makes LoadTable throw.
        dDataGameObj = LoadTable("GameObj");
        dDataGameTop = LoadTable("GameTop");
        dDataGameSub = LoadTable("GameSub");
        dDataGameBarrier = LoadTable("GameBarrier");
        dDataGameTransfer = LoadTable("GameTransfer");
        dDataIce = LoadTable("Ice");
        dDataLevelSelect = LoadTable("LevelSelect");
        dDataLanguage = LoadTable("Language");
        dDataBuyGold = LoadTable("BuyGold");
        dDataBuyDaojuGoogle = LoadTable("BuyDaojuGoogle");
        dDataBuyDaojuChina = LoadTable("BuyDaojuChina");
        dDataPayGoldChina = LoadTable("PayGoldChina");

        LanguageColor = new List<Color>();
        // Colour components are 0-to-1 values, written as byte values divided by 255.
        LanguageColor.Add(new Color(1f, 1f, 1f));
        LanguageColor.Add(new Color(33f / 255f, 89f / 255f, 126f / 255f));
        LanguageColor.Add(new Color(168f / 255f, 76f / 255f, 4f / 255f));
        LanguageColor.Add(new Color(122f / 255f, 28f / 255f, 123f / 255f));
        LanguageColor.Add(new Color(1f, 222f / 255f, 0f));
        LanguageColor.Add(new Color(0f, 0f, 0f));
        LanguageColor.Add(new Color(88f / 255f, 160f / 255f, 20f / 255f));
        LanguageColor.Add(new Color(200f / 255f, 30f / 255f, 30f / 255f));
        LanguageColor.Add(new Color(90f / 255f, 50f / 255f, 20f / 255f));

        // Both switches default to on when their keys were never saved.
        MusicSwitch = GetDBKey("DB_MusicSwitch", 1) == 1;
        SoundSwitch = GetDBKey("DB_SoundSwitch", 1) == 1;
    }

    //读表: line 0 column names, line 1 comment, then one row per key in column 0
    Dictionary<string, Dictionary<string, string>> LoadTable(string name)
    {
        Dictionary<string, Dictionary<string, string>> table = new Dictionary<string, Dictionary<string, string>>();
        TextAsset binAsset = Resources.Load(DataGameSub.loadPath + name, typeof(TextAsset)) as TextAsset;
        // Lines are split on \n, and each line's trailing \r is trimmed, so CRLF files read the
        // same as LF files.
        string[] strRecord = binAsset.ToString().Split(new char[] { '\n' });
        string[] columns = strRecord[0].TrimEnd('\r').Split(',');
        for (int i = 2; i < strRecord.Length; i++)
        {
            string line = strRecord[i].TrimEnd('\r');
            // Blank lines are skipped, including the empty one left by a trailing newline.
            if (line == string.Empty) { continue; }
            string[] cells = line.Split(',');
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int j = 0; j < columns.Length; j++)
            {
                // Short rows are padded with empty strings and extra cells are ignored: with
                // columns id,a,b, the line "7,x" gives a = "x" and b = "".
                row[columns[j]] = j < cells.Length ? cells[j] : string.Empty;
            }
            // Rows are keyed by their first cell, so a duplicate key replaces the earlier row.
            table[cells[0]] = row;
        }
        return table;
    }

    public int GetDBKey(string key, int def = 0)
    {
        return PlayerPrefs.GetInt(key, def);
    }

    public string GetDBKey(string key, string def)
    {
        return PlayerPrefs.GetString(key, def);
    }

    public void SaveDBKey(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        // Each save writes to disk immediately rather than waiting for the app to quit.
        PlayerPrefs.Save();
    }

    public void SaveDBKey(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public void SetLanguageFont(Text t, Color c1, Color c2, float f, string key, string sheet = "Public")
    {
        // The key must exist in the Language table with a column named the current Language, or
        // the lookup throws.
        t.text = dDataLanguage[key][Language];
        t.color = c1;
        Shadow shadow = t.GetComponent<Shadow>();
        if (shadow)
        {
            shadow.effectColor = c2;
            // The shadow is offset f units right and f units down.
            shadow.effectDistance = new Vector2(f, -f);
        }
        AutoSetFont(t);
    }

    public void AutoSetFont(Text t)
    {
        // The font asset path is Font/ plus the Language value, for example Font/English.
        t.font = Resources.Load<Font>("Font/" + Language);
    }

    public void AutoSetAllTextFont(GameObject root, bool includeInactive, bool b)
    {
        foreach (Text t in root.GetComponentsInChildren<Text>(includeInactive))
        {
            AutoSetFont(t);
        }
    }

    public Vector3 GetPositionByRowCol(int row, int col)
    {
        return Ulti.GetPositionByRowCol(row, col);
    }

    //每日挑战进度
    public void SetChallenge(string key, int count)
    {
        // Adds to a running total: SetChallenge("killtz", 3) on a stored 12 saves 15 under
        // DB_Challenge_killtz, the key ChallengeObj reads.
        SaveDBKey("DB_Challenge_" + key, GetDBKey("DB_Challenge_" + key, 0) + count);
    }

    public void GAEvent(string ev)
    {
        Umeng.Analytics.Event(ev);
    }

    public void GAEventLevelStatus(int status, string level)
    {
        // Status 3 is reported as a failed level; any other status is sent as the event
        // LevelStatus followed by the status number.
        if (status == 3)
        {
            Umeng.GA.FailLevel(level);
        }
        else
        {
            Umeng.Analytics.Event("LevelStatus" + status, level);
        }
    }
}
