/*
 * Wraps Google Mobile Ads as one ad network that offers interstitial and rewarded placements
 * behind the plugin's two network interfaces. The init methods read the plugin's per-placement
 * enable flags, and the begin-load methods start the first load. After that, SDK event handlers
 * drive reloading. Each interstitial load uses a fresh object, destroys the previous one and
 * attaches handlers to the new one. Rewarded video reuses one shared instance whose handlers are
 * attached once. A close or a failed load leads to another load, either at once or through the
 * plugin's delayed retry.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using Dordevel.IDChecker;

namespace Dordevel
{
    public class AdmobNetwork : NetworkSingleton, INetworkInterstitial, INetworkRewarded
    {
        private bool isInterstitialEnabled;
        private bool isRewardedEnabled;
        private Action<bool> onRewardAction;
        
        /// <summary>
        /// Replaced on every RequestInterstitial call.
        /// </summary>
        private InterstitialAd admobInterstitial;
        /// <summary>
        /// Holds the SDK's shared rewarded instance once loading begins; it is null before that, so
        /// IsRewardedReady is false.
        /// </summary>
        private RewardBasedVideoAd admobRewarded;
        
        #region Interstitial

        void INetworkInterstitial.OnInitInterstitial()
        {
            isInterstitialEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.Admob, AdPlacement.Interstitial);
        }

        void INetworkInterstitial.OnBeginLoadInterstitial()
        {
            RequestInterstitial();
        }

        bool INetworkInterstitial.IsInterstitialReady()
        {
            // IsLoaded stays false while a load is in flight, so readiness turns true only after
            // the SDK has filled the ad.
            return isInterstitialEnabled && admobInterstitial != null && admobInterstitial.IsLoaded();
        }

        void INetworkInterstitial.ShowInterstitial()
        {
            if (isInterstitialEnabled && admobInterstitial != null && admobInterstitial.IsLoaded())
                admobInterstitial.Show();
        }

        bool INetworkInterstitial.IsInterstitialEnabled()
        {
            return isInterstitialEnabled;
        }
        #endregion
        
        #region Rewarded
        
        void INetworkRewarded.OnInitRewarded(Action<bool> onComplete)
        {
            this.onRewardAction = onComplete;
            isRewardedEnabled = DordevelLocator.getPlugin().IsNetworkEnabledFor(AdNetwork.Admob, AdPlacement.Rewarded);
        }

        void INetworkRewarded.OnBeginLoadRewarded()
        {
            RequestAdmobRewarded();
        }

        bool INetworkRewarded.IsRewardedReady()
        {
            return isRewardedEnabled && admobRewarded != null && admobRewarded.IsLoaded();
        }

        void INetworkRewarded.ShowRewarded()
        {
            if (isRewardedEnabled && admobRewarded != null && admobRewarded.IsLoaded())
                admobRewarded.Show();
        }

        bool INetworkRewarded.IsRewardedEnabled()
        {
            return isRewardedEnabled;
        }
        #endregion

        #region Interstitial_Impl

        /// <summary>
        /// Every call creates a new object, so the reload handlers have to be attached again to it,
        /// which the default true does.
        /// </summary>
        private void RequestInterstitial(bool withHandlers = true)
        {
            if (!isInterstitialEnabled)
                return;
            
            // The previous object is destroyed before its reference is overwritten.
            if (admobInterstitial != null)
                admobInterstitial.Destroy();

            admobInterstitial = new InterstitialAd(DordevelIDChecker.GetTokenByType(TokenType.AdMob_Interstitial));
            AdRequest.Builder builder = new AdRequest.Builder().AddTestDevice("SIMULATOR");
            // The configured list may be null, in which case only the built-in entry is added.
            if (DordevelTestDevices.AdmobTestDevices != null)
            {
                for (int i = 0; i < DordevelTestDevices.AdmobTestDevices.Length; i++)
                    builder.AddTestDevice(DordevelTestDevices.AdmobTestDevices[i]);
            }
            
            AdRequest request = builder.Build();
            

            // Load the interstitial with the request.
            admobInterstitial.LoadAd(request);
            // The handlers belong to this new object only; the destroyed one keeps its own.
            if (withHandlers)
            {
                admobInterstitial.OnAdLoaded += HandleAdmobAdLoaded;
                admobInterstitial.OnAdFailedToLoad += HandleAdmobFailedToLoad;
                admobInterstitial.OnAdClosed += HandleAdmobClosed;
            }
            
            Debug.Log(GetType().Name + " interstitial ads begin to load...");
        }
        
        /// <summary>
        /// Each close loads a fresh interstitial, so one is ready for the next show; a failed load
        /// loads again later.
        /// </summary>
        private void HandleAdmobClosed(object sender, EventArgs args)
        {
            RequestInterstitial();
        }

        private void HandleAdmobAdLoaded(object sender, EventArgs args)
        {
            Debug.Log(GetType().Name + " interstitial loaded");
        }
		
        private void HandleAdmobFailedToLoad(object sender, EventArgs args)
        {
            Debug.Log(GetType().Name + " interstitial failed to load");
            // The retry goes through RequestInterstitial again, so it destroys the failed object
            // and creates another.
            DordevelLocator.getPlugin().LoadAgainLater(() => RequestInterstitial());
        }
        #endregion
        
        #region Rewarded_Impl
        
        private void RequestAdmobRewarded(bool withHandlers = true)
        {
            if (!isRewardedEnabled)
                return;

            // Instance is one shared object across loads. Handlers are added only on the first
            // load, and the close and failure handlers reload with false so they are not added again.
            admobRewarded = RewardBasedVideoAd.Instance;
            if (withHandlers)
            {
                admobRewarded.OnAdLoaded += HandleRewardBasedVideoLoaded;
                admobRewarded.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
                admobRewarded.OnAdRewarded += HandleRewardBasedVideoRewarded;
                admobRewarded.OnAdClosed += HandleRewardBasedVideoClosed;
            }

            // Unlike the interstitial request, this one adds no built-in test entry.
            AdRequest.Builder builder = new AdRequest.Builder();
            if (DordevelTestDevices.AdmobTestDevices != null)
            {
                for (int i = 0; i < DordevelTestDevices.AdmobTestDevices.Length; i++)
                    builder.AddTestDevice(DordevelTestDevices.AdmobTestDevices[i]);
            }
            
            AdRequest request = builder.Build();
            // The ad unit id is passed on each load here, whereas the interstitial takes it in its
            // constructor.
            admobRewarded.LoadAd(request, DordevelIDChecker.GetTokenByType(TokenType.AdMob_Rewarded));
            
            Debug.Log(GetType().Name + " rewarded begin to load...");
        }

        private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
        {
            Debug.Log(GetType().Name + " reward closed");
            
            // Passes false because the shared instance already has its handlers; true would attach
            // them again and every event would then fire twice.
            RequestAdmobRewarded(false);
        }
        
        private void HandleRewardBasedVideoRewarded(object sender, Reward args)
        {
            Debug.Log(GetType().Name + " reward collected");
            // Only this event invokes the callback, and it always passes true; a close without a
            // reward invokes nothing.
            onRewardAction.Invoke(true);
        }

        private void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
        {
            Debug.Log(GetType().Name + " rewarded ads loaded");
        }

        private void HandleRewardBasedVideoFailedToLoad(object sender, EventArgs args)
        {
            Debug.Log(GetType().Name + " rewarded ads failed to load");
            // After the plugin's delay this reloads the same shared instance without adding
            // handlers again.
            DordevelLocator.getPlugin().LoadAgainLater(() => RequestAdmobRewarded(false));
        }
        #endregion
    }
}
