// Plain stand-in for the audio middleware: plays nothing, prints each event it would play.
using System;

public static class MelvovexAudio
{
    public static float musicVolume = 1f;
    public static float sfxVolume = 1f;

    public static void WEvent(string name)
    {
        WEvent(name, 0f, 1f, 1f);
    }

    public static void WEvent(string name, float delay, float volume, float pitch)
    {
        // Sound effects are silent while the sound option is off.
        if (sfxVolume * volume <= 0f)
            return;
        Console.WriteLine("[audio] " + name);
    }
}
