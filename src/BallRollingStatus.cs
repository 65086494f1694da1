/// <summary>
/// Three states for a ball's rolling: forward, back or stopped.
/// </summary>
public enum BallRollingStatus
{
    Rolling,
    RollBack,
    Stop
}
