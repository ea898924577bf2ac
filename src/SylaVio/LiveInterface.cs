/*
 * Raises and lowers lives, reports their count, and reports whether any remain.
 */
namespace SylaVio
{
    public interface LiveInterface
    {
        void IncreaseLive(int value);
        void DecreaseLive(int value);
        bool isAlive();
        int GetLivesAmount();
    }
}
