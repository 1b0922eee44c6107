/*
 * Shows Unity Ads for interstitial and rewarded placements by trying two zone ids per placement in
 * a fixed order. The OnInit methods cache whether the plugin enables Unity Ads for each placement.
 * The OnBeginLoad methods are empty, and readiness asks Advertisement.IsReady about either zone.
 * Only rewarded shows report a result, through the callback stored by OnInitRewarded.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Dordevel
{
    public class UnityNetwork : NetworkSingleton, INetworkInterstitial, INetworkRewarded
    {
        /// <summary>
        /// Zones are tried in order: if the first is ready it is shown, otherwise the second is
        /// shown if ready, otherwise nothing happens.
        /// </summary>
        private const string UnityAdsInterstitial1 = "defaultZone";
        private const string UnityAdsInterstitial2 = "video";

        private const string UnityAdsRewarded1 = "rewardedVideo";
        private const string UnityAdsRewarded2 = "rewardedVideoZone";

        bool isInterstitialEnabled;
        bool isRewardedEnabled;

        private Action<bool> onRewardAction;

        void INetworkInterstitial.OnInitInterstitial()
        {
            isInterstitialEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.UnityAds, AdPlacement.Interstitial);
        }

        void INetworkInterstitial.OnBeginLoadInterstitial()
        {
        }

        bool INetworkInterstitial.IsInterstitialReady()
        {
            return isInterstitialEnabled
            && (Advertisement.IsReady(UnityAdsInterstitial1) || Advertisement.IsReady(UnityAdsInterstitial2));
        }

        /// <summary>
        /// Interstitials are shown without ShowOptions, so their outcome goes to no callback.
        /// </summary>
        void INetworkInterstitial.ShowInterstitial()
        {
            if (!isInterstitialEnabled)
            {
                return;
            }

            if (Advertisement.IsReady(UnityAdsInterstitial1))
            {
                Advertisement.Show(UnityAdsInterstitial1);
                return;
            }
            if (Advertisement.IsReady(UnityAdsInterstitial2))
            {
                Advertisement.Show(UnityAdsInterstitial2);
                return;
            }
        }

        bool INetworkInterstitial.IsInterstitialEnabled()
        {
            return isInterstitialEnabled;
        }

        void INetworkRewarded.OnInitRewarded(Action<bool> onComplete)
        {
            onRewardAction = onComplete;
            isRewardedEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.UnityAds, AdPlacement.Rewarded);
        }

        void INetworkRewarded.OnBeginLoadRewarded()
        {
        }

        bool INetworkRewarded.IsRewardedReady()
        {
            return isRewardedEnabled
            && (Advertisement.IsReady(UnityAdsRewarded1) || Advertisement.IsReady(UnityAdsRewarded2));
        }

        /// <summary>
        /// Returns silently when the placement is disabled or neither rewarded zone is ready, and
        /// onRewardAction is not called in that case.
        /// </summary>
        void INetworkRewarded.ShowRewarded()
        {
            if (!isRewardedEnabled)
            {
                return;
            }

            if (Advertisement.IsReady(UnityAdsRewarded1))
            {
                TryShowUnityAds(UnityAdsRewarded1);
                return;
            }
            if (Advertisement.IsReady(UnityAdsRewarded2))
            {
                TryShowUnityAds(UnityAdsRewarded2);
                return;
            }
        }

        bool INetworkRewarded.IsRewardedEnabled()
        {
            return isRewardedEnabled;
        }

        /// <summary>
        /// Shows the zone with a result callback. onRewardAction gets true only for
        /// ShowResult.Finished, so a skipped or failed ad reports false. OnInitRewarded must have
        /// run first, or onRewardAction is still null when the callback fires.
        /// </summary>
        void TryShowUnityAds(string zoneId)
        {
            var opt = new ShowOptions { resultCallback = OnResult };
            Advertisement.Show(zoneId, opt);
            void OnResult(ShowResult result)
            {
                onRewardAction.Invoke(result == ShowResult.Finished);
            }
        }
    }
}
