/*
 * Sets up a gift chest popup for a seasonal theme. loadTheme turns the theme into one index into
 * parallel sprite and color arrays. It then sets the chest, text colors, localized texts and a
 * season line naming the first and last day of the current month. TapChest hands the stored theme
 * to GotchiStats before asking Interface to open the chest, and Close asks Interface to close the
 * popup.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class GiftChestPopup : MonoBehaviour 
{
    public Canvas canvas;
    public Sprite[] chestBases;
    public Sprite[] chestTopsClosed;
    public Color[] faceColors;
    public Color[] titleColors;
    public Color[] textColors;
    public Color[] textColorsBottom;
    public Color[] seasonTextColors;
    public Color[] backGroundColors;
    public Sprite[] buttonSprites;

    public SpriteRenderer chestBase;
    public SpriteRenderer chestTop;
    public SpriteRenderer chestFace;
    public Image background;
    public Image buttonImage;
    public Text title;
    public Text topText;
    public Text bottomText;
    public Text seasonText;
    public Sprite mexicanFace;

    /// <summary>
    /// Set by loadTheme and read by TapChest, so loadTheme should run before the chest is tapped.
    /// </summary>
    private HappygotchiMeta.Theme theme;

    public void DoStart()
    {
        canvas.worldCamera = Camera.main;
    }

    public void loadTheme(HappygotchiMeta.Theme _theme)
    {
        theme = _theme;
        // Themes without a case keep index 0, the Christmas slot. The index order (Party 1,
        // Valentines 2) is not the enum order, so every array must follow this order and hold at
        // least 12 entries.
        int themeIndex = 0;
        switch(theme)
        {
            case HappygotchiMeta.Theme.Christmas:
                themeIndex = 0;
                break;
            case HappygotchiMeta.Theme.Valentines:
                themeIndex = 2;
                break;
            case HappygotchiMeta.Theme.Party:
                themeIndex = 1;
                break;
            case HappygotchiMeta.Theme.SPatrick:
                themeIndex = 3;
                break;
            case HappygotchiMeta.Theme.Easter:
                themeIndex = 4;
                break;
            case HappygotchiMeta.Theme.Mexico:
                themeIndex = 5;
                break;
            case HappygotchiMeta.Theme.Pool:
                themeIndex = 6;
                break;
            case HappygotchiMeta.Theme.Beach:
                themeIndex = 7;
                break;
            case HappygotchiMeta.Theme.IceCream:
                themeIndex = 8;
                break;
            case HappygotchiMeta.Theme.School:
                themeIndex = 9;
                break;
            case HappygotchiMeta.Theme.Halloween:
                themeIndex = 10;
                break;
            case HappygotchiMeta.Theme.DayOfTheDead:
                themeIndex = 11;
                break;
        }
        chestBase.sprite = chestBases[themeIndex];
        chestTop.sprite = chestTopsClosed[themeIndex];
        chestFace.color = faceColors[themeIndex];
        // Only index 5 replaces the face sprite, and other themes leave it unchanged.
        if(themeIndex == 5)
        {
            chestFace.sprite = mexicanFace;
        }
        title.color = titleColors[themeIndex];
        topText.color = textColors[themeIndex];
        bottomText.color = textColorsBottom[themeIndex];
        seasonText.color = seasonTextColors[themeIndex];
        background.color = backGroundColors[themeIndex];
        buttonImage.sprite = buttonSprites[themeIndex];

        title.text = Localization.GetText("gift_title", themeIndex);
        topText.text = Localization.GetText("gift_top", themeIndex);
        bottomText.text = Localization.GetText("gift_bottom", themeIndex);

        string firstResetDay = string.Empty;
        string firstNewDay = string.Empty;
        // Taken from the local clock, for example 31 for January or 28 for a non-leap February.
        int daysInMonth = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);

        if (Options.language.content == 0)  //english
        {
            // Month lengths are 28 to 31, so only 31 gets "st" ("31st"), while 28, 29 and 30 get
            // "th".
            if ((daysInMonth % 10) == 1)
            {
                firstResetDay = Convert.ToString(daysInMonth) + "st";
            }
            else
            {
                firstResetDay = Convert.ToString(daysInMonth) + "th";
            }
            firstNewDay = "1st";
        }
        else
        {
            firstNewDay = "1";
            firstResetDay = string.Empty + daysInMonth;         
        }

        // {0} becomes the first day, {1} the last day and {2} the theme's gift_month text.
        seasonText.text = Localization.GetText("gift_season", 0).Replace("{0}", firstNewDay).Replace("{1}", firstResetDay).Replace("{2}", Localization.GetText("gift_month", themeIndex));
    }

    public void Close()
    {
        Interface.instance.CloseGiftChestPopup();
    }

    public void TapChest()
    {
        // Set before the open call so the chest opened next uses this popup's theme.
        GotchiStats.openChestThemePriority = theme;
        Interface.instance.OpenGiftChestFromPopup();
    }
}
