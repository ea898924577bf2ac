/*
 * Finds the active scene MonoBehaviours that implement T by filtering every MonoBehaviour in the
 * scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SylaVio
{
    public static class InterfaceHelper
    {
        public static List<T> FindObjects<T>()
        {
            return Object.FindObjectsOfType<MonoBehaviour>().OfType<T>().ToList();
        }
    }
}
