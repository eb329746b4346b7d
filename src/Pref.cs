/// <summary>
/// A saved value kept in PlayerPrefs under its key.
/// </summary>
public abstract class Pref
{
    public enum MergeType
    {
        Local
    }

    public string key;
}
