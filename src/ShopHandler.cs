using UnityEngine;

public class ShopHandler : MonoBehaviour
{
    public static ShopHandler instance;

    // The pack (1 or 2) whose videos are being watched.
    public static int PackCount;

    public GameObject Pack1ClaimButton;
    public GameObject Pack2ClaimButton;
    public int videosPerPack;

    void OnEnable()
    {
        instance = this;
    }

    void Start()
    {
        // Each pack starts with its videos to watch; the counts are kept from then on.
        if (!PlayerPrefs.HasKey("Pack1"))
            PlayerPrefs.SetInt("Pack1", videosPerPack);
        if (!PlayerPrefs.HasKey("Pack2"))
            PlayerPrefs.SetInt("Pack2", videosPerPack);
    }

    // The shop's watch button of a pack.
    public void WatchPackVideo(int pack)
    {
        PackCount = pack;
        AdsManager.Instance.ShowRewardedVideo(RewardType.PackVideos);
    }

    public void Pack1ClaimCheck(bool canClaim)
    {
        Pack1ClaimButton.SetActive(canClaim);
    }

    public void Pack2ClaimCheck(bool canClaim)
    {
        Pack2ClaimButton.SetActive(canClaim);
    }

    public void PacksTextUpdate()
    {
        Debug.Log("Pack 1: " + PlayerPrefs.GetInt("Pack1") + " videos left, Pack 2: " + PlayerPrefs.GetInt("Pack2") + " videos left");
    }
}
