/*
 * Holds the persistent player's score, stars, world, level, mode and status, and keeps the best
 * score in sync with UserStorage. Start registers the first instance as the shared one, destroys
 * later copies, initialises in-app purchases, resets state and keeps the object across scene
 * loads.
 */
using UnityEngine;

public class Player : MonoBehaviour {
    
    private static Player m_instance = null;
	public static Player Instance{
		get{
			return m_instance;
		}
	}

    public int m_nScore;
    public int m_nStar;
    public int m_nBestScore;

    public int m_nCurrentWorld;
    public int m_nCurrentLevel;

    public GameMode m_eCurrentMode;
    public PlayerStatus m_eStatus;
    public void LoadData()
    {
        m_nBestScore = UserStorage.Instance.m_nBestScore;
    }

    public void SaveData()
    {
    }
	
	void Start () {

        if (m_instance == null)
        {
            m_instance = this;
        }
        else
        {
            if (m_instance != this)
                Destroy(this.gameObject);
        }

        SA_Singleton<UM_InAppPurchaseManager>.Instance.Init ();
        Reset();
        ResetForClassic();
        DontDestroyOnLoad(this.gameObject);
	}
	
	void Update () {
  	}

    public void AddScore(int nScore)
    {
        // Storage is written only on a new best, e.g. best 120: adding 30 to 100 gives 130 and
        // saves, adding 10 would not.
        this.m_nScore += nScore;
        if (this.m_nScore > this.m_nBestScore)
        {
            this.m_nBestScore = this.m_nScore;
            SaveBestScore();
        }
    }

    public void SaveBestScore()
    {
        UserStorage.Instance.m_nBestScore = this.m_nBestScore;
        UserStorage.Instance.SaveData();
    }

    public void ResetForClassic() {
        m_nScore = 0;
        m_nCurrentLevel = 1;
    }

    /// <summary>
    /// Loads the stored best score last, after mode and status return to Classic and Playing.
    /// </summary>
    public void Reset()
    {
        m_nStar = 0;
        m_nCurrentWorld = 0;
        m_eCurrentMode = GameMode.Classic;
        m_eStatus = PlayerStatus.Playing;
        LoadData();
    }
}
