// PlayerPrefs keys shared by the scripts. Money, shared and rated use the keys that AdsManager
// reads, so every script works on one wallet and one shared and rated mark.
public static class StaticVariables
{
    public const string sv_iprefMoney = "CoinsHave";
    public const string sv_iprefFinePaid = "FinesPaid";
    public const string sv_iprefCrashNumber = "CrashNumber";
    public const string sv_pref_isShared = "SharedAlready";
    public const string sv_pref_isRated = "RatedAlready";
}
