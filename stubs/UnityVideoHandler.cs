// Stand-in for the Unity Ads network: no ads here, what it would show is printed. A rewarded video
// plays through when the network has an ad, else the next network in the preference is tried.
using UnityEngine;

public class UnityVideoHandler : MonoBehaviour
{
    public static UnityVideoHandler Instance;

    public bool hasAd = true;

    void Awake()
    {
        Instance = this;
    }

    public void ShowSkippableAd()
    {
        Debug.Log("Unity Ads: skippable video");
    }

    public void ShowNormalVideodAd()
    {
        Debug.Log("Unity Ads: video ad");
    }

    public void ShowRewardedAd()
    {
        Debug.Log(hasAd ? "Unity Ads: rewarded video played" : "Unity Ads: no rewarded video");
        if (hasAd) AdsManager.Instance.VideoRewardSuccess(); else AdsManager.Instance.ShowPreferenceVideo();
    }
}
