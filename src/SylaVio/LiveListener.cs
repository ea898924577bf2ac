/*
 * Told the new number of lives after it changes.
 */
namespace SylaVio
{
    public interface LiveListener
    {
        void LiveAmountWasChanged(int value);
    }
}
