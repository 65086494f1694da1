/// <summary>
/// Three player outcomes; Playing, the first member, is the default value.
/// </summary>
public enum PlayerStatus
{
    Playing,
    Win,
    Lose
}
