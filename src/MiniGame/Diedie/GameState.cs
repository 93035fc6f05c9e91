/*
 * Declares the Diedie game's three states: Gaming, WaitClearStart and GameEnd.
 */
namespace MiniGame.Diedie
{
    /// <summary>
    /// 游戏状态
    /// </summary>
    public enum GameState
    {
        Gaming,
        WaitClearStart,
        GameEnd
    }
}
