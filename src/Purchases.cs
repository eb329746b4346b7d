using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchases : MonoBehaviour
{
    public static Purchases instance;

    // Stars (coins) in each of the six packs.
    public int[] starsQty = { 100, 250, 600, 1500, 4000, 10000 };

    public static bool noads;
    // Counted down by taps on the version label in Options.
    public static int noadsDebug;

    // One per character: <0 locked, >=0 owned.
    public static PrefIntArray unlocked = NewUnlocked();

    private const string starsProduct = "stars_";
    private const string petProduct = "pet_";

    public static int pinataUnlockedCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < unlocked.prefs.Length; i++)
            {
                if (unlocked.prefs[i].content >= 0)
                {
                    count++;
                }
            }
            return count;
        }
    }

    private static PrefIntArray NewUnlocked()
    {
        PrefIntArray a = new PrefIntArray("unlocked", Pref.MergeType.Local, Enum.GetValues(typeof(Control.Characters)).Length, -1);
        // The first character is owned from the start.
        a.prefs[0] = new PrefInt("unlocked_0", Pref.MergeType.Local, 0);
        return a;
    }

    void Awake()
    {
        instance = this;
    }

    public string GetStarPackPrice(int _pack)
    {
        return Billing.GetPrice(starsProduct + _pack);
    }

    public void BuyStars(int _pack)
    {
        Billing.Purchase(starsProduct + _pack, (paid) =>
        {
            if (paid)
            {
                Control.instance.coins.SetValue(Control.instance.coins.content + starsQty[_pack]);
            }
        });
    }

    /// <summary>
    /// Buys character _index; _onBought runs only when it was paid.
    /// </summary>
    public void BuyCharacter(int _index, Action _onBought)
    {
        Billing.Purchase(petProduct + _index, (paid) =>
        {
            if (paid)
            {
                unlocked.prefs[_index].SetValue(0);
                _onBought();
            }
        });
    }

    // From the sailor cat popup.
    public void BuySailorCat()
    {
        BuyCharacter((int)Control.Characters.SailorCat, () => { });
    }

    /// <summary>
    /// Characters bought before come back; star packs are spent, so they are not restored.
    /// </summary>
    public void RestorePurchases()
    {
        Billing.Restore((products) =>
        {
            for (int i = 0; i < products.Length; i++)
            {
                if (products[i].StartsWith(petProduct))
                {
                    unlocked.prefs[int.Parse(products[i].Substring(petProduct.Length))].SetValue(0);
                }
            }
        });
    }
}
