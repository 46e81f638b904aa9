// Stand-in for the phone's native library: no phone here. Dialogs and toasts are printed; the
// player's answer reaches the AdsManager object as the library's message AlertCallback ("yes" or
// "no") or, for the dialog with a text field, PromoCallback (the typed text).
using System.Collections.Generic;
using UnityEngine;

public class CaltaVoLibHandler : MonoBehaviour
{
    public static CaltaVoLibHandler Instance;

    private readonly HashSet<string> installedPackages = new HashSet<string>();

    void Awake()
    {
        Instance = this;
    }

    public void ShowAlert(string title, string msg, string yesButtonName, string noButtonName, bool withEditText)
    {
        Debug.Log("Alert [" + title + "] " + msg + " [" + yesButtonName + "] [" + noButtonName + "]"
            + (withEditText ? ": answer AdsManager PromoCallback <text>" : ": answer AdsManager AlertCallback yes|no"));
    }

    public void ShowToast(string msg)
    {
        Debug.Log("Toast: " + msg);
    }

    public bool IsGameInstalled(string packageName)
    {
        return installedPackages.Contains(packageName);
    }

    // Stands for the player installing a game from the store.
    public void Install(string packageName)
    {
        installedPackages.Add(packageName);
        Debug.Log("Installed " + packageName);
    }
}
