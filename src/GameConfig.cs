using UnityEngine;

/// <summary>
/// Tunables. Created once in the Menu scene and kept across scene loads; any later copy destroys
/// itself in Awake.
/// </summary>
public class GameConfig : MonoBehaviour
{
    public float m_fSkillSurvivalTime = 10f;
    public float m_fSkillGenTime = 8f;
    public int m_nMaxLevelOfWorld = 45;
    // The last row index of the classic level data.
    public int m_nMaxLevelOfWorld_Classic = 44;
    // Equal to the ball prefab's collider diameter.
    public float m_fBallDiameter = 0.7f;
    public int m_nBonusScore = 100;
    public int m_nSpecialBallScore = 200;
    public int m_nNormalBallScore = 100;
    // Percent of the path filled fast at the start.
    public float m_fPrepareByPathLengthPercent = 40f;

    private static GameConfig m_instance = null;
    public static GameConfig Instance
    {
        get { return m_instance; }
    }

    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (m_instance != this)
        {
            Destroy(gameObject);
        }
    }
}
