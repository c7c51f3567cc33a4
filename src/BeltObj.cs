/*
 * Places a belt graphic on a grid cell and picks its animation and rotation from its key. InitBelt
 * stores the key and cell in a Belt record, then checks the transfer data for the cell's mode. If
 * that mode's resType is "0", the object is hidden and setup stops there. PlayMove fires the move
 * trigger on the animator found during setup.
 */
using UnityEngine;

public class BeltObj : MonoBehaviour {
    public Belt belt;
    Animator animator;

        
    public void InitBelt(int row, int col, string key)
    {
        belt = new Belt();
        belt.Position = new Vector2(row, col);
        belt.Key = key;

        transform.localPosition = Singleton<DataManager>.Instance.GetPositionByRowCol(row, col);
        string level = Singleton<LevelManager>.Instance.transfer[row, col];
        string mode = level.Split('#')[0].ToString();
        // The mode is the part of the cell's transfer string before '#'. Returning here leaves
        // animator null, so PlayMove needs a belt that passed this check.
        if (Singleton<DataManager>.Instance.dDataGameTransfer[mode]["resType"] == "0")
        {
            gameObject.SetActive(false);
            return;

        }
        animator = GetComponent<Animator>();
        // Corner keys turn in 90 degree steps: CUR 0, CUL 90, CDL 180 and CDR 270. The 2 variants
        // below use the same angles with static_corner2.
        if (key == "CUR")
        {
            animator.SetTrigger("static_corner");
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (key == "CUL")
        {
            animator.SetTrigger("static_corner");
            transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        else if (key == "CDL")
        {
            animator.SetTrigger("static_corner");
            transform.localRotation = Quaternion.Euler(0, 0, 180);
        }
        else if (key == "CDR")
        {
            animator.SetTrigger("static_corner");
            transform.localRotation = Quaternion.Euler(0, 0, 270);
        }
        if (key == "CUR2")
        {
            animator.SetTrigger("static_corner2");
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (key == "CUL2")
        {
            animator.SetTrigger("static_corner2");
            transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        else if (key == "CDL2")
        {
            animator.SetTrigger("static_corner2");
            transform.localRotation = Quaternion.Euler(0, 0, 180);
        }
        else if (key == "CDR2")
        {
            animator.SetTrigger("static_corner2");
            transform.localRotation = Quaternion.Euler(0, 0, 270);
        }

        else if (key == "LHLR")
        {
            // Straight keys share the right trigger and differ only in angle: LVUD 0, LHLR 90,
            // LVDU 180 and LHRL 270. A key that matches no branch keeps its rotation and fires no
            // trigger.
            animator.SetTrigger("right");
            transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        else if (key == "LVDU")
        {
            animator.SetTrigger("right");
            transform.localRotation = Quaternion.Euler(0, 0, 180);
        }
        else if (key == "LHRL")
        {
            animator.SetTrigger("right");
            transform.localRotation = Quaternion.Euler(0, 0, 270);
        }
        else if (key == "LVUD")
        {
            animator.SetTrigger("right");
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
    }
    public void PlayMove()
    {
        animator.SetTrigger("move");
    }
}
