// Plain stand-in for the ad SDK's Unity API (AnyThinkAds.Api): no ad network is reached. Loads are
// answered on the next frame, a rewarded video plays to its close at once, and every step prints
// one line. ANYTHINK_USER_LOCATION=EU puts the user in the EU (default: outside).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AnyThinkAds.Api
{
    /// <summary>
    /// The SDK's rewarded-video listener also declares failure and click callbacks. This one has
    /// only the five that a load and a full play reach, and no load or play ever fails here.
    /// </summary>
    public interface ATRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string placementId);

        void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo);

        void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo);

        void onReward(string placementId, ATCallbackInfo callbackInfo);

        void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo);
    }

    public interface ATBannerAdListener
    {
        void onAdLoad(string placementId);
    }

    public interface ATGetUserLocationListener
    {
        void didGetUserLocation(int location);
    }

    public class ATCallbackInfo
    {
    }

    public class ATSize
    {
        public int width;
        public int height;

        public ATSize(int width, int height, bool adaptive)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class ATBannerAdLoadingExtra
    {
        public const string kATBannerAdLoadingExtraBannerAdSizeStruct = "banner_size";
        public const string kATBannerAdLoadingExtraInlineAdaptiveWidth = "inline_adaptive_width";
        public const string kATBannerAdLoadingExtraInlineAdaptiveOrientation = "inline_adaptive_orientation";
        public const string kATBannerAdLoadingExtraInlineAdaptiveOrientationCurrent = "current";
        public const string kATBannerAdShowingPisitionBottom = "bottom";
    }

    public class ATSDKAPI
    {
        public const int kATUserLocationInEU = 1;
        public const int UNKNOWN = 2;
        internal static int gdprLevel = UNKNOWN;

        public static void setLogDebug(bool debug) => Debug.Log("ad SDK: debug log " + debug);

        public static void initSDK(string appId, string appKey) => Debug.Log($"ad SDK: init appId={appId} appKey={appKey}");

        public static void getUserLocation(ATGetUserLocationListener listener) =>
            listener.didGetUserLocation(Environment.GetEnvironmentVariable("ANYTHINK_USER_LOCATION") == "EU" ? kATUserLocationInEU : 0);

        public static int getGDPRLevel() => gdprLevel;

        /// <summary>
        /// The user answers the consent page, so the level is no longer unknown.
        /// </summary>
        public static void showGDPRAuth()
        {
            Debug.Log("ad SDK: GDPR consent page shown");
            gdprLevel = 0;
        }
    }

    public class ATRewardedVideo
    {
        readonly HashSet<string> ready = new HashSet<string>();
        ATRewardedVideoListener listener;

        public static ATRewardedVideo Instance { get; internal set; } = new ATRewardedVideo();

        public void setListener(ATRewardedVideoListener listener) => this.listener = listener;

        public bool hasAdReady(string placementId) => ready.Contains(placementId);

        public void loadVideoAd(string placementId, Dictionary<string, string> extra)
        {
            Debug.Log("ad SDK: loading rewarded video " + placementId);
            Host.Later(() =>
            {
                ready.Add(placementId);
                listener.onRewardedVideoAdLoaded(placementId);
            });
        }

        /// <summary>
        /// Plays a ready ad to its end, rewards and closes it; the ad is used up.
        /// </summary>
        public void showAd(string placementId)
        {
            if (!ready.Remove(placementId))
            {
                Debug.Log("ad SDK: no rewarded video ready for " + placementId);
                return;
            }

            Debug.Log("ad SDK: playing rewarded video " + placementId);
            var info = new ATCallbackInfo();
            listener.onRewardedVideoAdPlayStart(placementId, info);
            listener.onRewardedVideoAdPlayEnd(placementId, info);
            listener.onReward(placementId, info);
            listener.onRewardedVideoAdPlayClosed(placementId, true, info);
        }
    }

    public class ATBannerAd
    {
        ATBannerAdListener listener;

        public static ATBannerAd Instance { get; internal set; } = new ATBannerAd();

        public void setListener(ATBannerAdListener listener) => this.listener = listener;

        public void loadBannerAd(string placementId, Dictionary<string, object> extra)
        {
            var size = (ATSize)extra[ATBannerAdLoadingExtra.kATBannerAdLoadingExtraBannerAdSizeStruct];
            Debug.Log($"ad SDK: loading banner {placementId} {size.width}x{size.height}");
            Host.Later(() => listener.onAdLoad(placementId));
        }

        /// <summary>
        /// Only prints a line: no banner is drawn, unlike the SDK, which shows the ad at the given
        /// position.
        /// </summary>
        public void showBannerAd(string placementId, string position) =>
            Debug.Log($"ad SDK: banner {placementId} shown at the {position}");
    }
}
