using UnityEngine;

public class MoreGamesPopupHandler : MonoBehaviour
{
    public static MoreGamesPopupHandler Instance;

    // Set when the player leaves for the store to install the promoted game; AdsManager checks the
    // install when the player returns.
    public static bool isInstallingMoreGames;

    public GameObject MoreGameButton;

    void Awake()
    {
        Instance = this;
    }

    // The more-games button's click.
    public void MoreGameButtonClick()
    {
        Application.OpenURL("market://details?id=" + AdsManager.Instance.currentPackageMoreGame);
        isInstallingMoreGames = true;
    }
}
