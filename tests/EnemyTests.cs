/*
 * Drives built levels through the engine loop to check enemy behaviour: alerting, off-screen
 * indication, firing, patrol, death effects, boss immunity and escape, and rocket launcher timing.
 * Each test gets its level from Play, which turns the player's auto-fire off so that hits come
 * only from the test's own Fire calls. Setup changes to enemies are made before s.game.SetLevel.
 * Time is then advanced in Run steps that bracket each expected event, so a pair such as 1.9 then
 * 0.2 seconds pins a timer to about two seconds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : SceneTest
{
    static LevelScene Play(int enemies)
    {
        LevelScene s = StartLevel(enemies);
        s.gun.autoFire = false;
        return s;
    }

    [Fact]
    public void BasicAIIsIndicatedFiresMovesAndDiesIntoARagdollWithItsGunDropped()
    {
        LevelScene s = Play(1);
        Basic_AI e = s.enemies[0];
        // The death particles and ragdoll references are tagged before the level starts so that
        // their spawned copies can be found by tag after the kill.
        e.deadParticles.tag = "Finish";
        e.deadReplacement.tag = "Respawn";
        s.game.SetLevel();
        EngineLoop.Step();
        Assert.True(e.isAlerted);
        // The enemy is alerted at once but joins the indicator's targets only between 1.9 and 2.1
        // seconds later.
        EngineLoop.Run(1.9f);
        Assert.DoesNotContain(e.transform, Greyman.OffScreenIndicator.Instance.Targets);
        EngineLoop.Run(0.2f);
        Assert.Contains(e.transform, Greyman.OffScreenIndicator.Instance.Targets);
        // The first spawned bullet carries damage 5, the name "Enemy" and the PlayerTarget object
        // as its effect target.
        DamagePlayer bullet = Object.FindObjectOfType<DamagePlayer>();
        Assert.Equal(5, bullet.damage);
        Assert.Equal("Enemy", bullet.enemyName);
        Assert.Same(GameObject.FindGameObjectWithTag("PlayerTarget"), bullet.GetComponentInParent<EffectSettings>().Target);
        // Reaching within 0.05 units of the second waypoint, within the limit of 10 passed to
        // RunUntil, shows that the enemy moves along its waypoints.
        Assert.True(EngineLoop.RunUntil(() => Vector3.Distance(e.transform.position, e.CurrentWaypoints[1]) <= 0.05f, 10));
        // Two shots kill it: the enemy is deactivated, the kill counter reads 1 and it leaves the
        // indicator.
        s.gun.Fire();
        s.gun.Fire();
        Assert.False(e.gameObject.activeSelf);
        Assert.Equal("1", s.ui.killedEnemies.text);
        Assert.DoesNotContain(e.transform, Greyman.OffScreenIndicator.Instance.Targets);
        // Death particles spawn at the eye point and the ragdoll at the body, moving at 10 along
        // z. The dropped gun is unparented and moving at 0.5 along z.
        Assert.True(GameObject.FindGameObjectWithTag("Finish").transform.position == e.eyePoint.position);
        GameObject ragdoll = GameObject.FindGameObjectWithTag("Respawn");
        Assert.True(ragdoll.transform.position == e.transform.position);
        Assert.True(ragdoll.GetComponentInChildren<Rigidbody>().velocity == new Vector3(0, 0, 10));
        GameObject gun = e.enemyGun;
        Assert.True(gun.transform.parent == null && gun.GetComponent<Rigidbody>().velocity == new Vector3(0, 0, 0.5f));
        // The death sound is logged within 0.6 seconds; 4.5 seconds later ragdoll and gun are
        // destroyed, which Unity's bool conversion reports as false.
        EngineLoop.Run(0.6f);
        Assert.True(Logged("Audio: GameController plays dead"));
        EngineLoop.Run(4.5f);
        Assert.False(ragdoll || gun);
    }

    [Fact]
    public void EnemiesSharingABulletPrefabFireTheirOwnDamage()
    {
        // Two enemies share one bullet prefab. Tagging the prefab's DamagePlayer makes every
        // spawned copy findable, and the distinct damages 5 and 9 show that each shot carries its
        // own shooter's value.
        LevelScene s = Play(2);
        s.enemies[1].damageToPlayer = 9;
        s.enemies[0].bullet.GetComponentInChildren<DamagePlayer>().tag = "Finish";
        s.game.SetLevel();
        EngineLoop.Run(3);
        Assert.Equal(new float[] { 5, 9 }, GameObject.FindGameObjectsWithTag("Finish").Select(b => b.GetComponent<DamagePlayer>().damage).Distinct().OrderBy(d => d));
    }

    [Fact]
    public void BossTakesNoDamageAndItsEscapeCompletesTheLevel()
    {
        LevelScene s = Play(1);
        Basic_AI boss = s.enemies[0];
        // Boss and escape flags and an escape rate of 1 are set before SetLevel so the level
        // starts with them.
        boss.isBoss = boss.canEscape = true;
        boss.bossEscapeRate = 1;
        boss.gameObject.AddComponent<AudioSource>();
        s.game.SetLevel();
        EngineLoop.Step();
        s.gun.Fire();
        s.gun.Fire();
        // Health is still 50 after the two shots.
        Assert.Equal(50, boss.health);
        // Timeline from the start: boss UI on between 7.8 and 8.2 seconds, fade fully opaque by
        // 11.8, boss UI and HUD off by 12.2, and the complete panel shown by 15.3 with the fade
        // cleared.
        EngineLoop.Run(7.8f);
        Assert.False(s.ui.bossUI.activeSelf);
        EngineLoop.Run(0.4f);
        Assert.True(s.ui.bossUI.activeSelf);
        EngineLoop.Run(3.6f);
        Assert.Equal(1, s.ui.fadeImg.GetComponent<Image>().color.a);
        Assert.True(s.ui.bossUI.activeSelf);
        EngineLoop.Run(0.4f);
        Assert.False(s.ui.bossUI.activeSelf || s.ui.HUD.activeSelf);
        EngineLoop.Run(3.1f);
        Assert.True(s.ui.gameCompletePanel.activeSelf);
        Assert.Equal(0, s.ui.fadeImg.GetComponent<Image>().color.a);
    }

    [Fact]
    public void RocketEnemyFiresAfter3SecondsThenEveryFireRateAndAHalfAndItsDeathCounts()
    {
        // No basic enemies are spawned. A rocket enemy is built by hand inside the first wave with
        // health 50, fireRate 2 and destroyTime 1, and totalEnemies is set to 1 to match.
        LevelScene s = Play(0);
        GameObject go = LevelScene.Child("Rocket", s.level.EnemyWaves[0]);
        go.transform.position = new Vector3(0, 0, 10);
        go.AddComponent<Animator>();
        go.AddComponent<CapsuleCollider>();
        WeaponLauncher launcher = LevelScene.Child("Launcher", go).AddComponent<WeaponLauncher>();
        RocketEnemyAI r = go.AddComponent<RocketEnemyAI>();
        r.health = 50;
        r.fireRate = 2;
        r.eyePoint = go.transform;
        r.deadParticles = s.Prefab("Smoke");
        r.deadReplacement = s.Prefab("RocketRagdoll");
        r.deadReplacement.tag = "Respawn";
        r.destroyTime = 1;
        s.level.totalEnemies = 1;
        s.game.SetLevel();
        // The first shot lands between 2.9 and 3.1 seconds. The second lands between 5.4 and 5.6,
        // about 2.5 seconds later, which is fireRate 2 plus a half.
        EngineLoop.Run(2.9f);
        Assert.Equal(0, launcher.ShotCount);
        EngineLoop.Run(0.2f);
        Assert.Equal(1, launcher.ShotCount);
        EngineLoop.Run(2.3f);
        Assert.Equal(1, launcher.ShotCount);
        EngineLoop.Run(0.2f);
        Assert.Equal(2, launcher.ShotCount);
        s.gun.Fire();
        s.gun.Fire();
        Assert.False(go.activeSelf);
        Assert.Equal("1", s.ui.killedEnemies.text);
        GameObject ragdoll = GameObject.FindGameObjectWithTag("Respawn");
        Assert.True(ragdoll.transform.position == go.transform.position);
        // A destroyTime of 1 removes the ragdoll within 1.1 seconds.
        EngineLoop.Run(1.1f);
        Assert.False(ragdoll);
    }
}
