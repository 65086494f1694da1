/// <summary>
/// A struct: GamePlayManager reads a group from its list, changes it and stores it back.
/// </summary>
public struct ZumaBallGroup
{
    public int nStartIndex;
    public int nEndIndex;
    public ZumaGroupStatus eGroupStatus;
    public ZumaGroupEffect eGroupEffect;
}
