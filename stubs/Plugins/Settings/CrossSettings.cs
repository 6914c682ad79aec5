// Stands in for the Plugin.Settings library (Xam.Plugins.Settings, not served): app settings kept
// in a file of escaped key=value lines, so they survive a restart. The file is the one the
// environment variable ZALVADEX_SETTINGS_FILE names, else zalvadex-settings.txt in the temp folder;
// it is read and written on each call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);

        void AddOrUpdateValue(string key, string value);

        void Remove(string key);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    internal class FileSettings : ISettings
    {
        private static readonly object Lock = new object();

        private static string FilePath =>
            Environment.GetEnvironmentVariable("ZALVADEX_SETTINGS_FILE") is string path && path.Length > 0
                ? path
                : Path.Combine(Path.GetTempPath(), "zalvadex-settings.txt");

        public string GetValueOrDefault(string key, string defaultValue)
        {
            lock (Lock)
                return Load().TryGetValue(key, out var value) ? value : defaultValue;
        }

        /// <summary>A null value removes the key.</summary>
        public void AddOrUpdateValue(string key, string value)
        {
            lock (Lock)
            {
                var values = Load();
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                Save(values);
            }
        }

        public void Remove(string key)
        {
            lock (Lock)
            {
                var values = Load();
                if (values.Remove(key))
                    Save(values);
            }
        }

        private static Dictionary<string, string> Load()
        {
            if (!File.Exists(FilePath))
                return new Dictionary<string, string>();
            return File.ReadAllLines(FilePath)
                .Select(line => line.Split(new[] { '=' }, 2))
                .Where(parts => parts.Length == 2)
                .ToDictionary(parts => Uri.UnescapeDataString(parts[0]), parts => Uri.UnescapeDataString(parts[1]));
        }

        private static void Save(Dictionary<string, string> values)
        {
            var path = FilePath;
            var folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            File.WriteAllLines(path, values.Select(pair => Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value)));
        }
    }
}
