/*
 * Loads the settings XML from settingsUrl into public fields, then picks a game to promote.
 * LoadBaseXMLData and SaveMoreGameDetails are coroutines run through StartCoroutine. The first
 * fetches and parses the document and, only on success, starts the second. The second needs
 * moreGamesPopupBundleIdsValues and the picture URLs already filled. Packages already rewarded are
 * kept in PlayerPrefs under DOWNLOADED_GAMES, joined by '#'.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

// Reads the game's settings XML: the rate and share pop-ups, the promo code, the promoted games and
// the ads.
public class ReadXML : MonoBehaviour
{
    // Where the settings XML is read from.
    public string settingsUrl;

    public string rateMessage = string.Empty;
    public int rateBonus;
    public List<int> rateLevels = new List<int>();
    public string shareMessage = string.Empty;
    public int shareBonus;
    public List<int> shareLevels = new List<int>();
    public string promoSuccessCode = string.Empty;

    // A package, or a publisher name to search for.
    public string moreGamesPackage = string.Empty;

    // The promoted packages and the coins for installing each.
    public Dictionary<string, int> moreGamesPopupBundleIdsValues = new Dictionary<string, int>();
    private Dictionary<string, string> moreGamesPictureUrls = new Dictionary<string, string>();
    public string currentPackageMoreGame = string.Empty;
    public Texture2D moreGamesPopupTexture;

    // The PlayerPrefs key of the promoted packages already rewarded.
    public const string DOWNLOADED_GAMES = "DownloadedGames";

    // The page numbers that show an ad.
    public string admobPlacementsInfo = string.Empty;
    public string otherAdsPlacementsInfo = string.Empty;
    public string mainads = string.Empty;
    public float adtoAdDelay;
    public List<VideoType> videoAdsPreference = new List<VideoType>();

    protected IEnumerator LoadBaseXMLData()
    {
        WWW www = new WWW(settingsUrl);
        yield return www;
        if (www.error != null)
        {
            Debug.LogError("Settings couldn't be loaded: " + www.error);
            yield break;
        }
        // Fields are set in document order. A missing numeric element makes its cast throw, which
        // leaves the earlier fields updated and no game chosen for promotion.
        XElement settings = XElement.Parse(www.text);
        rateMessage = (string)settings.Element("rateMessage");
        rateBonus = (int)settings.Element("rateBonus");
        rateLevels = Numbers((string)settings.Element("rateLevels"));
        shareMessage = (string)settings.Element("shareMessage");
        shareBonus = (int)settings.Element("shareBonus");
        shareLevels = Numbers((string)settings.Element("shareLevels"));
        promoSuccessCode = (string)settings.Element("promoCode");
        moreGamesPackage = (string)settings.Element("moreGames");
        // Both dictionaries are rebuilt on each load, so a reload drops games no longer listed. A
        // repeated package keeps its last values.
        moreGamesPopupBundleIdsValues = new Dictionary<string, int>();
        moreGamesPictureUrls = new Dictionary<string, string>();
        foreach (XElement game in settings.Elements("moreGame"))
        {
            moreGamesPopupBundleIdsValues[(string)game.Attribute("package")] = (int)game.Attribute("coins");
            moreGamesPictureUrls[(string)game.Attribute("package")] = new Uri(new Uri(settingsUrl), (string)game.Attribute("picture")).AbsoluteUri;
        }
        admobPlacementsInfo = (string)settings.Element("admobPlacements");
        otherAdsPlacementsInfo = (string)settings.Element("otherAdsPlacements");
        mainads = (string)settings.Element("mainads");
        adtoAdDelay = (float)settings.Element("adtoAdDelay");
        // Names are trimmed and must match VideoType exactly: "Unity, Vungle" gives [Unity,
        // Vungle], and an unknown name throws.
        videoAdsPreference = ((string)settings.Element("videoAdsPreference")).Split(',')
            .Select(name => (VideoType)Enum.Parse(typeof(VideoType), name.Trim())).ToList();
        // Started only here, after both dictionaries are filled, because the promotion is picked
        // from them.
        StartCoroutine(SaveMoreGameDetails());
    }

    private static List<int> Numbers(string list)
    {
        // "3,6,9" gives [3, 6, 9]; empty entries are dropped and a non-number throws.
        return list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
    }

    // Promotes the first game not yet rewarded: its picture is loaded and the more-games button shown.
    protected IEnumerator SaveMoreGameDetails()
    {
        string[] downloaded = PlayerPrefs.GetString(DOWNLOADED_GAMES).Split('#');
        // The first key not in the rewarded list wins. When every listed game is rewarded, the
        // promotion is cleared and no picture is fetched.
        currentPackageMoreGame = moreGamesPopupBundleIdsValues.Keys.FirstOrDefault(p => !downloaded.Contains(p)) ?? string.Empty;
        if (currentPackageMoreGame == string.Empty)
            yield break;
        WWW www = new WWW(moreGamesPictureUrls[currentPackageMoreGame]);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("More games picture couldn't be loaded: " + www.error);
            // Cleared so that no game is promoted without its picture; the button is not shown.
            currentPackageMoreGame = string.Empty;
            yield break;
        }
        moreGamesPopupTexture = www.texture;
        // Needs MoreGamesPopupHandler's Awake to have set Instance, and its MoreGameButton
        // assigned.
        MoreGamesPopupHandler.Instance.MoreGameButton.SetActive(true);
    }
}
