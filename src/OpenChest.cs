using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens one chest on creation and shows the item it gave; Close goes back to where the chest was
/// opened from.
/// </summary>
public class OpenChest : MonoBehaviour
{
    public static OpenChest instance;

    // 0 and 2 the game, 1 the room, 3 the shop, 4 the pet store; read by each chest screen into from.
    public static int chestOpenedFrom;
    private int from;
    // Opened from the shop: where that shop was entered from, and the chest screen under it when
    // it was entered from one.
    private InterfaceShop.EntryPoint shopEntry;
    private OpenChest below;

    public Canvas canvas;
    public Text itemName;

    void Awake()
    {
        from = chestOpenedFrom;
        shopEntry = InterfaceShop.lastEntry;
        below = instance;
        instance = this;
        canvas.worldCamera = Camera.main;
        Open();
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    private void Open()
    {
        HappygotchiMeta.Theme theme = GotchiStats.openChestThemePriority;
        if (GotchiStats.Chests(theme).content <= 0)
        {
            theme = HappygotchiMeta.Theme.None;
            foreach (HappygotchiMeta.Theme t in System.Enum.GetValues(typeof(HappygotchiMeta.Theme)))
            {
                if (GotchiStats.Chests(t).content > 0)
                {
                    theme = t;
                    break;
                }
            }
        }
        // Opened with no chest left: nothing to give.
        if (theme == HappygotchiMeta.Theme.None)
        {
            itemName.text = string.Empty;
            return;
        }
        GotchiStats.Chests(theme).SetValue(GotchiStats.Chests(theme).content - 1);
        GotchiStats.openedChests.SetValue(GotchiStats.openedChests.content + 1);

        // An item of the theme the player lacks, else any of the theme.
        List<HappygotchiMeta> all = new List<HappygotchiMeta>();
        List<HappygotchiMeta> missing = new List<HappygotchiMeta>();
        foreach (HappygotchiMeta meta in GotchiStats.allMetas)
        {
            if (meta.theme == theme)
            {
                all.Add(meta);
                if (meta.pref.content < 0)
                {
                    missing.Add(meta);
                }
            }
        }
        List<HappygotchiMeta> pool = missing.Count > 0 ? missing : all;
        HappygotchiMeta item = pool[Random.Range(0, pool.Count)];
        item.pref.SetValue(0);
        item.newItem = true;
        itemName.text = item.name;
        MelvovexAudio.WEvent("chest_open");
    }

    public void Close()
    {
        MelvovexAudio.WEvent("button_positive");
        switch (from)
        {
            case 1:
                Interface.instance.ShowRoom();
                Interface.instance.LeaveChest();
                break;
            case 3:
                // The shop was closed to open the chest; it comes back as it was entered.
                if (shopEntry == InterfaceShop.EntryPoint.Chest)
                {
                    // Entered from the chest screen below: this screen takes its place under the shop.
                    from = below.from;
                    shopEntry = below.shopEntry;
                    Destroy(below.gameObject);
                    below = below.below;
                    Interface.instance.ShopFromChest();
                    break;
                }
                Interface.instance.LeaveChest();
                switch (shopEntry)
                {
                    case InterfaceShop.EntryPoint.Happygotchi:
                        Interface.instance.ShopFromRoom();
                        break;
                    case InterfaceShop.EntryPoint.Miimo:
                        Interface.instance.ShopFromMiimoStore();
                        break;
                    default:
                        Interface.instance.ShopFromGame();
                        break;
                }
                break;
            case 4:
                // The store was left to open the chest; the veil leaves this screen and builds the store.
                Interface.instance.overveil.Show(Interface.VeilInterfaces.Chest, Interface.VeilInterfaces.Miimos);
                break;
            default:
                Interface.instance.CloseChest();
                Interface.instance.LeaveChest();
                break;
        }
        // Chests opened without a popup (end of round, gift) return to the game.
        chestOpenedFrom = 0;
    }

    public void ShopButton()
    {
        Interface.instance.ShopFromChest();
    }
}
