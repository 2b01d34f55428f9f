/*
 * Checks the in-level HUD: the auto-fire and zoom toggles, the pickup and head-shot markers, the
 * flag count, achievement and weapon-name messages, the health popup with its rewarded video, the
 * double-reward button and the ranking table. Tests start a level, call UIController or game
 * methods directly, then advance the engine loop to observe the timed hides. PlayerPrefs values
 * set before StartLevel are read as saved progress.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests : SceneTest
{
    [Fact]
    public void HudButtonsToggleAndItsMessagesHideAfterThreeSeconds()
    {
        // GlassEye progress of 9 plus the update of 1 below is enough for its achievement message
        // to appear.
        PlayerPrefs.SetInt("AchievementGlassEye", 9);
        LevelScene s = StartLevel(0);
        UIController ui = s.ui;
        // Auto-fire starts on, so the first toggle turns it off: the manual fire button appears
        // and the toggle turns grey. The second toggle restores green with no fire button.
        ui.Autofire();
        Assert.False(ui.fireComponent.autoFire);
        Assert.True(ui.fireBtn.activeSelf && ui.autoFireBtn.image.color.Equals(Color.gray));
        ui.Autofire();
        Assert.True(ui.fireComponent.autoFire);
        Assert.False(ui.fireBtn.activeSelf || !ui.autoFireBtn.image.color.Equals(Color.green));
        ui.ZoomBtnClick();
        Assert.Equal(Color.green, ui.zoomBtn.image.color);
        ui.ZoomBtnClick();
        Assert.Equal(Color.gray, ui.zoomBtn.image.color);
        ui.ShowPickupUi(true);
        ui.ShowHeadShotEffect();
        Assert.True(ui.pickButton.activeSelf && ui.headShotEffect.activeSelf);
        ui.UpdateFlagText();
        Assert.Equal("1", ui.flagsText.text);
        s.ads.saveData.UpdateAchievements(Belderix.Achievements.Type.GlassEye, 1);
        ui.ShowWeaponName("pulser");
        Assert.Equal("GlassEye", ui.AchievementText.text);
        // Both messages are still up at 2.9 seconds and gone by 3.1.
        EngineLoop.Run(2.9f);
        Assert.True(ui.AchievementBtn.activeSelf && ui.WeaponTextObj.activeSelf);
        EngineLoop.Run(0.2f);
        Assert.False(ui.AchievementBtn.activeSelf || ui.WeaponTextObj.activeSelf);
        // A further update to the finished achievement does not raise its message again.
        s.ads.saveData.UpdateAchievements(Belderix.Achievements.Type.GlassEye, 1);
        Assert.False(ui.AchievementBtn.activeSelf);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void HealthPopupStopsTimeOnceAndAFinishedVideoRefillsHealth(bool video)
    {
        LevelScene s = StartLevel(0);
        // With the 0.2 second wait, watching refills health to 100, closes the popup and restores
        // time scale 1. With no wait, the click shows noCashEffect, keeps the popup open and
        // leaves time at 0.
        if (video)
            EngineLoop.Run(0.2f);
        s.player.hitpoints = 20;
        s.game.ShowHealthPopup();
        Assert.True(s.game.healthPopup.activeSelf);
        Assert.Equal(0, Time.timeScale);
        s.game.watchVideoOnClick();
        Assert.Equal(video ? 100 : 20, s.player.hitpoints);
        Assert.Equal(!video, s.game.noCashEffect.activeSelf);
        Assert.Equal(!video, s.game.healthPopup.activeSelf);
        Assert.Equal(video ? 1 : 0, Time.timeScale);
        s.game.HideHealthPopup();
        // noCashEffect hides within 2.1 seconds, and a second ShowHealthPopup neither opens the
        // popup nor stops time.
        EngineLoop.Run(2.1f);
        Assert.False(s.game.noCashEffect.activeSelf);
        s.game.ShowHealthPopup();
        Assert.False(s.game.healthPopup.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void DoubleRewardPaysTheLevelCashAgainAfterAVideoAndShowsTheEffectWithout()
    {
        LevelScene s = StartLevel(2);
        // Before any reward is paid, DoubleReward only shows noVideoEffect.
        s.ui.DoubleReward();
        Assert.True(s.ui.noVideoEffect.activeSelf);
        s.game.SetLevel();
        // Completing a level with two enemies pays 200. Each successful double adds another 200
        // (400, 600, 800), while a call where the player closes the video adds nothing.
        Assert.True(EngineLoop.RunUntil(() => PlayerPrefs.GetInt("Dollars") == 200));
        Assert.False(s.ui.noVideoEffect.activeSelf);
        // The Rankings row's own DoubleReward also pays, updates rewardCollected and logs the
        // analytics event.
        Object.Instantiate(s.ui.RankingRow).GetComponent<Rankings>().DoubleReward();
        Assert.Equal(400, PlayerPrefs.GetInt("Dollars"));
        Assert.Equal("400", s.ui.rewardCollected.text);
        Assert.True(Event("RewardDoubledByWatchingVideo"));
        EngineLoop.Run(0.1f);
        s.ui.DoubleReward();
        Assert.Equal(600, PlayerPrefs.GetInt("Dollars"));
        var video = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;
        video.PlayerCloses = true;
        s.ui.DoubleReward();
        video.PlayerCloses = false;
        s.ui.DoubleReward();
        Assert.Equal(800, PlayerPrefs.GetInt("Dollars"));
        video.PlayerCloses = true;
        s.ui.DoubleReward();
        video.PlayerCloses = false;
        // After RestartGame, the new level's DoubleReward pays nothing, so the total stays at 800.
        s.ui.RestartGame();
        EngineLoop.Step();
        StartLevel(0).ui.DoubleReward();
        Assert.Equal(800, PlayerPrefs.GetInt("Dollars"));
    }

    [Fact]
    public void RankingListsTenRowsByKillsWithThePlayerYellowAboveTheBotItTies()
    {
        LevelScene s = StartLevel(0);
        // The player's kills, set through the Spawner's enemiesKilled, are made equal to the fifth
        // random number so that they tie with one bot.
        int tie = s.ui.RandNumList[4];
        s.Root("Spawner").AddComponent<SpawnEnemiesController>().enemiesKilled = tie;
        s.Activate();
        s.ui.CalculateStats();
        Rankings[] rows = s.ui.ParentObj.GetComponentsInChildren<Rankings>();
        int[] kills = rows.Select(r => int.Parse(r.kills.text)).ToArray();
        // Rows come out sorted by kills in descending order and numbered 1 to 10, with each reward
        // at 100 per kill.
        Assert.Equal(kills.OrderByDescending(k => k), kills);
        Assert.Equal(Enumerable.Range(1, 10).Select(n => n.ToString()), rows.Select(r => r.num.text));
        Assert.All(rows, r => Assert.Equal(int.Parse(r.kills.text) * 100 + "", r.reward.text));
        // The player row is yellow, and its index matches playerRank. The tied bot sits directly
        // below it. The other nine rows use names from EnemyNames.
        Rankings player = Assert.Single(rows, r => r.name.text == "Player");
        int rank = System.Array.IndexOf(rows, player);
        Assert.Equal(rank + 1, s.ui.playerRank);
        Assert.Equal(Color.yellow, player.name.color);
        Assert.Equal(tie, kills[rank]);
        Assert.Equal(tie, kills[rank + 1]);
        Assert.Equal(9, rows.Select(r => r.name.text).Intersect(s.ui.EnemyNames).Count());
    }
}
