/*
 * Checks what kills do to level flow: wave advance, the boss warning, completion with its reward
 * count-up, and the analytics event names and level unlocks. Kill fires twice, which downs one
 * enemy. Play turns auto-fire off and sets isBossLevel before SetLevel.
 */
using UnityEngine;
using Xunit;

public class LevelKillTests : SceneTest
{
    static void Kill(LevelScene s) { s.gun.Fire(); s.gun.Fire(); }

    static LevelScene Play(int enemies, bool boss = false)
    {
        LevelScene s = StartLevel(enemies);
        s.level.isBossLevel = boss;
        s.gun.autoFire = false;
        return s;
    }

    [Fact]
    public void NextWaveComesOneAndAHalfSecondsAfterItsKillsThenTheLevelCompletes()
    {
        // Three enemies are split into a two-enemy first wave and a second, inactive wave holding
        // the third, with WavesIndex set to {2, 1}.
        LevelScene s = Play(3);
        GameObject wave2 = LevelScene.Child("Wave2", s.level.gameObject, false);
        s.enemies[2].transform.SetParent(wave2.transform);
        s.level.EnemyWaves = new[] { s.level.EnemyWaves[0], wave2 };
        s.level.WavesIndex = new[] { 2, 1 };
        s.game.SetLevel();
        EngineLoop.Step();
        Kill(s);
        EngineLoop.Run(2);
        Assert.Equal("1", s.ui.killedEnemies.text);
        Assert.Equal(" / 3", s.ui.totalEnemies.text);
        Assert.False(wave2.activeSelf);
        // The second kill finishes wave one, and wave two activates between 1.4 and 1.6 seconds
        // later.
        Kill(s);
        EngineLoop.Run(1.4f);
        Assert.False(wave2.activeSelf);
        EngineLoop.Run(0.2f);
        Assert.True(wave2.activeSelf);
        EngineLoop.Step();
        Kill(s);
        // The last kill completes the level within 3.1 seconds.
        EngineLoop.Run(3.1f);
        Assert.True(s.ui.gameCompletePanel.activeSelf);
    }

    [Fact]
    public void BossWarningShowsAtOneEnemyLeftWithItsAlertOneSecondLater()
    {
        // In a three-enemy boss level, the warning appears once one enemy is left. Its alert sound
        // plays between 0.9 and 1.1 seconds later, and the message hides between 4.9 and 5.1
        // seconds.
        LevelScene s = Play(3, true);
        s.game.SetLevel();
        EngineLoop.Step();
        Kill(s);
        Assert.False(s.ui.bossMessage.activeSelf);
        Kill(s);
        Assert.True(s.ui.bossMessage.activeSelf);
        EngineLoop.Run(0.9f);
        Assert.False(Logged("plays bossAlert"));
        EngineLoop.Run(0.2f);
        Assert.True(Logged("Audio: GameController plays bossAlert"));
        EngineLoop.Run(3.8f);
        Assert.True(s.ui.bossMessage.activeSelf);
        EngineLoop.Run(0.2f);
        Assert.False(s.ui.bossMessage.activeSelf);
    }

    [Fact]
    public void CompleteLevelShowsItsPanelUnlocksTheNextAndCountsUp100AnEnemy()
    {
        // Starts with 50 dollars and leaves auto-fire on, so RunUntil simply waits for all three
        // kills.
        PlayerPrefs.SetInt("Dollars", 50);
        LevelScene s = StartLevel(3);
        EngineLoop.Run(2);
        s.game.SetLevel();
        EngineLoop.RunUntil(() => s.ui.killedEnemies.text == "3");
        Assert.True(Logged("Interstitial shown: complete"));
        // The panel appears between 2.9 and 3.1 seconds after the kills, unlocks Mission1Level2
        // and logs its events. The 300 reward, 100 per enemy, is counted up and saved only after
        // another 0.5 seconds, giving 350.
        EngineLoop.Run(2.9f);
        Assert.False(s.ui.gameCompletePanel.activeSelf);
        EngineLoop.Run(0.2f);
        Assert.True(s.ui.gameCompletePanel.activeSelf);
        Assert.True(Logged("Audio: Canvas plays complete"));
        Assert.Equal(1, PlayerPrefs.GetInt("Mission1Level2"));
        Assert.True(Event("GameComplete_1_Level_01") && Event("Game_Completed"));
        Assert.NotEqual("300", s.ui.rewardCollected.text);
        Assert.Equal(50, PlayerPrefs.GetInt("Dollars"));
        EngineLoop.Run(0.5f);
        Assert.Equal("300", s.ui.rewardCollected.text);
        Assert.Equal(350, PlayerPrefs.GetInt("Dollars"));
    }

    [Theory]
    [InlineData(9, "09", 1)]
    [InlineData(10, "10", 1)]
    [InlineData(16, "16", 1)]
    [InlineData(17, "17", 0)]
    public void EventsPadLevelsUnderTenAndUnlockingStopsAtLevel17(int level, string padded, int unlocked)
    {
        Globals.currentLevelNumber = level;
        LevelScene s = StartLevel(0);
        s.game.SetLevel();
        // CompleteGame is started directly and FailGame is then called, so all three events are
        // logged for the same level number.
        s.ui.StartCoroutine(s.ui.CompleteGame());
        EngineLoop.Run(3.1f);
        s.ui.FailGame();
        foreach (string name in new[] { "MissionStart", "GameComplete", "GameFailed" })
            Assert.True(Event(name + "_1_Level_" + padded), name);
        // Completing levels 9, 10 and 16 unlocks the next one, but completing level 17 leaves
        // Mission1Level18 at 0.
        Assert.Equal(unlocked, PlayerPrefs.GetInt("Mission1Level" + (level + 1)));
    }
}
