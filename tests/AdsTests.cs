using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Dordevel;
using UnityEngine;
using Xunit;

public class AdsTests
{
	static readonly string Tokens = Path.Combine(AppContext.BaseDirectory, "Resources", "DordevelTokens.txt");

	// The ads scene started with these queue tokens in place of the file's empty ones, and the
	// token named emptied; the file is back as it was once the scene has started.
	static DordevelPlugin Start(string interstitial, string rewarded, string emptied = "none")
	{
		var original = File.ReadAllText(Tokens);
		try
		{
			var tokens = original.Replace("Queue_interstitial=", "Queue_interstitial=" + interstitial).Replace("Queue_rewarded=", "Queue_rewarded=" + rewarded);
			File.WriteAllText(Tokens, Regex.Replace(tokens, "^" + emptied + "=.*$", emptied + "=", RegexOptions.Multiline));
			TestHost.Start(Scenes.Ads);
		}
		finally
		{
			File.WriteAllText(Tokens, original);
		}
		Engine.Run(0.2f);
		return DordevelLocator.getPlugin();
	}

	static string Log(Action action)
	{
		var console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	[Fact]
	public void PanelsShowTheDefaultQueuesAndTheirAds()
	{
		TestHost.Start(Scenes.Ads);
		var log = Log(() => TestHost.Run("wait 2", "click Admob NS", "click UnityAds REW", "click Vungle REW", "wait 1"));
		Assert.Contains("AdMob: interstitial shown", log);
		Assert.Single(log.Split('\n'), line => line.StartsWith("reward callback: True"));
		Assert.Equal("NS  Enabled: True, Ready: True", TestHost.Text("Admob Interstitial"));
		Assert.Equal("REW Enabled: True, Ready: True", TestHost.Text("UnityAds Rewarded"));
		Assert.Equal("NS  Enabled: True, Ready: True", TestHost.Text("DordevelAds Interstitial"));
		Assert.Equal("REW Enabled: False, Ready: False", TestHost.Text("Vungle Rewarded"));
	}

	[Fact]
	public void ShowInterstitialSkipsDisabledAndUnreadyNetworksAndAClosedOneReloads()
	{
		// Tapjoy has no interstitial (disabled), IronSource is never ready.
		var plugin = Start("5, 9, 3, 1", "");
		Assert.Contains("Show interstitial: Vungle", Log(plugin.ShowInterstitial));
		Assert.Contains("Show interstitial: DordevelAds", Log(plugin.ShowInterstitial));
		Assert.Contains("No interstitial ready", Log(plugin.ShowInterstitial));
		Engine.Step();
		Assert.Contains("Show interstitial: Vungle", Log(plugin.ShowInterstitial));
		Assert.Contains("Show interstitial: DordevelAds", Log(plugin.ShowInterstitial));
	}

	[Fact]
	public void AFailedAdMobLoadAndAnExpiredAdColonyAdAreLoadedAgain()
	{
		// AdMob's interstitial fails with its ad unit emptied; the unit is back for the next load.
		Start("0", "4", "AdMob_Interstitial");
		var admob = NetworksFactory.GetWrapperFor(AdNetwork.Admob).GetInterstitial();
		var adcolony = NetworksFactory.GetWrapperFor(AdNetwork.Adcolony).GetRewarded();
		Assert.False(admob.IsInterstitialReady());
		Assert.True(adcolony.IsRewardedReady());
		Engine.Run(AdColony.Ads.ExpirySeconds + 1);
		Assert.True(admob.IsInterstitialReady());
		Assert.True(adcolony.IsRewardedReady());
	}

	[Fact]
	public void RewardsReachTheCallbackFromWrappersAndAppLovinEvents()
	{
		var plugin = Start("", "3, 7, 4");
		var rewards = new List<bool>();
		plugin.ShowRewardedVideoAd(AdNetwork.Vungle, rewards.Add);
		plugin.ShowRewardedVideoAd(AdNetwork.Applovin, rewards.Add);
		plugin.ShowRewardedVideoAd(AdNetwork.Adcolony, rewards.Add);
		// Unity Ads, on by default, is out of the queues now.
		plugin.ShowRewardedVideoAd(AdNetwork.UnityAds, rewards.Add);
		Assert.Equal(new[] { true, true, true }, rewards);
		Assert.False(NetworksFactory.GetWrapperFor(AdNetwork.UnityAds).GetRewarded().IsRewardedEnabled());

		// An AdColony view closed before its end grants no reward.
		Engine.Step();
		AdColony.Ads.CloseEarlyForTests(true);
		try
		{
			plugin.ShowRewardedVideoAd(AdNetwork.Adcolony, rewards.Add);
		}
		finally
		{
			AdColony.Ads.CloseEarlyForTests(false);
		}
		Assert.Equal(new[] { true, true, true }, rewards);
	}
}
