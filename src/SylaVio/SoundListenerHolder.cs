/*
 * Accepts the SoundListener that will receive sound requests.
 */
namespace SylaVio
{
    public interface SoundListenerHolder
    {
        void SetSoundListener(SoundListener listener);
    }
}
