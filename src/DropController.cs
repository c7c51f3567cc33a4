/*
 * Refills the board after pieces are cleared. In each column, pieces fall toward row 0 into empty
 * playable cells, and new pieces are spawned where the column stays open. Gaps that stay shut are
 * fed diagonally from the upper-left or upper-right neighbour, and "O" tops pull a piece from a
 * matching "I" top. DropAndSpawn runs Drop and then checkHui for function "1" transfer chains;
 * after a user move, IEcheckUserMove and UserMoveAction lead to useTransfer, which shifts function
 * "2" chains one cell. All methods share the CandySpawner, TopSpawner and GribSpawner arrays
 * indexed [row, col], and the movement rules in DataManager tables.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps only a few flags of its own; everything it moves lives in the spawners' arrays, so each
/// method reads the board as it stands at the moment of the call.
/// </summary>
public class DropController : MonoBehaviour {
    
	public float DELAY = 0.2f;
	/// <summary>
	/// Set true when _DropAndSpawn finishes, or when it leaves because the game state is not WAIT;
	/// the early return while PassLevel.action.isRestChange is set leaves it as it was.
	/// </summary>
	public bool isDropEnd = true;
	
	/// <summary>
	/// Result of the last board-wide isCanMove check made in _DropAndSpawn.
	/// </summary>
	private bool isMove = true;
	/// <summary>
	/// Static handle set to the instance in Start, so it is null until that Start has run; with
	/// several instances, the last one to start is kept.
	/// </summary>
	public static DropController Controlle;

    /// <summary>
    /// Set by IEcheckUserMove once the board has settled after a user move; _DropAndSpawn then
    /// waits for an idle board, clears it and starts UserMoveAction.
    /// </summary>
    public bool isUserTransfer = false;
    /// <summary>
    /// True from the moment _DropAndSpawn sees isUserTransfer until UserMoveAction has run
    /// useTransfer; it stays true across passes while the idle check keeps failing.
    /// </summary>
    public bool nowUserTransfer = false;

    public float time = 0;

	// Use this for initialization
	void Start () {
		Controlle = this;
	}


	public void DropAndSpawn() {
		_DropAndSpawn ();
	}


	/// <summary>
	/// One refill pass. It returns early unless GameLogic reports WAIT and no reset is running;
	/// past those checks it always runs Drop and checkHui before handling the user-move and
	/// transfer flags.
	/// </summary>
	public void _DropAndSpawn() {
        // The board-wide check is made and then replaced by true, so the drop pass below runs
        // whatever the pieces' states are; the per-cell checks inside Drop decide what may
        // actually move.
        isMove = isCanMove(false);
        isMove = true;
        // Outside WAIT nothing moves, but the pass still counts as ended.
        if(GameLogic.action.mGameState != GAMESTATE.WAIT)
        {
            isDropEnd = true;
            return;
        }

        // During a reset the pass stops without touching isDropEnd.
        if (PassLevel.action.isRestChange)
        {
            return;
        }

        if (isMove && !PassLevel.action.isRestChange) { 
            CandySpawner.spawn.ClearCandyDropObjArray ();

            Drop();

            // Runs after Drop, so the loop chains see the cells Drop has just filled or emptied.
            checkHui();//检测回环

            // The flag is cleared right after the watcher starts, so one user move starts one
            // IEcheckUserMove however many passes follow.
            if(GameLogic.action.isUserMove)
            {
                StartCoroutine(IEcheckUserMove());
                GameLogic.action.isUserMove = false;
            }
        }

        // The transfer step waits for a strictly idle board: isCanMove(true) also rejects any
        // piece that is not IDLE or still has isShake set. If it fails, both flags stay set and
        // the next pass tries again.
        if (isUserTransfer)
        {
            nowUserTransfer = true;

            isMove = isCanMove(true);

            if(isMove)
            {
                // Cleared before the coroutine starts, so a later pass cannot start a second
                // UserMoveAction for the same move.
                isUserTransfer = false;
                StartCoroutine(UserMoveAction());

                isMove = isCanMove(false);
            }
            else
            {
                isMove = false;
            }

            
        }


        isDropEnd = true;
    }

    /// <summary>
    /// Scans every visible cell, with j over columns and i over rows. Empty cells never block. A
    /// piece in REMOVE, MOVING, REMOVING, REMOVEEND or WAIT makes the result false; with
    /// isCheckMove, any piece not IDLE or with isShake set does too. The overload taking a row and
    /// a column tests a single cell instead.
    /// </summary>
    public bool isCanMove(bool isCheckMove = false)
    {
        bool canMove = true;
        for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.width; j++)
        {
            for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
            {
                CandyObj co = CandySpawner.spawn.CandyObjArray[i, j];
                if (co)
                {
                    if (co.candy.State == CandyState.REMOVE
                        || co.candy.State == CandyState.MOVING
                        || co.candy.State == CandyState.REMOVING
                        || co.candy.State == CandyState.REMOVEEND
                        || co.candy.State == CandyState.WAIT)
                    {
                        canMove = false;
                        // Once a cell has failed there is no need for the stricter test; the scan
                        // still runs to the end, but the result stays false.
                        continue;
                    }
                }

                if (isCheckMove && co)
                {
                    if (co.candy.State != CandyState.IDLE || co.candy.isShake)
                    {
                        canMove = false;
                    }
                }
            }
        }
        return canMove;
    }

    /// <summary>
    /// Polls the board every 0.01 s while any piece is being removed, in MOVE, MOVING or WAIT, or
    /// shaking. On the first poll that finds none, it calls Drop once, waits one more 0.01 s and
    /// leaves the loop. It then sets isUserTransfer so the next _DropAndSpawn pass can start the
    /// transfer step. MOVE counts here, although the board-wide isCanMove(false) does not test it.
    /// </summary>
    public IEnumerator IEcheckUserMove()
    {
        bool isCheck = true;

        while(isCheck)
        {
            isCheck = false;
            for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.width; j++)
            {
                for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
                {
                    if (CandySpawner.spawn.CandyObjArray[i, j])
                    {
                        if (CandySpawner.spawn.CandyObjArray[i, j].candy.State == CandyState.REMOVE)
                        {
                            isCheck = true;
                        }
                        else if (CandySpawner.spawn.CandyObjArray[i, j].candy.State == CandyState.REMOVING)
                        {
                            isCheck = true;
                        }
                        else if (CandySpawner.spawn.CandyObjArray[i, j].candy.State == CandyState.REMOVEEND)
                        {
                            isCheck = true;
                        }
                        else if (CandySpawner.spawn.CandyObjArray[i, j].candy.State == CandyState.MOVE)
                        {
                            isCheck = true;
                        }
                        else if (CandySpawner.spawn.CandyObjArray[i, j].candy.State == CandyState.MOVING)
                        {
                            isCheck = true;
                        }
                        else if (CandySpawner.spawn.CandyObjArray[i, j].candy.State == CandyState.WAIT)
                        {
                            isCheck = true;
                        }
                        else if(CandySpawner.spawn.CandyObjArray[i, j].candy.isShake)
                        {
                            isCheck = true;
                        }
                    }
                }
            }
            // Drop runs only on the settled poll, and since isCheck is false, this is the last
            // iteration.
            if(!isCheck)
            {
                Drop();
            }
            yield return new WaitForSeconds(0.01f);
        }
        



        isUserTransfer = true;
    }

    /// <summary>
    /// Runs once per user move. It polls until PassLevel.action.isCanUseSkill(true) holds and the
    /// level is neither won nor resetting, then calls RemoveControlle.Controlle._checkAction once.
    /// Next it clears the isQingpingList flags of every "QP" piece and waits for the same condition
    /// again without calling anything. Finally it runs useTransfer and clears nowUserTransfer.
    /// While the level is won or resetting, each wait keeps polling.
    /// </summary>
    public IEnumerator UserMoveAction()
    {

        yield return new WaitForSeconds(0.1f);

        bool isok = false;
        while(!isok)
        {
            // The first check comes after this second 0.1 s wait, so _checkAction runs at least
            // 0.2 s after the coroutine starts.
            yield return new WaitForSeconds(0.1f);

            bool isuseskill = PassLevel.action.isCanUseSkill(true);

           
            if(isuseskill)
            {

                // isuseskill is already known to be true here; the won and reset flags are what
                // can still hold the loop.
                if (!PassLevel.isWinFlag && !PassLevel.action.isRestChange && isuseskill) {
                    RemoveControlle.Controlle._checkAction();
                    isok = true;
                }
                yield return new WaitForSeconds(0.1f);
            }

        }



        List<CandyObj> jelly = new List<CandyObj>();
        
        for (int j = 0; j <  Singleton<LevelManager>.Instance.GribVisibleSize.width; j++)
        {
            for (int i = 0; i <  Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
            {
                if (CandySpawner.spawn.CandyObjArray[i, j])
                {
                    // Every flag in isQingpingList of a "QP" piece is set back to false; pieces
                    // with any other key are left alone.
                    if (CandySpawner.spawn.CandyObjArray[i, j].candy.Key == "QP")
                    {
                        for (int k = 0; k < CandySpawner.spawn.CandyObjArray[i, j].isQingpingList.Length; k++)
                        {
                            CandySpawner.spawn.CandyObjArray[i, j].isQingpingList[k] = false;
                        }
                        
                    }
                }
            }
        }

        // Second wait on the same condition, but nothing is called when it holds, so useTransfer
        // starts only once the board allows skills again after _checkAction.
        isok = false;
        while(!isok)
        {
            yield return new WaitForSeconds(0.1f);
            bool isuseskill = PassLevel.action.isCanUseSkill(true);


            if(isuseskill)
            {
                if (!PassLevel.isWinFlag && !PassLevel.action.isRestChange && isuseskill)
                {
                    isok = true;
                }
                yield return new WaitForSeconds(0.001f);
            }

        }

        // nowUserTransfer is cleared only after the shift has been started, so it covers the whole
        // transfer step.
        useTransfer();
        nowUserTransfer = false;

    }

    /// <summary>
    /// Full straight-and-diagonal refill. Existing pieces fall in every column before any column
    /// gets new pieces. Then each empty playable cell looks upward for an "O" top reached through
    /// movable cells and hands it to Door. Last, DropFunctionMerge2 fills from the side what is
    /// still empty. type is passed on to DropTo and to the spawner.
    /// </summary>
    public void Drop(int type = 1)
    {

        for (int iCol = 0; iCol <  Singleton<LevelManager>.Instance.GribVisibleSize.width; iCol++)
        {
            fallExistingByCol(iCol, type);
        }

        for (int iCol = 0; iCol <  Singleton<LevelManager>.Instance.GribVisibleSize.width; iCol++)
        {
            AddNewCandyByCol(iCol, type);
        }

        for (int iCol = 0; iCol <  Singleton<LevelManager>.Instance.GribVisibleSize.width; iCol++)
        {
            for (int i = 0; i <  Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
            {
                // Cells with no grid cell object are holes in the board and are never filled.
                if (isNullGrid(i, iCol))
                    continue;
                if (CandySpawner.spawn.CandyObjArray[i, iCol] == null)
                {
                    // Scans upward from the gap; an unmovable cell ends the scan. The first "O"
                    // top met before that makes Door run for that top's own cell j, not for the
                    // gap i, and Door does nothing if cell j already holds a piece.
                    for (int j = i; j <  Singleton<LevelManager>.Instance.GribVisibleSize.height; j++)
                    {
                        if (!isCanMove(j, iCol))
                            break;

                        if (TopSpawner.spawn.TopObjArray[j, iCol])
                        {
                            string topkey = TopSpawner.spawn.TopObjArray[j, iCol].top.Key;

                            if (topkey == "O")
                            {
                                Door(j, iCol);
                                break;
                            }
                        }
                    }
                }
            }
        }
         // Diagonal filling comes last, so it works only on the gaps that the straight fall, the
         // spawn and Door have left.
         DropFunctionMerge2();
    }

    /// <summary>
    /// Spawns new pieces into one column, but nothing happens while any piece in the column is in
    /// REMOVE, REMOVING or REMOVEEND. Otherwise every column first lets its pieces fall. Then each
    /// empty playable cell, bottom to top, gets a new piece when the scan above it reaches the top
    /// of the grid, or a piece not in MOVE. The scan must not first meet an unmovable cell, an "O"
    /// top, a top1 on the scanned cell or a top2 on the cell above it.
    /// </summary>
    public void AddNewCandyByCol(int col, int type)
    {



        for (int iRow = 0; iRow <  Singleton<LevelManager>.Instance.GribVisibleSize.height; iRow++)
        {
            
            if (CandySpawner.spawn.CandyObjArray[iRow, col])
            {
                if (CandySpawner.spawn.CandyObjArray[iRow, col].candy.State == CandyState.REMOVE)
                {
                    return;
                }
                else if (CandySpawner.spawn.CandyObjArray[iRow, col].candy.State == CandyState.REMOVING)
                {
                    return;

                }
                else if (CandySpawner.spawn.CandyObjArray[iRow, col].candy.State == CandyState.REMOVEEND)
                {
                    return;
                }

            }
        }




        // Runs for every column on each call, and Drop calls this method once per column, so
        // existing pieces get another chance to fall before each column's spawn.
        for (int iCol = 0; iCol <  Singleton<LevelManager>.Instance.GribVisibleSize.width; iCol++)
        {
            fallExistingByCol(iCol, type);
        }

        // pos counts the pieces spawned so far in this column and is passed to the spawner: the
        // lowest gap filled gets 1, the next gets 2, and so on.
        int pos = 0;
        for (int i = 0; i <  Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
        {
            if (isNullGrid(i, col))
                continue;
            if (CandySpawner.spawn.CandyObjArray[i, col] == null)
            {
                bool isMove = true;
                for (int j = i; j <  Singleton<LevelManager>.Instance.GribVisibleSize.height; j++)
                {
                    if (!isCanMove(j, col))
                    {
                        isMove = false;
                        break;
                    }

                    if (TopSpawner.spawn.TopObjArray[j, col])
                    {
                        string topkey = TopSpawner.spawn.TopObjArray[j, col].top.Key;

                        if (topkey == "O")
                        {
                            isMove = false;
                            break;
                        }
                    }


                    // The first piece above the gap ends the scan; only a piece in MOVE stops the
                    // spawn, since any piece reached here has already passed isCanMove.
                    if( CandySpawner.spawn.CandyObjArray[j, col])
                    {
                        if(CandySpawner.spawn.CandyObjArray[j, col].candy.State == CandyState.MOVE)
                        {
                            isMove = false;
                        }
                        break;
                    }

                    TopObj top2 = TopSpawner.spawn.TopObjArray[j, col];
                    if (top2)
                    {
                        if (top2.top1)
                        {
                            isMove = false;
                            break;
                        }
                    }

                    // A top2 on the next row up is tested together with the top1 on this cell
                    // above, the same pairing fallExistingByCol uses for the edge between two
                    // rows.
                    if (j + 1 <  Singleton<LevelManager>.Instance.GribVisibleSize.height)
                    {
                        TopObj top3 = TopSpawner.spawn.TopObjArray[j + 1, col];
                        if (top3)
                        {
                            if (top3.top2)
                            {
                                isMove = false;
                                break;
                            }
                        }
                    }
                }

                

                if (isMove)
                {
                    pos++;

                    //開始創建candyobj
                    CandySpawner.spawn.createAndDropObjByPoint(pos, i, col, type);
                }
            }
        }

    }

    /// <summary>
    /// First pass: each empty playable cell scans upward to the first cell that stops a straight
    /// fall. That is a hole, a piece whose "iscanmovedown" is not "Y", a top whose "downremove" is
    /// not "Y", a sub whose "ismovedown" is not "Y", a top2 on that cell, or a top1 on the cell
    /// below it. DropFunctionMerge(k, j) then tries to feed the cell under that blocker diagonally;
    /// a scan that reaches the top calls nothing.
    /// </summary>
    public void DropFunctionMerge2()
    {
        for (int j = 0; j <  Singleton<LevelManager>.Instance.GribVisibleSize.width; j++)
        {
            for (int i = 0; i <  Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
            {
                if (isNullGrid(i, j))
                    continue;
                if (CandySpawner.spawn.CandyObjArray[i, j] == null)
                {
                    for (int k = i; k <  Singleton<LevelManager>.Instance.GribVisibleSize.height; k++)
                    {
                        if (isNullGrid(k, j))
                        {
                            DropFunctionMerge(k, j);
                            break;
                        }
                        string subgame = Singleton<LevelManager>.Instance.sub[k, j];
                        string subkey = LevelManager.GetSubKeyByID(subgame);

                        if (CandySpawner.spawn.CandyObjArray[k, j])
                        {

                            string candykey = CandySpawner.spawn.CandyObjArray[k, j].candy.Key;


                            if (Singleton<DataManager>.Instance.dDataGameObj[candykey]["iscanmovedown"] != "Y")
                            {
                                DropFunctionMerge(k, j);
                                break;
                            }
                        }

                        if (TopSpawner.spawn.TopObjArray[k, j])
                        {
                            string topkey = TopSpawner.spawn.TopObjArray[k, j].top.Key;

                            if (Singleton<DataManager>.Instance.dDataGameTop[topkey]["downremove"] != "Y")
                            {
                                DropFunctionMerge(k, j);
                                break;
                            }
                        }


                        if (Singleton<DataManager>.Instance.dDataGameSub[subkey]["ismovedown"] != "Y")
                        {
                            DropFunctionMerge(k, j);
                            break;
                        }

                        TopObj top2 = TopSpawner.spawn.TopObjArray[k, j];
                        if (top2)
                        {
                            if (top2.top2)
                            {
                                DropFunctionMerge(k, j);
                                break;
                            }
                        }


                        // Guards the row below; at row 0 only the top2 test applies.
                        if (k - 1 >= 0)
                        {
                            TopObj top3 = TopSpawner.spawn.TopObjArray[k - 1, j];
                            if (top3)
                            {
                                if (top3.top1)
                                {
                                    DropFunctionMerge(k, j);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

        }

        // Second pass: in each column, the lowest top whose "downmove" is not "Y" is handed to
        // DropFunctionMerge too; the break ends only the row loop, so each column makes at most
        // one call.
        for (int j = 0; j <  Singleton<LevelManager>.Instance.GribVisibleSize.width; j++)
        {
            for (int i = 0; i <  Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
            {
                if (TopSpawner.spawn.TopObjArray[i, j])
                {
                    TopObj topobj = TopSpawner.spawn.TopObjArray[i, j];
                    if (Singleton<DataManager>.Instance.dDataGameTop[topobj.top.Key]["downmove"] != "Y")
                    {
                        DropFunctionMerge(i, j);
                        break;
                    }
                }
            }
        }

    }


    /// <summary>
    /// True when the sub's "ismovedown", the piece's "iscanmovedown" (if there is a piece) and the
    /// top's "downmove" (if there is a top) are all "Y". It ignores the piece's state; isCanMove
    /// adds state checks in front of the same three lookups.
    /// </summary>
    public bool isCanSupplement(int row, int col)
    {
        string subgame = Singleton<LevelManager>.Instance.sub[row, col];
        string subkey = LevelManager.GetSubKeyByID(subgame);

        if (Singleton<DataManager>.Instance.dDataGameSub[subkey]["ismovedown"] != "Y")
        {
            return false;
        }

        if(CandySpawner.spawn.CandyObjArray[row, col])
        {
            string candykey = CandySpawner.spawn.CandyObjArray[row, col].candy.Key;
            if(Singleton<DataManager>.Instance.dDataGameObj[candykey]["iscanmovedown"] != "Y")
            {
                return false;
            }
        }

        if (TopSpawner.spawn.TopObjArray != null && TopSpawner.spawn.TopObjArray[row, col])
        {
            TopObj topobj = TopSpawner.spawn.TopObjArray[row, col];
            if (Singleton<DataManager>.Instance.dDataGameTop[topobj.top.Key]["downmove"] != "Y")
            {
                return false;
            }
        }

        return true;
    }


    /// <summary>
    /// Tries to fill cell j - 1, the one just below a blocker at j, from a diagonal neighbour. The
    /// range check keeps j - 1 between 0 and height - 2, so row j, read as row + 1 by the moveDown
    /// and ismove methods, is on the board. If no piece moves in, the cell is still empty and
    /// playable, and neither diagonal could be supplied, the call repeats one row lower: a blocker
    /// at row 5 tries row 4, then 3, and stops after row 0.
    /// </summary>
    public void DropFunctionMerge(int j, int col)
    {


        bool istop = false;
        bool isleft = false;
        int other = j - 1;
        if (other >= 0 && other < (Singleton<LevelManager>.Instance.GribVisibleSize.height - 1))
        {
            if(isCanMove(other, col) )
            {
                //下落

                if (Random.Range(0, 1000) < 500)
                {
                    isleft = moveDownL(other, col);
                    istop = moveDownR(other, col);
                }
                else
                {
                    istop = moveDownR(other, col);
                    isleft = moveDownL(other, col);

                }

    
                // ismovel and ismover only test whether a diagonal source could be supplied; they
                // move nothing. A true result from either ends the recursion here.
                if (!isleft && !istop && CandySpawner.spawn.CandyObjArray[other, col] == null)
                {
                    if (isNullGrid(other, col))
                        return;
                    //如果左右都不行

                    isleft = ismovel(other, col);
                    istop = ismover(other, col);

                    if (!isleft && !istop)
                    {
                        DropFunctionMerge(other, col);
                    }
                }
            }
        }
    }



    /// <summary>
    /// Tells, without moving anything, whether the cell could be fed from its upper-left neighbour
    /// [row + 1, col - 1]. Holes, the left edge and the top row give false. Each test pairs a top1
    /// on a lower cell with a top2 on the cell above it, or a top3 on the right cell with a top4 on
    /// the left one. Taking each pair as one edge of the 2 by 2 block, the four tests reject
    /// exactly when both routes, across then down and down then across, are closed.
    /// </summary>
    public bool ismovel(int row, int col)
    {
        if (isNullGrid(row, col))
            return false;

        if (col - 1 < 0)
            return false;


        if (row + 1 >= Singleton<LevelManager>.Instance.GribVisibleSize.height)
            return false;
        

        //是否头上挡住了
        TopObj topObj0l = TopSpawner.spawn.TopObjArray[row + 1, col];
        TopObj topObj0 = TopSpawner.spawn.TopObjArray[row, col];


        // First test: the edge above this cell and the edge above its left neighbour are both
        // closed.
        if ((topObj0l && topObj0l.top2) || (topObj0 && topObj0.top1))
        {
            TopObj topObj1l = TopSpawner.spawn.TopObjArray[row + 1, col - 1];
            TopObj topObj1 = TopSpawner.spawn.TopObjArray[row, col - 1];
            if ((topObj1l && topObj1l.top2) || (topObj1 && topObj1.top1))
            {
                return false;
            }
        }

        //起点下角是否挡住了
        TopObj topObj1l2 = TopSpawner.spawn.TopObjArray[row + 1, col - 1];
        TopObj topObj12 = TopSpawner.spawn.TopObjArray[row, col - 1];
        // Second test: the edge above the left neighbour and the vertical edge between the two
        // upper cells.
        if ((topObj1l2 && topObj1l2.top2) || (topObj12 && topObj12.top1))
        {
            TopObj topObj0l2 = TopSpawner.spawn.TopObjArray[row + 1, col];
            TopObj topObj1l3 = TopSpawner.spawn.TopObjArray[row + 1, col - 1];
            if ((topObj0l2 && topObj0l2.top3) || (topObj1l3 && topObj1l3.top4))
            {
                return false;
            }
        }


        TopObj topObj0l3 = TopSpawner.spawn.TopObjArray[row + 1, col];
        TopObj topObj02 = TopSpawner.spawn.TopObjArray[row, col];
        // Third test: the edge above this cell and the vertical edge between the two lower cells.
        if ((topObj0l3 && topObj0l3.top2) || (topObj02 && topObj02.top1))
        {
            TopObj topObj04 = TopSpawner.spawn.TopObjArray[row, col];
            TopObj topObj12l2 = TopSpawner.spawn.TopObjArray[row, col - 1];
            if ((topObj04 && topObj04.top3) || (topObj12l2 && topObj12l2.top4))
            {
                return false;
            }
        }

        TopObj topObj05 = TopSpawner.spawn.TopObjArray[row, col];
        TopObj topObj15 = TopSpawner.spawn.TopObjArray[row, col - 1];

        // Fourth test: both vertical edges, on this row and on the row above.
        if ((topObj05 && topObj05.top3) || (topObj15 && topObj15.top4))
        {
            TopObj topObj02l2 = TopSpawner.spawn.TopObjArray[row + 1, col];
            TopObj topObj12l3 = TopSpawner.spawn.TopObjArray[row + 1, col - 1];
            if ((topObj02l2 && topObj02l2.top3) || (topObj12l3 && topObj12l3.top4))
            {
                return false;
            }
        }

        // The neighbour is on the board here, since col - 1 >= 0 and row + 1 < height were checked
        // above; the answer is whether it can supply a piece.
        col -= 1;
        row += 1;
        if (col >= 0)
        {
            return checkcanSupplement(row, col);
        }
        return false;
    }
    

    /// <summary>
    /// Mirror of ismovel for the upper-right neighbour [row + 1, col + 1]. Holes, the right edge
    /// and the top row give false. The vertical edge between the columns is a top4 on the left cell
    /// paired with a top3 on the right one. The answer is checkcanSupplement for that neighbour.
    /// </summary>
    public bool ismover(int row, int col) {

        if (isNullGrid(row, col))
            return false;
        
        if (col + 1 >= Singleton<LevelManager>.Instance.GribVisibleSize.width)
            return false;

        if (row + 1 >= Singleton<LevelManager>.Instance.GribVisibleSize.height)
            return false;

       

        //是否头上挡住了
        TopObj topObj0l = TopSpawner.spawn.TopObjArray[row + 1, col];
        TopObj topObj0 = TopSpawner.spawn.TopObjArray[row, col];

        if ((topObj0l && topObj0l.top2) || (topObj0 && topObj0.top1))
        {
            TopObj topObj1l = TopSpawner.spawn.TopObjArray[row + 1, col + 1];
            TopObj topObj1 = TopSpawner.spawn.TopObjArray[row, col + 1];
            if ((topObj1l && topObj1l.top2) || (topObj1 && topObj1.top1))
            {
                return false;
            }
        }

        //起点下角是否挡住了
        TopObj topObj1l2 = TopSpawner.spawn.TopObjArray[row + 1, col + 1];
        TopObj topObj12 = TopSpawner.spawn.TopObjArray[row, col + 1];
        if ((topObj1l2 && topObj1l2.top2) || (topObj12 && topObj12.top1))
        {

            TopObj topObj0l2 = TopSpawner.spawn.TopObjArray[row + 1, col];
            TopObj topObj1l3 = TopSpawner.spawn.TopObjArray[row + 1, col + 1];
            if ((topObj0l2 && topObj0l2.top4)  || (topObj1l3 && topObj1l3.top3))
            {
                return false;
            }
        }

        TopObj topObj0l3 = TopSpawner.spawn.TopObjArray[row + 1, col];
        TopObj topObj02 = TopSpawner.spawn.TopObjArray[row, col];

        if ((topObj0l3 && topObj0l3.top2) || (topObj02 && topObj02.top1))
        {

            TopObj topObj031 = TopSpawner.spawn.TopObjArray[row, col];
            TopObj topObj0l4 = TopSpawner.spawn.TopObjArray[row, col + 1];

            if ((topObj031 && topObj031.top4) || (topObj0l4 && topObj0l4.top3))
            {
                return false;
            }
        }

        TopObj topObj05 = TopSpawner.spawn.TopObjArray[row, col];
        TopObj topObj15 = TopSpawner.spawn.TopObjArray[row, col + 1];
        if ((topObj05 && topObj05.top4) || (topObj15 && topObj15.top3))
        {
            TopObj topObj02l2 = TopSpawner.spawn.TopObjArray[row + 1, col];
            TopObj topObj12l3 = TopSpawner.spawn.TopObjArray[row + 1, col + 1];

            if ((topObj02l2 && topObj02l2.top4) || (topObj12l3 && topObj12l3.top3))
            {
                return false;
            }
        }


        row += 1;
        col += 1;
        if (col < Singleton<LevelManager>.Instance.GribVisibleSize.width)
        {
            return checkcanSupplement(row, col);
        }
        return false;
    }


    /// <summary>
    /// Tells whether a piece could come out of this cell. It fails when isCanSupplement fails, and
    /// succeeds at once when the cell holds any piece, whatever its state. For an empty playable
    /// cell, it scans upward through movable cells: a top2 on the next row or a top1 on the scanned
    /// cell gives false, and the first piece found gives true. A second scan gives true if the
    /// column reaches the top, or a piece not in MOVE, before an unmovable cell or an "O" top.
    /// </summary>
    public bool checkcanSupplement(int row, int col)
    {
        if(!isCanSupplement(row, col))
        {
            return false;
        }
        CandyObj obj = CandySpawner.spawn.CandyObjArray[row, col];
        if (obj)
        {
            return true;
        }
        else if(obj == null)
        {
            // A hole cannot supply a piece, even when its table lookups passed.
            if(isNullGrid(row, col))
                return false;
			for (int k = row; k <  Singleton<LevelManager>.Instance.GribVisibleSize.height; k++) {
                if(!isCanMove(k, col)) break;
				TopObj topObj31 = null;
                if (k + 1 <  Singleton<LevelManager>.Instance.GribVisibleSize.height) {
					topObj31 = TopSpawner.spawn.TopObjArray [k + 1, col];
				}
				TopObj topObj3 = TopSpawner.spawn.TopObjArray [k, col];
				if ((topObj31 && topObj31.top2) || (topObj3 && topObj3.top1)) {
					return false;
				}

                if (CandySpawner.spawn.CandyObjArray[k, col])
                {
                    if (CandySpawner.spawn.CandyObjArray[k, col].candy.State == CandyState.IDLE)
                    {
                        return true;
                    }
                    break;
                }
            }
        }

		CandyObj objnext = CandySpawner.spawn.CandyObjArray[row, col];
		if (objnext == null){
			bool isMove = true;

			for (int k = row; k <  Singleton<LevelManager>.Instance.GribVisibleSize.height; k++) {

				if(!isCanMove(k, col))
				{
					isMove = false;
					break;
				}

				if (TopSpawner.spawn.TopObjArray[k, col])
				{
					string topkey = TopSpawner.spawn.TopObjArray[k, col].top.Key;
					
					if (topkey == "O")
					{
						isMove = false;
						break;
					}
				}

				if(CandySpawner.spawn.CandyObjArray[k, col])
				{
					if(CandySpawner.spawn.CandyObjArray[k, col].candy.State == CandyState.MOVE)
					{
						isMove = false;
					}
					break;
				}
			}

			if(isMove){
				return true;
			}
		}

        return false;
    }

    /// <summary>
    /// Moves the upper-left neighbour [row + 1, col - 1] diagonally into this empty playable cell.
    /// row + 1 is not range-checked here, so callers must keep it below the grid height, as
    /// DropFunctionMerge does. The source must pass isCanMove and the four edge tests of ismovel,
    /// and must hold a piece not in MOVE, REMOVING or WAIT. The piece is flagged binclinedDrop and
    /// sent with DropTo(row, col, 2, 2). Returns true only when a piece was sent.
    /// </summary>
    public bool moveDownL(int row, int col) {
        
        if (isNullGrid(row, col))
            return false;

        if (CandySpawner.spawn.CandyObjArray[row, col] != null)
            return false;

        if (col - 1 >= 0)
        {

            // isCanMove rejects a source whose piece is not IDLE or is high-shaking, or whose cell
            // rules forbid moving down.
            if (!isCanMove(row + 1, col - 1))
                return false;
         //是否头上挡住了
            TopObj topObj0l = TopSpawner.spawn.TopObjArray[row + 1, col];
        TopObj topObj0 = TopSpawner.spawn.TopObjArray[row, col];


            if ((topObj0l && topObj0l.top2) || (topObj0 && topObj0.top1))
        {
            TopObj topObj1l = TopSpawner.spawn.TopObjArray[row + 1, col - 1];
            TopObj topObj1 = TopSpawner.spawn.TopObjArray[row, col - 1];
            if ((topObj1l && topObj1l.top2) || (topObj1 && topObj1.top1))
            {
                return false;
            }
        }

        //起点下角是否挡住了
            TopObj topObj1l2 = TopSpawner.spawn.TopObjArray[row + 1, col - 1];
        TopObj topObj12 = TopSpawner.spawn.TopObjArray[row, col - 1];
            if ((topObj1l2 && topObj1l2.top2) || (topObj12 && topObj12.top1))
            {
            TopObj topObj0l2 = TopSpawner.spawn.TopObjArray[row + 1, col];
            TopObj topObj1l3 = TopSpawner.spawn.TopObjArray[row + 1, col - 1];
            if ((topObj0l2 && topObj0l2.top3)   || (topObj1l3 && topObj1l3.top4))
            {
                return false;
            }
        }


            TopObj topObj0l3 = TopSpawner.spawn.TopObjArray[row + 1, col];
        TopObj topObj02 = TopSpawner.spawn.TopObjArray[row, col];

            if ((topObj0l3 && topObj0l3.top2) || (topObj02 && topObj02.top1))
            {

            TopObj topObj031 = TopSpawner.spawn.TopObjArray[row, col];
            TopObj topObj0l4 = TopSpawner.spawn.TopObjArray[row, col - 1];

            if ((topObj031 && topObj031.top3)  || (topObj0l4 && topObj0l4.top4))
            {
                return false;
            }
        }

            TopObj topObj05 = TopSpawner.spawn.TopObjArray[row, col];
            TopObj topObj15 = TopSpawner.spawn.TopObjArray[row, col - 1];
        if ((topObj05 && topObj05.top3)  || (topObj15 && topObj15.top4))
        {
            TopObj topObj02l2 = TopSpawner.spawn.TopObjArray[row + 1, col];
            TopObj topObj12l3 = TopSpawner.spawn.TopObjArray[row + 1, col - 1];

            if ((topObj02l2 && topObj02l2.top3 )  || (topObj12l3 && topObj12l3.top4))
            {
                return false;
            }
        }




            if (CandySpawner.spawn.CandyObjArray[row + 1, col - 1] != null)
            {
                if (CandySpawner.spawn.CandyObjArray[row + 1, col - 1].candy.State == CandyState.MOVE)
                {
                    return false;
                }
                else if (CandySpawner.spawn.CandyObjArray[row + 1, col - 1].candy.State == CandyState.REMOVING)
                {
                    return false;

                }
                else if (CandySpawner.spawn.CandyObjArray[row + 1, col - 1].candy.State == CandyState.WAIT)
                {
                    return false;
                }


                CandySpawner.spawn.CandyObjArray[row + 1, col - 1].candy.binclinedDrop = true;
                CandySpawner.spawn.CandyObjArray[row + 1, col - 1].DropTo(row, col, 2, 2);

                // Refills the column the piece has just left, with type 4, letting pieces above
                // fall into it and spawning new ones where the column stays open.
                fallExistingByCol(col - 1, 4);
                AddNewCandyByCol(col - 1, 4);

                return true;

            }



        }
        return false;
    }

	/// <summary>
	/// Lets existing pieces fall straight down one column, and leaves the whole column alone while
	/// any piece is in REMOVE, REMOVING or REMOVEEND. For each empty playable cell from row 0 up,
	/// it scans upward through movable cells and sends the first IDLE piece with DropTo(iRow, col,
	/// type, 1). The scan stops at an empty cell with top1 on it or top2 above, or a piece with
	/// top2 on it or top1 below. With rows 0 and 1 empty and a piece at row 2, the row 0 scan sends
	/// that piece to row 0.
	/// </summary>
	public void fallExistingByCol(int col, int type = 1){

		for (int iRow = 0; iRow <  Singleton<LevelManager>.Instance.GribVisibleSize.height; iRow++)
		{

			if (CandySpawner.spawn.CandyObjArray[iRow, col])
			{
				if (CandySpawner.spawn.CandyObjArray[iRow, col].candy.State == CandyState.REMOVE)
				{
					return;
				}
				else if (CandySpawner.spawn.CandyObjArray[iRow, col].candy.State == CandyState.REMOVING)
				{
					return;
					
				}
				else if (CandySpawner.spawn.CandyObjArray[iRow, col].candy.State == CandyState.REMOVEEND)
				{
					return;
				}
				
			}
		}

		for (int iRow = 0; iRow <  Singleton<LevelManager>.Instance.GribVisibleSize.height; iRow++)
		{
            CandyObj candyObj = CandySpawner.spawn.CandyObjArray[iRow, col];
            if (candyObj == null) {
				if (isNullGrid(iRow, col))
                    continue;
                for (int i = iRow; i <  Singleton<LevelManager>.Instance.GribVisibleSize.height; i++) {
                    if(!isCanMove(i, col))
                        break;
                    if (CandySpawner.spawn.CandyObjArray[i, col])
                    {

                        TopObj top2 = TopSpawner.spawn.TopObjArray[i, col];
                        if (top2)
                        {
                            if (top2.top2)
                            {
                                break;
                            }
                        }


                        if (i - 1 >= 0)
                        {
                            TopObj top3 = TopSpawner.spawn.TopObjArray[i - 1, col];
                            if (top3)
                            {
                                if (top3.top1)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        TopObj top2 = TopSpawner.spawn.TopObjArray[i, col];
                        if (top2)
                        {
                            if (top2.top1)
                            {
                                break;
                            }
                        }

                        if (i + 1 <  Singleton<LevelManager>.Instance.GribVisibleSize.height)
                        {
                            TopObj top3 = TopSpawner.spawn.TopObjArray[i + 1, col];
                            if (top3)
                            {
                                if (top3.top2)
                                {
                                    break;
                                }
                            }
                        }

                    }
                    // Only the first piece above the gap is considered; a piece further up is
                    // never reached in this scan.
                    if (CandySpawner.spawn.CandyObjArray[i, col])
                    {
                        if (CandySpawner.spawn.CandyObjArray[i, col].candy.State == CandyState.IDLE)
                        {
                            CandySpawner.spawn.CandyObjArray[i, col].DropTo(iRow, col, type, 1);
                        }
                        break;
                    }
                }
            } 
		}
	}

    /// <summary>
    /// Tells whether some empty playable cell below _row could take a falling piece. Each while
    /// loop ends on its first pass, by break or return, so only the empty cell itself is examined.
    /// It must pass isCanMove, with no top1 on it and no top2 on the row above. Rows from _row up
    /// are not looked at.
    /// </summary>
    public bool CheckFallExistingByCol(int _row, int col)
    {
        for (int iRow = 0; iRow < _row; iRow++)
        {
            CandyObj candyObj = CandySpawner.spawn.CandyObjArray[iRow, col];
            if (candyObj == null)
            {
                if (isNullGrid(iRow, col))
                    continue;

                int i = iRow;
                while (i < Singleton<LevelManager>.Instance.GribVisibleSize.height)
                {
                    if (!isCanMove(i, col))
                        break;

                    TopObj top2 = TopSpawner.spawn.TopObjArray[i, col];
                    if (top2 && top2.top1)
                    {
                        break;
                    }

                    if (i + 1 < Singleton<LevelManager>.Instance.GribVisibleSize.height)
                    {
                        TopObj top3 = TopSpawner.spawn.TopObjArray[i + 1, col];
                        if (top3 && top3.top2)
                        {
                            break;
                        }
                    }

                    return true;
                }
            }
        }
        return false;
    }


	/// <summary>
	/// Mirror of moveDownL for the upper-right neighbour [row + 1, col + 1], with the same
	/// precondition on row + 1. The vertical edge between the columns is a top4 on the left cell
	/// and a top3 on the right one. A piece sent from there gets DropTo(row, col, 2, 1), and column
	/// col + 1 is refilled with type 4.
	/// </summary>
	public bool moveDownR(int row, int col) {
		if (isNullGrid(row, col))
			return false;
		
		if (CandySpawner.spawn.CandyObjArray[row, col] != null)
			return false;

        if (col + 1 <  Singleton<LevelManager>.Instance.GribVisibleSize.width)
        {
			
			if(!isCanMove(row + 1, col + 1))
				return false;

            TopObj topObj0l = TopSpawner.spawn.TopObjArray[row + 1, col];
            TopObj topObj0 = TopSpawner.spawn.TopObjArray[row, col];

            if ((topObj0l && topObj0l.top2) || (topObj0 && topObj0.top1))
            {
                TopObj topObj1l = TopSpawner.spawn.TopObjArray[row + 1, col + 1];
                TopObj topObj1 = TopSpawner.spawn.TopObjArray[row, col + 1];
                if ((topObj1l && topObj1l.top2) || (topObj1 && topObj1.top1))
                {
                    return false;
                }
            }

            //起点下角是否挡住了
            TopObj topObj1l2 = TopSpawner.spawn.TopObjArray[row + 1, col + 1];
            TopObj topObj12 = TopSpawner.spawn.TopObjArray[row, col + 1];


            if ((topObj1l2 && topObj1l2.top2) || (topObj12 && topObj12.top1))
            {

                TopObj topObj0l2 = TopSpawner.spawn.TopObjArray[row + 1, col];
                TopObj topObj1l3 = TopSpawner.spawn.TopObjArray[row + 1, col + 1];
                if ((topObj0l2 && topObj0l2.top4)  || (topObj1l3 && topObj1l3.top3))
                {
                    return false;
                }
            }

            TopObj topObj0l3 = TopSpawner.spawn.TopObjArray[row + 1, col];
            TopObj topObj02 = TopSpawner.spawn.TopObjArray[row, col];

            if ((topObj0l3 && topObj0l3.top2) || (topObj02 && topObj02.top1))
            {

                TopObj topObj031 = TopSpawner.spawn.TopObjArray[row, col];
                TopObj topObj0l4 = TopSpawner.spawn.TopObjArray[row, col + 1];

                if ((topObj031 && topObj031.top4) || (topObj0l4 && topObj0l4.top3))
                {
                    return false;
                }
            }

            TopObj topObj05 = TopSpawner.spawn.TopObjArray[row, col];
            TopObj topObj15 = TopSpawner.spawn.TopObjArray[row, col + 1];
            if ((topObj05 && topObj05.top4) || (topObj15 && topObj15.top3))
            {
                TopObj topObj02l2 = TopSpawner.spawn.TopObjArray[row + 1, col];
                TopObj topObj12l3 = TopSpawner.spawn.TopObjArray[row + 1, col + 1];

                if ((topObj02l2 && topObj02l2.top4) || (topObj12l3 && topObj12l3.top3))
                {
                    return false;
                }
            }


            if (CandySpawner.spawn.CandyObjArray[row + 1, col + 1] != null)
            {

                if (CandySpawner.spawn.CandyObjArray[row + 1, col + 1].candy.State == CandyState.MOVE)
                {
                    return false;
                }
                else if(CandySpawner.spawn.CandyObjArray[row + 1, col + 1].candy.State == CandyState.REMOVING)
                {
                    return false;

                }
                else if (CandySpawner.spawn.CandyObjArray[row + 1, col + 1].candy.State == CandyState.WAIT)
                {
                    return false;
                }
                
                CandySpawner.spawn.CandyObjArray[row + 1, col + 1].candy.binclinedDrop = true;
                CandySpawner.spawn.CandyObjArray[row + 1, col + 1].DropTo(row, col, 2, 1);

                fallExistingByCol(col + 1, 4);
                AddNewCandyByCol(col + 1, 4);
                return true;

            }

        }

        return false;
    }

    /// <summary>
    /// A cell counts as a hole when GribSpawner has no cell object there; Unity's != null also
    /// treats a destroyed object as missing.
    /// </summary>
    public bool isNullGrid(int row, int col)
    {
        if (GribSpawner.spawn.CellObjArray[row, col] != null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Single-cell test used by every scan in this class. A piece that is not IDLE, or an IDLE
    /// piece whose candyObjAnim reports IsHighShaking, makes the cell unmovable. After that, the
    /// same three table rules as isCanSupplement apply to the sub, the piece and the top. An empty
    /// cell can still fail on its sub or its top.
    /// </summary>
    public bool isCanMove(int row, int col) {


		if(CandySpawner.spawn.CandyObjArray[row, col] && CandySpawner.spawn.CandyObjArray[row, col].candy.State != CandyState.IDLE)
		{
			return false;
		}
        // An exception in these state checks is logged with the coordinates and does not end the
        // call; the table checks below still run.
        try
        {
            if (CandySpawner.spawn.CandyObjArray[row, col]) {
                if (CandySpawner.spawn.CandyObjArray[row, col].candy.State == CandyState.MOVE)
                {
                    return false;
                }
                else if (CandySpawner.spawn.CandyObjArray[row, col].candy.State == CandyState.REMOVE)
                {
                    return false;
                }
                else if (CandySpawner.spawn.CandyObjArray[row, col].candy.State == CandyState.REMOVING)
                {
                    return false;
                }
                else if(CandySpawner.spawn.CandyObjArray[row, col].candyObjAnim.IsHighShaking)
                {
                    return false;
                }
                else if(CandySpawner.spawn.CandyObjArray[row, col].candy.State == CandyState.WAIT)
                {
                    return false;
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(" row == " + row + "   col === " + col+ " err :" +e);
        }


		string subgame = Singleton<LevelManager>.Instance.sub [row, col];
		string subkey = LevelManager.GetSubKeyByID (subgame);
		
		if (Singleton<DataManager>.Instance.dDataGameSub[subkey]["ismovedown"] != "Y") {
			return false;
		}

		if(CandySpawner.spawn.CandyObjArray[row, col])
		{
			string candykey = CandySpawner.spawn.CandyObjArray[row, col].candy.Key;
			if(Singleton<DataManager>.Instance.dDataGameObj[candykey]["iscanmovedown"] != "Y")
			{
				return false;
			}
		}
		
		if (TopSpawner.spawn.TopObjArray != null && TopSpawner.spawn.TopObjArray[row, col])
		{
			TopObj topobj = TopSpawner.spawn.TopObjArray[row, col];
			if (Singleton<DataManager>.Instance.dDataGameTop[topobj.top.Key]["downmove"] != "Y")
			{
				return false;
			}
		}

        return true;
    }

    /// <summary>
    /// Pulls a piece into the empty cell under an "O" top. It scans columns, then rows, for the
    /// first IDLE piece whose "iscanmovedown" is "Y", sitting on an "I" top with the same
    /// LevelManager top index as the target cell. If that piece is not high-shaking, door effects
    /// play at both cells, the piece goes over with DropTo(mrow, mcol, 5, 1), and its old column
    /// falls. The first match ends the call, even when nothing moves.
    /// </summary>
    public void Door(int mrow, int mcol)
	{
		if(CandySpawner.spawn.CandyObjArray[mrow, mcol])
		{
			return;
		}


		for (int i = 0; i <  Singleton<LevelManager>.Instance.GribVisibleSize.width; i++) {

			for (int j = 0; j <  Singleton<LevelManager>.Instance.GribVisibleSize.height; j++) {

				
				if(CandySpawner.spawn.CandyObjArray[j, i] && CandySpawner.spawn.CandyObjArray[j, i].candy.State == CandyState.IDLE 
				   && Singleton<DataManager>.Instance.dDataGameObj[CandySpawner.spawn.CandyObjArray[j, i].candy.Key]["iscanmovedown"] == "Y")
				{

					if(TopSpawner.spawn.TopObjArray[j, i] &&  
					   TopSpawner.spawn.TopObjArray[j, i].top.Key == "I"
					   && LevelManager.GetTopIndexByID(Singleton<LevelManager>.Instance.top[j,i]) == LevelManager.GetTopIndexByID(Singleton<LevelManager>.Instance.top[mrow,mcol]))
					{
						if(CandySpawner.spawn.CandyObjArray[j, i] && !CandySpawner.spawn.CandyObjArray[j, i].candyObjAnim.IsHighShaking)
						{

							//传送开出口动画
							EffectSpawner.spawn.PlayDoorEffect(mrow, mcol, 2);
							EffectSpawner.spawn.PlayDoorEffect(j, i, 1);
							
							CandySpawner.spawn.CandyObjArray[j, i].DropTo(mrow, mcol, 5, 1);

							fallExistingByCol(i);
						}

						return;
					}
				}
			}
		}
	}

    /// <summary>
    /// Shifts every function "2" transfer chain from each cell whose state is "1". Each
    /// LevelManager.transfer entry is split on '#' into key and state, so each must contain a '#'.
    /// </summary>
    public void useTransfer()
    {
        for (int i = 0; i <  Singleton<LevelManager>.Instance.GribVisibleSize.width; i++)
        {

            for (int j = 0; j <  Singleton<LevelManager>.Instance.GribVisibleSize.height; j++)
            {
                string transfer = Singleton<LevelManager>.Instance.transfer[j, i];
                string gametransferkey = transfer.Split('#')[0].ToString();
                string gametransferstate = transfer.Split('#')[1].ToString();

                if (Singleton<DataManager>.Instance.dDataGameTransfer[gametransferkey]["function"] == "2")
                {
                    if (gametransferstate == "1")
                    {
                        Transfer(j, i);
                    }

                }
            }
        }

    }

    /// <summary>
    /// Rotates the contents of one chain by a step. Starting from a cell holding a piece, it
    /// follows each cell's key: CDL, CDR2 and LVDU add one to the row; CUR, CUL2 and LVUD subtract
    /// one; CUL, CDL2 and LHLR add one to the column; CDR, CUR2 and LHRL subtract one. A cell whose
    /// state is "2", whose function is not "2" or whose key is not listed becomes the last.
    /// </summary>
    public void Transfer(int row, int col)
    {
  
        if (CandySpawner.spawn.CandyObjArray[row, col])
        {
            List<Vector2> list = new List<Vector2>();
            // Vector2 keeps the row in x and the column in y throughout this method.
            list.Add(new Vector2(row, col));
            for (int i = 0; i < list.Count; i++)
            {
                Vector2 v = list[i];
                int j = (int)v.x;
                int k = (int)v.y;

                string transfer = Singleton<LevelManager>.Instance.transfer[j, k];
                string gametransferkey = transfer.Split('#')[0].ToString();
                string gametransferstate = transfer.Split('#')[1].ToString();
                if (Singleton<DataManager>.Instance.dDataGameTransfer[gametransferkey]["function"] == "2")
                {
                    if(gametransferstate != "2")
                    {
                        CandyObj co = null;
                        if (gametransferkey == "CDL")
                        {
                            list.Add(new Vector2(j + 1, k));
                        }
                        else if (gametransferkey == "CDR")
                        {
                            list.Add(new Vector2(j, k - 1));
                        }
                        else if (gametransferkey == "CUL")
                        {
                            list.Add(new Vector2(j, k + 1));
                        }
                        else if (gametransferkey == "CUR")
                        {
                            list.Add(new Vector2(j - 1, k));
                        }
                        else if (gametransferkey == "CDL2")
                        {
                            list.Add(new Vector2(j, k + 1));
                        }
                        else if (gametransferkey == "CDR2")
                        {
                            list.Add(new Vector2(j + 1, k));
                        }
                        else if (gametransferkey == "CUL2")
                        {
                            list.Add(new Vector2(j - 1, k));
                        }
                        else if (gametransferkey == "CUR2")
                        {
                            list.Add(new Vector2(j, k - 1));
                        }
                        else if (gametransferkey == "LHLR")
                        {
                            list.Add(new Vector2(j, k + 1));
                        }
                        else if (gametransferkey == "LHRL")
                        {
                            list.Add(new Vector2(j, k - 1));
                        }
                        else if (gametransferkey == "LVUD")
                        {
                            list.Add(new Vector2(j - 1, k));
                        }
                        else if (gametransferkey == "LVDU")
                        {
                            list.Add(new Vector2(j + 1, k));
                        }
                    }
                }

            }

            if (list.Count < 1)
            { 
                return;
            }
            Vector2 chainStart = list[0];
            // chainStart is the chain start and chainEnd the chain end; with a single-cell chain both are the
            // same cell and the loop below does nothing.
            Vector2 chainEnd = list[list.Count - 1];

            int startRow = (int)chainStart.x;
            int startCol = (int)chainStart.y;

            int endRow = (int)chainEnd.x;
            int endCol = (int)chainEnd.y;
            // The end cell's piece, barrier and top are lifted out of the arrays first, so that
            // cell is free for the item behind it; its belt stays in place.
            CandyObj endCandy = CandySpawner.spawn.CandyObjArray[endRow, endCol];
            CandySpawner.spawn.CandyObjArray[endRow, endCol] = null;

            BarrierObj endBarrier = GribSpawner.spawn.BarrierArray[endRow, endCol];
            GribSpawner.spawn.BarrierArray[endRow, endCol] = null;

            TopObj endTop = TopSpawner.spawn.TopObjArray[endRow, endCol];
            TopSpawner.spawn.TopObjArray[endRow, endCol] = null;

            BeltObj endBelt = GribSpawner.spawn.BeltArray[endRow, endCol];

            if (endCandy)
            {
                endCandy.candy.State = CandyState.MOVE;
            }
            List<Vector2> listTemp = new List<Vector2>();
            for (int i = 0; i <  list.Count; i++)
            {
                listTemp.Add(new Vector2(list[i].x, list[i].y));
            }

            // Walking from the second-to-last cell back to the first means each cell i + 1 has
            // already been handled before the item from cell i is sent there. For a chain (3,2)
            // then (4,2), the piece at (3,2) goes to (4,2) and the lifted end piece goes to (3,2).
            for (int i = listTemp.Count - 2; i >= 0; i--)
            {
                if (CandySpawner.spawn.CandyObjArray[(int)listTemp[i].x, (int)listTemp[i].y])
                {
                    CandySpawner.spawn.CandyObjArray[(int)listTemp[i].x, (int)listTemp[i].y].DropTo2((int)listTemp[i + 1].x, (int)listTemp[i + 1].y);
                }
                else
                {
                    CandySpawner.spawn.CandyObjArray[(int)listTemp[i + 1].x, (int)listTemp[i + 1].y] = CandySpawner.spawn.CandyObjArray[(int)listTemp[i].x, (int)listTemp[i].y];
                    CandySpawner.spawn.CandyObjArray[(int)listTemp[i].x, (int)listTemp[i].y] = null;
                }

                if (GribSpawner.spawn.BarrierArray[(int)listTemp[i].x, (int)listTemp[i].y])
                {
                    GribSpawner.spawn.BarrierArray[(int)listTemp[i].x, (int)listTemp[i].y].DropTo((int)listTemp[i + 1].x, (int)listTemp[i + 1].y);
                }

                if (TopSpawner.spawn.TopObjArray[(int)listTemp[i].x, (int)listTemp[i].y])
                {
                    TopSpawner.spawn.TopObjArray[(int)listTemp[i].x, (int)listTemp[i].y].DropTo((int)listTemp[i + 1].x, (int)listTemp[i + 1].y);
                }

                string transfer = Singleton<LevelManager>.Instance.transfer[(int)listTemp[i].x, (int)listTemp[i].y];

                BeltObj belt = GribSpawner.spawn.BeltArray[(int)listTemp[i].x, (int)listTemp[i].y];

                // PlayMove is called without a null check, so every chain cell except the last
                // must have a BeltObj.
                belt.PlayMove();
            }

            // The lifted end items are sent to the start cell only after the others have moved,
            // which closes the rotation.
            if (endCandy)
            {
                endCandy.DropTo3(startRow, startCol);
            }

            if (endBarrier)
            {
                endBarrier.DropTo2(startRow, startCol);
            }

            if (endTop)
            {
                endTop.DropTo2(startRow, startCol);
            }

            if (endBelt)
            {
                endBelt.PlayMove();
            }
        }

    }

    /// <summary>
    /// Returns the piece at the cell, or null when the coordinates fall outside the visible grid.
    /// </summary>
    public CandyObj getTransferByRowAndCol(int row, int col)
    {
        if (row < 0 || row >=  Singleton<LevelManager>.Instance.GribVisibleSize.height || col < 0 || col >=  Singleton<LevelManager>.Instance.GribVisibleSize.width)
        {
            return null;
        }

        return CandySpawner.spawn.CandyObjArray[row, col];
    }

    /// <summary>
    /// Follows a chain of transfer cells with function "1" from this cell, one step per JU/JD/JL/JR
    /// key, and records in corners each cell where the direction changes, so the pieces moved
    /// along the loop can turn at those corners.
    /// </summary>
    public void checkHui(int row, int col)
    {
        // corners collects cells where the chain turns; list is the chain in walking order,
        // starting at the given cell.
        List<Vector2> corners = new List<Vector2>();
        List<Vector2> list = new List<Vector2>();
        list.Add(new Vector2(row, col));

        string direction = string.Empty;
        // list grows while it is walked, so this loop follows the chain until a step is refused.
        for (int i = 0; i < list.Count; i++)
        {
            int j = (int)list[i].x;
            int k = (int)list[i].y;

            string transfer = Singleton<LevelManager>.Instance.transfer[j, k];
            string gametransferkey = transfer.Split('#')[0].ToString();
            if (Singleton<DataManager>.Instance.dDataGameTransfer[gametransferkey]["function"] == "1")
            {
                Vector2 v = new Vector2(-1, -1);
                // JU steps to row + 1, JD to row - 1, JL to col - 1 and JR to col + 1.
                if (gametransferkey == "JU")
                {
                    v = new Vector2(j + 1, k);
                }
                else if (gametransferkey == "JD")
                {
                    v = new Vector2(j - 1, k);
                }
                else if (gametransferkey == "JL")
                {
                    v = new Vector2(j , k - 1);
                }
                else if (gametransferkey == "JR")
                {
                    v = new Vector2(j , k + 1);
                }


                string transfer2 = Singleton<LevelManager>.Instance.transfer[(int)v.x, (int)v.y];
                string gametransferkey2 = transfer2.Split('#')[0].ToString();
                // The chain grows only while the next cell also has function "1". A cell becomes a
                // corner when its key differs from the previous step's key, and direction is
                // updated only when the step is taken.
                if (Singleton<DataManager>.Instance.dDataGameTransfer[gametransferkey2]["function"] == "1")
                {
                    if (direction != string.Empty && direction != gametransferkey)
					{
						corners.Add(new Vector2(j , k));
					}
					direction = gametransferkey;
					list.Add(v);
                }
            }
        }

		List<Vector2> loop = new List<Vector2> ();

		// loop is the chain reversed, so index 0 is the far end of the loop and pieces are pulled
		// toward it.
		for (int i = list.Count - 1; i >= 0; i--) {
			loop.Add( list [i]);
		}

		// For each empty loop cell, the first piece further back along loop is sent to it through
		// the corners between them; iCount is the number of steps counted, e.g. an empty cell at
		// index 2 and a piece at index 4 give iCount 3.
		for (int i = 0; i <  loop.Count; i++)
		{
			if(CandySpawner.spawn.CandyObjArray[(int)loop [i].x, (int)loop[i].y] == null)
			{
				List<Vector2> listTmep = new List<Vector2> ();
				int iCount = 0;
				for(int j = i; j < loop.Count; j++){


					for (int k = 0; k < corners.Count; k++) {
						if(corners[k].x == loop[j].x){
							if(corners[k].y == loop[j].y){
								listTmep.Add(loop[j]);
							}
						}
					}
					
					iCount++;
					if (CandySpawner.spawn.CandyObjArray[(int)loop [j].x, (int)loop[j].y])
					{
                        if (CandySpawner.spawn.CandyObjArray[(int)loop [j].x, (int)loop[j].y].candy.State != CandyState.IDLE)
                        {
                            // A piece that is not IDLE anywhere on the way ends the whole method,
                            // including the spawn pass below.
                            return;
                        }

						// listTmep holds, in loop order, the corners from the gap up to and
						// including this piece's cell.
						CandySpawner.spawn.CandyObjArray [(int)loop [j].x, (int)loop[j].y].DropTo5 (loop[i], listTmep, iCount);
						break;
					}
				}
			}
		}

		// Spawn pass for gaps with nothing behind them: lastIndex is fixed once, at the index
		// before the first gap, and the pass stops at the first gap that still has a piece behind
		// it.
		int lastIndex = -1;
		for (int i = 0; i < loop.Count; i++)
		{
			if (CandySpawner.spawn.CandyObjArray[(int)loop[i].x, (int)loop[i].y] == null)
			{
				if (lastIndex == -1)
				{
					lastIndex = i - 1;
				}

				List<Vector2> listTmep = new List<Vector2>();
				for (int j = i; j < loop.Count; j++)
				{
					for (int k = 0; k < corners.Count; k++) {
						if (corners[k].x == loop[j].x) {
							if (corners[k].y == loop[j].y) {
								listTmep.Add(loop[j]);
							}
						}
					}

					if (CandySpawner.spawn.CandyObjArray[(int)loop[j].x, (int)loop[j].y])
					{
						return;
					}
				}

				// offset is the gap's distance past lastIndex. With five loop cells and cells 3
				// and 4 empty, cell 3 gets offset 1 and step count 5 - 3 + 1 = 3, and cell 4 gets
				// offset 2 and count 5 - 4 + 2 = 3. Their new pieces start at rows one and two
				// less than the last loop cell's row.
				int offset = i - lastIndex;
				if (offset >= 1)
				{
					Vector3 pos = Ulti.GetPositionByRowCol((int)loop[loop.Count - 1].x - (i - lastIndex), (int)loop[loop.Count - 1].y);
					// StartCoroutine runs the spawner's coroutine up to its first yield before
					// returning, and the next line reads the new piece from CandyObjArray at that
					// cell.
					StartCoroutine(CandySpawner.spawn.createAndDropObjByPoint(pos, (int)loop[i].x, (int)loop[i].y));
					CandySpawner.spawn.CandyObjArray[(int)loop[i].x, (int)loop[i].y].DropTo5(loop[i], listTmep, loop.Count - i + offset);
				}
			}
		}
    }


    /// <summary>
    /// Called from _DropAndSpawn. For every cell holding a function "1" transfer in state "1", an
    /// IDLE piece starts the chain pull from that cell, and an empty cell gets a new piece created
    /// at its own position. A cell whose piece is busy is left alone.
    /// </summary>
    public void checkHui()
    {
        for (int i = 0; i <  Singleton<LevelManager>.Instance.GribVisibleSize.width; i++)
        {

            for (int j = 0; j <  Singleton<LevelManager>.Instance.GribVisibleSize.height; j++)
            {
                string transfer = Singleton<LevelManager>.Instance.transfer[j, i];
                string gametransferkey = transfer.Split('#')[0].ToString();
                string gametransferstate = transfer.Split('#')[1].ToString();


				if (Singleton<DataManager>.Instance.dDataGameTransfer[gametransferkey]["function"] == "1") {
					if (gametransferstate == "1") {
						if (CandySpawner.spawn.CandyObjArray [j, i] && CandySpawner.spawn.CandyObjArray [j, i].candy.State == CandyState.IDLE) {
							
							checkHui (j, i);
						}
						else if(CandySpawner.spawn.CandyObjArray [j, i] == null){
							
							Vector3 pos = Ulti.GetPositionByRowCol (j, i);
							StartCoroutine (CandySpawner.spawn.createAndDropObjByPoint (pos, j, i));
						}
					}
				}
            }
        }
    }
}
