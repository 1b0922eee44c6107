// Stand-in for the Vungle SDK: not the real package. Placements load a frame later once init ran; a played ad is a completed view and closes at once.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs : EventArgs
{
	public bool IsCompletedView { get; set; }
}

public static class Vungle
{
	static int initialized = -1;
	static Dictionary<string, int> loaded = new Dictionary<string, int>();

	public static event Action<string, bool> adPlayableEvent;
	public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

	public static void init(string appId)
	{
		AdSdk.Wake();
		initialized = AdSdk.Gen;
	}

	public static void loadAd(string placementId)
	{
		AdSdk.Later(() =>
		{
			if (initialized == AdSdk.Gen)
			{
				loaded[placementId] = AdSdk.Gen;
			}
			adPlayableEvent?.Invoke(placementId, isAdvertAvailable(placementId));
		});
	}

	public static bool isAdvertAvailable(string placementId) => loaded.TryGetValue(placementId, out int gen) && gen == AdSdk.Gen;

	public static void playAd(string placementId)
	{
		if (isAdvertAvailable(placementId))
		{
			loaded.Remove(placementId);
			AdSdk.Show("Vungle: " + placementId, null, () => onAdFinishedEvent?.Invoke(placementId, new AdFinishedEventArgs { IsCompletedView = true }));
		}
	}
}
