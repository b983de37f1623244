// Start code: scene 3 "MainMenu", the prototype's map select: map icons side by side, Left and
// Right pan the camera, Select opens the Test scene with that map.
using UnityEngine;

public static class MainMenuScene
{
    public static void Build()
    {
        Prefabs.Ensure();
        SceneKit.MakeCamera(4f);

        MainMenuController mmc = new GameObject("MainMenuController").AddComponent<MainMenuController>();
        mmc.mliPrefab = Prefabs.levelIcon;
        mmc.spacer = 8f;
        mmc.levelChangeTime = 0.5f;
        mmc.levelInfo = new MainMenuController.LevelInfo[]
        {
            Map("Small square", 3, new[] { "###", "###", "###" }),
            Map("Block", 4, new[] { "####", "####", "####", "####" }),
            Map("Wide block", 5, new[] { "#####", "#####", "#####", "#####" }),
        };

        Transform canvas = SceneKit.UiObj("Canvas", null).transform;
        SceneKit.MakeText("Title", canvas, "Pick a map");
        SceneKit.MakeButton("Left", canvas, () => mmc.ChangeLevel(-1));
        SceneKit.MakeButton("Right", canvas, () => mmc.ChangeLevel(1));
        SceneKit.MakeButton("Select", canvas, mmc.SelectLevel);
    }

    static MainMenuController.LevelInfo Map(string name, int electorateSize, string[] rows)
    {
        MainMenuController.LevelInfo info = new MainMenuController.LevelInfo();
        info.levelName = name;
        info.map = Assets.Map(name, rows);
        info.electorateSize = electorateSize;
        return info;
    }
}
