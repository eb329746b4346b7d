using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The remote config: a JSON object fetched from the stats host. Until a fetch succeeds every
/// getter returns its default; a failed fetch keeps the last values.
/// </summary>
public static class ServerConfigs
{
    public const string configURL = "https://stats.example/config_hop_android";

    static OnlineConfig config = new OnlineConfig { values = new Dictionary<string, string> () };

    public static string GetString(string _id, string _default)
    {
        return config.GetString (_id, _default);
    }

    public static int GetInt(string _id, int _default)
    {
        return config.GetInt (_id, _default);
    }

    public static bool GetBool(string _id, bool _default)
    {
        return config.GetBool (_id, _default);
    }

    public static void TryConnect()
    {
        WWW www = new WWW (configURL);
        if (www.error == null && !string.IsNullOrEmpty (www.text))
        {
            try
            {
                JsonData data = JsonMapper.ToObject (www.text);
                Dictionary<string, string> values = new Dictionary<string, string> ();
                foreach (string key in data.Keys)
                {
                    values [key] = ToText (data [key]);
                }
                config = new OnlineConfig { original = www.text, values = values, time = Time.time };
            }
            catch (JsonException)
            {
                // Not a JSON object: keep the values we had.
            }
        }
        www.Dispose ();
    }

    // Strings as they are, booleans as "1"/"0" (GetBool reads "0" as false), numbers as written.
    static string ToText(JsonData _value)
    {
        if (_value == null)
        {
            return string.Empty;
        }
        if (_value.IsString)
        {
            return (string)_value;
        }
        if (_value.IsBoolean)
        {
            return (bool)_value ? "1" : "0";
        }
        return _value.ToJson ();
    }
}
