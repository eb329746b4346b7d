using UnityEngine;

/// <summary>
/// Stored as an int, 1 for true and 0 for false.
/// </summary>
public class PrefBool : Pref
{
    bool defaultValue;

    public bool content
    {
        get { return PlayerPrefs.GetInt (key, defaultValue ? 1 : 0) != 0; }
    }

    public PrefBool(string _key, MergeType _type, bool _default, bool preload = false)
    {
        key = _key;
        defaultValue = _default;
    }

    public void SetValue(bool _value)
    {
        PlayerPrefs.SetInt (key, _value ? 1 : 0);
    }
}
