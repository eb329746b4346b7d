using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One engine, one PlayerPrefs and one Console per process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game for each test: a new prefs file, the statics that outlive a scene put back, stdout
/// captured; Boot() builds the example host's scene and runs its first frame. After the test, no
/// exception may have been logged by game code.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly TextWriter console = Console.Out;
    static StringWriter output;
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "hop-test-" + Guid.NewGuid().ToString("N") + ".json");

    protected GameTest()
    {
        EngineLoop.Reset();
        Environment.SetEnvironmentVariable("UNITY_PREFS_FILE", prefsFile);
        Environment.SetEnvironmentVariable("STATS_HOST", null);
        PlayerPrefs.Reload();
        Application.quitRequested = false;
        UnityEngine.Random.InitState(7);

        Belnoren.Legal.read = false;
        Belnoren.Consent.onEnded = null;
        Interface.previous = Interface.next = Interface.VeilInterfaces.Ingame;
        Interface.chestFlag = false;
        Rate.lastRate = false;
        Rate.lastButtonRate = 0f;
        Tiraja_Dreamland.lastCoins = -1;
        Purchases.noads = false;
        Purchases.noadsDebug = 0;
        Unlocks.pending.Clear();
        OpenChest.chestOpenedFrom = 0;
        GotchiStats.openChestThemePriority = HappygotchiMeta.Theme.None;
        InterfaceShop.lastEntry = InterfaceShop.EntryPoint.Happygotchi;
        DreamlandButtons.dreamland = null;
        Tiraja_Pinata.justPickedQuest = false;
        UnityEngine.Purchasing.Billing.approveNext = false;
        GCenter.logged = false;
        GCenter.id = string.Empty;
        // The remote config keeps its last values when a fetch fails: back to none.
        typeof(ServerConfigs).GetField("config", BindingFlags.NonPublic | BindingFlags.Static)
            .SetValue(null, new OnlineConfig { values = new Dictionary<string, string>() });

        output = new StringWriter();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        try
        {
            NoErrors();
        }
        finally
        {
            EngineLoop.Reset();
            File.Delete(prefsFile);
        }
    }

    static void NoErrors()
    {
        Assert.True(EngineLoop.Errors.Count == 0, "game code threw:\n" + string.Join("\n", EngineLoop.Errors));
    }

    /// <summary>The example host's start: its scene and first frame (again: a relaunch).</summary>
    protected static void Boot()
    {
        NoErrors();
        Program.Start();
    }

    /// <summary>Host commands, one a line; each must reach its target (the host says "? ..." when not).</summary>
    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            int from = output.GetStringBuilder().Length;
            Program.Run(line);
            string said = output.ToString().Substring(from);
            Assert.False(Regex.IsMatch(said, @"(^|\n)\? "), line + " -> " + said);
        }
    }

    /// <summary>Not a first launch: consent answered, tutorial done.</summary>
    protected static void Returning()
    {
        PlayerPrefs.SetInt("legal_asked", 1);
        PlayerPrefs.SetInt("doTutorial", 0);
    }

    /// <summary>These pets owned besides the first.</summary>
    protected static void Own(params int[] pets)
    {
        foreach (int pet in pets)
        {
            PlayerPrefs.SetInt("unlocked_" + pet, 0);
        }
    }

    /// <summary>The next game from the game-over screen, through the veil.</summary>
    protected static void NextGame()
    {
        Run("tap Interface.CheckUnlock", "frames 20");
    }

    /// <summary>A round of the given hops (at least one), played until its time runs out.</summary>
    protected static void PlayRound(int hops)
    {
        for (int i = 0; i < hops; i++)
        {
            Run("tap Interface.DoAction " + (i % 2 == 0 ? "true" : "false"));
        }
        Run("frames 200");
    }

    protected static string Out
    {
        get { return output.ToString(); }
    }

    protected static Interface UI
    {
        get { return Interface.instance; }
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    /// <summary>The text of the first active Text of that name.</summary>
    protected static string TextOf(string name)
    {
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (t.name == name)
            {
                return t.text;
            }
        }
        return null;
    }

    /// <summary>Live copies of the analytics prefab.</summary>
    protected static int Analytics()
    {
        int n = 0;
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            n += t.name.StartsWith("GameAnalytics") ? 1 : 0;
        }
        return n;
    }

    /// <summary>An inspector field of a component, private or not.</summary>
    protected static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
    }
}

/// <summary>
/// The stats host (stubs/server) as a child process on a free port, serving its files from a temp
/// folder the tests write; each test of a class using it sets STATS_HOST through Use().
/// </summary>
public sealed class StatsServer : IDisposable
{
    readonly string data = Path.Combine(Path.GetTempPath(), "hop-server-" + Guid.NewGuid().ToString("N"));
    readonly Process process;
    readonly string url;

    public StatsServer()
    {
        Directory.CreateDirectory(data);
        int port;
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        url = "http://127.0.0.1:" + port;

        // The server's build output beside this one: stubs/server/bin/<configuration>/net10.0.
        string bin = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        string configuration = Path.GetFileName(Path.GetDirectoryName(bin));
        string dll = Path.GetFullPath(Path.Combine(bin, "..", "..", "..", "..", "stubs", "server", "bin", configuration, "net10.0", "Server.dll"));
        ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
        };
        start.ArgumentList.Add(dll);
        start.ArgumentList.Add(port.ToString());
        start.Environment["SERVER_DATA"] = data;
        start.Environment["STATS_LOG"] = Path.Combine(data, "stats.log");
        Use("Privacy first|Are you 16?|May we count?", "{}");
        process = Process.Start(start);
        process.OutputDataReceived += (s, e) => { };
        process.BeginOutputReadLine();

        using (HttpClient client = new HttpClient())
        {
            for (int tries = 0; ; tries++)
            {
                try
                {
                    client.GetStringAsync(url + "/config_hop_android").Wait();
                    break;
                }
                catch (AggregateException) when (tries < 100 && !process.HasExited)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }

    /// <summary>Serve this consent text and config from now on, with an empty stats log; the game calls this host.</summary>
    public void Use(string consent, string config)
    {
        File.WriteAllText(Path.Combine(data, "consent.txt"), consent);
        File.WriteAllText(Path.Combine(data, "config.json"), config);
        File.Delete(Path.Combine(data, "stats.log"));
        Environment.SetEnvironmentVariable("STATS_HOST", url);
    }

    /// <summary>The counters hit since Use, in order, e.g. "yes", "total".</summary>
    public string[] Hits()
    {
        string log = Path.Combine(data, "stats.log");
        if (!File.Exists(log))
        {
            return new string[0];
        }
        return Array.ConvertAll(File.ReadAllLines(log), l => l.Split(' ')[1]);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("STATS_HOST", null);
        process.Kill();
        process.WaitForExit();
        Directory.Delete(data, true);
    }
}
