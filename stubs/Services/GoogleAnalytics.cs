// Stand-in for the Google Analytics plugin (GoogleAnalytics): logs each event and its label.
using UnityEngine;

public static class GoogleAnalytics
{
    public static void SendEvent(AnalyticEventType eEvent, string sLabel)
    {
        Debug.Log("Analytics: " + eEvent + " " + sLabel);
    }
}
