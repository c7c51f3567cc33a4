/*
 * Skill button badge. The type field selects one of five UserManager skills. Init shows that
 * skill's count and shows or hides the xianshi object depending on whether the skill's timer is
 * above zero. Start calls Init once, and other code can call it again to refresh. SetSkillNumber
 * switches between an add-icon look for zero and a red count look otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkilliNumber : MonoBehaviour {
    public Sprite GreenImg;
    public Sprite RedImg;
    public Sprite addsp;
    public Text Count;
    public int type;
    public GameObject xianshi;
    // Use this for initialization
    public void Init() {
        // Types 1 to 5 read spoon, dropper, brush, xipai and cream. Any other type leaves the
        // badge untouched.
        if (type == 1) {
            SetSkillNumber(Singleton<UserManager>.Instance.getSkill_spoon());
            if (Singleton<UserManager>.Instance.getSkill_spoonTime() > 0) {
                // SetActive runs only when the state actually changes.
                if (!xianshi.active) {
                    xianshi.SetActive(true);
                }
            } else
            {
                if (xianshi.active) {
                    xianshi.SetActive(false);
                }
            }
        } else if (type == 2) {
            SetSkillNumber(Singleton<UserManager>.Instance.getSkill_dropper());
            if (Singleton<UserManager>.Instance.getSkill_dropperTime() > 0)
            {
                if (!xianshi.active) {
                    xianshi.SetActive(true);
                }
            } else
            {
                if (xianshi.active) {
                    xianshi.SetActive(false);
                }
            }
        } else if (type == 3) {
            SetSkillNumber(Singleton<UserManager>.Instance.getSkill_brush());
            if (Singleton<UserManager>.Instance.getSkill_brushTime() > 0)
            {
                if (!xianshi.active) {
                    xianshi.SetActive(true);
                }
            } else
            {
                if (xianshi.active) {
                    xianshi.SetActive(false);
                }
            }
        } else if (type == 4) {
            SetSkillNumber(Singleton<UserManager>.Instance.getSkill_xipai());
            if (Singleton<UserManager>.Instance.getSkill_xipaiTime() > 0)
            {
                if (!xianshi.active) {
                    xianshi.SetActive(true);
                }
            } else
            {
                if (xianshi.active) {
                    xianshi.SetActive(false);
                }
            }
        } else if (type == 5) {
            SetSkillNumber(Singleton<UserManager>.Instance.getSkill_cream());
            if (Singleton<UserManager>.Instance.getSkill_creamTime() > 0)
            {
                if (!xianshi.active) {
                    xianshi.SetActive(true);
                }
            } else
            {
                if (xianshi.active) {
                    xianshi.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// A count of 0 gives the GreenImg background, with the child iImage showing addsp and the
    /// number hidden. Any other value, negative ones too, gives RedImg with iImage hidden and the
    /// count text shown, so 3 displays as 3. The object needs a child named iImage.
    /// </summary>
    public void SetSkillNumber(int iNumber) {
        if (iNumber == 0) {
            gameObject.transform.GetComponent<Image>().sprite = GreenImg;
            gameObject.transform.Find("iImage").GetComponent<Image>().sprite = addsp;
            gameObject.transform.Find("iImage").gameObject.SetActive(true);
            Count.gameObject.SetActive(false);
        } else {
            gameObject.transform.GetComponent<Image>().sprite = RedImg;
            gameObject.transform.Find("iImage").gameObject.SetActive(false);
            Count.gameObject.SetActive(true);
            Count.text = iNumber.ToString();
        }
    }
    void Start() {
        Init();
    }

    // Update is called once per frame
    void Update () {
		
	}
}
