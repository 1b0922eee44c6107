/*
 * Holds per-network placement switches and the base type of the network wrappers. NetworkSettings
 * keeps one bool per placement, indexed by the integer value of the placement enum, and seeds some
 * networks with preset switches before the queue parser turns more on. NetworkSingleton lets
 * callers ask any wrapper for an interstitial or rewarded interface. When the wrapper does not
 * implement that interface, it falls back to the dummy network's.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Dordevel
{
    public class NetworkSettings
    {
        static NetworkSettings _empty;

        bool[] _enabled;

        public NetworkSettings()
        {
            // Three slots, so placement values must be 0 to 2; any other value throws
            // IndexOutOfRangeException in IsEnabledForPlacement and SetPlacement.
            _enabled = new bool[3]{false, false, false};
        }

        public NetworkSettings(AdNetwork network)
        {
            switch (network)
            {
                case AdNetwork.Admob:
                    _enabled = new bool[3]{true, false, true};
                    break;
                case AdNetwork.UnityAds:
                    _enabled = new bool[3]{false, true, false};
                    break;
                case AdNetwork.DordevelAds:
                    _enabled = new bool[3]{true, false, false};
                    break;
                default:
                    _enabled = new bool[3]{false, false, false};
                    break;
            }
        }

        public static NetworkSettings Empty
        {
            get
            {
                if (_empty == null)
                {
                    _empty = new NetworkSettings();
                }

                return _empty;
            }
        }

        public bool IsEnabledForPlacement(AdPlacement placement)
        {
            return _enabled[(int)placement];
        }

        public bool IsEnabled()
        {
            return _enabled.Count(v => v == true) > 0;
        }

        public void SetPlacement(AdPlacement placement, bool enabled)
        {
            _enabled[(int)placement] = enabled;
        }
    }

    public class NetworkSingleton
    {
        public INetworkInterstitial GetInterstitial()
        {
            return (this as INetworkInterstitial)  ?? NetworksFactory.GetDummy().GetInterstitial();
        }

        public INetworkRewarded GetRewarded()
        {
            return (this as INetworkRewarded) ?? NetworksFactory.GetDummy().GetRewarded();
        }
    }
}
