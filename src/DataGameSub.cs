/*
 * Loads the Data/GameSub text asset into a two-level lookup keyed by GameSubKey and GameSubType.
 * Every getter calls InitDate when the lookup is still null, so the file is parsed once on first
 * use and later calls read the cached dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
public class DataGameSub :Singleton<DataGameSub>
{
    public const string loadPath = "Data/";
    public Dictionary<GameSubKey, Dictionary<GameSubType, string>> dDataObj;

   

    public Dictionary<GameSubType, string> GetContentByKey(GameSubKey _key)
    {
        if (dDataObj == null)
        {
            InitDate();
        }
        return dDataObj[_key];
    }
    public string GetContentByKeyAndType(GameSubKey _key,GameSubType _type)
    {
        if (dDataObj == null)
        {
            InitDate();
        }
        return dDataObj[_key][_type];
    }
    public string[] GetContentArr(GameSubKey _key,GameSubType _type, char separator)
    {
        if (dDataObj == null)
        {
            InitDate();
        }
        return dDataObj[_key][_type].Split(separator);
    }

    public void InitDate()
    {
        dDataObj = new Dictionary<GameSubKey, Dictionary<GameSubType, string>>();

        string strContext = string.Empty;
        TextAsset binAsset = Resources.Load(loadPath+"GameSub", typeof(TextAsset)) as TextAsset;
        strContext = binAsset.ToString();
        string[] strRecord = strContext.Split(new char[] { '\n' });

        string strCellTmp;

        Dictionary<GameSubType, string> iTempObj = null;


        // Each key reads the line at its enum value plus 2, so the first two lines are skipped.
        // Each cell is the comma-split column at the GameSubType enum value. For example, a key
        // with value 0 reads the third line, and a type with value 1 reads its second column. An
        // enum value beyond the available lines or columns throws IndexOutOfRangeException.
        foreach(GameSubKey iKey in System.Enum.GetValues(typeof(GameSubKey)))
        {
            strCellTmp = strRecord[(int)iKey+2];

            iTempObj = new Dictionary<GameSubType, string>();
            foreach (GameSubType iSubKey in System.Enum.GetValues(typeof(GameSubType)))
            {
                iTempObj.Add(iSubKey, strCellTmp.Split(',')[(int)iSubKey]);
            }
            dDataObj.Add(iKey, iTempObj);
        }


    }
	
   
}
