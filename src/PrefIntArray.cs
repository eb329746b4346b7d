/// <summary>
/// A row of ints saved one per key, as key_0, key_1 and so on.
/// </summary>
public class PrefIntArray : Pref
{
    public PrefInt[] prefs;

    public PrefIntArray(string _key, MergeType _type, int _count, int _default)
    {
        key = _key;
        prefs = new PrefInt[_count];
        for (int i = 0; i < _count; i++)
        {
            prefs [i] = new PrefInt (key + "_" + i, _type, _default);
        }
    }
}
