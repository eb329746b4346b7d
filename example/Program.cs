using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The example host: builds the scene, boots the game on the first frame, then runs one typed
/// command a line until input ends or the game quits.
/// </summary>
public static class Program
{
    const float frameTime = 1f / 30f;

    public static void Main()
    {
        Start();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// Builds the scene and runs the first frame, where Control's Start boots the game.
    /// </summary>
    public static void Start()
    {
        Application.quitRequested = false;
        Scene.Build();
        Frame();
    }

    /// <summary>
    /// tap Type.Method [arg] | frames N | key Escape | drag X1 X2 | show; blank lines and # comments are skipped.
    /// </summary>
    public static void Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return;
        }
        try
        {
            Command(w);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.WriteLine("? " + line.Trim());
        }
    }

    static void Command(string[] w)
    {
        switch (w[0])
        {
            case "tap":
                if (Tap(w[1], w.Length > 2 ? w[2] : null))
                {
                    Frame();
                }
                break;
            case "frames":
                for (int i = int.Parse(w[1]); i > 0; i--)
                {
                    Frame();
                }
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(w[1]));
                Frame();
                break;
            case "drag":
                Drag(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
                break;
            case "show":
                foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
                {
                    if (t.enabled && !string.IsNullOrEmpty(t.text))
                    {
                        Console.WriteLine(t.name + ": " + t.text);
                    }
                }
                Console.WriteLine("--");
                break;
            default:
                Console.WriteLine("? " + w[0]);
                break;
        }
    }

    static void Frame()
    {
        EngineLoop.Frame(frameTime);
    }

    // A button press: the method of the first active component of the type, with the argument
    // converted to the parameter's type.
    static bool Tap(string target, string arg)
    {
        int dot = target.LastIndexOf('.');
        if (dot < 0)
        {
            throw new FormatException();
        }
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        Component c = null;
        foreach (Type type in typeof(Interface).Assembly.GetTypes())
        {
            if (type.Name == typeName && typeof(Component).IsAssignableFrom(type))
            {
                c = (Component)UnityEngine.Object.FindObjectOfType(type);
                break;
            }
        }
        if (c == null)
        {
            Console.WriteLine("? no active " + typeName);
            return false;
        }
        foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
        {
            ParameterInfo[] ps = m.GetParameters();
            int given = arg == null ? 0 : 1;
            if (m.Name != methodName || ps.Length < given || (ps.Length > given && !ps[given].IsOptional))
            {
                continue;
            }
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                args[i] = Type.Missing;
            }
            if (given == 1 && !Convert(arg, ps[0].ParameterType, out args[0]))
            {
                continue;
            }
            try
            {
                m.Invoke(c, BindingFlags.OptionalParamBinding, null, args, CultureInfo.InvariantCulture);
            }
            catch (TargetInvocationException e)
            {
                // Logged as Unity logs an exception in a button handler; the game goes on.
                EngineLoop.Errors.Add(e.InnerException);
                Console.Error.WriteLine("[tap] exception in " + target + ": " + e.InnerException);
            }
            return true;
        }
        Console.WriteLine("? no method " + target);
        return false;
    }

    static bool Convert(string s, Type type, out object value)
    {
        value = null;
        if (type == typeof(string))
        {
            value = s;
        }
        else if (type == typeof(int) && int.TryParse(s, out int i))
        {
            value = i;
        }
        else if (type == typeof(float) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
        {
            value = f;
        }
        else if (type == typeof(bool) && bool.TryParse(s, out bool b))
        {
            value = b;
        }
        else if (type.IsEnum && Enum.TryParse(type, s, true, out object e))
        {
            value = e;
        }
        return value != null;
    }

    // One finger across the screen at mid height: Began, Moved, Ended, a frame each.
    static void Drag(float x1, float x2)
    {
        float y = Screen.height / 2f;
        Input.SetTouches(new Touch { position = new Vector2(x1, y), phase = TouchPhase.Began });
        Frame();
        Input.SetTouches(new Touch { position = new Vector2(x2, y), deltaPosition = new Vector2(x2 - x1, 0f), phase = TouchPhase.Moved });
        Frame();
        Input.SetTouches(new Touch { position = new Vector2(x2, y), phase = TouchPhase.Ended });
        Frame();
    }
}
