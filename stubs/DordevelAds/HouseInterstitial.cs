// Stand-in for the Dordevel house-ads service: not the real package. An interstitial loads a frame later; a shown one closes at once.
using System;

namespace DordevelAds
{
	public class HouseInterstitial
	{
		int loaded = -1;
		public event Action OnLoaded, OnClosed;

		public HouseInterstitial(string token)
		{
		}

		public void Load()
		{
			AdSdk.Later(() =>
			{
				loaded = AdSdk.Gen;
				OnLoaded?.Invoke();
			});
		}

		public bool IsLoaded() => loaded == AdSdk.Gen;

		public void Show()
		{
			if (IsLoaded())
			{
				loaded = -1;
				AdSdk.Show("Dordevel Ads: interstitial", null, OnClosed);
			}
		}
	}
}
