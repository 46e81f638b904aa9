// Stand-in for the analytics service: no analytics here, events are printed.
using UnityEngine;

public static class CrashlyticsHandler
{
    public static void TrackPurchaseEvent(string productId)
    {
        Debug.Log("Analytics: purchase " + productId);
    }

    public static void TrackEvent(ReachedPage page, int levelNum)
    {
        Debug.Log("Analytics: page " + page + " level " + levelNum);
    }
}
