// Stand-in for the ironSource ad network: no ads here, what it would show is printed. A rewarded
// video plays through when the network has an ad, else the next network in the preference is tried.
using UnityEngine;

public class IronSourceHandler : MonoBehaviour
{
    public static IronSourceHandler Instance;

    public bool hasAd = true;

    void Awake()
    {
        Instance = this;
    }

    public void ShowIntersitial()
    {
        Debug.Log("ironSource: interstitial");
    }

    public void LoadInterstitial()
    {
        Debug.Log("ironSource: interstitial loaded");
    }

    public void ShowVideoAd()
    {
        Debug.Log(hasAd ? "ironSource: rewarded video played" : "ironSource: no rewarded video");
        if (hasAd) AdsManager.Instance.VideoRewardSuccess(); else AdsManager.Instance.ShowPreferenceVideo();
    }
}
