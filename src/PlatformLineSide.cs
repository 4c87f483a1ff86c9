/// <summary>
/// Two-value enum with the default numbering, so Left is 0 and Right is 1.
/// </summary>
public enum PlatformLineSide
{
    Left,
    Right
}
