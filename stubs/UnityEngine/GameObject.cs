// Stand-in for the Unity engine: GameObject (components, activation, messages, Find). Renders nothing; runs scripts frame by frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isActive = true;
        internal bool asset;
        internal Scene ownScene;
        readonly Transform t;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            this.tag = "Untagged";
            this.ownScene = Engine.activeScene;
            this.t = (Transform)this.Attach(typeof(Transform));
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return this.t; }
        }

        public string tag { get; set; }

        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for other
        /// values.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return this.isActive; }
        }

        public bool activeInHierarchy
        {
            get { return this.isActive && (this.t.parent == null || this.t.parent.gameObject.activeInHierarchy); }
        }

        public Scene scene
        {
            get { return this.t.root.gameObject.ownScene; }
        }

        public void SetActive(bool value)
        {
            if (value != this.isActive)
            {
                this.isActive = value;
                this.RefreshTree();
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type of each RequireComponent is added here; Unity also adds the
                // second and third types the attribute can name.
                if (this.GetComponent(required.m_Type0) == null)
                {
                    this.AddComponent(required.m_Type0);
                }
            }
            Component c = this.Attach(componentType);
            if (c is MonoBehaviour)
            {
                ((MonoBehaviour)c).Refresh();
            }
            return c;
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            this.components.Add(c);
            if (c is MonoBehaviour)
            {
                Engine.behaviours.Add((MonoBehaviour)c);
            }
            if (c is IFrameUpdate)
            {
                Engine.frameUpdates.Add(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return this.components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return this.components.FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return this.components.OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return this.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return this.Tree().Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToArray();
        }

        public void SendMessage(string methodName)
        {
            this.Send(methodName, new object[0], SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            this.Send(methodName, new object[] { value }, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            this.Send(methodName, new object[] { value }, options);
        }

        void Send(string methodName, object[] args, SendMessageOptions options)
        {
            bool received = false;
            // Messages go to every MonoBehaviour here even when the object is inactive; Unity does
            // not send messages to inactive objects.
            foreach (MonoBehaviour b in this.components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo method = Engine.FindMethod(b.GetType(), methodName, args.Length);
                object[] values = args;
                if (method != null && args.Length == 1)
                {
                    Type type = method.GetParameters()[0].ParameterType;
                    if (args[0] is IConvertible && type.IsPrimitive && !type.IsInstanceOfType(args[0]))
                    {
                        values = new object[] { Convert.ChangeType(args[0], type) };
                    }
                    else if (args[0] == null ? type.IsValueType : !type.IsInstanceOfType(args[0]))
                    {
                        method = null;
                    }
                }
                if (method == null && args.Length > 0)
                {
                    method = Engine.FindMethod(b.GetType(), methodName, 0);
                    values = new object[0];
                }
                if (method != null)
                {
                    received = true;
                    Engine.Call(method, b, values);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            return Engine.objects.FirstOrDefault(go => go.activeInHierarchy && Matches(go.transform, parts));
        }

        static bool Matches(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (i == 0 && parts[0].Length == 0)
                {
                    return t == null;
                }
                if (t == null || t.gameObject.name != parts[i])
                {
                    return false;
                }
                t = t.parent;
            }
            return true;
        }

        internal List<GameObject> Tree()
        {
            List<GameObject> tree = new List<GameObject> { this };
            foreach (Transform child in this.t)
            {
                tree.AddRange(child.gameObject.Tree());
            }
            return tree;
        }

        internal void RefreshTree()
        {
            foreach (GameObject go in this.Tree())
            {
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    b.Refresh();
                }
            }
        }

        internal void MarkAsset()
        {
            foreach (GameObject go in this.Tree())
            {
                go.asset = true;
                Engine.objects.Remove(go);
            }
        }

        internal void DestroyNow()
        {
            if (this.destroyed)
            {
                return;
            }
            List<GameObject> tree = this.Tree();
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    c.DestroyNow(false);
                }
            }
            this.t.Link(null);
            foreach (GameObject go in tree)
            {
                go.destroyed = true;
                Engine.objects.Remove(go);
            }
        }

        internal void MarkDestroyed()
        {
            foreach (GameObject go in this.Tree())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
        }
    }
}
