// Stand-in for the AppLovin SDK: not the real package. Loads succeed a frame later; events go by SendMessage to the listener object; a shown ad closes and reloads.
using UnityEngine;

public static class AppLovin
{
	static string listener;
	static int inter = -1, rewarded = -1;

	public static void InitializeSdk()
	{
	}

	public static void SetUnityAdListener(string gameObjectName)
	{
		listener = gameObjectName;
	}

	public static void PreloadInterstitial()
	{
		AdSdk.Later(() =>
		{
			inter = AdSdk.Gen;
			Send("LOADEDINTER");
		});
	}

	public static void LoadRewardedInterstitial()
	{
		AdSdk.Later(() =>
		{
			rewarded = AdSdk.Gen;
			Send("LOADEDREWARDED");
		});
	}

	public static bool HasPreloadedInterstitial() => inter == AdSdk.Gen;

	public static bool IsIncentInterstitialReady() => rewarded == AdSdk.Gen;

	public static void ShowInterstitial()
	{
		if (HasPreloadedInterstitial())
		{
			inter = -1;
			Send("DISPLAYEDINTER");
			AdSdk.Show("AppLovin: interstitial", null, () => Send("HIDDENINTER"));
			PreloadInterstitial();
		}
	}

	public static void ShowRewardedInterstitial()
	{
		if (IsIncentInterstitialReady())
		{
			rewarded = -1;
			Send("DISPLAYEDREWARDED");
			AdSdk.Show("AppLovin: rewarded", () => Send("REWARDAPPROVEDINFO"), () => Send("HIDDENREWARDED"));
			LoadRewardedInterstitial();
		}
	}

	static void Send(string ev)
	{
		GameObject go = listener == null ? null : GameObject.Find(listener);
		if (go != null)
		{
			go.SendMessage("onAppLovinEventReceived", ev);
		}
	}
}
