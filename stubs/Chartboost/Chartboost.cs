// Stand-in for the Chartboost SDK (ChartboostSDK): not the real package. Initializes and caches a frame later; a shown ad closes and is cached again.
using System;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public enum CBImpressionError
	{
		Internal
	}

	public static class Chartboost
	{
		static int inter = -1, rewarded = -1;

		public static event Action<bool> didInitialize;
		public static event Action<CBLocation> didCacheInterstitial, didCacheRewardedVideo, didDismissRewardedVideo;
		/// <summary>
		/// This stub never raises these, so loads never fail; the real SDK reports failures such as
		/// no ad being available.
		/// </summary>
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		internal static void Clear()
		{
			didInitialize = null;
			didCacheInterstitial = didCacheRewardedVideo = didDismissRewardedVideo = null;
			didFailToLoadInterstitial = didFailToLoadRewardedVideo = null;
			didCompleteRewardedVideo = null;
		}

		/// <summary>
		/// Ignores both arguments and always reports success, unlike the real SDK, which can report
		/// a failed start.
		/// </summary>
		public static void CreateWithAppId(string appId, string appSignature)
		{
			AdSdk.Later(() => didInitialize?.Invoke(true));
		}

		public static void cacheInterstitial(CBLocation location)
		{
			AdSdk.Later(() =>
			{
				inter = AdSdk.Gen;
				didCacheInterstitial?.Invoke(location);
			});
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			AdSdk.Later(() =>
			{
				rewarded = AdSdk.Gen;
				didCacheRewardedVideo?.Invoke(location);
			});
		}

		public static bool hasInterstitial(CBLocation location) => inter == AdSdk.Gen;

		public static bool hasRewardedVideo(CBLocation location) => rewarded == AdSdk.Gen;

		public static void showInterstitial(CBLocation location)
		{
			if (hasInterstitial(location))
			{
				inter = -1;
				AdSdk.Show("Chartboost: interstitial", null, () => cacheInterstitial(location));
			}
		}

		public static void showRewardedVideo(CBLocation location)
		{
			if (hasRewardedVideo(location))
			{
				rewarded = -1;
				AdSdk.Show("Chartboost: rewarded video", () => didCompleteRewardedVideo?.Invoke(location, 1), () =>
				{
					didDismissRewardedVideo?.Invoke(location);
					cacheRewardedVideo(location);
				});
			}
		}
	}
}
