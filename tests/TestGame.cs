using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using CalneNor;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, in a fresh data folder, and starts it again on the same
/// folder as a new launch would: the game's statics back to their first values, saves re-read.
/// </summary>
public static class TestGame
{
    public static string DataPath;
    static Dictionary<FieldInfo, object> statics;

    /// <summary>A first launch in an empty data folder; then scene is loaded when it is not 0.</summary>
    public static void Start(int scene = 0)
    {
        DataPath = Path.Combine(Path.GetTempPath(), "pet-tests", Guid.NewGuid().ToString("N"));
        Launch(scene);
    }

    /// <summary>Quits the running game (OnApplicationQuit) and launches it again on its saves.</summary>
    public static void Relaunch(int scene = 0)
    {
        Engine.Quit();
        Launch(scene);
    }

    static void Launch(int scene)
    {
        Engine.Reset();
        ResetStatics();
        Application.persistentDataPath = DataPath;
        SavedData.Load();
        AdServices.state = 0;
        AdServices.ad_completed = false;
        GoogleAnalytics.events.Clear();
        AudioSource.played.Clear();
        Billing.AppStore.Reset();
        Commands.Quitting = false;
        Program.Start(DataPath);
        if (scene != 0)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            Engine.Step();
        }
    }

    /// <summary>The game's static fields as a new process has them.</summary>
    static void ResetStatics()
    {
        const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        if (statics == null)
        {
            statics = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(World).Assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition)
                {
                    continue;
                }
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(all))
                {
                    if (!f.IsLiteral && !f.IsInitOnly)
                    {
                        statics[f] = f.GetValue(null);
                    }
                }
            }
        }
        foreach (var s in statics)
        {
            s.Key.SetValue(null, s.Value);
        }
    }

    public static string Do(string command) => Commands.Execute(command);

    /// <summary>What the game writes to the console while these commands run.</summary>
    public static string Logged(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        foreach (string c in commands)
        {
            Do(c);
        }
        Console.SetOut(console);
        return log.ToString();
    }

    /// <summary>A first launch in scene 1, then Play until the room is entered.</summary>
    public static World EnterRoom(bool relaunch = false)
    {
        if (relaunch)
        {
            Relaunch(1);
        }
        else
        {
            Start(1);
        }
        Do("click Play");
        for (int i = 0; i < 600 && !World.inGame; i++)
        {
            Engine.Step();
        }
        return World.instance;
    }

    /// <summary>The room, then a mini-game's scene, as its Play button loads it.</summary>
    public static void EnterGame(int scene, bool relaunch = false)
    {
        EnterRoom(relaunch);
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Engine.Step();
    }
}
