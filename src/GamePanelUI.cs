/*
 * Runs the in-level HUD. OnStart shows the moves and builds one objective slot per target key, in
 * lTargetKey order. ClickSkill arms a booster and opens the mask; while it is armed, GameLogic
 * passes the next board tap to UseSkill, which spends the booster, acts and disarms. isSkillOpen
 * and nowSkill hold the armed state between those calls, and a booster is spent on use, not when
 * armed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The in-level HUD: moves, the objective bar (one Sprite_cow slot per target), the boosters
/// and the pause button.
/// </summary>
public class GamePanelUI : BaseUI
{
    public static GamePanelUI action;
    public bool isOpenLoseBuyStep;
    public Text MovesText;
    public GameObject CowParent;
    public GameObject CowPrefab;
    public GameObject SkillMask;
    public SkilliNumber SkillSpoon;
    public SkilliNumber SkillDropper;
    public SkilliNumber SkillBrush;
    public SkilliNumber SkillXipai;
    public SkilliNumber SkillCream;
    /// <summary>
    /// Slots in target order; GetCow looks one up by key.
    /// </summary>
    public List<Sprite_cow> lCow = new List<Sprite_cow>();
    bool isSkillOpen;
    Put_SkillType nowSkill;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.GamePanelUI;
    }

    protected override void OnAwake()
    {
        action = this;
        // Each counter gets a fixed number, 1 to 5 in button order.
        SkillSpoon.type = 1;
        SkillDropper.type = 2;
        SkillBrush.type = 3;
        SkillXipai.type = 4;
        SkillCream.type = 5;
    }

    public override void OnStart()
    {
        SetMovesView(LevelManager.iNowMove, 0f);
        SkillMask.SetActive(false);
        GuideUI.action.Inithide();
        // The slots sit at the height where CandyIco.ClearRemoveDotween ends a target's flight.
        CowParent.transform.localPosition = new Vector3(0, Singleton<LevelManager>.Instance.GribVisibleSize.height * 0.38f + 4f, 0);
        for (int i = 0; i < PassLevel.action.lTargetKey.Count; i++)
        {
            string key = PassLevel.action.lTargetKey[i];
            GameObject go = Instantiate(CowPrefab);
            go.transform.SetParent(CowParent.transform, false);
            Sprite_cow cow = go.GetComponent<Sprite_cow>();
            // Slots are numbered from 1 and start with the target's count from dTarget.
            cow.InitCow(i + 1, key, PassLevel.GetObjType(key), PassLevel.action.dTarget[key]);
            lCow.Add(cow);
        }
    }

    /// <summary>
    /// Back from the pause screen the board takes touches again.
    /// </summary>
    void Update()
    {
        // PauseUI.action uses Unity's null check, so the flag comes back on the frame after the
        // pause screen is gone.
        if (!GameLogic.action.isTouch && !PauseUI.action)
        {
            GameLogic.action.isTouch = true;
        }
    }

    public Sprite_cow GetCow(string key)
    {
        // Returns null when no slot has the key.
        return lCow.Find(x => x.key == key);
    }

    public void SetMovesView(int iMove, float time)
    {
        MovesText.text = iMove.ToString();
    }

    public void OnPause()
    {
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.PauseUI);
    }

    public void OnSkillSpoon() { ClickSkill(Put_SkillType.skill_spoon); }
    public void OnSkillDropper() { ClickSkill(Put_SkillType.skill_dropper); }
    public void OnSkillBrush() { ClickSkill(Put_SkillType.skill_brush); }
    public void OnSkillXipai() { ClickSkill(Put_SkillType.skill_xipai); }
    public void OnSkillCream() { ClickSkill(Put_SkillType.skill_cream); }

    /// <summary>
    /// Arms a booster (or disarms it on a second tap); with none left the buy screen opens.
    /// </summary>
    public void ClickSkill(Put_SkillType type)
    {
        // Ignored before the level starts, after a win, or while the board is unsettled.
        if (!PassLevel.isLevelStart || PassLevel.isWinFlag || !GameLogic.action.IsSettled())
            return;
        // Tapping the armed booster again disarms it. Tapping a different one first disarms the
        // current booster and then arms the new one.
        if (isSkillOpen)
        {
            bool same = nowSkill == type;
            CloseAllSkill();
            if (same)
                return;
        }
        // The buy screen opens only when both the count and the timed uses are used up, with this
        // booster preselected.
        if (Singleton<UserManager>.Instance.getSkill(type) <= 0 && Singleton<UserManager>.Instance.getSkillTime(type) <= 0)
        {
            Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType = type;
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuySkillUI);
            return;
        }
        nowSkill = type;
        SkillBg.action.OpenSkill();
        SkillBg.action.ShowSkillIcon(type);
        GameUI.action.OpenSkill();
        OpenSkill();
    }

    public bool IsSkillOpen()
    {
        return isSkillOpen;
    }

    /// <summary>
    /// The armed booster acts on the tapped cell: xipai reshuffles, the others remove the piece.
    /// </summary>
    public void UseSkill(int row, int col)
    {
        // The pandaSkill path removes the tapped piece without spending a booster and leaves the
        // booster state as it is. A tap on an empty cell does nothing.
        if (pandaSkill.action.isOpen)
        {
            if (RemoveControlle.Controlle.CheckCandyNull(row, col, true))
            {
                RemoveControlle.Controlle.RemoveSkills(new List<CandyObj> { CandySpawner.spawn.CandyObjArray[row, col] }, null);
                GameLogic.action.isSkillRun = true;
                GameUI.action.CloseBgFrozen();
            }
            return;
        }
        // A reshuffle ignores the tapped cell and does not set isSkillRun, so it leads to no
        // level-end check.
        if (nowSkill == Put_SkillType.skill_xipai)
        {
            Singleton<UserManager>.Instance.useSkill(nowSkill);
            RemoveControlle.Controlle.Shuffle();
        }
        else if (RemoveControlle.Controlle.CheckCandyNull(row, col, true))
        {
            Singleton<UserManager>.Instance.useSkill(nowSkill);
            RemoveControlle.Controlle.RemoveSkills(new List<CandyObj> { CandySpawner.spawn.CandyObjArray[row, col] }, null);
            GameLogic.action.isSkillRun = true;
        }
        else
        {
            // An empty cell keeps the booster armed for another tap.
            return;
        }
        CloseAllSkill();
        ResetSkillIcon(nowSkill);
    }

    void CloseAllSkill()
    {
        SkillBg.action.CloseSkill(true, false);
        GameUI.action.CloseSkill();
        CloseSkill(true, false);
    }

    public void OpenSkill()
    {
        isSkillOpen = true;
        SkillMask.SetActive(true);
    }

    public void CloseSkill(bool bAnimation, bool isPanda)
    {
        isSkillOpen = false;
        SkillMask.SetActive(false);
    }

    public void ResetSkillIcon(Put_SkillType type)
    {
        // All five counters are re-read, whatever type was used.
        SkillSpoon.Init();
        SkillDropper.Init();
        SkillBrush.Init();
        SkillXipai.Init();
        SkillCream.Init();
    }
}
