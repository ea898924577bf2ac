/*
 * Searches a transform and all its descendants breadth-first for the first one with a matching
 * name, so the parent itself and shallower matches win; it returns null when none match.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SylaVio
{
    public static class TransformDeepChildExtension
    {
        public static Transform FindDeepChild(this Transform parent, string name)
        {
            Queue<Transform> queue = new Queue<Transform>();
            queue.Enqueue(parent);
            while (queue.Count > 0)
            {
                Transform current = queue.Dequeue();
                if (current.name == name)
                    return current;
                for (int i = 0; i < current.childCount; i++)
                    queue.Enqueue(current.GetChild(i));
            }
            return null;
        }
    }
}
