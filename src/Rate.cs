using System;
using UnityEngine;

public class Rate : MonoBehaviour
{
    public const string storeURL = "https://store.example/app/hop";

    // True when the last round offered the rate button; an ignored offer forces the rate screen
    // before the next game.
    public static bool lastRate;
    // Time.time when the rate button was last offered.
    public static float lastButtonRate;
    // Whether the screen was opened from the game-over screen (else from Options).
    public static bool gameOver;

    private static PrefBool rated = new PrefBool("rate_rated", Pref.MergeType.Local, false);
    // What the forced screen goes on with when it is left.
    private static Action waiting;

    /// <summary>
    /// When a forced rate is due, shows the rate screen and keeps _then for when it is left.
    /// </summary>
    public static bool Check(Action _then)
    {
        if (!ForcedRate())
        {
            return false;
        }
        lastRate = false;
        waiting = _then;
        Interface.instance.ShowRate(true);
        return true;
    }

    public static bool ForcedRate()
    {
        return lastRate && !rated.content;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && Interface.instance.BackButton())
        {
            Back();
        }
    }

    public void RateNow()
    {
        MelvovexAudio.WEvent("button_positive");
        rated.SetValue(true);
        Application.OpenURL(ServerConfigs.GetString("rateURL", storeURL));
        Back();
    }

    public void Back()
    {
        if (waiting != null)
        {
            Action then = waiting;
            waiting = null;
            then();
        }
        else if (gameOver)
        {
            Interface.instance.RateBackToGame();
        }
        else
        {
            Interface.instance.RateBackToOptions();
        }
    }
}
