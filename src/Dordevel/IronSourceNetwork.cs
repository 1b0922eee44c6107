/*
 * Presents IronSource through the interstitial and rewarded interfaces. The static Init and the
 * load, show and request methods have empty bodies. The only state kept is the two enabled flags,
 * read from the plugin when OnInitInterstitial and OnInitRewarded run, plus the rewarded callback
 * stored there.
 */
using System;
using UnityEngine;
using com.ootii.Messages;
using Dordevel.IDChecker;

namespace Dordevel
{
    public class IronSourceNetwork : NetworkSingleton, INetworkInterstitial, INetworkRewarded
    {
        bool isInterstitialEnabled;
        bool isRewardedEnabled;

        private Action<bool> onRewardAction;

        public static void Init()
        {
        }

        void INetworkInterstitial.OnInitInterstitial()
        {
            isInterstitialEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.IronSource, AdPlacement.Interstitial);
        }

        void INetworkInterstitial.OnBeginLoadInterstitial()
        {
            RequestInterstitial();
        }

        bool INetworkInterstitial.IsInterstitialReady()
        {
            // Both readiness checks return false whatever the enabled flags say, so
            // IsInterstitialEnabled can be true while IsInterstitialReady is false.
            return false;
        }

        void INetworkInterstitial.ShowInterstitial()
        {
        }

        bool INetworkInterstitial.IsInterstitialEnabled()
        {
            return isInterstitialEnabled;
        }

        void INetworkRewarded.OnInitRewarded(Action<bool> onComplete)
        {
            onRewardAction = onComplete;
            isRewardedEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.IronSource, AdPlacement.Rewarded);
        }

        void INetworkRewarded.OnBeginLoadRewarded()
        {
            RequestRewarded();
        }

        bool INetworkRewarded.IsRewardedReady()
        {
            return false;
        }

        void INetworkRewarded.ShowRewarded()
        {
        }

        bool INetworkRewarded.IsRewardedEnabled()
        {
            return isRewardedEnabled;
        }

        void RequestInterstitial()
        {
        }

        void RequestRewarded()
        {
        }
    }
}
