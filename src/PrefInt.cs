using UnityEngine;

public class PrefInt : Pref
{
    int defaultValue;

    // Read from PlayerPrefs each time, so a fresh prefs file is seen at once.
    public int content
    {
        get { return PlayerPrefs.GetInt (key, defaultValue); }
    }

    public PrefInt(string _key, MergeType _type, int _default, bool preload = false)
    {
        key = _key;
        defaultValue = _default;
    }

    public void SetValue(int _value)
    {
        PlayerPrefs.SetInt (key, _value);
    }
}
