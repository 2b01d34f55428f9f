/*
 * Checks a fresh level's start-screen defaults, and that SetLevel activates the level and its
 * first wave, hides the start panel, shows the enemy total and logs the mission-start event.
 */
using UnityEngine;
using Xunit;

public class LevelStartTests : SceneTest
{
    [Fact]
    public void StartButtonActivatesTheLevelAndItsFirstWave()
    {
        LevelScene scene = StartLevel(3);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(10, System.Linq.Enumerable.Count(System.Linq.Enumerable.Distinct(scene.ui.EnemyNames)));
        Assert.True(scene.ui.gameStartPanel.activeSelf);
        Assert.True(scene.ads.gameObject.GetComponent<AdsManager>() == AdsManager.Instance);
        // By default only the first two weapons are owned, and weapon 0 is active.
        Assert.Equal(new[] { 1, 1, 0, 0, 0, 0, 0 }, scene.game.userWeapons);
        Assert.True(scene.weapons.weapons[0].activeSelf);

        scene.game.SetLevel();
        EngineLoop.Step();

        Assert.True(scene.level.gameObject.activeSelf);
        Assert.True(scene.level.EnemyWaves[0].activeSelf);
        Assert.False(scene.ui.gameStartPanel.activeSelf);
        Assert.Equal("/ 3", scene.ui.totalEnemiesTxt.text);
        Assert.True(Event("MissionStart_1_Level_01"));
    }
}
