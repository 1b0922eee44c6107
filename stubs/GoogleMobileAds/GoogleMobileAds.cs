// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): not the real package. Loads succeed a frame later (with no ad unit id they fail); a shown ad closes at once.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class Reward : EventArgs
	{
	}

	// What the interstitial and the rewarded video share in this stand-in: a load a frame later,
	// readiness until shown or a scene load, and the close.
	public abstract class AdMobAd
	{
		int loaded = -1;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdFailedToLoad, OnAdClosed;

		protected void Load(string adUnitId)
		{
			AdSdk.Later(() =>
			{
				if (string.IsNullOrEmpty(adUnitId))
				{
					OnAdFailedToLoad?.Invoke(this, EventArgs.Empty);
					return;
				}
				loaded = AdSdk.Gen;
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			});
		}

		public bool IsLoaded() => loaded == AdSdk.Gen;

		protected void Show(string what, Action reward)
		{
			if (IsLoaded())
			{
				loaded = -1;
				AdSdk.Show(what, reward, () => OnAdClosed?.Invoke(this, EventArgs.Empty));
			}
		}
	}

	public class InterstitialAd : AdMobAd
	{
		string adUnitId;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request) => Load(adUnitId);

		public void Show() => Show("AdMob: interstitial", null);

		public void Destroy()
		{
		}
	}

	public class RewardBasedVideoAd : AdMobAd
	{
		static RewardBasedVideoAd instance;
		public event EventHandler<Reward> OnAdRewarded;

		public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());

		internal static void Clear() => instance = null;

		public void LoadAd(AdRequest request, string adUnitId) => Load(adUnitId);

		public void Show() => Show("AdMob: rewarded video", () => OnAdRewarded?.Invoke(this, new Reward()));
	}
}
