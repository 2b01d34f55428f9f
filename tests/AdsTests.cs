/*
 * Runs the ads manager in a small scene and checks what it logs and changes. Each test lays the
 * manager with a canvas, runs the engine loop so start-up loading can finish, then drives hooks,
 * rewarded videos, analytics events, scene loads and the mediation suite. Play activates the scene
 * before running the loop, so settings such as TestMode or isPlayerPrefsDelete must be set before
 * it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Firebase.Analytics;
using GoogleMobileAdsMediationTestSuite.Api;
using OnePF;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The AdsManager with a canvas, laid alone; the suite's static event and the sku map are emptied per test.</summary>
public abstract class AdsTest : SceneTest
{
    protected readonly LevelScene scene;
    protected readonly AdsManager ads;
    protected readonly GameObject canvas;

    protected AdsTest()
    {
        // A static event outlives the test that subscribed to it, so without this the handlers of
        // earlier tests' managers would still run on dismissal and the single dismissal line
        // checked at the end of the mediation test could appear more than once.
        typeof(MediationTestSuite).GetField("OnMediationTestSuiteDismissed", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        OpenIAB.SkuMap.Clear();
        scene = new LevelScene();
        ads = scene.LayAds();
        canvas = scene.Root("Canvas");
        ads.SetCanvas(canvas);
    }

    protected void Play(float seconds = 2.5f)
    {
        scene.Activate();
        EngineLoop.Run(seconds);
    }

    protected DialogBox Dialog => canvas.GetComponentInChildren<DialogBox>();

    /// <summary>
    /// Reads the whole shared log, so it also counts lines from earlier steps unless the log is
    /// cleared first.
    /// </summary>
    protected static List<string> Shown() => EngineLoop.Log.FindAll(line => line.StartsWith("Interstitial shown"));
}

public class AdsTests : AdsTest
{
    [Fact]
    public void StartUpKeepsOneManagerAndLoadsBannerVideoAndTenInterstitials()
    {
        PlayerPrefs.SetInt("Dollars", 50);
        // Set before Play so start-up clears the saved values; Dollars then falls back to GetInt's
        // default of 0.
        ads.isPlayerPrefsDelete = true;
        Play();
        ads.HideBanner();
        Assert.True(Logged("Banner shown: banner") && Logged("Banner hidden: banner"));
        Assert.Equal(0, PlayerPrefs.GetInt("Dollars"));
        Assert.Equal(10, EngineLoop.Log.FindAll(line => line == "___Interstitial___OnAdLoaded").Count);
        Assert.True(ads.HasRewardedVideo());
        Assert.Equal("cp_6", OpenIAB.SkuMap["cp_6@" + OpenIAB_Android.STORE_GOOGLE]);
        Assert.True(Event("login"));

        SceneManager.LoadScene("Main Menu");
        EngineLoop.Step();
        LevelScene next = new LevelScene();
        AdsManager copy = next.LayAds();
        next.Activate();
        EngineLoop.Step();
        // The copy laid in the scene loaded next must be gone after one step, while the first
        // manager, kept across the load, stays the Instance.
        Assert.True(copy == null && ads && AdsManager.Instance == ads);
    }

    /// <summary>
    /// Pairs each trigger with the unit name its interstitial logs; OnNextButton is called on the
    /// manager itself, the others through the tester.
    /// </summary>
    static (Action press, string unit)[] Hooks(AdsTestManager t, AdsManager ads) => new (Action, string)[]
    {
        (t.EveryLoadingScreen, "loading"), (t.HomeButton, "home"), (ads.OnNextButton, "next"), (t.ReplayButton, "replay"),
        (t.GamePausePanel, "pause"), (t.GameFailPanel, "fail"), (t.GameCompletePanel, "complete"),
        (t.MoreGameExitPanel, "more"), (t.ExitGamePanel, "exit"), (t.SettingsGamePanel, "settings"),
    };

    [Fact]
    public void EachHookShowsItsOwnInterstitialAndTheClosedOneIsLoadedAgain()
    {
        AdsTestManager tester = scene.Root("AdsTest").AddComponent<AdsTestManager>();
        Play();
        foreach (var hook in Hooks(tester, ads))
        {
            EngineLoop.Log.Clear();
            hook.press();
            EngineLoop.Step();
            Assert.Equal(new[] { "Interstitial shown: " + hook.unit }, Shown());
        }
        tester.ShowAdmobInterstitial();
        // Index 1 because the log was last cleared before the settings hook, so "Interstitial
        // shown: settings" is still at index 0.
        Assert.Equal("Interstitial shown: loading", Shown()[1]);
    }

    [Fact]
    public void NoHookShowsAnInterstitialOnceAdsAreRemoved()
    {
        AdsTestManager tester = scene.Root("AdsTest").AddComponent<AdsTestManager>();
        Play();
        PlayerPrefs.SetString("RemoveAds", "true");
        foreach (var hook in Hooks(tester, ads))
            hook.press();
        Assert.Empty(Shown());
    }

    [Fact]
    public void RewardedVideoRewardsOncePerViewWithItsTypeAndAmount()
    {
        AdsTestManager tester = scene.Root("AdsTest").AddComponent<AdsTestManager>();
        ads.TestMode = true;
        Play(0.3f);
        var rewards = new List<(RewardVideoResults, RewardType, int)>();
        ads.OnRewardedVideoCallBack += (result, type, amount) => rewards.Add((result, type, amount));
        tester.ShowAdmobRewardBasedVideo();
        tester.ShowAdmobRewardBasedVideo();
        Assert.True(ads.HasRewardedVideo());
        ads.ShowRewardedVideo(RewardType.Health, 200);
        Assert.Equal(new[] { (RewardVideoResults.Completed, RewardType.Cash, 100), (RewardVideoResults.Completed, RewardType.Health, 200) }, rewards);
        Assert.True(ads.HasRewardedVideo());
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.PlayerCloses = true;
        ads.ShowRewardedVideo(RewardType.Cash, 50);
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.PlayerCloses = false;
        Assert.True(ads.HasRewardedVideo());
        ads.ShowRewardedVideo(RewardType.Cash, 60);
        // With PlayerCloses set, the view of 50 adds nothing; only the view of 60 follows the
        // first two rewards.
        Assert.Equal((RewardVideoResults.Completed, RewardType.Cash, 60), Assert.Single(rewards.Skip(2)));
        Assert.All(EngineLoop.Log.FindAll(line => line.StartsWith("Rewarded video shown")), line => Assert.EndsWith("3940256099942544/5224354917", line));
    }

    [Fact]
    public void EventsReachAnalytics()
    {
        Play(0.1f);
        ads.SetEvent("HomeButton");
        ads.SetEventWithParam("Shop", "cash", 400);
        // "login" comes first because start-up already logged it; an event with a parameter is
        // recorded as "name key=value".
        Assert.Equal(new[] { "login", "HomeButton", "Shop cash=400" }, FirebaseAnalytics.LoggedEvents);
    }

    [Fact]
    public void LoadSceneShowsLoadingAndItsInterstitialThenLoadsTheScene()
    {
        Play();
        ads.LoadScene("Main Menu");
        Assert.NotNull(canvas.GetComponentInChildren<Loading>());
        Assert.Equal(new[] { "Interstitial shown: loading" }, Shown());
        // The loading screen and its interstitial appear at once, but the active scene changes
        // only after this step.
        EngineLoop.Step();
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MediationSuiteOpensAndItsDismissalIsHandled()
    {
        Play(0.1f);
        ads.ShowMediationTestSuite();
        Assert.True(Logged("Mediation test suite opened: app"));
        Assert.Single(EngineLoop.Log, line => line.StartsWith("HandleMediationTestSuiteDismissed"));
    }
}
