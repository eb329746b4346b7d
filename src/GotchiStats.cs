using System;
using UnityEngine;

/// <summary>
/// Room and chest progress: the item catalogue, chests per theme and the popup states.
/// </summary>
public static class GotchiStats
{
    public static HappygotchiMeta[] allMetas;

    // One PrefInt per theme, keyed by the theme's number; -1 means never set.
    public static PrefGroup chests;

    // Theme opened first when it has chests (set by the gift popup and the shop).
    public static HappygotchiMeta.Theme openChestThemePriority = HappygotchiMeta.Theme.None;

    public static PrefInt openedChests;
    public static PrefBool initializedObjects;

    // 1 shows the popup with a kept random panel, 2 and 3 force panel 0 and 1, 0 or less hides it.
    public static PrefInt sailorCatsPopupState;
    public static PrefInt sailorCatsPopupPanel;
    public static PrefInt sailorCatsPopupShowed;

    public static PrefBool firstChristmasChestDelivered, firstValentinesChestDelivered, firstPartyChestDelivered,
        firstSPatrickChestDelivered, firstEasterChestDelivered, firstMexicoChestDelivered, firstPoolChestDelivered,
        firstBeachChestDelivered, firstIceCreamChestDelivered, firstSchoolChestDelivered, firstHalloweenChestDelivered,
        firstDayOfTheDeadChestDelivered;

    /// <summary>
    /// Builds the prefs and loads the catalogue; Control.Start calls it at boot.
    /// </summary>
    public static void Initialize()
    {
        allMetas = Resources.Load<HappygotchiMetaList>("HappygotchiMetaList").allMetas;
        for (int i = 0; i < allMetas.Length; i++)
        {
            // An item is owned when its pref is 0 or more.
            allMetas[i].id = i;
            allMetas[i].pref = new PrefInt("meta_" + i, Pref.MergeType.Local, -1);
        }

        chests = new PrefGroup("chests", Pref.MergeType.Local);
        foreach (HappygotchiMeta.Theme theme in Enum.GetValues(typeof(HappygotchiMeta.Theme)))
        {
            string k = ((int)theme).ToString();
            // A new player starts with one generic chest, the way into the room and the market.
            chests.prefs[k] = new PrefInt(chests.key + "_" + k, Pref.MergeType.Local, theme == HappygotchiMeta.Theme.Generic ? 1 : -1);
        }

        openedChests = new PrefInt("openedChests", Pref.MergeType.Local, 0);
        initializedObjects = new PrefBool("initializedObjects", Pref.MergeType.Local, false);
        sailorCatsPopupState = new PrefInt("sailorCatsPopupState", Pref.MergeType.Local, 1);
        sailorCatsPopupPanel = new PrefInt("sailorCatsPopupPanel", Pref.MergeType.Local, -1);
        sailorCatsPopupShowed = new PrefInt("sailorCatsPopupShowed", Pref.MergeType.Local, 0);

        firstChristmasChestDelivered = new PrefBool("firstChristmasChestDelivered", Pref.MergeType.Local, false);
        firstValentinesChestDelivered = new PrefBool("firstValentinesChestDelivered", Pref.MergeType.Local, false);
        firstPartyChestDelivered = new PrefBool("firstPartyChestDelivered", Pref.MergeType.Local, false);
        firstSPatrickChestDelivered = new PrefBool("firstSPatrickChestDelivered", Pref.MergeType.Local, false);
        firstEasterChestDelivered = new PrefBool("firstEasterChestDelivered", Pref.MergeType.Local, false);
        firstMexicoChestDelivered = new PrefBool("firstMexicoChestDelivered", Pref.MergeType.Local, false);
        firstPoolChestDelivered = new PrefBool("firstPoolChestDelivered", Pref.MergeType.Local, false);
        firstBeachChestDelivered = new PrefBool("firstBeachChestDelivered", Pref.MergeType.Local, false);
        firstIceCreamChestDelivered = new PrefBool("firstIceCreamChestDelivered", Pref.MergeType.Local, false);
        firstSchoolChestDelivered = new PrefBool("firstSchoolChestDelivered", Pref.MergeType.Local, false);
        firstHalloweenChestDelivered = new PrefBool("firstHalloweenChestDelivered", Pref.MergeType.Local, false);
        firstDayOfTheDeadChestDelivered = new PrefBool("firstDayOfTheDeadChestDelivered", Pref.MergeType.Local, false);
    }

    public static PrefInt Chests(HappygotchiMeta.Theme _theme)
    {
        return chests.prefs[((int)_theme).ToString()] as PrefInt;
    }

    public static int ChestsLeft()
    {
        int sum = 0;
        foreach (Pref p in chests.prefs.Values)
        {
            sum += Mathf.Max((p as PrefInt).content, 0);
        }
        return sum;
    }

    /// <summary>
    /// Adds one chest of a theme, starting from zero when it was never set.
    /// </summary>
    public static void AddChest(HappygotchiMeta.Theme _theme)
    {
        PrefInt p = Chests(_theme);
        p.SetValue(Mathf.Max(p.content, 0) + 1);
    }
}
