/*
 * Builds a default level description as nested LitJson data from this singleton's public fields
 * plus fixed sample values, reformats the serialized text with string replacements, and passes it
 * to FileManager for writing. Each board layer is a list of rows, and each row is first serialized
 * on its own into a JSON array string and later unquoted by the replacements. The public fields
 * must be set before SavelevelData_ToJson_Txt is called, since Init does nothing.
 */
using UnityEngine;
using LitJson;
public class SaveLeveData : Singleton<SaveLeveData>
{

    /// <summary>
    /// Built from Application.dataPath when the object is created, so it points into the project's
    /// Resources/Data/level folder.
    /// </summary>
    public string path = Application.dataPath + "/Resources/Data/level/";
    public string fileName = "lv11111.txt";
    public int name = 1;
    public int levelTpye = 1;
    public int imove = 1;
    public int wolfHp = 1;
    public int wolfbout = 1;
    /// <summary>
    /// Width and height set the row count and the cells per row in every board layer; with 9 and 9,
    /// each of the six layers gets 9 rows of 9 identical cell tokens.
    /// </summary>
    public int visibleSize_width = 9;
    public int visibleSize_height = 9;

    public override void Init()
    {

    }

    //将json格式写入文件文件
    public void SavelevelData_ToJson_Txt()
    {
        JsonData jsondata = new JsonData();
        jsondata["name"] = name;
        // A fresh JsonData indexed with a string key becomes a JSON object, which is how each
        // nested section here is made.
        jsondata["Objective"] = new JsonData();
        jsondata["Objective"]["levelTpye"] = levelTpye;
        jsondata["Objective"]["imove"] = imove;
        jsondata["Objective"]["wolfHp"] = wolfHp;
        jsondata["Objective"]["wolfbout"] = wolfbout;
        jsondata["Objective"]["wolftarget"] = new JsonData();
        jsondata["Objective"]["wolftarget"]["CHO"] = 101;
        jsondata["Objective"]["wolftarget"]["ICE4"] = 202;
        jsondata["Objective"]["wolftarget"]["ICE1"] = 303;
        jsondata["Objective"]["wolftarget"]["D"] = 401;

        jsondata["Objective"]["wolfskill"] = new JsonData();
        jsondata["Objective"]["wolfskill"]["Z"] = 3;

        jsondata["Objective"]["target"] = new JsonData();
        jsondata["Objective"]["target"]["CHO"] = 12;
        jsondata["Objective"]["target"]["A"] = 12;
        jsondata["Objective"]["target"]["B"] = 12;
        jsondata["Objective"]["target"]["C"] = 12;

        jsondata["Objective"]["RemainMoveChangeSkill"] = new JsonData();
        jsondata["Objective"]["RemainMoveChangeSkill"]["C_5_SKILL"] = 80;
        jsondata["Objective"]["RemainMoveChangeSkill"]["V_SKILL"] = 120;
        jsondata["Objective"]["RemainMoveChangeSkill"]["H_SKILL"] = 150;

        jsondata["Objective"]["targetPeople"] = new JsonData();
        jsondata["Objective"]["targetPeople"]["1"] = "owl";
        jsondata["Objective"]["targetPeople"]["2"] = "sloth";
        jsondata["Objective"]["targetPeople"]["3"] = "penguin";
        jsondata["Objective"]["targetPeople"]["4"] = "penguin";

        jsondata["levelMasteryScore1"] = 500;
        jsondata["levelMasteryScore2"] = 800;
        jsondata["levelMasteryScore3"] = 1000;
        jsondata["gemSpawnChance"] = new JsonData();
        jsondata["gemSpawnChance"]["A"] =70;
        jsondata["gemSpawnChance"]["B"] = 70;
        jsondata["gemSpawnChance"]["C"] = 70;
        jsondata["gemSpawnChance"]["D"] = 70;
        jsondata["gemSpawnChance"]["E"] = 70;

        jsondata["board"] = new JsonData();

        jsondata["board"]["visibleSize"] = new JsonData();
        jsondata["board"]["visibleSize"]["width"] = visibleSize_width;
        jsondata["board"]["visibleSize"]["height"] = visibleSize_height;

        //former position ndex(ice, map sheet)	
        jsondata["board"]["ice"] = new JsonData();

        // A fresh JsonData filled with Add becomes a JSON array, so each pass of this loop appends
        // one row.
        for (int y = 0; y < visibleSize_height; y++)
        {
            string[] cells = new string[visibleSize_width];
            for (int x = 0; x < visibleSize_width; x++)
            {
                cells[x] = "X#0#N#";
            }
            // The row is added as a string such as ["X#0#N#",...], so the outer ToJson escapes its
            // quotes; the replacements after the logging turn it back into a real array.
            jsondata["board"]["ice"].Add(JsonMapper.ToJson(cells));
        }


        //-door
        jsondata["board"]["transfer"] = new JsonData();

        for (int y = 0; y < visibleSize_height; y++)
        {
            string[] cells = new string[visibleSize_width];
            for (int x = 0; x < visibleSize_width; x++)
            {
                cells[x] = "N#0#";
            }
            jsondata["board"]["transfer"].Add(JsonMapper.ToJson(cells));
        }


        //background tile
        jsondata["board"]["sub"] = new JsonData();

        for (int y = 0; y < visibleSize_height; y++)
        {
            string[] cells = new string[visibleSize_width];
            for (int x = 0; x < visibleSize_width; x++)
            {

                cells[x] = "X#@#0#@#";
            }
            jsondata["board"]["sub"].Add(JsonMapper.ToJson(cells));
        }

        //barrier item
        jsondata["board"]["barrier"] = new JsonData();
        for (int y = 0; y < visibleSize_height; y++)
        {
            string[] cells = new string[visibleSize_width];
            for (int x = 0; x < visibleSize_width; x++)
            {
                cells[x] = "N#0#";
            }
            jsondata["board"]["barrier"].Add(JsonMapper.ToJson(cells));
        }

        //item
        jsondata["board"]["obj"] = new JsonData();

        for (int y = 0; y < visibleSize_height; y++)
        {
            string[] cells = new string[visibleSize_width];
            for (int x = 0; x < visibleSize_width; x++)
            {
                cells[x] = "@#@#0#@#";
            }
            jsondata["board"]["obj"].Add(JsonMapper.ToJson(cells));
        }

        jsondata["board"]["top"] = new JsonData();

        for (int y = 0; y < visibleSize_height; y++)
        {
            string[] cells = new string[visibleSize_width];
            for (int x = 0; x < visibleSize_width; x++)
            {
                cells[x] = "@#0#0#";
            }
            jsondata["board"]["top"].Add(JsonMapper.ToJson(cells));
        }
        // Both calls log the data through the error channel before the text is written.
        Debug.LogError("SavelevelData>" + jsondata);

        Debug.LogError("SavelevelData>" + jsondata.ToJson());
        string json = jsondata.ToJson();
        // Deleting every backslash removes the escapes from the row strings, for example
        // "[\"N#0#\"]" becomes "["N#0#"]", and the next two replacements drop the quotes around
        // the brackets so each row becomes a real nested array.
        json = json.Replace("\\", string.Empty);
        json = json.Replace("\"[", "[");
        json = json.Replace("]\"", "]");
        // Line breaks go after every bracket, comma and brace. This stays valid JSON only because
        // no value here contains those characters; the cell tokens use only letters, digits, '#'
        // and '@'.
        json = json.Replace("[", "[\r\n");
        json = json.Replace("]", "]\r\n");
        json = json.Replace(",", ",\r\n");
 

        json = json.Replace("}", "}\r\n");
        json = json.Replace("{", "{\r\n");

        // Writes the formatted text under fileName in the folder given by path.
        Singleton<FileManager>.Instance.SaveUserData(fileName, json, path, true);
    }
}
