/*
 * A pet machine. Dreamland.Prepare takes 100 coins and arms the machine; the next Move disarms it,
 * draws a character and hands it to Interface.UnlockSequence. The month properties report which
 * season's month is current.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pet machine: 100 coins ready it, the player's next input picks a pet, preferring locked ones.
/// </summary>
public class Dreamland : MonoBehaviour
{
    // Seasons, one calendar month each, in GiftChestPopup's index order.
    public static bool onXmas { get { return DateTime.Now.Month == 12; } }
    public static bool onParty { get { return DateTime.Now.Month == 1; } }
    public static bool onValentines { get { return DateTime.Now.Month == 2; } }
    public static bool onSPatrick { get { return DateTime.Now.Month == 3; } }
    public static bool onEaster { get { return DateTime.Now.Month == 4; } }
    public static bool onMexico { get { return DateTime.Now.Month == 5; } }
    public static bool onPool { get { return DateTime.Now.Month == 6; } }
    public static bool onBeach { get { return DateTime.Now.Month == 7; } }
    public static bool onIceCream { get { return DateTime.Now.Month == 8; } }
    public static bool onSchool { get { return DateTime.Now.Month == 9; } }
    public static bool onHalloween { get { return DateTime.Now.Month == 10; } }
    public static bool onDayOfTheDead { get { return DateTime.Now.Month == 11; } }

    /// <summary>
    /// A single payment gives a single draw: Move returns early until Prepare has set this.
    /// </summary>
    private bool ready;

    public void Prepare()
    {
        // The coins are taken on Prepare, before any pet is drawn.
        Control.instance.coins.SetValue(Control.instance.coins.content - 100);
        ready = true;
    }

    public void Move(bool _side)
    {
        if (!ready)
        {
            return;
        }
        ready = false;
        MelvovexAudio.WEvent("button_positive");

        // The sailor cat is sold, never drawn.
        List<int> all = new List<int>();
        List<int> locked = new List<int>();
        foreach (Control.Characters c in Enum.GetValues(typeof(Control.Characters)))
        {
            if (c == Control.Characters.SailorCat)
            {
                continue;
            }
            all.Add((int)c);
            if (Purchases.unlocked.prefs[(int)c].content < 0)
            {
                locked.Add((int)c);
            }
        }
        // Once all nine drawable characters are owned, locked is empty and the draw falls back to
        // all nine, which repeats a pet.
        List<int> pool = locked.Count > 0 ? locked : all;
        // The integer Range excludes its upper bound, so the index runs from 0 to Count minus 1.
        int pet = pool[UnityEngine.Random.Range(0, pool.Count)];
        Interface.instance.UnlockSequence(new[] { pet }, false, Unlock.Sequence.Origin.Unlocked);
    }
}
