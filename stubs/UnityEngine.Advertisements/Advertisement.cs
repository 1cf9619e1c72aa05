// Stand-in for the Unity Ads service (not rebuilt): once initialized an ad is ready, and showing
// it answers "not watched" (Skipped) unless a test's own call sets the result.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        internal static bool initialized;
        internal static ShowResult result = ShowResult.Skipped;

        public static void Initialize(string gameId) { initialized = true; }

        public static bool IsReady(string placementId) { return initialized; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (showOptions.resultCallback != null) showOptions.resultCallback(result);
        }
    }
}
