/*
 * Reveals a queue of pets one at a time. NewSequence builds the queue, adding and emptying
 * Unlocks.pending when asked, then shows its head. ShowNext removes the head and resets the flags
 * the screen reads. Collect makes a locked pet owned. Continue advances while pets remain; once
 * the queue is empty it ends the sequence according to _play and the origin, and then calls onEnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows pets one by one; each is collected, then Continue goes to the next, to a new game with it
/// or back where the sequence came from.
/// </summary>
public class Unlock : MonoBehaviour
{
    public static Unlock instance;

    /// <summary>
    /// Flags for the pet on show. newpet is set when that pet was not owned, last when nothing is
    /// queued after it, and origin decides where Continue returns at the end.
    /// </summary>
    public class Sequence
    {
        public enum Origin { GameOver, Unlocked }

        public bool newpet;
        public bool last;
        public Origin origin;
    }

    [HideInInspector]
    public Sequence sequence = new Sequence();
    [HideInInspector]
    public int shownPet = -1;
    [HideInInspector]
    public bool readyForNew, collected;

    private List<int> queue = new List<int>();
    private Action<bool> onEnd;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        // Clears instance only while it still points to this screen, so destroying an older screen
        // leaves a newer one's instance in place.
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Between _queue and pending there must be at least one pet, since ShowNext reads queue[0].
    /// Example: _queue {3} with pending {5, 7} gives the queue 3, 5, 7 and leaves pending empty.
    /// </summary>
    public void NewSequence(int[] _queue, bool _includeUnlocks, Sequence.Origin _origin, Action<bool> _onEnd = null)
    {
        // The list is a copy, so the removals in ShowNext leave the caller's array untouched.
        queue = new List<int>(_queue);
        if (_includeUnlocks)
        {
            queue.AddRange(Unlocks.pending);
            Unlocks.pending.Clear();
        }
        sequence.origin = _origin;
        onEnd = _onEnd;
        ShowNext();
    }

    private void ShowNext()
    {
        shownPet = queue[0];
        queue.RemoveAt(0);
        // An owned pet holds zero or more (Collect writes 0), so newpet is true only for a locked
        // one.
        sequence.newpet = Purchases.unlocked.prefs[shownPet].content < 0;
        sequence.last = queue.Count == 0;
        // HShare.selected is the pet a share message names.
        HShare.selected = shownPet;
        collected = false;
        readyForNew = false;
    }

    /// <summary>
    /// The collect button: a new pet becomes owned.
    /// </summary>
    public void Collect()
    {
        MelvovexAudio.WEvent("button_positive");
        if (sequence.newpet)
        {
            // For a pet already owned, nothing in Purchases changes.
            Purchases.unlocked.prefs[shownPet].SetValue(0);
        }
        collected = true;
        readyForNew = true;
    }

    public void Continue(bool _play)
    {
        // While pets remain, Continue only advances: _play is ignored and onEnd is not called.
        if (queue.Count > 0)
        {
            ShowNext();
            return;
        }
        if (_play)
        {
            // The new game's veil destroys this screen and Dreamland.
            Control.characterIndex.SetValue(shownPet);
            Interface.instance.NewGame();
        }
        else if (sequence.origin == Sequence.Origin.Unlocked)
        {
            Interface.instance.BackDreamland();
            Destroy(gameObject);
        }
        else
        {
            Interface.instance.BackUnlock();
            Interface.instance.tirajas.Refresh();
            Interface.instance.tirajas.gameObject.SetActive(true);
            Interface.instance.gameVeil.gameObject.SetActive(true);
            Interface.instance.endGameButtons.SetActive(true);
            Interface.instance.CheckEndGameVibr();
            Destroy(gameObject);
        }
        // Reached after each of the three endings, with the _play value that was passed in.
        if (onEnd != null)
        {
            onEnd(_play);
        }
    }
}
