/*
 * Told the names of the scenes that were unloaded and loaded.
 */
namespace SylaVio
{
    public interface SceneListener
    {
        void OnSceneWasLoaded(string sceneName);
        void OnSceneWasUnloaded(string sceneName);
    }
}
