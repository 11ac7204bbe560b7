// Stand-in for the Unity Ads SDK (rewarded video): once initialised with a game id, an ad is ready
// on a later frame while the device is online; a show reports its result on a later frame.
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
        /// <summary>Test hook: the result the next show reports (then back to Finished).</summary>
        public static ShowResult NextShowResult = ShowResult.Finished;

        private static bool ready = false;

        public static bool isInitialized { get; private set; } = false;

        /// <summary>An empty game id is refused by the SDK, so no ad ever gets ready.</summary>
        public static void Initialize(string gameId)
        {
            isInitialized = true;
            bool valid = !string.IsNullOrEmpty(gameId);
            Host.Later(() => ready = valid);
        }

        public static bool IsReady()
        {
            return isInitialized && ready && Application.internetReachability != NetworkReachability.NotReachable;
        }

        /// <summary>
        /// Reports NextShowResult on the next frame (Failed when no ad was ready); the next ad is
        /// ready on the frame after.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = IsReady() ? NextShowResult : ShowResult.Failed;
            NextShowResult = ShowResult.Finished;
            bool wasReady = ready;
            ready = false;
            Host.Later(() =>
            {
                showOptions.resultCallback?.Invoke(result);
                Host.Later(() => ready = wasReady);
            });
        }
    }
}
