/*
 * Scene-level UI for the game screen: on start it opens GamePanelUI and clears the DataManager
 * flag bGameingOpenUI, and Stop returns to the level scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏
/// </summary>
public class GameSceneUI : BaseUI
{

    public Button DebugBtn;
    public Text DebugText;
    public GameObject cow;
    public GameObject Level_Parent;
    public GameObject SpriteTmp;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.GameSceneUI;
    }

    void Start()
    {

        Singleton<UIManager>.Instance.OpenUI(EnumUIType.GamePanelUI);
        Singleton<DataManager>.Instance.bGameingOpenUI = false;
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    /// <summary>
    /// Its listener-style signature ignores all three arguments, and any call switches to
    /// LevelScene.
    /// </summary>
    void Stop(GameObject _listener, object _args, params object[] _params)
    {
        Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.LevelScene);
    }


    public void Debug()
    {
    }

}
