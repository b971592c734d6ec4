using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using C2SHub2Plugin;
using UnityEngine;
using Xunit;

/// <summary>
/// The launch as the engine runs it: Start, Intro (logo movies, terms, hub login), Loading, Factories, MainMenu_working.
/// The test plays the engine: it registers the hub prefab and builds what each scene holds; the game server
/// stand-in answers GMS (GMS_SERVER_URL points at it).
/// </summary>
public static class Launch
{
	public static readonly List<string> Scenes = new List<string>();

	static Launch()
	{
		Environment.SetEnvironmentVariable("GMS_SERVER_URL", GameServer.Start());
	}

	public static void Prepare()
	{
		GameServer.Start();
		Scenes.Clear();
		GameObject prefab = new GameObject("C2S_HUB_Mgr");
		EngineHost.RegisterPrefab("C2S_HUB_Mgr", prefab);
		prefab.AddComponent<HubManager>();
		// A new process: LoadingSceneAni's first trip starts from INTRO.
		typeof(LoadingSceneAni).GetField("preLoadScene", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, LoadingSceneAni.LoadScene.INTRO);
		LoadingSceneAni.nextLoadScene = LoadingSceneAni.LoadScene.MAINMENU;
		EngineHost.SceneLoaded += Build;
	}

	static void Build(string scene)
	{
		Scenes.Add(scene);
		switch (scene)
		{
		case "Intro":
			new GameObject("ScaleformCamera").AddComponent<ScaleformCamera>();
			new GameObject("galrarexWorker").AddComponent<GalrarexWrapper>();
			new GameObject("PushManager").AddComponent<PushManager>();
			GameObject intro = new GameObject("Intro");
			new GameObject("LogoJalsavel").transform.parent = intro.transform;
			intro.AddComponent<Intro>();
			break;
		case "Loading":
			new GameObject("LoadingSceneAni").AddComponent<LoadingSceneAni>();
			break;
		case "Factories":
			new GameObject("GMSManager").AddComponent<GMSManager>();
			break;
		case "ReHublogin":
			new GameObject("GalrarexHubRelogin").AddComponent<GalrarexHubRelogin>();
			break;
		}
	}

	public static List<Scaleform.GFx.Movie> Movies()
	{
		return GameObject.Find("ScaleformCamera").GetComponent<ScaleformCamera>().GetSFManager().SFMovieList;
	}

	/// <summary>From StartScene to MainMenu_working; Flash's part (the movies' last frames) is played here.</summary>
	public static HubManager Run(bool firstRun = false)
	{
		Prepare();
		if (!firstRun) PlayerPrefs.SetInt("SkipIntro", 1);
		GameHost.Boot();
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("ScaleformCamera") != null && Movies().Count > 0, 100));
		((GalrarexMovie)Movies()[0]).EndFrameLogoIntro();
		if (firstRun)
		{
			Assert.True(EngineHost.RunUntil(() => Movies().Count > 0, 1000));
			((OpeningMovie)Movies()[0]).EndFrame();
		}
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "MainMenu_working", 2000));
		return HubManager.Instance;
	}
}

public class HubTests
{
	const string MemberUid = "700000001";

	[Fact]
	public void LaunchFromIntroToMainMenuAsGuest()
	{
		string save = GameHost.NewGame();
		HubManager hub = Launch.Run(true);

		Assert.Equal(new[] { "Start", "ObjectFactory", "Intro", "Loading", "Factories", "MainMenu_working" }, Launch.Scenes.ToArray());
		Assert.Equal(1, PlayerPrefs.GetInt("SkipIntro"));
		Assert.True(hub.loggedin);
		Assert.True(hub.IsGuest());
		string uid = PlayerPrefs.GetString("guestuid");
		Assert.Equal(uid, hub.GetCurrentUid());
		C2SHub.State kept = JsonRead(Path.Combine(save, "c2shub.json"));
		Assert.Equal(uid, kept.sessionUid);
		Assert.False(string.IsNullOrEmpty(kept.guests[uid]));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LogoutGoesToReHubloginAndReloginBackToTheMenu()
	{
		GameHost.NewGame();
		C2SHub.SignInMember(MemberUid, "Alice");
		HubManager hub = Launch.Run();
		Assert.False(hub.IsGuest());
		Assert.Equal(MemberUid, hub.hubuid);
		Assert.Equal("Alice", SaveDataManager.GetInstance.UserName);

		// InitNotice.LogoutProcess, once the upload is done
		SaveDataManager.GetInstance.LogoutData();
		hub.LogoutHub();
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "ReHublogin", 100));
		Assert.Null(hub.hubuid);

		// GalrarexHubRelogin re-authenticates: the member signed out, so the game goes on as a guest.
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "MainMenu_working", 500));
		Assert.Contains("Loading", Launch.Scenes);
		Assert.True(hub.IsGuest());
		Assert.True(hub.loggedin);
	}

	static C2SHub.State JsonRead(string path)
	{
		return System.Text.Json.JsonSerializer.Deserialize<C2SHub.State>(File.ReadAllText(path), new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
	}
}
