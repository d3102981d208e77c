using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

/// <summary>
/// Named entries of any type, saved with the container. A value read back from JSON without its
/// type (a number, an enum name, a vector) is converted to the asked type on first read and kept.
/// </summary>
public class PropertyContainer
{
    static JsonSerializer converter = JsonSerializer.Create(new JsonSerializerSettings {
        Converters = { new Vector3Converter(), new StringEnumConverter() }
    });

    [JsonProperty]
    Dictionary<string, object> properties = new Dictionary<string, object>();

    public T Get<T>(string key)
    {
        return Get<T>(key, default(T));
    }

    public T Get<T>(string key, T defaultValue)
    {
        object value;
        if (!properties.TryGetValue(key, out value) || value == null)
        {
            return defaultValue;
        }
        if (!(value is T))
        {
            value = JToken.FromObject(value, converter).ToObject<T>(converter);
            properties[key] = value;
        }
        return (T)value;
    }

    public void Set(string key, object value)
    {
        properties[key] = value;
    }

    /// <summary>
    /// Adds only when the key is absent; a stored value is kept.
    /// </summary>
    public void AddUnique(string key, object value)
    {
        if (!properties.ContainsKey(key))
        {
            properties.Add(key, value);
        }
    }

    public bool ContainKey(string key)
    {
        return properties.ContainsKey(key);
    }
}
