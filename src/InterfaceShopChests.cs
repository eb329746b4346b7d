using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop's chests tab: buys a chest of the shown theme for coins and offers to open it.
/// </summary>
public class InterfaceShopChests : MonoBehaviour
{
    public static InterfaceShopChests instance;

    public const int price = 100;

    public Text themeText;
    public Text coinsText;

    private HappygotchiMeta.Theme theme = HappygotchiMeta.Theme.Generic;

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

    void OnEnable()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
        Refresh();
    }

    public void SetTheme(HappygotchiMeta.Theme _theme)
    {
        theme = _theme;
        Refresh();
    }

    /// <summary>
    /// Buy button; the chest popup then offers to open the chest (Interface.Update sees chestFlag).
    /// </summary>
    public void BuyChest()
    {
        if (Control.instance.coins.content < price)
        {
            MelvovexAudio.WEvent("button_negative");
            return;
        }
        MelvovexAudio.WEvent("button_positive");
        Control.instance.coins.SetValue(Control.instance.coins.content - price);
        GotchiStats.AddChest(theme);
        GotchiStats.openChestThemePriority = theme;
        Interface.chestFlag = true;
        Refresh();
    }

    public void ChestPopUp()
    {
        Interface.instance.ChestsPopup(3);
    }

    public void Back()
    {
        InterfaceShop.instance.Back();
    }

    private void Refresh()
    {
        themeText.text = theme.ToString();
        coinsText.text = Control.instance.coins.content.ToString();
    }
}
