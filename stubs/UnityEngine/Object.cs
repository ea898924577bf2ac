// Stand-in for the Unity engine: Object (names, Instantiate, Destroy, Find, null for destroyed objects) and ScriptableObject. Renders nothing; runs scripts frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        static readonly object Keep = new object();

        int id = Interlocked.Increment(ref lastId);
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return this.objectName; }
            set { this.objectName = value; }
        }

        public override string ToString()
        {
            return this.name + " (" + this.GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return other == null || other is Object ? Same(this, other as Object) : false;
        }

        public override int GetHashCode()
        {
            return this.id;
        }

        static bool Same(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator ==(Object x, Object y)
        {
            return Same(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !Same(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !Same(exists, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, null, null);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj != null)
            {
                Engine.destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject)
            {
                ((GameObject)obj).DestroyNow();
            }
            else if (obj is Component)
            {
                ((Component)obj).DestroyNow(true);
            }
            else if ((object)obj != null)
            {
                obj.destroyed = true;
            }
        }

        /// <summary>
        /// For a child object this moves its whole root to the kept scene; Unity only works on root
        /// objects and logs a warning for a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : (GameObject)target;
            go.transform.root.gameObject.ownScene = Engine.dontDestroyScene;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        /// <summary>
        /// Searches only game objects and their components; Unity can also return other loaded
        /// objects, such as ScriptableObject instances made at runtime.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                found.AddRange(go.components.Where(c => type.IsInstanceOfType(c)));
            }
            return found.ToArray();
        }

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (source == null)
            {
                // A shallow copy, so arrays, lists and nested serializable objects stay shared
                // with the original; Unity's Instantiate gives the copy its own serialized data.
                Object copy = (Object)original.MemberwiseClone();
                copy.id = Interlocked.Increment(ref lastId);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Engine.building++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                foreach (KeyValuePair<object, object> pair in map.ToArray())
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                    }
                }
                clone.name = source.name + "(Clone)";
                if (parent != null)
                {
                    clone.transform.SetParent(parent, worldStays);
                }
                if (position.HasValue)
                {
                    clone.transform.position = position.Value;
                    clone.transform.rotation = rotation.Value;
                }
            }
            finally
            {
                Engine.building--;
            }
            clone.RefreshTree();
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.isActive = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.position = source.transform.position;
            go.transform.localRotation = source.transform.rotation;
            go.transform.localScale = source.transform.lossyScale;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component copy = go.Attach(c.GetType());
                    if (c is Behaviour)
                    {
                        ((Behaviour)copy).isEnabled = ((Behaviour)c).isEnabled;
                    }
                    map[c] = copy;
                }
            }
            foreach (Transform child in source.transform)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
                childCopy.transform.localScale = child.localScale;
            }
            return go;
        }

        static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || engine || f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    object value = CopyValue(f.GetValue(source), f.FieldType, map);
                    if (value != Keep)
                    {
                        f.SetValue(target, value);
                    }
                }
            }
        }

        static object CopyValue(object value, Type type, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null || type.IsValueType || type == typeof(string))
            {
                return value;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array array = (Array)value;
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item = CopyValue(array.GetValue(i), element, map);
                    if (item == Keep)
                    {
                        return Keep;
                    }
                    copy.SetValue(item, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object itemCopy = CopyValue(item, element, map);
                    if (itemCopy == Keep)
                    {
                        return Keep;
                    }
                    copy.Add(itemCopy);
                }
                return copy;
            }
            if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return copy;
            }
            return Keep;
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }
}
