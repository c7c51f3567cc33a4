/*
 * Turns the candy grid into matches and their effects. FindLines and GetLine scan
 * CandySpawner.spawn.CandyObjArray for runs of one idle colour. RemoveLines joins crossing runs
 * into groups, picks at most one special and the cell it appears in for each group, and hands the
 * rest to RemoveCandys. RemoveCandys chains through every special the removal reaches and hits
 * tops, SZ walls, barriers and floor cells on and beside the matched and blasted cells. Every
 * removal pass starts with StartWave, which resets the per-wave state. HasMove tries neighbouring
 * swaps on the array alone, and IECheckStalemate calls Shuffle when the resting board has neither
 * a move nor a line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Finds lines of three or more, makes specials from lines of four (H/V), five (C_5) and L/T
/// (BOMB), removes matched candies, hits what lies on and around them, and reshuffles a board
/// that has no move left.
/// </summary>
public class RemoveControlle : MonoBehaviour
{
    public static RemoveControlle Controlle;
    /// <summary>
    /// Removal waves in the current move, for the praise text.
    /// </summary>
    public int iCombo;
    /// <summary>
    /// Cells of the last swap: a special made by that swap appears there.
    /// </summary>
    public List<CandyObj> lSwapCandy = new List<CandyObj>();
    /// <summary>
    /// Praise texts for combos: StartWave shows entry iCombo - 2, so the second wave gives "good"
    /// and the seventh and later waves stay on "wonderful".
    /// </summary>
    static string[] sPraise = { "good", "great", "nice", "perfect", "amazing", "wonderful" };
    /// <summary>
    /// Barriers already hit in the current wave; StartWave empties it, so a barrier touched by
    /// several matched or blasted cells loses only one hit per wave.
    /// </summary>
    List<BarrierObj> lHitBarrier = new List<BarrierObj>();

    void Awake()
    {
        Controlle = this;
    }

    /// <summary>
    /// Read from the level on every use, so the bounds always follow the loaded level's visible
    /// grid.
    /// </summary>
    int Height { get { return Singleton<LevelManager>.Instance.GribVisibleSize.height; } }
    int Width { get { return Singleton<LevelManager>.Instance.GribVisibleSize.width; } }

    /// <summary>
    /// True when (row, col) is on the board and holds a candy (with isIdle: an idle one).
    /// </summary>
    public bool CheckCandyNull(int row, int col, bool isIdle)
    {
        // Off-board coordinates are rejected here, which lets callers step past the edges freely,
        // as GetLine's runs and the neighbour checks do.
        if (row < 0 || col < 0 || row >= Height || col >= Width)
            return false;
        CandyObj co = CandySpawner.spawn.CandyObjArray[row, col];
        if (!co)
            return false;
        return !isIdle || co.candy.State == CandyState.IDLE;
    }

    bool IsColor(CandyObj co)
    {
        // CandyType 1 to 6 counts as a matchable colour, but a C_5 piece never does, even though
        // its type lies in that range, so it never joins or extends a line.
        return co.candy.CandyType >= 1 && co.candy.CandyType <= 6 && co.candy.skillType != SkillType.C_5_SKILL;
    }

    bool SameColor(int row, int col, string key)
    {
        return CheckCandyNull(row, col, true) && IsColor(CandySpawner.spawn.CandyObjArray[row, col]) && CandySpawner.spawn.CandyObjArray[row, col].candy.Key == key;
    }

    /// <summary>
    /// The line through (row, col): the run before it reversed, the piece, the run after it.
    /// </summary>
    public List<CandyObj> GetLine(int row, int col, bool isRow)
    {
        CandyObj centre = CandySpawner.spawn.CandyObjArray[row, col];
        List<CandyObj> before = new List<CandyObj>();
        List<CandyObj> after = new List<CandyObj>();
        // A centre that is moving, missing or not a colour gives an empty list, which every caller
        // reads as "no line".
        if (!CheckCandyNull(row, col, true) || !IsColor(centre))
            return new List<CandyObj>();
        int dr = isRow ? 0 : 1;
        int dc = isRow ? 1 : 0;
        // Each run stops at the first cell that is off-board, empty, not idle, not a colour or of
        // another key. For example, in a row "A A B A A A", scanning from the fourth cell gives no
        // "before" run and a line of three.
        for (int r = row - dr, c = col - dc; SameColor(r, c, centre.candy.Key); r -= dr, c -= dc)
            before.Add(CandySpawner.spawn.CandyObjArray[r, c]);
        for (int r = row + dr, c = col + dc; SameColor(r, c, centre.candy.Key); r += dr, c += dc)
            after.Add(CandySpawner.spawn.CandyObjArray[r, c]);
        return Ulti.ListPlus(before, after, centre);
    }

    /// <summary>
    /// Every line of three or more on the board, each once.
    /// </summary>
    public List<List<CandyObj>> FindLines()
    {
        List<List<CandyObj>> lines = new List<List<CandyObj>>();
        for (int i = 0; i < Height; i++)
        {
            for (int j = 0; j < Width; j++)
            {
                for (int k = 0; k < 2; k++)
                {
                    List<CandyObj> line = GetLine(i, j, k == 0);
                    // Every member of a line returns the same list, so keeping it only when the
                    // scan stands on line[0] adds each line once instead of once per member. A row
                    // of four is found from its first cell only.
                    if (line.Count >= 3 && line[0] == CandySpawner.spawn.CandyObjArray[i, j])
                        lines.Add(line);
                }
            }
        }
        return lines;
    }

    /// <summary>
    /// Removes every line on the board; false when there is none.
    /// </summary>
    public bool _checkAction()
    {
        List<List<CandyObj>> lines = FindLines();
        if (lines.Count == 0)
            return false;
        RemoveLines(lines);
        return true;
    }

    /// <summary>
    /// Joins crossing lines into groups; each group may leave one special behind.
    /// </summary>
    public void RemoveLines(List<List<CandyObj>> lines)
    {
        List<List<CandyObj>> groups = new List<List<CandyObj>>();
        List<List<List<CandyObj>>> groupLines = new List<List<List<CandyObj>>>();
        foreach (List<CandyObj> line in lines)
        {
            // A line joins the first group that already shares one of its candies. Groups are not
            // merged afterwards, so a line touching two groups adds its candies to the first of
            // them.
            int found = -1;
            for (int g = 0; g < groups.Count && found < 0; g++)
            {
                foreach (CandyObj co in line)
                {
                    if (groups[g].Contains(co)) { found = g; break; }
                }
            }
            if (found < 0)
            {
                groups.Add(new List<CandyObj>());
                groupLines.Add(new List<List<CandyObj>>());
                found = groups.Count - 1;
            }
            foreach (CandyObj co in line)
            {
                if (!groups[found].Contains(co)) groups[found].Add(co);
            }
            groupLines[found].Add(line);
        }

        List<CandyObj> remove = new List<CandyObj>();
        Dictionary<CandyObj, SkillType> create = new Dictionary<CandyObj, SkillType>();
        for (int g = 0; g < groups.Count; g++)
        {
            // The kind of special depends on all the lines of the group, not on its size. Three
            // across crossing three down gives BOMB, and a single line of three gives NONE.
            SkillType type = GetMakeSkill(groupLines[g]);
            CandyObj place = null;
            if (type != SkillType.NONE)
            {
                // A null place, when no candy in the group is free of a special, means the group
                // makes nothing and all its candies go.
                place = GetMakePlace(groups[g], groupLines[g], type);
                if (place) create[place] = type;
            }
            foreach (CandyObj co in groups[g])
            {
                // The chosen cell stays on the board to become the special. Its position still
                // goes into matched below, so its cell and neighbours are hit like the rest.
                if (co != place) remove.Add(co);
            }
        }
        StartWave();
        // Every candy of every group counts as matched, including the candy kept for a special;
        // RemoveCandys hits these cells and their four neighbours.
        List<Vector2> matched = new List<Vector2>();
        foreach (List<CandyObj> group in groups)
        {
            foreach (CandyObj co in group)
                matched.Add(co.candy.Position);
        }
        RemoveCandys(remove, matched, null);
        foreach (KeyValuePair<CandyObj, SkillType> kv in create)
        {
            // The specials are made only after the removal, so the pieces chosen here are not set
            // off by a blast in this same wave.
            kv.Key.ChangeToSkill(kv.Value, true, false, true);
        }
        lSwapCandy.Clear();
    }

    SkillType GetMakeSkill(List<List<CandyObj>> lines)
    {
        bool isRow = false, isCol = false;
        int max = 0;
        SkillType four = SkillType.NONE;
        foreach (List<CandyObj> line in lines)
        {
            // Two pieces of a line share x, which is the row index, only when the line runs along
            // a row.
            bool row = line[0].candy.Position.x == line[1].candy.Position.x;
            if (row) isRow = true; else isCol = true;
            if (line.Count > max) max = line.Count;
            if (line.Count == 4) four = row ? SkillType.H_SKILL : SkillType.V_SKILL;
        }
        // Five or more in any line beats everything else, so a cross with an arm of five makes
        // C_5, not BOMB.
        if (max >= 5) return SkillType.C_5_SKILL;
        if (isRow && isCol) return SkillType.BOMB_SKILL;
        // A group whose lines all run one way yields H for a row of four, V for a column of four,
        // or NONE when no line has exactly four.
        return four;
    }

    CandyObj GetMakePlace(List<CandyObj> group, List<List<CandyObj>> lines, SkillType type)
    {
        // A swapped piece in the group takes the special, so it appears where the player moved;
        // lSwapCandy is cleared after each RemoveLines.
        foreach (CandyObj co in lSwapCandy)
        {
            if (co && group.Contains(co) && co.candy.skillType == SkillType.NONE) return co;
        }
        // BOMB needs both a row and a column line, so lines[1] exists here. A piece shared by the
        // first two lines is their crossing when those two lines cross.
        if (type == SkillType.BOMB_SKILL)
        {
            foreach (CandyObj co in lines[0])
            {
                if (lines[1].Contains(co) && co.candy.skillType == SkillType.NONE) return co;
            }
        }
        List<CandyObj> longest = lines[0];
        foreach (List<CandyObj> line in lines)
        {
            if (line.Count > longest.Count) longest = line;
        }
        // Middle of the longest line, rounded up: for four pieces, index 2, the third.
        CandyObj mid = longest[longest.Count / 2];
        if (mid.candy.skillType == SkillType.NONE) return mid;
        foreach (CandyObj co in group)
        {
            if (co.candy.skillType == SkillType.NONE) return co;
        }
        return null;
    }

    /// <summary>
    /// Latches of tops hold for one wave only.
    /// </summary>
    void StartWave()
    {
        iCombo++;
        lHitBarrier.Clear();
        // The first wave of a move shows no praise; only chained waves do.
        if (iCombo >= 2)
        {
            GameUI.action.ShowEffectText(sPraise[Mathf.Min(iCombo - 2, sPraise.Length - 1)]);
        }
        for (int i = 0; i < Height; i++)
        {
            for (int j = 0; j < Width; j++)
            {
                TopObj top = TopSpawner.spawn.TopObjArray[i, j];
                if (top)
                {
                    // These latches on tops are cleared so each wave starts with every top free to
                    // react again.
                    top.isRemoveSZ = top.isRemoveSZ2 = top.isRemoveSZ3 = top.isRemoveSZ4 = top.isRemoveSZ5 = false;
                    top.xzlock = false;
                }
            }
        }
    }

    /// <summary>
    /// A top that holds its cell (its downmove is not "Y", SZ walls aside) keeps the candy under it.
    /// </summary>
    public bool IsBlocked(int row, int col)
    {
        TopObj top = TopSpawner.spawn.TopObjArray[row, col];
        // SZ walls never hold a candy. Other tops hold it unless their GameTop row says "Y" for
        // downmove; a held candy is neither swapped, removed nor set off.
        return top && !top.top.Key.Contains("SZ") && Singleton<DataManager>.Instance.dDataGameTop[top.top.Key]["downmove"] != "Y";
    }

    /// <summary>
    /// Removes the candies (and, through specials, the cells they blast), hitting what lies there.
    /// matched cells also hit their neighbours. colorKey is the colour a C_5 swap takes.
    /// </summary>
    public void RemoveCandys(List<CandyObj> start, List<Vector2> matched, string colorKey)
    {
        List<CandyObj> remove = new List<CandyObj>();
        List<Vector2> blast = new List<Vector2>();
        Queue<CandyObj> queue = new Queue<CandyObj>();
        foreach (CandyObj co in start)
        {
            // Duplicates and destroyed pieces in the start list are dropped, so each candy is
            // queued and removed at most once.
            if (co && !remove.Contains(co)) { remove.Add(co); queue.Enqueue(co); }
        }
        while (queue.Count > 0)
        {
            CandyObj co = queue.Dequeue();
            // Only an unblocked special with isUseSkill set spreads; plain candies in the queue
            // are just removed.
            if (co.candy.skillType == SkillType.NONE || !co.candy.isUseSkill || IsBlocked((int)co.candy.Position.x, (int)co.candy.Position.y))
                continue;
            foreach (Vector2 cell in GetSkillCells(co, colorKey))
            {
                if (!blast.Contains(cell)) blast.Add(cell);
                CandyObj other = CandySpawner.spawn.CandyObjArray[(int)cell.x, (int)cell.y];
                // A candy caught in a blast joins the removal and the queue, so a special hit by
                // another special goes off too. Moving and blocked candies are skipped, but their
                // cells still count as blasted.
                if (other && !remove.Contains(other) && other.candy.State == CandyState.IDLE && !IsBlocked((int)cell.x, (int)cell.y))
                {
                    remove.Add(other);
                    queue.Enqueue(other);
                }
            }
        }
        // Blocked candies are kept, even ones from the start list, because their top holds them;
        // their cells are still hit below.
        List<CandyObj> blocked = new List<CandyObj>();
        foreach (CandyObj co in remove)
        {
            if (IsBlocked((int)co.candy.Position.x, (int)co.candy.Position.y)) blocked.Add(co);
        }
        foreach (CandyObj co in remove)
        {
            if (blocked.Contains(co)) continue;
            GameLogic.action.removeObj(ObjType.CANDY, co.gameObject, 0f, co.candy.Key);
            co.Remove(0.05f);
        }
        // Plain non-colour pieces next to a match go with it. Candies with a special and blocked
        // ones are excluded, and each is listed once even if it touches several matched cells.
        List<CandyObj> hitCandys = new List<CandyObj>();
        foreach (Vector2 cell in matched)
        {
            HitCell((int)cell.x, (int)cell.y, false);
            for (int d = 0; d < 4; d++)
            {
                // d 0 to 3 are the cells at row+1, row-1, col-1 and col+1; HitSide receives d+1.
                int r = (int)cell.x + (d == 0 ? 1 : d == 1 ? -1 : 0);
                int c = (int)cell.y + (d == 2 ? -1 : d == 3 ? 1 : 0);
                HitSide(r, c, d + 1);
                if (CheckCandyNull(r, c, true) && !IsColor(CandySpawner.spawn.CandyObjArray[r, c]) && CandySpawner.spawn.CandyObjArray[r, c].candy.skillType == SkillType.NONE
                    && !IsBlocked(r, c) && !hitCandys.Contains(CandySpawner.spawn.CandyObjArray[r, c]))
                {
                    hitCandys.Add(CandySpawner.spawn.CandyObjArray[r, c]);
                }
            }
        }
        // Blasted cells that were also matched were already hit without the blast flag, so each
        // cell is hit once.
        foreach (Vector2 cell in blast)
        {
            if (!matched.Contains(cell)) HitCell((int)cell.x, (int)cell.y, true);
        }
        foreach (CandyObj co in hitCandys)
        {
            GameLogic.action.removeObj(ObjType.CANDY, co.gameObject, 0f, co.candy.Key);
            co.Remove(0.05f);
        }
    }

    /// <summary>
    /// What lies on a removed cell: its top, its SZ walls, its barrier (and the ice under it), the
    /// floor flash.
    /// </summary>
    void HitCell(int row, int col, bool isBlast)
    {
        if (row < 0 || col < 0 || row >= Height || col >= Width || GribSpawner.spawn.CellObjArray[row, col] == null)
            return;
        TopObj top = TopSpawner.spawn.TopObjArray[row, col];
        if (top)
        {
            if (top.top.Key.Contains("SZ"))
            {
                // A blast takes the SZ walls through RemvoeSZ, while a match calls RemvoeSZ2 for
                // all four sides. In both cases the name is refreshed after.
                if (isBlast) top.RemvoeSZ();
                else for (int s = 1; s <= 4; s++) top.RemvoeSZ2(s);
                TopSpawner.SetName(top);
            }
            else
            {
                // A top that goes when its ground is removed counts for its target. Any other top
                // is hit only by a blast; on a plain matched cell it stays.
                if (top.CheckByGroundRemove())
                    GameLogic.action.removeObj(ObjType.TOP, top.gameObject, 0f, top.top.Key);
                else if (isBlast)
                    HitTop(top);
            }
        }
        // The barrier, the floor effect and the floor's own check come after the top, on every
        // real cell, matched or blasted.
        HitBarrier(row, col);
        GribSpawner.spawn.CellObjArray[row, col].ShowRemove();
        GribSpawner.spawn.CellObjArray[row, col].CheckRemove();
    }

    /// <summary>
    /// The neighbour on side d (1 above, 2 below, 3 left, 4 right) of a matched cell: its barrier,
    /// and its top or the SZ wall that faces the match.
    /// </summary>
    void HitSide(int row, int col, int d)
    {
        if (row < 0 || col < 0 || row >= Height || col >= Width)
            return;
        HitBarrier(row, col);
        TopObj top = TopSpawner.spawn.TopObjArray[row, col];
        if (!top)
            return;
        if (top.top.Key.Contains("SZ"))
        {
            // The wall removed is the neighbour's side facing the match, so the side number is
            // swapped: 1 with 2 and 3 with 4. This is the same pairing IsWall uses across an edge.
            top.RemvoeSZ2(d == 1 ? 2 : d == 2 ? 1 : d == 3 ? 4 : 3);
            TopSpawner.SetName(top);
        }
        else
        {
            HitTop(top);
        }
    }

    /// <summary>
    /// A barrier takes one hit a wave.
    /// </summary>
    void HitBarrier(int row, int col)
    {
        BarrierObj barrier = GribSpawner.spawn.BarrierArray[row, col];
        // A barrier already in lHitBarrier this wave is skipped, and its name is refreshed only
        // when it is actually hit.
        if (barrier && !lHitBarrier.Contains(barrier))
        {
            lHitBarrier.Add(barrier);
            barrier.CheckRemove();
            barrier.name = "Barrier_" + barrier.barrier.Key;
        }
    }

    /// <summary>
    /// A hit top counts for its target; a lock ("Z") that opens frees every chain on the board.
    /// </summary>
    void HitTop(TopObj top)
    {
        if (!top.CheckRemove())
            return;
        GameLogic.action.removeObj(ObjType.TOP, top.gameObject, 0f, top.top.Key);
        // Only a top with key "Z" that gives way opens the chains. Every top whose key starts with
        // "bgdj" is tried, and those that give way count for their targets.
        if (top.top.Key != "Z")
            return;
        for (int i = 0; i < Height; i++)
        {
            for (int j = 0; j < Width; j++)
            {
                TopObj t = TopSpawner.spawn.TopObjArray[i, j];
                if (t && t.top.Key.StartsWith("bgdj") && t.RemoveTopBySuo())
                    GameLogic.action.removeObj(ObjType.TOP, t.gameObject, 0f, t.top.Key);
            }
        }
    }

    /// <summary>
    /// H a row, V a column, BOMB the 3x3 around it, C_5 every candy of one colour.
    /// </summary>
    List<Vector2> GetSkillCells(CandyObj co, string colorKey)
    {
        List<Vector2> cells = new List<Vector2>();
        int row = (int)co.candy.Position.x;
        int col = (int)co.candy.Position.y;
        if (co.candy.skillType == SkillType.H_SKILL)
        {
            for (int j = 0; j < Width; j++) cells.Add(new Vector2(row, j));
        }
        else if (co.candy.skillType == SkillType.V_SKILL)
        {
            for (int i = 0; i < Height; i++) cells.Add(new Vector2(i, col));
        }
        else if (co.candy.skillType == SkillType.BOMB_SKILL)
        {
            // BOMB covers the 3x3 block clipped to the board: nine cells in the middle, six on an
            // edge, four in a corner.
            for (int i = row - 1; i <= row + 1; i++)
                for (int j = col - 1; j <= col + 1; j++)
                    if (i >= 0 && j >= 0 && i < Height && j < Width) cells.Add(new Vector2(i, j));
        }
        else if (co.candy.skillType == SkillType.C_5_SKILL)
        {
            string key = colorKey;
            // Without a colour from the swap, the C_5 takes the colour of a random plain candy.
            // Two C_5 pieces set off together each pick their own colour this way.
            if (key == null)
            {
                List<CandyObj> plain = GetPlainCandys();
                key = plain.Count > 0 ? plain[Random.Range(0, plain.Count)].candy.Key : string.Empty;
            }
            for (int i = 0; i < Height; i++)
                for (int j = 0; j < Width; j++)
                    if (CheckCandyNull(i, j, true) && CandySpawner.spawn.CandyObjArray[i, j].candy.Key == key && IsColor(CandySpawner.spawn.CandyObjArray[i, j]))
                        cells.Add(new Vector2(i, j));
        }
        return cells;
    }

    /// <summary>
    /// A swap of two pieces where one is a C_5 or both are specials works without a line.
    /// </summary>
    public bool IsSkillSwap(CandyObj a, CandyObj b)
    {
        return a.candy.skillType == SkillType.C_5_SKILL || b.candy.skillType == SkillType.C_5_SKILL
            || (a.candy.skillType != SkillType.NONE && b.candy.skillType != SkillType.NONE);
    }

    public void RemoveSkillSwap(CandyObj a, CandyObj b)
    {
        string colorKey = null;
        // The colour comes from the partner only when the partner is a plain colour piece. A C_5
        // swapped with another special gets null and picks a random colour.
        if (a.candy.skillType == SkillType.C_5_SKILL && IsColor(b)) colorKey = b.candy.Key;
        if (b.candy.skillType == SkillType.C_5_SKILL && IsColor(a)) colorKey = a.candy.Key;
        // Both swapped pieces are the start of the removal and are matched cells, so their
        // neighbours are hit as in a line.
        RemoveSkills(new List<CandyObj> { a, b }, colorKey);
    }

    public void RemoveSkills(List<CandyObj> list, string colorKey)
    {
        StartWave();
        List<Vector2> matched = new List<Vector2>();
        // Called directly by the win flow in PassLevel with every special on the board; each call
        // is a new wave.
        foreach (CandyObj co in list)
            matched.Add(co.candy.Position);
        RemoveCandys(list, matched, colorKey);
    }

    /// <summary>
    /// Idle candies of a plain colour, no special, no top.
    /// </summary>
    public List<CandyObj> GetPlainCandys()
    {
        List<CandyObj> list = new List<CandyObj>();
        for (int i = 0; i < Height; i++)
            for (int j = 0; j < Width; j++)
                if (CheckCandyNull(i, j, true) && IsColor(CandySpawner.spawn.CandyObjArray[i, j]) && CandySpawner.spawn.CandyObjArray[i, j].candy.skillType == SkillType.NONE && !TopSpawner.spawn.TopObjArray[i, j])
                    list.Add(CandySpawner.spawn.CandyObjArray[i, j]);
        return list;
    }

    public List<CandyObj> GetSkillCandys()
    {
        List<CandyObj> list = new List<CandyObj>();
        for (int i = 0; i < Height; i++)
            for (int j = 0; j < Width; j++)
                if (CheckCandyNull(i, j, true) && CandySpawner.spawn.CandyObjArray[i, j].candy.skillType != SkillType.NONE)
                    list.Add(CandySpawner.spawn.CandyObjArray[i, j]);
        return list;
    }

    /// <summary>
    /// Whether the piece at (row, col) may be swapped: idle, movable, not held by a top.
    /// </summary>
    public bool CanSwap(int row, int col)
    {
        if (!CheckCandyNull(row, col, true))
            return false;
        CandyObj co = CandySpawner.spawn.CandyObjArray[row, col];
        // The GameObj row of the piece's key must say "Y" for iscanmovedown; an unknown key would
        // fail the dictionary lookup.
        return co.candy.isCanTouchMove && Singleton<DataManager>.Instance.dDataGameObj[co.candy.Key]["iscanmovedown"] == "Y" && !IsBlocked(row, col);
    }

    /// <summary>
    /// An SZ wall on the edge between two neighbouring cells stops a swap across it.
    /// </summary>
    public bool IsWall(int r1, int c1, int r2, int c2)
    {
        TopObj a = TopSpawner.spawn.TopObjArray[r1, c1];
        TopObj b = TopSpawner.spawn.TopObjArray[r2, c2];
        // top1 is the side toward row+1 and top2 the side toward row-1, so a wall on either cell's
        // facing side blocks the edge.
        if (r2 == r1 + 1) return (a && a.top1) || (b && b.top2);
        if (r2 == r1 - 1) return (a && a.top2) || (b && b.top1);
        if (c2 == c1 + 1) return (a && a.top4) || (b && b.top3);
        // The cells are taken to be neighbours; any pair that is not one row apart or one column
        // to the right is read as a column to the left.
        return (a && a.top3) || (b && b.top4);
    }

    public void SwapArray(int r1, int c1, int r2, int c2)
    {
        // Only the array changes, not the pieces or their positions. This is enough for GetLine,
        // which reads the array, and lets HasMove test a swap and undo it.
        CandyObj t = CandySpawner.spawn.CandyObjArray[r1, c1];
        CandySpawner.spawn.CandyObjArray[r1, c1] = CandySpawner.spawn.CandyObjArray[r2, c2];
        CandySpawner.spawn.CandyObjArray[r2, c2] = t;
    }

    public bool IsLineAt(int row, int col)
    {
        return GetLine(row, col, true).Count >= 3 || GetLine(row, col, false).Count >= 3;
    }

    /// <summary>
    /// Some swap on the board would make a line or set off specials.
    /// </summary>
    public bool HasMove()
    {
        for (int i = 0; i < Height; i++)
        {
            for (int j = 0; j < Width; j++)
            {
                for (int k = 0; k < 2; k++)
                {
                    // k = 0 pairs a cell with its right neighbour and k = 1 with the one below, so
                    // every neighbouring pair is tried once.
                    int r = i + k, c = j + 1 - k;
                    if (r >= Height || c >= Width || !CanSwap(i, j) || !CanSwap(r, c) || IsWall(i, j, r, c))
                        continue;
                    if (IsSkillSwap(CandySpawner.spawn.CandyObjArray[i, j], CandySpawner.spawn.CandyObjArray[r, c]))
                        return true;
                    // The trial swap is undone before returning, so HasMove leaves the array as it
                    // found it.
                    SwapArray(i, j, r, c);
                    bool line = IsLineAt(i, j) || IsLineAt(r, c);
                    SwapArray(i, j, r, c);
                    if (line)
                        return true;
                }
            }
        }
        return false;
    }

    public void CheckStalemateGoIEnumerator(bool isBuy)
    {
        StartCoroutine(IECheckStalemate());
    }

    IEnumerator IECheckStalemate()
    {
        // Waiting one frame first lets the move that called this start its drops before the board
        // is tested for rest.
        yield return null;
        while (!PassLevel.action.isCanUseSkill(true))
            yield return null;
        // A board with a line still waiting is not shuffled; the removal flow takes it first.
        if (HasMove() || FindLines().Count > 0)
            yield break;
        // isRestChange makes isCanUseSkill false, so skills and the checks that use it wait during
        // the shuffle and its 0.5 s animation.
        PassLevel.action.isRestChange = true;
        Shuffle();
        yield return new WaitForSeconds(0.5f);
        PassLevel.action.isRestChange = false;
    }

    /// <summary>
    /// Deals the swappable pieces to their cells again until no line stands and a move exists.
    /// </summary>
    public void Shuffle()
    {
        List<Vector2> cells = new List<Vector2>();
        List<CandyObj> pieces = new List<CandyObj>();
        for (int i = 0; i < Height; i++)
        {
            for (int j = 0; j < Width; j++)
            {
                if (CanSwap(i, j))
                {
                    cells.Add(new Vector2(i, j));
                    pieces.Add(CandySpawner.spawn.CandyObjArray[i, j]);
                }
            }
        }
        // Up to 100 deals are tried, each a Fisher–Yates shuffle. When none is free of lines and
        // has a move, the last deal is kept anyway.
        for (int t = 0; t < 100; t++)
        {
            for (int k = pieces.Count - 1; k > 0; k--)
            {
                int n = Random.Range(0, k + 1);
                CandyObj tmp = pieces[k]; pieces[k] = pieces[n]; pieces[n] = tmp;
            }
            for (int k = 0; k < cells.Count; k++)
                CandySpawner.spawn.CandyObjArray[(int)cells[k].x, (int)cells[k].y] = pieces[k];
            // The array is already dealt, so FindLines and HasMove judge the new layout before any
            // piece has moved.
            if (FindLines().Count == 0 && HasMove())
                break;
        }
        for (int k = 0; k < cells.Count; k++)
        {
            CandyObj co = pieces[k];
            co.candy.State = CandyState.MOVING;
            co.candy.bshuffle = true;
            // The pieces are marked MOVING for the 0.3 s move, so CheckCandyNull with isIdle
            // treats them as absent until the callback sets them back to IDLE.
            co.MoveTo((int)cells[k].x, (int)cells[k].y, 0.3f, () => { co.candy.State = CandyState.IDLE; co.candy.bshuffle = false; });
        }
    }
}
