using UnityEngine;

/// <summary>
/// Kept across scene loads; any later copy destroys itself in Awake.
/// </summary>
public class UserStorage : MonoBehaviour
{
    public int m_nBestScore;

    private static UserStorage m_instance = null;
    public static UserStorage Instance
    {
        get { return m_instance; }
    }

    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
            // Loaded here, since Player.Start may run before this object's Start and copies it.
            LoadData();
        }
        else if (m_instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void LoadData()
    {
        // GetInt returns 0 for a key never saved, so a first session starts with a best score of
        // zero.
        m_nBestScore = PlayerPrefs.GetInt("m_nBestScore");
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt("m_nBestScore", m_nBestScore);
        PlayerPrefs.Save();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
