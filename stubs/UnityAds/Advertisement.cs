// Stand-in for Unity Ads (UnityEngine.Advertisements): not the real package. Every placement is ready once Initialize ran; a shown ad finishes at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static int initialized = -1;

		public static void Initialize(string gameId, bool testMode = false)
		{
			AdSdk.Wake();
			initialized = AdSdk.Gen;
		}

		public static bool IsReady(string placementId) => initialized == AdSdk.Gen;

		public static void Show(string placementId, ShowOptions showOptions = null)
		{
			Action<ShowResult> done = showOptions?.resultCallback;
			if (!IsReady(placementId))
			{
				done?.Invoke(ShowResult.Failed);
				return;
			}
			AdSdk.Show("Unity Ads: " + placementId, () => done?.Invoke(ShowResult.Finished), null);
		}
	}
}
