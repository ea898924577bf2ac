// Stand-in for the Unity engine: Resources, answering with what the host registered. Renders nothing; runs scripts frame by frame.
namespace UnityEngine
{
    public class Resources
    {
        public static Object Load(string path)
        {
            Object asset;
            Engine.resources.TryGetValue(path, out asset);
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            if (asset is GameObject && typeof(Component).IsAssignableFrom(typeof(T)))
            {
                return ((GameObject)asset).GetComponent<T>();
            }
            return asset as T;
        }
    }
}
