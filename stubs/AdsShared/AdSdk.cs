// Stand-in for the ad SDKs' native side (shared by the ad SDK stand-ins): not the real package. Runs SDK callbacks on a later frame and shows ads at once.
using System;
using System.Collections.Generic;
using UnityEngine;

// A hidden object kept across scene loads. Engine.Reset destroys it like everything else: its queued callbacks are
// dropped, Gen goes up (loads from earlier generations no longer count) and the SDKs' static events are cleared.
class AdSdk : MonoBehaviour
{
	static AdSdk live;
	public static int Gen;
	List<(int frame, float at, Action act)> queue = new List<(int, float, Action)>();

	// Makes the hidden object when there is none (SDK state made from now on belongs to it).
	public static AdSdk Wake()
	{
		if (live == null)
		{
			var go = new GameObject("[AdSDKs]");
			DontDestroyOnLoad(go);
			live = go.AddComponent<AdSdk>();
		}
		return live;
	}

	// Runs act in the first frame after this one that is at least seconds of game time away.
	public static void Later(Action act, float seconds = 0)
	{
		Wake().queue.Add((Time.frameCount, Time.time + seconds, act));
	}

	// A shown ad: logs "<what> shown", grants the reward if any, logs "<what> closed", then closes.
	public static void Show(string what, Action reward, Action close)
	{
		Debug.Log(what + " shown");
		reward?.Invoke();
		Debug.Log(what + " closed");
		close?.Invoke();
	}

	void Update()
	{
		Predicate<(int frame, float at, Action act)> isDue = q => q.frame < Time.frameCount && q.at <= Time.time;
		var due = queue.FindAll(isDue);
		queue.RemoveAll(isDue);
		foreach (var q in due)
		{
			q.act();
		}
	}

	void OnDestroy()
	{
		Gen++;
		GoogleMobileAds.Api.RewardBasedVideoAd.Clear();
		AdColony.Ads.Clear();
		ChartboostSDK.Chartboost.Clear();
	}
}
