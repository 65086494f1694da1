/// <summary>
/// How a group moves; Rolling, the first member, is the default value.
/// </summary>
public enum ZumaGroupStatus
{
    Rolling,
    RollBack,
    Stopped
}
