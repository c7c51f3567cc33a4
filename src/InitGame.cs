/*
 * Boots the game from one object kept across scene loads. It attaches the global controllers,
 * whose Awake methods publish their static instances at once. It then touches the data and user
 * singletons and loads MainScene.
 */
using UnityEngine;

/// <summary>
/// 启动: the managers, the tables and the saved profile, then the first scene.
/// </summary>
public class InitGame : MonoBehaviour
{
    /// <summary>
    /// Read by UIManager.ClassName to swap the gold shop for the China shop.
    /// </summary>
    public static bool isChina;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        gameObject.AddComponent<SoundController>();
        gameObject.AddComponent<MusicController>();
        gameObject.AddComponent<BaseUIAnimation>();
        gameObject.AddComponent<FaceBookApi>();
        gameObject.AddComponent<GameControllerStart>();
        gameObject.AddComponent<YunBuAD>();
        gameObject.AddComponent<LorroFenAD>();
        gameObject.AddComponent<PayManager>();
    }

    private void Start()
    {
        Debug.Log("InitGame: " + Singleton<DataManager>.Instance.dDataLevelSelect.Count + " levels, passed "
            + Singleton<UserManager>.Instance.iNowPassLevelID);
        Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.MainScene);
    }
}
