// Stand-in for Stan's Assets billing (SA_Singleton, UM_InAppPurchaseManager): nothing is ever paid for.
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> where T : new()
{
    private static T m_instance;
    public static T Instance
    {
        get
        {
            if (m_instance == null) m_instance = new T();
            return m_instance;
        }
    }
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
    private static HashSet<string> m_setPurchased = new HashSet<string>();

    public void Init()
    {
        Debug.Log("UM_InAppPurchaseManager: Init");
    }

    public bool IsProductPurchased(string sId)
    {
        return m_setPurchased.Contains(sId);
    }

    public void Purchase(string sId)
    {
        Debug.Log("UM_InAppPurchaseManager: Purchase requested - " + sId);
        Debug.Log("UM_InAppPurchaseManager: Purchase refused, not paid - " + sId);
    }

    /// <summary>
    /// For tests only: the one way a product becomes bought.
    /// </summary>
    public static void MarkPurchasedForTest(string sId)
    {
        m_setPurchased.Add(sId);
    }
}
