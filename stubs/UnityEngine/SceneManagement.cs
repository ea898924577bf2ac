// Stand-in for the Unity engine: scenes, loaded from the builders the host registers. Renders nothing; runs scripts frame by frame.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        public AsyncOperation()
        {
            this.allowSceneActivation = true;
        }

        public bool isDone { get; internal set; }

        public bool allowSceneActivation { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int handle;
        readonly string sceneName;

        internal Scene(int handle, string name)
        {
            this.handle = handle;
            this.sceneName = name;
        }

        public string name
        {
            get { return this.sceneName; }
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.handle == b.handle;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a.handle != b.handle;
        }

        public override bool Equals(object other)
        {
            return other is Scene && this == (Scene)other;
        }

        public override int GetHashCode()
        {
            return this.handle;
        }
    }

    public class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return Engine.activeScene;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Engine.HasScene(sceneName))
            {
                // Like Unity, an unknown scene returns null, but this message names only the build
                // settings, while Unity's also mentions an AssetBundle that has not been loaded.
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            AsyncOperation operation = new AsyncOperation { sceneName = sceneName };
            Engine.loads.Add(operation);
            return operation;
        }
    }
}
