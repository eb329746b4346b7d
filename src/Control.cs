using UnityEngine;
using Belnoren;

public class Control : MonoBehaviour
{
    public static Control instance;

    // The scene's Interface; DoStart makes it Interface.instance.
    public Interface ui;

    public PrefInt coins = new PrefInt("coins", Pref.MergeType.Local, 0);
    public PrefInt bestScore = new PrefInt("bestScore", Pref.MergeType.Local, 0);

    public static PrefInt characterIndex = new PrefInt("characterIndex", Pref.MergeType.Local, 0);
    public static PrefBool randomCharacter = new PrefBool("randomCharacter", Pref.MergeType.Local, false);

    public enum Characters { Bunny, Cat, Dog, Frog, Panda, Penguin, Fox, Owl, SailorCat, Deer }

    public static float maxTime = 5f;
    // Seconds each hop gives back, up to maxTime.
    private const float hopTime = 0.15f;

    [HideInInspector]
    public int currentScore;
    [HideInInspector]
    public float time;
    [HideInInspector]
    public bool fail, timeRunning, gameStarted, blocked;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Prefs read PlayerPrefs on demand; the room catalogue and its prefs are built here.
        GotchiStats.Initialize();
        Options.Initialize();
        Localization.Initialize();
        ServerConfigs.TryConnect();
        // The first launch asks for consent once the server says whether the prompt is needed.
        if (!Legal.Initialize())
        {
            Legal.RefreshConsent(() => { if (!Legal.hideConsent) BelnorenBeacon.instance.ShowConsent(); }, gameObject);
        }
        ui.DoStart();
        // The saved sign-in choice signs in again.
        if (Options.connect.content)
        {
            GCenter.Toggle();
        }
        NewGame();
    }

    public void NewGame()
    {
        currentScore = 0;
        time = maxTime;
        fail = false;
        timeRunning = false;
        gameStarted = false;
        // After a trial round, every new game plays the character chosen before it.
        if (Tiraja_Try.finished && Purchases.unlocked.prefs[characterIndex.content].content < 0)
        {
            characterIndex.SetValue(Tiraja_Try.prevChar.content);
        }
        Interface.instance.ResetGameflags();
    }

    /// <summary>
    /// Each action is one hop; the first one starts the round.
    /// </summary>
    public void DoAction(bool _side)
    {
        if (blocked || fail)
        {
            return;
        }
        if (!gameStarted)
        {
            gameStarted = true;
            timeRunning = true;
            Interface.instance.GameStart();
        }
        currentScore++;
        time = Mathf.Min(time + hopTime, maxTime);
    }

    void Update()
    {
        // Escape first closes a chest popup or goes back from the shop; then, on the bare game
        // screen, it closes the pause screen or asks whether to leave.
        if (Input.GetKeyDown(KeyCode.Escape) && Interface.instance.BackButton() && !blocked)
        {
            if (Interface.instance.pauseScreen.activeSelf)
            {
                Interface.instance.pauseScreen.SetActive(false);
            }
            else
            {
                Interface.instance.sureExit.SetActive(true);
            }
        }

        // The clock stops while the pause screen is up.
        if (timeRunning && !Interface.instance.pauseScreen.activeSelf)
        {
            time -= Time.deltaTime;
            if (time <= 0f)
            {
                time = 0f;
                EndRound();
            }
        }
    }

    private void EndRound()
    {
        fail = true;
        timeRunning = false;
        if (currentScore > bestScore.content)
        {
            bestScore.SetValue(currentScore);
        }
        // A round played with a locked character was a trial; every next game reverts it.
        if (Purchases.unlocked.prefs[characterIndex.content].content < 0)
        {
            Tiraja_Try.finished = true;
        }
        QuestControl.CheckScore(currentScore);
        Interface.instance.GameEnd();
    }

    /// <summary>
    /// Picks one of the owned characters at random.
    /// </summary>
    public static void SetRandom()
    {
        int count = Purchases.pinataUnlockedCount;
        int pick = UnityEngine.Random.Range(0, count);
        for (int i = 0; i < Purchases.unlocked.prefs.Length; i++)
        {
            if (Purchases.unlocked.prefs[i].content >= 0)
            {
                if (pick == 0)
                {
                    characterIndex.SetValue(i);
                    return;
                }
                pick--;
            }
        }
    }
}
