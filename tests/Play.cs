using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its objects in static lists, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene as the program does, with a fresh progress file and a fixed random seed.
/// </summary>
static class Play
{
    public static readonly string prefsPath = Path.Combine(Path.GetTempPath(), "poker-tests-prefs.txt");

    public static void Start(string scene, int level = 0, int seed = 1)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
        File.Delete(prefsPath);
        UnityEngine.Random.InitState(seed);
        Host.Start(scene, level);
    }

    public static void Wait(float seconds)
    {
        EngineHost.Run(seconds);
    }

    public static void Click(string name)
    {
        Assert.True(Host.Click(name), "no active button " + name);
    }

    public static string Shown(string name)
    {
        GameObject gameObject = Host.Find(name);
        if (!gameObject)
        {
            return null;
        }
        UnityEngine.UI.Text text = gameObject.GetComponent<UnityEngine.UI.Text>();
        if (text != null)
        {
            return text.text;
        }
        UnityEngine.UI.Image image = gameObject.GetComponent<UnityEngine.UI.Image>();
        return image.sprite && image.color.a > 0 ? image.sprite.name : null;
    }
}
