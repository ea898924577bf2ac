/*
 * Shared registry, created on first use, that maps notification names to observer components.
 * Posting a name sends the Unity message of that same name to each observer's GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SylaVio
{
    public class NotificationCenter
    {
        private static NotificationCenter defaultCenter;
        private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

        public static NotificationCenter DefaultCenter()
        {
            if (defaultCenter == null)
                defaultCenter = new NotificationCenter();
            return defaultCenter;
        }

        public void AddObserver(Component observer, string name)
        {
            if (!observers.ContainsKey(name))
                observers[name] = new List<Component>();
            // An observer added twice under one name is kept only once.
            if (!observers[name].Contains(observer))
                observers[name].Add(observer);
        }

        public void PostNotification(Component sender, string name)
        {
            if (!observers.ContainsKey(name))
                return;
            // Destroyed components compare equal to null under Unity, so they are removed before
            // any message is sent.
            observers[name].RemoveAll(observer => observer == null);
            foreach (Component observer in observers[name].ToArray())
                observer.gameObject.SendMessage(name);
        }
    }
}
