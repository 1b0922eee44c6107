/*
 * Gives Tapjoy only a rewarded interface, so NetworkSingleton.GetInterstitial returns the dummy
 * network's interstitial for it. OnInitRewarded stores the callback and reads the enabled flag
 * from the plugin. Init, loading and showing have empty bodies, and IsRewardedReady returns false
 * whatever the flag is.
 */
using System;
using UnityEngine;

namespace Dordevel
{
    public class TapjoyNetwork : NetworkSingleton, INetworkRewarded
    {
        bool isRewardedEnabled;

        private Action<bool> onRewardAction;

        public static void Init()
        {
        }

        void INetworkRewarded.OnInitRewarded(Action<bool> onComplete)
        {
            onRewardAction = onComplete;
            isRewardedEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.Tapjoy, AdPlacement.Rewarded);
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

        void RequestRewarded()
        {
        }
    }
}
