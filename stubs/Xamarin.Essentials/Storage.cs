// Stand-in for Xamarin.Essentials' Preferences, SecureStorage and FileSystem: files in the data folder
// named by the environment variable ESOCIAL_DADOS (default ~/.esocial), read on each use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("ESOCIAL_DADOS");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".esocial");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }

    /// <summary>A key/value file in the data folder, one escaped "key=value" a line.</summary>
    internal static class KeyValueFile
    {
        static readonly object gate = new object();

        public static string Read(string file, string key)
        {
            lock (gate)
                return Load(file).TryGetValue(key, out var value) ? value : null;
        }

        /// <summary>A null value removes the key.</summary>
        public static void Write(string file, string key, string value)
        {
            lock (gate)
            {
                var values = Load(file);
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                File.WriteAllLines(Path.Combine(FileSystem.AppDataDirectory, file),
                    values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
            }
        }

        static Dictionary<string, string> Load(string file)
        {
            var values = new Dictionary<string, string>();
            var path = Path.Combine(FileSystem.AppDataDirectory, file);
            if (File.Exists(path))
                foreach (var line in File.ReadAllLines(path))
                {
                    var at = line.IndexOf('=');
                    if (at > 0)
                        values[Uri.UnescapeDataString(line.Substring(0, at))] = Uri.UnescapeDataString(line.Substring(at + 1));
                }
            return values;
        }
    }

    public static class Preferences
    {
        const string file = "preferences.txt";

        public static string Get(string key, string defaultValue) => KeyValueFile.Read(file, key) ?? defaultValue;

        public static bool Get(string key, bool defaultValue) =>
            bool.TryParse(KeyValueFile.Read(file, key), out var value) ? value : defaultValue;

        public static void Set(string key, string value) => KeyValueFile.Write(file, key, value);

        public static void Set(string key, bool value) => KeyValueFile.Write(file, key, value.ToString());
    }

    /// <summary>
    /// This stub keeps SecureStorage values as plain escaped text in securestorage.txt under the
    /// data folder. Xamarin.Essentials instead encrypts them with the platform keystore or
    /// keychain.
    /// </summary>
    public static class SecureStorage
    {
        const string file = "securestorage.txt";

        /// <summary>Null when the key was never written.</summary>
        public static Task<string> GetAsync(string key) => Task.FromResult(KeyValueFile.Read(file, key));

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            KeyValueFile.Write(file, key, value);
            return Task.CompletedTask;
        }
    }
}
