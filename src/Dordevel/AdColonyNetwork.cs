/*
 * Wraps the AdColony SDK as one ad network that offers interstitial and rewarded placements behind
 * the plugin's two network interfaces. The static Init configures the SDK with the app id and
 * whichever zone tokens are non-empty. The per-placement init methods then read the plugin's
 * enable flags. The begin-load methods subscribe to the SDK's global events and request each zone.
 * Both placements share those same events, so every handler compares the zone id or the ad object
 * with its own placement before acting. A loaded ad is held in a field until it is closed, and it
 * counts as ready only while enabled, present and not expired.
 */
using System;
using System.Collections.Generic;
using AdColony;
using UnityEngine;
using Dordevel.IDChecker;

namespace Dordevel
{
    public class AdColonyNetwork : NetworkSingleton, INetworkInterstitial, INetworkRewarded
    {
        /// <summary>
        /// Set by the init methods from the plugin's configuration; every check, show and request
        /// below is gated on these flags.
        /// </summary>
        private bool isInterstitialEnabled;
        private bool isRewardedEnabled;
        private Action<bool> onRewardAction;

        /// <summary>
        /// Hold the last loaded ad of each zone. Load handlers set them and close handlers reset
        /// them to null, so null means nothing is waiting to be shown. Both use InterstitialAd
        /// because rewarded zones are served through the same ad type.
        /// </summary>
        private InterstitialAd adcolonyInterstitial;
        private InterstitialAd adcolonyRewarded;

        /// <summary>
        /// Builds the zone list from the two placement tokens and skips empty ones. For example,
        /// with only the interstitial token set, zones holds one entry and Configure receives just
        /// that zone.
        /// </summary>
        public static void Init()
        {
            List<string> zones = new List<string>();

            if (!string.IsNullOrEmpty(DordevelIDChecker.GetTokenByType(TokenType.Adcolony_interstitial)))
            {
                zones.Add(DordevelIDChecker.GetTokenByType(TokenType.Adcolony_interstitial));
            }
            
            if (!string.IsNullOrEmpty(DordevelIDChecker.GetTokenByType(TokenType.Adcolony_rewarded)))
            {
                zones.Add(DordevelIDChecker.GetTokenByType(TokenType.Adcolony_rewarded));
            }
            
            Ads.Configure(DordevelIDChecker.GetTokenByType(TokenType.Adcolony_app_id), null, zones.ToArray());
        }

        #region Interstitial

        /// <summary>
        /// Only reads the enable flag; nothing is requested until OnBeginLoadInterstitial.
        /// </summary>
        void INetworkInterstitial.OnInitInterstitial()
        {
            isInterstitialEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.Adcolony, AdPlacement.Interstitial);
        }

        void INetworkInterstitial.OnBeginLoadInterstitial()
        {
            RequestInterstitial();
        }

        bool INetworkInterstitial.IsInterstitialReady()
        {
            // An expired ad still held in the field reports not ready until the expiry handler's
            // replacement load overwrites it.
            return isInterstitialEnabled && adcolonyInterstitial != null && !adcolonyInterstitial.Expired;
        }

        void INetworkInterstitial.ShowInterstitial()
        {
            // Repeats the readiness check, so a call with nothing loaded does nothing instead of
            // handing null or an expired ad to the SDK.
            if (isInterstitialEnabled && adcolonyInterstitial != null && !adcolonyInterstitial.Expired)
                Ads.ShowAd (adcolonyInterstitial);
        }

        bool INetworkInterstitial.IsInterstitialEnabled()
        {
            return isInterstitialEnabled;
        }
        #endregion
        
        #region Rewarded
        
