/*
 * Checks QueueParser, which turns three comma-separated id lists for interstitial, banner and
 * rewarded ads into ordered network queues and answers which networks and placements are on, and
 * NetworksFactory, which hands out one wrapper per network. Ids are trimmed before parsing, an
 * unparsable id reads as the same network as id 0, and an empty or null list falls back to a
 * default per placement.
 */
using System;
using System.Linq;
using Dordevel;
using Xunit;

public class QueueParserTests
{
	[Fact]
	public void ParsesIdsWithSpacesAndReadsUnparsableAsAdmob()
	{
		var parser = new QueueParser(" 7, x ,3", "8", "2 , 9");
		// Order follows the string, and the bad entry keeps its slot in place of being dropped.
		Assert.Equal(new[] { AdNetwork.Applovin, AdNetwork.Admob, AdNetwork.Vungle }, parser.GetInterstitialQueue());
		Assert.Equal(new[] { AdNetwork.Chartboost }, parser.GetBannerQueue());
		Assert.Equal(new[] { AdNetwork.UnityAds, AdNetwork.IronSource }, parser.GetRewardedQueue());
	}

	[Fact]
	public void EmptyQueuesTakeTheDefaults()
	{
		var parser = new QueueParser("", null, "");
		Assert.Equal(new[] { AdNetwork.DordevelAds, AdNetwork.Admob }, parser.GetInterstitialQueue());
		Assert.Equal(new[] { AdNetwork.Admob }, parser.GetBannerQueue());
		Assert.Equal(new[] { AdNetwork.UnityAds }, parser.GetRewardedQueue());
		// A network in no queue, defaults included, is off.
		Assert.False(parser.IsNetworkEnabled(AdNetwork.Vungle));
	}

	[Fact]
	public void DuplicatesAndSettingsMergeAcrossQueues()
	{
		var parser = new QueueParser("3,3,0", "3", "3,3");
		// Repeated ids stay in the queue, in order.
		Assert.Equal(new[] { AdNetwork.Vungle, AdNetwork.Vungle, AdNetwork.Admob }, parser.GetInterstitialQueue());
		foreach (AdPlacement placement in Enum.GetValues(typeof(AdPlacement)))
		{
			// The same network named in all three lists is on for every placement.
			Assert.True(parser.IsNetworkEnabledFor(AdNetwork.Vungle, placement));
		}
		// Admob's own default turns its banner on though the banner queue leaves it out.
		Assert.True(parser.IsNetworkEnabledFor(AdNetwork.Admob, AdPlacement.Banner));
		// Appearing only in the interstitial queue does not turn rewarded on.
		Assert.False(parser.IsNetworkEnabledFor(AdNetwork.Admob, AdPlacement.Rewarded));
	}

	[Fact]
	public void DisableAdsTurnsEverythingOffForGood()
	{
		var parser = new QueueParser("1", "0", "2");
		parser.DisableAds();
		// Loading queues after DisableAds turns nothing back on.
		parser.SetQueueJson("1", "0", "2");
		Assert.False(parser.IsNetworkEnabledFor(AdNetwork.DordevelAds, AdPlacement.Interstitial));
		Assert.False(parser.IsNetworkEnabled(AdNetwork.UnityAds));
		Assert.False(parser.IsPlacementEnabled(AdPlacement.Banner));
	}

	[Fact]
	public void FactoryKeepsOneWrapperPerNetworkAndFallsBackToTheDummy()
	{
		var networks = (AdNetwork[])Enum.GetValues(typeof(AdNetwork));
		var wrappers = networks.Select(NetworksFactory.GetWrapperFor).ToList();
		// A second round returns the same wrappers in the same order, so each network keeps one
		// instance.
		Assert.Equal(wrappers, networks.Select(NetworksFactory.GetWrapperFor));
		Assert.Equal(networks.Length, wrappers.Distinct().Count());
		var dummy = NetworksFactory.GetDummy();
		Assert.DoesNotContain(dummy, wrappers);
		// A value outside the enum gets the dummy.
		Assert.Same(dummy, NetworksFactory.GetWrapperFor((AdNetwork)42));
		// A network can return the dummy's own ad object for a format, though its wrapper differs
		// from the dummy.
		Assert.Same(dummy.GetInterstitial(), NetworksFactory.GetWrapperFor(AdNetwork.Tapjoy).GetInterstitial());
		Assert.Same(dummy.GetRewarded(), NetworksFactory.GetWrapperFor(AdNetwork.Facebook).GetRewarded());
	}
}
