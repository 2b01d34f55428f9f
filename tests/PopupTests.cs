/*
 * Tests the ads manager's popups. Rate Us, IP permission, Remove Ads and the general popup are
 * each answered through Dialog. The age check is driven by a country lookup read from a local JSON
 * file.
 */
using System;
using System.IO;
using OnePF;
using UnityEngine;
using Xunit;

public class PopupTests : AdsTest
{
    /// <summary>
    /// Presses the current dialog's yes or no button, then steps one frame so the answer takes
    /// effect.
    /// </summary>
    void Answer(bool yes)
    {
        if (yes)
            Dialog.OnPositiveClick();
        else
            Dialog.OnNegativeClick();
        EngineLoop.Step();
    }

    [Fact]
    public void RateUsYesOpensTheStorePageAndIsNotAskedAgain()
    {
        Play(0.1f);
        ads.ShowRateUsPopUp();
        Assert.Equal("Will you Rate Us?", Dialog.headingText.text);
        Answer(true);
        ads.ShowRateUsPopUp();
        Assert.Null(Dialog);
        Assert.Equal("true", PlayerPrefs.GetString("RateUsClicked"));
        // Answering yes opens the store page for Application.identifier.
        Assert.True(Logged("OpenURL market://details?id=" + Application.identifier));
    }

    [Theory]
    [InlineData(true, "true", false)]
    [InlineData(false, "false", true)]
    public void IPPermissionIsStoredAndAskedAgainOnlyAfterNo(bool yes, string stored, bool askedAgain)
    {
        Play(0.1f);
        ads.ShowIPPermissionPopUp();
        Answer(yes);
        ads.ShowIPPermissionPopUp();
        Assert.Equal(stored, PlayerPrefs.GetString("IPPermission"));
        Assert.Equal("true", PlayerPrefs.GetString("PermissionGranted"));
        Assert.Equal(askedAgain, Dialog != null);
    }

    [Fact]
    public void RemoveAdsYesBuysItAndThePopupIsNotShownOnceBought()
    {
        Play(0.1f);
        // StorePays makes the purchase succeed.
        OpenIAB.StorePays = true;
        ads.ShowRemoveAdsPopUp();
        Answer(true);
        Assert.True(Logged("Purchase attempted: remove_ads"));
        Assert.Null(Dialog);
        Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
        ads.ShowRemoveAdsPopUp();
        Assert.Null(Dialog);
    }

    /// <summary>
    /// The negative button shows only when negative text is given, and the instruction shows only
    /// when instruction text is given.
    /// </summary>
    [Theory]
    [InlineData("", "Read me", false, true)]
    [InlineData("", "", false, false)]
    [InlineData("No", "Sure?", true, true)]
    public void ShowPopUpPicksItsFormFromTheEmptyTexts(string negative, string instruction, bool negativeShown, bool instructionShown)
    {
        Play(0.1f);
        ads.ShowPopUp("Info", "Saved", "OK", negative, instruction);
        Assert.Equal("Saved", Dialog.headingText.text);
        Assert.Equal(negativeShown, Dialog.negativeButton.activeSelf);
        Assert.Equal(instructionShown, Dialog.instructionObject.activeSelf);
    }

    /// <summary>
    /// Writes a JSON reply with status "success" and the country code to a temp file, and returns
    /// its file URI for the ads manager to read.
    /// </summary>
    static string Lookup(string country)
    {
        string path = Path.Combine(Path.GetTempPath(), "country-" + country + ".json");
        File.WriteAllText(path, "{\"status\":\"success\",\"countryCode\":\"" + country + "\"}");
        return new Uri(path).AbsoluteUri;
    }

    [Theory]
    [InlineData("DE")]
    [InlineData("GB")]
    [InlineData("GR")]
    public void ListedCountryIsAskedItsAgeAndTheAnswerSetsConsent(string country)
    {
        ads.getCountryCodeAPI = Lookup(country);
        scene.Activate();
        Assert.True(EngineLoop.RunUntil(() => Dialog != null));
        Assert.Equal("Age Verification", Dialog.headingText.text);
        Answer(false);
        // Answering no to the age question stores UserConsent "True" and ConsentReceived "true".
        Assert.Equal("True", PlayerPrefs.GetString("UserConsent"));
        Assert.Equal("true", PlayerPrefs.GetString("ConsentReceived"));
    }

    [Theory]
    [InlineData("PK", "false")]
    [InlineData("FR", "true")]
    public void NoAgeQuestionOutsideTheListOrOnceConsentIsReceived(string country, string received)
    {
        PlayerPrefs.SetString("ConsentReceived", received);
        ads.getCountryCodeAPI = Lookup(country);
        scene.Activate();
        // For PK, or when ConsentReceived is already "true", no dialog appears within 1 s.
        Assert.False(EngineLoop.RunUntil(() => Dialog != null, 1f));
    }
}
