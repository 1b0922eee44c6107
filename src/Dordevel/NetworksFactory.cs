/*
 * Turns network ids into wrapper objects and decides which networks are enabled for which
 * placements. NetworksFactory creates one wrapper per network on first use and falls back to a
 * shared dummy for ids it has no case for. QueueParser reads three comma-separated lists of
 * network ids, one each for interstitial, banner and rewarded, and keeps them in order as the
 * per-placement queues. It then rebuilds a NetworkSettings map from those queues, and its
 * IsNetwork... and IsPlacementEnabled queries answer from that map.
 */
using System;
using System.Collections.Generic;
using Dordevel.IDChecker;
using UnityEngine;

namespace Dordevel
{
    public static class NetworksFactory
    {
        #region SingletonInstanses
        /// <summary>
        /// Each field caches one wrapper; it is filled on the first GetWrapperFor or GetDummy call
        /// for that network and never cleared.
        /// </summary>
        private static DummyNetwork instanceDummyNetwork;
        private static AdmobNetwork instanceAdmobNetwork;
        private static DordevelNetwork instanceDordevelAds;
        private static UnityNetwork instanceUnityAds;
        private static VungleNetwork instanceVungle;
        private static AdColonyNetwork instanceAdcolony;
        private static FacebookNetwork instanceFacebook;
        private static AppLovinNetwork instanceApplovin;
        private static ChartboostNetwork instanceChartboost;
        private static IronSourceNetwork instanceIronSource;
        private static AppNextNetwork instanceAppNext;
        private static TapjoyNetwork instanceTapjoy;
        #endregion

        /// <summary>
        /// Each case creates its wrapper on the first request and returns the same object
        /// afterwards, so the enabled flags and callbacks a wrapper caches are shared by every
        /// caller.
        /// </summary>
        public static NetworkSingleton GetWrapperFor(AdNetwork network)
        {
            switch (network)
            {
                case AdNetwork.Admob:
                    return instanceAdmobNetwork ?? (instanceAdmobNetwork = new AdmobNetwork());

                case AdNetwork.DordevelAds:
                    return instanceDordevelAds ?? (instanceDordevelAds = new DordevelNetwork());

                case AdNetwork.UnityAds:
                    return instanceUnityAds ?? (instanceUnityAds = new UnityNetwork());

                case AdNetwork.Vungle:
                    return instanceVungle ?? (instanceVungle = new VungleNetwork());

                case AdNetwork.Adcolony:
                    return instanceAdcolony ?? (instanceAdcolony = new AdColonyNetwork());

                case AdNetwork.Tapjoy:
                    return instanceTapjoy ?? (instanceTapjoy = new TapjoyNetwork());

                case AdNetwork.Facebook:
                    return instanceFacebook ?? (instanceFacebook = new FacebookNetwork());

                case AdNetwork.Applovin:
                    return instanceApplovin ?? (instanceApplovin = new AppLovinNetwork());

                case AdNetwork.Chartboost:
                    return instanceChartboost ?? (instanceChartboost = new ChartboostNetwork());

                case AdNetwork.IronSource:
                    return instanceIronSource ?? (instanceIronSource = new IronSourceNetwork());

                case AdNetwork.AppNext:
                    return instanceAppNext ?? (instanceAppNext = new AppNextNetwork());

                default:
                    // Any id without a case gets the shared dummy wrapper, including an id parsed
                    // from an unknown number.
                    return GetDummy();  
            }
        }

        public static NetworkSingleton GetDummy()
        {
            return instanceDummyNetwork ?? (instanceDummyNetwork = new DummyNetwork());
        }
    }

    public class QueueParser
    {
        /// <summary>
        /// These are used when the matching list is null or empty. They are assigned directly
        /// rather than copied, so the queue getters then return these same static arrays.
        /// </summary>
        readonly static AdNetwork[] DEFAULT_INTERSTITIAL_QUEUE = new AdNetwork[]{AdNetwork.DordevelAds, AdNetwork.Admob};
        readonly static AdNetwork[] DEFAULT_BANNER_QUEUE = new AdNetwork[]{AdNetwork.Admob};
        readonly static AdNetwork[] DEFAULT_REWARDED_QUEUE = new AdNetwork[]{AdNetwork.UnityAds};

        string _queueInterstitialJson;
        string _queueBannerJson;
        string _queueRewardedJson;

        AdNetwork[] _interstitialQueue;
        AdNetwork[] _rewardedQueue;
        AdNetwork[] _bannerQueue;

        Dictionary<AdNetwork, NetworkSettings> _settings = new Dictionary<AdNetwork, NetworkSettings>();

        /// <summary>
        /// Starts true, and only DisableAds changes it. Nothing here sets it back, and re-parsing
        /// the queues leaves it unchanged.
        /// </summary>
        bool _isEnabledAds = true;

        /// <summary>
        /// Parses at once, so the queues and settings are ready as soon as the object exists.
        /// </summary>
        public QueueParser(string queueInterstitial, string queueBanner, string queueRewarded)
        {
            _queueInterstitialJson = queueInterstitial;
            _queueBannerJson = queueBanner;
            _queueRewardedJson = queueRewarded;

            ParseQueue();
        }

        public void SetQueueJson(string queueInterstitial, string queueBanner, string queueRewarded)
        {
            _queueInterstitialJson = queueInterstitial;
            _queueBannerJson = queueBanner;
            _queueRewardedJson = queueRewarded;

            ParseQueue();
        }

        public void DisableAds()
        {
            _isEnabledAds = false;
        }

