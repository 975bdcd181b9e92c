using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the engine's part. It gives the player settings, registers the scenes that
/// the code loads (built in code as the scene files would hold them), loads the first one and
/// runs the frame loop with the console screen.
/// </summary>
public static class Program
{
    public const string Version = "1.0";

    public static void Boot()
    {
        Application.version = Version;
        Application.identifier = "com.example.gameterminal";
        Application.dataPath = AppDomain.CurrentDomain.BaseDirectory;
        SceneManager.RegisterScene("Loader", LobbyScenes.BuildLoader);
        SceneManager.RegisterScene("wheel", LobbyScenes.BuildWheel);
        GameScenes.Register();
        Engine.Start("Loader");
    }

    public static void Main(string[] args)
    {
        Boot();
        Engine.Run(Console.In, Console.Out);
    }
}
