/*
 * Draws a goal bubble: a sprite for the target object and up to three digit sprites for the
 * remaining count. SetBubbleStyle looks up the object's type in the DataManager tables and takes
 * the sprite from the GameController or PassLevel arrays. SetBubbleNumber lays out the digits and
 * then triggers BaseUIAnimation.BubbleAnimation. The two Guide methods move every part between
 * normal sorting orders (5 to 8) and a raised band (1001 to 1004) and back, so the bubble can draw
 * above other layers during guidance. In TIGER levels, Start shifts the bubble by half a unit.
 */
using UnityEngine;

// 气泡相关脚本
public class Bubble : MonoBehaviour {

    //气泡相关设置
    //气泡中的糖果或者碎片
    public GameObject BubbleSprite;
    //糖果达成的数量
    public GameObject Number1;
    public GameObject Number2;
    public GameObject Number3;

    /// <summary>
    /// The three parts below are checked for null before use, so any of them may be left
    /// unassigned.
    /// </summary>
    public GameObject _BG;
    public GameObject _BubbleSprite;
    public GameObject _NoBG;

    /// <summary>
    /// Digit sprites where the index equals the digit. Index 10 is used only for a lone zero.
    /// </summary>
    public Sprite[] LNumber;

    // Use this for initialization
    void Start() {
        // Offset applied once, at Start, on top of whatever position the bubble was given.
        if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER)
        {
            transform.localPosition = transform.localPosition + new Vector3(0.5f, 0.5f, 0);
        }
    }

    // Update is called once per frame
    void Update() {

    }

    //--curID--引导用的
    public void GuideRestoreSprite()
    {

        // Normal layering: background at 5, object sprite at 6, foreground at 7, digits at 8.
        if (_BG)
        {
            _BG.GetComponent<SpriteRenderer>().sortingOrder = 5;
        }
        if (_BubbleSprite)
        {
            _BubbleSprite.GetComponent<SpriteRenderer>().sortingOrder = 6;
        }
        if (_NoBG)
        {
            _NoBG.GetComponent<SpriteRenderer>().sortingOrder = 7;
        }

        if (Number1)
        {
            Number1.GetComponent<SpriteRenderer>().sortingOrder = 8;
        }

        if (Number2)
        {
            Number2.GetComponent<SpriteRenderer>().sortingOrder = 8;
        }
        if (Number3)
        {
            Number3.GetComponent<SpriteRenderer>().sortingOrder = 8;
        }

    }
    public void GuideEnhanceSprite()
    {

        if (_BG)
        {
            // Same relative order as the restore method, lifted above 1000.
            _BG.GetComponent<SpriteRenderer>().sortingOrder = 1001;
        }
        if (_BubbleSprite)
        {
            _BubbleSprite.GetComponent<SpriteRenderer>().sortingOrder = 1002;
        }
        if (_NoBG)
        {
            _NoBG.GetComponent<SpriteRenderer>().sortingOrder = 1003;
        }

        if (Number1)
        {
            Number1.GetComponent<SpriteRenderer>().sortingOrder = 1004;
        }

        if (Number2)
        {
            Number2.GetComponent<SpriteRenderer>().sortingOrder = 1004;
        }
        if (Number3)
        {
            Number3.GetComponent<SpriteRenderer>().sortingOrder = 1004;
        }
    }
    //气泡相关

    //--curID--对气泡中的精灵做更换
    public void SetBubbleStyle(string iBoxType, ObjType objType)
    {
        int iCandyType = 0;

        if (objType == ObjType.CANDY)
        {
            string special = Singleton<DataManager>.Instance.dDataGameObj[iBoxType]["special"];
            // Special candies read "specialtype" and take PassLevel's special sprites, shown at
            // half scale.
            if (special == "Y")
            {
                iCandyType = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[iBoxType]["specialtype"]);
                BubbleSprite.gameObject.GetComponent<SpriteRenderer>().sprite = PassLevel.action.lSpecialSprite[iCandyType - 1];
                BubbleSprite.transform.localScale = new Vector3(0.5f, 0.5f, 0);
            }
            else
            {
                iCandyType = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[iBoxType]["type"]);
                BubbleSprite.gameObject.GetComponent<SpriteRenderer>().sprite = GameController.Instance.CandySprite[iCandyType - 1];
            }
        }
        else if (objType == ObjType.BARRIER)
        {
            // Barriers are scaled to 0.7 before the sprite is chosen. The other categories leave
            // the scale as it is.
            BubbleSprite.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            iCandyType = int.Parse(Singleton<DataManager>.Instance.dDataGameBarrier[iBoxType]["type"]);
            BubbleSprite.gameObject.GetComponent<SpriteRenderer>().sprite = GameController.Instance.BarrierSprite[iCandyType - 1];
        }
        else if (objType == ObjType.TOP)
        {
            iCandyType = int.Parse(Singleton<DataManager>.Instance.dDataGameTop[iBoxType]["type"]);
            BubbleSprite.gameObject.GetComponent<SpriteRenderer>().sprite = GameController.Instance.TopSprite[iCandyType - 1];
        }
        else if (objType == ObjType.ICE)
        {
            iCandyType = int.Parse(Singleton<DataManager>.Instance.dDataIce[iBoxType]["resType"]);
            // Ice resType values fall into two sprite buckets: up to 11 uses IceSprite[0], 12 to
            // 22 uses IceSprite[11], and anything higher is used unchanged. For example, 15
            // becomes 12, which selects IceSprite[11].
            if (iCandyType <= 11)
            {
                iCandyType = 1;
            }

            if (iCandyType > 11 && iCandyType <= 22)
            {
                iCandyType = 12;
            }
            BubbleSprite.gameObject.GetComponent<SpriteRenderer>().sprite = GameController.Instance.IceSprite[iCandyType - 1];
        }
    }

    //--curID--气泡中的数字
    public void SetBubbleNumber(int iNumber)
    {

        // All three digit objects are hidden first, so a longer previous number leaves no stray
        // digits.
        Number1.SetActive(false);
        Number2.SetActive(false);
        Number3.SetActive(false);

        // Negative counts display as zero.
        if (iNumber <= 0)
        {
            iNumber = 0;
        }

        if (iNumber < 10)       //一位数
        {
            // A lone zero uses LNumber[10] rather than LNumber[0]. Only Number3 is used, centred.
            if (iNumber == 0) Number3.gameObject.GetComponent<SpriteRenderer>().sprite = LNumber[10];
            else Number3.gameObject.GetComponent<SpriteRenderer>().sprite = LNumber[iNumber];
            Number3.transform.localPosition = new Vector3(-0.007f, 0.023f, 0);
            Number3.transform.localScale = new Vector3(1, 1, 1);
            Number3.SetActive(true);
        }
        else if (iNumber <= 99)      //二位数
        {
            // Two digits sit 0.08 either side of centre. For example, 47 shows LNumber[4] and
            // LNumber[7].
            Number1.transform.localPosition = new Vector3(-0.08f, 0.023f, 0);
            Number2.transform.localPosition = new Vector3(0.08f, 0.023f, 0);
            Number1.transform.localScale = new Vector3(1, 1, 1);
            Number2.transform.localScale = new Vector3(1, 1, 1);

            Number1.gameObject.GetComponent<SpriteRenderer>().sprite = LNumber[iNumber / 10];
            Number2.gameObject.GetComponent<SpriteRenderer>().sprite = LNumber[iNumber % 10];
            Number1.SetActive(true);
            Number2.SetActive(true);
        }
        else     //三位数
        {
            // Three digits are narrowed to 0.8 width. For example, 305 gives indices 305 / 100 =
            // 3, 305 / 10 % 10 = 0 and 305 % 10 = 5.
            Number1.transform.localPosition = new Vector3(-0.14f, 0.023f, 0);
            Number2.transform.localPosition = new Vector3(-0.022f, 0.023f, 0);
            Number3.transform.localPosition = new Vector3(0.102f, 0.023f, 0);
            Number1.transform.localScale = new Vector3(0.8f, 1, 1);
            Number2.transform.localScale = new Vector3(0.8f, 1, 1);
            Number3.transform.localScale = new Vector3(0.8f, 1, 1);

            Number1.gameObject.GetComponent<SpriteRenderer>().sprite = LNumber[iNumber / 100];
            Number2.gameObject.GetComponent<SpriteRenderer>().sprite = LNumber[iNumber / 10 % 10];
            Number3.gameObject.GetComponent<SpriteRenderer>().sprite = LNumber[iNumber % 10];
            Number1.SetActive(true);
            Number2.SetActive(true);
            Number3.SetActive(true);
        }

        // The pop animation runs only after the digits are in place.
        BaseUIAnimation.action.BubbleAnimation(gameObject);
    }
}
