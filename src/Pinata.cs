using UnityEngine;

/// <summary>
/// Breaks open after a few hits and gives the stars of a pinata, a finished daily quest or a ready
/// gift, in that order.
/// </summary>
public class Pinata : MonoBehaviour
{
    public static PrefBool hasPinata = new PrefBool("hasPinata", Pref.MergeType.Local, false);

    private enum Source { Pinata, Quest, Gift }

    // Stars given by each source, in Source order.
    private static readonly int[] rewards = { 50, 30, 20 };
    private const int hitsToBreak = 3;

    [HideInInspector]
    public bool currentPinata, collected;
    [HideInInspector]
    public int currentStars;

    private Source source;
    private int hits;

    public void Set()
    {
        if (hasPinata.content)
        {
            source = Source.Pinata;
        }
        else if (QuestControl.recover.content && !QuestControl.collected.content)
        {
            source = Source.Quest;
        }
        else
        {
            source = Source.Gift;
        }
        currentStars = rewards[(int)source];
        currentPinata = true;
        collected = false;
        hits = 0;
    }

    /// <summary>
    /// A tap on the pinata; the last one breaks it and shows the stars.
    /// </summary>
    public void Hit()
    {
        if (!currentPinata)
        {
            return;
        }
        hits++;
        MelvovexAudio.WEvent("pinata_hit");
        if (hits >= hitsToBreak)
        {
            currentPinata = false;
            MelvovexAudio.WEvent("pinata_break");
        }
    }

    public void CollectButton()
    {
        MelvovexAudio.WEvent("button_positive");
        collected = true;
        Control.instance.coins.SetValue(Control.instance.coins.content + currentStars);
        Interface.instance.ShowCoins(currentStars, transform.position.y);
        switch (source)
        {
            case Source.Pinata:
                hasPinata.SetValue(false);
                break;
            case Source.Quest:
                QuestControl.collected.SetValue(true);
                break;
            case Source.Gift:
                GiftSystem.Collect();
                break;
        }
    }
}
