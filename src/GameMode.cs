/// <summary>
/// The values match TheGameModes.s_iGameMode, which is cast to this enum.
/// </summary>
public enum GameMode
{
    Classic = 0,
    Arcade = 1
}
