// Plays Unity's part: builds the scene, then runs the player's lines from standard input, one frame
// after each line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Main reads standard input until it ends and hands each line to Run. BuildScene is public so the
/// tests build the same scene without Main.
/// </summary>
public static class Host
{
    public static int Main()
    {
        BuildScene();
        int failed = 0;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Run(line))
                failed++;
        }
        // Exit code 0 only when no line failed; a failed line does not stop the lines after it.
        return failed == 0 ? 0 : 1;
    }

    public static void BuildScene()
    {
        // Set before any Add, so they are in place when each component's Awake and OnEnable run
        // inside AddComponent.
        Application.bundleIdentifier = "com.example.busdriver";
        Application.productName = "Bus Driver";
        Add<CaltaVoLibHandler>();
        Add<FacebookHandler>();
        Add<UnityVideoHandler>();
        Add<IronSourceHandler>();
        Add<VungleAdsHandler>();
        Add<AdsManager>().settingsUrl = new Uri(Path.Combine(AppContext.BaseDirectory, "Settings.xml")).AbsoluteUri;
        Add<AchievementHandler>();
        NativePopUp popUp = Add<NativePopUp>();
        popUp.GameName = Application.productName;
        popUp.MarketLink = "market://details?id=" + Application.bundleIdentifier;
        Add<MenuManager>();
        ShopHandler shop = Add<ShopHandler>();
        shop.Pack1ClaimButton = Hidden("Pack1ClaimButton");
        shop.Pack2ClaimButton = Hidden("Pack2ClaimButton");
        shop.videosPerPack = 3;
        Add<GameManager>();
        Add<VehicleSelectionHandler>().videosPerBus = 3;
        Add<MoreGamesPopupHandler>().MoreGameButton = Hidden("MoreGameButton");
        // The first frames: every Start runs, then the settings and the first promotion load.
        for (int i = 0; i < 3; i++)
            PlayerLoop.RunFrame();
    }

    /// <summary>
    /// Each component gets its own object named after its type, so a line's first word such as
    /// AdsManager finds it through GameObject.Find.
    /// </summary>
    private static T Add<T>() where T : MonoBehaviour, new()
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    private static GameObject Hidden(string name)
    {
        GameObject button = new GameObject(name);
        button.SetActive(false);
        return button;
    }

    // One line: "<object> <method> [arguments...]" (an argument with spaces, or an empty one, in
    // double quotes) or "wait <seconds>". Returns false when the line failed.
    public static bool Run(string line)
    {
        // Splits on whitespace but keeps a double-quoted span whole, then strips the quotes:
        // PromoCallback "" gives PromoCallback and an empty argument.
        string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
        // Blank and # lines return before the frame step, so they cost no frame.
        if (words.Length == 0 || words[0].StartsWith("#"))
            return true;
        bool ran = true;
        try
        {
            GameObject target = GameObject.Find(words[0]);
            // Only moves the clock; the RunFrame below then wakes coroutines whose wait has
            // passed. A missing or non-numeric count throws and counts as a failure.
            if (words[0] == "wait")
                PlayerLoop.Advance(float.Parse(words[1], CultureInfo.InvariantCulture));
            else if (target == null || words.Length < 2)
                throw new MissingMemberException("No object or method: " + line);
            else
            {
                object result = target.SendMessage(words[1], words.Skip(2).ToArray<object>());
                if (result != null)
                    Console.WriteLine("=> " + result);
            }
        }
        catch (Exception e)
        {
            // Invoke wraps a method's exception in TargetInvocationException, so the inner message
            // is the one printed.
            Console.WriteLine("Failed: " + (e.InnerException ?? e).Message);
            ran = false;
        }
        // Runs even after a failure, so pending Start calls and due coroutines still move on.
        PlayerLoop.RunFrame();
        return ran;
    }
}
