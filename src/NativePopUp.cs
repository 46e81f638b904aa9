/*
 * Holds the popup text and store link for one component instance, which Start publishes through a
 * static field. The rate and share methods build their messages from AdsManager text, fall back to
 * defaults built from GameName, and log them. The click handlers add the share bonus to saved
 * money, call the Facebook share, open the store link and record flags in PlayerPrefs.
 */
using UnityEngine;

public class NativePopUp : MonoBehaviour {

    /// <summary>
    /// Null until Start runs; if several instances exist, the last one to start wins.
    /// </summary>
    public static NativePopUp myScript;

    public string GameName;
    public string MarketLink;
    public string UnlockLevelsTitle;
    public string UnlockLevelsContent;
    public string UnlockAllBusTitle;
    public string UnlockAllBusContent;

    public string UnlockAllBusAndLevelsTitle;
    public string UnlockAllBusAndLevelsContent;

    public string InAppUALevels;
    public string InAppUABows;
    public string InAppUAArrows;

    #region RATE POP UP
    public string Text_RateCaption1;
    public string Text_Rate1;
    public string Text_Rate2;
    public string Text_Rate3;
    #endregion

    void Start () {
		myScript=this;

		// Prefixing with "" turns a null message into an empty string, so the check in Show_Rate1
		// catches it.
		Text_RateCaption1 = "" + AdsManager.Instance.rateMessage;
	}

    void Update () {
	}

    #region IN-APP
    public void UnLockAllLevels()
    {
        
    }

    public void UnLockAllBus()
    {
        
    }

    public void UnlockBusAndLevels()
    {
        
    }
    #endregion

    #region RATE POP UPS.
    /// <summary>
    /// RATE PANEL
    /// </summary>
    public void Show_Rate1()
    {
		Text_RateCaption1= "" + AdsManager.Instance.rateMessage;
		// With no message from AdsManager and GameName "Bus", the caption becomes "Love Bus ?"
		// followed by the rating request.
		if (Text_RateCaption1 == "")
			Text_RateCaption1 = "Love " + GameName + " ?\nPlease Rate Us!, It will help us a lot!";
		Debug.Log("SHOW ___ RATE ___ :" + Text_RateCaption1);
    }

	public void Show_Share()
	{
		string SHARE_TEXT = ""+AdsManager.Instance.shareMessage;
			if(SHARE_TEXT == "")
			SHARE_TEXT="Love "+GameName+" ?\nPlease Share with your friends..!";
		Debug.Log("SHOW ___ SHARE ___ :" + SHARE_TEXT);
	}

	public void Show_FBRewardShare()
	{
		string FREE_CRYSTAL_TEXT=""; 
			if(FREE_CRYSTAL_TEXT == "")
			FREE_CRYSTAL_TEXT="Share "+GameName+" and get 5000 Coins for Free.";
	}

	public void Share_Click()
	{
        // Read-modify-write on the saved money: the bonus is stored before the share call runs.
        PlayerPrefs.SetInt(StaticVariables.sv_iprefMoney, PlayerPrefs.GetInt(StaticVariables.sv_iprefMoney) + AdsManager.Instance.shareBonus);
        FacebookHandler.Instance.Share();
        // The flag is saved as the string "true" rather than an int.
        PlayerPrefs.SetString(StaticVariables.sv_pref_isShared, "true");
	}

	public void FBRewardShare_Click()
	{
	}

    /// <summary>
    /// CLICKS
    /// </summary>
    public void Yes_Show_Rate1()
    {
        Application.OpenURL("" + MarketLink);
        // The rated flag is set right after asking to open the link, without checking the result.
        PlayerPrefs.SetString(StaticVariables.sv_pref_isRated, "true");
    }

    public void Show_Rate2()
    {
            
    }

    public void Show_Rate3()
    {
        
    }
    #endregion
}
