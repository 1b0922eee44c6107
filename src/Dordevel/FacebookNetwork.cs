/*
 * Loads and shows Facebook Audience Network interstitials. It implements only the interstitial
 * interface, so NetworkSingleton.GetRewarded hands out the dummy network's rewarded object for it.
 * RequestInterstitial builds one InterstitialAd, registers it with the plugin's game object, wires
 * the load, failure and close callbacks and starts the first load. Readiness depends on
 * facebookInterstitialLoaded, which the load callback sets and showing clears.
 */
using System;
using UnityEngine;
using Dordevel.IDChecker;
using AudienceNetwork;

namespace Dordevel
{
    public class FacebookNetwork : NetworkSingleton, INetworkInterstitial
    {
        bool isInterstitialEnabled;
        bool isRewardedEnabled;

        bool isRewardedShowing;

        private Action<bool> onRewardAction;

        private InterstitialAd facebookInterstitial;
        /// <summary>
        /// True only between a successful load callback and the next ShowInterstitial or
        /// RequestInterstitial.
        /// </summary>
        private bool facebookInterstitialLoaded;

        void INetworkInterstitial.OnInitInterstitial()
        {
            isInterstitialEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.Facebook, AdPlacement.Interstitial);
        }

        void INetworkInterstitial.OnBeginLoadInterstitial()
        {
            RequestInterstitial();
        }

        bool INetworkInterstitial.IsInterstitialReady()
        {
            return isInterstitialEnabled && facebookInterstitial != null && facebookInterstitialLoaded;
        }

        void INetworkInterstitial.ShowInterstitial()
        {
            if (isInterstitialEnabled && facebookInterstitial != null && facebookInterstitialLoaded)
            {
                // Cleared before showing, so readiness reports false while this ad is on screen
                // and until a reload finishes.
                facebookInterstitialLoaded = false;
                facebookInterstitial.Show();
            }
        }

        bool INetworkInterstitial.IsInterstitialEnabled()
        {
            return isInterstitialEnabled;
        }

        void RequestInterstitial()
        {
            if (isInterstitialEnabled)
            {
                AdSettings.AddTestDevice("TEST_DEVICE_HASH");

                facebookInterstitialLoaded = false;

                facebookInterstitial = new InterstitialAd(DordevelIDChecker.GetTokenByType(TokenType.Facebook_interstitial));

                facebookInterstitial.Register(DordevelLocator.getPlugin().GetGameObject());

                // Set delegates to get notified on changes or when the user interacts with the ad.
                facebookInterstitial.InterstitialAdDidLoad = (() =>
                {
                    facebookInterstitialLoaded = true;
                    Debug.Log(this.GetType().Name + " interstitial loaded");
                });
                facebookInterstitial.InterstitialAdDidFailWithError = (error) =>
                {
                    Debug.Log(this.GetType().Name + " interstitial failed to load");
                    // Retries on the same InterstitialAd object, at a time the plugin chooses.
                    DordevelLocator.getPlugin().LoadAgainLater(() => facebookInterstitial.LoadAd());
                };
                facebookInterstitial.InterstitialAdDidClose = () =>
                {
                    // The reload after close reuses the ad object, and InterstitialAdDidLoad then
                    // sets the loaded flag again.
                    facebookInterstitial.LoadAd();
                };


                Debug.Log(this.GetType().Name + " interstitial begin to load...");
                facebookInterstitial.LoadAd();
            }
        }
    }
}
