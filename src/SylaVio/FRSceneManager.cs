/*
 * Loads scenes asynchronously in a coroutine on UniRx's MainThreadDispatcher. When loading
 * completes it tells its listener that the old scene was unloaded and then that the new one was
 * loaded, and clears the loading flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;

namespace SylaVio
{
    public class FRSceneManager
    {
        public ReactiveProperty<bool> loadingProperty { get; private set; }

        private SceneListener listener;

        public FRSceneManager(SceneListener listener)
        {
            this.listener = listener;
            // The flag starts true, so observers see loading until the first load finishes.
            loadingProperty = new ReactiveProperty<bool>(true);
        }

        public void LoadScene(string sceneName, bool showLoading)
        {
            // With showLoading false the flag is left as it is, but it is still cleared when
            // loading ends.
            if (showLoading)
                loadingProperty.Value = true;
            MainThreadDispatcher.StartCoroutine(LoadSceneCoroutine(sceneName));
        }

        public void ReloadScene()
        {
            LoadScene(SceneManager.GetActiveScene().name, true);
        }

        private IEnumerator LoadSceneCoroutine(string sceneName)
        {
            string previousScene = SceneManager.GetActiveScene().name;
            AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
            while (!operation.isDone)
                yield return null;

            listener.OnSceneWasUnloaded(previousScene);
            listener.OnSceneWasLoaded(sceneName);
            loadingProperty.Value = false;
        }
    }
}
