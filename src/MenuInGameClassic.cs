/*
 * Classic-mode in-game overlay. It has the same pause toggle as MenuInGame and copies the best
 * score, score and level from Player into text every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuInGameClassic : MonoBehaviour
{
    public Button   m_pBtnPause;
    public Text     m_pTextPlayerBestScore;
    public Text     m_pTextPlayerScore;
    public Text     m_pTextLevel;

	private void Start()
	{
		m_pBtnPause.onClick.AddListener(() => { OnButtonClick(m_pBtnPause); });
	}

    private void OnEnable()
    {
        
    }

    void OnButtonClick(Button pButton)
    {
        if (pButton == m_pBtnPause)
        {
            GameState eState = GamePlayManager.Instance.m_eGameState;

            // Pause goes back to Playing; any other state becomes Pause.
            if (eState == GameState.Pause)
                eState = GameState.Playing;
            else
                eState = GameState.Pause;

            GamePlayManager.Instance.SetGameState(eState);
        }
    }

    private void Update()
    {
        // The text is refreshed every frame rather than on change, so it follows any update to
        // Player without events.
        m_pTextPlayerBestScore.text = Player.Instance.m_nBestScore.ToString();
        m_pTextPlayerScore.text     = Player.Instance.m_nScore.ToString();
        m_pTextLevel.text           = Player.Instance.m_nCurrentLevel.ToString();
    }
}
