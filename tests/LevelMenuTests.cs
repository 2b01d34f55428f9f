/*
 * Covers pausing and the buttons that leave a level: the scene each one loads, its interstitial
 * ad, its analytics event and the level number it sets.
 */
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
        // While paused, health shows 100. Time stops only between 0.4 and 0.6 seconds after the
        // pause, when the pause interstitial is logged. Resume brings back the 40.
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
        // Resuming 0.2 seconds into a second pause keeps time at 1 a second later, so the delayed
        // stop does not fire after a resume.
        s.ui.PauseGame();
        EngineLoop.Run(0.2f);
        s.ui.ResumeGame();
        EngineLoop.Run(1);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MainMenuAfterALevelHoldsThePopupsAndLoadsALevel()
    {
        LevelScene s = StartLevel(0);
        s.ui.MenuBtn();
        EngineLoop.Step();
        LevelScene mainMenu = new LevelScene();
        // The menu is laid by hand in the loaded scene. The rate-us dialog and the Loading screen
        // are expected under it, and the load switches scenes within 0.5 seconds.
        GameObject menu = mainMenu.Root("Menu");
        menu.AddComponent<MenuController>().achievementItems = new Belderix.Achievements.AchievementItem[0];
        mainMenu.Activate();
        EngineLoop.Step();
        s.ads.ShowRateUsPopUp();
        Assert.NotNull(menu.GetComponentInChildren<DialogBox>());
        s.ads.LoadScene("Scene_01");
        Assert.NotNull(menu.GetComponentInChildren<Loading>());
        EngineLoop.Run(0.5f);
        Assert.Equal("Scene_01", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData("RestartGame", 1, "replay", "ReplayButton", "Scene_02")]
    [InlineData("MenuBtn", 1, "home", "HomeButton", "Main Menu")]
    [InlineData("NextBtn", 1, "next", "NextButton", "Scene_01")]
    [InlineData("NextBtn", 2, "next", "NextButton", "Scene_02")]
    public void ButtonShowsItsAdAndLoadsItsScene(string button, int mission, string ad, string evt, string scene)
    {
        // Scene_02 is loaded first so that RestartGame can be seen reloading it. NextBtn picks its
        // scene by mission and raises the level number to 2. Only MenuBtn hides the banner.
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
