using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the start's scenes with a data folder, the ad server on 127.0.0.1 as the proxy, and a log.</summary>
static class Play
{
    static readonly int port = AdServer.Start(0);
    public static StringWriter Log;
    public static string Data;

    public static Main Game(bool freshData = true) => Start(Scenes.BuildGame, freshData);

    public static T Start<T>(Func<T> build, bool freshData = true)
    {
        Empty(freshData);
        T scene = build();
        Host.Step();
        return scene;
    }

    /// <summary>The game scene past "start game": the car and the level are there.</summary>
    public static carController Drive(out Main main)
    {
        main = Game();
        Do("tap start game", "wait 0.1");
        return main.carControl;
    }

    /// <summary>An empty scene, for scripts that need no Main; the first Step ends its building.</summary>
    public static void Empty(bool freshData = true)
    {
        Host.Clear();
        if (freshData) Data = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Data);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        Console.SetOut(Log = new StringWriter());
        Console.SetError(Log);
    }

    public static void Do(params string[] commands)
    {
        foreach (var c in commands) Scenes.Do(c);
    }

    public static int Count(string text) => Log.ToString().Split(text).Length - 1;
}
