using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Texts from Resources/localization.json: language code, then table, then index ("<i>p" for the
/// plural). Whatever the chosen language lacks is taken from English.
/// </summary>
public static class Localization
{
    // -1 until a language is chosen (Options.Initialize picks one from the system language).
    public static PrefInt language_option = new PrefInt ("language_option", Pref.MergeType.Local, -1);

    // Index order of the options' languages; only the first two have their own texts.
    static readonly string[] codes = { "en", "pt", "en", "en", "en", "en" };

    static Dictionary<string, Dictionary<string, string>> english;
    static Dictionary<string, Dictionary<string, string>> chosen;

    public static void Initialize()
    {
        TextAsset asset = Resources.Load<TextAsset> ("localization");
        var all = JsonMapper.ToObject<Dictionary<string, Dictionary<string, Dictionary<string, string>>>> (asset.text);
        int option = language_option.content;
        string code = option >= 0 && option < codes.Length ? codes [option] : "en";
        english = all ["en"];
        chosen = all.ContainsKey (code) ? all [code] : english;
    }

    public static string GetText(int _index, bool _plural = false)
    {
        return GetText ("main", _index, _plural);
    }

    public static string GetText(string _table, int _index, bool _plural = false)
    {
        if (english == null)
        {
            Initialize ();
        }
        string text;
        // A missing plural falls back to the singular.
        if (_plural && Find (_table, _index + "p", out text))
        {
            return text;
        }
        if (Find (_table, _index.ToString (), out text))
        {
            return text;
        }
        return string.Empty;
    }

    static bool Find(string _table, string _key, out string _text)
    {
        Dictionary<string, string> table;
        if (chosen.TryGetValue (_table, out table) && table.TryGetValue (_key, out _text))
        {
            return true;
        }
        _text = null;
        return english.TryGetValue (_table, out table) && table.TryGetValue (_key, out _text);
    }
}
