/// <summary>
/// PlayerControl marks a new ball Ready and a shot ball Fired.
/// </summary>
public enum BallStatus
{
    Ready,
    Fired,
    InList
}
