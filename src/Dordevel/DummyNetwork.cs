/*
 * Implements the interstitial and rewarded interfaces with empty bodies, so every init, load and
 * show call does nothing and every ready or enabled check returns false.
 */
using System;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// The members are explicit interface implementations, so they can be called only through an
    /// INetworkInterstitial or INetworkRewarded reference.
    /// </summary>
    public class DummyNetwork : NetworkSingleton, INetworkInterstitial, INetworkRewarded
    {
        #region Interstitial

        void INetworkInterstitial.OnInitInterstitial()
        {
        }

        void INetworkInterstitial.OnBeginLoadInterstitial()
        {
        }

        bool INetworkInterstitial.IsInterstitialReady()
        {
            // A caller that checks readiness before showing will not reach ShowInterstitial.
            return false;
        }

        void INetworkInterstitial.ShowInterstitial()
        {
        }

        bool INetworkInterstitial.IsInterstitialEnabled()
        {
            return false;
        }

        #endregion

        #region Rewarded

        void INetworkRewarded.OnInitRewarded(Action<bool> onComplete)
        {
        }

        void INetworkRewarded.OnBeginLoadRewarded()
        {
        }

        bool INetworkRewarded.IsRewardedReady()
        {
            // Likewise, a readiness check blocks ShowRewarded.
            return false;
        }

        void INetworkRewarded.ShowRewarded()
        {
        }

        bool INetworkRewarded.IsRewardedEnabled()
        {
            return false;
        }

        #endregion

    }
}
