/*
 * Wraps the ad SDK for the mini-games. Init stores the config, starts the SDK, registers this
 * object as listener for rewarded-video and banner events, and requests a banner. LoadVideo and
 * ShowVideo drive the rewarded video, and videoAdLoadState tracks whether a request is pending.
 * When a video closes, the state resets and RewardCallback runs whether or not a reward was
 * earned. A banner is shown at the bottom of the screen as soon as it loads, and the config's
 * enable flag gates readiness checks and loading.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using AnyThinkAds.Api;
using MiniGame.Diedie;

namespace MiniGame
{
    /// <summary>
    /// 仿YG的SDK 封装 各个平台实例的功能
    /// </summary>
    public class ToponApi : ATRewardedVideoListener, ATBannerAdListener
    {
        /// <summary>
        /// Set in Init, and every other method reads it, so Init must run first.
        /// </summary>
        ToponConfig _config;
        /// <summary>
        /// Starts at Fail so that the first LoadVideo call issues a request.
        /// </summary>
        private LoadState videoAdLoadState = LoadState.Fail;

        /// <summary>
        /// Caller-supplied action run from onRewardedVideoAdPlayClosed; when it is null, the close
        /// is only logged.
        /// </summary>
        public Action RewardCallback;
        
        public enum LoadState
        {
            Loading, Loaded, Fail
        }

        public void Init(ToponConfig config)
        {
            this._config = config;
            // The location query goes out before the SDK init, and its listener may open the GDPR
            // page for users in the EU.
            ATSDKAPI.setLogDebug(true);
            ATSDKAPI.getUserLocation(new GetLocationListener());
            ATSDKAPI.initSDK(config.appId, config.appKey);
            ATRewardedVideo.Instance.setListener(this);
            ATBannerAd.Instance.setListener(this);

            LoadBannerAd();
        }
        
        /// <summary>
        /// Returns false when disabled, otherwise the SDK's readiness for the reward placement; it
        /// never changes videoAdLoadState.
        /// </summary>
        public bool HasVideoAdReady()
        {
            if(_config.enable == false)
            {
                return false;
            }
            
            return ATRewardedVideo.Instance.hasAdReady(_config.rewardVideoId);
        }
        
        /// <summary>
        /// 加载激励视频
        /// </summary>
        public bool LoadVideo()
        {
            // Returns true when a request is in flight after the call, and false when ads are
            // disabled or a video is already ready. For example, a second call while Loading
            // returns true without a new request, and a call with an ad ready sets Loaded and
            // returns false.
            if (_config.enable == false)
            {
                return false;
            }
            if (videoAdLoadState == LoadState.Loading)
            {
                return true;
            }

            var hasAdReady = ATRewardedVideo.Instance.hasAdReady(_config.rewardVideoId);
            if (hasAdReady)
            {
                videoAdLoadState = LoadState.Loaded;
                return false;
            }
            
            // The extra-parameters dictionary is sent empty.
            Dictionary<string, string> localExtraWithPlaid = new Dictionary<string, string>();
            ATRewardedVideo.Instance.loadVideoAd(_config.rewardVideoId, localExtraWithPlaid);
            videoAdLoadState = LoadState.Loading;

            return true;
        }

        /// <summary>
        /// 播放激励视频
        /// </summary>
        public void ShowVideo()
        {
            // Shows without checking enable or readiness; the outcome arrives only through the
            // play callbacks.
            Debug.Log("Developer show video....");
            ATRewardedVideo.Instance.showAd(_config.rewardVideoId);
        }

        public void onRewardedVideoAdLoaded(string placementId)
        {
            //视频广告加载成功回调
            Debug.Log("Developer onRewardedVideoAdLoaded------");
            videoAdLoadState = LoadState.Loaded;
        }

        //视频加载失败回调
        public void onRewardedVideoAdLoadFail(string placementId, string code, string message)
        {
            Debug.Log("Developer onRewardedVideoAdLoadFail------:code" + code + "--message:" + message);
            // Setting Fail lets the next LoadVideo call retry.
            videoAdLoadState = LoadState.Fail;
        }

        //视频开始播放，视频播放和结束的回调接口,成功获取视频播放权利回调
        public void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardedVideoAdPlayStart------");
        }

        //视频播放结束回调
        public void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardedVideoAdPlayEnd------");
        }

        //视频播放失败回调
        public void onRewardedVideoAdPlayFail(string placementId, string code, string message)
        {
            Debug.Log("Developer onRewardedVideoAdPlayFail------code:" + code + "---message:" + message);
        }

        //视频播放关闭回调
        public void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardedVideoAdPlayClosed------isReward:" + isReward);
            
            // 展示后重新加载
            videoAdLoadState = LoadState.Fail;
            // isReward is not passed on, so RewardCallback cannot tell a skipped video from a
            // finished one.
            if (RewardCallback == null)
            {
                Debug.Log("Developer RewardCallback = null;");
            }
            RewardCallback?.Invoke();
            // 目前：播放完毕（成功失败） + 观看广告关闭  后  调用此回调 GameCtrl.RewardCallback() 
        }

        //视频播放被点击回调，当视频从被点击状态返回的时候才会有回调（视频上有下载按钮的情况下）
        public void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardVideoAdPlayClicked------");
        }

        //获取视频广告奖励的回调回调
        public void onReward(string placementId, ATCallbackInfo callbackInfo)
        {
            //此回调表示广告被激活
            Debug.Log("Developer onReward------");
        }

        // ---------- Banner ---------- //

        public void LoadBannerAd()
        {
            // With enable false no request is made, so onAdLoad never fires and no banner appears.
            if (_config.enable == false)
            {
                return;
            }

            Dictionary<string, object> localExtraDic = new Dictionary<string, object>();
            //Setting the request size of the adaptive banner ad, in this case it is the screen width and the height is 100 pixels.
            ATSize atSize = new ATSize(Screen.width, 100, true);
            localExtraDic.Add(ATBannerAdLoadingExtra.kATBannerAdLoadingExtraBannerAdSizeStruct, atSize);
            //Setting the request width of the inline adaptive ad.
            localExtraDic.Add(ATBannerAdLoadingExtra.kATBannerAdLoadingExtraInlineAdaptiveWidth, atSize.width);
            //Setting the orientation of the inline adaptive ad.
            localExtraDic.Add(ATBannerAdLoadingExtra.kATBannerAdLoadingExtraInlineAdaptiveOrientation,
                ATBannerAdLoadingExtra.kATBannerAdLoadingExtraInlineAdaptiveOrientationCurrent);
            // The banner is not shown here; onAdLoad shows it once loading succeeds.
            ATBannerAd.Instance.loadBannerAd(_config.bannerId, localExtraDic);
        }
        
        //自动刷新成功回调
        public void onAdAutoRefresh(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onAdAutoRefresh :" + placementId);
        }

        //自动刷新失败回调
        public void onAdAutoRefreshFail(string placementId, string code, string message)
        {
            Debug.Log("Developer callback onAdAutoRefreshFail : " + placementId + "--code:" + code + "--msg:" + message);
        }

        //点击回调
        public void onAdClick(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onAdClick :" + placementId);
        }

        //关闭回调
        public void onAdClose(string placementId)
        {
            Debug.Log("Developer callback onAdClose :" + placementId);
        }

        //横幅广告展示成功
        public void onAdImpress(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onAdImpress :" + placementId);
        }

        //横幅广告加载成功
        public void onAdLoad(string placementId)
        {
            // Each successful load shows the banner at the bottom, using the config's bannerId
            // rather than the placementId passed in.
            Debug.Log("Developer callback onAdLoad :" + placementId);
            //展示banner.这一步必须做，不然不会展示出广告
            ATBannerAd.Instance.showBannerAd(_config.bannerId, ATBannerAdLoadingExtra.kATBannerAdShowingPisitionBottom);
 
        }

        //横幅广告加载失败
        public void onAdLoadFail(string placementId, string code, string message)
        {
            Debug.Log("Developer callback onAdLoadFail : : " + placementId + "--code:" + code + "--msg:" + message);
        }

        //横幅广告X按钮被点击
        public void onAdCloseButtonTapped(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onAdCloseButtonTapped :" + placementId);
        }

        /// <summary>
        /// Handles the SDK's location answer. In the EU, with no GDPR level recorded, it opens the
        /// SDK's consent page; everywhere else it only logs.
        /// </summary>
        private class GetLocationListener : ATGetUserLocationListener
        {
            public void didGetUserLocation(int location)
            {
                QUtils.QLog.D("Developer callback didGetUserLocation(): " + location);
                if (location == ATSDKAPI.kATUserLocationInEU)
                {
                    //Note: Please make sure you got the user's consent before showing the Authorization Page.
                    if (ATSDKAPI.getGDPRLevel() == ATSDKAPI.UNKNOWN)
                    {
                        ATSDKAPI.showGDPRAuth();
                    }
                }
            }
        }
    }
}
