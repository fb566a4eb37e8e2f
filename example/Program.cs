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
                        "          trigger|collide OBJECT OTHER [enter|stay|exit] | anim OBJECT STATE [TAG] | drag OBJECT DX [DY [DZ]] |\n" +
                        "          load SCENE [edit] | pos OBJECT | pause on|off | show | prefs [KEY…] | set KEY VALUE | quit";

    static readonly Dictionary<Component, string> shown = new Dictionary<Component, string>();
    static readonly Dictionary<GameObject, bool> active = new Dictionary<GameObject, bool>();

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
            try { Print(Run(Words(line))); }
            catch (Exception e) { Console.WriteLine("  ! " + e.Message); }
        }
    }

    /// <summary>A command's words: split at spaces, but a name in double quotes ("point  0") is one word.</summary>
    public static string[] Words(string line) =>
        System.Text.RegularExpressions.Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();

    /// <summary>Runs one command the way a player, a UI button or the engine would; true to print every text.</summary>
    public static bool Run(string[] w)
    {
        if (InputCommands.Contains(w[0])) Host.RunStarts();
        switch (w[0])
        {
            case "send": Click(Find(w[1]), w[2], w.Skip(3).ToArray()); Host.Frame(); break;
            case "tap": Host.Tap(Find(w[1])); Host.Frame(); break;
            case "touch":
                bool down = !Input.GetMouseButton(0);
                Host.Touch(Num(w[1]), Num(w[2]));
                if (down) Pointer("OnPointerDown");
                Host.Frame();
                break;
            case "release": Host.Release(); Pointer("OnPointerUp"); Host.Frame(); break;
            case "key": Host.PressKey(Enum.Parse<KeyCode>(w[1], true)); Host.Frame(); break;
            case "frames": Host.Frames(int.Parse(w[1])); break;
            case "wait": Host.Seconds(Num(w[1])); break;
            case "trigger":
            case "collide":
                if (!Host.Contact(Find(w[1]), Find(w[2]), w[0] == "trigger", w.Length > 3 ? w[3] : "enter")) Console.WriteLine("  no contact: an object is inactive or its colliders off");
                Host.Frame();
                break;
            case "anim": Find(w[1]).GetComponent<Animator>().EnterState(w[2], w.Length > 3 ? w[3] : w[2]); Host.Frame(); break;
            case "show": return true;
            case "drag": Find(w[1]).transform.localPosition += new Vector3(Num(w[2]), w.Length > 3 ? Num(w[3]) : 0, w.Length > 4 ? Num(w[4]) : 0); Host.Frame(); break;
            case "load": Host.LoadScene(w[1], w.Length < 3 || w[2] != "edit"); Host.Frame(); break;
            case "pos": Console.WriteLine("  " + Describe(w[1])); break;
            case "set":
                if (int.TryParse(w[2], out int i)) PlayerPrefs.SetInt(w[1], i);
                else if (float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) PlayerPrefs.SetFloat(w[1], f);
                else PlayerPrefs.SetString(w[1], string.Join(" ", w.Skip(2)));
                break;
            case "prefs": foreach (var kv in Host.Prefs.Where(kv => w.Length == 1 || w.Skip(1).Contains(kv.Key))) Console.WriteLine($"  {kv.Key} = {kv.Value}"); break;
            case "pause":
                foreach (var b in Host.Objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList()) Host.Call(b, "OnApplicationPause", w[1] == "on");
                Host.Frame();
                break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine(Help); break;
        }
        return false;
    }

    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>The commands that are input: they reach a scene after the Start of its scripts.</summary>
    static readonly string[] InputCommands = { "send", "tap", "touch", "release", "key", "trigger", "collide", "anim", "drag", "pause" };

    /// <summary>Where an object is and how it is turned, and what else of it shows: hidden, an image's
    /// fill, a renderer's sorting order, its sound.</summary>
    static string Describe(string name)
    {
        var go = Find(name);
        Vector3 p = go.transform.position, r = go.transform.eulerAngles;
        var text = FormattableString.Invariant($"{name} at ({p.x:0.##}, {p.y:0.##}, {p.z:0.##}) turned ({r.x:0.#}, {r.y:0.#}, {r.z:0.#})");
        if (!go.activeInHierarchy) text += ", hidden";
        if (go.GetComponent<Image>() is Image image) text += FormattableString.Invariant($", fill {image.fillAmount:0.##}");
        if (go.GetComponent<Renderer>() is Renderer renderer) text += $", sorting order {renderer.sortingOrder}";
        if (go.GetComponent<AudioSource>() is AudioSource sound) text += sound.isPlaying ? ", sound playing" : ", sound stopped";
        return text;
    }

    /// <summary>What Unity's event system tells the screen's touch panel when a finger goes down or up:
    /// the scripts that listen for it (an event trigger's target) get the call.</summary>
    static void Pointer(string message)
    {
        foreach (var b in Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
            if (b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes) != null) Host.Call(b, message);
    }

    public static GameObject Find(string name) => Host.Find(name) ?? throw new ArgumentException($"no object named {name}");

    /// <summary>What a UI button's click does: calls the named public method on a script of the object,
    /// with its arguments in the parameters' types (the words given, or all of them as one string for
    /// a method of one string); what the method returns is printed.</summary>
    public static void Click(GameObject target, string method, string[] words)
    {
        foreach (var c in target.GetComponents<MonoBehaviour>())
        {
            var candidates = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public).Where(x => x.Name == method).ToList();
            var m = candidates.FirstOrDefault(x => x.GetParameters().Length == words.Length)
                    ?? candidates.FirstOrDefault(x => words.Length > 1 && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(string));
            if (m == null) continue;
            var ps = m.GetParameters();
            var args = ps.Length == words.Length ? ps.Select((p, i) => Convert(words[i], p.ParameterType, c)).ToArray() : new object[] { string.Join(" ", words) };
            object result;
            try { result = m.Invoke(c, args); }
            catch (TargetInvocationException e) { Console.WriteLine($"  ! {e.InnerException.GetType().Name}: {e.InnerException.Message}"); return; }
            if (result is IEnumerator routine) c.StartCoroutine(routine);
            else if (m.ReturnType != typeof(void)) Console.WriteLine($"  = {result}");
            return;
        }
        throw new ArgumentException($"no public {method} of {words.Length} argument(s) on {target.name}");
    }

    /// <summary>A word as the parameter's type: an object by its name; for a parameter that takes the
    /// script's own data (an editor tool's), a path into the script's fields, such as face[0] or
    /// level[2].quest.</summary>
    static object Convert(string arg, Type type, object script) =>
        type.IsEnum ? Enum.Parse(type, arg, true)
        : type == typeof(bool) ? bool.Parse(arg)
        : type == typeof(string) ? arg
        : type.IsPrimitive ? System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture)
        : type == typeof(GameObject) ? Find(arg)
        : arg.Split('.').Aggregate(script, (owner, step) =>
        {
            var name = step.Split('[')[0];
            var value = owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
            return step.Contains('[') ? ((IList)value)[int.Parse(step.Split('[', ']')[1])] : value;
        });

    /// <summary>Prints the animator triggers set and bools changed, the objects shown or hidden, and each
    /// active text that changed since it was last printed (every active text, and the last lines of
    /// the on-screen log, with all). A name the screen holds twice is told apart by its parent's.</summary>
    public static void Print(bool all)
    {
        if (all) foreach (var shown in AClockworkBerry.ScreenLogger.Instance.Shown.TakeLast(5)) Console.WriteLine($"  (screen log) {shown}");
        Host.FlushLog();
        foreach (var t in Host.Triggers) Console.WriteLine($"  (anim) {t}");
        Host.Triggers.Clear();
        var everything = Host.Objects.ToList();
        var objects = everything.Where(g => g.activeInHierarchy).ToList();
        var twice = everything.GroupBy(g => g.name).Where(n => n.Count() > 1).Select(n => n.Key).ToHashSet();
        string Label(GameObject go) => (twice.Contains(go.name) && go.transform.parent ? go.transform.parent.name + "/" : "") + go.name;
        var turned = everything.Where(g => active.TryGetValue(g, out bool was) && was != g.activeSelf).ToList();
        foreach (var on in new[] { true, false })
            if (turned.Any(g => g.activeSelf == on)) Console.WriteLine($"  ({(on ? "shown" : "hidden")}) {string.Join(", ", turned.Where(g => g.activeSelf == on).Select(Label))}");
        active.Clear();
        foreach (var g in everything) active[g] = g.activeSelf;
        foreach (var go in objects)
            foreach (var c in go.GetComponents<Component>())
            {
                string text = c is Text t && t.enabled ? t.text : c is TextMesh m ? m.text : null;
                if (text == null || !all && shown.TryGetValue(c, out var old) && old == text) continue;
                if (!all && !shown.ContainsKey(c) && text.Length == 0) { shown[c] = text; continue; }
                shown[c] = text;
                Console.WriteLine($"  [{Label(go)}] {text}");
            }
    }
}
