/*
 * Loads the settings of type T once, under a lock, and hands every caller that same object, so
 * edits made through it are seen everywhere and are what Save writes.
 * ObjectCreationHandling.Replace makes lists read from the file replace the constructor's
 * defaults; without it, the six default printers would stay ahead of those read from the file.
 */
namespace PrintServiceV2
{
    using System.IO;

    using Newtonsoft.Json;

    /// <summary>
    /// One shared instance of the settings, loaded from settings.json when it exists, else the defaults.
    /// </summary>
    public class AppSettings<T> where T : new()
    {
        private const string DEFAULT_FILENAME = "settings.json";
        private static readonly object _loadLock = new object();
        private static T _data;

        public static T GetData()
        {
            lock (_loadLock)
            {
                if (_data == null)
                {
                    _data = File.Exists(DEFAULT_FILENAME)
                        ? JsonConvert.DeserializeObject<T>(File.ReadAllText(DEFAULT_FILENAME), new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace })
                        : new T();
                }
                return _data;
            }
        }

        public void Save(string fileName)
        {
            File.WriteAllText(fileName, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }
}
