using UnityEngine;
using System.Collections.Generic;


public class Ulti : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static List<CandyObj> ListPlus(List<CandyObj> l1, List<CandyObj> l2, CandyObj bonus)
    {
        List<CandyObj> result = new List<CandyObj>();

        for (int i = l1.Count - 1; i >= 0; i--)
        {
            result.Add(l1[i]);
        }
        if (bonus != null)
        {
            result.Add(bonus);
        }
        for (int i = 0; i < l2.Count; i++)
        {
            result.Add(l2[i]);
        }

        return result;
    }

    ///<summary>
    ///根据行列计算底图的位置
    ///</summary>
    ///
    public static Vector3 GetPositionByRowCol(int row, int col)
    {
        return new Vector3(col * DataManager.CandySzie,  row * DataManager.CandySzie,0f);
    }
    
}
