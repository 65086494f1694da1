using UnityEngine;

public class TheGameModes
{
    // 0 Classic, 1 Arcade.
    public static int s_iGameMode = (int)GameMode.Classic;
    // 1-based, set by LevelButton.
    public static int global_iIndexOfWorld = 1;
    public static int global_iIndexOfLevel = 1;

    /// <summary>
    /// The last level of a world stays the current one.
    /// </summary>
    public static void SetNextLevel()
    {
        global_iIndexOfLevel = Mathf.Min(global_iIndexOfLevel + 1, GameConfig.Instance.m_nMaxLevelOfWorld);
    }
}
