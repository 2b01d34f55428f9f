/*
 * Tests the player's gun against enemies: head and body hits, kill counts, the statistics and
 * achievements saved in PlayerPrefs, and the fixed damage a HitPoint deals.
 */
using UnityEngine;
using Xunit;

public class PlayerShootingTests : SceneTest
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void GunKillsABasicAIAndCountsItsHeadshots(bool head)
    {
        LevelScene s = StartLevel(1);
        s.gun.autoFire = false;
        // A height of 1.6 aims at the head and 0 aims at the body.
        s.gun.transform.localPosition = new Vector3(0, head ? 1.6f : 0, 0);
        s.game.SetLevel();
        EngineLoop.Step();
        s.gun.Fire();
        Assert.Equal(head, s.ui.headShotEffect.activeSelf);
        // One shot leaves the enemy at 25 and a second shot kills it.
        Assert.Equal(25, s.enemies[0].health);
        s.gun.Fire();
        Assert.Equal("1", s.ui.killedEnemies.text);
        Assert.Equal(head ? 1 : 0, PlayerPrefs.GetInt("StatisticsHeadShots"));
        Assert.Equal(head ? 1 : 0, PlayerPrefs.GetInt("AchievementGlassEye"));
        Assert.Equal(1, PlayerPrefs.GetInt("AchievementAssault"));
        Assert.Equal(1, PlayerPrefs.GetInt("StatisticsEnemyKills"));
    }

    /// <summary>
    /// A head hit leaves 40, a body hit leaves 75, and with isBombDie set the shot does no damage
    /// and does not alert the enemy.
    /// </summary>
    [Theory]
    [InlineData(1.6f, false, 40)]
    [InlineData(0f, false, 75)]
    [InlineData(1.6f, true, 100)]
    public void HitPointDealsTheFixedDamageOnHeadHitsUnlessBombDead(float aim, bool bombDie, float health)
    {
        LevelScene s = StartLevel(0);
        s.gun.autoFire = false;
        s.gun.transform.localPosition = new Vector3(0, aim, 0);
        EnemyAI ai = EnemyAITests.LayEnemyAI(s, "Soldier", new Vector3(0, 0, 10));
        ai.canDetectPlayer = false;
        foreach (HitPoint hp in ai.GetComponentsInChildren<HitPoint>())
            hp.isBombDie = bombDie;
        s.Activate();
        EngineLoop.Step();
        s.gun.Fire();
        Assert.Equal(health, ai.TotalHelath);
        Assert.Equal(!bombDie, ai.Alerted);
    }
}
