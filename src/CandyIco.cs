/*
 * Moves small object icons along curved DOTween paths. ClearRemoveDotween flies an icon to a point
 * above the grid, keeping flights with the same key at least 50 ms apart through
 * PassLevel.action.dRemoveTime, and passes the path to BaseUIAnimation.FlyAnimation. DotweenSkill
 * and DotweenMoveSkill fly an object to a grid cell taken from CandySpawner. When the flight
 * completes, the object is replaced through TopSpawner.NewTop, or the target candy becomes a skill
 * and the flown object is destroyed. GetCenterPost builds the bend points for all three paths, and
 * GetPos gives an offset from an ice entry's shape and direction.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

//实例化的糖果小图标
public class CandyIco : MonoBehaviour {
    /// <summary>
    /// Child whose renderer SetSprite fills and ClearRemoveDotween re-enables before flying.
    /// </summary>
    public GameObject ico;
    // Use this for initialization
    void Start() {

    }
    /// <summary>
    /// Overwritten by each path method and used there to scale speed or duration.
    /// </summary>
    private float distanceToTarget;
    // Update is called once per frame
    void Update() {

    }

    public void SetSprite(Sprite ico)
    {
        this.ico.gameObject.GetComponent<SpriteRenderer>().sprite = ico;
        this.ico.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);
    }

    /// <summary>
    /// Offset chosen from the ice entry's "shape" and "direction". For example, shape 6 with
    /// direction 1 gives half a cell right and one cell down. Unlisted shapes and unknown keys give
    /// zero.
    /// </summary>
    public Vector3 GetPos(string key)
    {
        // 如果不存在key 返回0，0，0
        if (!Singleton<DataManager>.Instance.dDataIce.ContainsKey(key))
        {
            return new Vector3(0, 0, 0);
        }

        int shape = int.Parse(Singleton<DataManager>.Instance.dDataIce[key]["shape"]);

        int orientation = int.Parse(Singleton<DataManager>.Instance.dDataIce[key]["direction"]);

        Vector3 pos = new Vector3(0, 0, 0);
        if (shape == 2)
        {
            if (orientation == 1)
            {
                pos = new Vector3(0, -DataManager.CandySzie / 2, 0);
            }
            else
            {
                pos = new Vector3(DataManager.CandySzie / 2, 0, 0);
            }
        }
        else if (shape == 4)
        {
            pos = new Vector3(DataManager.CandySzie / 2, -DataManager.CandySzie / 2, 0);
        }
        else if (shape == 6)
        {
            if (orientation == 1)
            {
                pos = new Vector3(DataManager.CandySzie / 2, -DataManager.CandySzie, 0);
            }
            else
            {
                pos = new Vector3(DataManager.CandySzie, -DataManager.CandySzie / 2, 0);
            }
        }
        else if (shape == 8)
        {
            if (orientation == 1)
            {
                pos = new Vector3(DataManager.CandySzie / 2, -(DataManager.CandySzie + DataManager.CandySzie / 2), 0);
            }
            else
            {
                pos = new Vector3(DataManager.CandySzie + DataManager.CandySzie / 2, -DataManager.CandySzie / 2, 0);
            }
        }
        else if (shape == 12)
        {
            if (orientation == 1)
            {
                pos = new Vector3(DataManager.CandySzie, -(DataManager.CandySzie + DataManager.CandySzie / 2), 0);
            }
            else
            {
                pos = new Vector3(DataManager.CandySzie + DataManager.CandySzie / 2, -DataManager.CandySzie, 0);
            }
        }

        return pos;
    }

    //移除糖果的动画
    public IEnumerator ClearRemoveDotween(bool bOrientation, Vector3 vPos, Sprite_cow sprite_cow, bool flagOut, bool isCandy = true, string key = "", float ftime = 0.001f)
    {
        // Initial delay. Retries pass 0.05 seconds here.
        yield return new WaitForSeconds(ftime);

        if (key != string.Empty)
        {
            string dKey = key;
            int iTime = Util.GetNowTime_fff();

            // Throttle per key. The first flight records its time, and a flight more than 50 ms
            // later replaces that time. Otherwise the coroutine restarts itself after 0.05 seconds
            // and exits. For example, a stored time of 1000 and a current time of 1030 differ by
            // 30, so the flight is retried.
            if (!PassLevel.action.dRemoveTime.ContainsKey(dKey))
            {
                PassLevel.action.dRemoveTime[dKey] = iTime;
            }
            else if (iTime - PassLevel.action.dRemoveTime[dKey] > 50)      //时间差要大于50毫秒才放下一个
            {
                PassLevel.action.dRemoveTime[dKey] = iTime;
            }
            else
            {
                StartCoroutine(ClearRemoveDotween(bOrientation, vPos, sprite_cow, flagOut, isCandy, key, 0.05f));
                yield break;
            }

            // 冰川的关卡为了统一飞行时间
            if (key == "AF" || key == "BF" || key == "CF" || key == "DF" || key == "EF" || key == "FF")
            {
                yield return new WaitForSeconds(1f);
            }
        }


        // 1,2,3条的特殊处理
        if (sprite_cow.iIndexLocal == 1)
        {
            vPos.x += 0.5f;
            vPos.y += -Singleton<LevelManager>.Instance.GribVisibleSize.height * 0.38f - 0.5f + 8f;
        }

        if (sprite_cow.iIndexLocal == 2)
        {
            vPos.x += 0.2f;
            vPos.y += -Singleton<LevelManager>.Instance.GribVisibleSize.height * 0.38f - 0.5f + 8f;
        }

        if (sprite_cow.iIndexLocal == 3)
        {
            vPos.x += 0;
            vPos.y += -Singleton<LevelManager>.Instance.GribVisibleSize.height * 0.38f - 0.5f + 8f;
        }

        // Moves x left by 0.38 for each column the visible grid has under 9. For example, a width
        // of 7 moves it 0.76.
        vPos.x = vPos.x - (9 - Singleton<LevelManager>.Instance.GribVisibleSize.width) * 0.38f;

        // Target height is fixed above the grid. For example, a visible height of 9 gives 9 * 0.38
        // + 4 = 7.42.
        vPos.y = Singleton<LevelManager>.Instance.GribVisibleSize.height * 0.38f + 4f;
        vPos.z = 0;


        if (gameObject.GetComponent<CandyIco>())
        {
            gameObject.GetComponent<CandyIco>().ico.GetComponent<SpriteRenderer>().enabled = true;
        }


        #region 方法1
        int iR = 2;
        // The bend direction is decided here from which side the target lies on, replacing the
        // value passed in.
        if (vPos.x > transform.localPosition.x)
        {
            bOrientation = false;
        }
        else
        {
            bOrientation = true;
        }

        Vector3 CenterPos1 = GetCenterPost(transform.localPosition, vPos, iR, bOrientation);

        // First bend point is 0.5 below the start, on the same side as the target.
        Vector3 CposLeft = new Vector3(transform.localPosition.x - 0.5f, transform.localPosition.y - 0.5f, transform.localPosition.z);
        if (bOrientation == false) CposLeft = new Vector3(transform.localPosition.x + 0.5f, transform.localPosition.y - 0.5f, transform.localPosition.z);

        Vector3[] waypoints = { transform.localPosition, CposLeft, CenterPos1, vPos };

        distanceToTarget = Vector3.Distance(transform.localPosition, vPos);

        // FlyAnimation receives the straight-line distance as its speed value.
        float fspeed = distanceToTarget;

        BaseUIAnimation.action.FlyAnimation(gameObject, waypoints, fspeed, sprite_cow, flagOut, isCandy);
        #endregion
    }

    //漫游动画
    public IEnumerator DotweenSkill(GameObject candyObj, Vector2 CandyPos, string key)
    {
        // After the one-second wait the object is shown, then the target cell's position is read.
        yield return new WaitForSeconds(1f);
        candyObj.SetActive(true);

        bool bOrientation = true;

        Vector3 vPos = CandySpawner.spawn.CandyObjArray[(int)CandyPos.x, (int)CandyPos.y].transform.localPosition;
        yield return new WaitForSeconds(0.1f);
        int iR = 2;

        // Starts true and is flipped, so this path always bends with bOrientation false.
        if (bOrientation)
        {
            bOrientation = false;
        }
        else
        {
            bOrientation = true;
        }

        Vector3 CenterPos1 = GetCenterPost(candyObj.transform.localPosition, vPos, iR, bOrientation);
        // Two extra bend points on each half, with divisor 5 instead of 2, give a smaller bulge.
        // This lets the Catmull-Rom curve pass smoothly through five points.
        Vector3 CenterPos2 = GetCenterPost(candyObj.transform.localPosition, CenterPos1, iR * 2 + 1, bOrientation);
        Vector3 CenterPos3 = GetCenterPost(CenterPos1, vPos, iR * 2 + 1, bOrientation);
        Vector3[] waypoints = { candyObj.transform.localPosition, CenterPos2, CenterPos1, CenterPos3, vPos };

        distanceToTarget = Vector3.Distance(candyObj.transform.localPosition, vPos);

        // Duration is (0.1 + distance / 20) * 2. For example, a distance of 10 takes 1.2 seconds.
        // isWolfSkill is cleared only after the replacement has happened.
        candyObj.transform.DOLocalPath(waypoints, (0.1f + distanceToTarget / 20) * 2, PathType.CatmullRom, PathMode.Ignore, 10, default(Color)).OnComplete(() =>
        {
            FlySkillEnd(CandyPos, candyObj, key);
            PassLevel.action.isWolfSkill = false;
        });
    }

    public void FlySkillEnd(Vector2 CandyPos, GameObject candyObj, string key)
    {
        SwitchCandys(CandyPos, candyObj, key);
    }

    //漫游动画
    public IEnumerator DotweenMoveSkill(bool bOrientation, GameObject candyObj, Vector3 vPos, Vector2 CandyPos, string key, SkillType skillType)
    {
        yield return new WaitForSeconds(0.2f);

        int iR = 2;
        Vector3 CenterPos1 = GetCenterPost(candyObj.transform.localPosition, vPos, iR, bOrientation);
        Vector3 CenterPos2 = GetCenterPost(candyObj.transform.localPosition, CenterPos1, iR * 2 + 1, bOrientation);
        Vector3 CenterPos3 = GetCenterPost(CenterPos1, vPos, iR * 2 + 1, bOrientation);
        Vector3[] waypoints = { candyObj.transform.localPosition, CenterPos2, CenterPos1, CenterPos3, vPos };

        distanceToTarget = Vector3.Distance(candyObj.transform.localPosition, vPos);

        // Duration is 0.6 + distance / 20 with an ease-in. For example, a distance of 10 takes 1.1
        // seconds.
        candyObj.transform.DOLocalPath(waypoints, 0.6f + distanceToTarget / 20, PathType.CatmullRom, PathMode.Ignore, 10, default(Color)).SetEase(Ease.InSine)
            .OnComplete(() =>
            {
                EndFly(candyObj, CandyPos, skillType);

            });
    }

    //飞行结束调用
    private void EndFly(GameObject candy, Vector2 CandyPos, SkillType skillType)
    {
        // The target candy becomes the skill before the flown object is removed.
        CandySpawner.spawn.CandyObjArray[(int)CandyPos.x, (int)CandyPos.y].ChangeToSkill(skillType, true, false, true);
        Destroy(candy);
    }

    //切换糖果或者轨道冰块绘画
    private void SwitchCandys(Vector2 ObjPos, GameObject candyObj, string key)
    {
        // The flown object is destroyed, and a top object built from the key is placed in its
        // cell.
        Destroy(candyObj);
        TopSpawner.spawn.NewTop((int)ObjPos.x, (int)ObjPos.y, key);
    }

    //飞行路线
    public Vector3 GetCenterPost(Vector3 Start, Vector3 End, int r, bool _bOrientation)
    {
        // Takes the midpoint M of Start and End, turns the half-vector M - Start by 90 degrees,
        // divides it by r and subtracts it from M. For example, Start (0,0), End (4,0) and r 2
        // give M (2,0) and half-vector (2,0), so the point is (2,1) when _bOrientation is true and
        // (2,-1) when false. A larger r gives a flatter arc, and z is always -2.
        float x = 0f;
        float y = 0f;

        //AB中心点
        float x02 = (Start.x + End.x) / 2;
        float y02 = (Start.y + End.y) / 2;

        x = x02 - Start.x;
        y = y02 - Start.y;

        float tmp = 0f;

        tmp = x;

        if (_bOrientation)
        {
            x = y / r;
            y = -tmp / r;
        }
        else
        {
            x = -y / r;
            y = tmp / r;
        }

        x = x02 - x;
        y = y02 - y;

        return new Vector3(x, y, +(-2));
    }
}
