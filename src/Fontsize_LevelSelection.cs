using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the world name text of the level-selection scene; each load of that scene sets Instance.
/// </summary>
public class Fontsize_LevelSelection : MonoBehaviour
{
    public static Fontsize_LevelSelection Instance = null;

    public Text m_txtNameWorld;

    void Awake()
    {
        Instance = this;
    }
}
