using System;

/// <summary>
/// The install id, made once and shown in the options' version text.
/// </summary>
public static class Octahedron
{
    public static PrefString id = new PrefString ("octahedron_id", Pref.MergeType.Local, string.Empty);

    public static void Check()
    {
        if (string.IsNullOrEmpty (id.content))
        {
            id.SetValue (Guid.NewGuid ().ToString ());
        }
    }
}
