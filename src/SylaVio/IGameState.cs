/*
 * Sets and reads the current GameState.
 */
namespace SylaVio
{
    public interface IGameState
    {
        void SetState(GameState value);
        GameState GetState();
    }
}
