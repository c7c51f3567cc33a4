/*
 * Shows how far a collection goal has progressed by changing the sprite on the box's child
 * renderer. SetBoxStyle has to run first: it reads the object's type from the DataManager tables,
 * sets the starting sprite, and stores the type and category in iCandyTypeRemember and
 * objTypeRemember. CheckBoxStyle then uses those stored values, plus the remaining and total
 * counts, to choose an in-progress or finished sprite and spawn a particle effect. TIGER levels
 * use a separate dish sprite set with lower thresholds. Start hides the box and passes it to
 * BaseUIAnimation for its entrance animation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Facebook.Unity;
using LitJson;

/// <summary>
/// Every sprite array is indexed by the 1-based type minus one. The one exception is candy types 42
/// and 44, which use slots 23 and 24, so candy arrays need at least 25 entries.
/// </summary>
public class Box : MonoBehaviour {
    /// <summary>
    /// Child object whose SpriteRenderer receives every sprite change made by this class.
    /// </summary>
    public GameObject PBox;                                 //普通盒子
    /// <summary>
    /// Single starting sprite shared by every candy type in TIGER levels.
    /// </summary>
    public Sprite LNullDishBox;

    /// <summary>
    /// Used in TIGER levels for progress from 10% up to 31%, indexed by iCandyTypeRemember - 1.
    /// </summary>
    public Sprite[] LUnderwaDishBox;                        //盘子进行时
    public Sprite[] LOverDishBox;                           //盘子完成
    /// <summary>
    /// Used in TIGER levels once the remaining count reaches zero, indexed by iCandyTypeRemember -
    /// 1.
    /// </summary>
    public Sprite[] LOverBoxForDish;                        //完成时刻糖果盘子
    //General
    public Sprite[] LNullBox;                               //未精通的盒子前景图
    public Sprite[] LUnderwayBox;                           //进行中的背景图
    public Sprite[] LOverBox;                               //完成时的背景图

    //Barrier
    public Sprite[] LBarrNullBox;                           //未精通的盒子前景图
    public Sprite[] LBarrUnderwayBox;                       //进行中的背景图
    public Sprite[] LBarrOverBox;                           //完成时的背景图

    //TOP
    public Sprite[] LTOPNullBox;                             //未精通的盒子前景图
    public Sprite[] LTOPUnderwayBox;                         //进行中的背景图
    public Sprite[] LTOPOverBox;                             //完成时的背景图

    //ICE
    public Sprite[] LICENullBox;                             //未精通的盒子前景图
    public Sprite[] LICEUnderwayBox;                         //进行中的背景图
    public Sprite[] LICEOverBox;                             //完成时的背景图

    /// <summary>
    /// Set by SetBoxStyle. Decides which sprite family CheckBoxStyle picks from.
    /// </summary>
    public ObjType objTypeRemember;
    //Other
    public Sprite OverBox;                                   //被特殊篾卡的糖果盘

    bool role_boss_tiger_get = true;

    /// <summary>
    /// Type index stored by SetBoxStyle after any folding, so CheckBoxStyle indexes with the same
    /// value.
    /// </summary>
    private int iCandyTypeRemember;
    public GameObject ParUI_Box;                            //盒子动效
    public GameObject parUI_box_end;                                //最终获得盒子动效

    public bool IsShaking { get; set; }
    // Use this for initialization
    void Start()
    {
        // Hidden first so the box appears only through BoxCreateAnimation, which receives this
        // object.
        gameObject.SetActive(false);
        BaseUIAnimation.action.BoxCreateAnimation(gameObject);
    }
    //设置总份数
    public void SetNumberSum(int iNumber)
    {
        // Rearms the TIGER flag that CheckBoxStyle clears once progress first reaches 50%.
        role_boss_tiger_get = true;
    }
    // 判断盒子样式更新
    public void CheckBoxStyle(int iNumber, int iNumberSum)
    {
        GameObject BoxParticle;
        // iNumber is the remaining count. Zero means the goal is met, so the end particle and the
        // final sprite replace the progress sprites.
        if (iNumber == 0)
        {
            GameObject end_particle = Instantiate(parUI_box_end);
            end_particle.transform.SetParent(transform, false);
            end_particle.transform.localPosition = new Vector3(0, 0, 0);

            BaseUIAnimation.action.effectsBox(end_particle);

            if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER)
            {
                PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LOverBoxForDish[iCandyTypeRemember - 1];
            }
            else
            {
                //变成完成的背景图
                PBox.gameObject.GetComponent<SpriteRenderer>().sprite = OverBox;
            }
        }
        else
        {
            //实例化一个呼出UI的动效
            BoxParticle = Instantiate(ParUI_Box);
            BoxParticle.transform.SetParent(transform, false);
            BoxParticle.transform.localPosition = new Vector3(0, 0, 0);

            BaseUIAnimation.action.effectsBox(BoxParticle);

            if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER)
            {
                // Progress is (sum - remaining) / sum * 100. The float cast keeps integer division
                // from truncating. For example, a sum of 20 with 8 remaining gives 12 / 20 * 100 =
                // 60%, which clears the flag.
                if ((float)(iNumberSum - iNumber) / iNumberSum * 100f >= 50 && role_boss_tiger_get)
                {
                    role_boss_tiger_get = false;
                }

                // TIGER thresholds: 31% or more shows the finished dish, 10% up to 31% shows the
                // in-progress dish, and below 10% only the particle plays. For example, a sum of
                // 10 with 7 remaining is 30%, so the in-progress branch runs.
                if ((float)(iNumberSum - iNumber) / iNumberSum * 100f >= 31)
                {
                    //变成完成的背景图
                    if (objTypeRemember == ObjType.CANDY)
                    {
                        // Types 42 and 44 go to slots 23 and 24 instead of 41 and 43, keeping the
                        // arrays short.
                        if (iCandyTypeRemember == 42)
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LOverDishBox[23];
                        }
                        else if (iCandyTypeRemember == 44)
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LOverDishBox[24];
                        }
                        else
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LOverDishBox[iCandyTypeRemember - 1];
                        }
                    }
                }
                else if ((float)(iNumberSum - iNumber) / iNumberSum * 100f >= 10)
                {
                    //把原先的图片变透明，把新的图片叠加上去
                    BoxChangeAnimation();
                    //进行中的背景图
                    if (objTypeRemember == ObjType.CANDY)
                    {
                        if (iCandyTypeRemember == 42)
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LUnderwaDishBox[23];
                        }
                        else if (iCandyTypeRemember == 44)
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LUnderwaDishBox[24];
                        }
                        else
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LUnderwaDishBox[iCandyTypeRemember - 1];
                        }
                    }
                }
            }
            else
            {
                // Outside TIGER, 90% or more shows the finished sprite and everything below shows
                // the in-progress one. For example, a sum of 10 with 1 remaining is 90%, which
                // counts as finished.
                if ((float)(iNumberSum - iNumber) / iNumberSum * 100f >= 90)
                {
                    //变成完成的背景图
                    if (objTypeRemember == ObjType.CANDY)
                    {
                        if (iCandyTypeRemember == 42)
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LOverBox[23];
                        }
                        else if (iCandyTypeRemember == 44)
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LOverBox[24];
                        }
                        else
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LOverBox[iCandyTypeRemember - 1];
                        }
                    }
                    else if (objTypeRemember == ObjType.BARRIER)
                    {
                        // Barrier, top and ice types use type - 1 directly, with no remapped
                        // slots.
                        PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LBarrOverBox[iCandyTypeRemember - 1];
                    }
                    else if (objTypeRemember == ObjType.TOP)
                    {
                        PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LTOPOverBox[iCandyTypeRemember - 1];
                    }
                    else if (objTypeRemember == ObjType.ICE)
                    {
                        PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LICEOverBox[iCandyTypeRemember - 1];
                    }
                }
                else
                {
                    //把原先的图片变透明，把新的图片叠加上去
                    BoxChangeAnimation();

                    //进行中的背景图
                    if (objTypeRemember == ObjType.CANDY)
                    {
                        if (iCandyTypeRemember == 42)
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LUnderwayBox[23];
                        }
                        else if (iCandyTypeRemember == 44)
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LUnderwayBox[24];
                        }
                        else
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LUnderwayBox[iCandyTypeRemember - 1];
                        }
                    }
                    else if (objTypeRemember == ObjType.BARRIER)
                    {
                        PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LBarrUnderwayBox[iCandyTypeRemember - 1];
                    }
                    else if (objTypeRemember == ObjType.TOP)
                    {
                        PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LTOPUnderwayBox[iCandyTypeRemember - 1];
                    }
                    else if (objTypeRemember == ObjType.ICE)
                    {
                        PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LICEUnderwayBox[iCandyTypeRemember - 1];
                    }
                }
            }
        }
    }
    void Update()
    {
    }



    //只对放前景图进行盘子转换
    //根据糖果类型生成不同背景图的盒子
    //需要的参数是数据结构中的Id
    public void SetBoxStyle(string iBoxType, ObjType objType)
    {
        // Stays 0 when objType matches none of the four categories, and 0 is what gets stored
        // below.
        int iCandyType = 0;
        if (objType == ObjType.CANDY)
        {
            // The type comes as a string from the object table keyed by id. int.Parse throws if it
            // is not numeric.
            iCandyType = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[iBoxType]["type"]);

            if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER)
            {
                // In TIGER levels, candy types above 6 collapse to 7, so only seven dish indices
                // are used later.
                if (iCandyType > 6)
                {
                    iCandyType = 7;
                }



                PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LNullDishBox;
            }
            else
            {
                // Types 35 to 40 fold onto 1 to 6, and the folded value is the one stored. For
                // example, 37 becomes 3 and selects LNullBox[2].
                if (iCandyType >= 35 && iCandyType <= 40)
                {
                    iCandyType = iCandyType - 34;
                    PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LNullBox[iCandyType - 1];
                }
                else if (iCandyType == 42)
                {
                    PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LNullBox[23];
                }
                else if (iCandyType == 44)
                {
                    PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LNullBox[24];
                }
                else
                {
                    PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LNullBox[iCandyType - 1];
                }
            }
        }
        else if (objType == ObjType.BARRIER)
        {
            iCandyType = int.Parse(Singleton<DataManager>.Instance.dDataGameBarrier[iBoxType]["type"]);
            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LBarrNullBox[iCandyType - 1];
        }
        else if (objType == ObjType.TOP)
        {
            iCandyType = int.Parse(Singleton<DataManager>.Instance.dDataGameTop[iBoxType]["type"]);
            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LTOPNullBox[iCandyType - 1];
        }
        else if (objType == ObjType.ICE)
        {
            // Ice entries are read from their own table through "resType", not "type".
            iCandyType = int.Parse(Singleton<DataManager>.Instance.dDataIce[iBoxType]["resType"]);
            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LICENullBox[iCandyType - 1];
        }

        //把类型记录起来
        iCandyTypeRemember = iCandyType;
        objTypeRemember = objType;
    }

    //背景图的变化动画
    public void BoxChangeAnimation()
    {
    }

    //对宝箱作摇晃
    public void BoxShakeAnimation()
    {
    }

    public void BoxPackageAnimation()
    {
    }
}
