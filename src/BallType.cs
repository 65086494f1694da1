/// <summary>
/// Gives each ball kind an explicit int code, zero through eleven.
/// </summary>
public enum BallType
{
    Normal = 0,
    Bomb = 1,
    FreezeAll = 2,
    SlowDown = 3,
    Thunder = 4,
    Laser = 5,    
    Arrow = 6,
    GoBack = 7,
    AimTool = 8,
    SevenColor = 9,
    Special_7Color = 10,
    Special_BoomColor = 11
}
