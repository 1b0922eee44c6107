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

	public class InterstitialAd
	{
		int loaded = -1;
		string adUnitId;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdFailedToLoad, OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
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

		public void Show()
		{
			if (IsLoaded())
			{
				loaded = -1;
				AdSdk.Show("AdMob: interstitial", null, () => OnAdClosed?.Invoke(this, EventArgs.Empty));
			}
		}

		public void Destroy()
		{
		}
	}

	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd instance;
		int loaded = -1;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdFailedToLoad, OnAdClosed;
		public event EventHandler<Reward> OnAdRewarded;

		public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());

		internal static void Clear() => instance = null;

		public void LoadAd(AdRequest request, string adUnitId)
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

		public void Show()
		{
			if (IsLoaded())
			{
				loaded = -1;
				AdSdk.Show("AdMob: rewarded video", () => OnAdRewarded?.Invoke(this, new Reward()), () => OnAdClosed?.Invoke(this, EventArgs.Empty));
			}
		}
	}
}
