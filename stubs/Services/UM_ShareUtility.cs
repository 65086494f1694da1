// Stand-in for Stan's Assets sharing (UM_ShareUtility): logs the text it would share.
using UnityEngine;

public static class UM_ShareUtility
{
    public static void FacebookShare(string sText)
    {
        Debug.Log("Share (Facebook): " + sText);
    }
}
