// Stand-in for the Unity engine: UnityEvent and UnityAction. Renders nothing; runs scripts frame by frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        internal List<Delegate> calls = new List<Delegate>();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            this.calls.Add(call);
        }

        /// <summary>
        /// Calls only listeners added through AddListener here; Unity's Invoke also runs the
        /// persistent listeners set in the Inspector.
        /// </summary>
        public void Invoke()
        {
            foreach (UnityAction call in this.calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            this.calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in this.calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
