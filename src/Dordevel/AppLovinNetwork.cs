/*
 * Adapts the AppLovin SDK to the interstitial and rewarded interfaces of the ad plugin. The static
 * Init starts the SDK and sets its Unity listener. For each placement, OnInit... must run before
 * OnBeginLoad...: OnInit caches whether the plugin enables AppLovin for that placement, and
 * OnBeginLoad preloads only when that cached flag is true. Readiness and Show both test the flag
 * and the SDK's own preload check, so Show does nothing when no ad is loaded.
 */
using System;
using UnityEngine;
using Dordevel.IDChecker;

namespace Dordevel
{
    public class AppLovinNetwork : NetworkSingleton, INetworkInterstitial, INetworkRewarded
    {
        /// <summary>
        /// Cached from the plugin in OnInitInterstitial and false until then, so loading, readiness
        /// and showing all do nothing before init.
        /// </summary>
        bool isInterstitialEnabled;
        bool isRewardedEnabled;

        private Action<bool> onRewardAction;

        public static void Init()
        {
            Debug.Log("AppLovin begin to load...");
            AppLovin.InitializeSdk();
            AppLovin.SetUnityAdListener("UnityDordevelSDKPlugin");
        }

        void INetworkInterstitial.OnInitInterstitial()
        {
            isInterstitialEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.Applovin, AdPlacement.Interstitial);
        }

        void INetworkInterstitial.OnBeginLoadInterstitial()
        {
            RequestInterstitial();
        }

        bool INetworkInterstitial.IsInterstitialReady()
        {
            return isInterstitialEnabled && AppLovin.HasPreloadedInterstitial();
        }

        void INetworkInterstitial.ShowInterstitial()
        {
            if (isInterstitialEnabled && AppLovin.HasPreloadedInterstitial())
            {
                AppLovin.ShowInterstitial();
            }
        }

        bool INetworkInterstitial.IsInterstitialEnabled()
        {
            return isInterstitialEnabled;
        }

        void INetworkRewarded.OnInitRewarded(Action<bool> onComplete)
        {
            onRewardAction = onComplete;

            isRewardedEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.Applovin, AdPlacement.Rewarded);
        }

        void INetworkRewarded.OnBeginLoadRewarded()
        {
            RequestRewarded();
        }

        bool INetworkRewarded.IsRewardedReady()
        {
            // Rewarded readiness uses the SDK's incentivized-interstitial check, the counterpart
            // of LoadRewardedInterstitial in RequestRewarded.
            return isRewardedEnabled && AppLovin.IsIncentInterstitialReady();
        }

        void INetworkRewarded.ShowRewarded()
        {
            if (isRewardedEnabled && AppLovin.IsIncentInterstitialReady())
            {
                AppLovin.ShowRewardedInterstitial();
            }
        }

        bool INetworkRewarded.IsRewardedEnabled()
        {
            return isRewardedEnabled;
        }

        void RequestInterstitial()
        {
            // Guarded by the cached flag, so a network that the plugin does not enable for this
            // placement never starts a preload.
            if (isInterstitialEnabled)
            {
                AppLovin.PreloadInterstitial();
                Debug.Log(this.GetType().Name + " interstitial begin to load...");
            }
        }

        void RequestRewarded()
        {
            if (isRewardedEnabled)
            {
                AppLovin.LoadRewardedInterstitial();
                Debug.Log("AppLovin rewarded begin to load...");
            }
        }
    }
}
