using System;
using UnityEngine;

/// <summary>
/// The daily quest: a score to reach in one round. Picked by NewQuest, done by a round's score,
/// its reward collected at the pinata; the next day brings a new one.
/// </summary>
public static class QuestControl
{
    // Quest done, reward waiting.
    public static PrefBool recover = new PrefBool("quest_recover", Pref.MergeType.Local, false);
    // Reward collected.
    public static PrefBool collected = new PrefBool("quest_collected", Pref.MergeType.Local, false);
    // Index into targets, -1 none.
    public static PrefInt currentId = new PrefInt("quest_id", Pref.MergeType.Local, -1);
    // Day number the quest was picked on.
    private static PrefInt questDay = new PrefInt("quest_day", Pref.MergeType.Local, -1);

    private static readonly int[] targets = { 20, 30, 40, 50, 75, 100 };

    private static int Today()
    {
        return (int)(DateTime.Now.Date - DateTime.MinValue).TotalDays;
    }

    /// <summary>
    /// Quests start after the tutorial. A quest from another day gives way to a new one, unless
    /// its reward is still waiting.
    /// </summary>
    public static bool QuestEnabled()
    {
        if (currentId.content >= 0 && questDay.content != Today() && !(recover.content && !collected.content))
        {
            currentId.SetValue(-1);
            recover.SetValue(false);
            collected.SetValue(false);
        }
        return !SaveCentral.GetBool("doTutorial");
    }

    public static void NewQuest()
    {
        currentId.SetValue(UnityEngine.Random.Range(0, targets.Length));
        questDay.SetValue(Today());
        recover.SetValue(false);
        collected.SetValue(false);
    }

    public static string QuestText()
    {
        return string.Format(Localization.GetText("quest", 0), targets[currentId.content]);
    }

    /// <summary>
    /// The daily banner shows at a new game while a quest is under way.
    /// </summary>
    public static bool ShowDailyBannerNewGame()
    {
        return QuestEnabled() && currentId.content >= 0 && !recover.content && !collected.content;
    }

    /// <summary>
    /// A round's score completes the quest when it reaches the target.
    /// </summary>
    public static void CheckScore(int _score)
    {
        if (currentId.content >= 0 && !recover.content && !collected.content && _score >= targets[currentId.content])
        {
            recover.SetValue(true);
        }
    }
}
