using System;
using Dordevel;
using Dordevel.Example;
using UnityEngine;
using Builder = Build;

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

		Transform canvas = Builder.Add<Canvas>("Canvas").transform;
		foreach (AdNetwork network in Enum.GetValues(typeof(AdNetwork)))
		{
			float y = 1820 - (int)network * 170;
			// Wired while inactive: NetworkInfo's OnEnable starts its refresh with the fields set.
			GameObject panel = Builder.Go(network + " Info", canvas, new Vector3(540, y), false);
			NetworkInfo info = panel.AddComponent<NetworkInfo>();
			Builder.Set(info, "network", network);
			Builder.Set(info, "title", Builder.Text(network + " Title", panel.transform, new Vector3(540, y + 50)));
			Builder.Set(info, "interstitial", Builder.Text(network + " Interstitial", panel.transform, new Vector3(350, y)));
			Builder.Set(info, "rewarded", Builder.Text(network + " Rewarded", panel.transform, new Vector3(350, y - 50)));
			Builder.Button(network + " NS", panel.transform, new Vector3(900, y), info.ShowNS);
			Builder.Button(network + " REW", panel.transform, new Vector3(900, y - 50), info.ShowRew);
			panel.SetActive(true);
		}
		Builder.Go("BackPressed").AddComponent<BackPressed>();
	}
}
