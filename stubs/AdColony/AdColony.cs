// Stand-in for the AdColony SDK: not the real package. Requests for configured zones load a frame later (others fail) and expire after ExpirySeconds; a shown ad grants its zone's reward and closes at once.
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
		// Game time a loaded ad stays showable.
		public const float ExpirySeconds = 300;
		static List<string> zones = new List<string>();
		static bool closeEarly;

		public static event Action<InterstitialAd> OnRequestInterstitial, OnClosed, OnExpiring;
		public static event Action<string> OnRequestInterstitialFailedWithZone;
		// Zone id, success, reward name, reward amount.
		public static event Action<string, bool, string, int> OnRewardGranted;

		internal static void Clear()
		{
			zones.Clear();
			OnRequestInterstitial = OnClosed = OnExpiring = null;
			OnRequestInterstitialFailedWithZone = null;
			OnRewardGranted = null;
		}

		/// <summary>Not AdColony API: lets a test close shown ads before their end (true), so they grant no reward.</summary>
		public static void CloseEarlyForTests(bool early)
		{
			closeEarly = early;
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
					var ad = new InterstitialAd { ZoneId = zoneId };
					OnRequestInterstitial?.Invoke(ad);
					AdSdk.Later(() =>
					{
						if (!ad.Expired)
						{
							OnExpiring?.Invoke(ad);
							ad.gen = -1;
						}
					}, ExpirySeconds);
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
				AdSdk.Show("AdColony: zone " + ad.ZoneId, closeEarly ? null : () => OnRewardGranted?.Invoke(ad.ZoneId, true, "reward", 1), () => OnClosed?.Invoke(ad));
			}
		}
	}
}
