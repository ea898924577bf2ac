/*
 * Game phases, from pre-start through play and pause to game over.
 */
namespace SylaVio
{
    public enum GameState
    {
        GamePreStart,
        GamePlay,
        GamePause,
        PreGameOver,
        GameOver
    }
}
