/// <summary>
/// Game phase; the frog and the supporter shoot only while it is Playing.
/// </summary>
public enum GameState
{
    Playing,
    Pause,
    WaitRevive,
    Lose,
    PrepareWin,
    Win
}
