/*
 * Lose screen. Enabling it shows a cover image and requests the lose interstitial, and disabling
 * it hides the cover. Replay flags the level for reset and restarts it, while Home loads the menu
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuLose : MonoBehaviour
{
    public Button   m_pBtnReplay;
    public Button   m_pBtnHome;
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
            // Sets the reset flag before ResetGame so the restart runs with it. Unlike the Classic
            // win screen, the player is not reset to Classic here. The replay is reported with the
            // level, and with the world number too outside Classic mode.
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
            // Goes home without resetting the player.
            SceneNavigationManager.Instance.LoadScene(GameScene.Menu);
        }
    }

    private void Update()
    {
    }
}
