/*
 * Holds a fixed table of boolean prefs by name, read and written through PlayerPrefs; Save flushes
 * PlayerPrefs to storage.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The named settings and flags read by key across the game.
/// </summary>
public static class SaveCentral
{
    static Dictionary<string, Pref> prefs = new Dictionary<string, Pref>
    {
        { "doTutorial", new PrefBool ("doTutorial", Pref.MergeType.Local, true) },
        { "options_sound", new PrefBool ("options_sound", Pref.MergeType.Local, true) },
        { "options_music", new PrefBool ("options_music", Pref.MergeType.Local, true) },
        { "options_notifs", new PrefBool ("options_notifs", Pref.MergeType.Local, true) },
        { "options_connect", new PrefBool ("options_connect", Pref.MergeType.Local, false) },
        { "treasure_prize", new PrefBool ("treasure_prize", Pref.MergeType.Local, false) },
        { "deer_prize", new PrefBool ("deer_prize", Pref.MergeType.Local, false) },
    };

    public static Pref GetPref(string _key)
    {
        // An unknown key throws KeyNotFoundException from the dictionary indexer.
        return prefs [_key];
    }

    public static bool GetBool(string _key)
    {
        // The as cast gives null for an entry that is not a PrefBool, and .content then throws;
        // every entry in the table is a PrefBool.
        return (prefs [_key] as PrefBool).content;
    }

    public static void SetBool(string _key, bool _value)
    {
        (prefs [_key] as PrefBool).SetValue (_value);
    }

    public static void Save()
    {
        // Writes all pending PlayerPrefs changes, not only the keys in this table.
        PlayerPrefs.Save ();
    }
}
