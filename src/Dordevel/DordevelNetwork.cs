/*
 * Shows house interstitials. The plugin's Awake first calls OnInitInterstitial, which reads the
 * enabled flag, then OnBeginLoadInterstitial; every later step checks that flag, so a disabled
 * network never creates an ad and always reports not ready.
 */
using System;
using UnityEngine;
using DordevelAds;
using Dordevel.IDChecker;

namespace Dordevel
{
    /// <summary>
    /// House-ads wrapper for interstitials only; GetRewarded falls back to the dummy. Each load
    /// makes a new HouseInterstitial with its own handlers.
    /// </summary>
    public class DordevelNetwork : NetworkSingleton, INetworkInterstitial
    {
        private bool isInterstitialEnabled;

        /// <summary>
        /// Null until the first load; each new request replaces it, so ready and show always see
        /// the latest one.
        /// </summary>
        private HouseInterstitial houseInterstitial;

        void INetworkInterstitial.OnInitInterstitial()
        {
            isInterstitialEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.DordevelAds, AdPlacement.Interstitial);
        }

        void INetworkInterstitial.OnBeginLoadInterstitial()
        {
            RequestInterstitial();
        }

        bool INetworkInterstitial.IsInterstitialReady()
        {
            return isInterstitialEnabled && houseInterstitial != null && houseInterstitial.IsLoaded();
        }

        void INetworkInterstitial.ShowInterstitial()
        {
            if (isInterstitialEnabled && houseInterstitial != null && houseInterstitial.IsLoaded())
                houseInterstitial.Show();
        }

        bool INetworkInterstitial.IsInterstitialEnabled()
        {
            return isInterstitialEnabled;
        }

        private void RequestInterstitial()
        {
            // A disabled network returns here and creates no ad.
            if (!isInterstitialEnabled)
                return;

            houseInterstitial = new HouseInterstitial(DordevelIDChecker.GetTokenByType(TokenType.Dordevel_Token));
            houseInterstitial.OnLoaded += () => Debug.Log(GetType().Name + " interstitial loaded");
            // Closing an ad requests a fresh one, so the next show has a new instance; the closed
            // one keeps its own handlers.
            houseInterstitial.OnClosed += RequestInterstitial;
            houseInterstitial.Load();

            Debug.Log(GetType().Name + " interstitial begin to load...");
        }
    }
}
