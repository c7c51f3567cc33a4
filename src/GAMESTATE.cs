public enum GAMESTATE
{
    WAIT,
    SWAP,
    OVER
}
