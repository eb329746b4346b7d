using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts a localized text in the Text on the same object when enabled and on RefreshAll.
/// </summary>
public class LocalizedText : MonoBehaviour
{
    public string table = "main";
    public int index;

    static List<LocalizedText> live = new List<LocalizedText> ();

    void OnEnable()
    {
        live.Add (this);
        Refresh ();
    }

    void OnDisable()
    {
        live.Remove (this);
    }

    void OnDestroy()
    {
        live.Remove (this);
    }

    public void Refresh()
    {
        GetComponent<Text> ().text = Localization.GetText (table, index);
    }

    public static void RefreshAll()
    {
        foreach (LocalizedText text in live.ToArray ())
        {
            text.Refresh ();
        }
    }
}
