using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts a scene as the player does, on a fresh engine and a prefs file of the test's own.
/// </summary>
public static class TestHost
{
	public static string Start(string scene = Scenes.Main, int seed = 1, string prefsPath = null)
	{
		Engine.Reset();
		prefsPath = prefsPath ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".prefs");
		PlayerPrefs.Open(prefsPath);
		Random.InitState(seed);
		Scenes.Register();
		Engine.LoadScene(scene);
		Engine.Step();
		return prefsPath;
	}

	public static void Run(params string[] commands)
	{
		foreach (var command in commands)
		{
			Commands.Execute(command);
		}
	}

	/// <summary>
	/// What the active object's Text shows.
	/// </summary>
	public static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}
}
