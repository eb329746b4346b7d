using System.Collections.Generic;

/// <summary>
/// Named prefs under one key; the owner fills prefs, each child keyed as key_name.
/// </summary>
public class PrefGroup : Pref
{
    public Dictionary<string, Pref> prefs = new Dictionary<string, Pref> ();

    public PrefGroup(string _key, MergeType _type)
    {
        key = _key;
    }
}
