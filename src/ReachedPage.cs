// The pages passed to AdsManager.SetStatus. The number of a page is what ad placements list.
public enum ReachedPage
{
    Menu,
    InGame
}
