// Stand-in for the Unity engine: Animator. Renders nothing; runs scripts frame by frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;

        public float normalizedTime { get; internal set; }

        public int shortNameHash
        {
            get { return Animator.StringToHash(this.name); }
        }

        public bool IsName(string name)
        {
            return name == this.name || name == "Base Layer." + this.name;
        }
    }

    public class Animator : Behaviour, IFrameUpdate
    {
        public float speed = 1f;

        [System.NonSerialized]
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [System.NonSerialized]
        private List<string> trueBools = new List<string>();
        [System.NonSerialized]
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        [System.NonSerialized]
        private Dictionary<string, int> ints = new Dictionary<string, int>();
        [System.NonSerialized]
        private HashSet<string> triggers = new HashSet<string>();
        [System.NonSerialized]
        private string state = "idle";
        [System.NonSerialized]
        private float stateTime;

        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)hash;
        }

        public void SetBool(string name, bool value)
        {
            this.bools[name] = value;
            this.trueBools.Remove(name);
            if (value)
            {
                this.trueBools.Add(name);
            }
            // Instead of following a controller graph, the current state is the most recently set
            // true bool, or idle when there is none.
            string current = this.trueBools.Count > 0 ? this.trueBools[this.trueBools.Count - 1] : "idle";
            if (current != this.state)
            {
                this.state = current;
                this.stateTime = 0f;
            }
        }

        public bool GetBool(string name)
        {
            bool value;
            return this.bools.TryGetValue(name, out value) ? value : this.triggers.Contains(name);
        }

        public void SetFloat(string name, float value)
        {
            this.floats[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            this.ints[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            this.ints.TryGetValue(name, out value);
            return value;
        }

        public void SetTrigger(string name)
        {
            // Triggers here persist until ResetTrigger, whereas in Unity a transition consumes
            // them.
            this.triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            this.triggers.Remove(name);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // layerIndex is ignored, and normalizedTime is elapsed seconds times speed rather than
            // Unity's clip-relative fraction.
            return new AnimatorStateInfo { name = this.state, normalizedTime = this.stateTime };
        }

        void IFrameUpdate.FrameUpdate()
        {
            this.stateTime += Time.deltaTime * this.speed;
        }
    }
}
