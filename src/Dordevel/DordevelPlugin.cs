using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using Dordevel.IDChecker;

namespace Dordevel
{
    /// <summary>
    /// The mediation plugin: reads the queues from the tokens, starts the networks they enable and
    /// shows ads through the network wrappers.
    /// </summary>
    public class DordevelPlugin : MonoBehaviour
    {
        // Seconds a wrapper waits after a failed load before it loads again.
        private const float ReloadPause = 30f;

        private QueueParser queueParser;
        private Action<bool> rewardCallback;

        void Awake()
        {
            new AnalyticsLoader().InitAmplitude(DordevelIDChecker.GetTokenByType(TokenType.Amplitude));

            queueParser = new QueueParser(
                DordevelIDChecker.GetTokenByType(TokenType.Queue_interstitial),
                DordevelIDChecker.GetTokenByType(TokenType.Queue_banner),
                DordevelIDChecker.GetTokenByType(TokenType.Queue_rewarded));

            // Only the SDKs of networks named in some queue are started.
            if (queueParser.IsNetworkEnabled(AdNetwork.Adcolony))
                AdColonyNetwork.Init();
            if (queueParser.IsNetworkEnabled(AdNetwork.Applovin))
                AppLovinNetwork.Init();
            if (queueParser.IsNetworkEnabled(AdNetwork.Chartboost))
                ChartboostNetwork.Init();
            if (queueParser.IsNetworkEnabled(AdNetwork.IronSource))
                IronSourceNetwork.Init();
            if (queueParser.IsNetworkEnabled(AdNetwork.Tapjoy))
                TapjoyNetwork.Init();
            if (queueParser.IsNetworkEnabled(AdNetwork.Vungle))
                VungleNetwork.Init();
            if (queueParser.IsNetworkEnabled(AdNetwork.UnityAds))
                Advertisement.Initialize(DordevelIDChecker.GetTokenByType(TokenType.Unity));

            // Every wrapper reads its enabled flags; the disabled ones load nothing.
            foreach (AdNetwork network in Enum.GetValues(typeof(AdNetwork)))
            {
                NetworkSingleton wrapper = NetworksFactory.GetWrapperFor(network);
                wrapper.GetInterstitial().OnInitInterstitial();
                wrapper.GetInterstitial().OnBeginLoadInterstitial();
                wrapper.GetRewarded().OnInitRewarded(OnReward);
                wrapper.GetRewarded().OnBeginLoadRewarded();
            }
        }

        public bool IsNetworkEnabledFor(AdNetwork network, AdPlacement placement)
        {
            return queueParser.IsNetworkEnabledFor(network, placement);
        }

        public GameObject GetGameObject()
        {
            return gameObject;
        }

        /// <summary>
        /// Shows the first network of the interstitial queue that has an ad ready.
        /// </summary>
        public void ShowInterstitial()
        {
            foreach (AdNetwork network in queueParser.GetInterstitialQueue())
            {
                if (NetworksFactory.GetWrapperFor(network).GetInterstitial().IsInterstitialReady())
                {
                    ShowInterstitial(network);
                    return;
                }
            }
            Debug.Log("No interstitial ready");
        }

        public void ShowInterstitial(AdNetwork network)
        {
            Debug.Log("Show interstitial: " + network);
            NetworksFactory.GetWrapperFor(network).GetInterstitial().ShowInterstitial();
        }

        /// <summary>
        /// A wrapper whose load failed loads again through here, after a pause, so a lasting
        /// failure is not requested again at once.
        /// </summary>
        public void LoadAgainLater(Action load)
        {
            StartCoroutine(LoadAfterPause(load));
        }

        private IEnumerator LoadAfterPause(Action load)
        {
            yield return new WaitForSeconds(ReloadPause);
            load();
        }

        /// <summary>
        /// callback receives the reward flag of this show.
        /// </summary>
        public void ShowRewardedVideoAd(AdNetwork network, Action<bool> callback)
        {
            rewardCallback = callback;
            Debug.Log("Show rewarded: " + network);
            NetworksFactory.GetWrapperFor(network).GetRewarded().ShowRewarded();
        }

        /// <summary>
        /// AppLovin's events arrive by SendMessage to this object; its wrapper reports no reward itself.
        /// </summary>
        public void onAppLovinEventReceived(string ev)
        {
            Debug.Log("AppLovin event " + ev);
            if (ev == "REWARDAPPROVEDINFO")
                OnReward(true);
        }

        private void OnReward(bool reward)
        {
            if (rewardCallback != null)
                rewardCallback(reward);
        }
    }
}
