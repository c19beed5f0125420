// Stand-in for the two ad services: Unity Ads (UnityEngine.Advertisements) and the AppAdvisory ads
// package (AdsManager, Singleton<T>, RateUsManager). No ad is shown: whether an ad is ready and
// how a rewarded video ends are host settings (default: ready, watched to the end); each show is
// logged; an interstitial closes at once.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Host: whether an ad is ready, and how the next one ends.</summary>
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady() { return ready; }
        public static bool IsReady(string placementId) { return ready; }
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ads: show " + placementId + " (" + (ready ? result : ShowResult.Failed) + ")");
            if (options != null && options.resultCallback != null) options.resultCallback(ready ? result : ShowResult.Failed);
        }
    }
}

/// <summary>The one object of a kind: found or made on first use, and kept across scenes.</summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T self;
    public static T instance
    {
        get
        {
            if (self == null)
            {
                self = UnityEngine.Object.FindObjectOfType<T>();
                if (self == null) self = new GameObject(typeof(T).Name).AddComponent<T>();
                DontDestroyOnLoad(self.gameObject);
            }
            return self;
        }
    }
}

namespace AppAdvisory.Ads
{
    public class AdsManager : Singleton<AdsManager>
    {
        /// <summary>Host: whether ads are ready, and whether a rewarded video is watched to the end.</summary>
        public static bool ready = true;
        public static bool rewardedWatched = true;
        public static event Action OnVideoInterstitialClosed;

        public bool IsReadyVideoAds() { return ready; }
        public bool IsReadyRewardedVideo() { return ready; }

        public void ShowVideoAds()
        {
            Debug.Log("Ads: video interstitial" + (ready ? "" : " (not ready)"));
            if (OnVideoInterstitialClosed != null) OnVideoInterstitialClosed();
        }

        public void ShowRewardedVideo(Action<bool> success)
        {
            bool watched = ready && rewardedWatched;
            Debug.Log("Ads: rewarded video " + (watched ? "watched" : "not watched"));
            if (success != null) success(watched);
        }

        public void ShowBanner() { Debug.Log("Ads: banner shown"); }
        public void HideBanner() { Debug.Log("Ads: banner hidden"); }
    }
}

namespace AppAdvisory.VSRATE
{
    public class RateUsManager : MonoBehaviour
    {
        static RateUsManager me;
        public static RateUsManager self
        {
            get
            {
                if (me == null)
                {
                    me = FindObjectOfType<RateUsManager>();
                    if (me == null) me = new GameObject("RateUsManager").AddComponent<RateUsManager>();
                }
                return me;
            }
        }
        public void RateFadeIn() { Debug.Log("RateUs: asks for a rating"); }
    }
}
