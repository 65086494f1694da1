/// <summary>
/// Holds one value, Default, which is also the enum's default.
/// </summary>
public enum CheckCollectType
{
    Default
}
