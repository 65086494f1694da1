/*
 * Pause screen. Enabling it shows a cover and the cross-promotion icons, and each of its three
 * buttons hides the icons again after acting. Resume sets the game state to Playing, Replay
 * restarts the current level, and Home loads the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuPause : MonoBehaviour
{
    public Button   m_pBtnResume;
    public Button   m_pBtnReplay;
    public Button   m_pBtnHome;
    public Image    m_pImgCover;

    private void Start()
    {
        m_pBtnResume.onClick.AddListener(() => { OnButtonClick(m_pBtnResume); });
        m_pBtnReplay.onClick.AddListener(() => { OnButtonClick(m_pBtnReplay); });
        m_pBtnHome.onClick.AddListener(() => { OnButtonClick(m_pBtnHome); });
    }

    private void OnEnable()
    {
        m_pImgCover.gameObject.SetActive(true);
        // OnDisable hides only the cover; each button handler hides these icons.
        DHCrossPromotionManager.Instance.ShowIconButtons(true);
    }

    private void OnDisable()
    {
        m_pImgCover.gameObject.SetActive(false);
    }

    void OnButtonClick(Button pButton)
    {
        if (pButton == m_pBtnResume)
        {
            TheMusicAndSoundManager.s_TheSoundManager.SoundButtonClick();

            Debug.Log("Resume game!");
            // Resuming sets the game state directly rather than toggling it.
            GamePlayManager.Instance.SetGameState(GameState.Playing);
            DHCrossPromotionManager.Instance.ShowIconButtons(false);
        }
        else if (pButton == m_pBtnReplay)
        {
            TheMusicAndSoundManager.s_TheSoundManager.SoundButtonClick();

            Debug.Log("Reset game!");
            // Sets the reset flag before ResetGame so the restart runs with it. The replay is then
            // reported with the level, and with the world number too outside Classic mode.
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
            DHCrossPromotionManager.Instance.ShowIconButtons(false);
        }
        else if (pButton == m_pBtnHome)
        {
            TheMusicAndSoundManager.s_TheSoundManager.SoundButtonClick();

            Debug.Log("Back to home!");

            // Only in Classic mode is the player reset before leaving for the menu.
            if (Player.Instance.m_eCurrentMode == GameMode.Classic)
            {
                Player.Instance.ResetForClassic();
            }

            SceneNavigationManager.Instance.LoadScene(GameScene.Menu);
            DHCrossPromotionManager.Instance.ShowIconButtons(false);
        }
    }

    private void Update()
    {
    }
}
