using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Targets, score, the win with its bonus, the out-of-moves flow and the boss turn.
/// </summary>
public class PassLevel : MonoBehaviour
{
    public static PassLevel action;
    public static bool isWinFlag;
    public static bool isLoseFlag;
    public static bool isLevelStart;
    public bool isRestChange;
    public bool isWolfSkill;
    public Dictionary<string, int> dRemoveTime = new Dictionary<string, int>();
    public Sprite[] lSpecialSprite;
    public int olddibancount;
    public GameObject CandyIcoPrefab;
    /// <summary>
    /// Target key to how many are still wanted, in the level's order.
    /// </summary>
    public Dictionary<string, int> dTarget = new Dictionary<string, int>();
    public List<string> lTargetKey = new List<string>();
    int iMoveCount;

    void Awake()
    {
        action = this;
        isWinFlag = false;
        isLoseFlag = false;
        isLevelStart = false;
        // 每局: moves, score and the buy count start again (LoseUI retries levels 1-2 without Play)
        LevelManager level = Singleton<LevelManager>.Instance;
        LevelManager.iNowMove = level.iMove;
        level.iScore = 0;
        level.bLose = false;
        level.bBuySetupOne = 0;
        foreach (KeyValuePair<string, int> kv in Singleton<LevelManager>.Instance.target)
        {
            dTarget[kv.Key] = kv.Value;
            lTargetKey.Add(kv.Key);
        }
    }

    public static ObjType GetObjType(string key)
    {
        if (Singleton<DataManager>.Instance.dDataGameBarrier.ContainsKey(key)) return ObjType.BARRIER;
        if (Singleton<DataManager>.Instance.dDataGameTop.ContainsKey(key)) return ObjType.TOP;
        if (Singleton<DataManager>.Instance.dDataIce.ContainsKey(key)) return ObjType.ICE;
        return ObjType.CANDY;
    }

    /// <summary>
    /// The board rests: nothing moving, removing, shaking or reshuffling.
    /// </summary>
    public bool isCanUseSkill(bool isCheckMove)
    {
        return !isRestChange && DropController.Controlle.isCanMove(isCheckMove);
    }

    /// <summary>
    /// Counts a removed board object: score, and one less of its target with the icon flying to
    /// the target's slot, which shows the count when the icon lands.
    /// </summary>
    public void RemoveTarget(ObjType objType, GameObject obj, string key)
    {
        Singleton<LevelManager>.Instance.iScore += objType == ObjType.CANDY ? 10 : 20;
        if (!dTarget.ContainsKey(key) || dTarget[key] <= 0)
            return;
        dTarget[key]--;
        Sprite_cow cow = GamePanelUI.action.GetCow(key);
        cow.iNumber = dTarget[key];

        CandyIco ico = NewIco(objType == ObjType.ICE ? obj.GetComponent<IceCreamObj>().GetPos() : obj.transform.localPosition);
        ico.SetSprite(cow.bubble.BubbleSprite.GetComponent<SpriteRenderer>().sprite);
        // ClearRemoveDotween sets the end height and moves x by the slot (1: +0.5, 2: +0.2) and the board width: hand it the slot less those.
        Vector3 vPos = CandySpawner.spawn.transform.InverseTransformPoint(cow.transform.position);
        vPos.x += (9 - Singleton<LevelManager>.Instance.GribVisibleSize.width) * 0.38f - (cow.iIndexLocal == 1 ? 0.5f : cow.iIndexLocal == 2 ? 0.2f : 0f);
        ico.StartCoroutine(ico.ClearRemoveDotween(false, vPos, cow, false, objType == ObjType.CANDY, key));
    }

    /// <summary>
    /// A flying icon on the board at pos.
    /// </summary>
    CandyIco NewIco(Vector3 pos)
    {
        GameObject go = Instantiate(CandyIcoPrefab);
        go.transform.SetParent(CandySpawner.spawn.transform, false);
        go.transform.localPosition = pos;
        return go.GetComponent<CandyIco>();
    }

    bool IsAllTargetDone()
    {
        foreach (int v in dTarget.Values)
        {
            if (v > 0)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Called when a player's move has settled.
    /// </summary>
    public void CheckEnd()
    {
        if (isWinFlag || isLoseFlag)
            return;
        if (IsAllTargetDone())
        {
            isWinFlag = true;
            StartCoroutine(IEWin());
            return;
        }
        if (LevelManager.iNowMove <= 0)
        {
            OutOfMoves();
            return;
        }
        iMoveCount++;
        if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER && iMoveCount % Singleton<LevelManager>.Instance.wolfbout == 0)
        {
            WolfSkill();
        }
        RemoveControlle.Controlle.CheckStalemateGoIEnumerator(false);
    }

    /// <summary>
    /// The boss drops each wolfskill top onto as many plain candies as the level says.
    /// </summary>
    void WolfSkill()
    {
        List<CandyObj> list = RemoveControlle.Controlle.GetPlainCandys();
        foreach (KeyValuePair<string, int> kv in Singleton<LevelManager>.Instance.wolfskill)
        {
            for (int i = 0; i < kv.Value && list.Count > 0; i++)
            {
                CandyObj co = list[Random.Range(0, list.Count)];
                list.Remove(co);
                isWolfSkill = true;
                CandyIco ico = NewIco(Ulti.GetPositionByRowCol(Singleton<LevelManager>.Instance.GribVisibleSize.height + 1, Singleton<LevelManager>.Instance.GribVisibleSize.width / 2));
                ico.gameObject.SetActive(false);
                ico.SetSprite(GameController.Instance.TopSprite[int.Parse(Singleton<DataManager>.Instance.dDataGameTop[kv.Key]["type"]) - 1]);
                StartCoroutine(ico.DotweenSkill(ico.gameObject, co.candy.Position, kv.Key));
            }
        }
    }

    void OutOfMoves()
    {
        int index = -1;
        int count = 0;
        for (int i = 0; i < lTargetKey.Count; i++)
        {
            if (dTarget[lTargetKey[i]] > 0)
            {
                count++;
                index = i;
            }
        }
        Singleton<DataManager>.Instance.bLoseTip = count == 1;
        Singleton<DataManager>.Instance.iLoseTipCount1 = dTarget[lTargetKey[index]];
        Singleton<DataManager>.Instance.iLoseTipCount2 = index;
        olddibancount = dTarget[lTargetKey[index]];
        Singleton<LevelManager>.Instance.bLose = true;
        GamePanelUI.action.isOpenLoseBuyStep = true;
        // 中国版: the panel with the China price and ads keeps its own buy count
        if (InitGame.isChina)
        {
            UI.Instance.OpenPanel(UIPanelType.LoseBuyStep, null);
            return;
        }
        Singleton<LevelManager>.Instance.bBuySetupOne++;
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.LoseBuyStepUI);
    }

