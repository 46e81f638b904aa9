// Stand-in for the Vungle ad network: no ads here, what it would show is printed. A rewarded video
// plays through when the network has an ad, else the next network in the preference is tried.
using UnityEngine;

public class VungleAdsHandler : MonoBehaviour
{
    public static VungleAdsHandler Instance;

    public bool hasAd = true;

    void Awake()
    {
        Instance = this;
    }

    public void ShowRewardAd()
    {
        Debug.Log(hasAd ? "Vungle: rewarded video played" : "Vungle: no rewarded video");
        if (hasAd) AdsManager.Instance.VideoRewardSuccess(); else AdsManager.Instance.ShowPreferenceVideo();
    }
}
