/*
 * Shows the rating-text popup with particle effects and drives the frozen-background skill mode.
 * Start publishes the instance through the static action field and hides the skill mask at once.
 * OpenBgFrozen and CloseBgFrozen coordinate the SkillBg, GamePanelUI and pandaSkill instances.
 * OpenSkill and CloseSkill only toggle this object's SkillMaskBg.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour {
    public static GameUI action;
    public GameObject SkillMaskBg;
    public Component mainCameraS;
    public GameObject TextEffectObj;

    public GameObject FX_par_amazing;
    public GameObject FX_par_wonderful;
    public GameObject FX_par_great;
    public Sprite[] ListImgText;
    Animator mAnim;
    // Use this for initialization
    void Start() {
        action = this;
        // Passing false skips the closing animation and just deactivates the mask, so the game
        // begins without it.
        CloseSkill(false);
    }

    /// <summary>
    /// Keys map to ListImgText indices 0 to 5 (good, great, nice, perfect, amazing, wonderful), so
    /// the array needs at least six sprites, and any other key does nothing. The first three keys
    /// fire show1 and the last three fire show2. The animator is looked up again on every call.
    /// </summary>
    public void ShowEffectText(string skey) {
        var image = TextEffectObj.GetComponent<Image>();
        mAnim = transform.Find("Panel/Text_anim").GetComponent<Animator>();
        if (skey == "good") {
            image.sprite = ListImgText[0];
            image.SetNativeSize();
            mAnim.SetTrigger("show1");
        } else if (skey == "great") {
            image.sprite = ListImgText[1];
            image.SetNativeSize();
            mAnim.SetTrigger("show1");
            // Great and nice share FX_par_great, parented under Panel/Text_anim without keeping
            // world position and removed after 3 seconds.
            var fx = Instantiate(FX_par_great);
            fx.transform.SetParent(transform.Find("Panel/Text_anim"), false);
            fx.transform.localPosition = transform.Find("Panel/Text_anim").localPosition;
            fx.transform.GetComponent<ParticleSystem>().Play();
            Destroy(fx, 3f);
        } else if (skey == "nice") {
            image.sprite = ListImgText[2];
            image.SetNativeSize();
            mAnim.SetTrigger("show1");
            var fx = Instantiate(FX_par_great);
            fx.transform.SetParent(transform.Find("Panel/Text_anim"), false);
            fx.transform.localPosition = transform.Find("Panel/Text_anim").localPosition;
            fx.transform.GetComponent<ParticleSystem>().Play();
            Destroy(fx, 3f);
        } else if (skey == "perfect") {
            image.sprite = ListImgText[3];
            image.SetNativeSize();
            mAnim.SetTrigger("show2");
            // Perfect and amazing spawn FX_par_amazing under TextEffectObj instead, with a
            // 2-second lifetime.
            var fx = Instantiate(FX_par_amazing);
            fx.transform.SetParent(TextEffectObj.transform, false);
            fx.transform.GetComponent<ParticleSystem>().Play();
            Destroy(fx, 2f);
        } else if (skey == "amazing") {
            image.sprite = ListImgText[4];
            image.SetNativeSize();
            mAnim.SetTrigger("show2");
            var fx = Instantiate(FX_par_amazing);
            fx.transform.SetParent(TextEffectObj.transform, false);
            fx.transform.GetComponent<ParticleSystem>().Play();
            Destroy(fx, 2f);
        } else if (skey == "wonderful") {
            image.sprite = ListImgText[5];
            image.SetNativeSize();
            mAnim.SetTrigger("show2");
            var fx = Instantiate(FX_par_wonderful);
            fx.transform.SetParent(transform.Find("Panel/Text_anim"), false);
            fx.transform.localPosition = transform.Find("Panel/Text_anim").localPosition;
            fx.transform.GetComponent<ParticleSystem>().Play();
            Destroy(fx, 3f);
        } else {
        }
    }

    void FadeOut()
    {

    }
    public void OpenBgFrozen() {
        // While the guide reports GET_PANDASKILL as true, the frozen mode cannot be opened.
        if (Guide.action.GET_PANDASKILL()) {
            return;
        }
        SkillBg.action.OpenSkill();
        GamePanelUI.action.OpenSkill();
        pandaSkill.action.ClickPanda(true);
    }
    /// <summary>
    /// Closes in the reverse order of OpenBgFrozen. With isGuide set, the guide step is recorded
    /// through SET_PANDASKILL before anything is closed.
    /// </summary>
    public void CloseBgFrozen(bool isGuide = false) {
        if (isGuide) {
            Guide.action.SET_PANDASKILL();
        }
        pandaSkill.action.ClickPanda(false);
        SkillBg.action.CloseSkill(true, false);
        GamePanelUI.action.CloseSkill(true, true);
    }
    public void OpenSkill() {
        SkillMaskBg.SetActive(true);
        BaseUIAnimation.action.OpenSkillblackBackgroundCenter(SkillMaskBg.gameObject);
    }
    /// <summary>
    /// The animated path leaves deactivation to BaseUIAnimation, while the plain path hides the
    /// mask immediately.
    /// </summary>
    public void CloseSkill(bool bAnimation = true) {
        if (bAnimation) {
            BaseUIAnimation.action.CloseSkillblackBackgroundCenter(SkillMaskBg.gameObject);
        } else {
            SkillMaskBg.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update () {
		
	}
}
