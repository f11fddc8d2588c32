using System;
using UnityEngine;

/// <summary>
/// Does the engine's part: registers the scenes and prefabs, loads the splash scene, then reads the
/// player's commands from standard input until it ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Reset(null);
        Engine.LoadFirstScene(Scenes.First);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
            Commands.Run(line);
        }
    }
}
