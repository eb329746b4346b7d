using UnityEngine;

/// <summary>
/// The shop: a stars tab and a chests tab; Back returns where the shop was entered from.
/// </summary>
public class InterfaceShop : MonoBehaviour
{
    public static InterfaceShop instance;

    public enum EntryPoint { Happygotchi, Chest, Miimo, Game }

    // Kept after the shop closes, so a chest opened from the shop can bring it back.
    public static EntryPoint lastEntry;
    private EntryPoint entry;

    public GameObject stars;
    public GameObject chests;

    private bool chestsFromStars;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void EnteredFrom(EntryPoint _entry)
    {
        entry = _entry;
        lastEntry = _entry;
    }

    /// <summary>
    /// Shows the chests tab offering the theme; switched from the stars tab, Back returns to it.
    /// </summary>
    public void SwitchToChests(HappygotchiMeta.Theme _theme, bool _fromStars = false)
    {
        chestsFromStars = _fromStars;
        stars.SetActive(false);
        chests.SetActive(true);
        InterfaceShopChests.instance.SetTheme(_theme);
    }

    public void Back()
    {
        MelvovexAudio.WEvent("button_positive");
        if (chests.activeSelf && chestsFromStars)
        {
            chestsFromStars = false;
            chests.SetActive(false);
            stars.SetActive(true);
            return;
        }
        switch (entry)
        {
            case EntryPoint.Happygotchi:
                Interface.instance.RoomFromShop();
                break;
            case EntryPoint.Chest:
                Interface.instance.ChestFromShop();
                break;
            case EntryPoint.Miimo:
                Interface.instance.MiimoStoreFromShop();
                break;
            case EntryPoint.Game:
                Interface.instance.GameFromShop();
                break;
        }
    }
}