    public Sprite getNewSprite(int index)
    {
        return GamePanelUI.action.GetCow(lTargetKey[index]).bubble.BubbleSprite.GetComponent<SpriteRenderer>().sprite;
    }

    /// <summary>
    /// After the buy-moves screen: true = moves were bought, play on; false = the level is lost.
    /// </summary>
    public void PlayLoseAn(bool isBuy = true)
    {
        GameLogic.action.mGameState = isBuy ? GAMESTATE.WAIT : GAMESTATE.OVER;
    }

    /// <summary>
    /// The level is given up (restart or quit); its life went when Play started it.
    /// </summary>
    public void overlevelGame()
    {
        GameLogic.action.mGameState = GAMESTATE.OVER;
    }

    public int GetStar(int score)
    {
        LevelManager level = Singleton<LevelManager>.Instance;
        if (score >= level.levelMasteryScore3) return 3;
        if (score >= level.levelMasteryScore2) return 2;
        return 1;
    }

    /// <summary>
    /// Remaining moves become specials (RemainMoveChangeSkill weights), every special goes off,
    /// then score and stars are kept and the map opens.
    /// </summary>
    IEnumerator IEWin()
    {
        yield return new WaitForSeconds(0.5f);
        Dictionary<string, int> chance = Singleton<LevelManager>.Instance.RemainMoveChangeSkill;
        while (LevelManager.iNowMove > 0 && chance.Count > 0)
        {
            List<CandyObj> list = RemoveControlle.Controlle.GetPlainCandys();
            if (list.Count == 0)
                break;
            CandyObj co = list[Random.Range(0, list.Count)];
            co.candy.State = CandyState.WAIT;
            LevelManager.iNowMove--;
            GamePanelUI.action.SetMovesView(LevelManager.iNowMove, 0.68f);
            Singleton<LevelManager>.Instance.iScore += 50;
            CandyIco ico = NewIco(Ulti.GetPositionByRowCol(Singleton<LevelManager>.Instance.GribVisibleSize.height + 1, 0));
            SkillType type = (SkillType)System.Enum.Parse(typeof(SkillType), CandySpawner.RandomKey(chance));
            StartCoroutine(ico.DotweenMoveSkill(true, ico.gameObject, co.transform.localPosition, co.candy.Position, co.candy.Key, type));
            StartCoroutine(IEIdle(co, 1.5f));
            yield return new WaitForSeconds(0.2f);
        }
        LevelManager.iNowMove = 0;
        GamePanelUI.action.SetMovesView(0, 0.68f);
        yield return new WaitForSeconds(1.6f);
        while (true)
        {
            while (!GameLogic.action.IsSettled())
                yield return null;
            List<CandyObj> skills = RemoveControlle.Controlle.GetSkillCandys();
            if (skills.Count == 0)
                break;
            RemoveControlle.Controlle.RemoveSkills(skills, null);
            yield return new WaitForSeconds(0.3f);
        }
        SaveWin();
        yield return new WaitForSeconds(1f);
        GameLogic.action.mGameState = GAMESTATE.OVER;
        Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.LevelScene);
    }

    IEnumerator IEIdle(CandyObj co, float time)
    {
        yield return new WaitForSeconds(time);
        if (co)
            co.candy.State = CandyState.IDLE;
    }

    void SaveWin()
    {
        int lv = Singleton<LevelManager>.Instance.iLevelIndex;
        int score = Singleton<LevelManager>.Instance.GetScore();
        int star = GetStar(score);
        DataManager data = Singleton<DataManager>.Instance;
        if (data.GetDBKey("DB_LevelStar_" + lv, 0) < star)
            data.SaveDBKey("DB_LevelStar_" + lv, star);
        if (data.GetDBKey("DB_LevelScore_" + lv, 0) < score)
            data.SaveDBKey("DB_LevelScore_" + lv, score);
        if (Singleton<UserManager>.Instance.iNowPassLevelID < lv)
        {
            Singleton<UserManager>.Instance.iNowPassLevelID = lv;
            data.SaveDBKey("DB_iNowPassLevelID", lv);
        }
    }
}
