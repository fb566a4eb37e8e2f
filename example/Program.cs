// The start: plays Unity's part for the game. It registers a builder per scene, loads the first
// scene, then reads commands from standard input, one per line, and runs frames; after each
// command it prints what the screen shows (the active texts that changed, animator triggers, the
// scene). It holds no game logic.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const string Help = "commands: send OBJECT METHOD [ARG] | tap OBJECT | touch X Y | release | key KEYCODE | frames N | wait SECONDS |\n" +
                        "          trigger|collide OBJECT OTHER [enter|stay|exit] | anim OBJECT STATE [TAG] | load SCENE | show | prefs [KEY…] | quit";

    static readonly Dictionary<Component, string> shown = new Dictionary<Component, string>();

    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Console.WriteLine(Help);
        Host.SceneLoaded += name => Console.WriteLine($"  == scene {name}");
        Scenes.Start();
        Host.Frames(5);
        Print(false);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try { Print(Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries))); }
            catch (Exception e) { Console.WriteLine("  ! " + e.Message); }
        }
    }

    /// <summary>Runs one command the way a player, a UI button or the engine would; true to print every text.</summary>
    public static bool Run(string[] w)
    {
        switch (w[0])
        {
            case "send": Click(Find(w[1]), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); Host.Frame(); break;
            case "tap": Host.Tap(Find(w[1])); Host.Frame(); break;
            case "touch": Host.Touch(Num(w[1]), Num(w[2])); Host.Frame(); break;
            case "release": Host.Release(); Host.Frame(); break;
            case "key": Host.PressKey(Enum.Parse<KeyCode>(w[1], true)); Host.Frame(); break;
            case "frames": Host.Frames(int.Parse(w[1])); break;
            case "wait": Host.Seconds(Num(w[1])); break;
            case "trigger":
            case "collide": Host.Contact(Find(w[1]), Find(w[2]), w[0] == "trigger", w.Length > 3 ? w[3] : "enter"); Host.Frame(); break;
            case "anim": Find(w[1]).GetComponent<Animator>().EnterState(w[2], w.Length > 3 ? w[3] : w[2]); Host.Frame(); break;
            case "show": return true;
            case "load": Host.LoadScene(w[1]); Host.Frame(); break;
            case "prefs": foreach (var kv in Host.Prefs.Where(kv => w.Length == 1 || w.Skip(1).Contains(kv.Key))) Console.WriteLine($"  {kv.Key} = {kv.Value}"); break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine(Help); break;
        }
        return false;
    }

    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static GameObject Find(string name) => Host.Find(name) ?? throw new ArgumentException($"no object named {name}");

    /// <summary>What a UI button's click does: calls the named public method on a script of the object,
    /// with its argument in the parameter's type; what the method returns is printed.</summary>
    public static void Click(GameObject target, string method, string arg)
    {
        foreach (var c in target.GetComponents<MonoBehaviour>())
        {
            var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
                     .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            var args = arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
            object result;
            try { result = m.Invoke(c, args); }
            catch (TargetInvocationException e) { Console.WriteLine($"  ! {e.InnerException.GetType().Name}: {e.InnerException.Message}"); return; }
            if (result is IEnumerator routine) c.StartCoroutine(routine);
            else if (m.ReturnType != typeof(void)) Console.WriteLine($"  = {result}");
            return;
        }
        throw new ArgumentException($"no public {method}({(arg == null ? "" : "arg")}) on {target.name}");
    }

    static object Convert(string arg, Type type) =>
        type.IsEnum ? Enum.Parse(type, arg, true)
        : type == typeof(bool) ? bool.Parse(arg)
        : type == typeof(string) ? arg
        : System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);

    /// <summary>Prints the animator triggers set and bools changed, and each active text
    /// that changed since it was last printed (every active text with all).</summary>
    public static void Print(bool all)
    {
        foreach (var t in Host.Triggers) Console.WriteLine($"  (anim) {t}");
        Host.Triggers.Clear();
        foreach (var go in Host.Objects.Where(g => g.activeInHierarchy))
            foreach (var c in go.GetComponents<Component>())
            {
                string text = c is Text t && t.enabled ? t.text : c is TextMesh m ? m.text : null;
                if (text == null || !all && shown.TryGetValue(c, out var old) && old == text) continue;
                if (!all && !shown.ContainsKey(c) && text.Length == 0) { shown[c] = text; continue; }
                shown[c] = text;
                Console.WriteLine($"  [{go.name}] {text}");
            }
    }
}
