/*
 * Tests an enemy spawner that fills shuffled spawn points while keeping a limit on how many
 * enemies are in the scene at once. The player kills the enemies, the kill feed updates, and the
 * level then completes with a dollar reward. Private spawner fields are set through Set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpawnerTests : SceneTest
{
    [Fact]
    public void SpawnerFillsShuffledPointsWithinItsLimitsAndThePlayersKillsCompleteTheLevel()
    {
        LevelScene s = StartLevel(0);
        s.level.totalEnemies = 3;
        s.game.SetLevel();
        s.gun.autoFire = false;
        SpawnEnemiesController spawner = s.Root("Spawner").AddComponent<SpawnEnemiesController>();
        Basic_AI soldier = s.LayEnemy(s.prefabs, Vector3.zero, s.Prefab("Bullet"), s.Prefab("DeadParticles"), s.Prefab("Ragdoll"));
        soldier.name = "xavier";
        // Zero speed keeps each enemy on its spawn point, so its x shows which point it used.
        soldier.runningSpeed = soldier.walkingSpeed = 0;
        soldier.flagImg = LevelScene.Child("Flag", soldier.gameObject).AddComponent<Image>();
        soldier.flagImg.sprite = s.ui.Flags[0];
        spawner.enemies = new[] { soldier.gameObject };
        spawner.spawnPoints = Enumerable.Range(0, 3).Select(i => LevelScene.Child("Point", spawner.gameObject).transform).ToArray();
        for (int i = 0; i < 3; i++)
            spawner.spawnPoints[i].position = new Vector3(4 * i - 4, 0, 20);
        // Private fields: 3 enemies in total, at most 2 in the scene at once, and a spawn time of
        // 1 s.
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
        Func<GameObject[]> spawned = () => GameObject.FindGameObjectsWithTag("Enemy");
        HashSet<float> points = new HashSet<float>();
        // Records the first enemy's x, aims the gun at it and fires twice, which kills it.
        Action kill = () =>
        {
            GameObject enemy = spawned()[0];
            points.Add(enemy.transform.position.x);
            s.gun.transform.LookAt(enemy.transform);
            s.gun.Fire();
            s.gun.Fire();
        };
        // No enemy exists at 4.9 s. By 7.1 s there are two, the limit.
        EngineLoop.Run(4.9f);
        Assert.Empty(spawned());
        EngineLoop.Run(2.2f);
        Assert.Equal(2, spawned().Length);
        kill();
        Assert.Equal("1", s.ui.killedEnemies.text);
        // The kill feed shows the name in magenta, the current weapon's sprite and the enemy's
        // flag.
        Assert.True(spawner.EnemyKillUi.activeSelf && spawner.enemyNameText.color.Equals(Color.magenta));
        Assert.Equal("xavier", spawner.enemyNameText.text);
        Assert.Same(s.weapons.weaponsprites[s.weapons.currentweapon], spawner.gunImage.sprite);
        Assert.Same(s.ui.Flags[0], spawner.flagImg.sprite);
        kill();
        // After the second kill, a third enemy appears within 1.1 s.
        EngineLoop.Run(1.1f);
        kill();
        Assert.Equal("3", s.ui.killedEnemies.text);
        // Three distinct x values mean each spawn point was used once.
        Assert.Equal(3, points.Count);
        EngineLoop.Run(1.1f);
        Assert.Empty(spawned());
        Assert.True(EngineLoop.RunUntil(() => PlayerPrefs.GetInt("Dollars") > 0, 10f));
        Assert.True(s.ui.gameCompletePanel.activeSelf);
        EngineLoop.Run(5);
        // Dollars first rise within 10 s, with the complete panel showing, and reach 300 after 5
        // more seconds.
        Assert.Equal(300, PlayerPrefs.GetInt("Dollars"));
    }
}
