/*
 * Keeps a score that can be reset, raised or lowered, and a high score to compare it with or set
 * it from.
 */
namespace SylaVio
{
    public interface ScoreHandler
    {
        void ResetScore();
        void AddScore(int value);
        int GetScore();
        bool isHighScore();
        void SetHighscore(int value);
        void SetCurrentScoreAsHighScore();
        int GetHighscore();
        void ReduceScore(int value);
    }
}
