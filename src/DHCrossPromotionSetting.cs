/*
 * Holds the inspector settings that DHCrossPromotion reads in its Start. ExecuteInEditMode makes
 * Awake run in the editor as well, and the first instance to wake becomes Instance.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DHCrossPromotionSetting : MonoBehaviour
{
    public static DHCrossPromotionSetting m_instance;

    public int m_nCategoryID;
    public string m_sHostURL = "http://alvilio.example/dhcrosspromotion/";
    public string m_sAPIKey = "YOUR_API_KEY";
    public bool m_bIsUseCrossPromotion = true;
    public bool m_bIsUseCached = true;
    public bool m_bIsShowInOfflineMode = true;

    public string m_sAppIDs = string.Empty;
    /// <summary>
    /// Chooses between a request by m_nCategoryID and one by m_sAppIDs.
    /// </summary>
    public bool m_bIsUseCategory = true;

    public bool m_bIsShowAppList = true;

    public static DHCrossPromotionSetting Instance
    {
        get { return DHCrossPromotionSetting.m_instance; }
    }

    void Awake()
    {
        if (DHCrossPromotionSetting.m_instance == null)
        {
            DHCrossPromotionSetting.m_instance = this;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
