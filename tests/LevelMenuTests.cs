using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelMenuTests : SceneTest
{
    [Fact]
    public void PauseHoldsHealthAt100AndStopsTimeUntilResume()
    {
        LevelScene s = StartLevel(0);
        EngineLoop.Run(2);
        s.player.hitpoints = 40;
        s.ui.PauseGame();
        Assert.True(s.ui.pausePanel.activeSelf);
        Assert.Equal(100, s.player.hitpoints);
        EngineLoop.Run(0.4f);
        Assert.Equal(1, Time.timeScale);
        EngineLoop.Run(0.2f);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Logged("Interstitial shown: pause") && Event("GamePaused"));
        s.ui.ResumeGame();
        Assert.Equal(1, Time.timeScale);
        Assert.False(s.ui.pausePanel.activeSelf);
        Assert.Equal(40, s.player.hitpoints);
    }

    [Theory]
    [InlineData("RestartGame", 1, "replay", "ReplayButton", "Scene_02")]
    [InlineData("MenuBtn", 1, "home", "HomeButton", "Main Menu")]
    [InlineData("NextBtn", 1, "next", "NextButton", "Scene_01")]
    [InlineData("NextBtn", 2, "next", "NextButton", "Scene_02")]
    public void ButtonShowsItsAdAndLoadsItsScene(string button, int mission, string ad, string evt, string scene)
    {
        SceneManager.LoadScene("Scene_02");
        EngineLoop.Step();
        Globals.currentMission = mission;
        LevelScene s = StartLevel(0);
        EngineLoop.Run(1);
        s.ui.gameObject.SendMessage(button);
        EngineLoop.Step();
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.Null(Object.FindObjectOfType<UIController>());
        Assert.True(Logged("Interstitial shown: " + ad) && Event(evt));
        Assert.Equal(button == "NextBtn" ? 2 : 1, Globals.currentLevelNumber);
        Assert.Equal(button == "MenuBtn", Logged("Banner hidden"));
    }
}
