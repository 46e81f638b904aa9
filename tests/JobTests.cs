/*
 * xUnit tests that drive the scene the way Host does. Start rebuilds it from nothing and returns
 * what the build printed; Play feeds player lines through Host.Run and returns their output. Each
 * test then checks that output or the stored PlayerPrefs. Console output, PlayerPrefs, the scene
 * lists and the static instances are process-wide, which is why tests run one at a time and Start
 * resets them. The expected numbers come from the settings file the build loads, as the Settings
 * test lists them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scene, the prefs and the console are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the scene as the host does and plays the player's lines through it.
public class JobTests
{
    /// <summary>
    /// Replaced by Start and by each Play, so each returns only what was printed since.
    /// </summary>
    private static StringWriter output;

    private static string Start()
    {
        Console.SetOut(output = new StringWriter());
        // Runs OnDisable on the old objects and marks them destroyed. PlayerPrefs survive Reset,
        // hence the DeleteAll.
        PlayerLoop.Reset();
        PlayerPrefs.DeleteAll();
        // A static flag that neither Reset nor DeleteAll touches.
        MoreGamesPopupHandler.isInstallingMoreGames = false;
        Host.BuildScene();
        return output.ToString();
    }

    // Runs the lines and returns what they printed.
    private static string Play(params string[] lines)
    {
        Console.SetOut(output = new StringWriter());
        foreach (string line in lines)
            Assert.True(Host.Run(line), line);
        return output.ToString();
    }

    // The wallet that AdsManager keeps.
    private static int Coins
    {
        // The literal key of StaticVariables.sv_iprefMoney.
        get { return PlayerPrefs.GetInt("CoinsHave"); }
    }

    [Fact]
    public void Achievements_LogTheirAwards_AndTheFirstHandlerStays()
    {
        Start();
        string log = Play("AchievementHandler LevelOneComplete", "AchievementHandler ThemeTwoComplete", "AchievementHandler OneKExp",
            "AchievementHandler FiveKExp", "AchievementHandler FifteenKExp", "AchievementHandler BoughtLastBus", "AchievementHandler BoughtAllBus");
        Assert.Contains("Good pupil Achievement\nCity bus Driver\n1k exp\n5k exp\n15k exp\nLast Bus Bought\nAll Bus Bought", log);
        // A second handler must not take over the static reference set by the first.
        AchievementHandler first = AchievementHandler.staticscript_AchHandler;
        new GameObject("Second").AddComponent<AchievementHandler>();
        Assert.Same(first, AchievementHandler.staticscript_AchHandler);
    }

    [Fact]
    public void FinesAndCrashes_AwardFromTheTenthFineAndTheTwentiethCrash()
    {
        Start();
        // Nine fines award nothing and the tenth awards Felon; crashes likewise award on the
        // twentieth.
        for (int i = 1; i < 10; i++)
            Assert.DoesNotContain("Felon achieved", Play("AchievementHandler TenFinesPaid"));
        Assert.Contains("Felon achieved", Play("AchievementHandler TenFinesPaid"));
        for (int i = 1; i < 20; i++)
            Assert.DoesNotContain("Reckless Driver achieved", Play("AchievementHandler RecklessDriver"));
        Assert.Contains("Reckless Driver achieved", Play("AchievementHandler RecklessDriver"));
    }

    [Fact]
    public void Settings_FillTheAdsManager_AndAFailingUrlIsLogged()
    {
        Start();
        AdsManager ads = AdsManager.Instance;
        Assert.StartsWith("Enjoying the bus rides?", ads.rateMessage);
        // One joined string checks the parsed values in order: rate bonus, rate levels, share
        // bonus, share levels, promo code, the two placements, mainads, delay, video preference,
        // and the coins for the school bus game.
        Assert.Equal("1000 3,6,9 500 2,5,8 BUSFAN 1 0 2 30 Unity,Admob,Vungle 200", string.Join(" ", ads.rateBonus, string.Join(",", ads.rateLevels),
            ads.shareBonus, string.Join(",", ads.shareLevels), ads.promoSuccessCode, ads.admobPlacementsInfo, ads.otherAdsPlacementsInfo,
            ads.mainads, ads.adtoAdDelay, string.Join(",", ads.videoAdsPreference), ads.moreGamesPopupBundleIdsValues["com.example.schoolbus"]));
        Assert.Equal("com.example.citycoach", ads.currentPackageMoreGame);
        Assert.True(MoreGamesPopupHandler.Instance.MoreGameButton.activeSelf);
        // The one-argument field path of SendMessage points settingsUrl at a missing file, then
        // Start runs again to reload.
        Assert.Contains("Settings couldn't be loaded", Play("AdsManager settingsUrl file:///missing/Settings.xml", "AdsManager Start"));
    }

    [Fact]
    public void InstallCount_FailsWithNoServer_AndIsRetriedAtTheNextStart()
    {
        // The failure shows in the build's output and again when Start is rerun.
        Assert.Contains("Download count couldn't be increased", Start());
        Assert.Contains("Download count couldn't be increased", Play("AdsManager Start"));
    }

    [Fact]
    public void Coins_AreAddedAndSpent_AndTheMenuFollows()
    {
        Start();
        // Adding 100 then -40 leaves 60; the negative amount prints only the money line, with no
        // toast.
        Assert.Contains("Toast: 100 Coins added successfully\nMoney: 100", Play("AdsManager AddCoins 100 true"));
        Assert.Equal("Money: 60\n", Play("AdsManager AddCoins -40 true"));
    }

    [Fact]
    public void Alerts_QuitRateOrShareOnYes_AndNothingOnNo()
    {
        Start();
        // The title is the product name set in BuildScene. A no does nothing; a yes runs the
        // action named by the dialog's last word.
        Assert.Contains("Alert [Bus Driver] Quit?", Play("AdsManager ShowAlertDialog Quit? Yes No Quit"));
        Assert.DoesNotContain("quit", Play("AdsManager AlertCallback no"));
        Assert.Contains("Application quit", Play("AdsManager AlertCallback yes"));
        Assert.Contains("Open URL", Play("AdsManager ShowAlertDialog Rate? Ok Cancel Rate", "AdsManager AlertCallback yes"));
        Assert.Contains("Facebook: share", Play("AdsManager ShowAlertDialog Share? Share Cancel Share", "AdsManager AlertCallback yes"));
    }

    [Fact]
    public void PromoCode_AppliesOnce_AndAWrongOrEmptyCodeIsInvalid()
    {
        Start();
        // BUSFAN works once. After promoSuccessCode becomes BUS, BUS works, while a wrong or empty
        // code is refused.
        Assert.Contains("Promo code applied successfully", Play("AdsManager ShowPromoPopup", "AdsManager PromoCallback BUSFAN"));
        Assert.Contains("Promo code is valid for one time", Play("AdsManager PromoCallback BUSFAN"));
        Assert.Contains("Promo code applied successfully", Play("AdsManager promoSuccessCode BUS", "AdsManager PromoCallback BUS"));
        Assert.Contains("Invalid code entered", Play("AdsManager PromoCallback WRONG"));
        Assert.Contains("Invalid code entered", Play("AdsManager PromoCallback \"\""));
    }

    [Fact]
    public void Share_ShowsOnShareLevels_AndGrantsTheBonusOnce()
    {
        Start();
        // Level 3 is not a share level and 2 is. The share then runs twice, from the yes and
        // directly, yet the 500 bonus is granted once.
        Assert.DoesNotContain("Alert", Play("AdsManager ShowShareDialog 3"));
        Assert.Contains("Alert", Play("AdsManager ShowShareDialog 2"));
        Play("AdsManager ShowShareDialog", "AdsManager AlertCallback yes", "FacebookHandler Share");
        Assert.Equal(500, Coins);
    }

    [Fact]
    public void Rate_OpensTheStoreEachTime_GrantsOnce_AndStopsTheDialog()
    {
        Start();
        // Level 4 shows no dialog and 3 does. RateGame twice opens the store but grants 1000 once,
        // and after rating even level 3 stays quiet.
        Assert.DoesNotContain("Alert", Play("AdsManager ShowRateDialog 4"));
        Assert.Contains("Alert", Play("AdsManager ShowRateDialog 3"));
        Assert.Contains("Toast: 1000 Coins added successfully", Play("AdsManager RateGame"));
        Assert.Contains("Open URL", Play("AdsManager RateGame"));
        Assert.Equal(1000, Coins);
        Assert.DoesNotContain("Alert", Play("AdsManager ShowRateDialog", "AdsManager ShowRateDialog 3"));
    }

    [Fact]
    public void MoreGames_OpenTheStore_AndGrantTheInstalledPromotionOnce()
    {
        Start();
        // moreGamesPackage holds a publisher name here, so the store is searched; the button opens
        // the promoted package.
        Assert.Contains("market://search?q=pub:Bus Games Studio", Play("AdsManager ShowMoreGames"));
        Assert.Contains("market://details?id=com.example.citycoach", Play("MoreGamesPopupHandler MoreGameButtonClick"));
        // A return without an install grants nothing. After click and install, the first return
        // grants 300 and the next nothing; the school bus game then becomes the promotion.
        Play("AdsManager OnApplicationPause false", "MoreGamesPopupHandler MoreGameButtonClick", "CaltaVoLibHandler Install com.example.citycoach",
            "AdsManager OnApplicationPause false", "AdsManager OnApplicationPause false");
        Assert.Equal(300, Coins);
        Assert.Equal("com.example.citycoach", PlayerPrefs.GetString(ReadXML.DOWNLOADED_GAMES));
        Assert.Equal("com.example.schoolbus", AdsManager.Instance.currentPackageMoreGame);
        // A package name in moreGamesPackage opens its store page instead of a search.
        Assert.Contains("market://details?id=com.example.pack", Play("AdsManager moreGamesPackage com.example.pack", "AdsManager ShowMoreGames"));
    }

    [Fact]
    public void RewardedVideos_FallBackInPreferenceOrder_AndStopPastTheLast()
    {
        Start();
        // Unity Ads plays first, and ironSource when Unity has no ad. With none having an ad, the
        // chain ends at Vungle. The two played videos at 500 each give 1000.
        Assert.Contains("Unity Ads: rewarded video played", Play("AdsManager ShowRewardedVideo Coins"));
        Assert.Contains("ironSource: rewarded video played", Play("UnityVideoHandler hasAd false", "AdsManager ShowRewardedVideo Coins"));
        Assert.Contains("Vungle: no rewarded video", Play("IronSourceHandler hasAd false", "VungleAdsHandler hasAd false", "AdsManager ShowRewardedVideo Coins"));
        Assert.Equal(1000, Coins);
    }

    [Fact]
    public void VideoRewards_GrantByType_AndASecondSuccessGrantsNothing()
    {
        Start();
        // Three videos per pack: one watch leaves 2, and further watches reach zero and show the
        // claim button.
        Assert.Contains("Pack 1: 2 videos left", Play("ShopHandler WatchPackVideo 1"));
        Assert.Contains("Pack1ClaimButton shown", Play("ShopHandler WatchPackVideo 1", "ShopHandler WatchPackVideo 1", "ShopHandler WatchPackVideo 1"));
        Assert.Contains("Level resumed", Play("AdsManager ShowRewardedVideo WatchToResume"));
        Assert.Contains("Toast: Congratulations you got 500 Cash..\nMoney: 500", Play("AdsManager ShowRewardedVideo Coins"));
        // A success with no new request grants nothing, so the wallet stays 500.
        Play("AdsManager VideoRewardSuccess");
        Assert.Equal(500, Coins);
        // With three videos per bus, the first leaves 2 and the third unlocks.
        Assert.Contains("Watch 2 more video's", Play("AdsManager ShowRewardedVideo Unlock"));
        Assert.Contains("Bus is Unlocked", Play("AdsManager ShowRewardedVideo Unlock", "AdsManager ShowRewardedVideo Unlock"));
    }

    [Fact]
    public void Pages_ShowAdsOnPlacements_ThenWaitForTheDelay()
    {
        Start();
        // The first pages show no interstitial, mark GameOpenedForFirstTime and track the page.
        // After the 30-second gap an interstitial loads, and a delayed status shows one once 5
        // seconds pass. mainads 1 picks Unity Ads; after PurchasedNoAds, none shows.
        string log = Play("AdsManager SetStatus Menu", "AdsManager SetStatus InGame 1");
        Assert.True(PlayerPrefs.HasKey("GameOpenedForFirstTime"));
        Assert.DoesNotContain("ironSource", log);
        Assert.Contains("Analytics: page Menu level 0", log);
        Assert.Contains("ironSource: interstitial loaded", Play("wait 30"));
        Assert.Contains("ironSource: interstitial", Play("AdsManager SetStatusWithDelay InGame 5 2", "wait 5"));
        Assert.Contains("Unity Ads: video ad", Play("wait 30", "AdsManager mainads 1", "AdsManager SetStatus InGame 3"));
        Assert.DoesNotContain("Unity Ads", Play("wait 30", "AdsManager PurchasedNoAds", "AdsManager SetStatus InGame 4"));
    }

    [Fact]
    public void Purchase_IsTrackedAndLogged()
    {
        Start();
        Assert.Contains("purchase bus.pack\npurchased successfully : bus.pack", Play("AdsManager PurchaseSuccess bus.pack"));
    }

    [Fact]
    public void InstalledCheck_AnswersFromThePhone()
    {
        Start();
        // Answers come from CaltaVoLibHandler's installed set, which Host.Run prints as "=> False"
        // or "=> True".
        Assert.Contains("=> False", Play("AdsManager isGameInstalled com.example.schoolbus"));
        Assert.Contains("=> True", Play("CaltaVoLibHandler Install com.example.schoolbus", "AdsManager isGameInstalled com.example.schoolbus"));
    }

    [Fact]
    public void PopUpTexts_UseTheSettings_OrFallBackToTheGameName()
    {
        Start();
        // Start runs again with the settings loaded. With empty rate and share messages, the texts
        // fall back to the product name.
        Play("NativePopUp Start");
        Assert.Equal(AdsManager.Instance.rateMessage, NativePopUp.myScript.Text_RateCaption1);
        Assert.Contains("SHARE ___ :Share the game", Play("NativePopUp Show_Share"));
        string log = Play("AdsManager rateMessage \"\"", "AdsManager shareMessage \"\"", "NativePopUp Show_Rate1", "NativePopUp Show_Share");
        Assert.Contains("Love Bus Driver ?\nPlease Rate Us!", log);
        Assert.Contains("Love Bus Driver ?\nPlease Share", log);
    }

    [Fact]
    public void PopUpClicks_ShareIntoTheOneWallet_AndRateMarksRated()
    {
        Start();
        // The pop-up's share lands in the same CoinsHave wallet, 500. Accepting the rate opens the
        // store and marks the game rated, so the rate dialog stays hidden.
        Assert.Contains("Facebook: share", Play("NativePopUp Share_Click"));
        Assert.Equal(500, Coins);
        Assert.Contains("Open URL: market://details?id=com.example.busdriver", Play("NativePopUp Yes_Show_Rate1"));
        Assert.DoesNotContain("Alert", Play("AdsManager ShowRateDialog"));
    }

    [Fact]
    public void Toast_IsThePhones()
    {
        Start();
        Assert.Contains("Toast: Hello", Play("AdsManager ShowToast Hello"));
    }
}
