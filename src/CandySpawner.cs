using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Owns the candy layer: the first fill of the board and every new candy that drops in.
/// </summary>
public class CandySpawner : MonoBehaviour
{
    public static CandySpawner spawn;
    public CandyObj[,] CandyObjArray;
    public GameObject GuideParent;
    public GameObject CandyPrefab;

    void Awake()
    {
        spawn = this;
    }

    /// <summary>
    /// Fills every cell from the level's obj layer: fixed keys first, then "@" cells with a random
    /// colour that makes no line with what is already there.
    /// </summary>
    public void InitCandys()
    {
        int height = Singleton<LevelManager>.Instance.GribVisibleSize.height;
        int width = Singleton<LevelManager>.Instance.GribVisibleSize.width;
        CandyObjArray = new CandyObj[height, width];
        for (int k = 0; k < 2; k++)
        {
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    if (GribSpawner.spawn.CellObjArray[i, j] == null)
                        continue;
                    string key = Singleton<LevelManager>.Instance.obj[i, j].Split('#')[0];
                    if (key == "N" || (key == "@") != (k == 1))
                        continue;
                    if (key == "@")
                    {
                        int n = 0;
                        do
                        {
                            key = RandomKey(Singleton<LevelManager>.Instance.gemSpawnChance);
                        } while (n++ < 50 && (Run(i, j, 0, 1, key) >= 3 || Run(i, j, 1, 0, key) >= 3));
                    }
                    CreateCandy(i, j, key, Ulti.GetPositionByRowCol(i, j));
                }
            }
        }
    }

    /// <summary>
    /// Length of the line that key at (row, col) would make along (dr, dc).
    /// </summary>
    int Run(int row, int col, int dr, int dc, string key)
    {
        int n = 1;
        for (int s = -1; s <= 1; s += 2)
        {
            for (int r = row + s * dr, c = col + s * dc; r >= 0 && c >= 0 && r < CandyObjArray.GetLength(0) && c < CandyObjArray.GetLength(1)
                && CandyObjArray[r, c] && CandyObjArray[r, c].candy.Key == key; r += s * dr, c += s * dc)
                n++;
        }
        return n;
    }

    /// <summary>
    /// A key of chance picked with its weight.
    /// </summary>
    public static string RandomKey(Dictionary<string, int> chance)
    {
        int sum = 0;
        foreach (int v in chance.Values)
            sum += v;
        int r = Random.Range(0, sum);
        foreach (KeyValuePair<string, int> kv in chance)
        {
            if (r < kv.Value)
                return kv.Key;
            r -= kv.Value;
        }
        return null;
    }

    public CandyObj CreateCandy(int row, int col, string key, Vector3 pos)
    {
        GameObject go = Instantiate(CandyPrefab);
        go.transform.SetParent(transform, false);
        go.transform.localPosition = pos;
        CandyObj co = go.GetComponent<CandyObj>();
        co.InitCandy(row, col, key);
        CandyObjArray[row, col] = co;
        return co;
    }

    /// <summary>
    /// Nothing is kept per drop pass.
    /// </summary>
    public void ClearCandyDropObjArray()
    {
    }

    /// <summary>
    /// A new random candy starts pos cells above the top row and falls to (row, col).
    /// </summary>
    public void createAndDropObjByPoint(int pos, int row, int col, int type)
    {
        int height = Singleton<LevelManager>.Instance.GribVisibleSize.height;
        CandyObj co = CreateCandy(row, col, RandomKey(Singleton<LevelManager>.Instance.gemSpawnChance), Ulti.GetPositionByRowCol(height - 1 + pos, col));
        co.DropTo(row, col, type, 1);
    }

    public IEnumerator createAndDropObjByPoint(Vector3 pos, int row, int col)
    {
        CreateCandy(row, col, RandomKey(Singleton<LevelManager>.Instance.gemSpawnChance), pos);
        yield break;
    }
}
