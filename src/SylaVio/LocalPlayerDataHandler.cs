/*
 * Reads and writes one string under the key given at construction. Save leaves writing to disk to
 * PlayerPrefs.
 */
using UnityEngine;

namespace SylaVio
{
    public class LocalPlayerDataHandler
    {
        private string key;

        public LocalPlayerDataHandler(string key)
        {
            this.key = key;
        }

        public string Load()
        {
            return PlayerPrefs.GetString(key);
        }

        public void Save(string json)
        {
            PlayerPrefs.SetString(key, json);
        }
    }
}
