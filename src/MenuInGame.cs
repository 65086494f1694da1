/*
 * In-game overlay that toggles pause from its button and copies the player's score and level
 * number into text every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuInGame : MonoBehaviour
{
    public Button m_pBtnPause;
    public Text m_pTextPlayerScore;
    public Text m_pTextLevel;

    private void Start()
    {
        m_pBtnPause.onClick.AddListener(() => { OnButtonClick(m_pBtnPause); });
    }

    void OnButtonClick(Button pButton)
    {
        if (pButton == m_pBtnPause)
        {
            GameState eState = GamePlayManager.Instance.m_eGameState;

            // Only Pause returns to Playing. Every other state, including any state besides
            // Playing, is sent as Pause.
            if (eState == GameState.Pause)
                eState = GameState.Playing;
            else
                eState = GameState.Pause;

            GamePlayManager.Instance.SetGameState(eState);
        }
    }

    private void Update()
    {
        m_pTextPlayerScore.text = Player.Instance.m_nScore.ToString();
        m_pTextLevel.text = Player.Instance.m_nCurrentLevel.ToString();
    }
}
