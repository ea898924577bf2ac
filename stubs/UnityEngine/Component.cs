// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (messages, coroutines, Invoke). Renders nothing; runs scripts frame by frame.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return this.go; }
        }

        public Transform transform
        {
            get { return this.go.transform; }
        }

        public override string name
        {
            get { return this.go.name; }
            set { this.go.name = value; }
        }

        public string tag
        {
            get { return this.go.tag; }
            set { this.go.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return this.go.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return this.go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return this.go.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return this.go.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return this.go.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return this.go.GetComponentsInChildren<T>(includeInactive);
        }

        internal virtual void DestroyNow(bool detach)
        {
            this.destroyed = true;
            Engine.frameUpdates.Remove(this);
            if (detach)
            {
                this.go.components.Remove(this);
            }
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return this.isEnabled; }
            set
            {
                if (value != this.isEnabled)
                {
                    this.isEnabled = value;
                    if (this is MonoBehaviour)
                    {
                        ((MonoBehaviour)this).Refresh();
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return this.isEnabled && this.gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool live;
        internal bool started;

        internal void Refresh()
        {
            if (Engine.building > 0 || this.destroyed)
            {
                return;
            }
            bool active = !this.gameObject.asset && this.gameObject.activeInHierarchy;
            if (active && !this.awoken)
            {
                this.awoken = true;
                Engine.Send(this, "Awake");
            }
            if (this.destroyed)
            {
                return;
            }
            if (active && this.isEnabled && !this.live)
            {
                this.live = true;
                Engine.Send(this, "OnEnable");
            }
            else if (!(active && this.isEnabled) && this.live)
            {
                this.live = false;
                Engine.Send(this, "OnDisable");
            }
            if (!active)
            {
                this.StopAllCoroutines();
            }
        }

        internal override void DestroyNow(bool detach)
        {
            if (this.destroyed)
            {
                return;
            }
            if (this.live)
            {
                this.live = false;
                Engine.Send(this, "OnDisable");
            }
            this.StopAllCoroutines();
            this.CancelInvoke();
            if (this.awoken)
            {
                Engine.Send(this, "OnDestroy");
            }
            Engine.behaviours.Remove(this);
            base.DestroyNow(detach);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return this.Begin(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return this.Begin((IEnumerator)Engine.Send(this, methodName), methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!this.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + this.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine, methodName);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, this))
            {
                routine.Stop();
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => ReferenceEquals(c.owner, this) && c.methodName == methodName).ToArray())
            {
                c.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => ReferenceEquals(c.owner, this)).ToArray())
            {
                c.Stop();
            }
        }

        public void Invoke(string methodName, float time)
        {
            // No error is logged for a name that matches no method, unlike Unity.
            Engine.invokes.Add(new Invocation { target = this, method = methodName, at = Time.now + time });
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(i => ReferenceEquals(i.target, this));
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => ReferenceEquals(i.target, this) && i.method == methodName);
        }
    }
}
