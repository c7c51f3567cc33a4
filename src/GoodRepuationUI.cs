/*
 * Reputation popup that closes itself when the player clicks outside it, except while GameScene is
 * the current scene type.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoodRepuationUI : BaseUI {
    public Text iMoney;
    public Image[] star;

    public GameObject Close_Btn;
    public override EnumUIType GetUIType() {
        return EnumUIType.GoodRepuationUI;
    }

    public override void OnStart() {
        InitLanguageFont();
    }

    void Update() {
        if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene) {
            return;
        }
        // TouchChecker resolves the clicked object. A miss, or an object whose name does not
        // contain GoodRepuationUI, closes the popup without animation.
        if (Input.GetMouseButtonDown(0)) {
            GameObject obj = GameControllerStart.Instance.TouchChecker(Input.mousePosition);
            if (obj == null) {
                CloseUI(false);
                return;
            }
            if (obj.name.LastIndexOf("GoodRepuationUI") < 0) {
                CloseUI(false);
            }
        }

    }

    public void InitLanguageFont(){
        

    }

    protected override void OnAwake() {
        base.OnAwake();
    }

    protected override void OnRelease() {
        base.OnRelease();
    }
}
