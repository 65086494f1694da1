/// <summary>
/// Nine game effects; None, the first member, is a new field's default value.
/// </summary>
public enum GameEffect
{
    None,
    PrepareBall,
    Freeze,
    RollBack,
    RollBackRevive,
    Slowdown,
    MoveToBlackHole,
    Bonus,
    WaitRevive
}
