using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for one level. It lays the level scene, runs the frames,
/// presses the start panel's button and lets the player's gun fire at the enemies in its sight
/// until the level is complete, printing what the HUD shows.
/// </summary>
public static class Program
{
    public static int Main()
    {
        EngineLoop.Echo = false;
        LevelScene scene = LevelScene.Lay(3);
        scene.Activate();
        EngineLoop.Run(0.5f);
        Console.WriteLine("Start panel shown: " + scene.ui.gameStartPanel.activeSelf);

        scene.game.SetLevel();
        Console.WriteLine("Level " + Globals.currentLevelNumber + ", enemies " + scene.ui.totalEnemiesTxt.text);
        string killed = "";
        while (!scene.ui.gameCompletePanel.activeSelf && Time.time < 60)
        {
            EngineLoop.Step();
            if (scene.ui.killedEnemies.text != killed)
            {
                killed = scene.ui.killedEnemies.text;
                Console.WriteLine("Killed " + killed + scene.ui.totalEnemies.text);
            }
        }
        if (!scene.ui.gameCompletePanel.activeSelf)
        {
            Console.WriteLine("The level was not completed.");
            return 1;
        }
        Console.WriteLine("Complete panel shown at " + Time.time.ToString("F1") + " s");

        int dollars = PlayerPrefs.GetInt("Dollars", 0);
        EngineLoop.RunUntil(() => PlayerPrefs.GetInt("Dollars", 0) != dollars);
        Console.WriteLine("Reward: " + scene.ui.rewardCollected.text);
        Console.WriteLine("Dollars: " + PlayerPrefs.GetInt("Dollars", 0));
        return 0;
    }
}
