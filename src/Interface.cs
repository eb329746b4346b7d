/*
 * Runs the game's on-screen overlay in Unity. It slides HUD panels on and off screen, animates the
 * timer bar and the score and coin counters, plays the end-of-game sequence, and switches between
 * the game, store, room, chest, shop, options, rate, credits, dreamland, pinata and unlock
 * screens. FullVeil leaves the screen named by the static previous field and enters the one named
 * by next; overveil.Show calls pass the same kind of pair. Each frame, Update reads
 * Control.instance's time, score and coins to redraw the HUD, and after GameEnd it times the veil
 * fade, interstitial, tirajas trigger and the elastic rise of the end buttons. DoStart must run
 * first, because it sets the static instance and the initiated flag.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using UnityEngine.Purchasing;
using LitJson;
using System.Linq;


/// <summary>
/// One live overlay is reached through the static instance field, so most screen changes elsewhere
/// go through its public methods.
/// </summary>
public class Interface : MonoBehaviour
{
    /// <summary>
    /// Only the RGB of this colour is used as is; its 0.4 alpha is the ceiling that Update ramps
    /// toward, and the veil is reset to alpha 0 whenever it is hidden or a game ends.
    /// </summary>
    private Color gameVeilColor = new Color(0f, 0f, 0f, 0.4f);
    /// <summary>
    /// Assigned in DoStart; EnterStore reads it when it reactivates an existing store.
    /// </summary>
    public static Interface instance;

    public RectTransform bar;
    public Image barGraphic;
    /// <summary>
    /// best and bestInitial both show "TOP: " plus the best score, and Update rewrites them only
    /// when the best score differs from lastBest.
    /// </summary>
    public Text best, bestInitial, current, money;
    /// <summary>
    /// HandleCoins scales moneyTransform for the coin pop, and its height times that scale pushes
    /// pauseTransform down.
    /// </summary>
    public RectTransform moneyTransform;
    /// <summary>
    /// pauseTransform is offset by the money pop and topTransform by the score pop, so neighbouring
    /// widgets make room while the counter is enlarged.
    /// </summary>
    public RectTransform pauseTransform, currentTransform, topTransform;
    /// <summary>
    /// Copied into HShare.instance in DoStart; Share uses the separate share field below to prepare
    /// the picture.
    /// </summary>
    public HShare hshare;
    public Transform storeButton;
    /// <summary>
    /// Indexed by maxBeat in Update, which can be 0, 1 or 2, so at least three sprites are needed.
    /// </summary>
    public Sprite[] barcolors;
    public Image heartAlarm;
    /// <summary>
    /// The time of heartAlarmAnim's last key is read once as the heartbeat period in HeartBeat.
    /// </summary>
    public AnimationCurve heartAlarmAnim, coinSpinAnim;
    public Text daily;
    public RectTransform dailyTransform;
    public Transform heartzone;
    public HShare share;
    public GameObject tuto;
    /// <summary>
    /// endGameButtons is the panel that rises after a game; its first child is the default pulsing
    /// button, and the rate, share and ranking buttons are shown one at a time.
    /// </summary>
    public GameObject endGameButtons, endGameRate, endGameShare, endGameRanking, endGameChests;
    public Text endGameChestsNumber;
    public GameObject sureExit;
    public FlashFX flash;
    [HideInInspector]
    public Dreamland dreamland;
    [HideInInspector]
    public Pinata pinata;
    /// <summary>
    /// CheckEndGameVibr indexes tirajas 0 to 5 and casts slots 3, 4 and 5 to the try, store and IAP
    /// kinds, so the array must keep that order.
    /// </summary>
    public TirajasControl tirajas;
    public Image gameVeil;
    /// <summary>
    /// Runs the covered transition between screens; its Show calls are paired with FullVeil below.
    /// </summary>
    public Overveil overveil;

    /// <summary>
    /// Each prefab field below is paired with a hidden GameObject field that holds its live
    /// instance, so the screen can be destroyed or reactivated later.
    /// </summary>
    public GameObject store;
    [HideInInspector]
    public GameObject storeGO;
    public GameObject options;
    [HideInInspector]
    public GameObject optionsGO;
    public GameObject credits;
    [HideInInspector]
    public GameObject creditsGO;
    public GameObject pauseScreen;
    public GameObject rate;
    [HideInInspector]
    public GameObject rateGO;
    public Sprite[] etsyTextures;
    public ParticleSystem moneyParticles;
    public Camera shareCam;
    /// <summary>
    /// Set at the end of DoStart so the focus handler does not clear notifications before setup has
    /// run.
    /// </summary>
    private bool initiated;

    /// <summary>
    /// Share(int) casts button integers to this enum, so 0 is DreamLand through 4 for Store; the
    /// integer is also sent to analytics.
    /// </summary>
    public enum ShareLocation { DreamLand, Unlock, Purchased, EndGame, Store }

    /// <summary>
    /// Progress from 0 to 1 of the end buttons' rise; Update passes it through Easing.Elastic5.Out
    /// and blends between buttonsDown and buttonsUp, and GameEnd resets it to 0.
    /// </summary>
    private float buttonPosition = 1f;
    /// <summary>
    /// Pulse phase of the button in m_vibr; the vibr setter resets it to 0.25 whenever the target
    /// changes.
    /// </summary>
    private float vibrTime;
    private Transform m_vibr;

    /// <summary>
    /// These panels are moved by SoftAppear2 in 500-unit steps to show or hide them.
    /// </summary>
    public RectTransform barAppear2;
    public RectTransform currentAppear2;
    public RectTransform bestAppear2;
    public RectTransform bestInitialAppear2;
    public RectTransform moneyAppear2;
    public RectTransform pauseAppear2;
    public RectTransform ChestAppear;
    public RectTransform storetAppear;
    public Text ChestMenuNumber;
    public RectTransform menuAppear;

    public Material normalMaterial;
    public Material greyscaleMaterial;
    public Image pauseImage;
    public Image optionsImage;
    public GameObject shopPrefab;
    public GameObject roomButton;
    public GameObject marketButton;
    private InterfaceShop shop;

    /// <summary>
    /// firstComp makes CheckEndGameVibr decide rate eligibility once per game until ResetGameflags;
    /// doTuto comes from the saved tutorial flag; firstGame is set by the game that ends the
    /// tutorial.
    /// </summary>
    private bool firstComp = true, doTuto, firstGame;
    public enum VeilInterfaces { Splash, Chest, Miimos, GameOver, Ingame, Room };
    /// <summary>
    /// FullVeil switches on previous to leave a screen and on next to enter one; GoStore checks
    /// previous to decide where leaving the store returns.
    /// </summary>
    public static VeilInterfaces previous = VeilInterfaces.Ingame, next = VeilInterfaces.Ingame;
    [HideInInspector]
    public bool onStore;

    /// <summary>
    /// Keeps the sailor popup to at most one showing for the lifetime of this component.
    /// </summary>
    private bool sailorPopupShowed;

    /// <summary>
    /// -1 marks a size not yet read; HandleCoins and HandleHops fill these from the layout on their
    /// first frame.
    /// </summary>
    private float sizeAnimCoins = -1f;
    /// <summary>
    /// Base y of the pause button; SetDaily sets it to -180 when the daily banner is shown and
    /// -119.5 when it is hidden.
    /// </summary>
    private float pauseAnimCoins = -119.5f;
    private float sizeAnimHops = -1f;
    private float topAnimHops = -1f;
    /// <summary>
    /// A notch-dependent shift of the daily banner, computed in SetDaily.
    /// </summary>
    private float dailyNotchOffset;

    /// <summary>
    /// Starting at -1 means the first Update always writes the text, because real values never
    /// equal -1.
    /// </summary>
    private int lastBest = -1;
    private int preCharValue;
    private int lastCurrent = -1, lastMoney = -1;

    /// <summary>
    /// Seconds since GameEnd; Update compares it with its previous value so each timed step fires
    /// once.
    /// </summary>
    private float gameEndTime;

    /// <summary>
    /// doneEndGameShare stops the share button pulsing after a share; thisGameShare latches once
    /// 300 seconds have passed since the last rate button; rateActive stores the once-per-game rate
    /// decision.
    /// </summary>
    private bool gameEnded, doneEndGameShare, thisGameShare, rateActive;

    /// <summary>
    /// Static so other code can request the chest popup; Update consumes it on the next frame and
    /// clears it even when no shop-chest screen exists.
    /// </summary>
    public static bool chestFlag;
    /// <summary>
    /// Countdowns from 1.25 seconds that drive the pop of the coin and score counters.
    /// </summary>
    private float animCoins;
    private float animHops;
    private float heartbeatTime;
    /// <summary>
    /// -1 means the period has not been read yet; HeartBeat fills it from the curve's last key.
    /// </summary>
    public static float heartbeatTimeMax = -1f;
    /// <summary>
    /// The heartbeat sound plays when the looping phase crosses this point, once per cycle.
    /// </summary>
    private const float heartbeatTimeSound = 0.1f;

    /// <summary>
    /// Set by CloseRoom; FullVeil then unloads unused assets and clears it.
    /// </summary>
    public static bool discharge;

    /// <summary>
    /// 0 means no deferred action, 1 a deferred true side and 2 a deferred false side, stored by
    /// DoAction while first is true.
    /// </summary>
    private int delayedSide;


    /// <summary>
    /// Stays true until Update replays the first deferred action, so the very first DoAction call
    /// always waits one frame.
    /// </summary>
    private bool first = true;

    /// <summary>
    /// Write-only pulse target. A new target restores the old one's scale to 1 and restarts the
    /// phase at 0.25; PingPong(0.5, 1) is 0.5, which lerps to scale 1.0, so the pulse starts at
    /// normal size. Setting the same target again changes nothing, and null stops the pulse.
    /// </summary>
    public Transform vibr
    {
        set
        {
            if (m_vibr != value)
            {
                if (m_vibr != null)
                {
                    m_vibr.localScale = Vector3.one;
                }
                vibrTime = 0.25f;
                m_vibr = value;
            }
        }
    }

    /// <summary>
    /// Entry point called from outside; it must run before Update uses the rest of this component.
    /// </summary>
    public void DoStart()
    {
        instance = this;
        // Read before DoMain, because DoMain lays out the menu and tutorial based on it.
        doTuto = SaveCentral.GetBool("doTutorial");
        // Publishes the inspector-assigned share component through HShare's static field.
        HShare.instance = hshare;
        DoMain();
        NotifHH.ClearNotifs(true);
        initiated = true;
    }

    /// <summary>
    /// Resets the overlay to the main menu. It is reached from DoStart and from EnterGame(true), so
    /// it must be safe to run repeatedly; it shows or hides each element by state rather than
    /// toggling it.
    /// </summary>
    private void DoMain()
    {
        if (endGameButtons.activeSelf)
        {
            endGameButtons.SetActive(false);
        }
        // During the tutorial the menu sits two of its own heights below its rest position, out of
        // view.
        menuAppear.anchoredPosition = new Vector2(0f, (doTuto) ? -(menuAppear.sizeDelta.y * 2f) : 0f);
        if (tirajas.gameObject.activeSelf)
        {
            tirajas.gameObject.SetActive(false);
        }
        if (tuto != null)
        {
            if (doTuto)
            {
                tuto.gameObject.SetActive(true);
            }
            else
            {
                // Without a tutorial the object is destroyed; later null checks on tuto rely on
                // Unity treating destroyed objects as null.
                Destroy(tuto);
            }
        }
        // Zeroing the alpha here lets the next GameEnd fade start from clear.
        if (gameVeil.gameObject.activeSelf)
        {
            gameVeil.gameObject.SetActive(false);
            gameVeil.color = new Color(gameVeilColor.r, gameVeilColor.g, gameVeilColor.b, 0f);
        }
        // Moved down out of view: with down true, a y of 0 or more is reduced by 500.
        SoftAppear2(false, barAppear2, true, true);
        // The quest system decides whether a new game shows the daily banner, and SetDaily places
        // it and the pause button to match.
        SetDaily(QuestControl.ShowDailyBannerNewGame());
        SoftAppear2(false, currentAppear2, false, false);
        SoftAppear2(false, bestAppear2, false, false);
        SoftAppear2(true, bestInitialAppear2, false, false);
        SoftAppear2(true, moneyAppear2, true, false);
        // The pause/options button stays hidden for the whole tutorial.
        SoftAppear2(!doTuto, pauseAppear2, true, false);
        // The options and pause icons share one slot; here only options is opaque, matching Pause,
        // which opens options when no game has started.
        optionsImage.color = new Color(1f, 1f, 1f, 1f);
        pauseImage.color = new Color(1f, 1f, 1f, 0f);

        // Room and market buttons appear together once at least one chest has been opened, and are
        // hidden together otherwise.
        if (GotchiStats.openedChests.content > 0)
        {
            if (!roomButton.activeSelf)
            {
                roomButton.SetActive(true);
                marketButton.SetActive(true);
            }
        }
        else
        {
            if (roomButton.activeSelf)
            {
                roomButton.SetActive(false);
                marketButton.SetActive(false);
            }
        }
        // The chest badge shows only while chests remain, with the count as its text.
        int chestsLeft = GotchiStats.ChestsLeft();
        if (chestsLeft > 0)
        {
            ChestMenuNumber.text = chestsLeft.ToString();
            SoftAppear2(true, ChestAppear, false, false);
        }
        else {
            SoftAppear2(false, ChestAppear, false, false);
        }
        SoftAppear2(true, storetAppear, false, false);

        // After the game that ends the tutorial, the store button starts pulsing once.
        if (firstGame)
        {
            vibr = storeButton;
            firstGame = false;
        }

        // The sailor popup needs the tutorial done, no earlier showing this session, the character
        // still locked (pref below 0), a positive popup state, and the server flag, which defaults
        // to false.
        if (!doTuto && !sailorPopupShowed && Purchases.unlocked.prefs[(int)Control.Characters.SailorCat].content < 0 && GotchiStats.sailorCatsPopupState.content > 0
            && ServerConfigs.GetBool("sailorCatActive", false))
        {
            sailorPopupShowed = true;
            var popup = Instantiate(sailorCatPopup).GetComponent<SailorCatPopup>();
            var panelVariant = 0;
            // State 1 picks panel 0 or 1 at random once and saves it, because int Random.Range
            // excludes its upper bound; state 2 forces 0, state 3 forces 1, and any other state
            // keeps 0.
            switch (GotchiStats.sailorCatsPopupState.content)
            {
                case 1:
                    if (GotchiStats.sailorCatsPopupPanel.content < 0)
                    {
                        GotchiStats.sailorCatsPopupPanel.SetValue(UnityEngine.Random.Range(0, 2));
                    }
                    panelVariant = GotchiStats.sailorCatsPopupPanel.content;
                    break;
                case 2:
                    panelVariant = 0;
                    break;
                case 3:
                    panelVariant = 1;
                    break;
            }
            popup.Initialize(panelVariant);

            // Counts showings in save data; the analytics event below is sent only for the first.
            GotchiStats.sailorCatsPopupShowed.SetValue(GotchiStats.sailorCatsPopupShowed.content + 1);

            // Only the first showing in state 1 is reported, tagged A for panel 0 and B otherwise.
            if (GotchiStats.sailorCatsPopupShowed.content <= 1 && GotchiStats.sailorCatsPopupState.content == 1)
            {
                AnalyticsUn.SendGameAnalytics("SCPopup:Visto" + (GotchiStats.sailorCatsPopupPanel.content == 0 ? "A" : "B")
                    , GotchiStats.sailorCatsPopupShowed.content);
            }
        }
        else
        {
            // Seasonal gifts are checked only when the sailor popup is not shown, so one DoMain
            // opens at most one of these popups.
            CheckSeasonalPopups();
        }
    }

    /// <summary>
    /// Gives one free themed chest per season. The else-if chain grants at most one theme per call,
    /// and its order is the priority. Each branch needs the season active, its delivered flag
    /// unset, its server hide flag false, and objects initialized. A missing hide flag defaults to
    /// true, so no gift is given without server config.
    /// </summary>
    public void CheckSeasonalPopups()
    {
        if (Dreamland.onXmas && !GotchiStats.firstChristmasChestDelivered.content && !ServerConfigs.GetBool("hideChristmas", true) && GotchiStats.initializedObjects.content)
        {
            // The delivered flag is saved before the chest is added, so a later call cannot grant
            // the same theme twice.
            GotchiStats.firstChristmasChestDelivered.SetValue(true);

            // Chest counts are PrefInt entries keyed by the theme's integer value as a string.
            var gift = GotchiStats.chests.prefs[((int)(HappygotchiMeta.Theme.Christmas)).ToString()] as PrefInt;
            // A negative count means none yet, so it becomes 1; otherwise it goes up by one, for
            // example 2 becomes 3.
            if (gift.content < 0)
            {
                gift.SetValue(1);
            }
            else
            {
                gift.SetValue(gift.content + 1);
            }
            // The popup is shown only after the chest is already stored.
            GiftChestsPopup(HappygotchiMeta.Theme.Christmas);
        }
        else if (Dreamland.onValentines && !GotchiStats.firstValentinesChestDelivered.content && !ServerConfigs.GetBool("hideValentines", true) && GotchiStats.initializedObjects.content)
        {
            GotchiStats.firstValentinesChestDelivered.SetValue(true);

            var gift = GotchiStats.chests.prefs[((int)(HappygotchiMeta.Theme.Valentines)).ToString()] as PrefInt;
            if (gift.content < 0)
            {
                gift.SetValue(1);
            }
            else
            {
                gift.SetValue(gift.content + 1);
            }
            GiftChestsPopup(HappygotchiMeta.Theme.Valentines);
        }
        else if (Dreamland.onParty && !GotchiStats.firstPartyChestDelivered.content && !ServerConfigs.GetBool("hideParty", true) && GotchiStats.initializedObjects.content)
        {
            GotchiStats.firstPartyChestDelivered.SetValue(true);

            var gift = GotchiStats.chests.prefs[((int)(HappygotchiMeta.Theme.Party)).ToString()] as PrefInt;
            if (gift.content < 0)
            {
                gift.SetValue(1);
            }
            else
            {
                gift.SetValue(gift.content + 1);
            }
            GiftChestsPopup(HappygotchiMeta.Theme.Party);
        }
        else if (Dreamland.onSPatrick && !GotchiStats.firstSPatrickChestDelivered.content && !ServerConfigs.GetBool("hideSPatrick", true) && GotchiStats.initializedObjects.content)
        {
            GotchiStats.firstSPatrickChestDelivered.SetValue(true);

            var gift = GotchiStats.chests.prefs[((int)(HappygotchiMeta.Theme.SPatrick)).ToString()] as PrefInt;
            if (gift.content < 0)
            {
                gift.SetValue(1);
            }
            else
            {
                gift.SetValue(gift.content + 1);
            }
            GiftChestsPopup(HappygotchiMeta.Theme.SPatrick);
        }
        else if (Dreamland.onEaster && !GotchiStats.firstEasterChestDelivered.content && !ServerConfigs.GetBool("hideEaster", true) && GotchiStats.initializedObjects.content)
        {
            GotchiStats.firstEasterChestDelivered.SetValue(true);

            var gift = GotchiStats.chests.prefs[((int)(HappygotchiMeta.Theme.Easter)).ToString()] as PrefInt;
            if (gift.content < 0)
            {
                gift.SetValue(1);
            }
            else
            {
                gift.SetValue(gift.content + 1);
            }
            GiftChestsPopup(HappygotchiMeta.Theme.Easter);
        }
        else if (Dreamland.onMexico && !GotchiStats.firstMexicoChestDelivered.content && !ServerConfigs.GetBool("hideMexico", true) && GotchiStats.initializedObjects.content)
        {
            GotchiStats.firstMexicoChestDelivered.SetValue(true);

            var gift = GotchiStats.chests.prefs[((int)(HappygotchiMeta.Theme.Mexico)).ToString()] as PrefInt;
            if (gift.content < 0)
            {
                gift.SetValue(1);
            }
            else
            {
                gift.SetValue(gift.content + 1);
            }
            GiftChestsPopup(HappygotchiMeta.Theme.Mexico);
        }
        else if (Dreamland.onPool && !GotchiStats.firstPoolChestDelivered.content && !ServerConfigs.GetBool("hidePool", true) && GotchiStats.initializedObjects.content)
        {
            GotchiStats.firstPoolChestDelivered.SetValue(true);

            var gift = GotchiStats.chests.prefs[((int)(HappygotchiMeta.Theme.Pool)).ToString()] as PrefInt;
            if (gift.content < 0)
            {
                gift.SetValue(1);
            }
            else
            {
                gift.SetValue(gift.content + 1);
            }
            GiftChestsPopup(HappygotchiMeta.Theme.Pool);
        }
        else if (Dreamland.onBeach && !GotchiStats.firstBeachChestDelivered.content && !ServerConfigs.GetBool("hideBeach", true) && GotchiStats.initializedObjects.content)
        {
            GotchiStats.firstBeachChestDelivered.SetValue(true);

            var gift = GotchiStats.chests.prefs[((int)(HappygotchiMeta.Theme.Beach)).ToString()] as PrefInt;
            if (gift.content < 0)
            {
                gift.SetValue(1);
            }
            else
            {
                gift.SetValue(gift.content + 1);
            }
            GiftChestsPopup(HappygotchiMeta.Theme.Beach);
        }
        else if (Dreamland.onIceCream && !GotchiStats.firstIceCreamChestDelivered.content && !ServerConfigs.GetBool("hideIceCream", true) && GotchiStats.initializedObjects.content)
        {
            GotchiStats.firstIceCreamChestDelivered.SetValue(true);

            var gift = GotchiStats.chests.prefs[((int)(HappygotchiMeta.Theme.IceCream)).ToString()] as PrefInt;
            if (gift.content < 0)
            {
                gift.SetValue(1);
            }
            else
            {
                gift.SetValue(gift.content + 1);
            }
            GiftChestsPopup(HappygotchiMeta.Theme.IceCream);
        }
        else if (Dreamland.onSchool && !GotchiStats.firstSchoolChestDelivered.content && !ServerConfigs.GetBool("hideSchool", true) && GotchiStats.initializedObjects.content)
        {
            GotchiStats.firstSchoolChestDelivered.SetValue(true);

            var gift = GotchiStats.chests.prefs[((int)(HappygotchiMeta.Theme.School)).ToString()] as PrefInt;
            if (gift.content < 0)
            {
                gift.SetValue(1);
            }
            else
            {
                gift.SetValue(gift.content + 1);
            }
            GiftChestsPopup(HappygotchiMeta.Theme.School);
        }
        else if (Dreamland.onDayOfTheDead && !GotchiStats.firstDayOfTheDeadChestDelivered.content && !ServerConfigs.GetBool("hideDayOfTheDead", true) && GotchiStats.initializedObjects.content)
        {
            GotchiStats.firstDayOfTheDeadChestDelivered.SetValue(true);

            var gift = GotchiStats.chests.prefs[((int)(HappygotchiMeta.Theme.DayOfTheDead)).ToString()] as PrefInt;
            if (gift.content < 0)
            {
                gift.SetValue(1);
            }
            else
            {
                gift.SetValue(gift.content + 1);
            }
            GiftChestsPopup(HappygotchiMeta.Theme.DayOfTheDead);
        }
        else if (Dreamland.onHalloween && !GotchiStats.firstHalloweenChestDelivered.content && !ServerConfigs.GetBool("hideHalloween", true) && GotchiStats.initializedObjects.content)
        {
            GotchiStats.firstHalloweenChestDelivered.SetValue(true);

            var gift = GotchiStats.chests.prefs[((int)(HappygotchiMeta.Theme.Halloween)).ToString()] as PrefInt;
            if (gift.content < 0)
            {
                gift.SetValue(1);
            }
            else
            {
                gift.SetValue(gift.content + 1);
            }
            GiftChestsPopup(HappygotchiMeta.Theme.Halloween);
        }
    }
    /// <summary>
    /// Overload for UI buttons that can only pass an int; the value is cast straight to
    /// ShareLocation.
    /// </summary>
    public void Share(int _location)
    {
        Share((ShareLocation)_location);
    }
    /// <summary>
    /// true sets the quest text and places the banner at dailyNotchOffset; false moves it up by
    /// twice its height, out of view. With a notch and a banner 100 high, the offset is -10. The
    /// pause base moves to -180 or -119.5 to match.
    /// </summary>
    private void SetDaily(bool _mode)
    {
        if (_mode)
        {
            daily.text = QuestControl.QuestText();
        }
        dailyNotchOffset = CameraController.IsNotch() ? dailyTransform.sizeDelta.y * -0.1f : 0f;
        dailyTransform.anchoredPosition = new Vector2(0f, (_mode) ? dailyNotchOffset : 2f * dailyTransform.sizeDelta.y);
        pauseAnimCoins = (_mode) ? -180f : -119.5f;
    }

    /// <summary>
    /// Regaining focus clears notifications only after DoStart; losing focus while the game timer
    /// runs opens the pause screen.
    /// </summary>
    private void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus && initiated)
        {
            NotifHH.ClearNotifs(true);
        }
        if (!focusStatus)
        {
            if (Control.instance.timeRunning)
            {
                Pause();
            }
            
        }
    }

    /// <summary>
    /// Reports leaving and returning to analytics in pairs.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            AnalyticsUn.LeftApplication();
        }
        else
        {
            AnalyticsUn.ReturnedApplication();
        }
    }

    /// <summary>
    /// Quitting is reported as leaving, the same as a pause.
    /// </summary>
    void OnApplicationQuit()
    {
        AnalyticsUn.LeftApplication();
    }

    /// <summary>
    /// For the end-game share, the current character is selected and the score is passed with a
    /// flag for whether it equals the best. Other shares pass -1 as the score and the new-character
    /// flag. An end-game share is then marked done, and the pulse is recomputed so the share button
    /// stops pulsing.
    /// </summary>
    public void Share(ShareLocation _location, bool _newMiimo = false)
    {
        if (_location == ShareLocation.EndGame)
        {
            HShare.selected = Control.characterIndex.content;
        }
        AnalyticsUn.Share(HShare.selected, (int)_location);
        flash.Photo();
        if (_location == ShareLocation.EndGame)
        {
            share.Prepare(Control.instance.currentScore
                , Control.instance.currentScore == Control.instance.bestScore.content, false);
        }
        else
        {
            share.Prepare(-1, _newMiimo);
        }
        if (_location == ShareLocation.EndGame)
        {
            doneEndGameShare = true;
            CheckEndGameVibr();
        }
    }

    /// <summary>
    /// Ends the share by turning off the flash component's share veil.
    /// </summary>
    public void FinishedShare()
    {
        flash.ShareVeil(false);
    }

    /// <summary>
    /// During a game it shows the pause screen and raises this canvas's sorting order to 22; before
    /// a game starts the same button opens options.
    /// </summary>
    public void Pause()
    {
        MelvovexAudio.WEvent("button_positive");
        if (Control.instance.gameStarted)
        {
            pauseScreen.SetActive(true);
            GetComponent<Canvas>().sortingOrder = 22;
        }
        else
        {
            EnterOptions();
        }
    }

    /// <summary>
    /// preCharValue saves the current character's unlock pref at game start; CheckEndGameVibr later
    /// requires it to be 0 for the rate prompt.
    /// </summary>
    public void GameStart()
    {
        preCharValue = Purchases.unlocked.prefs[Control.characterIndex.content].content;
        
        if (tuto != null && tuto.gameObject.activeSelf)
        {
            tuto.gameObject.SetActive(false);
        }
        // Switches the slot to the pause icon and moves the menu away, then shows the timer bar,
        // score and best while hiding the initial best, chest badge and store button.
        SoftAppear2(true, pauseAppear2, true, false);
        optionsImage.color = new Color(1f, 1f, 1f, 0f);
        pauseImage.color = new Color(1f, 1f, 1f, 1f);
        menuAppear.anchoredPosition = new Vector2(0f, -(menuAppear.sizeDelta.y * 2f));
        SoftAppear2(true, barAppear2, false, true);
        SetDaily(false);
        SoftAppear2(true, currentAppear2, false, false);
        SoftAppear2(true, bestAppear2, false, false);
        SoftAppear2(false, bestInitialAppear2, false, false);
        SoftAppear2(false, ChestAppear, false, false);
        SoftAppear2(false, storetAppear, false, false);
    }

    /// <summary>
    /// Each item is handled one way or the other: with napply set, its canvas group's raycasts and
    /// interactable follow _mode; otherwise only its graphic's alpha becomes 1 or 0.
    /// </summary>
    public void SoftAppear(bool _mode, AppearTool[] _items)
    {
        for (int i = 0; i < _items.Length; i++)
        {
            if (_items[i].napply)
            {
                _items[i].cgroup.blocksRaycasts = _mode;
                _items[i].cgroup.interactable = _mode;
            }
            if (!_items[i].napply)
            {
                _items[i].graphic.color = new Color(_items[i].graphic.color.r, _items[i].graphic.color.g, _items[i].graphic.color.b, (_mode) ? 1f : 0f);
            }
        }
    }

    /// <summary>
    /// Shows or hides a rect by shifting it 500 units, with sign tests that make repeated calls do
    /// nothing. down moves vertically: hiding subtracts from y when y is 0 or more. side slides
    /// right to hide: it adds 500 when x is 0 or less. Otherwise it slides left to hide. Example,
    /// non-side: hiding x=0 gives -500, hiding again leaves -500, and showing returns 0.
    /// </summary>
    public void SoftAppear2(bool _mode, RectTransform _rect, bool side, bool down)
    {
        float x = _rect.anchoredPosition.x;
        float y = _rect.anchoredPosition.y;
        if (down)
        {
            if (!_mode)
            {
                if (_rect.anchoredPosition.y >= 0f)
                {
                    y = _rect.anchoredPosition.y - 500f;
                }
            }
            if (_mode)
            {
                if (_rect.anchoredPosition.y < 0f)
                {
                    y = _rect.anchoredPosition.y + 500f;
                }
            }
            x = _rect.anchoredPosition.x;
        }
        else
        {
            if (side)
            {
                if (_mode)
                {
                    if (_rect.anchoredPosition.x > 0f)
                    {
                        x = _rect.anchoredPosition.x - 500f;
                    }
                }
                if (!_mode)
                {
                    if (_rect.anchoredPosition.x <= 0f)
                    {
                        x = _rect.anchoredPosition.x + 500f;
                    }
                }
            }
            else
            {
                if (!_mode)
                {
                    if (_rect.anchoredPosition.x >= 0f)
                    {
                        x = _rect.anchoredPosition.x - 500f;
                    }
                }
                if (_mode)
                {
                    if (_rect.anchoredPosition.x < 0f)
                    {
                        x = _rect.anchoredPosition.x + 500f;
                    }
                }
            }
        }
        // Only the one computed axis changes; the other keeps its current value.
        _rect.anchoredPosition = new Vector2(x, y);
    }
    /// <summary>
    /// Puts the panel fully below the screen: half the canvas height down, minus the panel's own
    /// height. For a canvas 1920 high and a panel 400 high, that is -960 - 400 = -1360.
    /// </summary>
    private float buttonsDown
    {
        get
        {
            return GetComponent<RectTransform>().sizeDelta.y * -0.5f - endGameButtons.GetComponent<RectTransform>().sizeDelta.y;
        }
    }
    /// <summary>
    /// The panel's raised rest position is at the bottom edge, lifted 50 on notched screens; for a
    /// 1920-high canvas that is -960, or -910 with a notch.
    /// </summary>
    private float buttonsUp
    {
        get
        {
            return GetComponent<RectTransform>().sizeDelta.y * -0.5f + ((CameraController.IsNotch()) ? 50 : 0);
        }
    }
    /// <summary>
    /// Starts the end sequence. The veil is activated at alpha 0, the buttons are placed at
    /// buttonsDown, the share flags are cleared and the pulse recomputed, and gameEnded lets Update
    /// run the timed steps from gameEndTime 0.
    /// </summary>
    public void GameEnd()
    {
        buttonPosition = 0f;
        gameVeil.color = new Color(gameVeilColor.r, gameVeilColor.g, gameVeilColor.b, 0f);
        gameVeil.gameObject.SetActive(true);
        endGameButtons.GetComponent<RectTransform>().localPosition = new Vector3(0f, buttonsDown, 0f);
        endGameButtons.gameObject.SetActive(true);
        doneEndGameShare = false;
        thisGameShare = false;
        CheckEndGameVibr();
        SoftAppear2(false, pauseAppear2, true, false);
        optionsImage.color = new Color(1f, 1f, 1f, 0f);
        pauseImage.color = new Color(1f, 1f, 1f, 1f);
        gameEndTime = 0f;
        gameEnded = true;
        // The first game to end during the tutorial ends the tutorial for good, saving the flag
        // and marking firstGame so the next DoMain pulses the store.
        if (tuto != null && doTuto)
        {
            doTuto = false;
            firstGame = true;
            GameObject.Destroy(tuto);
            SaveCentral.SetBool("doTutorial", false);
        }
    }


    /// <summary>
    /// Leaves the game for the dreamland scene, loaded from Resources each time. The dreamland is
    /// published to DreamlandButtons, and the camera size change is reverted in BackDreamland.
    /// </summary>
    public void GoDreamland()
    {
        Camera.main.transform.rotation = Quaternion.identity;
        MelvovexAudio.WEvent("button_positive");
        Scenario.instance.background.gameObject.SetActive(false);
        Control.instance.gameObject.SetActive(false);
        LeaveGame();
        SoftAppear2(false, currentAppear2, false, false);
        SoftAppear2(false, bestAppear2, false, false);
        SoftAppear2(false, bestInitialAppear2, false, false);
        SoftAppear2(false, ChestAppear, false, false);
        SoftAppear2(false, storetAppear, false, false);
        SoftAppear2(true, moneyAppear2, true, false);
        dreamland = Instantiate(Resources.Load("dreamland") as GameObject).GetComponent<Dreamland>();
        dreamland.Prepare();
        DreamlandButtons.dreamland = dreamland;

        CameraController.ChangeOrthographicSize();
    }

    /// <summary>
    /// Hides the same game elements as GoUnlock but plays no sound, keeps the chest and store
    /// buttons where they are, and creates no unlock screen.
    /// </summary>
    public void GoUnlockTirajas()
    {
        Camera.main.transform.rotation = Quaternion.identity;
        Scenario.instance.background.gameObject.SetActive(false);
        Control.instance.gameObject.SetActive(false);
        tirajas.gameObject.SetActive(false);
        gameVeil.gameObject.SetActive(false);
        endGameButtons.gameObject.SetActive(false);
        SoftAppear2(false, currentAppear2, false, false);
        SoftAppear2(false, bestAppear2, false, false);
        SoftAppear2(false, bestInitialAppear2, false, false);
    }

    /// <summary>
    /// Opens the unlock screen with an empty queue, the second argument true and origin GameOver;
    /// CheckUnlock calls it when unlocks are pending.
    /// </summary>
    public void GoUnlock()
    {
        Camera.main.transform.rotation = Quaternion.identity;
        MelvovexAudio.WEvent("button_positive");
        Scenario.instance.background.gameObject.SetActive(false);
        Control.instance.gameObject.SetActive(false);
        tirajas.gameObject.SetActive(false);
        gameVeil.gameObject.SetActive(false);
        endGameButtons.gameObject.SetActive(false);
        SoftAppear2(false, currentAppear2, false, false);
        SoftAppear2(false, bestAppear2, false, false);
        SoftAppear2(false, bestInitialAppear2, false, false);
        SoftAppear2(false, ChestAppear, false, false);
        SoftAppear2(false, storetAppear, false, false);
        Unlock unlock = Instantiate(Resources.Load<GameObject>("open")).GetComponent<Unlock>();
        unlock.NewSequence(new int[0], true, Unlock.Sequence.Origin.GameOver);
    }

    /// <summary>
    /// Starts an unlock sequence over whatever is on screen, with _onEnd passed on to the sequence;
    /// it does not hide the game or HUD.
    /// </summary>
    public void UnlockSequence(int[] _queue, bool _includeUnlocks, Unlock.Sequence.Origin _origin, Action<bool> _onEnd = null)
    {
        Camera.main.transform.rotation = Quaternion.identity;
        Unlock unlock = Instantiate(Resources.Load<GameObject>("open")).GetComponent<Unlock>();
        unlock.NewSequence(_queue, false, _origin, _onEnd);
    }

    /// <summary>
    /// Restores the game background, controller and score displays that the unlock screens hid.
    /// </summary>
    public void BackUnlock()
    {
        Scenario.instance.background.gameObject.SetActive(true);
        Control.instance.gameObject.SetActive(true);
        SoftAppear2(true, currentAppear2, false, false);
        SoftAppear2(true, bestAppear2, false, false);
    }

    /// <summary>
    /// Pinata needs the plain background. When the game uses another one, that is hidden and a
    /// fresh plain one is loaded; the floor is hidden either way. The Pinata component sits on the
    /// prefab's first child, and BackPinata destroys the parent.
    /// </summary>
    public void GoPinata()
    {
        if (Scenario.instance.background != Scenario.instance.normalBackground)
        {
            Scenario.instance.background.gameObject.SetActive(false);
            Scenario.instance.normalBackground = Instantiate(Resources.Load("normal") as GameObject).GetComponent<Background>();
        }
        Scenario.instance.normalBackground.floor.gameObject.SetActive(false);
        Scenario.instance.normalBackground.Prepare(false);

        Camera.main.transform.rotation = Quaternion.identity;
        MelvovexAudio.WEvent("button_positive");
        Control.instance.gameObject.SetActive(false);
        tirajas.gameObject.SetActive(false);
        gameVeil.gameObject.SetActive(false);
        endGameButtons.gameObject.SetActive(false);
        SoftAppear2(false, currentAppear2, false, false);
        SoftAppear2(false, bestAppear2, false, false);
        SoftAppear2(false, ChestAppear, false, false);
        SoftAppear2(false, storetAppear, false, false);
        pinata = (Instantiate(Resources.Load("pinata") as GameObject).transform.GetChild(0)).GetComponent<Pinata>();
        pinata.Set();
    }

    /// <summary>
    /// Undoes GoPinata. A plain background loaded only for the pinata is destroyed, or else the
    /// floor comes back; after a finished game the pulse is recomputed before the end screen
    /// returns.
    /// </summary>
    public void BackPinata()
    {
        if (Scenario.instance.background != Scenario.instance.normalBackground)
        {
            Destroy(Scenario.instance.normalBackground.gameObject);
            Scenario.instance.background.gameObject.SetActive(true);
        }
        else
        {
            Scenario.instance.normalBackground.floor.gameObject.SetActive(true);
        }
        if (gameEnded)
        {
            CheckEndGameVibr();
        }
        MelvovexAudio.WEvent("button_positive");
        Control.instance.gameObject.SetActive(true);
        tirajas.Refresh();
        tirajas.gameObject.SetActive(true);
        gameVeil.gameObject.SetActive(true);
        endGameButtons.gameObject.SetActive(true);
        Destroy(pinata.transform.parent.gameObject);
        SoftAppear2(true, currentAppear2, false, false);
        SoftAppear2(true, bestAppear2, false, false);
        Destroy(pinata.gameObject);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Chooses the visible end-game buttons and the pulsing one. Rate eligibility is decided once
    /// per game: character unlock value 0 at start, more than 5 pinata unlocks, network, and
    /// thisGameShare. Share shows when the score is at least 50 and at least 0.85 of the best; 60
    /// of 70 is 0.857 and qualifies, 50 of 60 is 0.833 and does not. Later pulse checks override
    /// earlier ones, and a try panel clears the pulse last.
    /// </summary>
    public void CheckEndGameVibr()
    {
        // Latches true once more than 300 seconds separate now from the last time the rate button
        // was offered.
        thisGameShare = thisGameShare || (Time.time - Rate.lastButtonRate > 300f);
        if (firstComp)
        {
            Rate.lastRate = preCharValue == 0 && Purchases.pinataUnlockedCount > 5 &&
                Application.internetReachability != NetworkReachability.NotReachable
                && thisGameShare;
            rateActive = Rate.lastRate;
            firstComp = false;
        }
        bool rateVibr = (rateActive);

        int chestsLeft = GotchiStats.ChestsLeft();
        endGameChestsNumber.text = chestsLeft.ToString();

        bool shareVibr = (Control.instance.currentScore >= 50 && (float)Control.instance.currentScore / Control.instance.bestScore.content >= 0.85f);

        endGameRate.SetActive(rateVibr);
        // Rate, share and ranking are exclusive, in that priority order.
        endGameShare.SetActive(!rateVibr && shareVibr);
        endGameRanking.SetActive(!rateVibr && !shareVibr);
        // The chests button is hidden whenever the rate prompt is forced, even if chests remain.
        endGameChests.SetActive(!Rate.ForcedRate() && chestsLeft > 0);
        Transform trueVibr = endGameButtons.transform.GetChild(0);
        // An active button panel in tirajas slots 0 to 2 takes the place of the pulsing end
        // button.
        if ((
            (tirajas.tirajas[0].isActiveAndEnabled && tirajas.tirajas[0].isButton)
            ||
            (tirajas.tirajas[1].isActiveAndEnabled && tirajas.tirajas[1].isButton)
            ||
            (tirajas.tirajas[2].isActiveAndEnabled && tirajas.tirajas[2].isButton))
            )
        {
            trueVibr = null;
        }
        if (rateVibr)
        {
            trueVibr = null;
            // Offering the rate button restarts the 300-second window checked at the top.
            Rate.lastButtonRate = Time.time;
        }
        if (!rateVibr && shareVibr && !doneEndGameShare)
        {
            trueVibr = endGameShare.transform;
        }
        Tiraja_IAP tIAP = tirajas.tirajas[5] as Tiraja_IAP;
        if (tIAP.transform.parent.gameObject.activeSelf)
        {
            trueVibr = (tIAP.bought) ? tIAP.playButton.transform : tIAP.buyButton.transform;
        }
        Tiraja_Store tStore = tirajas.tirajas[4] as Tiraja_Store;
        if (tStore.isActiveAndEnabled)
        {
            trueVibr = tStore.button.transform;
        }
        Tiraja_Try tTry = tirajas.tirajas[3] as Tiraja_Try;
        if (tTry.isActiveAndEnabled)
        {
            trueVibr = null;
        }
        vibr = trueVibr;
    }

    /// <summary>
    /// Returns from dreamland to the end-game screen. When a game had ended, the pulse is
    /// recomputed before the panels come back; the dreamland is destroyed and the camera size
    /// reverted only if it still exists.
    /// </summary>
    public void BackDreamland()
    {
        Scenario.instance.background.gameObject.SetActive(true);
        if (gameEnded)
        {
            CheckEndGameVibr();
        }
        Control.instance.gameObject.SetActive(true);
        tirajas.Refresh();
        tirajas.gameObject.SetActive(true);
        gameVeil.gameObject.SetActive(true);
        endGameButtons.gameObject.SetActive(true);
        SoftAppear2(true, currentAppear2, false, false);
        SoftAppear2(true, bestAppear2, false, false);
        if (dreamland != null)
        {
            Destroy(dreamland.gameObject);
            CameraController.RevertOrthographicSize();
        }
        Resources.UnloadUnusedAssets();

        HShare.selected = Control.characterIndex.content;
    }

    /// <summary>
    /// Lighter return used by PrepareNewGame: it restores only the controller and score displays,
    /// because a new game follows at once.
    /// </summary>
    public void BackDreamlandNewGame()
    {
        Control.instance.gameObject.SetActive(true);
        SoftAppear2(true, currentAppear2, false, false);
        SoftAppear2(true, bestAppear2, false, false);
        Destroy(dreamland.gameObject);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Goes straight from the pinata to dreamland. The plain background is destroyed only when it
    /// was loaded for the pinata, and is hidden otherwise.
    /// </summary>
    public void PinataToDreamland()
    {
        if (Scenario.instance.background != Scenario.instance.normalBackground)
        {
            Destroy(Scenario.instance.normalBackground.gameObject);
        }
        else
        {
            Scenario.instance.normalBackground.gameObject.SetActive(false);
        }
        Destroy(pinata.transform.parent.gameObject);
        MelvovexAudio.WEvent("button_positive");
        dreamland = Instantiate(Resources.Load("dreamland") as GameObject).GetComponent<Dreamland>();
        dreamland.Prepare();
        DreamlandButtons.dreamland = dreamland;
        Destroy(pinata.gameObject);
        Resources.UnloadUnusedAssets();
        CameraController.ChangeOrthographicSize();
    }

    /// <summary>
    /// The veil from GameOver to Ingame leads to FullVeil, which runs PrepareNewGame and then
    /// EnterGame(true).
    /// </summary>
    public void NewGame()
    {
        overveil.Show(VeilInterfaces.GameOver, VeilInterfaces.Ingame);
    }

    /// <summary>
    /// Lets the next CheckEndGameVibr decide rate eligibility again.
    /// </summary>
    public void ResetGameflags()
    {
        firstComp = true;
    }

    /// <summary>
    /// Pending unlocks come first. Otherwise, when Rate.Check returns true, the game is hidden and
    /// the plain background shown, with NewGame passed to the check. When it returns false, a new
    /// game starts at once.
    /// </summary>
    public void CheckUnlock()
    {
        MelvovexAudio.WEvent("button_positive");
        if (Unlocks.pending.Count > 0)
        {
            GoUnlock();
        }
        else
        {
            if (Rate.Check(NewGame))
            {
                LeaveGame();
                HideGameOver();
                Scenario.instance.normalBackground.gameObject.SetActive(true);
            }
            else
            {
                NewGame();
            }
        }
    }

    /// <summary>
    /// Toggles the store. From the game, the veil goes to it. Leaving returns through the veil to
    /// the room when the room came before, or else directly to a fresh game.
    /// </summary>
    public void GoStore()
    {
        MelvovexAudio.WEvent("button_positive");
        if (!onStore)
        {
            overveil.Show(VeilInterfaces.Ingame, VeilInterfaces.Miimos);
        }
        else
        {
            StoreMiimoControl.onCharge = false;
            if (previous == VeilInterfaces.Room)
            {
                overveil.Show(VeilInterfaces.Miimos, VeilInterfaces.Room);
            }
            else
            {
                LeaveStore();
                EnterGame(true);
            }
        }
    }

    /// <summary>
    /// Moves the coin particle emitter to the given height and emits one particle per coin.
    /// </summary>
    public void ShowCoins(int _coins, float _height)
    {
        moneyParticles.Play();
        moneyParticles.transform.position = new Vector3(0f, _height, 0f);
        moneyParticles.Emit(_coins);
    }
    // Update is called once per frame
    void Update()
    {
        // Consumes the static chest request; the flag is cleared even when no shop-chest screen
        // exists to show it.
        if (chestFlag)
        {
            if (InterfaceShopChests.instance != null)
            {
                InterfaceShopChests.instance.ChestPopUp();
            }
            chestFlag = false;
        }
        AnalyticsUn.CheckMinutes(Time.deltaTime);
        NotifHH.CheckNotif(false);

        // Replays the DoAction call that arrived while first was true, once.
        if(first && delayedSide != 0)
        {
            first = false;
            DoAction(delayedSide == 1);
        }

        // Fraction of time left picks the bar colour: 0.6 gives 0, 0.4 gives 1, and 0.2 gives 2
        // and drives the heartbeat unless the run has failed.
        float normTime = Control.instance.time / Control.maxTime;
        int maxBeat = 0;
        if (normTime < 0.5f)
        {
            maxBeat = 1;
        }
        if (normTime < 0.25f)
        {
            maxBeat = 2;
            if (!Control.instance.fail)
            {
                HeartBeat();
            }
        }
        // A pulse target that becomes inactive is dropped without resetting its scale.
        if (m_vibr != null)
        {
            if (m_vibr.gameObject.activeSelf)
            {
                vibrTime += Time.deltaTime;
                // PingPong over twice the time makes one grow-and-shrink cycle last one second,
                // between scales 0.9 and 1.1.
                m_vibr.localScale = Vector3.one * Mathf.Lerp(0.9f, 1.1f, Mathf.PingPong(vibrTime * 2f, 1f));
            }
            else
            {
                m_vibr = null;
            }
        }

        if (gameEnded)
        {
            float lastTime = gameEndTime;
            gameEndTime += Time.deltaTime;
            float veilDuration = 0.25f;
            // The edge test with lastTime runs the bar hide and interstitial once, on the frame
            // that passes 0.5 seconds; owners of no-ads skip the interstitial.
            if (gameEndTime > 0.5f)
            {
                if (lastTime <= 0.5f)
                {
                    SoftAppear2(false, barAppear2, false, true);
                    if (!Purchases.noads)
                    {
                        Publi.ShowInterstitial();
                    }
                }
                // Alpha ramps from 0 at 0.5 s to full at 0.75 s; for example at 0.6 s,
                // (0.6-0.5)/0.25 = 0.4 of the veil's alpha.
                gameVeil.color = new Color(gameVeilColor.r, gameVeilColor.g,
                    gameVeilColor.b, gameVeilColor.a * Mathf.Clamp01((gameEndTime - 0.5f) / veilDuration));
            }
            // The tirajas are triggered once, on the frame that passes 0.75 seconds, when the veil
            // is fully faded in.
            if (gameEndTime >= 0.75f && lastTime < 0.75f)
            {
                tirajas.Trigger();
            }
            if (gameEndTime >= 0.5f)
            {
                // Takes 4 seconds from 0.5 to reach 1; at 2.5 seconds it is 0.5.
                buttonPosition = Mathf.Clamp01((gameEndTime - 0.5f) / 4f);
            }
            // A final pulse check one second after GameEnd picks up panels that tirajas.Trigger
            // has opened.
            if (gameEndTime >= 1f && lastTime < 1f)
            {
                CheckEndGameVibr();
            }
        }

        // Recomputed every frame, so the buttons also hold at buttonsUp outside the end sequence
        // while buttonPosition stays 1.
        float t = Easing.Elastic5.Out(buttonPosition);
        t = (1f - t) * buttonsDown + t * buttonsUp;
        endGameButtons.GetComponent<RectTransform>().localPosition = new Vector3(0f, t, 0f);
        barGraphic.sprite = barcolors[maxBeat];
        if (Control.instance.bestScore.content != lastBest)
        {
            best.text = "TOP: " + Control.instance.bestScore.content;
            bestInitial.text = "TOP: " + Control.instance.bestScore.content;
            lastBest = Control.instance.bestScore.content;
        }

        HandleCoins();
        HandleHops();

        // Bar width is the time fraction of the parent's width minus 16; in a 516-wide parent with
        // half the time left, it is 250.
        bar.sizeDelta = new Vector2(Mathf.Lerp(0f, bar.parent.GetComponent<RectTransform>().rect.width - 16f, Control.instance.time / Control.maxTime), bar.sizeDelta.y);
    }

    /// <summary>
    /// Loops the heartAlarm scale over the curve's period by wrapping the phase. With a period of
    /// 0.8, a phase of 0.75 plus 0.1 wraps to 0.05, and the sound fires when the phase later
    /// crosses 0.1.
    /// </summary>
    private void HeartBeat()
    {
        if (heartbeatTimeMax < 0f)
        {
            heartbeatTimeMax = heartAlarmAnim[heartAlarmAnim.length - 1].time;
        }
        float oldHeartbeatTime = heartbeatTime;
        heartbeatTime = (heartbeatTime + Time.deltaTime) % (heartbeatTimeMax);
        heartAlarm.transform.localScale = Vector3.one * heartAlarmAnim.Evaluate(heartbeatTime);
        if(oldHeartbeatTime < heartbeatTimeSound && heartbeatTime >= heartbeatTimeSound)
        {
            MelvovexAudio.WEvent("heartbeat");
        }
    }

    /// <summary>
    /// The counter pops only when coins cross from below 100 to 100 or more, never on the first
    /// frame (lastMoney -1), and not while a chest or shop screen exists. The 1.25-second pop grows
    /// from 1 to 1.3 in 0.25 seconds, holds for 0.5, then shrinks over 0.5. At 1.1 left, scale is
    /// lerp(1, 1.3, 0.6) = 1.18.
    /// </summary>
    private void HandleCoins()
    {
        if (sizeAnimCoins < 0f)
        {
            sizeAnimCoins = moneyTransform.sizeDelta.y;
        }
        if (Control.instance.coins.content != lastMoney)
        {
            if (lastMoney >= 0 && lastMoney < 100 && Control.instance.coins.content >= 100
                && OpenChest.instance == null && InterfaceShop.instance == null)
            {
                animCoins = 1.25f;
                MelvovexAudio.WEvent("buy_available");
            }
            money.text = Control.instance.coins.content.ToString();
            lastMoney = Control.instance.coins.content;
        }
        if (animCoins > 0f)
        {
            animCoins -= Time.deltaTime;
            if (animCoins > 1f)
            {
                moneyTransform.localScale = Mathf.Lerp(1f, 1.3f, ((1f - (animCoins - 1f) / 0.25f))) * Vector3.one;
            }
            else if (animCoins > 0.5f)
            {

                moneyTransform.localScale = 1.3f * Vector3.one;
            }
            else
            {
                moneyTransform.localScale = Mathf.Lerp(1f, 1.3f, animCoins / 0.5f) * Vector3.one;
            }
        }
        else if ((moneyTransform.localScale != Vector3.one))
        {
            moneyTransform.localScale = Vector3.one;
        }
        // Growth pushes the pause button down; a 100-high counter at scale 1.3 moves it 30 below
        // its base.
        pauseTransform.anchoredPosition = new Vector2(pauseTransform.anchoredPosition.x, pauseAnimCoins - (sizeAnimCoins * moneyTransform.localScale.x - sizeAnimCoins));
    }

    /// <summary>
    /// Same pop as the coins, for each hundredth hop. Testing lastCurrent % 100 stops a retrigger
    /// when the score is set again, and a jump over a multiple, such as 95 to 105, does not pop.
    /// topTransform moves down by the counter's growth.
    /// </summary>
    private void HandleHops()
    {
        if (sizeAnimHops < 0f)
        {
            sizeAnimHops = currentTransform.sizeDelta.y;
            topAnimHops = topTransform.anchoredPosition.y;
        }
        if (Control.instance.currentScore != lastCurrent)
        {
            if (Control.instance.currentScore > 0 && lastCurrent % 100 != 0 && Control.instance.currentScore % 100 == 0)
            {
                animHops = 1.25f;
                MelvovexAudio.WEvent("hop_milestone");
            }
            current.text = Control.instance.currentScore.ToString();
            lastCurrent = Control.instance.currentScore;
        }
        if (animHops > 0f)
        {
            animHops -= Time.deltaTime;
            if (animHops > 1f)
            {
                currentTransform.localScale = Mathf.Lerp(1f, 1.3f, ((1f - (animHops - 1f) / 0.25f))) * Vector3.one;
            }
            else if (animHops > 0.5f)
            {

                currentTransform.localScale = 1.3f * Vector3.one;
            }
            else
            {
                currentTransform.localScale = Mathf.Lerp(1f, 1.3f, animHops / 0.5f) * Vector3.one;
            }
        }
        else if ((currentTransform.localScale != Vector3.one))
        {
            currentTransform.localScale = Vector3.one;
        }
        topTransform.anchoredPosition = new Vector2(topTransform.anchoredPosition.x, topAnimHops - (sizeAnimHops * currentTransform.localScale.x - sizeAnimHops));

    }
    /// <summary>
    /// Runs between screens under the veil. It removes any rate screen, rerolls a random character
    /// when that option is on, leaves previous, then enters next. Next values of Chest, GameOver
    /// and Splash enter nothing here. Assets are unloaded only after a room was closed, and save
    /// data is written last.
    /// </summary>
    public void FullVeil()
    {
        ServerConfigs.TryConnect();
        Octahedron.Check();
        CheckRateDestroy();
        if (Control.randomCharacter.content)
        {
            Control.SetRandom();
        }
        switch (previous)
        {
            case VeilInterfaces.GameOver:
                PrepareNewGame();
                break;
            case VeilInterfaces.Chest:
                LeaveChest();
                break;
            case VeilInterfaces.Ingame:
                LeaveGame();
                break;
            case VeilInterfaces.Room:
                LeaveRoom();
                break;
            case VeilInterfaces.Miimos:
                LeaveStore();
                break;
        }
        switch (next)
        {
            case VeilInterfaces.Miimos:
                EnterStore();
                break;
            case VeilInterfaces.Room:
                EnterRoom();
                break;
            case VeilInterfaces.Ingame:
                EnterGame(true);
                break;
        }
        if (discharge)
        {
            Resources.UnloadUnusedAssets();
            discharge = false;
        }
        AnalyticsUn.CheckDaily();
        SaveCentral.Save();
    }

    /// <summary>
    /// A trial character that is still locked goes back to the saved previous character once the
    /// trial has finished. Any open dreamland or unlock screen is closed, and gameEnded is cleared
    /// before the controller starts the new game.
    /// </summary>
    private void PrepareNewGame()
    {
        HideGameOver();
        if (Purchases.unlocked.prefs[Control.characterIndex.content].content < 0 && Tiraja_Try.finished)
        {
            Control.characterIndex.SetValue(Tiraja_Try.prevChar.content);
        }
        if (dreamland != null && dreamland.isActiveAndEnabled)
        {
            BackDreamlandNewGame();
        }
        if (Unlock.instance != null)
        {
            BackUnlock();
            Destroy(Unlock.instance.gameObject);
        }
        gameEnded = false;
        Control.instance.NewGame();
    }

    public void ShowRanking()
    {
        GCenter.ShowLeaderboard(Control.characterIndex.content);
    }

    /// <summary>
    /// Shows the plain menu background with its floor hidden. When the game uses another
    /// background, that one is hidden and a plain one loaded if none exists. A _colorize of 0 or
    /// more recolours it, and -1 keeps the current colour.
    /// </summary>
    public void SetInterfaceScenario(int _colorize = -1)
    {
        if (Scenario.instance.background != Scenario.instance.normalBackground)
        {
            Scenario.instance.background.gameObject.SetActive(false);
            if (Scenario.instance.normalBackground == null)
            {
                Scenario.instance.normalBackground = Instantiate(Resources.Load("normal") as GameObject).GetComponent<Background>();
            }
        }
        if (!Scenario.instance.normalBackground.gameObject.activeSelf)
        {
            Scenario.instance.normalBackground.gameObject.SetActive(true);
        }
        Scenario.instance.normalBackground.floor.gameObject.SetActive(false);
        Scenario.instance.normalBackground.Prepare(false);
        if (_colorize >= 0)
        {
            Scenario.instance.normalBackground.colorize.Colorize(_colorize);
        }
    }

    /// <summary>
    /// Clears Rate.lastRate, hides the game, colours the background with 0 and opens the rate
    /// screen in game-over mode.
    /// </summary>
    public void EnterRateFromGame()
    {
        MelvovexAudio.WEvent("button_positive");
        Rate.lastRate = false;
        LeaveGame();
        SetInterfaceScenario(0);
        ShowRate(true);
    }

    /// <summary>
    /// Brings back the end-game screen: tirajas refreshed and shown, the veil, the end buttons, and
    /// the pause, score, best and money panels.
    /// </summary>
    private void SetupGameOver()
    {
        tirajas.Refresh();
        tirajas.gameObject.SetActive(true);
        gameVeil.gameObject.SetActive(true);
        endGameButtons.gameObject.SetActive(true);
        SoftAppear2(true, pauseAppear2, false, false);
        SoftAppear2(true, currentAppear2, false, false);
        SoftAppear2(true, bestAppear2, false, false);
        SoftAppear2(true, moneyAppear2, true, false);
    }

    /// <summary>
    /// Hides the three end-game layers that SetupGameOver shows.
    /// </summary>
    private void HideGameOver()
    {
        tirajas.gameObject.SetActive(false);
        gameVeil.gameObject.SetActive(false);
        endGameButtons.gameObject.SetActive(false);
    }

    /// <summary>
    /// EnterGame without a new setup keeps the finished game, so the end screen can be rebuilt over
    /// it.
    /// </summary>
    public void RateBackToGame()
    {
        MelvovexAudio.WEvent("button_positive");
        Destroy(rateGO);
        EnterGame();
        SetupGameOver();
        Control.instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// Replaces the options screen with the rate screen in non-game-over mode, over a background
    /// coloured with 0.
    /// </summary>
    public void EnterRateFromOptions()
    {
        MelvovexAudio.WEvent("button_positive");
        Scenario.instance.normalBackground.colorize.Colorize(0);
        Destroy(optionsGO);
        ShowRate(false);
    }

    /// <summary>
    /// Rate.gameOver tells the rate screen where to return; its canvas is bound to the main camera.
    /// </summary>
    public void ShowRate(bool _gameOver)
    {
        Rate.gameOver = _gameOver;
        rateGO = Instantiate(rate);
        rateGO.GetComponent<Canvas>().worldCamera = Camera.main;
    }

    /// <summary>
    /// Called from FullVeil so a rate screen never survives a screen change.
    /// </summary>
    public void CheckRateDestroy()
    {
        if (rateGO != null)
        {
            Destroy(rateGO);
        }
    }

    /// <summary>
    /// Returns to a new options screen and recolours the background with -1.
    /// </summary>
    public void RateBackToOptions()
    {
        MelvovexAudio.WEvent("button_positive");
        Scenario.instance.normalBackground.colorize.Colorize(-1);
        Destroy(rateGO);
        optionsGO = Instantiate(options);
        optionsGO.GetComponent<Canvas>().worldCamera = Camera.main;
    }

    /// <summary>
    /// Credits hid the plain background, so it is reactivated and its colour restored before
    /// options are recreated.
    /// </summary>
    public void CreditsBackToOptions()
    {
        MelvovexAudio.WEvent("button_positive");
        Scenario.instance.normalBackground.gameObject.SetActive(true);
        Scenario.instance.normalBackground.colorize.SetBackgroundColor();
        Destroy(creditsGO);
        optionsGO = Instantiate(options);
        optionsGO.GetComponent<Canvas>().worldCamera = Camera.main;
    }

    /// <summary>
    /// Credits use a fixed camera clear colour with the plain background hidden; the credits canvas
    /// sits on the prefab's first child.
    /// </summary>
    public void CreditsFromOptions()
    {
        MelvovexAudio.WEvent("button_positive");
        Camera.main.backgroundColor = new Color(16f/255f, 30f/255f, 43f/255f, 1f);
        Scenario.instance.normalBackground.gameObject.SetActive(false);
        Destroy(optionsGO);
        creditsGO = Instantiate(credits);
        creditsGO.transform.GetChild(0).GetComponent<Canvas>().worldCamera = Camera.main;
    }

    /// <summary>
    /// Reached from the button slot before a game starts; the game is hidden and the plain
    /// background keeps its colour.
    /// </summary>
    public void EnterOptions()
    {
        MelvovexAudio.WEvent("button_positive");
        LeaveGame();
        SetInterfaceScenario(-1);
        optionsGO = Instantiate(options);
        optionsGO.GetComponent<Canvas>().worldCamera = Camera.main;
    }

    /// <summary>
    /// Uses the veil to go from the game to the room; FullVeil then runs LeaveGame and EnterRoom.
    /// </summary>
    public void EnterHappygotchi()
    {
        MelvovexAudio.WEvent("button_positive");
        overveil.Show(VeilInterfaces.Ingame, VeilInterfaces.Room);
    }

    public void ExitHappygotchi()
    {
        MelvovexAudio.WEvent("button_positive");
        LeaveRoom();
        EnterGame(true);
    }

    /// <summary>
    /// storeGO is the first child of the store prefab, so the whole root is destroyed. The share
    /// selection goes back to the current character.
    /// </summary>
    private void LeaveStore()
    {
        onStore = false;
        if (storeGO != null)
        {
            Destroy(storeGO.transform.parent.gameObject);
        }
        HShare.selected = Control.characterIndex.content;
        Scenario.instance.normalBackground.gameObject.SetActive(false);
    }

    /// <summary>
    /// Blocks game input. The first entry builds and initializes the store; later entries
    /// reactivate the existing store and its holders.
    /// </summary>
    public void EnterStore()
    {
        Control.instance.blocked = true;
        onStore = true;
        if (storeGO == null)
        {
            storeGO = Instantiate(store).transform.GetChild(0).gameObject;
            storeGO.transform.parent.GetComponent<Canvas>().worldCamera = Camera.main;
            StoreMiimoControl.Initialize();
            storeGO.GetComponent<Store>().Initiate();
        }
        else
        {
            instance.storeGO.SetActive(true);
            Store.instance.holder.SetActive(true);
            Store.instance.safeAreaHolder.SetActive(true);
        }
        SetInterfaceScenario(-1);
    }

    /// <summary>
    /// After a finished game, returns to the end screen over the kept game; otherwise starts a new
    /// game.
    /// </summary>
    public void CloseChest()
    {
        if (gameEnded)
        {
            CheckEndGameVibr();
            SetupGameOver();
            EnterGame(false);
        }
        else
        {
            EnterGame(true);
        }
    }

    /// <summary>
    /// Chest and popup prefabs with the live instances created from them.
    /// </summary>
    private GameObject chestScreenGO;
    public GameObject chestPopup;
    private GameObject chestPopupGO;

    public GameObject giftChestPopup;
    public GameObject sailorCatPopup;
    private GameObject giftChestPopupGO;

    [HideInInspector]
    public GameObject currentRoom;

    /// <summary>
    /// Destroys the open chest screen; FullVeil calls it when leaving the Chest state.
    /// </summary>
    public void LeaveChest()
    {
        Destroy(chestScreenGO);
    }

    public void HideRoom()
    {
        currentRoom.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reconfigures the room's chest button before showing the room, so counts changed elsewhere
    /// are current.
    /// </summary>
    public void ShowRoom()
    {
        InterfaceRoom.instance.ChestButtonConfig();
        currentRoom.gameObject.SetActive(true);
    }

    /// <summary>
    /// Loads the chest screen from Resources each time; LeaveChest destroys it.
    /// </summary>
    private void EnterChest()
    {
        GameObject g = Resources.Load("openChest") as GameObject;
        chestScreenGO = Instantiate(g);
    }

    /// <summary>
    /// Hides everything of the running game and blocks its input without ending it: end screen,
    /// tutorial, scenario, daily banner, menu and HUD panels.
    /// </summary>
    private void LeaveGame()
    {
        HideGameOver();
        if (tuto != null)
        {
            tuto.SetActive(false);
        }
        Scenario.instance.background.gameObject.SetActive(false);
        Scenario.instance.gameObject.SetActive(false);
        Camera.main.transform.rotation = Quaternion.identity;
        SetDaily(false);
        Control.instance.blocked = true;
        menuAppear.anchoredPosition = new Vector2(0f, -menuAppear.sizeDelta.y * 2f);
        SoftAppear2(false, moneyAppear2, true, false);
        SoftAppear2(false, pauseAppear2, true, false);
        SoftAppear2(false, ChestAppear, false, false);
        SoftAppear2(false, storetAppear, false, false);
        SoftAppear2(false, bestAppear2, false, false);
        SoftAppear2(false, currentAppear2, false, false);
        SoftAppear2(false, bestInitialAppear2, false, false);
    }

    /// <summary>
    /// A plain background loaded for a menu is destroyed when the game uses another; otherwise its
    /// floor comes back. _setupNew also clears gameEnded, rebuilds the main menu and starts a new
    /// run.
    /// </summary>
    private void EnterGame(bool _setupNew = false)
    {
        if (tuto != null)
        {
            tuto.SetActive(true);
        }
        if (Scenario.instance.background != Scenario.instance.normalBackground)
        {
            if (Scenario.instance.normalBackground != null)
            {
                Destroy(Scenario.instance.normalBackground.gameObject);
            }
        }
        else
        {
            Scenario.instance.normalBackground.floor.gameObject.SetActive(true);
        }
        Scenario.instance.background.gameObject.SetActive(true);
        Control.instance.blocked = false;
        Scenario.instance.gameObject.SetActive(true);
        if (_setupNew)
        {
            gameEnded = false;
            DoMain();
            Control.instance.NewGame();
        }
    }

    public void LeaveRoom()
    {
        CloseRoom();
    }

    /// <summary>
    /// Creates the room if needed and hides the money panel while it is open.
    /// </summary>
    private void EnterRoom()
    {
        OpenRoom();
        InterfaceRoom.instance.ChestButtonConfig();
        SoftAppear2(false, moneyAppear2, true, false);
    }

    public void FromStoreToHappyGotchi()
    {
        overveil.Show(VeilInterfaces.Miimos, VeilInterfaces.Room);
    }

    /// <summary>
    /// Closing options always starts a fresh game.
    /// </summary>
    public void ExitOptions()
    {
        MelvovexAudio.WEvent("button_positive");
        Destroy(optionsGO);
        EnterGame(true);
    }

    /// <summary>
    /// The shop sits over the plain background coloured with 1, with the room hidden but kept for
    /// RoomFromShop.
    /// </summary>
    public void ShopFromRoom()
    {
        MelvovexAudio.WEvent("button_positive");
        SetInterfaceScenario(1);
        HideRoom();
        shop = Instantiate(shopPrefab).GetComponent<InterfaceShop>();
        shop.EnteredFrom(InterfaceShop.EntryPoint.Happygotchi);
    }

    /// <summary>
    /// Opens the shop from the room directly on the chests tab for the given theme, without the
    /// button sound.
    /// </summary>
    public void ShopFromPreview(HappygotchiMeta.Theme chest)
    {
        SetInterfaceScenario(1);
        HideRoom();
        shop = Instantiate(shopPrefab).GetComponent<InterfaceShop>();
        shop.EnteredFrom(InterfaceShop.EntryPoint.Happygotchi);
        shop.SwitchToChests(chest);
    }

    /// <summary>
    /// The chest screen is only deactivated, so ChestFromShop can bring it back.
    /// </summary>
    public void ShopFromChest()
    {
        MelvovexAudio.WEvent("button_positive");
        SetInterfaceScenario(1);
        chestScreenGO.SetActive(false);
        shop = Instantiate(shopPrefab).GetComponent<InterfaceShop>();
        shop.EnteredFrom(InterfaceShop.EntryPoint.Chest);
    }

    /// <summary>
    /// Hides the plain background and drops the shop reference so BackButton stops sending backs to
    /// it.
    /// </summary>
    public void ChestFromShop()
    {
        chestScreenGO.SetActive(true);
        Scenario.instance.normalBackground.gameObject.SetActive(false);
        Destroy(shop.gameObject);
        shop = null;
    }

    public void RoomFromShop()
    {
        Scenario.instance.normalBackground.gameObject.SetActive(false);
        InterfaceRoom.instance.ChestButtonConfig();
        currentRoom.SetActive(true);
        Destroy(shop.gameObject);
        shop = null;
    }

    /// <summary>
    /// Destroys the room and starts a new game, without the veil.
    /// </summary>
    public void RoomToGame()
    {
        CloseRoom();
        EnterGame(true);
    }
    
    /// <summary>
    /// Suspends the store instead of destroying it; MiimoStoreFromShop reactivates it.
    /// </summary>
    public void ShopFromMiimoStore()
    {
        storeGO.SetActive(false);
        onStore = false;
        Store.instance.holder.SetActive(false);
        Store.instance.safeAreaHolder.SetActive(false);
        SetInterfaceScenario(1);
        shop = Instantiate(shopPrefab).GetComponent<InterfaceShop>();
        shop.EnteredFrom(InterfaceShop.EntryPoint.Miimo);
    }

    public void MiimoStoreFromShop()
    {
        storeGO.SetActive(true);
        Store.instance.holder.SetActive(true);
        Store.instance.safeAreaHolder.SetActive(true);
        Scenario.instance.normalBackground.colorize.Colorize(-1);
        onStore = true;
        Destroy(shop.gameObject);
        shop = null;
    }

    /// <summary>
    /// Hides the running game and opens the shop over the plain background coloured with 1.
    /// </summary>
    public void ShopFromGame()
    {
        MelvovexAudio.WEvent("button_positive");
        SetInterfaceScenario(1);
        LeaveGame();
        shop = Instantiate(shopPrefab).GetComponent<InterfaceShop>();
        shop.EnteredFrom(InterfaceShop.EntryPoint.Game);
    }

    /// <summary>
    /// Closing a shop opened from the game starts a fresh game.
    /// </summary>
    public void GameFromShop()
    {
        Scenario.instance.normalBackground.gameObject.SetActive(false);
        Destroy(shop.gameObject);
        shop = null;
        EnterGame(true);
    }

    /// <summary>
    /// The first call is only stored and replayed by Update; later calls go to dreamland while it
    /// is active, or else to the game controller.
    /// </summary>
    public void DoAction(bool _side)
    {
        if (first)
        {
            delayedSide = _side ? 1 : 2;
            return;
        }
        if (dreamland != null && dreamland.isActiveAndEnabled)
        {
            dreamland.Move(_side);
        }
        else
        {
            Control.instance.DoAction(_side);
        }
    }

    public void OpenChestFromEndGame()
    {
        LeaveGame();
        EnterChest();
    }

    /// <summary>
    /// from is stored in OpenChest.chestOpenedFrom so OpenChestFromPopup knows which screen to
    /// leave; the popup is reused when it already exists.
    /// </summary>
    public void ChestsPopup(int from)
    {
        MelvovexAudio.WEvent("button_positive");
        OpenChest.chestOpenedFrom = from;
        if(chestPopupGO == null)
            chestPopupGO = Instantiate(chestPopup);
        chestPopupGO.GetComponent<ChestPopup>().DoStart();
    }
    /// <summary>
    /// Each call creates a new gift popup and loads the given theme into it.
    /// </summary>
    private void GiftChestsPopup(HappygotchiMeta.Theme theme)
    {
        giftChestPopupGO = Instantiate(giftChestPopup);
        GiftChestPopup temp = giftChestPopupGO.GetComponent<GiftChestPopup>();
        temp.DoStart();
        temp.loadTheme(theme);
    }

    /// <summary>
    /// Returns false when it used the back press to close the chest popup or step back in the shop,
    /// and true when nothing here took it.
    /// </summary>
    public bool BackButton()
    {
        if(chestPopupGO != null)
        {
            CloseChestPopup();
            return false;
        }
        if(shop != null)
        {
            shop.Back();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Resets the origin code to 0, the value OpenChestFromPopup treats as the game.
    /// </summary>
    public void CloseChestPopup()
    {
        MelvovexAudio.WEvent("button_positive");
        Destroy(chestPopupGO);
        OpenChest.chestOpenedFrom = 0;
    }
    public void CloseGiftChestPopup()
    {
        MelvovexAudio.WEvent("button_positive");
        Destroy(giftChestPopupGO);
    }

    /// <summary>
    /// Closes the gift popup, then hides the game and opens the chest screen.
    /// </summary>
    public void OpenGiftChestFromPopup()
    {
        MelvovexAudio.WEvent("button_positive");
        Destroy(giftChestPopupGO);
        LeaveGame();
        EnterChest();
    }

    /// <summary>
    /// Leaves the origin screen before opening the chest: 0 or 2 the game, 1 the room, 3 the shop
    /// (with its plain background), 4 the store. Any other code leaves the current screen as it is.
    /// </summary>
    public void OpenChestFromPopup()
    {
        MelvovexAudio.WEvent("button_positive");
        Destroy(chestPopupGO);
        switch (OpenChest.chestOpenedFrom)
        {
            case 0:
            case 2:
                LeaveGame();
                break;
            case 1:
                HideRoom();
                break;
            case 3:
                if (InterfaceShop.instance != null)
                {
                    Scenario.instance.normalBackground.gameObject.SetActive(false);
                    Destroy(InterfaceShop.instance.gameObject);
                }
                break;
            case 4:
                LeaveStore();
                break;
        }
        EnterChest();
    }

    /// <summary>
    /// Builds the room once, binding its canvas on child 0 to the main camera and starting the Room
    /// on child 1; later calls do nothing while it exists.
    /// </summary>
    public void OpenRoom()
    {
        if (currentRoom == null)
        {
            GameObject g = Resources.Load("room") as GameObject;
            currentRoom = Instantiate(g);
            currentRoom.transform.GetChild(0).GetComponent<Canvas>().worldCamera = Camera.main;
            currentRoom.transform.GetChild(1).GetComponent<Room>().DoStart();
        }
    }

    /// <summary>
    /// Destroying the room sets discharge so the next FullVeil unloads unused assets.
    /// </summary>
    public void CloseRoom()
    {
        if(currentRoom != null)
        {
            Destroy(currentRoom.gameObject);
            discharge = true;
        }
    }
}
