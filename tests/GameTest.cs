using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a new player: no objects, time at zero, no store listeners, its own empty prefs file.</summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), $"prefs-{Guid.NewGuid():N}.json");

    protected GameTest()
    {
        Host.Reset();
        Host.UsePrefsFile(prefs);
        foreach (var listeners in typeof(Soomla.Store.StoreEvents).GetFields()) listeners.SetValue(null, null);
        Scenes.Register();
    }

    public void Dispose()
    {
        Host.Reset();
        File.Delete(prefs);
    }

    /// <summary>A new player's start, on to the main menu once the boot is done.</summary>
    protected static void Boot()
    {
        Scenes.Start();
        Host.Seconds(2f);
    }

    /// <summary>What the commands print to the console, as the example shows it.</summary>
    protected static string Printed(Action commands)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { commands(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    protected static GameObject Obj(string name) => Program.Find(name);
    protected static T Get<T>(string name) => Program.Find(name).GetComponent<T>();
    protected static void Send(string obj, string method, params string[] args) => Program.Run(new[] { "send", obj, method }.Concat(args).ToArray());
}
