using UnityEngine;
using System.Collections.Generic;


public class Ulti : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// before is added in reverse, then centre if it is not null, then after in order. For example,
    /// before [A,B], centre C and after [D] give [B,A,C,D].
    /// </summary>
    public static List<CandyObj> ListPlus(List<CandyObj> before, List<CandyObj> after, CandyObj centre)
    {
        List<CandyObj> result = new List<CandyObj>();

        for (int i = before.Count - 1; i >= 0; i--)
        {
            result.Add(before[i]);
        }
        if (centre != null)
        {
            result.Add(centre);
        }
        for (int i = 0; i < after.Count; i++)
        {
            result.Add(after[i]);
        }

        return result;
    }

    ///<summary>
    ///根据行列计算底图的位置
    ///</summary>
    ///
    public static Vector3 GetPositionByRowCol(int row, int col)
    {
        // Column becomes x and row becomes y, each scaled by DataManager.CandySzie, with z fixed
        // at 0.
        return new Vector3(col * DataManager.CandySzie,  row * DataManager.CandySzie,0f);
    }
    
}
