/*
 * Builds the fixed layers of the board from LevelManager's level arrays. InitGrib places every
 * cell first, then gives each cell its outline pieces, barrier, belt and ice cream, all parented
 * under this object. The arrays are indexed [row, col] over the visible size and stay null where a
 * layer is absent. Corners are placed only after CellObjArray is complete, because each outline
 * piece depends on which neighbours are cells.
 */
using UnityEngine;

/// <summary>
/// Builds the fixed layers of the board from the level: cells (a sub key whose "isgrid" is not
/// "Y" is a void cell), the outline corners, barriers, belts and ice creams.
/// </summary>
public class GribSpawner : MonoBehaviour
{
    public static GribSpawner spawn;
    /// <summary>
    /// A null entry marks a void cell; IsCell and the second pass rely on this.
    /// </summary>
    public CellObj[,] CellObjArray;
    public BarrierObj[,] BarrierArray;
    public BeltObj[,] BeltArray;
    public IceCreamObj[,] IceArray;
    public GameObject CellPrefab;
    public GameObject CornerPrefab;
    public GameObject BarrierPrefab;
    public GameObject BeltPrefab;
    public GameObject IcePrefab;

    void Awake()
    {
        spawn = this;
    }

    public void InitGrib()
    {
        LevelManager level = Singleton<LevelManager>.Instance;
        int height = level.GribVisibleSize.height;
        int width = level.GribVisibleSize.width;
        CellObjArray = new CellObj[height, width];
        BarrierArray = new BarrierObj[height, width];
        BeltArray = new BeltObj[height, width];
        IceArray = new IceCreamObj[height, width];
        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                // The key built from the sub id selects a row in dDataGameSub, and that row's
                // isgrid decides whether a cell exists.
                string key = LevelManager.GetSubKeyByID(level.sub[i, j]);
                if (Singleton<DataManager>.Instance.dDataGameSub[key]["isgrid"] != "Y")
                    continue;
                CellObjArray[i, j] = Create(CellPrefab, "Cell").GetComponent<CellObj>();
                CellObjArray[i, j].InitCellObj(i, j, key);
            }
        }
        // The second pass runs after every cell exists, so each corner test sees the whole layout.
        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                // Void cells get no outline, barrier, belt or ice.
                if (CellObjArray[i, j] == null)
                    continue;
                InitCorners(i, j);
                // Only the text before the first '#' names the barrier, so "7#1" gives "7"; "N"
                // means no barrier.
                string barrier = level.barrier[i, j].Split('#')[0];
                if (barrier != "N")
                {
                    BarrierArray[i, j] = Create(BarrierPrefab, "Barrier_" + barrier).GetComponent<BarrierObj>();
                    BarrierArray[i, j].InitBarrier(i, j, barrier);
                }
                string transfer = level.transfer[i, j].Split('#')[0];
                // A transfer becomes a belt only when its function in dDataGameTransfer is "2".
                if (Singleton<DataManager>.Instance.dDataGameTransfer[transfer]["function"] == "2")
                {
                    BeltArray[i, j] = Create(BeltPrefab, "Belt_" + transfer).GetComponent<BeltObj>();
                    BeltArray[i, j].InitBelt(i, j, transfer);
                }
                string ice = level.ice[i, j].Split('#')[0];
                // "X" marks a cell without ice cream; otherwise InitIceCream sets up the new
                // object.
                if (ice != "X")
                {
                    Create(IcePrefab, "Ice_" + ice).GetComponent<IceCreamObj>().InitIceCream(i, j, ice);
                }
            }
        }
    }

    GameObject Create(GameObject prefab, string name)
    {
        GameObject go = Instantiate(prefab);
        go.name = name;
        // Parenting with worldPositionStays false keeps the prefab's transform relative to this
        // object.
        go.transform.SetParent(transform, false);
        return go;
    }

    bool IsCell(int row, int col)
    {
        // Anything outside the grid counts as void, so cells on the rim of the board get outlines
        // on their outer sides.
        return row >= 0 && col >= 0 && row < CellObjArray.GetLength(0) && col < CellObjArray.GetLength(1) && CellObjArray[row, col] != null;
    }

    /// <summary>
    /// Straight edges towards void cells, outside corners where two such edges meet, inside
    /// corners where only the diagonal cell is void.
    /// </summary>
    void InitCorners(int row, int col)
    {
        // Each open side gets two straight pieces, A and B. col - 1 is Left, row + 1 is Top, col +
        // 1 is Right and row - 1 is Bot.
        if (!IsCell(row, col - 1)) { NewCorner(row, col, CornerType.Line, CornerDirectionType.Left, CornerABType.A); NewCorner(row, col, CornerType.Line, CornerDirectionType.Left, CornerABType.B); }
        if (!IsCell(row + 1, col)) { NewCorner(row, col, CornerType.Line, CornerDirectionType.Top, CornerABType.A); NewCorner(row, col, CornerType.Line, CornerDirectionType.Top, CornerABType.B); }
        if (!IsCell(row, col + 1)) { NewCorner(row, col, CornerType.Line, CornerDirectionType.Right, CornerABType.A); NewCorner(row, col, CornerType.Line, CornerDirectionType.Right, CornerABType.B); }
        if (!IsCell(row - 1, col)) { NewCorner(row, col, CornerType.Line, CornerDirectionType.Bot, CornerABType.A); NewCorner(row, col, CornerType.Line, CornerDirectionType.Bot, CornerABType.B); }

        // An outside corner is named by its two open sides: Left and Top give Left, Left and Bot
        // give Bot, Right and Top give Top, Right and Bot give Right. For example, cell (0, 0) of
        // a full rectangle has Left and Bot open, so it gets four Line pieces and one OutSide Bot,
        // five in all.
        if (!IsCell(row, col - 1) && !IsCell(row + 1, col)) NewCorner(row, col, CornerType.OutSide, CornerDirectionType.Left, CornerABType.A);
        if (!IsCell(row, col - 1) && !IsCell(row - 1, col)) NewCorner(row, col, CornerType.OutSide, CornerDirectionType.Bot, CornerABType.A);
        if (!IsCell(row, col + 1) && !IsCell(row + 1, col)) NewCorner(row, col, CornerType.OutSide, CornerDirectionType.Top, CornerABType.A);
        if (!IsCell(row, col + 1) && !IsCell(row - 1, col)) NewCorner(row, col, CornerType.OutSide, CornerDirectionType.Right, CornerABType.A);

        // An inside corner needs both side neighbours present and only the diagonal between them
        // void. Left with Bot gives Left, Left with Top gives Bot, Right with Bot gives Top, and
        // Right with Top gives Right.
        if (IsCell(row, col - 1) && IsCell(row - 1, col) && !IsCell(row - 1, col - 1)) NewCorner(row, col, CornerType.InSide, CornerDirectionType.Left, CornerABType.A);
        if (IsCell(row, col - 1) && IsCell(row + 1, col) && !IsCell(row + 1, col - 1)) NewCorner(row, col, CornerType.InSide, CornerDirectionType.Bot, CornerABType.A);
        if (IsCell(row, col + 1) && IsCell(row - 1, col) && !IsCell(row - 1, col + 1)) NewCorner(row, col, CornerType.InSide, CornerDirectionType.Top, CornerABType.A);
        if (IsCell(row, col + 1) && IsCell(row + 1, col) && !IsCell(row + 1, col + 1)) NewCorner(row, col, CornerType.InSide, CornerDirectionType.Right, CornerABType.A);
    }

    void NewCorner(int row, int col, CornerType type, CornerDirectionType direction, CornerABType ab)
    {
        // Names join the type, direction and A/B value, as in Corner_Line_LeftA.
        Create(CornerPrefab, "Corner_" + type + "_" + direction + ab).GetComponent<CornerObj>().InitCorner(row, col, type, direction, ab);
    }
}
