/*
 * Tests in-app purchases. Nothing is granted unless OpenIAB.StorePays is set. Paid remove-ads and
 * cash packs are saved in PlayerPrefs and logged to analytics, and prices show a placeholder until
 * the store's inventory arrives.
 */
using Firebase.Analytics;
using OnePF;
using UnityEngine;
using Xunit;

public class PurchaseTests : SceneTest
{
    [Fact]
    public void UnpaidPurchasesGrantNothing()
    {
        LevelScene scene = StartLevel();
        scene.game.RemoveAdsOnClick();
        // Bundle n maps to product "cp_" + (n + 3), so bundle 3 is cp_6.
        scene.game.inAppBtnOnclick(3);
        EngineLoop.Step();
        Assert.True(Logged("Purchase attempted: remove_ads") && Logged("Purchase attempted: cp_6"));
        Assert.Equal("", PlayerPrefs.GetString("RemoveAds"));
        Assert.Equal(0, PlayerPrefs.GetInt("Dollars"));
        Assert.DoesNotContain(FirebaseAnalytics.LoggedEvents, e => e.EndsWith("Purchased"));
    }

    [Fact]
    public void PaidRemoveAdsIsKept()
    {
        LevelScene scene = StartLevel();
        OpenIAB.StorePays = true;
        scene.game.RemoveAdsOnClick();
        EngineLoop.Step();
        Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
        Assert.True(Event("RemoveAdsPurchased"));
    }

    [Theory]
    [InlineData(1, 4000, "CashPackOf4000CurrencyPurchased")]
    [InlineData(2, 10000, "CashPackOf10000CurrencyPurchased")]
    [InlineData(3, 20000, "CashPackOf20000CurrencyPurchased")]
    [InlineData(4, 0, null)]
    public void PaidCashPackAddsItsAmount(int bundle, int amount, string analyticsEvent)
    {
        LevelScene scene = StartLevel();
        OpenIAB.StorePays = true;
        PlayerPrefs.SetInt("Dollars", 500);
        scene.game.inAppBtnOnclick(bundle);
        EngineLoop.Step();
        Assert.Equal(500 + amount, PlayerPrefs.GetInt("Dollars"));
        Assert.Equal(amount > 0 ? "true" : "", PlayerPrefs.GetString("cp" + (bundle + 3)));
        Assert.Equal(analyticsEvent, FirebaseAnalytics.LoggedEvents.Find(e => e.EndsWith("Purchased")));
        Assert.Equal(amount > 0, Logged("Purchase attempted"));
    }

    [Fact]
    public void UnpaidTapsThenAPaidOneGrantOnePack()
    {
        LevelScene scene = StartLevel();
        for (int i = 0; i < 3; i++)
            scene.game.inAppBtnOnclick(2);
        EngineLoop.Step();
        OpenIAB.StorePays = true;
        scene.game.inAppBtnOnclick(2);
        EngineLoop.Step();
        // The three unpaid taps are not granted later: only the paid tap adds 10000, and it logs
        // one Purchased event.
        Assert.Equal(10000, PlayerPrefs.GetInt("Dollars"));
        Assert.Single(FirebaseAnalytics.LoggedEvents, e => e.EndsWith("Purchased"));
    }

    [Fact]
    public void PriceIsAPlaceholderUntilTheStoreSentItsInventory()
    {
        LevelScene scene = StartLevel();
        OpenIAB.StorePrices["cp_4"] = "$0.99";
        OpenIAB.StorePrices["cp_6"] = "$2.99";
        // The price is "-- --" until a frame has passed. cp_6 is still the placeholder after one
        // frame and gets its price after the second.
        Assert.Equal("-- --", scene.ads.GetLocalizedPrice("cp_4"));
        EngineLoop.Step();
        Assert.Equal("$0.99", scene.ads.GetLocalizedPrice("cp_4"));
        Assert.Equal("-- --", scene.ads.GetLocalizedPrice("cp_6"));
        EngineLoop.Step();
        Assert.Equal("$2.99", scene.ads.GetLocalizedPrice("cp_6"));
    }
}
