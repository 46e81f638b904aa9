// The ad networks named in the settings' video preference.
public enum VideoType
{
    Unity,
    Admob,
    Vungle
}
