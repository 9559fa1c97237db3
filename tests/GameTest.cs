using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads the scene afresh with its own data folder and drives it through the
/// start's commands, reading what the game printed.</summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();
    protected readonly string data = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Application.persistentDataPath = data;
        Console.SetOut(output);
        Scene.Load();
    }

    protected void Run(params string[] lines)
    {
        foreach (var line in lines) Program.Run(line);
    }

    protected static T Find<T>(string name) => Host.FindAny(name).GetComponent<T>();

    protected static bool Active(string name) => Host.FindAny(name).activeInHierarchy;

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(data, true);
    }
}
