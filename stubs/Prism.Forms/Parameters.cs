// Stand-in for Prism.Common.IParameters / ParametersBase and Prism.Navigation's INavigationParameters /
// NavigationParameters (Prism.Forms 8): an ordered list of key/value pairs handed between pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Prism.Common;

namespace Prism.Common
{
    public interface IParameters : IEnumerable<KeyValuePair<string, object>>
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        int Count { get; }
        IEnumerable<string> Keys { get; }
        /// <summary>The value of the first entry with this key, or null.</summary>
        object this[string key] { get; }
        T GetValue<T>(string key);
        bool TryGetValue<T>(string key, out T value);
    }

    public abstract class ParametersBase : IParameters
    {
        readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        public int Count => _entries.Count;

        public IEnumerable<string> Keys => _entries.Select(e => e.Key);

        public object this[string key] => _entries.FirstOrDefault(e => e.Key == key).Value;

        /// <summary>The value converted to T; default(T) when the key is missing.</summary>
        public T GetValue<T>(string key) => TryGetValue(key, out T value) ? value : default;

        public bool TryGetValue<T>(string key, out T value)
        {
            value = default;
            if (!ContainsKey(key))
                return false;
            var raw = this[key];
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (raw == null || raw is T)
                value = (T)raw;
            else if (type.IsEnum)
                value = (T)(raw is string text ? Enum.Parse(type, text) : Enum.ToObject(type, raw));
            else
                value = (T)Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
            return true;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Prism.Navigation
{
    public interface INavigationParameters : IParameters
    {
    }

    /// <summary>
    /// Only the parameterless constructor exists in this stub; Prism's NavigationParameters also
    /// has one that parses a query string into entries.
    /// </summary>
    public class NavigationParameters : ParametersBase, INavigationParameters
    {
    }
}
