using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns the top layer: doors, arrows, locks, crates, fleas, chains and SZ walls.
/// </summary>
public class TopSpawner : MonoBehaviour
{
    public static TopSpawner spawn;
    public TopObj[,] TopObjArray;
    public GameObject TopPrefab;

    void Awake()
    {
        spawn = this;
    }

    public void InitTops()
    {
        int height = Singleton<LevelManager>.Instance.GribVisibleSize.height;
        int width = Singleton<LevelManager>.Instance.GribVisibleSize.width;
        TopObjArray = new TopObj[height, width];
        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                string key = Singleton<LevelManager>.Instance.top[i, j].Split('#')[0];
                if (key != "@")
                {
                    NewTop(i, j, key);
                }
            }
        }
    }

    public void NewTop(int row, int col, string key)
    {
        GameObject go = Instantiate(TopPrefab);
        go.transform.SetParent(transform, false);
        TopObj top = go.GetComponent<TopObj>();
        // only a flea has its animation object
        top.tiaosao = null;
        TopObjArray[row, col] = top;
        top.InitTopObj(row, col, key);
        top.initSZ();
        SetName(top);
    }

    /// <summary>
    /// "Top_key"; an SZ top lists its walls on the top, bottom, left and right edge ("-" none).
    /// </summary>
    public static void SetName(TopObj t)
    {
        t.name = "Top_" + (t.top.Key.Contains("SZ") ? (t.top1 ? t.topKey1 : "-") + "," + (t.top2 ? t.topKey2 : "-") + "," + (t.top3 ? t.topKey3 : "-") + "," + (t.top4 ? t.topKey4 : "-") : t.top.Key);
    }

    /// <summary>
    /// A hit T2 flea splits into count T fleas on plain neighbouring candies; the T2 goes.
    /// </summary>
    public void AddFlea(int row, int col, int count, GameObject src)
    {
        List<Vector2> cells = new List<Vector2>();
        Vector2[] dirs = { new Vector2(-1, 0), new Vector2(1, 0), new Vector2(0, -1), new Vector2(0, 1) };
        for (int i = 0; i < dirs.Length; i++)
        {
            int r = row + (int)dirs[i].x;
            int c = col + (int)dirs[i].y;
            if (RemoveControlle.Controlle.CheckCandyNull(r, c, true) && TopObjArray[r, c] == null
                && CandySpawner.spawn.CandyObjArray[r, c].candy.CandyType <= 6 && CandySpawner.spawn.CandyObjArray[r, c].candy.skillType == 0)
            {
                cells.Add(new Vector2(r, c));
            }
        }
        for (int i = 0; i < count && cells.Count > 0; i++)
        {
            int index = Random.Range(0, cells.Count);
            NewTop((int)cells[index].x, (int)cells[index].y, "T");
            TopObjArray[(int)cells[index].x, (int)cells[index].y].noJump = true;
            cells.RemoveAt(index);
        }
        if (TopObjArray[row, col] && TopObjArray[row, col].gameObject == src)
        {
            TopObjArray[row, col] = null;
        }
        Destroy(src, 0.5f);
    }
}
