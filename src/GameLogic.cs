/*
 * Each frame while WAIT, Update advances drops and waits for the board to rest for three frames.
 * It then ends a pending move or booster, or reads input. A swap flows from CandySelecter to
 * IESwap to Swap; a swap that is kept sets isUserMove and isMoveRun. Once the board rests again,
 * MoveEnd makes every top jump and asks PassLevel whether the level has ended, and booster use
 * reaches the same check through isSkillRun. Other classes share this state through the static
 * action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The board's turn: builds the level, pumps DropController while the board settles, takes the
/// player's swap from the pointer, and ends each move (fleas, win/lose, stalemate).
/// </summary>
public class GameLogic : MonoBehaviour
{
    public static GameLogic action;
    /// <summary>
    /// Any state other than WAIT freezes the whole turn loop, drops included.
    /// </summary>
    public GAMESTATE mGameState = GAMESTATE.WAIT;
    public bool isUserMove;
    /// <summary>
    /// GamePanelUI turns this back on once no pause screen exists.
    /// </summary>
    public bool isTouch = true;
    /// <summary>
    /// Only its Camera component is used, to turn the pointer into a board position.
    /// </summary>
    public Component mainCameraS;
    /// <summary>
    /// A player's move is resolving; cleared when the board rests again.
    /// </summary>
    bool isMoveRun;
    /// <summary>
    /// A booster acted; the level end is checked when the board rests again.
    /// </summary>
    public bool isSkillRun;
    /// <summary>
    /// The piece that was pressed, kept until the drag passes half a cell, the button is released
    /// or input is blocked; downPos is the screen point of that press.
    /// </summary>
    CandyObj downCandy;
    Vector3 downPos;
    /// <summary>
    /// Counts the settled frames in a row; zero means the board is moving or has just come to rest.
    /// </summary>
    int iSettleFrame;

    void Awake()
    {
        action = this;
    }

    void Start()
    {
        // The grid is built first, then tops and candies. The boosters come after the candies
        // because they turn a placed candy into a special, and the stalemate check then sees the
        // board with them applied.
        GribSpawner.spawn.InitGrib();
        TopSpawner.spawn.InitTops();
        CandySpawner.spawn.InitCandys();
        UsePlaySkill();
        RemoveControlle.Controlle.CheckStalemateGoIEnumerator(false);
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.ReadyGoUI);
    }

    /// <summary>
    /// The boosters picked on the Play panel: 3 more moves, a bomb, a colour bomb.
    /// </summary>
    void UsePlaySkill()
    {
        DataManager data = Singleton<DataManager>.Instance;
        // A booster applies only when it was picked and useSkill returns true. The picks are
        // cleared afterwards, so they are spent on this level only.
        if (data.bSelectPlaySkill1 && Singleton<UserManager>.Instance.useSkill(Put_SkillType.play1))
        {
            LevelManager.iNowMove += 3;
        }
        if (data.bSelectPlaySkill2 && Singleton<UserManager>.Instance.useSkill(Put_SkillType.play2))
        {
            List<CandyObj> list = RemoveControlle.Controlle.GetPlainCandys();
            list[Random.Range(0, list.Count)].ChangeToSkill(SkillType.BOMB_SKILL, true, false, true);
        }
        if (data.bSelectPlaySkill3 && Singleton<UserManager>.Instance.useSkill(Put_SkillType.play3))
        {
            List<CandyObj> list = RemoveControlle.Controlle.GetPlainCandys();
            list[Random.Range(0, list.Count)].ChangeToSkill(SkillType.C_5_SKILL, true, false, true);
        }
        data.bSelectPlaySkill1 = data.bSelectPlaySkill2 = data.bSelectPlaySkill3 = false;
    }

    void Update()
    {
        if (mGameState != GAMESTATE.WAIT)
            return;
        // Runs every frame before the settle test, so falling and refilling go on while the turn
        // waits.
        DropController.Controlle.DropAndSpawn();
        if (!IsSettled())
        {
            iSettleFrame = 0;
            return;
        }
        // lines are looked for once each time the board comes to rest
        if (iSettleFrame == 0 && RemoveControlle.Controlle._checkAction())
            return;
        // A check that finds lines returns before this, leaving the counter at 0, so the next
        // settled frame checks again; this repeats until a rest finds no lines.
        iSettleFrame++;
        // The counter goes from 0 to 1 on the first settled frame and to 2 on the next; the third
        // settled frame in a row reaches 3 and goes on. Any unsettled frame resets it.
        if (iSettleFrame < 3)
            return;
        // A finished move is handled before a booster end, and input is read only when neither is
        // pending; each is handled on its own frame.
        if (isMoveRun)
        {
            isMoveRun = false;
            MoveEnd();
            return;
        }
        if (isSkillRun)
        {
            isSkillRun = false;
            PassLevel.action.CheckEnd();
            return;
        }
        CandySelecter();
    }

    /// <summary>
    /// Nothing moves, is removed, hops or waits for the belt step.
    /// </summary>
    public bool IsSettled()
    {
        // isUserMove alone keeps the board unsettled, so MoveEnd can run only after something
        // clears it.
        if (!PassLevel.action.isCanUseSkill(true) || PassLevel.action.isWolfSkill || isUserMove)
            return false;
        // Belt transfers hold the board unless the level is already won.
        if (!PassLevel.isWinFlag && (DropController.Controlle.isUserTransfer || DropController.Controlle.nowUserTransfer))
            return false;
        // Only visible cells are scanned, and a single jumping or dropping top is enough to return
        // false.
        for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
        {
            for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.width; j++)
            {
                TopObj top = TopSpawner.spawn.TopObjArray[i, j];
                if (top && (top.isJump || top.isDrop))
                    return false;
            }
        }
        return true;
    }

    void MoveEnd()
    {
        RemoveControlle.Controlle.iCombo = 0;
        // All tops are gathered before any of them jumps, so a jump that changes TopObjArray
        // cannot make a top move twice or be missed in this pass.
        List<TopObj> fleas = new List<TopObj>();
        for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
        {
            for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.width; j++)
            {
                TopObj top = TopSpawner.spawn.TopObjArray[i, j];
                if (top)
                    fleas.Add(top);
            }
        }
        foreach (TopObj top in fleas)
        {
            top.jump();
        }
        PassLevel.action.CheckEnd();
    }

    /// <summary>
    /// Board cell under the pointer, or (-1, -1).
    /// </summary>
    Vector2 GetCell(Vector3 screenPos)
    {
        Vector3 world = mainCameraS.GetComponent<Camera>().ScreenToWorldPoint(screenPos);
        Vector3 local = CandySpawner.spawn.transform.InverseTransformPoint(world);
        // Rounding puts cell centres at whole multiples of CandySzie. A local point at (1.4, 2.6)
        // times CandySzie gives col 1 and row 3; anything below -0.5 of a cell rounds to -1 and is
        // rejected.
        int col = Mathf.RoundToInt(local.x / DataManager.CandySzie);
        int row = Mathf.RoundToInt(local.y / DataManager.CandySzie);
        if (row < 0 || col < 0 || row >= Singleton<LevelManager>.Instance.GribVisibleSize.height || col >= Singleton<LevelManager>.Instance.GribVisibleSize.width)
            return new Vector2(-1, -1);
        // x holds the row and y the column, matching the [row, col] order of the arrays.
        return new Vector2(row, col);
    }

    void CandySelecter()
    {
        // Any block drops the pressed piece, so a drag cannot carry over a pause, a win or the
        // last move.
        if (!PassLevel.isLevelStart || !isTouch || PassLevel.isWinFlag || PassLevel.isLoseFlag || LevelManager.iNowMove <= 0)
        {
            downCandy = null;
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 cell = GetCell(Input.mousePosition);
            downCandy = null;
            // A press off the board clears the selection, and nothing else happens this frame.
            if (cell.x < 0)
                return;
            // An armed booster takes the tap instead of a swap.
            if (GamePanelUI.action.IsSkillOpen())
            {
                GamePanelUI.action.UseSkill((int)cell.x, (int)cell.y);
                return;
            }
            if (RemoveControlle.Controlle.CanSwap((int)cell.x, (int)cell.y) && Guide.action.CanSwap((int)cell.x, (int)cell.y))
            {
                downCandy = CandySpawner.spawn.CandyObjArray[(int)cell.x, (int)cell.y];
                downPos = Input.mousePosition;
            }
        }
        if (downCandy && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)))
        {
            Vector3 delta = Input.mousePosition - downPos;
            // The screen movement is compared with half of CandySzie. The larger axis picks the
            // direction, and screen up means row + 1; a delta of (0.7, -0.2) times CandySzie moves
            // one column right.
            if (Mathf.Abs(delta.x) > DataManager.CandySzie / 2 || Mathf.Abs(delta.y) > DataManager.CandySzie / 2)
            {
                int row = (int)downCandy.candy.Position.x;
                int col = (int)downCandy.candy.Position.y;
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                    col += delta.x > 0 ? 1 : -1;
                else
                    row += delta.y > 0 ? 1 : -1;
                CandyObj a = downCandy;
                // Cleared before the checks, so one drag gives at most one swap attempt, even when
                // the target is refused.
                downCandy = null;
                // The target must hold a swappable piece that the guide allows, with no wall
                // between the two cells.
                if (RemoveControlle.Controlle.CheckCandyNull(row, col, true) && RemoveControlle.Controlle.CanSwap(row, col) && Guide.action.CanSwap(row, col)
                    && !RemoveControlle.Controlle.IsWall((int)a.candy.Position.x, (int)a.candy.Position.y, row, col))
                {
                    StartCoroutine(IESwap(a, CandySpawner.spawn.CandyObjArray[row, col]));
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            downCandy = null;
        }
    }

    /// <summary>
    /// Swaps two neighbours; the swap stays when it makes a line (or sets off specials) and costs
    /// a move, otherwise the pieces go back.
    /// </summary>
    public IEnumerator IESwap(CandyObj a, CandyObj b)
    {
        // The swap comes first because the line test below reads the board after the exchange.
        yield return StartCoroutine(Swap(a, b));
        bool isSkill = RemoveControlle.Controlle.IsSkillSwap(a, b);
        if (isSkill || RemoveControlle.Controlle.IsLineAt((int)a.candy.Position.x, (int)a.candy.Position.y)
            || RemoveControlle.Controlle.IsLineAt((int)b.candy.Position.x, (int)b.candy.Position.y))
        {
            // A move is spent only when the swap is kept.
            LevelManager.iNowMove--;
            GamePanelUI.action.SetMovesView(LevelManager.iNowMove, 0.68f);
            isUserMove = true;
            isMoveRun = true;
            RemoveControlle.Controlle.iCombo = 0;
            // Records the pair for RemoveControlle. Two specials combine through RemoveSkillSwap;
            // plain pieces go through the normal line check.
            RemoveControlle.Controlle.lSwapCandy = new List<CandyObj> { a, b };
            if (isSkill)
                RemoveControlle.Controlle.RemoveSkillSwap(a, b);
            else
                RemoveControlle.Controlle._checkAction();
            Guide.action.SwapDone();
            yield break;
        }
        // Swap reads the positions at call time, so calling it again on the same pair sends both
        // pieces back, and no move is spent.
        yield return StartCoroutine(Swap(a, b));
    }

    /// <summary>
    /// a and b trade cells: the grid at once, the pieces in 0.2 s.
    /// </summary>
    IEnumerator Swap(CandyObj a, CandyObj b)
    {
        Vector2 pa = a.candy.Position, pb = b.candy.Position;
        a.candy.State = CandyState.MOVING;
        b.candy.State = CandyState.MOVING;
        // The grid changes at once; the pieces stay MOVING during the 0.2 s flight and are set to
        // IDLE after it.
        RemoveControlle.Controlle.SwapArray((int)pa.x, (int)pa.y, (int)pb.x, (int)pb.y);
        a.MoveTo((int)pb.x, (int)pb.y, 0.2f, null);
        b.MoveTo((int)pa.x, (int)pa.y, 0.2f, null);
        yield return new WaitForSeconds(0.2f);
        a.candy.State = CandyState.IDLE;
        b.candy.State = CandyState.IDLE;
    }

    /// <summary>
    /// A board object of the given layer was hit or removed.
    /// </summary>
    public void removeObj(ObjType objType, GameObject obj, float time, string key = "")
    {
        // barriers and ice creams do not say their key
        if (key == string.Empty)
            key = objType == ObjType.BARRIER ? obj.GetComponent<BarrierObj>().barrier.Key : obj.GetComponent<IceCreamObj>().ice.Key;
        // When no key is passed, any layer other than BARRIER is read as an IceCreamObj, so such
        // calls need that component. The target is counted before an ICE object is destroyed 0.1 s
        // later.
        PassLevel.action.RemoveTarget(objType, obj, key);
        if (objType == ObjType.ICE)
        {
            Destroy(obj, 0.1f);
        }
    }
}
