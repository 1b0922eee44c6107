/*
 * Plugs AppNext into the interstitial and rewarded interfaces, but only the enabled flags carry
 * real state, read from the plugin when OnInitInterstitial and OnInitRewarded run. Both readiness
 * checks return false whatever those flags say, and the show and request methods have empty
 * bodies. A caller that shows only after a readiness check therefore never shows anything through
 * this class.
 */
using System;
using UnityEngine;
using Dordevel.IDChecker;

namespace Dordevel
{
    public class AppNextNetwork : NetworkSingleton, INetworkInterstitial, INetworkRewarded
    {
        bool isInterstitialEnabled;
        bool isRewardedEnabled;

        private Action<bool> onRewardAction;

        void INetworkInterstitial.OnInitInterstitial()
        {
            isInterstitialEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.AppNext, AdPlacement.Interstitial);
        }

        void INetworkInterstitial.OnBeginLoadInterstitial()
        {
            RequestInterstitial();
        }

        bool INetworkInterstitial.IsInterstitialReady()
        {
            // Constant false: this reports not ready even when isInterstitialEnabled is true, and
            // IsRewardedReady behaves the same way.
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
            isRewardedEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.AppNext, AdPlacement.Rewarded);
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
