/*
 * Checks the rules that decide what the screens show: the consent text fallback, which end button
 * appears, banner states, where chest screens return to, back-key handling, language wrapping and
 * purchase approval. Each test sets PlayerPrefs or static fields before Boot or between rounds,
 * then asserts on UI objects, saved values and coin totals.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the game's screens rest on, related cases together (the ones that need the stats host are in
/// ServerTests).
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// With language 1 and no stored server text, Legal.consentText is expected to be n. The
    /// consent texts come, in order, from the localized legal entry split on '|'.
    /// </summary>
    [Fact]
    public void ConsentUsesTheLocalizedLegalTextWhenNoServerTextWasStored()
    {
        PlayerPrefs.SetInt("language_option", 1);
        Boot();
        Belnoren.Consent consent = Find<Belnoren.Consent>();
        Assert.Equal("n", Belnoren.Legal.consentText.content);
        Assert.Equal(Localization.GetText("legal", 1).Split('|'), Array.ConvertAll(consent.texts, t => t.text));
        Assert.Equal("Sua privacidade", consent.texts[0].text);
    }

    /// <summary>
    /// Owning pets 1 to 5 keeps share and rate off after a score of 1, so ranking shows, and a
    /// chest is still left. With no generic chests and a score of 60, share shows and the chest
    /// button hides. Moving lastButtonRate back makes rate show instead of share and sets
    /// Rate.lastRate, and the chest button stays hidden even with one generic chest restored.
    /// </summary>
    [Fact]
    public void EndButtonsPreferRateThenShareThenRankingAndChestsWhileLeft()
    {
        Returning();
        Own(1, 2, 3, 4, 5);
        Boot();
        PlayRound(1);
        Assert.True(UI.endGameRanking.activeSelf && !UI.endGameShare.activeSelf && !UI.endGameRate.activeSelf);
        Assert.True(UI.endGameChests.activeSelf);

        PlayerPrefs.SetInt("chests_" + (int)HappygotchiMeta.Theme.Generic, 0);
        NextGame();
        PlayRound(60);
        Assert.True(UI.endGameShare.activeSelf && !UI.endGameRanking.activeSelf && !UI.endGameRate.activeSelf);
        Assert.False(UI.endGameChests.activeSelf);

        // The rate button is offered again only 300 s after it was last offered.
        Rate.lastButtonRate = -1000f;
        PlayerPrefs.SetInt("chests_" + (int)HappygotchiMeta.Theme.Generic, 1);
        NextGame();
        PlayRound(60);
        Assert.True(UI.endGameRate.activeSelf && !UI.endGameShare.activeSelf && !UI.endGameRanking.activeSelf);
        Assert.True(Rate.lastRate);
        Assert.False(UI.endGameChests.activeSelf);
    }

    /// <summary>
    /// Before its quest is met, the pinata banner shows the quest text and is not a button. A
    /// 100-point round meets it, and the pinata pays 30 and marks the quest collected. The next
    /// round offers the gift, which pays 20 (30 to 50); after that the banner shows a four-hour
    /// timer and is no longer a button.
    /// </summary>
    [Fact]
    public void PinataBannerShowsTheDailyQuestThenItsRewardThenTheGift()
    {
        Returning();
        Boot();
        PlayRound(1);
        Tiraja_Pinata banner = Find<Tiraja_Pinata>();
        Assert.True(banner.daily.activeSelf && !banner.gift.activeSelf && !banner.isButton);
        Assert.Equal(QuestControl.QuestText(), banner.questOngoing.text);

        NextGame();
        PlayRound(100);
        Assert.True(banner.daily.activeSelf && banner.isButton);
        Run("tap Tiraja_Pinata.DoClick", "tap Pinata.Hit", "tap Pinata.Hit", "tap Pinata.Hit", "tap PinataButtons.Collect", "tap PinataButtons.Back");
        Assert.Equal(30, Control.instance.coins.content);
        Assert.True(QuestControl.collected.content);

        NextGame();
        PlayRound(1);
        Assert.True(banner.gift.activeSelf && !banner.daily.activeSelf && banner.isButton);
        Run("tap Tiraja_Pinata.DoClick", "tap Pinata.Hit", "tap Pinata.Hit", "tap Pinata.Hit", "tap PinataButtons.Collect", "tap PinataButtons.Back");
        Assert.Equal(50, Control.instance.coins.content);
        Assert.True(banner.gift.activeSelf && !banner.isButton);
        Assert.True(banner.giftTime.transform.parent.gameObject.activeSelf && !banner.giftReward.transform.parent.gameObject.activeSelf);
        Assert.Matches("^0(4:00:00|3:59:..)$", banner.giftTime.text);
    }

    /// <summary>
    /// At 50 coins the banner shows 50 still needed (100 minus 50) and a countdown, and tapping it
    /// opens nothing. The pinata's 50 brings coins to 100, which turns the banner to its go state
    /// and makes it a button.
    /// </summary>
    [Fact]
    public void DreamlandBannerCountsDownUnderAHundredThenTurnsToGo()
    {
        Returning();
        PlayerPrefs.SetInt("coins", 50);
        PlayerPrefs.SetInt("hasPinata", 1);
        Boot();
        PlayRound(1);
        Tiraja_Dreamland banner = Find<Tiraja_Dreamland>();
        Assert.Equal("50", banner.left.text);
        Assert.True(banner.countdown.activeSelf && !banner.goes.activeSelf && !banner.isButton);
        Run("tap Tiraja_Dreamland.DoClick");
        Assert.True(Find<Dreamland>() == null);

        Run("tap Tiraja_Pinata.DoClick", "tap Pinata.Hit", "tap Pinata.Hit", "tap Pinata.Hit", "tap PinataButtons.Collect", "tap PinataButtons.Back");
        Assert.Equal(100, Control.instance.coins.content);
        Assert.True(banner.goes.activeSelf && !banner.countdown.activeSelf && banner.isButton);
        Assert.True(banner.gameObject.activeSelf);
    }

    [Fact]
    public void EachChestScreenGoesBackWhereItWasOpenedWhateverCameBetween()
    {
        Returning();
        PlayerPrefs.SetInt("coins", 200);
        Boot();
        // A chest bought in the shop opened from the chest screen, its popup closed.
        Run("tap Interface.ChestsPopup 0", "tap ChestPopup.TapChest", "tap OpenChest.ShopButton", "tap InterfaceShopStars.SwitchToChests",
            "tap InterfaceShopChests.BuyChest", "frames 1", "tap ChestPopup.Close", "tap InterfaceShopChests.Back",
            "tap InterfaceShopStars.Back", "tap OpenChest.Close", "tap Interface.DoAction true");
        // A score of 1 shows that control went back to the game and not to a leftover screen.
        Assert.Equal(1, Control.instance.currentScore);

        // That chest opened above the first: back to the shop, to the chest screen, to the game; none left.
        PlayRound(1);
        NextGame();
        Run("tap Interface.ChestsPopup 0", "tap ChestPopup.TapChest", "tap OpenChest.ShopButton", "tap InterfaceShopStars.SwitchToChests",
            "tap InterfaceShopChests.BuyChest", "frames 1");
        // The bought chest opens over this first OpenChest. Closing it returns to the shop, and
        // closing the shop and then the first chest reaches the game with both chest screens and
        // the shop destroyed.
        OpenChest first = OpenChest.instance;
        Run("tap ChestPopup.TapChest", "tap OpenChest.Close");
        Assert.NotNull(InterfaceShop.instance);
        Run("tap InterfaceShopStars.Back", "tap OpenChest.Close", "frames 1", "tap Interface.DoAction true");
        Assert.True(first == null && OpenChest.instance == null && InterfaceShop.instance == null);
        Assert.Equal(1, Control.instance.currentScore);

        // A popup closed unopened in the room leaves no origin behind for the end-of-round chest.
        PlayRound(1);
        NextGame();
        Run("tap Interface.EnterHappygotchi", "frames 20", "tap InterfaceRoom.ChestButton", "key Escape", "frames 2",
            "tap InterfaceRoom.BackButton", "frames 2");
        PlayRound(1);
        // This chest, opened from game over, must close back to the end buttons.
        Run("tap Interface.OpenChestFromEndGame", "tap OpenChest.Close", "frames 1");
        Assert.True(UI.endGameButtons.activeSelf);
    }

    /// <summary>
    /// Escape closes a shop opened from the game and leaves Control unblocked with no exit prompt.
    /// Over the room, Escape closes a chest popup and then a shop, and each time the room stays
    /// shown.
    /// </summary>
    [Fact]
    public void TheBackKeyLeavesTheShopAndClosesAChestPopupOverTheRoom()
    {
        Returning();
        Boot();
        Run("tap Interface.ShopFromGame", "key Escape", "frames 1");
        Assert.True(InterfaceShop.instance == null);
        Assert.False(Control.instance.blocked || UI.sureExit.activeSelf);

        Run("tap Interface.EnterHappygotchi", "frames 20", "tap InterfaceRoom.ChestButton", "key Escape", "frames 1");
        Assert.True(Find<ChestPopup>() == null && UI.currentRoom.activeSelf);
        Run("tap InterfaceRoom.ShopButton", "key Escape", "frames 1");
        Assert.True(InterfaceShop.instance == null && UI.currentRoom.activeSelf);
        Assert.False(UI.sureExit.activeSelf);
    }

    /// <summary>
    /// Going by the expected values from a start at 0, -1 wraps to 5 and +1 from 5 wraps to 0.
    /// </summary>
    [Fact]
    public void ChangeLanguageWrapsBothWays()
    {
        Returning();
        Boot();
        Run("tap Interface.Pause", "tap Options.ChangeLanguage -1");
        Assert.Equal(5, PlayerPrefs.GetInt("language_option"));
        Run("tap Options.ChangeLanguage 1");
        Assert.Equal(0, PlayerPrefs.GetInt("language_option"));
    }

    /// <summary>
    /// Owning pets 1 to 8 makes the IAP banner offer Deer, pet 9. An unapproved click leaves it
    /// locked with 0 coins. After approveNext is set, a click unlocks it, adds 100 coins and shows
    /// the bonus and play button, and a further click plays it. approveNext is set once before two
    /// taps on pack 1, and 350 is expected both in coins and in label 9.
    /// </summary>
    [Fact]
    public void PurchasesChangeNothingUnlessTheTestApprovesThem()
    {
        Returning();
        Own(1, 2, 3, 4, 5, 6, 7, 8);
        Boot();
        PlayRound(1);
        Tiraja_IAP iap = Find<Tiraja_IAP>();
        Tiraja_Bonus2 bonus = Find<Tiraja_Bonus2>();
        Assert.Equal((int)Control.Characters.Deer, iap.currentIndex);
        Run("tap Tiraja_IAP.DoClick");
        Assert.True(Purchases.unlocked.prefs[9].content < 0);
        Assert.Equal(0, Control.instance.coins.content);

        UnityEngine.Purchasing.Billing.approveNext = true;
        Run("tap Tiraja_IAP.DoClick");
        Assert.Equal(0, Purchases.unlocked.prefs[9].content);
        Assert.Equal(100, Control.instance.coins.content);
        Assert.True(bonus.earned.activeSelf && iap.playButton.activeSelf);
        Run("tap Tiraja_IAP.DoClick", "frames 20");
        Assert.Equal(9, Control.characterIndex.content);

        Run("tap Interface.ShopFromGame");
        UnityEngine.Purchasing.Billing.approveNext = true;
        Run("tap InterfaceShopStars.buyStars 1", "tap InterfaceShopStars.buyStars 1");
        Assert.Equal(350, Control.instance.coins.content);
        Assert.Equal("350", Find<InterfaceShopStars>().textos[9].GetComponent<Text>().text);
    }
}
