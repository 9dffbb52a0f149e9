/*
 * Base for the game's tests: each test hooks the log into Logged, and the helpers boot the game,
 * advance the fixed clock and look up scenes, objects and log counts. Engine state is static and
 * shared, so tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from empty preferences and reads what the engine stand-in logged; the game runs
// on the example program's scenes.
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Logged = new List<string>();

    protected GameTest()
    {
        // Preferences outlive Engine.Start and are stored on disk, so clearing them keeps
        // first-launch checks from depending on earlier runs.
        PlayerPrefs.DeleteAll();
        Application.logMessageReceived += Record;
    }

    public void Dispose() => Application.logMessageReceived -= Record;

    void Record(string message, string stackTrace, LogType type) => Logged.Add(message);

    protected static void StartToMenu()
    {
        Scenes.Start();
        Engine.RunUntilIdle();
    }

    protected static void Wait(float seconds)
    {
        // Runs whole frames until the clock has moved on by seconds; at 0.1 s a frame, Wait(1f)
        // runs about ten, and unlike RunUntilIdle it keeps going when nothing is pending.
        for (float end = Time.realtimeSinceStartup + seconds; Time.realtimeSinceStartup < end;)
            Engine.Frame();
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static MainMenuScript Menu => (MainMenuScript)UnityEngine.Object.FindObjectOfType(typeof(MainMenuScript));
    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected int Count(string text) => Logged.Count(line => line.Contains(text));
}
