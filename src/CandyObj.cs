/*
 * Drives one candy piece: InitCandy reads its type from the GameObj table and picks a sprite, the
 * DropTo variants move it along different paths, ChangeToSkill makes it a special piece, and
 * Remove runs its timed removal. SetCell keeps the stored Position and the spawner grid in step,
 * clearing the old cell only if it still points at this piece, so a piece that already moved in is
 * not wiped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// One piece of the candy layer. Every move writes CandySpawner.CandyObjArray at once and then
/// animates; the piece is MOVE while it travels and IDLE when it lands.
/// </summary>
public class CandyObj : MonoBehaviour
{
    public Candy candy;
    public CandyObjAnim candyObjAnim;
    public bool[] isQingpingList = new bool[4];
    public GameObject render;
    public GameObject tips;
    public CandyBomb bomb;
    /// <summary>
    /// Board units per second of a fall.
    /// </summary>
    float speed = 6f;

    public void InitCandy(int row, int col, string key)
    {
        candy = new Candy();
        candy.Key = key;
        gameObject.name = "Candy_" + key;
        candy.Position = new Vector2(row, col);
        candy.State = CandyState.IDLE;
        // The GameObj row must hold an integer "type"; sprites are indexed from type - 1, so types
        // start at 1.
        candy.CandyType = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[key]["type"]);
        render.GetComponent<SpriteRenderer>().sprite = GameController.Instance.CandySprite[candy.CandyType - 1];
        tips.SetActive(false);
        bomb.gameObject.SetActive(false);
    }

    void SetCell(int row, int col)
    {
        CandyObj[,] arr = CandySpawner.spawn.CandyObjArray;
        if (arr[(int)candy.Position.x, (int)candy.Position.y] == this)
        {
            arr[(int)candy.Position.x, (int)candy.Position.y] = null;
        }
        candy.Position = new Vector2(row, col);
        // The target cell is overwritten even if another piece is recorded there.
        arr[row, col] = this;
    }

    public void DropTo(int row, int col, int dropType, int direction)
    {
        SetCell(row, col);
        candy.State = CandyState.MOVE;
        Vector3 pos = Ulti.GetPositionByRowCol(row, col);
        // Drop type 5 starts the piece one cell above its target, so it slides in from above.
        if (dropType == 5)
        {
            transform.localPosition = pos + new Vector3(0, DataManager.CandySzie, 0);
        }
        // Killing the previous tween keeps two moves from fighting; the killed tween's OnComplete
        // never runs.
        transform.DOKill();
        // The duration is the distance divided by speed, so longer falls take proportionally
        // longer.
        transform.DOLocalMove(pos, Vector3.Distance(transform.localPosition, pos) / speed).SetEase(Ease.Linear).OnComplete(MoveEnd);
    }

    public void DropTo2(int row, int col)
    {
        SetCell(row, col);
        candy.State = CandyState.MOVE;
        transform.DOKill();
        // This drop takes a fixed 0.25 s whatever the distance.
        transform.DOLocalMove(Ulti.GetPositionByRowCol(row, col), 0.25f).SetEase(Ease.Linear).OnComplete(MoveEnd);
    }

    public void DropTo3(int row, int col)
    {
        SetCell(row, col);
        candy.State = CandyState.MOVE;
        transform.DOKill();
        transform.localPosition = Ulti.GetPositionByRowCol(row, col);
        transform.localScale = Vector3.zero;
        // The piece snaps to its cell and grows from zero instead of travelling.
        transform.DOScale(Vector3.one, 0.25f).OnComplete(MoveEnd);
    }

    public void DropTo5(Vector2 target, List<Vector2> corners, int steps)
    {
        SetCell((int)target.x, (int)target.y);
        candy.State = CandyState.MOVE;
        List<Vector3> path = new List<Vector3>();
        path.Add(transform.localPosition);
        for (int i = 0; i < corners.Count; i++)
        {
            path.Add(Ulti.GetPositionByRowCol((int)corners[i].x, (int)corners[i].y));
        }
        path.Add(Ulti.GetPositionByRowCol((int)target.x, (int)target.y));
        transform.DOKill();
        // The time comes from the step count, not the path length: 3 steps take 3 × 0.684 / 6 ≈
        // 0.342 s.
        transform.DOLocalPath(path.ToArray(), steps * DataManager.CandySzie / speed).SetEase(Ease.Linear).OnComplete(MoveEnd);
    }

    /// <summary>
    /// Moves to (row, col) for a swap or a shuffle; the caller has already written the grid.
    /// </summary>
    public void MoveTo(int row, int col, float time, TweenCallback end)
    {
        // Neither the state nor the grid is changed here, and the caller's callback replaces
        // MoveEnd.
        candy.Position = new Vector2(row, col);
        transform.DOKill();
        transform.DOLocalMove(Ulti.GetPositionByRowCol(row, col), time).SetEase(Ease.Linear).OnComplete(end);
    }

    void MoveEnd()
    {
        candy.State = CandyState.IDLE;
        // Landing also clears the binclinedDrop flag.
        candy.binclinedDrop = false;
        candyObjAnim.PlayMoveEnd();
    }

    public void ChangeToSkill(SkillType skillType, bool isAnim, bool isRemove, bool isUseSkill)
    {
        candy.skillType = skillType;
        candy.nowSkillType = skillType;
        candy.isUseSkill = isUseSkill;
        gameObject.name = "Candy_" + candy.Key + "_" + skillType;
        bomb.gameObject.SetActive(true);
        // The bomb style index is the numeric value of the skill type.
        bomb.SetSkillStyle((int)skillType);
        if (isAnim)
        {
            // The piece pops to 1.3 and shrinks back to 1 over 0.2 s.
            transform.localScale = new Vector3(1.3f, 1.3f, 1f);
            transform.DOScale(Vector3.one, 0.2f);
        }
    }

    /// <summary>
    /// REMOVE, then REMOVING while it shrinks, then REMOVEEND; then the cell is freed and the
    /// piece destroyed.
    /// </summary>
    public void Remove(float delay)
    {
        candy.State = CandyState.REMOVE;
        StartCoroutine(IERemove(delay));
    }

    IEnumerator IERemove(float delay)
    {
        yield return new WaitForSeconds(delay);
        candy.State = CandyState.REMOVING;
        transform.DOKill();
        transform.DOScale(Vector3.zero, 0.2f);
        yield return new WaitForSeconds(0.2f);
        candy.State = CandyState.REMOVEEND;
        // REMOVEEND stays set for one frame before the cell is freed and the object destroyed.
        yield return null;
        // The cell is freed only if it still holds this piece, since another piece may have moved
        // in during the delay.
        if (CandySpawner.spawn.CandyObjArray[(int)candy.Position.x, (int)candy.Position.y] == this)
        {
            CandySpawner.spawn.CandyObjArray[(int)candy.Position.x, (int)candy.Position.y] = null;
        }
        Destroy(gameObject);
    }

    public void ShowTips(int type)
    {
        tips.SetActive(true);
    }

    public void HideTips()
    {
        tips.SetActive(false);
    }
}
