/*
 * Drives the options screen: the static preferences loaded by Initialize are flipped by button
 * handlers, which save the change, apply audio volume or localization, and then call Refresh to
 * recolor the toggles and show or hide rows. Initialize has to run before any instance is enabled,
 * because the Refresh in OnEnable reads those static prefs. Enabling an instance makes it the
 * static instance. Escape exits through Interface when its BackButton check passes. Tapping the
 * version text switches it to a diagnostic string and counts down a debug counter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour
{
    public const string platonicStore = "https://play.google.com/store/apps/developer?id=Example+Studio";

    public OptionsTiraja [] languagesT;
    public OptionsTiraja soundT;
    public OptionsTiraja musicT;
    public OptionsTiraja connectedT;
    public OptionsTiraja restoresT;
    public OptionsTiraja creditsT;
    public OptionsTiraja notifsT;
    public OptionsTiraja consentT;
    public OptionsTiraja rankAchievements;
    public GameObject consentTGO;
    public Text versionText;

    /// <summary>
    /// These are static so Initialize can load them before any options screen exists; every handler
    /// and Refresh reads them.
    /// </summary>
    public static PrefInt language;
    public static PrefBool sound, music, connect, notifications;

    public static Options instance;
    public GameObject [] buttons;
    /// <summary>
    /// Index of the single entry in buttons that Refresh leaves active: 1 when GCenter.auto3_ is
    /// set, otherwise 0.
    /// </summary>
    static int buttonRot = -1;
    public GameObject [] googlePlayIcons;

    void Update()
    {
        if (Input.GetKeyDown (KeyCode.Escape) && Interface.instance.BackButton ())
        {
            Back ();
        }
    }

    void OnEnable()
    {
        instance = this;
        Refresh ();
    }

    public void Back()
    {
        Interface.instance.ExitOptions ();
    }

    string ControlString()
    {
        // The prefix is a lowercase "v" while noadsDebug is above zero, so a count of 3 shows "v"
        // and 0 or below shows "V". Empty ids are shown as the "??" and "???" placeholders.
        string a = (Purchases.noadsDebug <= 0 ? "V" : "v") + Application.version + " | ";
        if (string.IsNullOrEmpty (Octahedron.id.content))
        {
            a += "??\n";
        }
        else
        {
            a = a + Octahedron.id.content + "\n";
        }
        if (string.IsNullOrEmpty (GCenter.id))
        {
            a += "???\n";
        }
        else
        {
            a = a + GCenter.id + "\n";
        }
        a = a + Identifier.unique + "\n";
        return a;
    }

    /// <summary>
    /// Reapplies both volumes from the stored prefs as full (1) or muted (0).
    /// </summary>
    public static void RecheckAfter()
    {
        MelvovexAudio.musicVolume = music.content ? 1 : 0;
        MelvovexAudio.sfxVolume = sound.content ? 1 : 0;
    }

    public static void Initialize()
    {
        language = Localization.language_option;

        // A negative stored language means none was chosen yet; a Portuguese system language gets
        // 1 and any other language gets 0.
        if (language.content < 0)
        {
            language.SetValue (Application.systemLanguage == SystemLanguage.Portuguese ? 1 : 0);
        }
            
        // Each key must hold a PrefBool; otherwise "as" yields null and reading content in the
        // volume lines below throws.
        sound = SaveCentral.GetPref ("options_sound") as PrefBool;
        music = SaveCentral.GetPref ("options_music") as PrefBool;
        connect = SaveCentral.GetPref ("options_connect") as PrefBool;
        notifications = SaveCentral.GetPref ("options_notifs") as PrefBool;

        MelvovexAudio.sfxVolume = sound.content ? 1 : 0;
        MelvovexAudio.musicVolume = music.content ? 1 : 0;
    }

    public void Language(int _language)
    {
        MelvovexAudio.WEvent ("button_positive");

        language.SetValue (_language);
        // Localization is rebuilt before RefreshAll so every visible text reads the new language,
        // then Refresh moves the highlight.
        Localization.Initialize ();
        LocalizedText.RefreshAll ();
        Refresh ();
    }

    int nextLanguage;
    public void ChangeLanguage(int next)
    {
        MelvovexAudio.WEvent ("button_positive");
        // Cycles through six language values. A negative remainder becomes 5: content 0 with next
        // -1 gives -1, which becomes 5, while content 5 with next 1 gives 0.
        nextLanguage = (language.content + next) % 6;
        if (nextLanguage < 0)
            nextLanguage = 5;
        language.SetValue (nextLanguage);
        Localization.Initialize ();
        LocalizedText.RefreshAll ();
        Refresh ();
    }

    public void Sound()
    {
        sound.SetValue (!sound.content);
        MelvovexAudio.sfxVolume = sound.content ? 1 : 0;
        MelvovexAudio.WEvent ("button_positive");
        Refresh ();
    }

    public void Music()
    {
        music.SetValue (!music.content);
        MelvovexAudio.musicVolume = music.content ? 1 : 0;
        MelvovexAudio.WEvent ("button_positive");
        Refresh ();
    }

    public void Notifs()
    {
        notifications.SetValue (!notifications.content);
        MelvovexAudio.WEvent ("button_positive");
        // The flipped pref is stored before CheckNotif runs, so the check sees the new setting.
        NotifHH.CheckNotif (true);
        Refresh ();
    }

    public void Consent()
    {
        MelvovexAudio.WEvent ("button_positive");
        // Refresh is registered as the end callback so the consent toggle recolors once the dialog
        // closes; OnDestroy clears it so a destroyed screen is not called back.
        Belnoren.Consent.onEnded = Refresh;
        Belnoren.BelnorenBeacon.instance.ShowConsent ();
    }

    public void OnDestroy()
    {
        Belnoren.Consent.onEnded = null;
    }

    public void Rate()
    {
        MelvovexAudio.WEvent ("button_positive");
        Interface.instance.EnterRateFromOptions ();
    }

    public void MoreGames()
    {
        MelvovexAudio.WEvent ("button_positive");
        // The server config value takes precedence, and the constant is only the fallback.
        Application.OpenURL (ServerConfigs.GetString ("platonicStore", platonicStore));
    }

    public void Store()
    {
        MelvovexAudio.WEvent ("button_positive");
        // The int overload of Random.Range excludes its upper bound, so a count of 3 opens one of
        // fimoURL0, fimoURL1 or fimoURL2.
        int count = ServerConfigs.GetInt ("fimoCount", 0);

        int index = UnityEngine.Random.Range (0, count);
        String fimoURL = ServerConfigs.GetString ("fimoURL" + index, string.Empty);
        Application.OpenURL (fimoURL);
    }

    public void GCenterButton()
    {
        MelvovexAudio.WEvent("button_positive");

        // connect stores the state being switched to, the opposite of the current login, before
        // Toggle flips it; the veil is shown only when starting a login.
        connect.SetValue (!GCenter.logged);

        if (!GCenter.logged)
            Interface.instance.flash.ShareVeil (true);
        GCenter.Toggle ();
        Refresh ();
    }

    public void Restoress()
    {
        {
            MelvovexAudio.WEvent ("button_positive");
            Purchases.instance.RestorePurchases();
        }
    }

    public void Credits()
    {
        Interface.instance.CreditsFromOptions ();
    }

    bool onVersion = false;
    public void ClickVersion()
    {
        // Each tap lowers noadsDebug by one. Reaching exactly 0 reloads the interstitial, and
        // reaching -10 resets the counter to 10, so from 1 the counter runs 0, -1 … -9 and then
        // back to 10.
        onVersion = true;
        Refresh ();
        Purchases.noadsDebug--;
        if (Purchases.noadsDebug == 0)
            Publi.ReloadInterstitial ();
        if (Purchases.noadsDebug <= -10)
            Purchases.noadsDebug = 10;
    }

    public void Ranking()
    {
        Interface.instance.ShowRanking ();
    }
    public void Achievements()
    {
        GCenter.ShowAchievements ();
    }

    public void Refresh()
    {
        versionText.text = onVersion ? ControlString () : "v" + Application.version;

        // should is always false, so this deactivates the restore toggle whenever its parent is
        // active.
        bool should = false;
        if (restoresT.transform.parent.gameObject.activeSelf != should)
            restoresT.transform.gameObject.SetActive (should);

        if (language.content < 0)
        {
            language.SetValue (Application.systemLanguage == SystemLanguage.Portuguese ? 1 : 0);
        }

        // A toggle's index equals its language value, so only the entry for the current language
        // is highlighted.
        for (int i = 0; i < languagesT.Length; i++)
        {
            languagesT [i].SetMode (language.content == i);
        }
        soundT.SetMode (sound.content);
        musicT.SetMode (music.content);

        consentT.SetMode (Belnoren.Legal.consented);
        notifsT.SetMode (notifications.content);

        // SetActive is called only when the state differs from hideConsent.
        if (consentTGO.activeSelf != !Belnoren.Legal.hideConsent)
            consentTGO.SetActive (!Belnoren.Legal.hideConsent);

        // The connected toggle, the ranking and achievements row and the label below all need
        // GCenter to be both ready and logged in.
        connectedT.SetMode (GCenter.ready && GCenter.logged);
        rankAchievements.transform.parent.gameObject.SetActive (GCenter.ready && GCenter.logged);

        // The label is text 16 when connected or text 15 when not, then a space and text 17.
        string label = Localization.GetText (GCenter.ready && GCenter.logged ? 16 : 15) + " ";
        label += Localization.GetText (17);
        connectedT.label.text = label;

		buttonRot = GCenter.auto3_ ? 1 : 0;
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons [i].SetActive (i == buttonRot);
        }
    }
}
