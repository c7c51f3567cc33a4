/*
 * Shows one barrier tile and keeps its Barrier record in step with GribSpawner.spawn.BarrierArray,
 * which is indexed by Position with x as row and y as column. InitBarrier must run first, because
 * every other method reads the record it creates. CheckRemove either swaps the barrier to its next
 * key or clears its cell and destroys it. DropTo and DropTo2 move the record to a new cell and
 * start the IEDrop tween.
 */
using UnityEngine;
using System.Collections;

public class BarrierObj : MonoBehaviour {
	
    public Barrier barrier;
    public bool isFly;
    public float speed=8f;
      

    public void InitBarrier(int row, int col, string key) {
        barrier = new Barrier();
        barrier.Position = new Vector2(row, col);
        barrier.Key = key;
        transform.localPosition =
            Singleton<DataManager>.Instance.GetPositionByRowCol(row, col);
        int type = int.Parse(Singleton<DataManager>.Instance.dDataGameBarrier[key]["type"]);
        barrier.Type = type;
        // Type is 1-based: a type of 1 selects BarrierSprite[0].
        GetComponent<SpriteRenderer>().sprite = GameController.Instance.BarrierSprite[type-1];

    }
    public void CheckRemove()
    {
        // Any iseffect value other than exactly "Y" leaves the barrier untouched, with no sound,
        // effect or removal.
        if (Singleton<DataManager>.Instance.dDataGameBarrier[barrier.Key]["iseffect"] != "Y")
        {
            return;
        }
        string sound = Singleton<DataManager>.Instance.dDataGameBarrier[barrier.Key]["sound"];
        if(sound!=null && sound!=string.Empty)
            SoundController.Sound.play(sound, 300);
        GameLogic.action.removeObj(ObjType.BARRIER, gameObject, 0f, string.Empty);
        EffectSpawner.spawn.PlayBarrierRemoveEffect((int)barrier.Position.x, (int)barrier.Position.y, barrier.Type);
        // A non-empty nextlevel key keeps the object and its cell and swaps in that key; only an
        // empty one clears the cell.
        if (Singleton<DataManager>.Instance.dDataGameBarrier[barrier.Key]["nextlevel"] != string.Empty)
        {
            changeTo(Singleton<DataManager>.Instance.dDataGameBarrier[barrier.Key]["nextlevel"]);
        }
        else
        {
            
            // The cell is cleared before Destroy so that grid lookups see it empty at once; any
            // ice in the same cell then gets its own removal check.
            GribSpawner.spawn.BarrierArray[(int)barrier.Position.x, (int)barrier.Position.y] = null;
            Destroy(gameObject, 0.03f);
            if(GribSpawner.spawn.IceArray[(int)barrier.Position.x, (int)barrier.Position.y]!=null)
                GribSpawner.spawn.IceArray[(int)barrier.Position.x, (int)barrier.Position.y].checkRemove();
        }
    }
    /// <summary>
    /// Swaps the key, Type and sprite; the position is kept as it was.
    /// </summary>
    public void changeTo(string key)
    {
        
        barrier.Key = key;
        int type = int.Parse(Singleton<DataManager>.Instance.dDataGameBarrier[key]["type"]);
        barrier.Type = type;
        GetComponent<SpriteRenderer>().sprite = GameController.Instance.BarrierSprite[type-1];
    }
    public void DropTo(int x, int y)
    {
        // Clearing the old cell before filling the new one matters: if x,y is the current cell,
        // the reverse order would leave that cell null.
        GribSpawner.spawn.BarrierArray[(int)barrier.Position.x, (int)barrier.Position.y] = null;
        barrier.Position = new Vector2(x, y);
        GribSpawner.spawn.BarrierArray[x, y] = this;
        StartCoroutine(IEDrop(barrier.Position));
    }
    public void DropTo2(int x, int y)
    {

        // The cell's transfer string has the form mode#state; without a '#', reading the second
        // part throws.
        string key = Singleton<LevelManager>.Instance.transfer[x, y];

        string mode = key.Split('#')[0].ToString();
        string state = key.Split('#')[1].ToString();
        
        
        // For function "2" transfers that are not in state "2", the object first jumps to the
        // neighbouring cell named by the mode and then slides into x,y; for example, CDL at (3,4)
        // starts from (3,5).
        if (Singleton<DataManager>.Instance.dDataGameTransfer[mode]["function"] == "2" && state!="2")
        {
            Vector3 Pos = new Vector3(0, 0, 0);
            if (mode == "CDL")
            {
                Pos = Ulti.GetPositionByRowCol(x, y + 1);
            }
            else if (mode == "CDR")
            {
                Pos = Ulti.GetPositionByRowCol(x+1, y);
            }
            else if (mode == "CUL")
            {
                Pos = Ulti.GetPositionByRowCol(x - 1, y);
            }
            else if (mode == "CUR")
            {
                Pos = Ulti.GetPositionByRowCol(x, y-1);
            }
            else if (mode == "CDL2")
            {
                Pos = Ulti.GetPositionByRowCol(x, y + 1);
            }
            else if (mode == "CDR2")
            {
                Pos = Ulti.GetPositionByRowCol(x + 1, y);
            }
            else if (mode == "CUL2")
            {
                Pos = Ulti.GetPositionByRowCol(x - 1, y);
            }
            else if (mode == "CUR2")
            {
                Pos = Ulti.GetPositionByRowCol(x, y - 1);
            }
            else if (mode == "LHLR")
            {
                Pos = Ulti.GetPositionByRowCol(x, y - 1);
            }
            else if (mode == "LHRL")
            {
                Pos = Ulti.GetPositionByRowCol(x, y + 1);
            }
            else if (mode == "LVUD")
            {
                Pos = Ulti.GetPositionByRowCol(x + 1, y);
            }
            else if (mode == "LVDU")
            {
                Pos = Ulti.GetPositionByRowCol(x - 1, y);
            }
            transform.localPosition = Pos;
        }
        
        // Unlike DropTo, this leaves the previous BarrierArray cell as it was.
        barrier.Position = new Vector2(x, y);
        GribSpawner.spawn.BarrierArray[x, y] = this;
        StartCoroutine( IEDrop(barrier.Position));
    }
    public IEnumerator IEDrop(Vector2 NewPos)
    {
        if (gameObject != null)
        {
            // The tween lasts distance divided by speed, so all drops move at one rate: two units
            // at speed 8 take 0.25 seconds. iTween runs the move, and the coroutine ends one frame
            // after starting it.
            Vector3 pos = Ulti.GetPositionByRowCol((int)NewPos.x, (int)NewPos.y);
            float distans = Vector3.Distance(transform.localPosition, pos);
            Hashtable args = new Hashtable();
            args.Add("time", distans / speed);
            args.Add("islocal", true);
            args.Add("position", Ulti.GetPositionByRowCol((int)NewPos.x, (int)NewPos.y));
            args.Add("EaseType", "linear");
            iTween.MoveTo(gameObject, args);
            yield return null;
        }
    }


}
