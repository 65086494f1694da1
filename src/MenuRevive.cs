/*
 * Drives a revive prompt: Start routes both buttons to one handler, which shows a rewarded ad or
 * declines revival, while the cover image follows the component's enabled state.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuRevive : MonoBehaviour
{
    public Button m_pBtnWatch;
    public Button m_pBtnNo;
    public Image m_pImgCover;

    private void Start()
    {
        m_pBtnWatch.onClick.AddListener(
            () =>
            {
                OnButtonClick(m_pBtnWatch);
            });

        m_pBtnNo.onClick.AddListener(
            () =>
            {
                OnButtonClick(m_pBtnNo);
            });
    }

    private void OnEnable()
    {
        // Cover shows while this menu is enabled.
        m_pImgCover.gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        m_pImgCover.gameObject.SetActive(false);
    }

    private void OnButtonClick(Button pButton)
    {
        // Picks the action by comparing button references; any other button does nothing.
        if (pButton == m_pBtnWatch)
        {
            UnityRewardVideoManager.Instance.ShowRewardedAd();
        }
        else if(pButton == m_pBtnNo)
        {
            GamePlayManager.Instance.NotRevive();
        }
    }
}
