/*
 * Stand-in for Plugin.Settings (Xam.Plugins.Settings): key/value settings kept as JSON files in
 * the app's local storage, one file per file name.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Only get and set are declared here; the plugin's ISettings also has Remove, Clear and
    /// Contains.
    /// </summary>
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue, string fileName = null);
        bool AddOrUpdateValue<T>(string key, T value, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    class FileSettings : ISettings
    {
        readonly object _lock = new object();

        static string GetPath(string fileName) =>
            Path.Combine(PCLStorage.FileSystem.Current.LocalStorage.Path, fileName ?? "Settings.json");

        static Dictionary<string, JToken> Read(string path) =>
            File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(path)) ?? new Dictionary<string, JToken>()
                : new Dictionary<string, JToken>();

        public T GetValueOrDefault<T>(string key, T defaultValue, string fileName = null)
        {
            lock (_lock)
            {
                return Read(GetPath(fileName)).TryGetValue(key, out var value) ? value.ToObject<T>() : defaultValue;
            }
        }

        public bool AddOrUpdateValue<T>(string key, T value, string fileName = null)
        {
            lock (_lock)
            {
                var path = GetPath(fileName);
                var values = Read(path);
                values[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                File.WriteAllText(path, JsonConvert.SerializeObject(values, Formatting.Indented));
                return true;
            }
        }
    }
}
