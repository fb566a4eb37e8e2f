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

    protected static GameObject Obj(string name) => Program.Find(name);
    protected static T Get<T>(string name) => Program.Find(name).GetComponent<T>();
    protected static void Send(string obj, string method, params string[] args) => Program.Run(new[] { "send", obj, method }.Concat(args).ToArray());
}
