/// <summary>
/// Loads the scene named by the enum and destroys all UI under the root. It records the type, then
/// opens GameSceneUI for GameScene and LevelSceneUI for any other scene.
/// </summary>
public class SceneManager : Singleton<SceneManager>
{
    public void ChangeScene(EnumSceneType sceneType)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneType.ToString());
        Singleton<UIManager>.Instance.CloseAll();
        Singleton<DataManager>.Instance.ChangeSceneType = sceneType;
        if (sceneType == EnumSceneType.GameScene)
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.GameSceneUI);
        }
        else
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.LevelSceneUI);
        }
    }
}