        void INetworkRewarded.OnInitRewarded(Action<bool> onComplete)
        {
            // The stored callback receives AdColony's reward flag for the rewarded zone.
            this.onRewardAction = onComplete;
            isRewardedEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.Adcolony, AdPlacement.Rewarded);
        }

        void INetworkRewarded.OnBeginLoadRewarded()
        {
            RequestRewarded();
        }

        bool INetworkRewarded.IsRewardedReady()
        {
            // Same rule as the interstitial: enabled, held and not expired.
            return isRewardedEnabled && adcolonyRewarded != null && !adcolonyRewarded.Expired;
        }

        void INetworkRewarded.ShowRewarded()
        {
            if (isRewardedEnabled && adcolonyRewarded != null && !adcolonyRewarded.Expired)
                Ads.ShowAd (adcolonyRewarded);
        }

        bool INetworkRewarded.IsRewardedEnabled()
        {
            return isRewardedEnabled;
        }
        #endregion

        #region Interstitial_Impl

        private void RequestInterstitial()
        {
            // A disabled placement subscribes no handlers and makes no request, so its field stays
            // null and it never reports ready.
            if (!isInterstitialEnabled)
                return;
            
            // Request to display, invoked when Ad ready
            Ads.OnRequestInterstitial += (ad) => {
                // Validate that this callback was from intended zone.
                if (ad.ZoneId.Equals(DordevelIDChecker.GetTokenByType(TokenType.Adcolony_interstitial)))
                {
                    // Stored only for the matching zone, because the rewarded placement's handler
                    // receives this same event for its own zone.
                    adcolonyInterstitial = ad;

                    Debug.Log(GetType().Name + " interstitial loaded");
                }
            };
                        
            // Request failed, invoked when Ad not ready
            Ads.OnRequestInterstitialFailedWithZone += (zoneId) => {
                // After the plugin's delay the same zone id is requested again, and the result
                // comes back through the success or failure handler above.
                if (zoneId.Equals(DordevelIDChecker.GetTokenByType(TokenType.Adcolony_interstitial)))
                {
                    Debug.Log(GetType().Name + " interstitial failed to load");
                    DordevelLocator.getPlugin().LoadAgainLater(() => Ads.RequestInterstitialAd(zoneId, null));
                }
            };
            
            // Closed callback
            Ads.OnClosed += (ad) => {
                // Compared by reference with the held ad. Clearing it makes IsInterstitialReady
                // false until the new request fills the field again.
                if (ad == adcolonyInterstitial)
                {
                    adcolonyInterstitial = null;
                    Ads.RequestInterstitialAd(DordevelIDChecker.GetTokenByType(TokenType.Adcolony_interstitial), null);
                }
            };

            Ads.OnExpiring += (ad) =>
            {
                // The held ad stays in place; once expired it no longer counts as ready, and the
                // success handler replaces it when the new load arrives.
                if (ad == adcolonyInterstitial)
                {
                    Ads.RequestInterstitialAd(ad.ZoneId, null);
                }
            };
            
            // This is the first request; later ones come from the close, expiry and failure
            // handlers.
            Ads.RequestInterstitialAd(DordevelIDChecker.GetTokenByType(TokenType.Adcolony_interstitial), null);
            
            Debug.Log(GetType().Name + " interstitial begin to load...");
        }
        #endregion
        
        #region Rewarded_Impl
        
        private void RequestRewarded()
        {
            // A disabled rewarded placement never subscribes, so rewards for its zone never reach
            // the callback.
            if (!isRewardedEnabled)
                return;

            // Request to display, invoked when Ad ready
            Ads.OnRequestInterstitial += (ad) => {
                // Validate that this callback was from intended zone.
                if (ad.ZoneId.Equals(DordevelIDChecker.GetTokenByType(TokenType.Adcolony_rewarded)))
                {
                    // Rewarded zones load through the interstitial request event, and this handler
                    // keeps only ads from the rewarded zone.
                    adcolonyRewarded = ad;

                    Debug.Log(GetType().Name + " rewarded loaded");
                }
            };
                        
            // Request failed, invoked when Ad not ready
            Ads.OnRequestInterstitialFailedWithZone += (zoneId) => {
                if (zoneId.Equals(DordevelIDChecker.GetTokenByType(TokenType.Adcolony_rewarded)))
                {
                    Debug.Log(GetType().Name + " rewarded failed to load");
                    // Retries the rewarded zone after the plugin's delay, re-entering these same
                    // handlers.
                    DordevelLocator.getPlugin().LoadAgainLater(() => Ads.RequestInterstitialAd(zoneId, null));
                }
            };
            
            Ads.OnClosed += (ad) => {
                if (ad == adcolonyRewarded)
                {
                    // Closing the rewarded ad clears it and reloads its zone.
                    adcolonyRewarded = null;
                    
                    Ads.RequestInterstitialAd(DordevelIDChecker.GetTokenByType(TokenType.Adcolony_rewarded), null);
                }
            };

            // The reward callback gets AdColony's own reward flag, so a view closed early grants nothing.
            Ads.OnRewardGranted += (zoneId, success, name, amount) => {
                // Only rewards reported for the rewarded zone reach the stored callback.
                if (zoneId.Equals(DordevelIDChecker.GetTokenByType(TokenType.Adcolony_rewarded)))
                {
                    Debug.Log(GetType().Name + " reward collected");
                    onRewardAction.Invoke(success);
                }
            };

            Ads.OnExpiring += (ad) =>
            {
                if (ad == adcolonyRewarded)
                {
                    // Requests a replacement for the same zone, as the interstitial does.
                    Ads.RequestInterstitialAd(ad.ZoneId, null);
                }
            };

            // This is the first rewarded request; the close, expiry and failure handlers issue the
            // later ones.
            Ads.RequestInterstitialAd(DordevelIDChecker.GetTokenByType(TokenType.Adcolony_rewarded), null);
            
            Debug.Log(GetType().Name + " rewarded begin to load...");
        }
        #endregion

    }
}
