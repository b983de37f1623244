// Start code: scene 2 "Test", the prototype's board. MainMenuController hands Grid the chosen map
// once the scene has loaded; StartGame and EndGame go on to other scenes.
using UnityEngine;

public static class TestScene
{
    public static void Build()
    {
        // Called before any Prefabs field is read below, since the Grid's prefab slots are filled
        // from them.
        Prefabs.Ensure();
        SceneKit.MakeCamera(4f);
        GridScene.MakeLooks();

        // The Grid gets its voter, line, electorate-line and both brick prefabs here, with a
        // spacer of 1.
        Grid grid = new GameObject("Grid").AddComponent<Grid>();
        grid.voterPrefab = Prefabs.voter;
        grid.lsPrefab = Prefabs.line;
        grid.electorateLinesPrefab = Prefabs.electorateLines;
        grid.horBricks = Prefabs.brickHor;
        grid.verBricks = Prefabs.brickVer;
        grid.spacer = 1f;

        Transform canvas = SceneKit.UiObj("Canvas", null).transform;
        UiController ui = new GameObject("UiController").AddComponent<UiController>();
        ui.playerScoreText = SceneKit.MakeText("PlayerScore", canvas);
        // UiController.UpdateScore calls SetTrigger("Up") on these animators, so each score text
        // needs its own Animator; without one the call would hit a null field.
        ui.playerScoreAnim = ui.playerScoreText.gameObject.AddComponent<Animator>();
        ui.enemyScoreText = SceneKit.MakeText("EnemyScore", canvas);
        ui.enemyScoreAnim = ui.enemyScoreText.gameObject.AddComponent<Animator>();

        GameController gc = new GameObject("GameController").AddComponent<GameController>();
        gc.victoryUI = SceneKit.UiObj("Victory", canvas);

        ButtonConnector bc = new GameObject("ButtonConnector").AddComponent<ButtonConnector>();
        // Both buttons below call ButtonConnector methods directly, so these fields must be set
        // before either button can be clicked.
        bc.w = 5;
        bc.h = 5;
        bc.ratio = 0.5f;
        bc.elSize = 5;
        SceneKit.MakeButton("StartGame", canvas, bc.StartGame);
        SceneKit.MakeButton("EndGame", canvas, bc.EndGame);
    }
}
