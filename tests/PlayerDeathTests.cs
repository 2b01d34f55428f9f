/*
 * Tests the player's death from enemy bullets and from a kill zone, the delayed fail panel and the
 * paused time that follows.
 */
using UnityEngine;
using Xunit;

public class PlayerDeathTests : SceneTest
{
    /// <summary>
    /// Runs frames until some DamagePlayer bullet exists, then returns it.
    /// </summary>
    static DamagePlayer Bullet()
    {
        EngineLoop.RunUntil(() => Object.FindObjectOfType<DamagePlayer>());
        return Object.FindObjectOfType<DamagePlayer>();
    }

    [Fact]
    public void EnemyBulletsHurtThePlayerAndAtZeroTheFailPanelFollows()
    {
        LevelScene s = StartLevel(1);
        // With 50 damage per bullet, two hits take the player from 100 to 0.
        s.enemies[0].damageToPlayer = 50;
        s.gun.autoFire = false;
        EngineLoop.Run(2);
        s.game.SetLevel();
        DamagePlayer bullet = Bullet();
        Touch(bullet, s.player);
        EngineLoop.Step();
        Assert.Equal(50, s.player.hitpoints);
        Assert.False(bullet);
        Touch(Bullet(), s.player);
        s.gun.Fire();
        // A shot fired after death leaves the enemy at 50, and the player loses its tag.
        Assert.Equal(50, s.enemies[0].health);
        Assert.Equal("Untagged", s.player.tag);
        EngineLoop.Run(1.4f);
        Assert.False(s.ui.gameFailPanel.activeSelf);
        // The fail panel stays hidden at 1.4 s and appears by 1.6 s, and time is then paused.
        EngineLoop.Run(0.2f);
        Assert.True(s.ui.gameFailPanel.activeSelf);
        Assert.True(Logged("Interstitial shown: fail") && Logged("Audio: Canvas plays fail"));
        Assert.True(Event("GameFailed_1_Level_01") && Event("Game_Failed"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void KillZoneKillsThePlayerAndClosingTheRespawnPopupHidesTheFailPanel()
    {
        LevelScene s = StartLevel(0);
        PlayerDeath zone = s.Root("KillZone").AddComponent<PlayerDeath>();
        zone.FpsPlayer = s.player;
        s.Activate();
        Touch(zone, s.player);
        Assert.Equal(0, s.player.hitpoints);
        EngineLoop.Run(1.6f);
        Assert.True(s.ui.gameFailPanel.activeSelf);
        s.ui.CloseRespawnPopup();
        Assert.False(s.ui.gameFailPanel.activeSelf);
        Assert.True(Event("RespawnedWithoutWatchingVideo"));
        AdsManager.Instance = null;
        Time.timeScale = 1;
        // FailGame still pauses time after AdsManager.Instance has been cleared.
        s.ui.FailGame();
        Assert.Equal(0, Time.timeScale);
    }
}
