using System;
using Dordevel;
using Dordevel.Example;
using UnityEngine;

/// <summary>
/// The ads example scene: a panel per network with its interstitial and rewarded state and the
/// buttons that show them; back (Escape) loads the scene again.
/// </summary>
public static class AdsTestScene
{
	public static void Build()
	{
		// The scene starts the plugin, so the networks begin to load at once.
		DordevelLocator.getPlugin();

		Transform canvas = global::Build.Add<Canvas>("Canvas").transform;
		foreach (AdNetwork network in Enum.GetValues(typeof(AdNetwork)))
		{
			float y = 1820 - (int)network * 170;
			// Wired while inactive: NetworkInfo's OnEnable starts its refresh with the fields set.
			GameObject panel = global::Build.Go(network + " Info", canvas, new Vector3(540, y), false);
			NetworkInfo info = panel.AddComponent<NetworkInfo>();
			global::Build.Set(info, "network", network);
			global::Build.Set(info, "title", global::Build.Text(network + " Title", panel.transform, new Vector3(540, y + 50)));
			global::Build.Set(info, "interstitial", global::Build.Text(network + " Interstitial", panel.transform, new Vector3(350, y)));
			global::Build.Set(info, "rewarded", global::Build.Text(network + " Rewarded", panel.transform, new Vector3(350, y - 50)));
			global::Build.Button(network + " NS", panel.transform, new Vector3(900, y), info.ShowNS);
			global::Build.Button(network + " REW", panel.transform, new Vector3(900, y - 50), info.ShowRew);
			panel.SetActive(true);
		}
		global::Build.Go("BackPressed").AddComponent<BackPressed>();
	}
}
