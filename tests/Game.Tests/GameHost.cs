using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine and the game keep static state (the scene, singletons): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helper: a clean engine and game for each test, and the game's start as the engine runs it.
/// </summary>
public static class GameHost
{
	/// <summary>
	/// Resets the engine (EngineHost.Reset; platform Android, system language English, network
	/// reachable), points Application.persistentDataPath at saveFolder (null: a fresh temp folder)
	/// and drops every singleton the game keeps (Singleton&lt;T&gt; instances such as GameContext,
	/// SaveDataManager, CFileManager, and static instance fields such as HubManager's), so that the
	/// next GetInstance starts over and reads the saves again. Returns the save folder.
	/// </summary>
	// Every test's GMS traffic goes to the server stand-in on 127.0.0.1, never to the code's own host.
	static GameHost()
	{
		Environment.SetEnvironmentVariable("GMS_SERVER_URL", GameServer.Start());
	}

	public static string NewGame(string saveFolder = null)
	{
		EngineHost.Reset();
		Application.platform = RuntimePlatform.Android;
		Application.systemLanguage = SystemLanguage.English;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		if (saveFolder == null)
		{
			saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		}
		Directory.CreateDirectory(saveFolder);
		Application.persistentDataPath = saveFolder;

		foreach (Type type in typeof(Singleton<>).Assembly.GetTypes())
		{
			if (type.IsGenericTypeDefinition)
				continue;
			PropertyInfo getInstance = type.GetProperty("GetInstance", BindingFlags.Public | BindingFlags.Static);
			if (getInstance != null && getInstance.PropertyType == type && type.IsClass)
			{
				typeof(Singleton<>).MakeGenericType(type)
					.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
			{
				if (field.IsLiteral || field.IsInitOnly)
					continue;
				if (field.FieldType == type || typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
					field.SetValue(null, null);
			}
		}
		return saveFolder;
	}

	/// <summary>
	/// The game's start: the first scene, "Start", holds a GameObject with StartScene; frames run
	/// until Intro is loaded.
	/// </summary>
	public static void Boot()
	{
		Application.LoadLevel("Start");
		EngineHost.Frame();
		new GameObject("StartScene").AddComponent<StartScene>();
		if (!EngineHost.RunUntil(() => Application.loadedLevelName == "Intro", 1000))
			throw new InvalidOperationException("Intro was not reached: " + Application.loadedLevelName);
	}
}