        void ParseQueue()
        {
            // The list is split on commas, and each trimmed piece is parsed as an integer.
            // int.TryParse leaves 0 on failure, so "3, x ,1" becomes ids 3, 0, 1, and the empty
            // piece after a trailing comma also becomes 0. Duplicates stay in the queue. The same
            // steps repeat below for banner and rewarded.
            if (!String.IsNullOrEmpty(_queueInterstitialJson))
            {
                string[] queueString = _queueInterstitialJson.Split(',');
                _interstitialQueue = new AdNetwork[queueString.Length];
                for (int i = 0; i < queueString.Length; i++)
                {
                    int netInt = 0;
                    int.TryParse(queueString[i].Trim(), out netInt);
                    _interstitialQueue[i] = (AdNetwork)netInt;
                }
            }
            else
            {
                _interstitialQueue = DEFAULT_INTERSTITIAL_QUEUE;
            }

            if (!String.IsNullOrEmpty(_queueBannerJson))
            {
                string[] queueString = _queueBannerJson.Split(',');
                _bannerQueue = new AdNetwork[queueString.Length];
                for (int i = 0; i < queueString.Length; i++)
                {
                    int netInt = 0;
                    int.TryParse(queueString[i].Trim(), out netInt);
                    _bannerQueue[i] = (AdNetwork)netInt;
                }
            }
            else
            {
                _bannerQueue = DEFAULT_BANNER_QUEUE;
            }

            if (!String.IsNullOrEmpty(_queueRewardedJson))
            {
                string[] queueString = _queueRewardedJson.Split(',');
                _rewardedQueue = new AdNetwork[queueString.Length];
                for (int i = 0; i < queueString.Length; i++)
                {
                    int netInt = 0;
                    int.TryParse(queueString[i].Trim(), out netInt);
                    _rewardedQueue[i] = (AdNetwork)netInt;
                }
            }
            else
            {
                _rewardedQueue = DEFAULT_REWARDED_QUEUE;
            }

            // Settings are rebuilt after every parse, so SetQueueJson replaces the queues and the
            // enabled map together.
            SetEnabledByQueue();
        }

        /// <summary>
        /// Builds the map from scratch: interstitial entries first, then rewarded, then banner. A
        /// network listed twice in the interstitial queue keeps its first entry. In the later loops
        /// an existing entry is reused and only gains the new placement. Each new entry starts from
        /// the NetworkSettings preset, so a preset switch stays on even when no queue lists that
        /// placement. With the default queues, Admob gets its preset switches and then has
        /// Interstitial and Banner set on.
        /// </summary>
        void SetEnabledByQueue()
        {
            _settings.Clear();

            for (int i = 0; i < _interstitialQueue.Length; i++)
            {
                if (_settings.ContainsKey(_interstitialQueue[i]))
                    continue;

                var net = new NetworkSettings(_interstitialQueue[i]);
                net.SetPlacement(AdPlacement.Interstitial,true);
                _settings.Add(_interstitialQueue[i], net);
            }

            for (int i = 0; i < _rewardedQueue.Length; i++)
            {
                NetworkSettings net;

                if (_settings.ContainsKey(_rewardedQueue[i]))
                {
                    net = _settings[_rewardedQueue[i]];
                }
                else
                {
                    net = new NetworkSettings(_rewardedQueue[i]);
                    _settings.Add(_rewardedQueue[i], net);
                }

                net.SetPlacement(AdPlacement.Rewarded, true);
            }

            for (int i = 0; i < _bannerQueue.Length; i++)
            {
                NetworkSettings net;

                if (_settings.ContainsKey(_bannerQueue[i]))
                {
                    net = _settings[_bannerQueue[i]];
                }
                else
                {
                    net = new NetworkSettings(_bannerQueue[i]);
                    _settings.Add(_bannerQueue[i], net);
                }

                net.SetPlacement(AdPlacement.Banner, true);
            }

        }

        public bool IsNetworkEnabledFor(AdNetwork network, AdPlacement placement)
        {
            // After DisableAds, this query and the two below return false whatever the map holds.
            if (!_isEnabledAds)
            {
                return false;
            }
            // A network absent from the map gets the shared all-off NetworkSettings.Empty and so
            // reports false for every placement.
            var settings = GetSettingsForNetwork(network);

            return settings.IsEnabledForPlacement(placement);
        }

        public bool IsNetworkEnabled(AdNetwork network)
        {
            if (!_isEnabledAds)
            {
                return false;
            }

            var settings = GetSettingsForNetwork(network);

            return settings.IsEnabled();
        }

        public bool IsPlacementEnabled(AdPlacement placement)
        {
            if (!_isEnabledAds)
            {
                return false;
            }

            // True if any network in the map has the placement on, preset switches included.
            foreach (var kvp in _settings)
            {
                if (kvp.Value.IsEnabledForPlacement(placement))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the stored array itself, which may be one of the default static arrays.
        /// </summary>
        public AdNetwork[] GetInterstitialQueue()
        {
            return _interstitialQueue;
        }

        public AdNetwork[] GetRewardedQueue()
        {
            return _rewardedQueue;
        }

        public AdNetwork[] GetBannerQueue()
        {
            return _bannerQueue;
        }

        /// <summary>
        /// Lookup helper for the two per-network queries; it never returns null.
        /// </summary>
        NetworkSettings GetSettingsForNetwork(AdNetwork network)
        {
            if (_settings.ContainsKey(network))
                return _settings[network];
            else
                return NetworkSettings.Empty;
        }
    }
}
