/*
 * Pauses and resumes the implementing object.
 */
namespace SylaVio
{
    public interface Pausable
    {
        void SetPause();
        void SetUnpause();
    }
}
