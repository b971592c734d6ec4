// The start of the game as the engine does it: the data and save folders are set, the first scene
// ("Start") holds one GameObject with StartScene, and the player loop runs until Intro is loaded,
// then a few frames more. Everything the game logs is printed by the engine stand-in.
// Usage: dotnet run --project example [dataFolder] [saveFolder]
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length > 0)
			EngineHost.DataFolder = Path.GetFullPath(args[0]);
		string saves = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "game-example-saves");
		Directory.CreateDirectory(saves);
		Application.persistentDataPath = Path.GetFullPath(saves);
		Console.WriteLine("data folder: " + EngineHost.DataFolder);
		Console.WriteLine("save folder: " + Application.persistentDataPath);
		// The native sides of the ad, offer-wall, push and analytics plugins (stubs/Natives).
		Natives.Install();

		Application.LoadLevel("Start");
		EngineHost.Frame();
		new GameObject("StartScene").AddComponent<StartScene>();

		if (!EngineHost.RunUntil(() => Application.loadedLevelName == "Intro", 1000))
		{
			Console.WriteLine("Intro was not reached; scene: " + Application.loadedLevelName);
			return 1;
		}
		EngineHost.RunFrames(5);

		GameContext gc = GameContext.GetInstance;
		Console.WriteLine("scene: " + Application.loadedLevelName);
		Console.WriteLine("language: " + gc.currentLanguage + ", stage 101: " + gc.stageName.GetName(1, 1)
			+ ", coins: " + SaveDataManager.GetInstance.GetCoinNumber());

		// Quitting saves the game (GameContextWorker.OnApplicationQuit).
		EngineHost.ApplicationQuit();
		return 0;
	}
}
