/*
 * Converts a T to JSON and back through a LocalPlayerDataHandler. LoadData returns null when the
 * stored string is null or empty, which leaves callers to create fresh data.
 */
using Newtonsoft.Json;

namespace SylaVio
{
    public class PlayerDataManager<T> where T : PlayerDataObjectBase
    {
        private LocalPlayerDataHandler handler;

        public PlayerDataManager(LocalPlayerDataHandler handler)
        {
            this.handler = handler;
        }

        public T LoadData()
        {
            string json = handler.Load();
            if (string.IsNullOrEmpty(json))
                return null;
            return JsonConvert.DeserializeObject<T>(json);
        }

        public void SaveData(T data)
        {
            handler.Save(JsonConvert.SerializeObject(data));
        }
    }
}
