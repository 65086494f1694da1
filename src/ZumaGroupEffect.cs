/// <summary>
/// Group effect; Normal, the first member, is the default value.
/// </summary>
public enum ZumaGroupEffect
{
    Normal,
    RollBack
}
