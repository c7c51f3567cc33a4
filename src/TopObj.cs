/*
 * Runs one piece that sits on top of a board cell: it sets up the piece's sprite or child visuals
 * from its key, removes or downgrades it when effects or ground clears reach it, makes T and T2
 * pieces hop onto a neighbouring candy, and slides it when it drops. The cell grid
 * TopSpawner.spawn.TopObjArray is shared state: jumpEnd and several removal paths clear this
 * piece's cell, and staged keys (X2, bgdj2, bgdj3) put a lower-stage piece into the same cell
 * through NewTop and mark it with xzlock. InitTopObj has to run first, since most other methods
 * read the Top record it creates. For keys containing SZ, initSZ then splits the piece into four
 * quadrants, which RemvoeSZ and RemvoeSZ2 step down one level at a time. The public lock and state
 * flags gate CheckRemove, CheckByGroundRemove and jump, so a piece that is already being removed,
 * landing from a jump or splitting is not handled twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;
public class TopObj : MonoBehaviour
{
    /// <summary>
    /// Key and grid cell of this piece, created by InitTopObj; Position.x is the row and Position.y
    /// the column, and DropTo and DropTo2 update it when the piece moves.
    /// </summary>
    public Top top;
    /// <summary>
    /// Main sprite child; initSZ also uses it as quadrant 1, with render2 to render4 as quadrants 2
    /// to 4.
    /// </summary>
    public GameObject render;
    public GameObject render2;
    public GameObject render3;
    public GameObject render4;
    /// <summary>
    /// tiaosaoObj is the prefab and tiaosao its instance, created only for keys T and T2; most
    /// removal branches below test tiaosao to choose the animated removal path.
    /// </summary>
    public GameObject tiaosaoObj;
    public GameObject tiaosao;
    /// <summary>
    /// jumpObj is cloned into jumpClone for the hop; the clone is parented beside this piece rather
    /// than under it, and jumpEnd destroys it.
    /// </summary>
    public GameObject jumpObj;
    public GameObject parSuo;
    GameObject jumpClone;
    public GameObject pararrows;

    /// <summary>
    /// jump sets LockTop on the piece NewTop creates in the target cell, and jumpEnd clears it;
    /// while it is set, CheckRemove and CheckByGroundRemove return false.
    /// </summary>
    public bool LockTop = false;
    /// <summary>
    /// Set when a T2 piece starts splitting in CheckRemove, after which CheckRemove refuses the
    /// piece.
    /// </summary>
    public bool jumplock = false;
    /// <summary>
    /// CheckRemove sets this for every key except Z, and CheckByGroundRemove and RemoveTopBySuo set
    /// it for every key; once it is set, jump and the three removal methods do nothing.
    /// </summary>
    public bool isRemove = false;
    public bool isJump = false;//正在跳
    /// <summary>
    /// One-shot skip: the next jump call clears it and returns without jumping.
    /// </summary>
    public bool noJump = false;
    /// <summary>
    /// True from DropTo or DropTo2 until moveEnd runs at the end of the slide.
    /// </summary>
    public bool isDrop = false;
    /// <summary>
    /// Slide speed in local units per second; IEDrop and IEDrop2 use distance / speed as the tween
    /// time, so a 3.8-unit drop lasts 2 seconds.
    /// </summary>
    float speed = 1.9f;
    /// <summary>
    /// Quadrant presence flags for SZ pieces; initSZ sets them from the level data, and they are
    /// cleared when a quadrant at level SZ1 is removed.
    /// </summary>
    public bool top1 = false;
    public bool top2 = false;
    public bool top3 = false;
    public bool top4 = false;
    /// <summary>
    /// Current level of each quadrant (SZ1 to SZ4, or SZB); each removal step lowers it by one
    /// level.
    /// </summary>
    public string topKey1 = null;
    public string topKey2 = null;
    public string topKey3 = null;
    public string topKey4 = null;
    /// <summary>
    /// Particle prefabs that PlayRemoveSZPar plays, one for each quadrant 1 to 4.
    /// </summary>
    public GameObject parSZ1;
    public GameObject parSZ2;
    public GameObject parSZ3;
    public GameObject parSZ4;
    public GameObject parXZ1;
    public GameObject parXZ2;
    public GameObject parhuasuo1;
    public GameObject parhuasuo2;
    public GameObject parhuasuo3;
    /// <summary>
    /// Set on the lower-stage piece that replaces an X2 or bgdj piece; while it is set, CheckRemove
    /// and CheckByGroundRemove return false for that piece.
    /// </summary>
    public bool xzlock;
    /// <summary>
    /// isRemoveSZ guards RemvoeSZ for the whole piece; isRemoveSZ2 to isRemoveSZ5 guard RemvoeSZ2
    /// for quadrants 1 to 4.
    /// </summary>
    public bool isRemoveSZ = false;
    public bool isRemoveSZ2 = false;
    public bool isRemoveSZ3 = false;
    public bool isRemoveSZ4 = false;
    public bool isRemoveSZ5 = false;

    /// <summary>
    /// Creates the Top record and places the object at the board position for (row, col); the key
    /// then decides which sprite, child objects and sorting order are set up.
    /// </summary>
    public void InitTopObj(int row, int col, string key) 
    {
        top = new Top();
        top.Key = key;
        top.Position = new Vector2(row, col);
        this.transform.localPosition = Singleton<DataManager>.Instance.GetPositionByRowCol(row, col);

        if (key == "S")
        {
            GameObject par = Instantiate(pararrows);
            par.transform.SetParent(this.transform, false);
            render.SetActive(false);
        }
        // T and T2 show the animated tiaosao child in place of the base sprite.
        if (key == "T" || key == "T2")
        {
            tiaosao = Instantiate(tiaosaoObj);
            tiaosao.transform.SetParent(this.transform, false);
            render.SetActive(false);
        }
        else if(key=="topQ"|| key == "topZ" || key == "topQC") 
        { 
        }
        else
        {
            // The table's type field is 1-based, so type 1 picks TopSprite[0]. int.Parse throws
            // FormatException if the field is not an integer. Keys topQ, topZ and topQC skip this
            // lookup.
            int type = int.Parse(Singleton<DataManager>.Instance.dDataGameTop[key]["type"]);
            render.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[type - 1];
        }

        if (key == "O")
        {
            GameObject par = Instantiate(GameController.Instance.par_door_out);
            par.transform.SetParent(this.transform, false);
        }

        if (key == "I")
        {
            GameObject par = Instantiate(GameController.Instance.par_door_in);
            par.transform.SetParent(this.transform, false);
        }
        if (key == "T2")
        {
            // tiaosao was created in the T branch above, so it exists here; the skin is set after
            // Initialize(true) has rebuilt the skeleton.
            SkeletonAnimation anim = tiaosao.GetComponent<SkeletonAnimation>();
            anim.Initialize(true);
            anim.Skeleton.SetSkin("flea2");
        }
        if (key == "O" || key == "I" || key == "S")
        {
            if (this.render)
            {
                this.render.GetComponent<SpriteRenderer>().sortingOrder = 5;
            }
        }
    }

    public void initSZ() 
    {
        // Only keys containing SZ build the quadrant display; any other key returns here and its
        // sprites are left untouched.
        if (!top.Key.Contains("SZ")) { return; }
        render.GetComponent<SpriteRenderer>().sprite =null;
        render2.GetComponent<SpriteRenderer>().sprite = null;
        render3.GetComponent<SpriteRenderer>().sprite = null;
        render4.GetComponent<SpriteRenderer>().sprite = null;
        // type is the first sprite index for the key's level, and each quadrant adds an offset of
        // 0 to 3. The checks run in order, so a later match overrides an earlier one.
        int type = 0;
        if (top.Key.Contains("SZ1")) { type = 8; }
        if (top.Key.Contains("SZ2")) { type = 12; }
        if (top.Key.Contains("SZ3")) { type = 16; }
        if (top.Key.Contains("SZ4")) { type = 20; }

        if (top.Key.Contains("SZB")) { type = 24; }

        // The level's top-grid value at this cell is turned into a flag string, which must have at
        // least four characters; a '1' at position n marks quadrant n+1 as present.
        string picStatue = LevelManager.GetTopTransferByID(Singleton<LevelManager>.Instance.top[(int)top.Position.x, (int)top.Position.y]);
        char[] quadrantFlags = picStatue.ToCharArray();
        if (quadrantFlags[0].ToString() == "1")
        {
            topKey1 = top.Key;
            top1 = true;
        }
        if (quadrantFlags[1].ToString() == "1")
        {
            topKey2 = top.Key;
            top2 = true;
        }
        if (quadrantFlags[2].ToString() == "1")
        {
            topKey3 = top.Key;
            top3 = true;
        }
        if (quadrantFlags[3].ToString() == "1")
        {
            topKey4 = top.Key;
            top4 = true;
        }
        // The sprite index is the level's base index plus the quadrant offset. An SZ2 piece
        // flagged "1010" gets TopSprite[12] in render and TopSprite[14] in render3, and render2
        // and render4 stay empty.
        if (top1)
        {
            render.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[type];
        }
        if (top2)
        {
            render2.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[type+1];
        }
        if (top3)
        {
            render3.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[type + 2];
        }
        if (top4)
        {
            render4.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[type + 3];
        }
    }

    public void RemvoeSZ()
    {
        // Steps every present quadrant down one level in a single call; once isRemoveSZ is set,
        // later calls return at once, and RemvoeSZ2 stops acting too.
        if (isRemoveSZ) { return; }
        isRemoveSZ = true;

        // For each quadrant, SZB is left unchanged, SZ1 clears the quadrant (flag off, sprite
        // null), and SZ2 to SZ4 drop one level and show that level's sprite at the quadrant's
        // offset, using the same layout as initSZ.
        if (top1)
        {
            if (topKey1 == "SZB") { }
            else if (topKey1 == "SZ1")
            {
                top1 = false;
                render.GetComponent<SpriteRenderer>().sprite = null;
                PlayRemoveSZPar(1);
            }
            else if (topKey1 == "SZ2")
            {
                topKey1 = "SZ1";
                render.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[8];
                PlayRemoveSZPar(1);
            }
            else if (topKey1 == "SZ3")
            {
                topKey1 = "SZ2";
                render.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[12];
                PlayRemoveSZPar(1);
            }
            else if (topKey1 == "SZ4")
            {
                topKey1 = "SZ3";
                render.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[16];
                PlayRemoveSZPar(1);
            }
        }
        if (top2)
        {
            if (topKey2 == "SZB") { }
            else if (topKey2 == "SZ1")
            {
                top2 = false;
                render2.GetComponent<SpriteRenderer>().sprite = null;
                PlayRemoveSZPar(2);
            }
            else if (topKey2 == "SZ2")
            {
                topKey2 = "SZ1";
                // Quadrant 2 uses offset 1, so after the step SZ1 shows sprite 9, SZ2 shows 13 and
                // SZ3 shows 17.
                render2.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[9];
                PlayRemoveSZPar(2);
            }
            else if (topKey2 == "SZ3")
            {
                topKey2 = "SZ2";
                render2.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[13];
                PlayRemoveSZPar(2);
            }
            else if (topKey2 == "SZ4")
            {
                topKey2 = "SZ3";
                render2.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[17];
                PlayRemoveSZPar(2);
            }
        }
        // Quadrant 3 uses the same steps with offset 2 (sprites 10, 14 and 18).
        if (top3)
        {
            if (topKey3 == "SZB") { }
            else if (topKey3 == "SZ1")
            {
                top3 = false;
                render3.GetComponent<SpriteRenderer>().sprite = null;
                PlayRemoveSZPar(3);
            }
            else if (topKey3 == "SZ2")
            {
                topKey3 = "SZ1";
                render3.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[10];
                PlayRemoveSZPar(3);
            }
            else if (topKey3 == "SZ3")
            {
                topKey3 = "SZ2";
                render3.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[14];
                PlayRemoveSZPar(3);
            }
            else if (topKey3 == "SZ4")
            {
                topKey3 = "SZ3";
                render3.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[18];
                PlayRemoveSZPar(3);
            }
        }
        // Quadrant 4 uses offset 3 (sprites 11, 15 and 19).
        if (top4)
        {
            if (topKey4 == "SZB") { }
            else if (topKey4 == "SZ1")
            {
                top4 = false;
                render4.GetComponent<SpriteRenderer>().sprite = null;
                PlayRemoveSZPar(4);
            }
            else if (topKey4 == "SZ2")
            {
                topKey4 = "SZ1";
                render4.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[11];
                PlayRemoveSZPar(4);
            }
            else if (topKey4 == "SZ3")
            {
                topKey4 = "SZ2";
                render4.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[15];
                PlayRemoveSZPar(4);
            }
            else if (topKey4 == "SZ4")
            {
                topKey4 = "SZ3";
                render4.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[19];
                PlayRemoveSZPar(4);
            }
        }
    }

    /// <summary>
    /// Spawns the quadrant's particle prefab as a child of this piece and removes it after 0.8
    /// seconds. type must be 1 to 4, because any other value leaves par null and the SetParent call
    /// then throws.
    /// </summary>
    public void PlayRemoveSZPar(int type) 
    {
        GameObject par = null;
        if (type == 1)
        {
            par = Instantiate(parSZ1);
        }
        else if (type == 2)
        {
            par = Instantiate(parSZ2);
        }
        else if (type == 3)
        {
            par = Instantiate(parSZ3);
        }
        else if (type == 4)
        {
            par = Instantiate(parSZ4);
        }
        par.transform.SetParent(this.transform, false);
        Destroy(par, 0.8f);
    }

    //消除上一层
    public void RemvoeSZ2(int type=0)
    {
        // Steps down only the quadrant chosen by type (1 to 4), with the same level rules as
        // RemvoeSZ. It does nothing once RemvoeSZ has run, and the default type 0 matches no
        // branch.
        if (isRemoveSZ) { return; }
        // Quadrant 1 is guarded by isRemoveSZ2, quadrant 2 by isRemoveSZ3 and so on, so each
        // quadrant steps down here at most once while its flag stays set. The guard's return ends
        // the whole call, and only one branch can match type.
        if (top1&&type==1)
        {
            if (isRemoveSZ2) {return; }
            isRemoveSZ2 = true;
            if (topKey1 == "SZB") { }
            else if (topKey1 == "SZ1")
            {
                top1 = false;
                render.GetComponent<SpriteRenderer>().sprite = null;
                PlayRemoveSZPar(1);
            }
            else if (topKey1 == "SZ2")
            {
                topKey1 = "SZ1";
                render.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[8];
                PlayRemoveSZPar(1);
            }
            else if (topKey1 == "SZ3")
            {
                topKey1 = "SZ2";
                render.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[12];
                PlayRemoveSZPar(1);
            }
            else if (topKey1 == "SZ4")
            {
                topKey1 = "SZ3";
                render.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[16];
                PlayRemoveSZPar(1);
            }
        }
        if (top2 && type == 2)
        {
            if (isRemoveSZ3) { return; }
            isRemoveSZ3 = true;
            if (topKey2 == "SZB") { }
            else if (topKey2 == "SZ1")
            {
                top2 = false;
                render2.GetComponent<SpriteRenderer>().sprite = null;
                PlayRemoveSZPar(2);
            }
            else if (topKey2 == "SZ2")
            {
                topKey2 = "SZ1";
                render2.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[9];
                PlayRemoveSZPar(2);
            }
            else if (topKey2 == "SZ3")
            {
                topKey2 = "SZ2";
                render2.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[13];
                PlayRemoveSZPar(2);
            }
            else if (topKey2 == "SZ4")
            {
                topKey2 = "SZ3";
                render2.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[17];
                PlayRemoveSZPar(2);
            }
        }
        if (top3 && type == 3)
        {
            if (isRemoveSZ4) { return; }
            isRemoveSZ4 = true;
            if (topKey3 == "SZB") { }
            else if (topKey3 == "SZ1")
            {
                top3 = false;
                render3.GetComponent<SpriteRenderer>().sprite = null;
                PlayRemoveSZPar(3);
            }
            else if (topKey3 == "SZ2")
            {
                topKey3 = "SZ1";
                render3.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[10];
                PlayRemoveSZPar(3);
            }
            else if (topKey3 == "SZ3")
            {
                topKey3 = "SZ2";
                render3.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[14];
                PlayRemoveSZPar(3);
            }
            else if (topKey3 == "SZ4")
            {
                topKey3 = "SZ3";
                render3.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[18];
                PlayRemoveSZPar(3);
            }
        }
        if (top4 && type == 4)
        {
            if (isRemoveSZ5) { return; }
            isRemoveSZ5 = true;
            if (topKey4 == "SZB") { }
            else if (topKey4 == "SZ1")
            {
                top4 = false;
                render4.GetComponent<SpriteRenderer>().sprite = null;
                PlayRemoveSZPar(4);
            }
            else if (topKey4 == "SZ2")
            {
                topKey4 = "SZ1";
                render4.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[11];
                PlayRemoveSZPar(4);
            }
            else if (topKey4 == "SZ3")
            {
                topKey4 = "SZ2";
                render4.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[15];
                PlayRemoveSZPar(4);
            }
            else if (topKey4 == "SZ4")
            {
                topKey4 = "SZ3";
                render4.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[19];
                PlayRemoveSZPar(4);
            }
        }
    }

    /// <summary>
    /// Moves a T or T2 piece onto one random neighbouring candy. A clone hops there, a new piece
    /// with the same key is created in the target cell at once, and jumpEnd removes this piece when
    /// the hop lands.
    /// </summary>
    public void jump()
    {
        // noJump cancels exactly one call and is cleared here, before any other check.
        if (noJump) { noJump = false;  return; }
        if (top.Key != "T" && top.Key != "T2") { return;  }
        if (isRemove) { return; }
        if (isJump) { return; }
        // A neighbour qualifies when CheckCandyNull accepts the cell, the cell holds no top piece,
        // and its candy has CandyType 6 or less and skillType 0. The cells are tested in the order
        // row-1, row+1, col-1, col+1.
        List<CandyObj> toplist = new List<CandyObj>();
        int row = (int)top.Position.x;
        int col = (int)top.Position.y;

        if (RemoveControlle.Controlle.CheckCandyNull(row - 1, col,false) && TopSpawner.spawn.TopObjArray[row - 1, col] == null && CandySpawner.spawn.CandyObjArray[row - 1, col].candy.CandyType <=6 && CandySpawner.spawn.CandyObjArray[row - 1, col].candy.skillType==0)
        {
            toplist.Add(CandySpawner.spawn.CandyObjArray[row - 1, col]);
        }

        if (RemoveControlle.Controlle.CheckCandyNull(row + 1, col,false) && TopSpawner.spawn.TopObjArray[row + 1, col] == null && CandySpawner.spawn.CandyObjArray[row + 1, col].candy.CandyType <= 6 && CandySpawner.spawn.CandyObjArray[row + 1, col].candy.skillType == 0)
        {
            toplist.Add(CandySpawner.spawn.CandyObjArray[row + 1, col]);
        }

        if (RemoveControlle.Controlle.CheckCandyNull(row, col - 1,false) && TopSpawner.spawn.TopObjArray[row, col - 1] == null && CandySpawner.spawn.CandyObjArray[row, col - 1].candy.CandyType <= 6 && CandySpawner.spawn.CandyObjArray[row, col - 1].candy.skillType == 0)
        {
            toplist.Add(CandySpawner.spawn.CandyObjArray[row, col - 1]);
        }

        if (RemoveControlle.Controlle.CheckCandyNull(row, col + 1,false) && TopSpawner.spawn.TopObjArray[row, col + 1] == null && CandySpawner.spawn.CandyObjArray[row, col + 1].candy.CandyType <= 6 && CandySpawner.spawn.CandyObjArray[row, col + 1].candy.skillType == 0)
        {
            toplist.Add(CandySpawner.spawn.CandyObjArray[row, col + 1]);
        }

        if (toplist.Count >= 1)
        {
            // Random.Range with int arguments excludes the upper bound, so with 3 candidates the
            // index is 0, 1 or 2; the next line falls back to 0 if the index is not below Count.
            int jumpIndex = UnityEngine.Random.Range(0, toplist.Count);
            if (jumpIndex >= toplist.Count) { jumpIndex = 0; }
            if (tiaosao)
            {
                // The standing tiaosao is destroyed so that only the hopping clone is visible
                // during the move.
                Destroy(tiaosao);
            }
            SoundController.Sound.play("flea_jump_to_candy", 300);
            // The clone sits under the board parent at this piece's local position, so it moves in
            // the same local space as the board cells.
            jumpClone = Instantiate(jumpObj);
            jumpClone.transform.SetParent(this.transform.parent, false);
            jumpClone.transform.localPosition = this.transform.localPosition;
            SkeletonAnimation anim = jumpClone.GetComponent<SkeletonAnimation>();
            anim.Initialize(true);
            if (top.Key == "T2") { anim.Skeleton.SetSkin("flea2"); }
            Vector3 pos = Ulti.GetPositionByRowCol((int)toplist[jumpIndex].candy.Position.x,(int)toplist[jumpIndex].candy.Position.y);
           
            // isJump blocks further jump calls until jumpEnd clears it. The tween waits 0.25
            // seconds, then moves linearly for 0.25 seconds.
            isJump = true;
            jumpClone.transform.DOLocalMove(pos,0.25f,false).SetEase(Ease.Linear).SetDelay(0.25f).OnComplete(() =>
            {
                // The lambda captures toplist and jumpIndex, so the landing uses the candy chosen
                // here.
                jumpEnd(toplist[jumpIndex].candy.Position);
            });

            // The new piece exists before the hop ends, so the target cell is occupied at once;
            // its tiaosao is hidden and LockTop is set until jumpEnd shows it again.
            Vector2 tpos = toplist[jumpIndex].candy.Position;
            if (top.Key == "T")
            {
                TopSpawner.spawn.NewTop((int)tpos.x, (int)tpos.y, "T");
            }
            if (top.Key == "T2")
            {
                TopSpawner.spawn.NewTop((int)tpos.x, (int)tpos.y, "T2");
            }
            if (TopSpawner.spawn.TopObjArray[(int)tpos.x, (int)tpos.y].tiaosao)
            {
                TopSpawner.spawn.TopObjArray[(int)tpos.x, (int)tpos.y].tiaosao.SetActive(false);
                TopSpawner.spawn.TopObjArray[(int)tpos.x, (int)tpos.y].LockTop = true;
            }
        }
        else
        {
            isJump = false;
        }
    }
    /// <summary>
    /// Runs when the hop tween finishes: it reveals and unlocks the new piece at pos, clears this
    /// piece's old cell, and destroys the clone and this object.
    /// </summary>
    public void jumpEnd(Vector2 pos)
    {
        if (TopSpawner.spawn.TopObjArray[(int)pos.x, (int)pos.y].tiaosao)
        {
            TopSpawner.spawn.TopObjArray[(int)pos.x, (int)pos.y].tiaosao.SetActive(true);
            TopSpawner.spawn.TopObjArray[(int)pos.x, (int)pos.y].LockTop = false;
        }
        
        isJump = false;
        // top.Position still holds the cell the hop started from, so this clears the old cell and
        // leaves the new piece's cell alone.
        TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y] = null;
        if (this.jumpClone)
        {
           
            Destroy(jumpClone);
        }
        if (this.gameObject)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Tries to remove this piece when an effect hits it, and returns whether the piece reacted. It
    /// refuses while any lock or isRemove is set, or when the table's iseffect field is not "Y";
    /// otherwise the key chooses the removal: an animated tiaosao, a stepped-down replacement, or
    /// the shared destroy animation.
    /// </summary>
    public bool CheckRemove()
    {
        if (LockTop) { return false; }
        if (isRemove) { return false; }
        if (xzlock) { return false; }
        if (jumplock) { return false; }
        if (Singleton<DataManager>.Instance.dDataGameTop[top.Key]["iseffect"] != "Y") { return false; }
        // Key Z does not set isRemove; its branch below clears the cell and destroys the object
        // through removeTop2 after one second.
        if (top.Key != "Z") 
        {
            isRemove = true;
        }
        // A null or empty sound field plays nothing.
        string soundKey = Singleton<DataManager>.Instance.dDataGameTop[top.Key]["sound"];
        if (soundKey != null && soundKey != string.Empty)
        {
            SoundController.Sound.playNow(soundKey);
           
        }
        if (tiaosao)
        {
            // T2 is not removed here: AddFlea is called with 2 for this cell, jumplock keeps
            // further effects off the piece, and the split animation loops.
            if (top.Key == "T2")
            {
                TopSpawner.spawn.AddFlea((int)top.Position.x, (int)top.Position.y, 2, gameObject);
                jumplock = true;
                SkeletonAnimation anim = tiaosao.GetComponent<SkeletonAnimation>();
                anim.Initialize(true);
                anim.state.SetAnimation(0, "split", true);
            }
            else
            {
                SkeletonAnimation anim = tiaosao.GetComponent<SkeletonAnimation>();
                anim.Initialize(true);
                anim.state.SetAnimation(0, "remove", false);
                // HandleEvent waits for the animation's removal event before the piece is
                // destroyed.
                anim.state.Event += HandleEvent;

                // Adds one to the killtz challenge.
                Singleton<DataManager>.Instance.SetChallenge("killtz", 1);
                SoundController.Sound.playNow("flea_jump_to_remove");
            }
        }
        else if (top.Key == "Z")
        {
            // The parSuo particle stays a child of this object, and render is hidden while
            // removeTop2 waits one second.
            GameObject par = Instantiate(parSuo);
            par.transform.SetParent(this.transform, false);
            render.SetActive(false);
            TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y] = null;
            StartCoroutine(removeTop2( 1f));
        }
        else if (top.Key == "X1")
        {
            // X1 is the last stage: the cell is cleared, the object shrinks to scale zero at once,
            // and Destroy runs after 0.8 seconds.
            TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y] = null;
            Destroy(this.gameObject, 0.8f);
            this.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject par = Instantiate(parXZ1);
            par.transform.SetParent(this.transform, false);

            Destroy(par, 0.8f);
        }
        else if (top.Key == "X2")
        {
            // X2 removes itself the same way as X1 and plays the same parXZ1 particle; a new X1
            // then takes the cell.
            TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y] = null;
            Destroy(this.gameObject, 0.8f);
            this.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject par = Instantiate(parXZ1);
            par.transform.SetParent(this.transform, false);

            Destroy(par, 0.8f);

            // NewTop fills the cell cleared above, and the next line reads the new piece back from
            // it to set xzlock, which makes both removal checks return false for it.
            TopSpawner.spawn.NewTop((int)top.Position.x, (int)top.Position.y, "X1");
            TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y].xzlock = true;
        }
        else if (top.Key == "bgdj1")
        {
            // For the bgdj keys the particle goes under the board parent at this world position,
            // so neither the zero scale nor the destruction of this object affects it; it lasts
            // 1.5 seconds.
            TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y] = null;
            Destroy(this.gameObject, 0.8f);
            this.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject par = Instantiate(parhuasuo1);
            par.transform.SetParent(this.transform.parent, false);
            par.transform.position = this.transform.position;
            Destroy(par, 1.5f);
        }
        else if (top.Key == "bgdj2")
        {
            // bgdj2 becomes bgdj1, and bgdj3 below becomes bgdj2; each new piece starts with
            // xzlock set.
            TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y] = null;
            Destroy(this.gameObject, 0.8f);
            this.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject par = Instantiate(parhuasuo2);
            par.transform.SetParent(this.transform.parent, false);
            par.transform.position = this.transform.position;
            Destroy(par, 1.5f);

            TopSpawner.spawn.NewTop((int)top.Position.x, (int)top.Position.y, "bgdj1");
            TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y].xzlock = true;

        }
        else if (top.Key == "bgdj3")
        {
            TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y] = null;
            Destroy(this.gameObject, 0.8f);
            this.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject par = Instantiate(parhuasuo3);
            par.transform.SetParent(this.transform.parent, false);
            par.transform.position = this.transform.position;
            Destroy(par, 1.5f);

            TopSpawner.spawn.NewTop((int)top.Position.x, (int)top.Position.y, "bgdj2");
            TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y].xzlock = true;
        }
        else
        {
            // Keys with no special case go through the shared DestroyTopAnimation for this cell.
            BaseUIAnimation.action.DestroyTopAnimation(this.gameObject, (int)top.Position.x, (int)top.Position.y);
        }
        // true means the piece reacted, which includes T2 even though it has only started
        // splitting.
        return true;
    }

    /// <summary>
    /// Removes bgdj pieces without the lock and table checks of CheckRemove; only isRemove can
    /// refuse. Stages step down as in CheckRemove, but the particles are children of this object
    /// and last 0.8 seconds. Any other key is only marked isRemove and still returns true.
    /// </summary>
    public bool RemoveTopBySuo()
    {
        if (isRemove) { return false; }
        isRemove = true;
        if (top.Key == "bgdj1")
        {
            TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y] = null;
            Destroy(this.gameObject, 0.8f);
            this.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject par = Instantiate(parhuasuo1);
            par.transform.SetParent(this.transform, false);
            Destroy(par, 0.8f);
        }
        else if (top.Key == "bgdj2")
        {
            TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y] = null;
            Destroy(this.gameObject, 0.8f);
            this.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject par = Instantiate(parhuasuo2);
            par.transform.SetParent(this.transform, false);
            Destroy(par, 0.8f);
            TopSpawner.spawn.NewTop((int)top.Position.x, (int)top.Position.y, "bgdj1");
            TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y].xzlock = true;
        }
        else if (top.Key == "bgdj3")
        {
            TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y] = null;
            Destroy(this.gameObject, 0.8f);
            this.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
            GameObject par = Instantiate(parhuasuo3);
            par.transform.SetParent(this.transform, false);
            Destroy(par, 0.8f);
            TopSpawner.spawn.NewTop((int)top.Position.x, (int)top.Position.y, "bgdj2");
            TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y].xzlock = true;
        }
        return true;
    }
    
    //消除底部障碍物
    public bool CheckByGroundRemove()
    {
        // Same removal as CheckRemove, but gated by the table's isground field rather than
        // iseffect, with no jumplock check and no special case for T2 or Z: a T2 piece plays the
        // plain remove animation, and Z falls through to DestroyTopAnimation.
        if (LockTop) { return false; }
        if (isRemove) { return false; }
        if (xzlock) { return false; }
        if (Singleton<DataManager>.Instance.dDataGameTop[top.Key]["isground"] != "Y") { return false; }
        string soundKey = Singleton<DataManager>.Instance.dDataGameTop[top.Key]["sound"];
        if (soundKey != null && soundKey != string.Empty)
        {
            SoundController.Sound.playNow(soundKey);
        }

            // isRemove is set here for every key, Z included.
            isRemove = true;
            if (tiaosao)
            {
                SkeletonAnimation anim = tiaosao.GetComponent<SkeletonAnimation>();
                anim.Initialize(true);
                anim.state.SetAnimation(0, "remove", false);
                anim.state.Event += HandleEvent;

                Singleton<DataManager>.Instance.SetChallenge("killtz", 1);
                SoundController.Sound.playNow("flea_jump_to_remove");
            }
            else if (top.Key == "X1")
            {
                TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y] = null;
                Destroy(this.gameObject, 0.8f);
                this.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
                GameObject par = Instantiate(parXZ1);
                par.transform.SetParent(this.transform, false);
                Destroy(par, 0.8f);
                // X1 and X2 also play the woodbox sound, in addition to the table's sound.
                SoundController.Sound.playNow("obstacle_woodbox");
            }
            else if (top.Key == "X2")
            {
                TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y] = null;
                Destroy(this.gameObject, 0.8f);
                this.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
                GameObject par = Instantiate(parXZ1);
                par.transform.SetParent(this.transform, false);
                Destroy(par, 0.8f);

                TopSpawner.spawn.NewTop((int)top.Position.x, (int)top.Position.y, "X1");
                TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y].xzlock = true;
                SoundController.Sound.playNow("obstacle_woodbox");
            }
            else if (top.Key == "bgdj1")
            {
                TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y] = null;
                Destroy(this.gameObject, 0.8f);
                this.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
                GameObject par = Instantiate(parhuasuo1);
                par.transform.SetParent(this.transform.parent, false);
                par.transform.position = this.transform.position;
                Destroy(par, 1.5f);
            }
            else if (top.Key == "bgdj2")
            {
                TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y] = null;
                Destroy(this.gameObject, 0.8f);
                this.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
                GameObject par = Instantiate(parhuasuo2);
                par.transform.SetParent(this.transform.parent, false);
                par.transform.position = this.transform.position;
                Destroy(par, 1.5f);

                TopSpawner.spawn.NewTop((int)top.Position.x, (int)top.Position.y, "bgdj1");
                TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y].xzlock = true;

            }
            else if (top.Key == "bgdj3")
            {
                TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y] = null;
                Destroy(this.gameObject, 0.8f);
                this.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
                GameObject par = Instantiate(parhuasuo3);
                par.transform.SetParent(this.transform.parent, false);
                par.transform.position = this.transform.position;
                Destroy(par, 1.5f);

                TopSpawner.spawn.NewTop((int)top.Position.x, (int)top.Position.y, "bgdj2");
                TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y].xzlock = true;
            }
            else
            {
                BaseUIAnimation.action.DestroyTopAnimation(this.gameObject, (int)top.Position.x, (int)top.Position.y);
            }
            return true;
    }

    /// <summary>
    /// Spine event callback added by the removal paths. Only the event named even_remove acts: it
    /// turns on emission for the par_flea child, which must exist under tiaosao, and schedules
    /// removeTop 0.1 seconds later.
    /// </summary>
    void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name == "even_remove")
        {
            GameObject par = tiaosao.transform.Find("par_flea").gameObject;
            par.SetActive(true);

            ParticleSystem parflea = tiaosao.transform.Find("par_flea").GetComponent<ParticleSystem>();

            ParticleSystem.EmissionModule em = parflea.emission;
            em.enabled = true;
            StartCoroutine(removeTop( 0.1f));
        }
    }

    /// <summary>
    /// Waits the given number of seconds, then hands this object and its cell to BaseUIAnimation;
    /// removeTop follows the tiaosao event, and removeTop2 follows the Z removal.
    /// </summary>
    public IEnumerator removeTop(float time)
    {
        yield return new WaitForSeconds(time);
        BaseUIAnimation.action.DestroyTopAnimation(this.gameObject, (int)top.Position.x, (int)top.Position.y);
    }

    public IEnumerator removeTop2(float time)
    {
        yield return new WaitForSeconds(time);
        BaseUIAnimation.action.DestroyTopAnimation2(this.gameObject, (int)top.Position.x, (int)top.Position.y);
    }
    /// <summary>
    /// Moves the piece to (x, y) in the grid at once and animates the slide. The old cell is
    /// cleared before the new one is set, so dropping onto the same cell still leaves the piece
    /// registered there.
    /// </summary>
    public void DropTo(int x, int y)
    {
        isDrop = true;
        Vector2 pos = new Vector2(x, y);
        TopSpawner.spawn.TopObjArray[(int)top.Position.x, (int)top.Position.y] = null;
        top.Position = new Vector2(x, y);
        TopSpawner.spawn.TopObjArray[x, y] = this;
        StartCoroutine(IEDrop(top.Position));

    }
    public void DropTo2(int x, int y) //顶部
    {
        // && binds tighter than ||, so this tests for a move from column 0 to the last visible
        // column, or from the last visible column to column 0.
        if (top.Position.y == 0 && y == Singleton<LevelManager>.Instance.GribVisibleSize.width - 1 || top.Position.y == Singleton<LevelManager>.Instance.GribVisibleSize.width - 1 && y == 0)
        {
            isDrop = true;
            top.Position = new Vector2(x, y);
            TopSpawner.spawn.TopObjArray[x, y] = this;
            // For a wrap the visuals stay hidden during the slide, and moveEnd shows them again.
            if (render != null)
            {
                render.gameObject.SetActive(false);
            }
            if (this.tiaosao)
            {
                render.gameObject.SetActive(false);
                tiaosao.SetActive(false);
            }
            StartCoroutine(IEDrop2(top.Position));

        }
        else
        {
            isDrop = true;
            top.Position = new Vector2(x, y);
            TopSpawner.spawn.TopObjArray[x, y] = this;
            StartCoroutine(IEDrop(top.Position));
        }
    }

    /// <summary>
    /// Tweens the object to the cell's local position with iTween at speed units per second, then
    /// calls moveEnd after the same time; a 0.95-unit move takes 0.5 seconds.
    /// </summary>
    public IEnumerator IEDrop(Vector2 NewPos)
    {
        if (this.gameObject != null)
        {
            Vector3 pos = Ulti.GetPositionByRowCol((int)NewPos.x, (int)NewPos.y);
            float distans = Vector3.Distance(this.transform.localPosition, pos);
            Hashtable args = new Hashtable();
            args.Add("time", distans / speed);
            args.Add("islocal", true);
            args.Add("position", Ulti.GetPositionByRowCol((int)NewPos.x, (int)NewPos.y));
            args.Add("EaseType", "linear");
            iTween.MoveTo(this.gameObject, args);

            float time = distans / speed;
            yield return new WaitForSeconds(time);
            this.moveEnd();
            yield return null;
        }
    }
    public IEnumerator IEDrop2(Vector2 NewPos)
    {
        if (this.gameObject != null)
        {
            //vector2 0   -   width-1
            if ((int)NewPos.y == 0)
            {
                // The piece first jumps to one cell beyond the edge it enters from, so it slides
                // in from outside. With width 9, a piece wrapping from column 8 to 0 starts at
                // column -1 and travels one cell.
                this.transform.localPosition = Ulti.GetPositionByRowCol((int)NewPos.x, (int)NewPos.y - 1);
            }else if ((int)NewPos.y == Singleton<LevelManager>.Instance.GribVisibleSize.width-1)
            {
                this.transform.localPosition = Ulti.GetPositionByRowCol((int)NewPos.x, (int)NewPos.y + 1);
            }

            Vector3 pos = Ulti.GetPositionByRowCol((int)NewPos.x, (int)NewPos.y);
            float distans = Vector3.Distance(this.transform.localPosition, pos);
            Hashtable args = new Hashtable();
            args.Add("time", distans / speed);
            args.Add("islocal", true);
            args.Add("position", Ulti.GetPositionByRowCol((int)NewPos.x, (int)NewPos.y));
            args.Add("EaseType", "linear");
            iTween.MoveTo(this.gameObject, args);

            float time = distans / speed;
            yield return new WaitForSeconds(time);
            this.moveEnd();
            yield return null;
        }
    }

    /// <summary>
    /// Shows the visuals again after a slide. The flea is shown if there is one, otherwise the base
    /// sprite, which an arrow keeps hidden.
    /// </summary>
    public void moveEnd()
    {
        if (this.tiaosao)
        {
            tiaosao.SetActive(true);
        }
        else if (render != null && top.Key != "S")
        {
            render.gameObject.SetActive(true);
        }
        // Clearing isDrop ends the drop state that DropTo and DropTo2 set.
        isDrop = false;
    }

}
