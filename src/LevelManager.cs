/*
 * Parses one level's JSON into objectives, scoring thresholds, spawn chances and board layers,
 * then resets per-play state and sets isNetLoadOver. The visible size is read before the layers
 * because ReadLayer sizes every array from GribVisibleSize. The static helpers split a '#'-joined
 * cell id.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The current level, parsed from the JSON that SaveLeveData writes (Resources/Data/level/lvN.txt).
/// Layers are [row, col] with row 0 the bottom row; the file lists its rows from the top one down.
/// </summary>
public class LevelManager : Singleton<LevelManager>
{
    /// <summary>
    /// Static copy of the move count, reset to iMove on each load.
    /// </summary>
    public static int iNowMove;
    public static bool isNetLoadOver;

    /// <summary>
    /// Picks the Resources file lvN when no text is given.
    /// </summary>
    public int iLevelIndex = 1;
    public VisibleSize GribVisibleSize = new VisibleSize();
    public string[,] sub;
    public string[,] top;
    public string[,] transfer;
    public string[,] obj;
    public string[,] barrier;
    public string[,] ice;
    public string[,] guide;

    public LevelsType levelTpye;
    public int iMove;
    public int wolfbout;
    public Dictionary<string, int> target;
    public Dictionary<string, int> wolfskill;
    public Dictionary<string, int> RemainMoveChangeSkill;
    public Dictionary<string, string> targetPeople;
    public Dictionary<string, int> gemSpawnChance;
    public int levelMasteryScore1;
    public int levelMasteryScore2;
    public int levelMasteryScore3;

    public bool isOpenGuide;
    public bool bDIBAN;
    public bool bLose;
    public int bBuySetupOne;
    public int iScore;

    //加载关卡: the given text, else lv<iLevelIndex> from Resources
    public void LoadLevelData(bool isNet, string text)
    {
        string json = text;
        // Resources are read only for a local load with no text; when isNet is true or text is
        // given, the text is parsed as is.
        if (!isNet && string.IsNullOrEmpty(text))
        {
            TextAsset asset = Resources.Load("Data/level/lv" + iLevelIndex, typeof(TextAsset)) as TextAsset;
            json = asset.ToString();
        }
        JsonData data = JsonMapper.ToObject(json);
        JsonData objective = data["Objective"];
        JsonData board = data["board"];

        levelTpye = (LevelsType)(int)objective["levelTpye"];
        iMove = (int)objective["imove"];
        iNowMove = iMove;
        wolfbout = (int)objective["wolfbout"];
        target = ReadInts(objective, "target");
        wolfskill = ReadInts(objective, "wolfskill");
        RemainMoveChangeSkill = ReadInts(objective, "RemainMoveChangeSkill");
        targetPeople = new Dictionary<string, string>();
        if (objective.ContainsKey("targetPeople"))
        {
            foreach (string key in objective["targetPeople"].Keys)
            {
                targetPeople[key] = (string)objective["targetPeople"][key];
            }
        }
        levelMasteryScore1 = (int)data["levelMasteryScore1"];
        levelMasteryScore2 = (int)data["levelMasteryScore2"];
        levelMasteryScore3 = (int)data["levelMasteryScore3"];
        gemSpawnChance = ReadInts(data, "gemSpawnChance");

        GribVisibleSize = new VisibleSize();
        GribVisibleSize.width = (int)board["visibleSize"]["width"];
        GribVisibleSize.height = (int)board["visibleSize"]["height"];
        // A layer absent from the board JSON gets the given default string in every cell.
        sub = ReadLayer(board, "sub", "X#@#0#@#");
        top = ReadLayer(board, "top", "@#0#0#");
        transfer = ReadLayer(board, "transfer", "N#0#");
        obj = ReadLayer(board, "obj", "@#@#0#@#");
        barrier = ReadLayer(board, "barrier", "N#0#");
        ice = ReadLayer(board, "ice", "X#0#N#");
        // Only the guide layer can be null, and isOpenGuide records whether it was present.
        guide = board.ContainsKey("guide") ? ReadLayer(board, "guide", "0") : null;
        isOpenGuide = guide != null;

        bDIBAN = false;
        // bDIBAN becomes true when any target other than "X" is also a key of dDataGameSub.
        foreach (string key in target.Keys)
        {
            if (key != "X" && Singleton<DataManager>.Instance.dDataGameSub.ContainsKey(key))
            {
                bDIBAN = true;
            }
        }
        // These are reset on every load, so a reload starts with bLose false and both bBuySetupOne
        // and iScore at 0.
        bLose = false;
        bBuySetupOne = 0;
        iScore = 0;
        isNetLoadOver = true;
    }

    Dictionary<string, int> ReadInts(JsonData parent, string name)
    {
        Dictionary<string, int> result = new Dictionary<string, int>();
        // A missing section gives an empty dictionary, never null, so callers can iterate it
        // directly.
        if (parent.ContainsKey(name))
        {
            foreach (string key in parent[name].Keys)
            {
                result[key] = (int)parent[name][key];
            }
        }
        return result;
    }

    string[,] ReadLayer(JsonData board, string name, string empty)
    {
        int height = GribVisibleSize.height;
        int width = GribVisibleSize.width;
        string[,] layer = new string[height, width];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                string cell = board.ContainsKey(name) ? (string)board[name][y][x] : empty;
                // The file's row y is stored at height-1-y: with height 9, the first JSON row (the
                // top) lands in row 8 and the last in row 0.
                layer[height - 1 - y, x] = cell;
            }
        }
        return layer;
    }

    public int GetScore()
    {
        return iScore;
    }

    //"KEY#..." 的第一段
    public static string GetSubKeyByID(string id)
    {
        // Segments are taken by position after Split('#'): for "A#B#C" these three helpers return
        // "A", "B" and "C". An id with fewer segments throws IndexOutOfRangeException.
        return id.Split('#')[0];
    }

    public static string GetTopIndexByID(string id)
    {
        return id.Split('#')[1];
    }

    public static string GetTopTransferByID(string id)
    {
        return id.Split('#')[2];
    }
}
