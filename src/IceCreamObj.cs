/*
 * Places a multi-cell ice block on the board and removes it once nothing blocks it. InitIceCream
 * reads resType, shape and direction for the key from DataManager's ice table, sets the sprite,
 * points every covered cell of GribSpawner.spawn.IceArray at this object and offsets the render
 * child over the footprint. GetPosList turns the anchor, shape and direction into covered cells,
 * GetImgPostion and GetPos give the image offset and its board position, and checkRemove removes
 * the block through GameLogic only when no covered cell holds a barrier. The shape values 2, 4, 6,
 * 8 and 12 equal the number of cells covered.
 */
using UnityEngine;
using System.Collections.Generic;

public class IceCreamObj : MonoBehaviour
{

    /// <summary>
    /// A single list reused by every GetPosList call, which returns this same instance, so each
    /// call overwrites the contents an earlier caller still holds.
    /// </summary>
    List<Vector2> pos = new List<Vector2>();

    public IceCream ice;
    public GameObject render;

    /// <summary>
    /// 生成过渡冰淇淋
    /// </summary>
    public void InitIceCream(int row, int col, string key)
    {
        // A fresh IceCream replaces any earlier data, and its Position must be set before
        // GetPosList, which builds every cell from ice.Position.
        ice = new IceCream();

        ice.Position = new Vector2(row, col);
        ice.Key = key;
        transform.localPosition = DataManager.Instance.GetPositionByRowCol(row, col);
        // resType is 1-based, because the sprite lookup below subtracts one: resType 1 selects
        // IceSprite[0]. int.Parse throws on text that isn't a whole number.
        ice.imgIndex = int.Parse(DataManager.Instance.dDataIce[key]["resType"]);

        render.GetComponent<SpriteRenderer>().sprite = GameController.Instance.IceSprite[ice.imgIndex - 1];

        int shape = int.Parse(DataManager.Instance.dDataIce[key]["shape"]);
        int direction = int.Parse(DataManager.Instance.dDataIce[key]["direction"]);
        ice.shape = shape;
        ice.direction = direction;
        // This local hides the field but is the same shared list that GetPosList fills and
        // returns.
        List<Vector2> pos = GetPosList(shape, direction);
        for (int i = 0; i < pos.Count; i++)
        {
            // Each covered cell refers back to this object, so a lookup at any of them reaches the
            // whole block; cells outside IceArray's bounds throw an IndexOutOfRangeException.
            GribSpawner.spawn.IceArray[(int)pos[i].x, (int)pos[i].y] = this;
        }
        // Moves the image from the anchor cell to the middle of the footprint. The sprite and
        // shape have to be set before this call, because GetImgPostion reads ice.shape and
        // ice.direction.
        render.transform.localPosition = GetImgPostion();


    }

    /// <summary>
    /// Each offset is the mean step of the covered cells from the anchor, with one column counting
    /// +CandySzie on x and one row lower counting -CandySzie on y. For example, shape 12 with
    /// direction 1 spans rows x to x-3 and columns y to y+2, which gives (CandySzie,
    /// -1.5*CandySzie). Any unlisted shape returns zero.
    /// </summary>
    public Vector3 GetImgPostion()
    {
        Vector3 pos = new Vector3(0, 0);
        if (ice.shape == 2)
        {
            // Direction 1 stacks the cells along rows, so the shift is on y. Any other direction
            // value spreads them along columns, so the shift is on x.
            if (ice.direction == 1)
            {
                pos = new Vector3(0, -DataManager.CandySzie / 2, 0);
            }
            else
            {
                pos = new Vector3(DataManager.CandySzie / 2, 0, 0);
            }
        }
        else if (ice.shape == 4)
        {
            pos = new Vector3(DataManager.CandySzie / 2, -DataManager.CandySzie / 2, 0);
        }
        else if (ice.shape == 6)
        {
            if (ice.direction == 1)
            {
                pos = new Vector3(DataManager.CandySzie / 2, -DataManager.CandySzie, 0);
            }
            else
            {
                pos = new Vector3(DataManager.CandySzie, -DataManager.CandySzie / 2, 0);
            }
        }
        else if (ice.shape == 8)
        {

            if (ice.direction == 1)
            {
                pos = new Vector3(DataManager.CandySzie / 2, -(DataManager.CandySzie + DataManager.CandySzie / 2), 0);
            }
            else
            {
                pos = new Vector3(DataManager.CandySzie + DataManager.CandySzie / 2, -(DataManager.CandySzie / 2), 0);
            }
        }
        else if (ice.shape == 12)
        {

            if (ice.direction == 1)
            {
                pos = new Vector3(DataManager.CandySzie, -(DataManager.CandySzie + DataManager.CandySzie / 2), 0);
            }
            else
            {
                pos = new Vector3(DataManager.CandySzie + DataManager.CandySzie / 2, -DataManager.CandySzie, 0);
            }
        }

        return pos;
    }
    /// <summary>
    /// Board-local position of the image centre: the anchor cell position from DataManager plus the
    /// same offset that InitIceCream applies to render.
    /// </summary>
    public Vector3 GetPos()
    {
        return DataManager.Instance.GetPositionByRowCol((int)ice.Position.x, (int)ice.Position.y) + GetImgPostion();
    }

