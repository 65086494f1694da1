/*
 * Classic-mode end screen. Enabling it raises a cover image and requests the lose-slot
 * interstitial. Update copies the best and current scores from Player into text every frame, and
 * the two buttons restart the level or return home. Both buttons reset the player for Classic
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuClassicWin : MonoBehaviour
{
    public Button   m_pBtnReplay;
    public Button   m_pBtnHome;
    public Text     m_pTxtBestScore;
    public Text     m_pTxtPlayerScore;
    public Image    m_pImgCover;

    private void Start()
    {
        m_pBtnReplay.onClick.AddListener(() => { OnButtonClick(m_pBtnReplay); });
        m_pBtnHome.onClick.AddListener(() => { OnButtonClick(m_pBtnHome); });
    }
    
    private void OnEnable()
    {
        m_pImgCover.gameObject.SetActive(true);
        AdmobManager.Instance.ShowInterstitialAds(ShowAdsMenu.Lose);
    }

    private void OnDisable()
    {
        m_pImgCover.gameObject.SetActive(false);
    }

    void OnButtonClick(Button pButton)
    {
        if (pButton == m_pBtnReplay)
        {
            TheMusicAndSoundManager.s_TheSoundManager.SoundButtonClick();

            Debug.Log("Reset game!");
            // Resets the player before flagging the level for reset and restarting, so the restart
            // begins from Classic state. The replay is then reported with the current level, and
            // with the world number too outside Classic mode.
            Player.Instance.ResetForClassic();
            LevelManager.Instance.m_bResetThisLevel = true;
            GamePlayManager.Instance.ResetGame();



            if (Player.Instance.m_eCurrentMode == GameMode.Classic)
            {
                GoogleAnalytics.SendEvent(AnalyticEventType.eventReplayLevel, string.Format((GameMode)Player.Instance.m_nCurrentWorld + ": Level {0}", Player.Instance.m_nCurrentLevel));
            }
            else
            {
                GoogleAnalytics.SendEvent(AnalyticEventType.eventReplayLevel, string.Format((GameMode)Player.Instance.m_nCurrentWorld + ": World {0}, Level {1}", Player.Instance.m_nCurrentWorld, Player.Instance.m_nCurrentLevel));
            }
        }
        else if (pButton == m_pBtnHome)
        {
            TheMusicAndSoundManager.s_TheSoundManager.SoundButtonClick();

            Debug.Log("Back to home!");
            Player.Instance.ResetForClassic();
            // Leaves with the player already reset for Classic.
            SceneNavigationManager.Instance.LoadScene(GameScene.Menu);
        }
    }

    private void Update()
    {
        m_pTxtBestScore.text = Player.Instance.m_nBestScore.ToString();
        m_pTxtPlayerScore.text = Player.Instance.m_nScore.ToString();
    }
}
