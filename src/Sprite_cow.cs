/*
 * One objective slot. InitCow sets the key, kind and starting count for the box, bubble and label,
 * and SetNumber later refreshes all three with the remaining count.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of the objective bar: the target key, its box and bubble, and how many are left.
/// </summary>
public class Sprite_cow : MonoBehaviour
{
    public int iIndexLocal;
    public Box box;
    public Bubble bubble;
    public Text NumberText;
    public string key;
    public ObjType objType;
    public int iNumberSum;
    public int iNumber;

    public void InitCow(int index, string key, ObjType objType, int iNumber)
    {
        iIndexLocal = index;
        this.key = key;
        this.objType = objType;
        iNumberSum = iNumber;
        this.iNumber = iNumber;
        // Slots sit 1.2 apart starting at -1.2: index 0 at -1.2, 1 at 0, 2 at 1.2.
        transform.localPosition = new Vector3(-1.2f + index * 1.2f, 0, 0);
        box.SetBoxStyle(key, objType);
        box.SetNumberSum(iNumber);
        bubble.SetBubbleStyle(key, objType);
        bubble.SetBubbleNumber(iNumber);
        NumberText.text = key + " " + iNumber;
    }

    public void SetNumber(int iNumber)
    {
        this.iNumber = iNumber;
        // The box compares the new count against the total kept from InitCow.
        box.CheckBoxStyle(iNumber, iNumberSum);
        bubble.SetBubbleNumber(iNumber);
        NumberText.text = key + " " + iNumber;
    }
}
