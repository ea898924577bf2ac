/*
 * Told the new score each time it changes.
 */
namespace SylaVio
{
    public interface ScoreListener
    {
        void ScoreWasUpdated(int value);
    }
}
