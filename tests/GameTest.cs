using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads the scene afresh with its own data folder and drives it through the
/// start's commands, reading what the game printed and what its objects hold.</summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter printed = new StringWriter();
    protected readonly string data = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Application.persistentDataPath = data;
        Console.SetOut(printed);
        Scene.Load();
    }

    protected string Output => printed.ToString();

    protected void Run(params string[] lines)
    {
        foreach (var line in lines) Program.Run(line);
    }

    protected static T Find<T>(string name) => Host.FindAny(name).GetComponent<T>();
    protected static Transform At(string name) => Host.FindAny(name).transform;
    protected static bool Active(string name) => Host.FindAny(name).activeInHierarchy;

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(data, true);
    }
}
