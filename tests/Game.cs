using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host's game as `dotnet run --project examples/Host` does, with its saves in a folder of
/// its own, and sends the host's commands. Restart() is a second start on the same saves.
/// </summary>
public sealed class Game : IDisposable
{
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    readonly TextWriter console = Console.Out;
    StringWriter log;

    public Game() { Start(); }

    /// <summary>From the splash to the main menu of the garage.</summary>
    public void Start()
    {
        log = new StringWriter();
        Console.SetOut(log);
        Scenes.Register();
        Engine.Reset(dataPath);
        UnityEngine.Random.InitState(7);
        Engine.LoadFirstScene(Scenes.First);
        Commands.Wait(8);
        Assert.Equal(Scenes.Garage, Engine.SceneName);
    }

    public void Restart() => Start();

    public void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    public string Log => log.ToString();
    public string SaveFolder => dataPath;
    public GameObject Find(string name) => GameObject.Find(name);
    public bool Shown(string name) => GameObject.Find(name) != null;
    public string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    public int Money => PlayerPrefs.GetInt("PlayerMoney");
    public void AddMoney(int money) => Find("MAIN2").GetComponent<GarageController2>().AddPlayerMoney(money);
    public GameObject Car => GameObject.FindGameObjectWithTag("Player");
    public UpgradesXml Saved => Find("TuningController").GetComponent<UpgradesXml>();

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.True(Engine.Errors.Count == 0, string.Join(Environment.NewLine, Engine.Errors));
        Directory.Delete(dataPath, true);
    }
}
