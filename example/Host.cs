using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does Unity's other job: builds the three scenes (scene files are not written) and feeds input.
/// Game time runs only inside commands, 30 frames a second, so a run is fast and repeatable.
/// </summary>
public static class Host
{
    public const float FrameTime = 1f / 30f;

    /// <summary>Empties the world, registers the scenes and loads the home scene.</summary>
    public static void Boot()
    {
        Engine.Reset();
        Screen.SetResolution(1920, 1080, true);
        UnityEngine.Random.InitState(1);
        EasyMobile.Advertising.Reset();
        UnityEngine.Advertisements.Advertisement.Reset();
        Vungle.Reset();
        Analytics.Reset();
        TsAdsManager.FirstTimeFlag = false;
        IronMiniGame.isMiniGameOn = false;
        LoadingScene.showVideoAd = false;
        GameManager.Instance.texture = null;
        GameManager.Instance.link = null;
        GameManager.Instance.boolyesno = null;
        Engine.RegisterScene(0, "MainScene", HomeSceneBuilder.Build);
        Engine.RegisterScene(1, "SelectionScene", SelectionSceneBuilder.Build);
        Engine.RegisterScene(2, "GamePlay", GameplaySceneBuilder.Build);
        Engine.LoadScene(0);
        // Unity runs Start before it reads any input.
        Engine.Step(FrameTime);
    }

    public static void Main()
    {
        Boot();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("[host] " + e.Message); }
        }
    }

    /// <summary>Runs one command line (see README.md for the table).</summary>
    public static void Run(string line)
    {
        string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#")) return;
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        switch (a[0])
        {
            case "wait": Wait(F(1)); break;
            case "click": Click(string.Join(" ", a.Skip(1))); break;
            case "tap": Tap(F(1), F(2)); break;
            case "drag": Drag(a.Skip(1).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray()); break;
            case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); Engine.Step(FrameTime); break;
            case "slide": Find<Slider>(a[1]).value = F(2); break;
            case "show": Show(string.Join(" ", a.Skip(1))); break;
            case "texts":
                foreach (var t in All<Text>().Where(t => t.gameObject.activeInHierarchy)) Console.WriteLine(Path(t.transform) + " = " + t.text);
                break;
            case "prefs":
                foreach (var kv in PlayerPrefs.All) Console.WriteLine(kv.Key + " = " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
                break;
            default: Console.WriteLine("[host] unknown command " + a[0]); break;
        }
    }

    public static void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds / FrameTime);
        for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step(FrameTime);
    }

    /// <summary>Clicks the active button: selects it, invokes onClick if interactable, runs a frame.</summary>
    public static void Click(string name)
    {
        Button button = Find<Button>(name);
        if (button == null) { Console.WriteLine("[click] no active button " + name); return; }
        EventSystem.current.currentSelectedGameObject = button.gameObject;
        if (button.interactable) button.onClick.Invoke();
        else Console.WriteLine("[click] " + name + " is not interactable");
        Engine.Step(FrameTime);
    }

    /// <summary>Mouse down at a world point of the main camera for a frame, up the next.</summary>
    public static void Tap(float x, float y)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        Engine.SetMouse(screen, true);
        Engine.Step(FrameTime);
        Engine.SetMouse(screen, false);
        Engine.Step(FrameTime);
    }

    /// <summary>Down at the first point, 10 frames along each leg, up at the last point.</summary>
    public static void Drag(params float[] xy)
    {
        Vector3 At(int i) => Camera.main.WorldToScreenPoint(new Vector3(xy[2 * i], xy[2 * i + 1], 0));
        Engine.SetMouse(At(0), true);
        Engine.Step(FrameTime);
        for (int leg = 1; leg < xy.Length / 2; leg++)
        {
            for (int f = 1; f <= 10; f++)
            {
                Engine.SetMouse(Vector3.Lerp(At(leg - 1), At(leg), f / 10f), true);
                Engine.Step(FrameTime);
            }
        }
        Engine.SetMouse(At(xy.Length / 2 - 1), false);
        Engine.Step(FrameTime);
    }

    /// <summary>The active object named so, or whose path ends with the given "A/B" tail.</summary>
    public static GameObject Find(string name) =>
        Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && Named(g.transform, name));

    public static T Find<T>(string name) where T : Component =>
        All<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy && Named(c.transform, name));

    /// <summary>Whether the object is named so, or its path ends with the "A/B" tail.</summary>
    static bool Named(Transform t, string name) => ("/" + Path(t)).EndsWith("/" + name);

    static T[] All<T>() where T : Component => Engine.Objects.SelectMany(g => g.GetComponents<T>()).ToArray();

    public static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    /// <summary>Prints the object: active, world position, then each component's public state.</summary>
    public static void Show(string name)
    {
        GameObject go = Find(name) ?? Engine.Objects.FirstOrDefault(g => Named(g.transform, name));
        if (go == null) { Console.WriteLine("[show] no object " + name); return; }
        Console.WriteLine(Path(go.transform) + " active=" + go.activeInHierarchy + " position=" + go.transform.position);
        foreach (var c in go.GetComponents<Component>())
        {
            if (c is Transform) continue;
            var parts = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Select(f => f.Name + "=" + Format(f.GetValue(c)))
                .Concat(c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .Where(p => p.GetIndexParameters().Length == 0 && p.CanRead)
                    .Select(p => p.Name + "=" + Format(p.GetValue(c))))
                .Concat(c is Behaviour b ? new[] { "enabled=" + b.enabled } : new string[0]);
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", parts));
        }
    }

    static string Format(object v)
    {
        switch (v)
        {
            case null: return "null";
            case UnityEngine.Object o: return o == null ? "null" : o.name;
            case UnityEngine.Events.UnityEventBase _: return "(event)";
            case string s: return "\"" + s + "\"";
            case IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
            case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
            default: return Convert.ToString(v, CultureInfo.InvariantCulture);
        }
    }
}
