/*
 * Win screen. When enabled, it shows a cover and requests the win interstitial, and it copies the
 * best and current scores into text every frame. It offers Continue to the next level, Replay of
 * the same level, or a return to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuWin : MonoBehaviour
{
    public Button   m_pBtnContinue;
    public Button   m_pBtnReplay;
    public Button   m_pBtnHome;
    public Text     m_pTxtBestScore;
    public Text     m_pTxtPlayerScore;
    public Image    m_pImgCover;

    private void Start()
    {
        m_pBtnContinue.onClick.AddListener(() => { OnButtonClick(m_pBtnContinue); });
        m_pBtnReplay.onClick.AddListener(() => { OnButtonClick(m_pBtnReplay); });
        m_pBtnHome.onClick.AddListener(() => { OnButtonClick(m_pBtnHome); });
    }

    private void OnEnable()
    {
        m_pImgCover.gameObject.SetActive(true);
        AdmobManager.Instance.ShowInterstitialAds(ShowAdsMenu.Win);
    }

    private void OnDisable()
    {
        m_pImgCover.gameObject.SetActive(false);
    }

    void OnButtonClick(Button pButton)
    {
        if (pButton == m_pBtnContinue)
        {
            TheMusicAndSoundManager.s_TheSoundManager.SoundButtonClick();

            Debug.Log("Continue next level!");
            // Moves on through GamePlayManager. Unlike Replay, it sets no reset flag and sends no
            // analytics event.
            GamePlayManager.Instance.GotoNextLevel();
        }
        else if (pButton == m_pBtnReplay)
        {
            TheMusicAndSoundManager.s_TheSoundManager.SoundButtonClick();

            Debug.Log("Reset game!");
            // The reset flag is set before ResetGame so the restart replays this level. The event
            // carries the level, and the world number too outside Classic mode.
            LevelManager.Instance.m_bResetThisLevel = true;
            GamePlayManager.Instance.ResetGame();

            if (Player.Instance.m_eCurrentMode == GameMode.Classic)
            {
                GoogleAnalytics.SendEvent(AnalyticEventType.eventReplayLevel, string.Format((GameMode)Player.Instance.m_nCurrentWorld + ": Level {0}", Player.Instance.m_nCurrentLevel));
            } else
            {
                GoogleAnalytics.SendEvent(AnalyticEventType.eventReplayLevel, string.Format((GameMode)Player.Instance.m_nCurrentWorld + ": World {0}, Level {1}", Player.Instance.m_nCurrentWorld, Player.Instance.m_nCurrentLevel));
            }
        }
        else if (pButton == m_pBtnHome)
        {
            TheMusicAndSoundManager.s_TheSoundManager.SoundButtonClick();

            Debug.Log("Back to home!");
            // Loads the menu without resetting the player, unlike the Classic win screen.
            SceneNavigationManager.Instance.LoadScene(GameScene.Menu);
        }
    }

    private void Update()
    {
        // Refreshed every frame while the screen is active, so the scores follow Player without
        // events.
        m_pTxtBestScore.text    = Player.Instance.m_nBestScore.ToString();
        m_pTxtPlayerScore.text  = Player.Instance.m_nScore.ToString();
    }
}
