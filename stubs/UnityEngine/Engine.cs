// Stand-in for the Unity engine: the frame loop, scenes and registries the host drives. Renders nothing; runs scripts frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal interface IFrameUpdate
    {
        void FrameUpdate();
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Component> frameUpdates = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<GameObject> assets = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
        static readonly List<Action> posts = new List<Action>();
        internal static readonly Scene dontDestroyScene = new Scene(-1, "DontDestroyOnLoad");
        internal static Scene activeScene;
        internal static int building;
        static int sceneCount;

        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterResource(string path, Object asset)
        {
            resources[path] = asset;
        }

        internal static bool HasScene(string name)
        {
            return scenes.ContainsKey(name);
        }

        public static GameObject Asset(GameObject go)
        {
            assets.Add(go);
            go.MarkAsset();
            return go;
        }

        public static void Post(Action a)
        {
            lock (posts)
            {
                posts.Add(a);
            }
        }

        public static void LoadScene(string name)
        {
            if (!HasScene(name))
            {
                throw new ArgumentException("no scene " + name);
            }
            // The scene is built at once, inside this call, whereas Unity's SceneManager.LoadScene
            // finishes loading in the next frame.
            ApplyLoad(name);
        }

        internal static void ApplyLoad(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && go.scene != dontDestroyScene)
                {
                    go.DestroyNow();
                }
            }
            activeScene = new Scene(++sceneCount, name);
            building++;
            try
            {
                scenes[name]();
            }
            finally
            {
                building--;
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                b.Refresh();
            }
        }

        public static void Run(float seconds, float dt = 1f / 30f)
        {
            int frames = (int)Math.Round(seconds / dt);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Step(dt);
            }
        }

        public static void Step(float dt)
        {
            Time.Advance(dt);
            Input.NextFrame();
            Action[] actions;
            lock (posts)
            {
                actions = posts.ToArray();
                posts.Clear();
            }
            foreach (Action a in actions)
            {
                Guard(a);
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    IEnumerator routine = Send(b, "Start") as IEnumerator;
                    if (routine != null && b.live)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }
            // FixedUpdate runs exactly once per step with the same dt, unlike Unity, which runs it
            // zero or more times a frame on its fixed timestep.
            Tick("FixedUpdate");
            Tick("Update");
            foreach (Component c in frameUpdates.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (!c.destroyed && !c.gameObject.asset && c.gameObject.activeInHierarchy && (b == null || b.enabled))
                {
                    Guard(((IFrameUpdate)c).FrameUpdate);
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.frame != Time.frameCount && c.Ready())
                {
                    c.Step();
                }
            }
            foreach (Invocation i in invokes.ToArray())
            {
                if (Due(i.at) && invokes.Remove(i) && !i.target.destroyed)
                {
                    Send(i.target, i.method);
                }
            }
            Tick("LateUpdate");
            KeyValuePair<Object, double>[] due;
            while ((due = destroys.Where(d => Due(d.Value)).ToArray()).Length > 0)
            {
                destroys.RemoveAll(d => Due(d.Value));
                foreach (KeyValuePair<Object, double> d in due)
                {
                    Object.DestroyNow(d.Key);
                }
            }
            while (loads.Count > 0 && loads[0].allowSceneActivation)
            {
                AsyncOperation op = loads[0];
                loads.RemoveAt(0);
                ApplyLoad(op.sceneName);
                op.isDone = true;
            }
        }

        public static void Pause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        internal static void Quit()
        {
            Broadcast("OnApplicationQuit");
            QuitRequested = true;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.Concat(assets).ToArray())
            {
                go.MarkDestroyed();
            }
            foreach (Object o in resources.Values)
            {
                o.destroyed = true;
            }
            objects.Clear();
            assets.Clear();
            behaviours.Clear();
            frameUpdates.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            loads.Clear();
            resources.Clear();
            scenes.Clear();
            lock (posts)
            {
                posts.Clear();
            }
            activeScene = new Scene();
            building = 0;
            Time.Reset();
            Input.Reset();
            QuitRequested = false;
        }

        internal static bool Due(double at)
        {
            return at <= Time.now + 1e-5;
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(go => go.activeInHierarchy).ToArray();
        }

        static void Tick(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live && b.started)
                {
                    Send(b, message);
                }
            }
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live)
                {
                    Send(b, message, args);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            Tuple<Type, string, int> key = Tuple.Create(type, name, parameters);
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                methods[key] = found;
            }
            return found;
        }

        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo method = FindMethod(b.GetType(), message, args.Length);
            if (method == null && args.Length > 0)
            {
                method = FindMethod(b.GetType(), message, 0);
                args = new object[0];
            }
            return method == null ? null : Call(method, b, args);
        }

        internal static object Call(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                LogException(e);
            }
            return null;
        }

        internal static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>
        /// Exceptions are printed to standard output as type, message and first stack line only,
        /// not sent to a Unity log.
        /// </summary>
        internal static void LogException(Exception e)
        {
            string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Console.WriteLine(e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " (" + at + ")" : ""));
        }
    }

    internal class Invocation
    {
        internal MonoBehaviour target;
        internal string method;
        internal double at;
    }
}
