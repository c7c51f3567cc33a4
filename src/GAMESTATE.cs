/// <summary>
/// Board state; GameLogic runs its per-frame turn only while WAIT.
/// </summary>
public enum GAMESTATE
{
    WAIT,
    OVER
}
