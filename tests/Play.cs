using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the start program's scenes, as a player: its own save folder and seed,
/// typed commands, and reads of the widgets and the data.
/// </summary>
public class Play : IDisposable
{
    public readonly string SaveFolder;
    public readonly List<string> Log = new List<string>();

    public Play(int seed = 1, string saveFolder = null)
    {
        SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Engine.Log = Log.Add;
        Host.Boot();
        Engine.PersistentDataPath = SaveFolder;
        UnityEngine.Random.InitState(seed);
    }

    /// <summary>Runs a start-program command and gives what it printed.</summary>
    public string Do(string command)
    {
        StringWriter output = new StringWriter();
        Host.Execute(command, output);
        return output.ToString();
    }

    public void Run(float seconds)
    {
        Engine.Run(seconds);
    }

    /// <summary>From the first frame to the open menu.</summary>
    public Play ToMenu()
    {
        Run(3);
        Assert.Equal("Menu", Application.loadedLevelName);
        return this;
    }

    public static GameObject Object(string path)
    {
        GameObject go = Engine.Lookup(path);
        Assert.True(go != null, "no object " + path);
        return go;
    }

    public static bool Shown(string path)
    {
        GameObject go = Engine.Lookup(path);
        return go != null && go.activeInHierarchy;
    }

    public static string Text(string path)
    {
        return Object(path).GetComponent<UILabel>().text;
    }

    public static UISprite Sprite(string path)
    {
        return Object(path).GetComponent<UISprite>();
    }

    public void Dispose()
    {
        Engine.Log = Console.WriteLine;
        if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
        Assert.Empty(Engine.Errors);
    }
}
