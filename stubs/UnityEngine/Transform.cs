// Stand-in for the Unity engine: Transform (local position, rotation and scale down a parent chain). Renders nothing; runs scripts frame by frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        protected Transform()
        {
            this.localRotation = Quaternion.identity;
            this.localScale = Vector3.one;
        }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; }

        public Vector3 localScale { get; set; }

        public Vector3 position
        {
            get { return this.parentTransform == null ? this.localPosition : this.parentTransform.TransformPoint(this.localPosition); }
            set { this.localPosition = this.parentTransform == null ? value : this.parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return this.parentTransform == null ? this.localRotation : this.parentTransform.rotation * this.localRotation; }
            set { this.localRotation = this.parentTransform == null ? value : Quaternion.Inverse(this.parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return this.rotation.eulerAngles; }
            set { this.rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return this.parentTransform == null ? this.localScale : Vector3.Scale(this.parentTransform.lossyScale, this.localScale); }
        }

        public Transform parent
        {
            get { return this.parentTransform; }
        }

        public Transform root
        {
            get { return this.parentTransform == null ? this : this.parentTransform.root; }
        }

        public int childCount
        {
            get { return this.children.Count; }
        }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, while Unity
        /// throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index)
        {
            return this.children[index];
        }

        /// <summary>
        /// Walks a copy of the child list taken at this call, so children reparented during the
        /// loop are still visited, while Unity's enumerator reads the live list by index.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this.children.ToArray().GetEnumerator();
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 local = this.localPosition + this.localRotation * Vector3.Scale(this.localScale, position);
            return this.parentTransform == null ? local : this.parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 local = this.parentTransform == null ? position : this.parentTransform.InverseTransformPoint(position);
            return Divide(Quaternion.Inverse(this.localRotation) * (local - this.localPosition), this.localScale);
        }

        public void SetParent(Transform parent)
        {
            this.SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 position = this.position;
            Quaternion rotation = this.rotation;
            Vector3 scale = this.lossyScale;
            bool wasActive = this.gameObject.activeInHierarchy;
            this.gameObject.ownScene = this.gameObject.scene;
            this.Link(parent);
            if (worldPositionStays)
            {
                this.position = position;
                this.rotation = rotation;
                this.localScale = parent == null ? scale : Divide(scale, parent.lossyScale);
            }
            if (parent != null && parent.gameObject.asset && !this.gameObject.asset)
            {
                this.gameObject.MarkAsset();
            }
            if (wasActive != this.gameObject.activeInHierarchy)
            {
                this.gameObject.RefreshTree();
            }
        }

        internal void Link(Transform parent)
        {
            if (this.parentTransform != null)
            {
                this.parentTransform.children.Remove(this);
            }
            this.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
        }

        public Transform Find(string name)
        {
            Transform found = this;
            foreach (string part in name.Split('/'))
            {
                found = found.children.Find(child => child.name == part);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        public void LookAt(Transform target)
        {
            this.LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - this.position;
            if (direction != Vector3.zero)
            {
                this.rotation = Quaternion.LookRotation(direction, Vector3.up);
            }
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
        }
    }
}
