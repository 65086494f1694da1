// Stand-in for Unity Ads (UnityEngine.Advertisements): a rewarded video that is ready once initialised and always finishes.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized;

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
            Debug.Log("Advertisement: Initialized " + gameId);
        }

        public static bool IsReady(string placementId = null)
        {
            return isInitialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement: Video shown - " + placementId);
            // Reports Finished at once, unlike Unity Ads, which reports after the video, maybe
            // Skipped or Failed.
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
