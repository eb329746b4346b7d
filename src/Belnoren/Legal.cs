/*
 * Keeps the player's minor flag and consent choice in local prefs, tells registered listeners when
 * the effective consent flips, and sends each choice to a stats endpoint. The first answer sends a
 * base report and marks the player as asked; later answers report only real transitions. A
 * separate fetch can replace the stored consent text, which can make consent count as given. Every
 * web request runs as a coroutine on a temporary CoroutineCaller.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Belnoren
{
    public static class Legal
    {
        private enum LegalState
        {
            yes,
            no,
            min,
        }

        //Handling consent writing.
        private static PrefBool minor;
        private static PrefBool consent = null;
        private static PrefBool askedFirst = null;
        public static PrefString consentText = null;
        private static Action onChangedConsent;

        //Handling consent state.
        public static bool read;
        private static CoroutineCaller go;
        /// <summary>
        /// The minor flag takes precedence, so the consent flag is ignored while it is set. This
        /// reads minor directly, so Initialize must already have run.
        /// </summary>
        private static LegalState state
        {
            get
            {
                if (minor.content) return LegalState.min;
                return consent.content ? LegalState.yes : LegalState.no;
            }
        }
        public static bool consented
        {
            get
            {
                Initialize();
                // Example: minor false and consent true gives true; minor true gives false
                // whatever consent holds, unless hideConsent is true.
                return hideConsent || (!minor.content && consent.content);
            }
        }
        public static bool hideConsent
        {
            get
            {
                // The match is exact and case-sensitive, so the default text does not count.
                return consentText.content == "N";
            }
        }
        public const string defaultConsentText = "n";
        private const float timeOut = 3;
        public const string checkConsent = "https://stats.example/activeG_ANDROID_HOP";

        //Stats collection
        private static CoroutineCaller go2;
        /// <summary>
        /// Counts the report coroutines still running on go2; the last one to finish destroys it.
        /// </summary>
        private static int go2_sem;
        private const string stats_base = "https://stats.example/g_hop_android_";

        /// <summary>
        /// Creates the prefs only on the first call, keyed on minor being null, and returns whether
        /// the player has already been asked.
        /// </summary>
        public static bool Initialize()
        {
            if (minor == null)
            {
                minor = new PrefBool("legal_minor", Pref.MergeType.Local, false, false);
                consent = new PrefBool("legal_consent", Pref.MergeType.Local, false, false);
                askedFirst = new PrefBool("legal_asked", Pref.MergeType.Local, false, true);
                consentText = new PrefString("legal_text", Pref.MergeType.Local, defaultConsentText, true);
            }
            return askedFirst.content;
        }

        public static void Register(Action _onChangedConsent)
        {
            onChangedConsent += _onChangedConsent;
        }
        public static void Forget(Action _onChangedConsent)
        {
            onChangedConsent -= _onChangedConsent;
        }

        public static void HitMinor()
        {
            // The old state and effective consent are captured before writing so both the listener
            // check and the report can compare. Example: going from yes, consented turns from true
            // to false, listeners fire, and the change from yes to min is reported.
            LegalState old = state;
            bool oldConsent = consented;
            // The consent flag is left as it is; it stays masked while minor is set.
            minor.SetValue(true);
            if (onChangedConsent != null && consented != oldConsent) onChangedConsent();
            // The first answer sends a base report and records that the player was asked; later
            // answers report a transition instead.
            if (!askedFirst.content)
            {
                SendBase(state);
                askedFirst.SetValue(true);
            }
            else
            {
                SendChange(old, state);
            }
        }
        public static void HitNoConsent()
        {
            LegalState old = state;
            bool oldConsent = consented;
            minor.SetValue(false);
            consent.SetValue(false);
            if (onChangedConsent != null && consented != oldConsent) onChangedConsent();
            if (!askedFirst.content)
            {
                SendBase(state);
                askedFirst.SetValue(true);
            }
            else
            {
                SendChange(old, state);
            }
        }
        public static void HitConsent()
        {
            LegalState old = state;
            bool oldConsent = consented;
            minor.SetValue(false);
            consent.SetValue(true);
            if (onChangedConsent != null && consented != oldConsent) onChangedConsent();
            if (!askedFirst.content)
            {
                SendBase(state);
                askedFirst.SetValue(true);
            }
            else
            {
                SendChange(old, state);
            }
        }

        public static void RefreshConsent(Action _callback, GameObject _caller)
        {
            Initialize();
            // Skips while a fetch is running or once one has succeeded; read stays true for the
            // rest of the process.
            if (!read && go == null)
            {
                go = CoroutineCaller.Create();
                go.StartCoroutine(M_RefreshConsent(_callback, _caller));
            }
        }

        private static void SendBase(LegalState _state)
        {
            Initialize();
            // All reports share one caller object; when none exists, a new one is made and the
            // counter restarts at zero.
            if (go2 == null)
            {
                go2_sem = 0;
                go2 = CoroutineCaller.Create();
            }
            go2_sem++;
            go2.StartCoroutine(M_SendBase(_state));
        }
        private static void SendChange(LegalState _state, LegalState _state2)
        {
            // Nothing is sent when the state did not change, for example when consent is chosen
            // again after consenting.
            if (_state2 == _state) return;
            Initialize();
            if (go2 == null)
            {
                go2_sem = 0;
                go2 = CoroutineCaller.Create();
            }
            go2_sem++;
            go2.StartCoroutine(M_SendChange(_state, _state2));
        }

        private static IEnumerator M_RefreshConsent(Action _callback, GameObject _caller)
        {
            string url = checkConsent;
            WWW www = new WWW(url);
            float timer = 0;
            bool failed = false;
            // Polls once per frame and adds the frame time until the three-second limit passes,
            // which is about 180 frames at 60 frames per second.
            while (!www.isDone)
            {
                if (timer > timeOut)
                {
                    failed = true;
                    break;
                }
                timer += Time.deltaTime;
                yield return null;
            }
            if (failed)
            {
                www.Dispose();
            }
            else
            {
                // Only a non-empty body with no error is stored, and only then is read set; a
                // timeout or failure keeps the old text and allows another try.
                if (www.error == null && www.text != null && www.text != string.Empty)
                {
                    read = true;
                    consentText.SetValue(www.text);
                }
                www.Dispose();
            }
            UnityEngine.Object.Destroy(go.gameObject);
            // Clearing go lets a later RefreshConsent start a new fetch.
            go = null;
            // Unity's null check also treats a destroyed GameObject as null, so the callback is
            // skipped if the caller was destroyed during the fetch.
            if (_caller != null && _callback != null) _callback();
        }

        private static string LegalStateToString(LegalState _state)
        {
            // Any value outside the three cases gives an empty suffix.
            string return_me = String.Empty;
            switch (_state)
            {
                case LegalState.no: return_me = "no"; break;
                case LegalState.yes: return_me = "yes"; break;
                case LegalState.min: return_me = "min"; break;
            }
            return return_me;
        }

        private static IEnumerator M_SendBase(LegalState _state)
        {
            string url = stats_base;
            url += LegalStateToString(_state);
            WWW www = new WWW(url);
            float timer = 0;
            // The response and any error are ignored; after a timeout the request is disposed and
            // the next request still runs.
            while (!www.isDone)
            {
                if (timer > timeOut)
                {
                    break;
                }
                timer += Time.deltaTime;
                yield return null;
            }
            www.Dispose();
            // A second request always follows the state request, in order, on the same coroutine.
            url = stats_base;
            url += "total";
            www = new WWW(url);
            timer = 0;
            while (!www.isDone)
            {
                if (timer > timeOut)
                {
                    break;
                }
                timer += Time.deltaTime;
                yield return null;
            }
            www.Dispose();
            // Decremented only after both requests, so the caller object outlives every pending
            // report.
            go2_sem--;
            if (go2 != null && go2_sem <= 0)
            {
                UnityEngine.Object.Destroy(go2.gameObject);
                go2 = null;
            }
        }
        private static IEnumerator M_SendChange(LegalState _state, LegalState _state2)
        {
            string url = stats_base;
            url += LegalStateToString(_state);
            // The suffix is the old state, an underscore, then the new state, such as yes_min.
            url += "_" + LegalStateToString(_state2);
            WWW www = new WWW(url);
            float timer = 0;
            while (!www.isDone)
            {
                if (timer > timeOut)
                {
                    break;
                }
                timer += Time.deltaTime;
                yield return null;
            }
            www.Dispose();
            go2_sem--;
            if (go2 != null && go2_sem <= 0)
            {
                UnityEngine.Object.Destroy(go2.gameObject);
                go2 = null;
            }
        }
    }
}
