/*
 * Sets up one board cell: InitCellObj stores the key and row/column in a new Cell, places the
 * object through DataManager, picks a checkerboard sprite and hides the tip, and ShowRemove spawns
 * a light effect under the render child that is removed after 1.3 seconds.
 */
using UnityEngine;

public class CellObj : MonoBehaviour
{


    public Cell cell;
    public GameObject render;
    public GameObject Tip;

    public GameObject par_underframe_light;

    GameObject function;

    //本地坐标生成
    public void InitCellObj(int row, int col, string key)
    {
        cell = new Cell();
        cell.Key = key;

        cell.Position = new Vector2(row, col);
        transform.localPosition = DataManager.Instance.GetPositionByRowCol(row, col);

        // Row plus column parity picks the sprite: (2,3) sums to 5, which is odd, so
        // CellSprite[1].
        render.GetComponent<SpriteRenderer>().sprite = GameController.Instance.CellSprite[(cell.Position.x + cell.Position.y) % 2 == 0 ? 0 : 1];

        Tip.SetActive(false);
    }




    //释放光效
    public void ShowRemove()
    {

        GameObject selectFx = Instantiate(par_underframe_light);

        // Passing false keeps the prefab's local offset, so the effect sits relative to render
        // rather than at its world spawn point.
        selectFx.transform.SetParent(render.transform, false);
        Destroy(selectFx, 1.3f);
    }

    //出现指引方块
    public void ShowTip()
    {

    }





    public void HideTip()
    {
    }



    //消除检查
    public void CheckRemove()
    {
    }

}
