// Plain stand-in for the device share sheet: prints the message it would share.
using System;
using UnityEngine;

public class HShare : MonoBehaviour
{
    public static HShare instance;
    public static int selected;

    // score -1 is a pet share (flag: a new pet); otherwise flag means a new best.
    public void Prepare(int score, bool flag, bool flag2 = false)
    {
        string pet = Store.GetPetName(selected);
        string message;
        if (score < 0)
            message = flag ? "I got a new pet: " + pet + "!" : "Look at my pet " + pet + "!";
        else
            message = pet + " hopped " + score + (flag ? " - a new best!" : "!");
        Console.WriteLine("[share] " + message);
        Interface.instance.FinishedShare();
    }
}
