// Stand-in for the AdColony SDK: not the real package. Requests for configured zones load a frame later (others fail); a shown ad closes at once.
using System;
using System.Collections.Generic;

namespace AdColony
{
	public class AppOptions
	{
	}

	public class AdOptions
	{
	}

	public class InterstitialAd
	{
		internal int gen = AdSdk.Gen;
		public string ZoneId;

		// Ads of an earlier run (before Engine.Reset) or already shown count as expired.
		public bool Expired => gen != AdSdk.Gen;
	}

	public static class Ads
	{
		static List<string> zones = new List<string>();

		public static event Action<InterstitialAd> OnRequestInterstitial, OnClosed, OnExpiring;
		public static event Action<string> OnRequestInterstitialFailedWithZone;

		internal static void Clear()
		{
			zones.Clear();
			OnRequestInterstitial = OnClosed = OnExpiring = null;
			OnRequestInterstitialFailedWithZone = null;
		}

		public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
		{
			zones = new List<string>(zoneIds);
		}

		public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
		{
			AdSdk.Later(() =>
			{
				if (zones.Contains(zoneId))
				{
					OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId });
				}
				else
				{
					OnRequestInterstitialFailedWithZone?.Invoke(zoneId);
				}
			});
		}

		public static void ShowAd(InterstitialAd ad)
		{
			if (!ad.Expired)
			{
				ad.gen = -1;
				AdSdk.Show("AdColony: zone " + ad.ZoneId, null, () => OnClosed?.Invoke(ad));
			}
		}
	}
}
