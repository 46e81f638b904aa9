/*
 * Keeps the menu's money line in step with the wallet: while enabled, each
 * AdsManager.CoinsAddedEvent reprints the coins stored under StaticVariables.sv_iprefMoney.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public static MenuManager staticscript_menuMgr;

    void OnEnable()
    {
        staticscript_menuMgr = this;
        AdsManager.CoinsAddedEvent += CoinsAdded;
    }

    void OnDisable()
    {
        // Unsubscribing here means a disabled menu is no longer called.
        AdsManager.CoinsAddedEvent -= CoinsAdded;
    }

    private void CoinsAdded(int total)
    {
        MoneyCheck();
    }

    // Shows the stored money in the menu.
    public void MoneyCheck()
    {
        Debug.Log("Money: " + PlayerPrefs.GetInt(StaticVariables.sv_iprefMoney));
    }
}
