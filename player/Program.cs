using System;
using UnityEngine;

/// <summary>
/// The host: registers the scenes, loads one, runs frames and reads typed commands, one a line.
/// dotnet run --project player [-- SCENE] [--prefs FILE] [--seed N]
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		var scene = Scenes.Main;
		var prefs = "player.prefs";
		var seed = Environment.TickCount;
		for (var i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length)
			{
				prefs = args[++i];
			}
			else if (args[i] == "--seed" && i + 1 < args.Length)
			{
				seed = int.Parse(args[++i]);
			}
			else
			{
				scene = args[i];
			}
		}

		PlayerPrefs.Open(prefs);
		UnityEngine.Random.InitState(seed);
		Scenes.Register();
		Engine.LoadScene(scene);
		Engine.Step();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Commands.Execute(line))
			{
				return;
			}
		}
		Commands.Quit();
	}
}
