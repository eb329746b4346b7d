/*
 * These tests boot the game against a StatsServer fixture that serves a consent text and a JSON
 * config, tap through the UI, and check on-screen text, PlayerPrefs, the output log and the hits
 * the server recorded. Each test calls server.Use before Boot, and sets any returning-player or
 * PlayerPrefs state before Boot too, because both are read during startup. Because it is a class
 * fixture, xUnit hands the same server instance to every test in this class.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// What goes through the stats host: the consent text and counters, the remote config.
/// </summary>
public class ServerTests : GameTest, IClassFixture<StatsServer>
{
    // Every season's gift shown (the config's hide keys at "0").
    const string allSeasons = "{\"hideChristmas\":\"0\",\"hideParty\":\"0\",\"hideValentines\":\"0\",\"hideSPatrick\":\"0\",\"hideEaster\":\"0\",\"hideMexico\":\"0\",\"hidePool\":\"0\",\"hideBeach\":\"0\",\"hideIceCream\":\"0\",\"hideSchool\":\"0\",\"hideHalloween\":\"0\",\"hideDayOfTheDead\":\"0\"}";

    // This month's gift theme and its index in GiftChestPopup's arrays (December 0 ... November 11).
    static readonly HappygotchiMeta.Theme[] seasons =
    {
        HappygotchiMeta.Theme.Christmas, HappygotchiMeta.Theme.Party, HappygotchiMeta.Theme.Valentines,
        HappygotchiMeta.Theme.SPatrick, HappygotchiMeta.Theme.Easter, HappygotchiMeta.Theme.Mexico,
        HappygotchiMeta.Theme.Pool, HappygotchiMeta.Theme.Beach, HappygotchiMeta.Theme.IceCream,
        HappygotchiMeta.Theme.School, HappygotchiMeta.Theme.Halloween, HappygotchiMeta.Theme.DayOfTheDead,
    };

    /// <summary>
    /// Shared by all tests in this class, so each test sets what it serves with Use before booting.
    /// </summary>
    readonly StatsServer server;

    public ServerTests(StatsServer server)
    {
        this.server = server;
    }

    static int Season
    {
        // December's 12 % 12 gives 0, so January is 1 and November is 11; for example, March
        // yields 3, which is SPatrick in seasons.
        get { return DateTime.Now.Month % 12; }
    }

    static int GiftChests
    {
        // The key uses the theme's enum value rather than the array index, and -1 means the count
        // was never written.
        get { return PlayerPrefs.GetInt("chests_" + (int)seasons[Season], -1); }
    }

    static string[] Texts(Belnoren.Consent consent)
    {
        // Reduces the prompt's text components to plain strings so they can be compared with the
        // expected array.
        return Array.ConvertAll(consent.texts, t => t.text);
    }

    [Fact]
    public void FirstLaunchConsentFromTheServerText()
    {
        // "|" splits the title, age question and count question, and "$" splits one language's set
        // from the next; the second argument is the config JSON.
        server.Use("Title|Age?|Count?$Titulo|Idade?|Contar?", "{}");
        Boot();
        Belnoren.Consent consent = Find<Belnoren.Consent>();
        Assert.Equal(new[] { "Title", "Age?", "Count?" }, Texts(consent));
        // No analytics runs until consent is given, and one does run once Yes is tapped.
        Assert.Equal(0, Analytics());

        Run("tap Consent.Privacy", "tap Consent.More16");
        Assert.Contains("[url] http://studio.example/legal/privacy_hop.html", Out);
        Assert.True(consent.step2.activeSelf && !consent.step1.activeSelf);
        Run("tap Consent.Yes");
        Assert.True(Find<Belnoren.Consent>() == null);
        Assert.Equal(1, Analytics());
        Assert.Contains("yes", server.Hits());
    }

    [Fact]
    public void SeasonalGiftChestPopupOpensThisMonthsChest()
    {
        server.Use("Title|Age?|Count?", allSeasons);
        Returning();
        PlayerPrefs.SetInt("initializedObjects", 1);
        Boot();
        GiftChestPopup popup = Find<GiftChestPopup>();
        Assert.Equal(Localization.GetText("gift_title", Season), popup.title.text);
        int days = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
        string month = Localization.GetText("gift_month", Season);
        // Only a 31-day month gets "st"; 28, 29 and 30 all get "th", so April reads "From the 1st
        // to the 30th of".
        Assert.Equal("From the 1st to the " + days + (days == 31 ? "st" : "th") + " of " + month, popup.seasonText.text);

        Run("tap GiftChestPopup.TapChest");
        Assert.True(Find<GiftChestPopup>() == null);
        // Tapping the chest sets this month's count to 0.
        Assert.Equal(0, GiftChests);
        Run("tap OpenChest.Close", "frames 1");
        Assert.True(OpenChest.instance == null);
        // The extra frame lets the chest close before the input block is checked.
        Assert.False(Control.instance.blocked);
    }

    [Fact]
    public void SailorCatPopupWhileLockedAndEnabled()
    {
        server.Use("Title|Age?|Count?", "{\"sailorCatActive\":\"1\"}");
        Returning();
        Boot();
        SailorCatPopup popup = Find<SailorCatPopup>();
        int panel = PlayerPrefs.GetInt("sailorCatsPopupPanel", -1);
        // The panel index is 0 or 1, so 1 - panel is the other panel; the analytics label is A for
        // 0 and B for 1.
        Assert.True(popup.panels[panel].activeSelf && !popup.panels[1 - panel].activeSelf);
        Assert.Contains("[analytics] SCPopup:Visto" + (panel == 0 ? "A" : "B") + " 1", Out);

        Run("tap SailorCatPopup.Buy");
        Assert.Contains("[billing] pet_8 unpaid", Out);
        Assert.True(Find<SailorCatPopup>() == null);
        // An unpaid billing result leaves item 8 with negative content.
        Assert.True(Purchases.unlocked.prefs[8].content < 0);
    }

    [Fact]
    public void LegalCountsTheFirstChoiceThenEachChangeAndMinorBeatsConsent()
    {
        server.Use("Title|Age?|Count?", "{}");
        Boot();
        Run("tap Consent.More16", "tap Consent.No");
        // The first choice posts both its answer and "total".
        Assert.Equal(new[] { "no", "total" }, server.Hits());
        Assert.False(Belnoren.Legal.consented);

        Run("tap Interface.Pause", "tap Options.Consent", "tap Consent.More16", "tap Consent.Yes");
        Assert.True(Belnoren.Legal.consented);
        Assert.Equal(1, Analytics());

        Run("tap Options.Consent", "tap Consent.Less16", "tap Options.Consent", "tap Consent.Less16");
        // Changing from no to yes posts "no_yes", and the first Less16 posts "yes_min"; the second
        // Less16 adds no hit.
        Assert.Equal(new[] { "no", "total", "no_yes", "yes_min" }, server.Hits());
        Assert.Equal(1, PlayerPrefs.GetInt("legal_consent"));
        // The stored consent stays 1, but declaring under 16 still turns consent and analytics
        // off.
        Assert.False(Belnoren.Legal.consented);
        Assert.Equal(0, Analytics());
    }

    [Fact]
    public void LegalServerTextNHidesThePromptAndCountsAsConsented()
    {
        // A server text of "N" skips the prompt, counts as consent, hides the options toggle and
        // sends no hits.
        server.Use("N", "{}");
        Boot();
        Assert.True(Find<Belnoren.Consent>() == null);
        Assert.True(Belnoren.Legal.consented);
        Run("tap Interface.Pause");
        Assert.False(Find<Options>().consentTGO.activeSelf);
        Assert.Empty(server.Hits());
    }

    [Fact]
    public void ConsentTextOfLanguageOneIsTheServerTextsSecondPart()
    {
        server.Use("A|B|C$D|E|F", "{}");
        // Language option 1 picks the part after "$".
        PlayerPrefs.SetInt("language_option", 1);
        Boot();
        Assert.Equal(new[] { "D", "E", "F" }, Texts(Find<Belnoren.Consent>()));
    }

    [Fact]
    public void SeasonalGiftHiddenByDefaultThenOnceFromANeverSetCount()
    {
        server.Use("Title|Age?|Count?", "{}");
        Returning();
        PlayerPrefs.SetInt("initializedObjects", 1);
        Boot();
        Assert.True(Find<GiftChestPopup>() == null);
        // With an empty config the gift is hidden and the count is never written.
        Assert.Equal(-1, GiftChests);

        server.Use("Title|Age?|Count?", allSeasons);
        Boot();
        Assert.NotNull(Find<GiftChestPopup>());
        // Showing the popup sets the count to 1, and the boot at 159 does not show it again.
        Assert.Equal(1, GiftChests);
        Run("tap GiftChestPopup.Close");
        Assert.True(Find<GiftChestPopup>() == null);

        Boot();
        Assert.True(Find<GiftChestPopup>() == null);
        Assert.Equal(1, GiftChests);
    }

    [Fact]
    public void GiftChestPopupDaysAreBareNumbersOutsideEnglish()
    {
        server.Use("Title|Age?|Count?", allSeasons);
        Returning();
        PlayerPrefs.SetInt("initializedObjects", 1);
        PlayerPrefs.SetInt("language_option", 1);
        Boot();
        int days = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
        // In language 1 the days are plain numbers with no "st" or "th".
        Assert.Equal("De 1 a " + days + " de " + Localization.GetText("gift_month", Season), Find<GiftChestPopup>().seasonText.text);
    }

    [Fact]
    public void OnlineConfigDefaultsForBadIntsAndBoolsOtherThanZero()
    {
        // "two" is not an integer, so the count falls back to its default, and the three Store
        // taps below open only the first URL.
        server.Use("Title|Age?|Count?", "{\"sailorCatActive\":\"0\",\"fimoCount\":\"two\",\"fimoURL0\":\"http://127.0.0.1/zero\",\"fimoURL1\":\"http://127.0.0.1/one\"}");
        Returning();
        Boot();
        Assert.True(Find<SailorCatPopup>() == null);
        Run("tap Interface.Pause", "tap Options.Store", "tap Options.Store", "tap Options.Store");
        Assert.Contains("[url] http://127.0.0.1/zero", Out);
        Assert.DoesNotContain("[url] http://127.0.0.1/one", Out);

        // Any value other than "0" counts as on, so "no" still shows the popup.
        server.Use("Title|Age?|Count?", "{\"sailorCatActive\":\"no\"}");
        Boot();
        Assert.NotNull(Find<SailorCatPopup>());
    }
}
