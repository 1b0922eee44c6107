/*
 * Debug panel that shows one network's enabled and ready state for both placements, refreshed each
 * second while active, with buttons that ask the plugin to show either ad.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dordevel.Example
{
    public class NetworkInfo : MonoBehaviour
    {
        [SerializeField]
        AdNetwork network;
        [SerializeField]
        Text title;
        [SerializeField]
        Text interstitial;
        [SerializeField]
        Text rewarded;

        void OnEnable()
        {
            // Runs at once and then every second. The string must match the Init method's name.
            InvokeRepeating("Init", 0, 1f);
        }

        void OnDisable()
        {
            // Stops the repeating refresh so a disabled panel does no work.
            CancelInvoke();
        }

        void Init()
        {
            var networkSingleton = NetworksFactory.GetWrapperFor(network); 

            title.text = network.ToString();
            interstitial.text = string.Format("NS  Enabled: {0}, Ready: {1}", networkSingleton.GetInterstitial().IsInterstitialEnabled(), networkSingleton.GetInterstitial().IsInterstitialReady());
            rewarded.text = string.Format("REW Enabled: {0}, Ready: {1}", networkSingleton.GetRewarded().IsRewardedEnabled(), networkSingleton.GetRewarded().IsRewardedReady());
        }

        public void ShowNS()
        {
            DordevelLocator.getPlugin().ShowInterstitial(network);
        }

        public void ShowRew()
        {
            DordevelLocator.getPlugin().ShowRewardedVideoAd(network, (reward) => {
                Debug.Log("reward callback: " + reward);
            });
        }
    }
}
