// Start code: the entry point. Registers the build list (what Unity's build settings held) and
// hands the typed commands to the engine's player loop.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        Run(Console.In, args.Length > 0 ? args[0] : null);
    }

    public static void Run(TextReader input, string startScene)
    {
        Engine.Reset();
        SceneManager.AddToBuild("LevelSelect", LevelSelectScene.Build);
        SceneManager.AddToBuild("RandomisedGrid", GridScene.Build);
        SceneManager.AddToBuild("Test", TestScene.Build);
        SceneManager.AddToBuild("MainMenu", MainMenuScene.Build);
        Prefabs.Ensure();
        Engine.Run(input, startScene);
    }
}
