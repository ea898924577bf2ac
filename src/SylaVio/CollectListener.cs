/*
 * Told which GameObject was collected.
 */
using UnityEngine;

namespace SylaVio
{
    public interface CollectListener
    {
        void OnObjectWasCollected(GameObject gameObject);
    }
}
