/*
 * Drives the game through scripted taps, key presses, drags and frame counts, then checks the
 * visible UI, saved PlayerPrefs, static game state and the text log in Out. Most tests call
 * Returning, write prefs before Boot so the boot reads them, and move between rounds with
 * PlayRound and NextGame. The GameTest base supplies these helpers along with Find, Field and
 * TextOf. Where a log entry must come after a given point, the test marks that point with
 * Out.Length or Out.IndexOf.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each thing the game offers (those that need the stats host are in ServerTests),
/// driven as the example host drives the game. The room's shop is tested with the other shops.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Prefs written before Boot must appear in the menu labels: the best score after TOP, and
    /// coins and opened chests as plain numbers. Without Returning the tutorial is shown. Finishing
    /// one round destroys it, so the reference compares equal to null under Unity's null check, and
    /// doTutorial is saved as 0.
    /// </summary>
    [Fact]
    public void BootShowsTheMenuAndTheTutorialEndsAfterTheFirstRound()
    {
        PlayerPrefs.SetInt("bestScore", 42);
        PlayerPrefs.SetInt("coins", 7);
        PlayerPrefs.SetInt("openedChests", 1);
        Boot();
        Assert.Equal("TOP: 42", UI.bestInitial.text);
        Assert.Equal("7", UI.money.text);
        Assert.Equal("1", UI.ChestMenuNumber.text);
        Assert.True(UI.roomButton.activeSelf && UI.marketButton.activeSelf);
        Assert.True(UI.tuto.activeSelf);

        PlayRound(3);
        Assert.True(UI.tuto == null);
        Assert.Equal(0, PlayerPrefs.GetInt("doTutorial", 1));
    }

    /// <summary>
    /// A DoAction tap with true starts the round, and 10 frames later the timer bar is narrower
    /// than at the start. A score of 100 after PlayRound(99) means the starting tap counted as one
    /// point. By then the log holds the milestone and heartbeat audio and an interstitial ad. The
    /// end screen shows share but not rate or ranking, and a chest count of 1.
    /// </summary>
    [Fact]
    public void ARoundScoresBeatsAndEnds()
    {
        Returning();
        Boot();
        Run("tap Interface.DoAction true", "frames 1");
        Assert.True(Control.instance.gameStarted);
        float fullBar = UI.bar.sizeDelta.x;
        Run("frames 10");
        Assert.True(UI.bar.sizeDelta.x < fullBar);

        PlayRound(99);
        Assert.Equal(100, Control.instance.currentScore);
        Assert.Contains("[audio] hop_milestone", Out);
        Assert.Contains("[audio] heartbeat", Out);
        Assert.Contains("[ad] interstitial", Out);
        Assert.Equal(100, Control.instance.bestScore.content);
        Assert.True(UI.gameVeil.gameObject.activeSelf && UI.endGameButtons.activeSelf && UI.tirajas.gameObject.activeSelf);
        Assert.True(UI.endGameShare.activeSelf && !UI.endGameRate.activeSelf && !UI.endGameRanking.activeSelf);
        Assert.True(UI.endGameChests.activeSelf);
        Assert.Equal("1", UI.endGameChestsNumber.text);
    }

    /// <summary>
    /// A pet id added to Unlocks.pending is shown by CheckUnlock before any new game. Collect moves
    /// its unlocked pref to 0, and Back returns to the end buttons. NextGame then records GameOver
    /// as the previous veil interface and clears fail and gameStarted.
    /// </summary>
    [Fact]
    public void NextGameShowsPendingUnlocksFirstThenANewGame()
    {
        Returning();
        Boot();
        PlayRound(1);
        Unlocks.pending.Add(3);
        Run("tap Interface.CheckUnlock");
        Assert.Equal(3, Unlock.instance.shownPet);

        Run("tap Unlock.Collect", "frames 1", "tap DreamlandButtons.Back");
        Assert.Equal(0, Purchases.unlocked.prefs[3].content);
        Assert.True(Unlock.instance == null && UI.endGameButtons.activeSelf);

        NextGame();
        Assert.Equal(Interface.VeilInterfaces.GameOver, Interface.previous);
        Assert.False(UI.endGameButtons.activeSelf || UI.overveil.veil.gameObject.activeSelf);
        Assert.False(Control.instance.fail || Control.instance.gameStarted);
    }

    /// <summary>
    /// Pause outside a round opens Options. Inside a round (a DoAction tap plus two frames) it
    /// shows the pause screen, and Control.instance.time stays fixed across 30 frames. Escape
    /// resumes without raising the exit prompt, and one frame later time is below the paused value,
    /// so the round clock counts down.
    /// </summary>
    [Fact]
    public void PauseShowsOptionsOutsideARoundAndThePauseScreenInOne()
    {
        Returning();
        Boot();
        Run("tap Interface.Pause");
        Assert.NotNull(Find<Options>());
        Run("tap Options.Back", "tap Interface.DoAction true", "frames 2", "tap Interface.Pause");
        Assert.True(UI.pauseScreen.activeSelf);
        float time = Control.instance.time;
        Run("frames 30");
        Assert.Equal(time, Control.instance.time);

        Run("key Escape", "frames 1");
        Assert.False(UI.pauseScreen.activeSelf || UI.sureExit.activeSelf);
        Assert.True(Control.instance.time < time);
    }

    /// <summary>
    /// Taps every Options button in one run, then reads each saved choice and the log line it
    /// produced. One tap each leaves sound, music and notifications at 0 and language and
    /// options_connect at 1. Restore leaves pet 1 locked at -1.
    /// </summary>
    [Fact]
    public void OptionsButtonsAndTheirSavedChoices()
    {
        Returning();
        Boot();
        Run("tap Interface.Pause", "tap Options.Sound", "tap Options.Music", "tap Options.Notifs", "tap Options.Language 1",
            "tap Options.MoreGames", "tap Options.GCenterButton", "tap Options.Ranking", "tap Options.Achievements",
            "tap Options.Restoress", "tap Options.ClickVersion");
        Assert.Equal(0, PlayerPrefs.GetInt("options_sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("options_music"));
        Assert.Equal(0, PlayerPrefs.GetInt("options_notifs"));
        Assert.Equal(1, PlayerPrefs.GetInt("language_option"));
        Assert.Equal(1, PlayerPrefs.GetInt("options_connect"));
        Assert.Contains("[notif] reminder cancelled", Out);
        Assert.Contains("[url] " + Options.platonicStore, Out);
        Assert.Contains("[gcenter] signed in as", Out);
        Assert.Contains("[gcenter] leaderboard 0" + System.Environment.NewLine, Out);
        Assert.Contains("[gcenter] achievements" + System.Environment.NewLine, Out);
        Assert.Contains("[billing] restore", Out);
        Assert.Equal(-1, Purchases.unlocked.prefs[1].content);
        Assert.StartsWith("V1.0 | ", Find<Options>().versionText.text);
        // The log is searched from the notifications tap onward, so none of the later button taps
        // may play audio once sound and music are off.
        Assert.DoesNotContain("[audio]", Out.Substring(Out.IndexOf("[notif] reminder cancelled")));

        // Consent opens over Options. After Less16, Escape leaves Options closed and Control
        // unblocked, with no exit prompt.
        Run("tap Options.Consent");
        Assert.NotNull(Find<Belnoren.Consent>());
        Run("tap Consent.Less16", "key Escape");
        Assert.True(Find<Options>() == null);
        Assert.False(Control.instance.blocked || UI.sureExit.activeSelf);

        // A relaunch (a new process: signed out) signs in again as saved.
        GCenter.logged = false;
        GCenter.id = string.Empty;
        // Only log text written after this point counts, so the leaderboard line must come from
        // the sign-in done by the new boot.
        int from = Out.Length;
        Boot();
        Run("tap Interface.Pause", "tap Options.Ranking");
        Assert.Contains("[gcenter] leaderboard 0" + System.Environment.NewLine, Out.Substring(from));
    }

    /// <summary>
    /// The credits bubble changes its name over time: Member 1 at open and Member 4 after 151
    /// frames. Tapping bubble button 2 shows Member 3. The social link is first logged in its
    /// app-scheme form, and the DoesNotContain check shows that its web address is logged only
    /// after 61 more frames.
    /// </summary>
    [Fact]
    public void CreditsBubblesLinksAndTheDraggedRoom()
    {
        Returning();
        Boot();
        Run("tap Interface.Pause", "tap Options.Credits");
        Credits credits = Find<Credits>();
        Assert.Equal("Member 1", TextOf("miimoNameText"));
        Run("frames 151");
        Assert.Equal("Member 4", TextOf("miimoNameText"));
        Run("tap Credits.ChangeBubbleButton 2", "tap Credits.OpenPageButton", "tap Credits.Web", "tap Credits.NormalTwitter");
        Assert.Equal("Member 3", TextOf("miimoNameText"));
        Assert.Contains("[url] https://www.instagram.com/example_member3/", Out);
        Assert.Contains("[url] " + Credits.platonicWeb, Out);
        Assert.Contains("[url] twitter:///user?screen_name=ExampleStudio", Out);
        Assert.DoesNotContain("[url] https://www.twitter.com/ExampleStudio/", Out);
        Run("frames 61");
        Assert.Contains("[url] https://www.twitter.com/ExampleStudio/", Out);

        // A drag of 500 100 must stop the room at minRoomPos, to three decimals, and hide the
        // right marker. Holding move button 1 for 60 frames and then sending 0 reaches maxRoomPos
        // and hides the left marker. Escape then closes Credits back to Options.
        Transform room = Field<GameObject>(credits, "room").transform;
        Run("drag 500 100", "frames 5");
        Assert.Equal(credits.minRoomPos, room.position.x, 3);
        Assert.False(Field<GameObject>(credits, "RightMarkerRoom").activeSelf);
        Run("tap Credits.MoveRoomButton 1", "frames 60", "tap Credits.MoveRoomButton 0");
        Assert.Equal(credits.maxRoomPos, room.position.x, 3);
        Assert.False(Field<GameObject>(credits, "LeftMarkerRoom").activeSelf);

        Run("key Escape");
        Assert.True(Find<Credits>() == null);
        Assert.NotNull(Find<Options>());
    }

    /// <summary>
    /// Rate opens from game over, and Back returns to the end buttons. With Rate.lastRate set,
    /// CheckUnlock shows Rate before the next game. RateNow logs the store URL, closes Rate and
    /// leaves a fresh round with the end buttons hidden and fail cleared. Opened from Options, Rate
    /// replaces Options, and Escape brings Options back.
    /// </summary>
    [Fact]
    public void RateFromGameOverFromOptionsAndForcedBeforeTheNextGame()
    {
        Returning();
        Boot();
        PlayRound(1);
        Run("tap Interface.EnterRateFromGame");
        Assert.NotNull(Find<Rate>());
        Run("tap Rate.Back");
        Assert.True(Find<Rate>() == null);
        Assert.True(UI.endGameButtons.activeSelf);

        Rate.lastRate = true;
        Run("tap Interface.CheckUnlock");
        Assert.NotNull(Find<Rate>());
        Run("tap Rate.RateNow", "frames 20");
        Assert.Contains("[url] " + Rate.storeURL, Out);
        Assert.True(Find<Rate>() == null);
        Assert.False(UI.endGameButtons.activeSelf || Control.instance.fail);

        Run("tap Interface.Pause", "tap Options.Rate");
        Assert.True(Find<Options>() == null);
        Run("key Escape");
        Assert.True(Find<Rate>() == null);
        Assert.NotNull(Find<Options>());
    }

    /// <summary>
    /// Sharing after a 60-point round reports a new best. Sharing from a collected unlock names pet
    /// 2 and leaves the flash veil off.
    /// </summary>
    [Fact]
    public void ShareAtGameEndAndFromTheUnlockScreen()
    {
        Returning();
        Boot();
        PlayRound(60);
        Run("tap Interface.Share 3");
        Assert.Contains("[share] Bunny hopped 60 - a new best!", Out);

        Unlocks.pending.Add(2);
        Run("tap Interface.CheckUnlock", "tap Unlock.Collect", "tap DreamlandButtons.Share");
        Assert.Contains("[share] I got a new pet: Dog!", Out);
        Assert.False(UI.flash.veil.activeSelf);
    }

    /// <summary>
    /// With 200 coins the dreamland banner is a button with its go state shown. Entering and
    /// confirming with DoAction true costs 100 (200 to 100) and shows a locked pet that Collect
    /// unlocks. Buy confirmed with DoAction false spends the last 100 (100 to 0) on a different
    /// pet. Play makes that pet current, closes Dreamland and Unlock, and starts a round with
    /// Control active.
    /// </summary>
    [Fact]
    public void DreamlandGivesAPetForAHundredCoins()
    {
        Returning();
        PlayerPrefs.SetInt("coins", 200);
        Boot();
        PlayRound(1);
        Tiraja_Dreamland banner = Find<Tiraja_Dreamland>();
        Assert.True(banner.isButton && banner.goes.activeSelf);

        Run("tap Tiraja_Dreamland.DoClick", "tap Interface.DoAction true");
        Assert.Equal(100, Control.instance.coins.content);
        int pet = Unlock.instance.shownPet;
        Assert.True(Purchases.unlocked.prefs[pet].content < 0);
        Run("tap Unlock.Collect", "frames 1");
        Assert.Equal(0, Purchases.unlocked.prefs[pet].content);

        Run("tap DreamlandButtons.Buy", "tap Interface.DoAction false", "tap Unlock.Collect", "frames 1");
        Assert.Equal(0, Control.instance.coins.content);
        int second = Unlock.instance.shownPet;
        Assert.NotEqual(pet, second);
        Run("tap DreamlandButtons.Play", "frames 20");
        Assert.Equal(second, Control.characterIndex.content);
        Assert.True(Find<Dreamland>() == null && Unlock.instance == null);
        Assert.False(UI.endGameButtons.activeSelf || Control.instance.fail);
        Assert.True(Control.instance.gameObject.activeSelf);
    }

    /// <summary>
    /// The pinata banner needs hasPinata. Three hits and Collect take coins from 60 to 110, so the
    /// pinata paid 50; they also clear hasPinata and show the jackpot buy. Buy closes the pinata
    /// and opens Dreamland for 100 (110 to 10). Backing out returns to the end buttons with the
    /// scenario background shown.
    /// </summary>
    [Fact]
    public void PinataBreaksPaysAndLeadsToDreamland()
    {
        Returning();
        PlayerPrefs.SetInt("hasPinata", 1);
        PlayerPrefs.SetInt("coins", 60);
        Boot();
        PlayRound(1);
        Tiraja_Pinata banner = Find<Tiraja_Pinata>();
        Assert.True(banner.isButton && banner.pinata.activeSelf);

        Run("tap Tiraja_Pinata.DoClick", "tap Pinata.Hit", "tap Pinata.Hit", "tap Pinata.Hit", "tap PinataButtons.Collect", "frames 1");
        Assert.Equal(110, Control.instance.coins.content);
        Assert.Equal(0, PlayerPrefs.GetInt("hasPinata"));
        Assert.True(Find<PinataButtons>().buyJackpot.activeSelf);

        Run("tap PinataButtons.Buy");
        Assert.True(Find<Pinata>() == null);
        Assert.NotNull(Find<Dreamland>());
        Assert.Equal(10, Control.instance.coins.content);

        Run("tap Interface.DoAction true", "tap Unlock.Collect", "frames 1", "tap DreamlandButtons.Back");
        Assert.True(Find<Dreamland>() == null);
        Assert.True(UI.endGameButtons.activeSelf && Scenario.instance.background.gameObject.activeSelf);
    }

    /// <summary>
    /// After one round the IAP banner's button is enabled, the trial text is shown, there is no
    /// store banner, and the trial banner's own Button is disabled. An unapproved click logs an
    /// unpaid purchase and leaves the pet locked. Trying puts character 1 on for one round; after
    /// that round the trial banner is gone, and NextGame restores character 0.
    /// </summary>
    [Fact]
    public void TrialIapAndStoreBanners()
    {
        Returning();
        Boot();
        PlayRound(1);
        Tiraja_IAP iap = Find<Tiraja_IAP>();
        Assert.NotNull(Find<Tiraja_TryText>());
        Assert.True(Find<Tiraja_Store>() == null);
        Assert.True(iap.GetComponent<Button>().enabled);
        Assert.False(Find<Tiraja_Try>().GetComponent<Button>().enabled);

        Run("tap Tiraja_IAP.DoClick");
        Assert.Contains("[billing] pet_" + iap.currentIndex + " unpaid", Out);
        Assert.True(Purchases.unlocked.prefs[iap.currentIndex].content < 0);

        Run("tap TryButton.DoClick", "frames 20");
        Assert.Equal(1, Control.characterIndex.content);
        PlayRound(1);
        Assert.True(Find<Tiraja_Try>() == null);
        NextGame();
        Assert.Equal(0, Control.characterIndex.content);

        // The store's way back to a new game, and a relaunch, also give the pet back.
        PlayRound(1);
        Run("tap TryButton.DoClick", "frames 20");
        PlayRound(1);
        Run("tap Interface.GoStore", "frames 20", "tap Store.Back", "frames 20");
        Assert.Equal(0, Control.characterIndex.content);
        PlayRound(1);
        Run("tap TryButton.DoClick", "frames 20");
        PlayRound(1);
        // A second Boot in the middle of a trial must also put character 0 back.
        Boot();
        Assert.Equal(0, Control.characterIndex.content);

        // Owning pet 4 turns the store banner into a button.
        Own(4);
        PlayRound(1);
        Assert.True(Find<Tiraja_Store>().isButton);
    }

    /// <summary>
    /// After Returning the popup reads 1 chest to open, and Escape closes it without the exit
    /// prompt. Adding 2 candy chests makes 3. Tapping one opens OpenChest over the end screen,
    /// leaving 2 and counting 1 opened. Closing it returns to the end buttons with the count at 2.
    /// </summary>
    [Fact]
    public void ChestPopupCountsOpensAndGoesBackWhereItWasOpened()
    {
        Returning();
        Boot();
        Run("tap Interface.ChestsPopup 0");
        Assert.Equal("1 chest to open", Find<ChestPopup>().chestPopupText.text);
        Run("key Escape");
        Assert.True(Find<ChestPopup>() == null);
        Assert.False(UI.sureExit.activeSelf);

        PlayRound(1);
        PlayerPrefs.SetInt("chests_" + (int)HappygotchiMeta.Theme.Candy, 2);
        Run("tap Interface.ChestsPopup 2");
        Assert.Equal("3 chests to open", Find<ChestPopup>().chestPopupText.text);
        Run("tap ChestPopup.TapChest");
        Assert.NotNull(OpenChest.instance);
        Assert.False(UI.endGameButtons.activeSelf);
        Assert.Equal(2, GotchiStats.ChestsLeft());
        Assert.Equal(1, GotchiStats.openedChests.content);

        Run("tap OpenChest.Close", "frames 1");
        Assert.True(OpenChest.instance == null);
        Assert.True(UI.endGameButtons.activeSelf && UI.endGameChests.activeSelf);
        Assert.Equal("2", UI.endGameChestsNumber.text);
    }

    /// <summary>
    /// With 150 coins, star pack 3 reads 100 stars and price 0 reads Not available. An unapproved
    /// buy of pack 0 logs unpaid and keeps 150 coins. Back destroys a shop opened from the game and
    /// unblocks Control.
    /// </summary>
    [Fact]
    public void ShopLabelsUnpaidStarsAndEachWayBack()
    {
        Returning();
        PlayerPrefs.SetInt("coins", 150);
        Boot();
        Run("tap Interface.ShopFromGame");
        InterfaceShopStars stars = Find<InterfaceShopStars>();
        Assert.Equal("100 stars", stars.textos[3].GetComponent<Text>().text);
        Assert.Equal("Not available", stars.starsPrices[0].GetComponent<Text>().text);
        Run("tap InterfaceShopStars.buyStars 0");
        Assert.Contains("[billing] stars_0 unpaid", Out);
        Assert.Equal(150, Control.instance.coins.content);
        Run("tap InterfaceShopStars.Back");
        Assert.True(InterfaceShop.instance == null);
        Assert.False(Control.instance.blocked);

        // From the room: a chest bought there, opened, a look at the shop from the chest, then back
        // through the shop to the room.
        Run("tap Interface.EnterHappygotchi", "frames 20", "tap InterfaceRoom.ShopButton", "tap InterfaceShopStars.SwitchToChests",
            "tap InterfaceShopChests.BuyChest", "frames 1");
        // The chest cost 100 (150 to 50), and with the chest already held the popup counts 2.
        // Opening one closes the shop. A shop opened from the chest closes back to the chest.
        // Closing the chest reopens the shop that was opened from the room, and that shop's Back
        // returns to the room.
        Assert.Equal(50, Control.instance.coins.content);
        Assert.Equal("2 chests to open", Find<ChestPopup>().chestPopupText.text);
        Run("tap ChestPopup.TapChest");
        Assert.True(InterfaceShop.instance == null && OpenChest.instance != null);
        Run("tap OpenChest.ShopButton", "tap InterfaceShopStars.Back");
        Assert.True(InterfaceShop.instance == null && OpenChest.instance.gameObject.activeSelf);
        Run("tap OpenChest.Close");
        Assert.NotNull(InterfaceShop.instance);
        Run("tap InterfaceShopStars.Back");
        Assert.True(UI.currentRoom.activeSelf, "the shop opened from the room went back to the game");
    }

    /// <summary>
    /// The store sets UI.onStore and blocks Control, and its shop and its chest both return to the
    /// store. Store.Back starts a new game without end buttons. The chest opened from the menu
    /// closes back there, using up the second of the two chests, one from Returning and one candy.
    /// From the room, the store replaces the room and Back restores it, and leaving the room then
    /// scoring with DoAction true gives 1.
    /// </summary>
    [Fact]
    public void PetStoreFromGameOverToItsShopChestsAndANewGameThenTheRoom()
    {
        Returning();
        Own(4);
        PlayerPrefs.SetInt("chests_" + (int)HappygotchiMeta.Theme.Candy, 1);
        Boot();
        PlayRound(1);
        Run("tap Tiraja_Store.DoClick", "frames 20");
        Assert.True(UI.onStore && Control.instance.blocked && Store.instance.isActiveAndEnabled);

        Run("tap Store.Shop", "tap InterfaceShopStars.Back");
        Assert.True(UI.onStore && InterfaceShop.instance == null && Store.instance.isActiveAndEnabled);

        Run("tap Store.Chest", "tap ChestPopup.TapChest");
        Assert.NotNull(OpenChest.instance);
        Run("tap OpenChest.Close", "frames 20");
        Assert.True(OpenChest.instance == null && UI.onStore && Store.instance.isActiveAndEnabled);

        // Out to a new game: a chest opened from its menu closes back to that menu.
        Run("tap Store.Back", "frames 20");
        Assert.False(UI.onStore || Control.instance.blocked || UI.endGameButtons.activeSelf);
        Run("tap Interface.ChestsPopup 0", "tap ChestPopup.TapChest", "tap OpenChest.Close", "frames 1");
        Assert.False(UI.endGameButtons.activeSelf, "the last round's game-over screen came back over the new game");
        Assert.Equal(0, GotchiStats.ChestsLeft());

        Run("tap Interface.GoStore", "frames 20", "tap Store.Room", "frames 20");
        Assert.False(UI.onStore);
        Assert.NotNull(InterfaceRoom.instance);

        // From the room to the store and back to the room, then to the game.
        Run("tap InterfaceRoom.StoreButton", "frames 20");
        Assert.True(UI.onStore && UI.currentRoom == null);
        Run("tap Store.Back", "frames 20");
        Assert.True(!UI.onStore && UI.currentRoom.activeSelf);
        Run("tap InterfaceRoom.BackButton", "frames 2", "tap Interface.DoAction true");
        Assert.Equal(1, Control.instance.currentScore);
    }

    /// <summary>
    /// Entering the room shows 1 chest and saves initializedObjects as 1. Opening the chest hides
    /// the room. Closing it shows the room again with 0 chests, and BackButton destroys the room
    /// and leaves Control unblocked.
    /// </summary>
    [Fact]
    public void RoomChestsAndBackToTheGame()
    {
        Returning();
        Boot();
        Run("tap Interface.EnterHappygotchi", "frames 20");
        Assert.Equal("1", InterfaceRoom.instance.chestNumber.text);
        Assert.Equal(1, PlayerPrefs.GetInt("initializedObjects"));

        Run("tap InterfaceRoom.ChestButton", "tap ChestPopup.TapChest");
        Assert.False(UI.currentRoom.activeSelf);
        Run("tap OpenChest.Close");
        Assert.True(UI.currentRoom.activeSelf && OpenChest.instance == null);
        Assert.Equal("0", InterfaceRoom.instance.chestNumber.text);

        Run("tap InterfaceRoom.BackButton", "frames 1");
        Assert.True(UI.currentRoom == null);
        Assert.False(Control.instance.blocked);
    }

    /// <summary>
    /// Escape on the game screen shows the exit prompt and Exit hides it. Leave sets
    /// Application.quitRequested and logs the quit.
    /// </summary>
    [Fact]
    public void EscapeOnTheGameScreenAsksBeforeLeaving()
    {
        Returning();
        Boot();
        Run("key Escape");
        Assert.True(UI.sureExit.activeSelf);
        Run("tap SureLeave.Exit");
        Assert.False(UI.sureExit.activeSelf);

        Run("key Escape", "tap SureLeave.Leave");
        Assert.True(Application.quitRequested);
        Assert.Contains("[app] quit", Out);
    }

    /// <summary>
    /// On the way to the store the loading graphic turns, so its rotation z must differ after 3
    /// frames.
    /// </summary>
    [Fact]
    public void TheLoadingSpinnerTurns()
    {
        Returning();
        Boot();
        Run("tap Interface.GoStore", "frames 20");
        Transform spinner = Find<Loading>().graphic;
        float before = spinner.localRotation.z;
        Run("frames 3");
        Assert.NotEqual(before, spinner.localRotation.z);
    }
}
