/*
 * Keeps one persistent ad and reward controller alive across scenes that turns screen changes,
 * dialog answers and finished videos into ads, coin grants and PlayerPrefs flags. SetStatus
 * records the page, asks ShowAds to show an ad and relies on canRequestAd to throttle ads: ShowAds
 * clears it, and MakeRequestAdAvailable restores it after adtoAdDelay and preloads the next ad.
 * ShowRewardedVideo stores a RewardType and walks videoAdsPreference through ShowPreferenceVideo,
 * and VideoRewardSuccess later grants by that stored type. Dialogs store an AlertType, so
 * AlertCallback knows what a "yes" means. Alert, toast and install checks go through
 * CaltaVoLibHandler.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Picks the action AlertCallback runs when the player answers "yes"; ShowAlertDialog stores it in
/// alertType.
/// </summary>
public enum AlertType
{
    Quit,
    Rate,
    Share
}

/// <summary>
/// Read by VideoRewardSuccess to decide what to grant; None also makes ShowPreferenceVideo use the
/// skippable or interstitial call instead of the rewarded one.
/// </summary>
public enum RewardType
{
    PackVideos,
    WatchToResume,
    Coins,
    Unlock,
    HungarmousterGame,
    None
}

public class AdsManager : ReadXML
{
    /// <summary>
    /// Set by SetStatus before ShowAds runs; RequestAd reads it to preload only while in game.
    /// </summary>
    private ReachedPage currentPage;

    /// <summary>
    /// Stays set from ShowRewardedVideo until VideoRewardSuccess resets it to None, so a second
    /// success call grants nothing.
    /// </summary>
    private RewardType currentRewardType;

    private static AdsManager _instance = null;

    private AlertType alertType;

    public delegate void CoinsAdded(int total);

    public static event CoinsAdded CoinsAddedEvent;

    /// <summary>
    /// Position in videoAdsPreference; starts at -1 so the first ShowPreferenceVideo call lands on
    /// entry 0.
    /// </summary>
    private int videoPreferenceIndex;

    private string alternativeAdsString = string.Empty;

    /// <summary>
    /// Throttle flag: false from the moment ShowAds claims a slot until adtoAdDelay seconds later.
    /// </summary>
    protected internal bool canRequestAd = true;

    public static AdsManager Instance
    {
        get
        {
            // Lazy lookup cached after the first hit; stays null while no AdsManager exists in the
            // loaded scenes.
            if (_instance == null)
            {
                _instance = FindObjectOfType<AdsManager>();
            }
            return _instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Keeps this object across scene loads, so the cached Instance stays valid.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        StartCoroutine(LoadBaseXMLData());
        // The flag is written only after a successful request, so a failed count is retried on the
        // next launch.
        if (!PlayerPrefs.HasKey("CountIncreasedOnInstall"))
        {
            StartCoroutine(IncreaseInstallCount());
        }
    }

    //This function will be triggered when a purhchase is completed.
    public void PurchaseSuccess(string productId)
    {
        //Tracking the purchase event
        CrashlyticsHandler.TrackPurchaseEvent(productId);

        Debug.Log("purchased successfully : " + productId);
    }

    private void PurchasedNoAds()
    {
        PlayerPrefs.SetString("NoAdsRequired", "success");
    }

    public bool isPurchasedNoads()
    {
        if (PlayerPrefs.HasKey("NoAdsRequired"))
            return true;
        return false;
    }

    private System.Collections.IEnumerator IncreaseInstallCount()
    {
        WWW www = new WWW("https://installs.example/gamedownload/installcount.php?gamesid="+Application.bundleIdentifier);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("Download count increased Successfully");
            PlayerPrefs.SetString("CountIncreasedOnInstall", "Increased");
        }
        else
        {
            Debug.Log("Download count couldn't be increased");
        }
    }

    //Return true if the package is present in the device
    public bool isGameInstalled(string packageName)
    {
        return CaltaVoLibHandler.Instance.IsGameInstalled(packageName);
    }

    //This is the method responsibel for increasing coins in the playerPrefs.
    //And it trigers the event, To update coins in menu (if available).
    public void AddCoins(int addCoins, bool showToast = false)
    {
        // Example: 100 stored plus 50 gives 150, which is saved and sent to CoinsAddedEvent; a
        // negative amount lowers the total and never shows a toast.
        int coinsTotal = PlayerPrefs.GetInt("CoinsHave", 0);
        coinsTotal += addCoins;
        PlayerPrefs.SetInt("CoinsHave", coinsTotal);
        if (showToast && addCoins > 0)
            ShowToast(addCoins + " Coins added successfully");
        //Triggering the event.
        if (CoinsAddedEvent != null)
        {
            CoinsAddedEvent(coinsTotal);
        }
    }

    public void ShowAlertDialog(string msg, string yesButtonName, string noButtonName = null, AlertType currentAlert = AlertType.Quit)
    {
        alertType = currentAlert;
        // Null is turned into an empty string before it goes to the native alert.
        if (string.IsNullOrEmpty(noButtonName))
        {
            noButtonName = string.Empty;
        }

        CaltaVoLibHandler.Instance.ShowAlert(Application.productName, msg, yesButtonName, noButtonName, false);
    }

    public void ShowDialogWithEdittext(string msg, string yesButtonName, string noButtonName)
    {
        // The last argument asks for a text field; alertType is not changed here.
        CaltaVoLibHandler.Instance.ShowAlert(Application.productName, msg, yesButtonName, noButtonName, true);

    }

    public void ShowPromoPopup()
    {
        ShowDialogWithEdittext("Enter promo code", "Ok", "Cancel");
    }

    private void PromoCallback(string enteredCode)
    {
        Debug.Log("Promocode entered is :: " + enteredCode);
        // Only the single promoSuccessCode is accepted; an empty promoSuccessCode rejects every
        // entry.
        if (!string.IsNullOrEmpty(promoSuccessCode) && enteredCode.Equals(promoSuccessCode))
        {

            // Applied codes are stored as one string, each code prefixed with "_". For example,
            // after "ABC" the value is "_ABC", and after "XY" as well it is "_ABC_XY". A code is
            // matched whole, between separators, so "AB" is not taken as used after "ABC".
            if (!(PlayerPrefs.GetString("PromoSuccessCodes", string.Empty) + "_").Contains("_" + promoSuccessCode + "_"))
            {
                PlayerPrefs.SetString("PromoSuccessCodes", PlayerPrefs.GetString("PromoSuccessCodes") + "_" + promoSuccessCode);
                PromoSuccess();
                ShowToast("Promo code applied successfully");
            }
            else
            {
                ShowToast("Promo code is valid for one time");
            }

        }
        else
        {
            ShowToast("Invalid code entered");
        }

    }

    /// <summary>
    /// Promo coede entry successfull adding code
    /// </summary>
    void PromoSuccess()
    {
    }

    //$$   Handlign ALert call back  
    private void AlertCallback(string input)
    {
        Debug.Log("Alert dialog call back :: " + input);
        // Acts on whatever alertType the last ShowAlertDialog call stored; any answer other than
        // "yes" does nothing.
        if (input.Equals("yes"))
        {
            switch (alertType)
            {
                case AlertType.Quit:
                    Application.Quit();
                    break;
                case AlertType.Rate:
                    RateGame();
                    break;
                case AlertType.Share:
                    FacebookHandler.Instance.Share();
                    break;
                default:
                    break;
            }
        }
        else if (input.Equals("no"))
        {
            //nothing
        }

    }

    #region Sharing 

    public void ShowShareDialog()
    {
        ShowAlertDialog(shareMessage, "Share", "Cancel", AlertType.Share);
    }

    public void ShowShareDialog(int currentLevel)
    {
        // Shows the dialog only when the level is listed in shareLevels.
        if (shareLevels.Contains(currentLevel))
            ShowAlertDialog(shareMessage, "Share", "Cancel", AlertType.Share);
    }

    public void ShareCallback()
    {
        // The bonus is paid once; later shares still run but add no coins.
        if (!IsShared)
        {
            AddCoins(shareBonus);
            PlayerPrefs.SetString("SharedAlready", "Done");
        }

    }

    public bool IsShared
    {
        get
        {
            // Only the key's presence counts, not its value.
            return PlayerPrefs.HasKey("SharedAlready");
        }
    }

    #endregion


    #region Rating

    public void ShowRateDialog()
    {
        if (!IsRated)
        {
            ShowAlertDialog(rateMessage, "Ok", "Cancel", AlertType.Rate);
        }
    }

    public void ShowRateDialog(int currentLevel)
    {
        // Both conditions are required: a listed level and no earlier rating.
        if (rateLevels.Contains(currentLevel) && !IsRated)
            ShowAlertDialog(rateMessage, "Ok", "Cancel", AlertType.Rate);
    }

    public void RateGame()
    {
        // The store page opens on every call, but rateBonus is added only the first time.
        Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
        if (!IsRated)
        {
            AddCoins(rateBonus, true);
            PlayerPrefs.SetString("RatedAlready", "Done");
        }
    }

    public bool IsRated
    {
        get
        {
            return PlayerPrefs.HasKey("RatedAlready");
        }
    }


    #endregion

    public void ShowToast(string msg)
    {
        CaltaVoLibHandler.Instance.ShowToast(msg);
    }

    public void HandleMoreGamesDownload()
    {
        // Pays nothing until the package is really on the device, so a resume without an install
        // leaves the pending game in place.
        if (!isGameInstalled(currentPackageMoreGame))
            return;

        // Installed packages are joined with "#": after "a" and then "b" the value is "a#b".
        if (!PlayerPrefs.HasKey(DOWNLOADED_GAMES))
        {
            PlayerPrefs.SetString(DOWNLOADED_GAMES, currentPackageMoreGame);
        }
        else
        {
            PlayerPrefs.SetString(DOWNLOADED_GAMES, (PlayerPrefs.GetString(DOWNLOADED_GAMES) + "#" + currentPackageMoreGame));
        }

        // currentPackageMoreGame must be a key of moreGamesPopupBundleIdsValues, or the dictionary
        // lookup throws before any coins are added.
        AddCoins(moreGamesPopupBundleIdsValues[currentPackageMoreGame], false);
        if (moreGamesPopupBundleIdsValues[currentPackageMoreGame] > 0)
            ShowToast("Thank you for installing, You have earned " + moreGamesPopupBundleIdsValues[currentPackageMoreGame] + " coins");


        //removing more games button
        MoreGamesPopupHandler.Instance.MoreGameButton.SetActive(false);
        // Clearing the package stops a later resume from paying for the same install again.
        currentPackageMoreGame = string.Empty;
        moreGamesPopupTexture = null;
        StartCoroutine(SaveMoreGameDetails());
    }

    public void ShowRewardedVideo(RewardType type)
    {
        currentRewardType = type;
        // Reset to -1 because ShowPreferenceVideo increments before reading.
        videoPreferenceIndex = -1;
        ShowPreferenceVideo();
    }

    public void ShowPreferenceVideo()
    {
        // Each call moves to the next preferred network; with three entries, a fourth call returns
        // without showing anything.
        videoPreferenceIndex++;
        if (videoPreferenceIndex >= videoAdsPreference.Count)
            return;
        print(videoAdsPreference[videoPreferenceIndex] + "VideoPreference " + videoPreferenceIndex);

        switch (videoAdsPreference[videoPreferenceIndex])
        {
            case VideoType.Unity:
                // With no reward pending the Unity network's skippable ad is used; otherwise its
                // rewarded ad.
                if (currentRewardType == RewardType.None)
                {
                    UnityVideoHandler.Instance.ShowSkippableAd();
                }
                else
                {
                    UnityVideoHandler.Instance.ShowRewardedAd();
                }

                break;
            case VideoType.Admob:
                if (currentRewardType == RewardType.None)
                {
                    IronSourceHandler.Instance.ShowIntersitial();
                }
                else
                {
                    IronSourceHandler.Instance.ShowVideoAd();
                }
                break;
            case VideoType.Vungle:
                VungleAdsHandler.Instance.ShowRewardAd();
                break;
            default:
                break;
        }
    }

    private void AdmobVideoHandler(bool loaded)
    {

    }


    public void VideoRewardSuccess()
    {
        switch (currentRewardType)
        {
            case RewardType.PackVideos: //Add Packs
            UnityEngine.Debug.LogError("Packs");

                // For pack 1 or 2, a stored count of zero calls the claim check with true;
                // otherwise the count drops by one. Example: Pack1 at 3 becomes 2 and the pack
                // text is refreshed.
                if (ShopHandler.PackCount == 1)
                {
                    if (PlayerPrefs.GetInt("Pack1") == 0)
                    {
                        ShopHandler.instance.Pack1ClaimCheck(true);
                    }
                    else
                    {
                        ShopHandler.instance.Pack1ClaimCheck(false);
                        PlayerPrefs.SetInt("Pack1", PlayerPrefs.GetInt("Pack1") - 1);
                        ShopHandler.instance.PacksTextUpdate();
                    }
                }

                if (ShopHandler.PackCount == 2)
                {
                    if (PlayerPrefs.GetInt("Pack2") == 0)
                    {
                        ShopHandler.instance.Pack2ClaimCheck(true);
                    }
                    else
                    {
                        ShopHandler.instance.Pack2ClaimCheck(false);
                        PlayerPrefs.SetInt("Pack2", PlayerPrefs.GetInt("Pack2") - 1);
                        ShopHandler.instance.PacksTextUpdate();

                    }
                }
                break;
            case RewardType.WatchToResume:
                 GameManager.staticscript_gameMgr.After_VideoSuccess();
                break;
            case RewardType.Coins: //Add Coins
                UnityEngine.Debug.LogError("Money Added");
                // Adds 500 straight to the money key, not through AddCoins, so CoinsAddedEvent is
                // not raised; MoneyCheck below refreshes the menu instead.
                PlayerPrefs.SetInt(StaticVariables.sv_iprefMoney, PlayerPrefs.GetInt(StaticVariables.sv_iprefMoney) + 500);
                ShowToast("Congratulations you got 500 Cash..");
                break;
            case RewardType.Unlock:
              if(VehicleSelectionHandler.staticscript_VehicleSelect != null)
                {
                    // watchSuccess returns the number of videos still needed as text; "0" means
                    // the bus is unlocked.
                    string numofclicks = VehicleSelectionHandler.staticscript_VehicleSelect.watchSuccess();
                    if(numofclicks == "0")
                    {
                        ShowToast("Congratulations Bus is Unlocked..! Play with more Bus..!");
                    }
                    else
                    {
                        ShowToast("Watch " + numofclicks + " more video's to Unlock the Bus");
                    }
                }
                break;
            default:
                break;
        }
        // Reset before the menu refresh, so a repeated callback takes the default branch.
        currentRewardType = RewardType.None;
        if (MenuManager.staticscript_menuMgr)
        {
            MenuManager.staticscript_menuMgr.MoneyCheck();
        }
    }

    public void SetStatusWithDelay(ReachedPage page, float delay, int levelNum = 0)
    {
        StartCoroutine(SetStatus(page, delay, levelNum));
    }

    /// <summary>
    /// Waits delay seconds, then runs the same steps as the immediate SetStatus.
    /// </summary>
    private System.Collections.IEnumerator SetStatus(ReachedPage page, float delay, int levelNum = 0)
    {
        yield return new WaitForSeconds(delay);
        SetStatus(page, levelNum);
    }

    public void SetStatus(ReachedPage page, int levelNum = 0)
    {

        if (page == ReachedPage.Menu && !PlayerPrefs.HasKey("GameOpenedForFirstTime"))
        {
            PlayerPrefs.SetString("GameOpenedForFirstTime", "PlayedAlready");
        }
        // Must be set before ShowAds and RequestAd, because RequestAd reads it.
        currentPage = page;
        ShowAds((int)page);
        // When ShowAds has just taken the slot this is false, and the preload happens later in
        // MakeRequestAdAvailable instead.
        if (canRequestAd)
        {
            RequestAd();
        }
        //tracking the event
        CrashlyticsHandler.TrackEvent(page, levelNum);
    }

    public void ShowMoreGames()
    {
        // A value containing "com." is opened as one store listing; anything else is used as a
        // publisher search.
        if (moreGamesPackage.Contains("com."))
        {
            Application.OpenURL("market://details?id=" + moreGamesPackage);
        }
        else
        {
            Application.OpenURL("market://search?q=pub:" + moreGamesPackage);
        }
    }
    #region Ads Handling ::  

    // Ads Handling :: 
    private void ShowInterstitial()
    {

    }

    private void ShowAds(int num)//Show Ad based
    {
        // After the no-ads purchase nothing is shown and canRequestAd stays true.
        if (isPurchasedNoads())
        {
            return;
        }
        print("admobPlacementsInfo" + admobPlacementsInfo + "otherAdsPlacementsInfo   " + otherAdsPlacementsInfo);
        if (canRequestAd)
        {
            // Cleared even when this page has no placement, so every page change starts a new
            // delay before the next ad.
            canRequestAd = false;
            // The page number is matched as text inside the placements value; mainads "2" picks
            // IronSourceHandler, any other value the Unity handler.
            if (admobPlacementsInfo.Contains(num.ToString()))
            {
                if(mainads == "2")
                {
                    IronSourceHandler.Instance.ShowIntersitial();
                    print("Show Iron Source .............................");
                }
                else 
                {
                    UnityVideoHandler.Instance.ShowNormalVideodAd();
                    print("Rewarded .............................");
                }
            }
            StartCoroutine(MakeRequestAdAvailable());
        }

    }


    public System.Collections.IEnumerator MakeRequestAdAvailable()
    {
        // Once adtoAdDelay has passed, ads are allowed again and an interstitial is preloaded if
        // the player is in game.
        yield return new WaitForSeconds(adtoAdDelay);
        canRequestAd = true;
        RequestAd();
    }


    private void RequestAd()
    {
        if (isPurchasedNoads())
        {
            return;
        }
        // Preloads only on the in-game page and only when mainads is "2".
        if (currentPage == ReachedPage.InGame && mainads == "2")
        {
            IronSourceHandler.Instance.LoadInterstitial();
        }
    }

    #endregion

    private void OnApplicationPause(bool isPaused)
    {
        // Runs on resume only: a pending install is checked if the popup handler still exists, and
        // the pending flag is cleared either way, so a later resume does not check again.
        if (!isPaused)
        {
            if (MoreGamesPopupHandler.isInstallingMoreGames && MoreGamesPopupHandler.Instance != null)
            {
                HandleMoreGamesDownload();
            }
            MoreGamesPopupHandler.isInstallingMoreGames = false;
        }
    }
}