    /// <summary>
    /// 获得对应的点
    /// </summary>
    /// <param name="shape"></param>
    /// <param name="direction"></param>
    /// <returns></returns>
    public List<Vector2> GetPosList(int shape, int direction)
    {
        // Clearing the shared list empties any result returned earlier, and the anchor cell is
        // always added first.
        pos.Clear();
        pos.Add(new Vector2((int)ice.Position.x, (int)ice.Position.y));
        // Footprints grow toward lower row indices and higher column indices from the anchor. With
        // direction 1 the long side runs along rows, and with any other value it runs along
        // columns.
        if (shape == 2)
        {
            if (direction == 1)
            {
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y));
            }
            else
            {
                pos.Add(new Vector2((int)ice.Position.x, (int)ice.Position.y + 1));
            }
        }
        else if (shape == 4)
        {
            // Shape 4 is a 2 by 2 square and does not depend on direction.
            pos.Add(new Vector2((int)ice.Position.x, (int)ice.Position.y + 1));
            pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y));
            pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y + 1));
        }

        else if (shape == 6)
        {
            if (direction == 1)
            {
                // For example, anchor (5,2) with shape 6 and direction 1 gives rows 5, 4, 3 by
                // columns 2, 3: (5,2), (5,3), (4,2), (4,3), (3,2), (3,3).
                pos.Add(new Vector2((int)ice.Position.x, (int)ice.Position.y + 1));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y + 1));
                pos.Add(new Vector2((int)ice.Position.x - 2, (int)ice.Position.y));
                pos.Add(new Vector2((int)ice.Position.x - 2, (int)ice.Position.y + 1));
            }
            else
            {
                pos.Add(new Vector2((int)ice.Position.x, (int)ice.Position.y + 1));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y + 1));
                pos.Add(new Vector2((int)ice.Position.x, (int)ice.Position.y + 2));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y + 2));
            }
        }
        else if (shape == 8)
        {
            // Shape 8 is 4 rows by 2 columns for direction 1 and 2 rows by 4 columns otherwise.
            if (direction == 1)
            {
                pos.Add(new Vector2((int)ice.Position.x, (int)ice.Position.y + 1));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y + 1));
                pos.Add(new Vector2((int)ice.Position.x - 2, (int)ice.Position.y));
                pos.Add(new Vector2((int)ice.Position.x - 2, (int)ice.Position.y + 1));
                pos.Add(new Vector2((int)ice.Position.x - 3, (int)ice.Position.y));
                pos.Add(new Vector2((int)ice.Position.x - 3, (int)ice.Position.y + 1));
            }
            else
            {
                pos.Add(new Vector2((int)ice.Position.x, (int)ice.Position.y + 1));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y + 1));
                pos.Add(new Vector2((int)ice.Position.x, (int)ice.Position.y + 2));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y + 2));
                pos.Add(new Vector2((int)ice.Position.x, (int)ice.Position.y + 3));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y + 3));

            }
        }

        else if (shape == 12)
        {
            // Shape 12 is 4 rows by 3 columns for direction 1 and 3 rows by 4 columns otherwise.
            // The anchor must leave room, for example a row of at least 3 for direction 1, because
            // these cells index the board arrays directly.
            if (direction == 1)
            {
                pos.Add(new Vector2((int)ice.Position.x, (int)ice.Position.y + 1));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y + 1));
                pos.Add(new Vector2((int)ice.Position.x - 2, (int)ice.Position.y));
                pos.Add(new Vector2((int)ice.Position.x - 2, (int)ice.Position.y + 1));
                pos.Add(new Vector2((int)ice.Position.x - 3, (int)ice.Position.y));
                pos.Add(new Vector2((int)ice.Position.x - 3, (int)ice.Position.y + 1));
                pos.Add(new Vector2((int)ice.Position.x, (int)ice.Position.y + 2));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y + 2));
                pos.Add(new Vector2((int)ice.Position.x - 2, (int)ice.Position.y + 2));
                pos.Add(new Vector2((int)ice.Position.x - 3, (int)ice.Position.y + 2));
            }
            else
            {
                pos.Add(new Vector2((int)ice.Position.x, (int)ice.Position.y + 1));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y + 1));
                pos.Add(new Vector2((int)ice.Position.x, (int)ice.Position.y + 2));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y + 2));
                pos.Add(new Vector2((int)ice.Position.x, (int)ice.Position.y + 3));
                pos.Add(new Vector2((int)ice.Position.x - 1, (int)ice.Position.y + 3));
                pos.Add(new Vector2((int)ice.Position.x - 2, (int)ice.Position.y));
                pos.Add(new Vector2((int)ice.Position.x - 2, (int)ice.Position.y + 1));
                pos.Add(new Vector2((int)ice.Position.x - 2, (int)ice.Position.y + 2));
                pos.Add(new Vector2((int)ice.Position.x - 2, (int)ice.Position.y + 3));
            }
        }
        // Any other shape value returns only the anchor cell.
        return pos;
    }
    /// <summary>
    /// 检查销毁
    /// </summary>
    public void checkRemove()
    {	
		
        // Rebuilds the footprint from the stored shape and direction, which overwrites the shared
        // list.
        List<Vector2> pos = GetPosList(ice.shape, ice.direction);
        // banRemove stays true only when no covered cell has a non-null BarrierArray entry, and
        // only then does removal go ahead.
        bool banRemove = true;
        for (int i = 0; i < pos.Count; i++)
        {
            if (GribSpawner.spawn.BarrierArray[(int)pos[i].x, (int)pos[i].y] != null)
            {
                banRemove = false;
            }
        }
        if (banRemove == true)
        {
            // If any barrier remains, nothing changes and the check can run again later. Otherwise
            // every covered IceArray entry is set to null after the removal call, so those cells
            // no longer refer to this block.
            GameLogic.action.removeObj(ObjType.ICE, gameObject, 0);
            for (int i = 0; i < pos.Count; i++)
            {
                GribSpawner.spawn.IceArray[(int)pos[i].x, (int)pos[i].y] = null;
            }

        }
    }

}
