// Stand-in for Unity Ads (UnityEngine.Advertisements): every placement is ready once initialized; Show prints the ad and reports ShowResult.Finished.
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
        static string gameId;

        public static void Initialize(string id) { gameId = id; }

        public static bool IsReady(string placementId) { return gameId != null && !string.IsNullOrEmpty(placementId); }

        // The video "plays" at once: the callback runs before this returns.
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            if (result == ShowResult.Finished)
            {
                Console.WriteLine("[Ad] Unity Ads video shown, placement " + placementId);
                // As on a phone, the app is paused while the ad is in front and resumed before the callback.
                Engine.SendToAll("OnApplicationPause", true);
                Engine.SendToAll("OnApplicationPause", false);
            }
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
