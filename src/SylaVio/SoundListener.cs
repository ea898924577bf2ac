/*
 * Asked to play a sound chosen by its asset type.
 */
namespace SylaVio
{
    public interface SoundListener
    {
        void SoundListenerPlaySound(GameSoundManager.SoundAssetType assetType);
    }
}
