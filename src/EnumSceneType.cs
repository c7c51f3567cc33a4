/// <summary>
/// Scene identifiers; None is zero and the rest count up from one.
/// </summary>
public enum EnumSceneType
{
    None = 0,
    MainScene,
    LevelScene,
    GameScene,
}
