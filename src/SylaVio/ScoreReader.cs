/*
 * Read-only access to the current score and the high score.
 */
namespace SylaVio
{
    public interface ScoreReader
    {
        int GetScore();
        int GetHighscore();
    }
}
