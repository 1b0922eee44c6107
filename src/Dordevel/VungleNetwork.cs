/*
 * Plays Vungle ads for the interstitial and rewarded placements. The plugin calls Init when a
 * queue names Vungle, then for each placement reads its enabled flag and begins a load; a disabled
 * placement loads nothing and reports not ready. Both placements share one pair of static event
 * handlers, which tell them apart by placement id, and a failed load is retried through the plugin
 * after its pause.
 */
using System;
using UnityEngine;
using Dordevel.IDChecker;

namespace Dordevel
{
    /// <summary>
    /// Vungle wrapper for both placements; each has its own placement id, and a finished ad loads
    /// its placement again.
    /// </summary>
    public class VungleNetwork : NetworkSingleton, INetworkInterstitial, INetworkRewarded
    {
        private bool isInterstitialEnabled;
        private bool isRewardedEnabled;
        /// <summary>
        /// Set by OnInitRewarded to the plugin's reward callback; HandleAdFinished passes it the
        /// view's completion flag.
        /// </summary>
        private Action<bool> onRewardAction;

        public static void Init()
        {
            Vungle.init(DordevelIDChecker.GetTokenByType(TokenType.Vungle_app_id));
            Debug.Log("Vungle begin to load...");
        }

        #region Interstitial

        void INetworkInterstitial.OnInitInterstitial()
        {
            isInterstitialEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.Vungle, AdPlacement.Interstitial);
        }

        void INetworkInterstitial.OnBeginLoadInterstitial()
        {
            if (isInterstitialEnabled)
                Load(InterstitialId());
        }

        bool INetworkInterstitial.IsInterstitialReady()
        {
            return isInterstitialEnabled && Vungle.isAdvertAvailable(InterstitialId());
        }

        void INetworkInterstitial.ShowInterstitial()
        {
            // Availability is checked again here, so a show with no ad available does nothing
            // instead of calling playAd.
            if (isInterstitialEnabled && Vungle.isAdvertAvailable(InterstitialId()))
                Vungle.playAd(InterstitialId());
        }

        bool INetworkInterstitial.IsInterstitialEnabled()
        {
            return isInterstitialEnabled;
        }
        #endregion

        #region Rewarded

        void INetworkRewarded.OnInitRewarded(Action<bool> onComplete)
        {
            onRewardAction = onComplete;
            isRewardedEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.Vungle, AdPlacement.Rewarded);
        }

        void INetworkRewarded.OnBeginLoadRewarded()
        {
            if (isRewardedEnabled)
                Load(RewardedId());
        }

        bool INetworkRewarded.IsRewardedReady()
        {
            return isRewardedEnabled && Vungle.isAdvertAvailable(RewardedId());
        }

        void INetworkRewarded.ShowRewarded()
        {
            if (isRewardedEnabled && Vungle.isAdvertAvailable(RewardedId()))
                Vungle.playAd(RewardedId());
        }

        bool INetworkRewarded.IsRewardedEnabled()
        {
            return isRewardedEnabled;
        }
        #endregion

        /// <summary>
        /// Each id is read from the token file on every call, not stored.
        /// </summary>
        static string InterstitialId()
        {
            return DordevelIDChecker.GetTokenByType(TokenType.Vungle_interstitial);
        }

        static string RewardedId()
        {
            return DordevelIDChecker.GetTokenByType(TokenType.Vungle_rewarded);
        }

        private void Load(string placementId)
        {
            // Vungle's events are static: removing first keeps one handler however often loads start.
            Vungle.adPlayableEvent -= HandleAdPlayable;
            Vungle.adPlayableEvent += HandleAdPlayable;
            Vungle.onAdFinishedEvent -= HandleAdFinished;
            Vungle.onAdFinishedEvent += HandleAdFinished;
            // Loads for both placements register the same handlers, so each event is routed by its
            // placementId argument.
            Vungle.loadAd(placementId);

            Debug.Log(GetType().Name + " " + placementId + " begin to load...");
        }

        private void HandleAdPlayable(string placementId, bool playable)
        {
            Debug.Log(GetType().Name + " " + placementId + (playable ? " loaded" : " failed to load"));
            // The retry calls loadAd directly: the handlers registered by Load are still attached,
            // and the lambda keeps the failed placement's id.
            if (!playable)
                DordevelLocator.getPlugin().LoadAgainLater(() => Vungle.loadAd(placementId));
        }

        private void HandleAdFinished(string placementId, AdFinishedEventArgs args)
        {
            // Any finished ad, interstitial or rewarded, starts loading its placement again so the
            // next show has one ready.
            Vungle.loadAd(placementId);

            // Only the rewarded placement reports a reward; a finished interstitial just reloads.
            if (placementId == RewardedId())
            {
                Debug.Log(GetType().Name + " reward collected");
                // The callback gets the completion flag, so a view that did not complete passes
                // false.
                onRewardAction.Invoke(args.IsCompletedView);
            }
        }
    }
}
