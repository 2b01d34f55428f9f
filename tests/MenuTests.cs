/*
 * Checks main-menu components one by one: the timed chest, the seven-day daily bonus, achievement
 * rows, crate and level buttons, and the XML feed for the latest game. The constructor gives each
 * test a new LevelScene with a Menu root holding a MenuController. Each test adds its components
 * and seeds PlayerPrefs, then calls Activate and steps the engine loop so that start-up code runs
 * before the assertions. The Lay helpers build the object trees the components read, and Marked,
 * Clickable, Shown and Text read their state back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Belderix.Achievements;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// xUnit creates a new class instance for each test, so these are rebuilt fresh by the
    /// constructor every time.
    /// </summary>
    readonly LevelScene scene;
    readonly GameObject menu;

    public MenuTests()
    {
        scene = new LevelScene();
        menu = scene.Root("Menu");
        menu.AddComponent<MenuController>();
    }

    static int Dollars => PlayerPrefs.GetInt("Dollars");

    ChestHandler LayChest(float msToWait)
    {
        // Wires a ChestHandler with a timer label, an open button and a crate whose Tween_Scale
        // starts disabled; enabling the tween marks the ready state. msToWait is in milliseconds:
        // 59900 reads "00 : 59".
        ChestHandler chest = menu.AddComponent<ChestHandler>();
        chest.menuController = menu.GetComponent<MenuController>();
        chest.chestTimer = LevelScene.Label("Timer", menu);
        chest.chestButton = LevelScene.Child("Open", menu).AddComponent<Button>();
        chest.crateImg = LevelScene.Child("Crate", menu);
        chest.crateImg.AddComponent<Button>();
        chest.crateImg.AddComponent<Tween_Scale>().enabled = false;
        chest.msToWait = msToWait;
        return chest;
    }

    [Fact]
    public void ReadyChestPaysAndLocksWithItsCountdown()
    {
        // With no saved open time the chest starts Ready. ChestClick(300) adds 300 to the 100,
        // locks the button and crate, stops the tween and starts the countdown.
        ChestHandler chest = LayChest(59900);
        PlayerPrefs.SetInt("Dollars", 100);
        scene.Activate();
        EngineLoop.Step();
        Assert.Equal("Ready", chest.chestTimer.text);
        Assert.True(chest.crateImg.GetComponent<Tween_Scale>().enabled);
        chest.ChestClick(300);
        EngineLoop.Step();
        Assert.Equal(400, Dollars);
        Assert.False(chest.chestButton.interactable || chest.crateImg.GetComponent<Button>().interactable);
        Assert.False(chest.crateImg.GetComponent<Tween_Scale>().enabled);
        Assert.Equal("00 : 59", chest.chestTimer.text);
    }

    [Fact]
    public void LockedChestTurnsReadyOnceMsToWaitHasPassed()
    {
        ChestHandler chest = LayChest(100);
        // The last open time is saved as the current DateTime ticks, so the 100 ms wait expires
        // well within the 5 second limit given to RunUntil.
        PlayerPrefs.SetString("LastChessOpen0", DateTime.Now.Ticks.ToString());
        scene.Activate();
        EngineLoop.Step();
        Assert.False(chest.chestButton.interactable);
        Assert.True(EngineLoop.RunUntil(() => chest.chestButton.interactable, 5f));
        Assert.Equal("Ready", chest.chestTimer.text);
        Assert.True(chest.crateImg.GetComponent<Button>().interactable && chest.crateImg.GetComponent<Tween_Scale>().enabled);
    }

    static DailyBonusUiController LayDailyBonus(LevelScene menuScene)
    {
        // Saving yesterday's date makes a bonus due. Each of the seven day buttons gets a hidden
        // Collected child at index 0 and an Amount label at index 1, and pays 100 times its day
        // number. The panel starts inactive, and the tests expect CheckDailyBonuns to open it once
        // Activate and a step have run.
        PlayerPrefs.SetString("DailyBonusLastDate", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
        GameObject root = menuScene.Root("DailyBonusMenu");
        GameObject panel = LevelScene.Child("DailyBonus", root, false);
        root.AddComponent<CheckDailyBonuns>().dailyBonusPanel = panel;
        DailyBonusUiController bonus = panel.AddComponent<DailyBonusUiController>();
        bonus.RewardImages = new List<Button>();
        bonus.RewardAmount = new List<int>();
        for (int i = 0; i < 7; i++)
        {
            GameObject day = LevelScene.Child("Day" + i, panel);
            LevelScene.Child("Collected", day, false);
            LevelScene.Label("Amount", day);
            bonus.RewardImages.Add(day.AddComponent<Button>());
            bonus.RewardAmount.Add(100 * (i + 1));
        }
        bonus.CoinsEffect = menuScene.Prefab("Coins");
        bonus.CoinSound = LevelScene.Clip("coins");
        bonus.MenuParent = LevelScene.Child("MainMenu", root, false);
        LevelScene.Child("Camera", root, true, "MainCamera").AddComponent<Camera>();
        menuScene.Activate();
        EngineLoop.Step();
        return bonus;
    }

    static bool[] Marked(DailyBonusUiController bonus) => bonus.RewardImages.Select(b => b.transform.GetChild(0).gameObject.activeSelf).ToArray();

    static bool[] Clickable(DailyBonusUiController bonus) => bonus.RewardImages.Select(b => b.interactable).ToArray();

    [Fact]
    public void DailyBonusOffersTodaysDayAndCollectingPaysMarksAndCloses()
    {
        // Status 2 marks days one and two as collected, which leaves day three, worth 300, as the
        // only clickable day.
        PlayerPrefs.SetInt("DailyBonusStatus", 2);
        DailyBonusUiController bonus = LayDailyBonus(scene);
        Assert.True(bonus.gameObject.activeSelf);
        Assert.Equal("x300", bonus.RewardImages[2].transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal(new[] { true, true, false, false, false, false, false }, Marked(bonus));
        Assert.Equal(new[] { false, false, true, false, false, false, false }, Clickable(bonus));

        // Collecting adds a third child under the day button. After 1.6 seconds it pays 300, marks
        // day three, disables every day, plays the coin sound and returns to the main menu.
        bonus.RewardCollected_Day3();
        Assert.Equal(3, bonus.RewardImages[2].transform.childCount);
        EngineLoop.Run(1.6f);
        Assert.Equal(300, Dollars);
        Assert.Equal(new[] { true, true, true, false, false, false, false }, Marked(bonus));
        Assert.DoesNotContain(true, Clickable(bonus));
        Assert.True(Logged("Audio: plays coins"));
        Assert.False(bonus.gameObject.activeSelf);
        Assert.True(bonus.MenuParent.activeSelf);
    }

    [Fact]
    public void SeventhDayWrapsTheBonusBackToDayOne()
    {
        // Collecting day seven at status 6 resets the status to 0. A reloaded menu then marks
        // nothing and offers only day one.
        PlayerPrefs.SetInt("DailyBonusStatus", 6);
        LayDailyBonus(scene).RewardCollected_Day7();
        SceneManager.LoadScene("Main Menu");
        EngineLoop.Step();
        DailyBonusUiController nextDay = LayDailyBonus(new LevelScene());
        Assert.Equal(0, PlayerPrefs.GetInt("DailyBonusStatus"));
        Assert.DoesNotContain(true, Marked(nextDay));
        Assert.Equal(new[] { true, false, false, false, false, false, false }, Clickable(nextDay));
    }

    static AchievementItem LayRow(GameObject parent)
    {
        // Set assigns each component field by its name. The state objects are named after the
        // States entries so that Shown and Text can find them by name.
        GameObject row = LevelScene.Child("Row", parent);
        AchievementItem item = row.AddComponent<AchievementItem>();
        Set(item, "count", LevelScene.Label("Count", row));
        Set(item, "reward", LevelScene.Label("Reward", row));
        Set(item, "filler", LevelScene.Child("Filler", row).AddComponent<Image>());
        foreach (string part in States)
            Set(item, part, LevelScene.Child(part, row));
        return item;
    }

    /// <summary>Lays the menu's rows, one per achievement type, and returns HeadHunter's.</summary>
    static AchievementItem LayRows(GameObject menuObject)
    {
        MenuController controller = menuObject.GetComponent<MenuController>();
        controller.achievementItems = Enumerable.Range(0, 8).Select(i => LayRow(menuObject)).ToArray();
        return controller.achievementItems[1];
    }

    /// <summary>
    /// Exactly one of these is expected to be active on a row; Single throws if none or several
    /// are.
    /// </summary>
    static readonly string[] States = { "progressObject", "rewardButton", "collectedObject" };

    static string Shown(AchievementItem item) => States.Single(part => item.transform.Find(part).gameObject.activeSelf);

    static string Text(AchievementItem item, string part) => item.transform.Find(part).GetComponent<Text>().text;

    [Fact]
    public void SavedCompleteAchievementIsPaidOnCollectAndStaysCollected()
    {
        // A saved HeadHunter value of 10 completes the row, which shows "10 / 10", a reward of 100
        // and the collect button; collecting it pays 100.
        PlayerPrefs.SetInt("AchievementHeadHunter", 10);
        scene.LayAds();
        AchievementItem item = LayRows(menu);
        scene.Activate();
        EngineLoop.Step();
        Assert.Equal("10 / 10", Text(item, "Count"));
        Assert.Equal("100", Text(item, "Reward"));
        Assert.Equal("rewardButton", Shown(item));
        item.OnRewardCollectButton();
        Assert.Equal(100, Dollars);
        Assert.Equal("collectedObject", Shown(item));
        // The game starts again: a new AdsManager and menu, with only PlayerPrefs kept.
        UnityEngine.Object.Destroy(AdsManager.Instance.gameObject);
        SceneManager.LoadScene("Main Menu");
        EngineLoop.Step();
        LevelScene restarted = new LevelScene();
        restarted.LayAds();
        GameObject nextMenu = restarted.Root("Menu");
        nextMenu.AddComponent<MenuController>();
        item = LayRows(nextMenu);
        restarted.Activate();
        EngineLoop.Step();
        Assert.Equal("collectedObject", Shown(item));
    }

    [Fact]
    public void UnfinishedAchievementShowsItsProgress()
    {
        AchievementItem item = LayRow(menu);
        // Five of ten gives a zero-padded "05 / 10" count and a half-filled bar.
        item.SetData(new ItemData { current = 5, max = 10, valueOfReward = 100 });
        Assert.Equal("05 / 10", Text(item, "Count"));
        Assert.Equal(0.5f, item.transform.Find("Filler").GetComponent<Image>().fillAmount);
        Assert.Equal("progressObject", Shown(item));
    }

    [Theory]
    [InlineData(1, 1f)]
    [InlineData(0, 0.5f)]
    public void OwnedCrateIsOpaqueWithPurchasedOthersHalfTransparentWithTheLock(int unlocked, float alpha)
    {
        // Crate2Watched is set to unlocked + 2 so that each row reads a different watched count.
        // Lock and Purchased start in the opposite state from the one asserted, so the test sees
        // the controller switch them. An owned crate is opaque; any other crate is half
        // transparent.
        PlayerPrefs.SetInt("Crate2Unlocked", unlocked);
        PlayerPrefs.SetInt("Crate2Watched", unlocked + 2);
        CrateBtnController crate = menu.AddComponent<CrateBtnController>();
        crate.crateIndex = 2;
        crate.crate = menu.AddComponent<Image>();
        crate.circle = LevelScene.Child("Circle", menu).AddComponent<Image>();
        crate.lockImage = LevelScene.Child("Lock", menu, unlocked == 1).AddComponent<Image>();
        crate.purchasedText = LevelScene.Child("Purchased", menu, unlocked == 0);
        scene.Activate();
        EngineLoop.Step();
        Assert.Equal(alpha, crate.crate.color.a);
        Assert.Equal(alpha, crate.circle.color.a);
        Assert.Equal(unlocked == 0, crate.lockImage.gameObject.activeSelf);
        Assert.Equal(unlocked == 1, crate.purchasedText.activeSelf);
        Assert.Equal(unlocked == 1, crate.isPurchased);
        Assert.Equal(unlocked + 2, crate.GetWatchedVideos());
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void LevelButtonIsLockedUnlessItsLevelIsUnlocked(int saved, bool open)
    {
        // A Mission2Level3 value of 1 makes the button interactable; SetMission also sets the
        // current mission to 2 in both cases.
        PlayerPrefs.SetInt("Mission2Level3", saved);
        Button button = menu.AddComponent<Button>();
        LevelBtnController level = menu.AddComponent<LevelBtnController>();
        level.missionNumber = 2;
        level.levelNumber = 3;
        scene.Activate();
        level.SetMission();
        Assert.Equal(open, button.interactable);
        Assert.Equal(2, Globals.currentMission);
    }

    static string Write(string name, byte[] bytes)
    {
        // The file is written to the temp folder, and its path is returned as a file URI for the
        // reader's url field.
        string path = Path.Combine(Path.GetTempPath(), "menu-tests-" + name);
        File.WriteAllBytes(path, bytes);
        return new Uri(path).AbsoluteUri;
    }

    static string Feed()
    {
        // Only the leading signature bytes and the two bytes at 19 and 23 are filled; the test
        // expects the loaded icon to report 48 by 32. The XML then points to this icon and to a
        // store link.
        byte[] png = new byte[24];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }.CopyTo(png, 0);
        png[19] = 48;
        png[23] = 32;
        string xml = "<Game><GameIcon>" + Write("icon.png", png) + "</GameIcon><PlayStoreLink>market://details?id=new.game</PlayStoreLink></Game>";
        return Write("feed.xml", Encoding.UTF8.GetBytes(xml));
    }

    ReadXMLData LayFeed(string url)
    {
        // The latest-game button starts inactive, and url is set before Activate, which starts the
        // components.
        menu.GetComponent<MenuController>().latestGameBtn = new[] { LevelScene.Child("LatestGame", menu, false) };
        ReadXMLData reader = scene.Root("Feed").AddComponent<ReadXMLData>();
        reader.url = url;
        scene.Activate();
        return reader;
    }

    [Fact]
    public void FeedGivesTheStoreLinkAndIconAndShowsTheLatestGameButtons()
    {
        ReadXMLData reader = LayFeed(Feed());
        // The feed loads across frames, so RunUntil waits for dataLoaded.
        Assert.True(EngineLoop.RunUntil(() => reader.dataLoaded));
        Assert.Equal("market://details?id=new.game", reader.playStoreLink);
        Assert.Equal((48, 32), (reader.iconTexture.width, reader.iconTexture.height));
        Assert.True(menu.GetComponent<MenuController>().latestGameBtn[0].activeSelf);
    }

    [Theory]
    [InlineData(true, "Unable to Load XML Data")]
    [InlineData(false, "Internet not available")]
    public void FeedStopsWhenItsUrlFailsOrTheNetworkIsUnreachable(bool reachable, string logged)
    {
        // Each row fails for one reason. The unreachable row uses a valid feed, so only the
        // network can stop it; the reachable row points at a file that does not exist.
        if (!reachable)
            Application.internetReachability = NetworkReachability.NotReachable;
        ReadXMLData reader = LayFeed(reachable ? new Uri(Path.Combine(Path.GetTempPath(), "menu-tests-absent.xml")).AbsoluteUri : Feed());
        // Runs up to 400 one-second steps until the expected message is logged. After a further
        // 0.5 seconds nothing has loaded and the button is still hidden.
        for (int i = 0; i < 400 && !Logged(logged); i++)
            EngineLoop.Run(1);
        Assert.True(Logged(logged));
        EngineLoop.Run(0.5f);
        Assert.False(reader.dataLoaded || menu.GetComponent<MenuController>().latestGameBtn[0].activeSelf);
    }
}
