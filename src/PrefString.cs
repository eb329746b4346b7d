/*
 * Saves a string in PlayerPrefs under its key; content is read on every access and gives the
 * default while the key is unset.
 */
using UnityEngine;

public class PrefString : Pref
{
    string defaultValue;

    public string content
    {
        get { return PlayerPrefs.GetString (key, defaultValue); }
    }

    public PrefString(string _key, MergeType _type, string _default, bool preload = false)
    {
        key = _key;
        defaultValue = _default;
    }

    public void SetValue(string _value)
    {
        PlayerPrefs.SetString (key, _value);
    }
}
