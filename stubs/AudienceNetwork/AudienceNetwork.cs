// Stand-in for Facebook Audience Network (AudienceNetwork): not the real package. An interstitial loads a frame later; a shown one closes at once.
using System;
using UnityEngine;

namespace AudienceNetwork
{
	public static class AdSettings
	{
		public static void AddTestDevice(string deviceIdHash)
		{
		}
	}

	public class InterstitialAd
	{
		int loaded = -1;

		public Action InterstitialAdDidLoad { get; set; }
		public Action<string> InterstitialAdDidFailWithError { get; set; }
		public Action InterstitialAdDidClose { get; set; }

		public InterstitialAd(string placementId)
		{
		}

		public void Register(GameObject gameObject)
		{
		}

		public void LoadAd()
		{
			AdSdk.Later(() =>
			{
				loaded = AdSdk.Gen;
				InterstitialAdDidLoad?.Invoke();
			});
		}

		public bool Show()
		{
			if (loaded != AdSdk.Gen)
			{
				return false;
			}
			loaded = -1;
			AdSdk.Show("Audience Network: interstitial", null, InterstitialAdDidClose);
			return true;
		}
	}
}
