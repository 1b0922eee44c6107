/*
 * Connects Chartboost to the interstitial and rewarded interfaces. Init creates the SDK with an
 * app id and a secret looked up by token type. Loading is driven by events. The Request methods
 * run only when their placement is enabled and attach handlers to Chartboost's static events, and
 * the default location is cached from the didInitialize handler rather than right away. Failed
 * loads are retried through the plugin's LoadAgainLater. A completed rewarded video reports
 * success through the callback stored by OnInitRewarded and then caches the next video.
 */
using System;
using UnityEngine;
using ChartboostSDK;
using Dordevel.IDChecker;

namespace Dordevel
{
    public class ChartboostNetwork : NetworkSingleton, INetworkInterstitial, INetworkRewarded
    {
        bool isInterstitialEnabled;
        bool isRewardedEnabled;

        private Action<bool> onRewardAction;

        public static void Init()
        {
            Chartboost.CreateWithAppId(
                DordevelIDChecker.GetTokenByType(TokenType.Chartboost_app_id),
                DordevelIDChecker.GetTokenByType(TokenType.Chartboost_app_secret));

            Debug.Log("Chartboost begin to load...");
        }

        void INetworkInterstitial.OnInitInterstitial()
        {
            isInterstitialEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.Chartboost, AdPlacement.Interstitial);
        }

        void INetworkInterstitial.OnBeginLoadInterstitial()
        {
            RequestInterstitial();
        }

        bool INetworkInterstitial.IsInterstitialReady()
        {
            // Ready only when the placement is enabled and Chartboost holds a cached interstitial
            // for the default location. ShowInterstitial repeats this test, so otherwise it does
            // nothing.
            return isInterstitialEnabled && Chartboost.hasInterstitial(CBLocation.Default);
        }

        void INetworkInterstitial.ShowInterstitial()
        {
            if (isInterstitialEnabled && Chartboost.hasInterstitial(CBLocation.Default))
            {
                Chartboost.showInterstitial(CBLocation.Default);
            }
        }

        bool INetworkInterstitial.IsInterstitialEnabled()
        {
            return isInterstitialEnabled;
        }

        void INetworkRewarded.OnInitRewarded(Action<bool> onComplete)
        {
            onRewardAction = onComplete;
            isRewardedEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.Chartboost, AdPlacement.Rewarded);
        }

        void INetworkRewarded.OnBeginLoadRewarded()
        {
            RequestRewarded();
        }

        bool INetworkRewarded.IsRewardedReady()
        {
            return isRewardedEnabled && Chartboost.hasRewardedVideo(CBLocation.Default);
        }

        void INetworkRewarded.ShowRewarded()
        {
            if (isRewardedEnabled && Chartboost.hasRewardedVideo(CBLocation.Default))
            {
                Chartboost.showRewardedVideo(CBLocation.Default);
            }
        }

        bool INetworkRewarded.IsRewardedEnabled()
        {
            return isRewardedEnabled;
        }

        void RequestInterstitial()
        {
            if (isInterstitialEnabled)
            {
                // The cache handler only logs; readiness comes from hasInterstitial, not from a
                // flag kept in this class.
                Chartboost.didCacheInterstitial += (CBLocation loc) =>
                {
                    Debug.Log(this.GetType().Name + " interstitial loaded");
                };
                Chartboost.didFailToLoadInterstitial += (CBLocation loc, CBImpressionError err) =>
                {
                    Debug.Log(this.GetType().Name + " interstitial failed to load");
                    // The retry re-caches the same default location, and the plugin's
                    // LoadAgainLater decides when it runs.
                    DordevelLocator.getPlugin().LoadAgainLater(() => Chartboost.cacheInterstitial(CBLocation.Default));
                };
                // Caching waits for Chartboost's didInitialize event; this method never calls
                // cacheInterstitial directly.
                Chartboost.didInitialize += (obj) =>
                {
                    Chartboost.cacheInterstitial(CBLocation.Default);
                    Debug.Log(this.GetType().Name + " interstitial begin to load...");
                };
            }
        }

        void RequestRewarded()
        {
            if (isRewardedEnabled)
            {
                Chartboost.didCacheRewardedVideo += (CBLocation loc) =>
                {
                    Debug.Log(this.GetType().Name + " rewarded loaded");
                };
                Chartboost.didFailToLoadRewardedVideo += (CBLocation loc, CBImpressionError err) =>
                {
                    Debug.Log(this.GetType().Name + " rewarded failed to load");
                    DordevelLocator.getPlugin().LoadAgainLater(() => Chartboost.cacheRewardedVideo(CBLocation.Default));
                };
                // Completion reports true through onRewardAction, which OnInitRewarded must
                // already have set. It then caches the next rewarded video right away so a later
                // IsRewardedReady can succeed.
                Chartboost.didCompleteRewardedVideo += (CBLocation loc, int reward) =>
                {
                    Debug.Log(this.GetType().Name + " reward collected");
                    onRewardAction.Invoke(true);
                    Chartboost.cacheRewardedVideo(CBLocation.Default);
                };
                // Dismissal only logs: a rewarded video closed without completing never invokes
                // onRewardAction, so no false result is reported.
                Chartboost.didDismissRewardedVideo += (obj) =>
                {
                    Debug.Log(this.GetType().Name + " dismiss reward");
                };
                Chartboost.didInitialize += (res) =>
                {
                    Chartboost.cacheRewardedVideo(CBLocation.Default);
                    Debug.Log(this.GetType().Name + " rewarded begin to load...");
                };
            }
        }
    }
}
