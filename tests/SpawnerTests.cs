using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpawnerTests : SceneTest
{
    [Fact]
    public void SpawnerFillsShuffledPointsWithinItsLimitsShowsKillsAndCompletesTheLevel()
    {
        LevelScene s = StartLevel(0);
        s.game.SetLevel();
        SpawnEnemiesController spawner = s.Root("Spawner").AddComponent<SpawnEnemiesController>();
        spawner.enemies = new[] { s.Prefab("Soldier") };
        spawner.enemies[0].tag = "Enemy";
        spawner.spawnPoints = Enumerable.Range(0, 3).Select(i => LevelScene.Child("Point", spawner.gameObject).transform).ToArray();
        for (int i = 0; i < 3; i++)
            spawner.spawnPoints[i].position = new Vector3(i, 0, 20);
        Set(spawner, "totalEnemies", 3);
        Set(spawner, "maxEnemiesInScene", 2);
        Set(spawner, "spawnTime", 1f);
        spawner.fpsPlayer = s.player.gameObject;
        spawner.EnemyKillUi = LevelScene.Child("KillFeed", s.ui.HUD, false);
        spawner.enemyNameText = LevelScene.Label("Name", spawner.EnemyKillUi);
        spawner.gunImage = LevelScene.Child("Gun", spawner.EnemyKillUi).AddComponent<Image>();
        spawner.flagImg = LevelScene.Child("Flag", spawner.EnemyKillUi).AddComponent<Image>();
        s.Activate();
        EngineLoop.Step();
        Assert.Equal(" / 3", s.ui.totalEnemies.text);
        System.Func<GameObject[]> spawned = () => GameObject.FindGameObjectsWithTag("Enemy");
        EngineLoop.Run(4.9f);
        Assert.Empty(spawned());
        EngineLoop.Run(3.2f);
        Assert.Equal(2, spawned().Length);
        spawner.enemiesKilled = 1;
        spawner.currentEnemies = 1;
        spawner.UpdateKillCount();
        spawner.ShowEnemyKillUi("xavier", 2, s.ui.Flags[0]);
        Assert.Equal("1", s.ui.killedEnemies.text);
        Assert.True(spawner.EnemyKillUi.activeSelf && spawner.enemyNameText.color.Equals(Color.magenta));
        Assert.Same(s.weapons.weaponsprites[2], spawner.gunImage.sprite);
        Assert.Same(s.ui.Flags[0], spawner.flagImg.sprite);
        EngineLoop.Run(2);
        Assert.Equal(3, spawned().Select(e => e.transform.position.x).Distinct().Count());
        spawner.currentEnemies = 0;
        EngineLoop.Run(1.1f);
        Assert.Equal(3, spawned().Length);
        Assert.False(spawner.EnemyKillUi.activeSelf);
        spawner.enemiesKilled = 3;
        EngineLoop.Run(4.1f);
        Assert.True(s.ui.gameCompletePanel.activeSelf);
    }
}
