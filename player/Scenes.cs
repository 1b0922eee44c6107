using UnityEngine;

/// <summary>
/// The scenes of the build settings, each made in code by its builder.
/// </summary>
public static class Scenes
{
	public const string Main = "Main";
	public const string Ads = "DordevelAdsTestScene";

	public static void Register()
	{
		Engine.RegisterScene(Main, MainScene.Build);
		Engine.RegisterScene(Ads, AdsTestScene.Build);
	}
}
