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
	static bool withMenu;

	static void Prepare()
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
		// The boot objects the menu relies on, as the menu tests' builder makes them.
		if (withMenu) MenuScene.Factories();
	}

	static void Build(string scene)
	{
		Scenes.Add(scene);
		switch (scene)
		{
		case "Intro":
			new GameObject("ScaleformCamera").AddComponent<ScaleformCamera>();
			new GameObject("galrarexWorker").AddComponent<GalrarexWrapper>();
			if (GameObject.Find("PushManager") == null) new GameObject("PushManager").AddComponent<PushManager>();
			GameObject intro = new GameObject("Intro");
			new GameObject("LogoJalsavel").transform.parent = intro.transform;
			intro.AddComponent<Intro>();
			break;
		case "Loading":
			new GameObject("LoadingSceneAni").AddComponent<LoadingSceneAni>();
			break;
		case "Factories":
			if (GameObject.Find("GMSManager") == null) new GameObject("GMSManager").AddComponent<GMSManager>();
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
	public static HubManager Run(bool firstRun = false, bool menu = false)
	{
		withMenu = menu;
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

	/// <summary>
	/// The menu scene as the menu tests' builder (MenuScene) makes it, entered online. The server holds a notice, so
	/// the first-entry chain waits on the GMS notice while the test gives the scene what MenuScene leaves bare: the
	/// gift popup (CSNotice) and the leaderboard's row template.
	/// </summary>
	public static ControlUIPanel OpenMenu()
	{
		if (GameServer.Notices.Count == 0) GameServer.Notices.Add(new[] { "Welcome to the mansion", "2026-12-13" });
		MenuScene.Open();
		ControlUIPanel cp = MenuScene.Get<ControlUIPanel>("ControlUIPanels");
		MenuScene.Make(cp.CSNotice, "CSTitle:UILabel,SelectFont", "CSConfirm/Label:UILabel,SelectFont", "CS:UILabel");
		cp.CSNotice.AddComponent<CSNotice>();
		Transform board = cp.leaderBoard.transform;
		MenuScene.Make(board.Find("LogIn/UserList/Users/User").gameObject, "UserPhoto:UITexture", "UserName:UILabel,SelectFont",
			"UserDescription:UILabel", "UserRank:UILabel");
		MenuScene.Make(board.gameObject, "LeaderBoard/MyScoreTab/User/UserName:SelectFont");
		return cp;
	}

	/// <summary>The player confirms the notice and leaves the leaderboard that follows, back to the title.</summary>
	public static void PassNotices(ControlUIPanel cp)
	{
		cp.GMSNotice.SendMessage("Confirm");
		Assert.True(EngineHost.RunUntil(() => cp.GetSceneState() == ControlUIPanel.SceneState.LEADERBOARD, 10));
		MenuScene.Click("ControlUIPanels", "ClickBack");
		EngineHost.RunFrames(40);
		Assert.Equal(ControlUIPanel.SceneState.MAIN, cp.GetSceneState());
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
		HubManager hub = Launch.Run(menu: true);
		Assert.False(hub.IsGuest());
		Assert.Equal(MemberUid, hub.hubuid);
		Assert.Equal("Alice", SaveDataManager.GetInstance.UserName);

		// A logout prompt that is cancelled leaves the notice a plain reset prompt: Confirm resets, no logout.
		SaveDataManager.GetInstance.SetStageScore(1, 1, 500);
		ControlUIPanel cp = Launch.OpenMenu();
		Launch.PassNotices(cp);
		OpenSettings();
		MenuScene.Click("SettingPanel", "ClickLogout");
		EngineHost.Frame();
		cp.InitNotice.SendMessage("ClickButton", cp.InitNotice.transform.Find("Cancel").gameObject);
		MenuScene.Click("SettingPanel", "ClickInitialize");
		EngineHost.Frame();
		cp.InitNotice.SendMessage("ClickButton", cp.InitNotice.transform.Find("Confirm").gameObject);
		EngineHost.RunFrames(10);
		Assert.Equal(0, SaveDataManager.GetInstance.GetStageScore(1, 1));
		Assert.Equal(MemberUid, hub.hubuid);
		Assert.Equal("MainMenu_working", Application.loadedLevelName);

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

	[Fact]
	public void CloudSaveUploadWipesLocalDataAndDownloadBringsItBack()
	{
		GameHost.NewGame();
		C2SHub.SignInMember(MemberUid, "Alice");
		HubManager hub = Launch.Run(menu: true);
		SaveDataManager sdm = SaveDataManager.GetInstance;
		int coins = sdm.GetCoinNumber();
		sdm.AddCoindNumber(300);
		sdm.SetStageScore(1, 1, 500);
		ControlUIPanel cp = Launch.OpenMenu();
		Launch.PassNotices(cp);
		OpenSettings();
		GameObject confirm = cp.QuitNotice.transform.Find("QuitConfirm").gameObject;

		MenuScene.Click("SettingPanel", "ClickSave");
		EngineHost.RunFrames(2);
		cp.QuitNotice.SendMessage("ClickButton", confirm);
		Assert.True(EngineHost.RunUntil(() => hub.IsCompleteUpload == 1 && sdm.GetCoinNumber() == coins, 10));
		Assert.Equal(0, sdm.GetStageScore(1, 1));
		Assert.Equal("UPLOAD_CONFIRM", C2SHub.Current.saves[MemberUid].status);

		EngineHost.RunFrames(40);
		MenuScene.Click("SettingPanel", "ClickLoad");
		EngineHost.RunFrames(2);
		cp.QuitNotice.SendMessage("ClickButton", confirm);
		Assert.True(EngineHost.RunUntil(() => hub.IsCompleteDownload == 1, 10));
		EngineHost.RunFrames(2);
		Assert.Equal(coins + 300, sdm.GetCoinNumber());
		Assert.Equal(500, sdm.GetStageScore(1, 1));
		Assert.Equal("DOWNLOAD_CONFIRM", C2SHub.Current.saves[MemberUid].status);   // the server copy is used once
	}

	[Fact]
	public void CloudSaveIsRefusedToAGuest()
	{
		GameHost.NewGame();
		Launch.Run(menu: true);
		ControlUIPanel cp = Launch.OpenMenu();
		Launch.PassNotices(cp);
		OpenSettings();
		MenuScene.Click("SettingPanel", "ClickSave");
		EngineHost.RunFrames(2);
		Assert.True(cp.networkNotice.activeSelf);
		Assert.Contains("hub account", cp.networkNotice.transform.Find("DialogBox").GetComponent<UILabel>().text);
		Assert.DoesNotContain(EngineHost.Log, l => l.Contains("savedata"));
	}

	[Fact]
	public void InviteAFriendCountsTheInviteAndKeepsTheInvitedIds()
	{
		GameHost.NewGame();
		C2SHub.SignInMember(MemberUid, "Alice", "fb-alice");
		C2SHub.SetFriends("friends/other", new C2SHub.Friend { id = "carol", uid = "700000003", name = "Carol", picture = "" });
		C2SHub.SetFriends(SocialService.Facebook, new C2SHub.Friend { uid = "fb-bob", name = "Bob", picture = "" });
		Launch.Run(menu: true);
		ControlUIPanel cp = Launch.OpenMenu();
		cp.GMSNotice.SendMessage("Confirm");
		Assert.True(EngineHost.RunUntil(() => cp.GetSceneState() == ControlUIPanel.SceneState.LEADERBOARD, 10));

		// The leaderboard's invite page, as the scene holds it.
		GameObject page = cp.leaderBoard.inviteFriend;
		GameObject row = MenuScene.Make(page, "FriendList/Friends/Friend:BoxCollider");
		MenuScene.Make(row, "SNS/Sprite:UISprite", "Name/DialogBox:UILabel", "Picture/Texture:UITexture");
		row.AddComponent<InviteFriendBox>();
		page.AddComponent<InviteFriend>().ConfirmButton = MenuScene.Make(page, "Confirm");
		cp.leaderBoard.SendMessage("ClickInviteFriend");
		Assert.True(page.activeSelf);
		GameObject carol = GameObject.Find("Friend001"), bob = GameObject.Find("Friend002");
		Assert.Equal("Carol", carol.transform.Find("Name/DialogBox").GetComponent<UILabel>().text);
		Assert.Equal("galrarexHub_long", carol.transform.Find("SNS/Sprite").GetComponent<UISprite>().spriteName);
		Assert.Equal("Bob", bob.transform.Find("Name/DialogBox").GetComponent<UILabel>().text);

		// A drag over the list is not a tap.
		Input.mousePosition = new Vector3(100, 100, 0);
		Input.SetMouseButton(0, true);
		EngineHost.Frame();
		Input.mousePosition = new Vector3(100, 160, 0);
		EngineHost.Frame();
		Input.SetMouseButton(0, false);
		carol.SendMessage("InviteFriend");
		Assert.Equal(0, SaveDataManager.GetInstance.GetInviteToFriendNumber());

		Input.SetMouseButton(0, true);
		EngineHost.Frame();
		Input.SetMouseButton(0, false);
		carol.SendMessage("InviteFriend");
		Assert.True(cp.InviteNotice.activeSelf);
		Assert.False(page.GetComponent<InviteFriend>().ConfirmButton.activeSelf);
		EngineHost.RunFrames(2);
		Assert.Contains(EngineHost.Log, l => l.StartsWith("[C2SHub] AsyncRequest message/write") && l.Contains("700000003") && l.Contains("Alice invites you"));
		Assert.Equal(1, SaveDataManager.GetInstance.GetInviteToFriendNumber());
		Assert.Equal(",700000003", PlayerPrefs.GetString(MemberUid + "invitedHubFriend"));

		// The back key closes the page and the notice, and shows the leaderboard again.
		EngineHost.RunFrames(40);
		Input.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.False(page.activeSelf);
		Assert.False(cp.InviteNotice.activeSelf);
		Assert.True(cp.leaderBoard.leaderBoard.activeSelf);
	}

	[Fact]
	public void ShareFillsTheTextAndReachesTheSdk()
	{
		GameHost.NewGame();
		C2SHub.SignInMember(MemberUid, "Alice");
		Launch.Run();
		GameContext gc = GameContext.GetInstance;
		gc.ThemeLevel = 1;
		gc.stageLevel = 24;
		SaveDataManager.GetInstance.SetStageScore(1, 24, 850);

		// The clear panel's share buttons.
		GameObject panel = new GameObject("SendSNS");
		GameObject facebook = Child(panel, "Facebook_button"), google = Child(panel, "Google_button");
		foreach (GameObject b in new[] { facebook, google }) Child(b, "Label").AddComponent<UILabel>().gameObject.AddComponent<SelectFont>();
		panel.AddComponent<SendSNS>();
		EngineHost.Frame();
		Assert.True(panel.activeSelf);

		EngineHost.Log.Clear();
		panel.SendMessage("MentionToSNS_StageClear", facebook);
		SNSManager.TrophyName = "Explorer";
		panel.SendMessage("MentionToSNS_Trophy", google);
		string[] shares = EngineHost.Log.FindAll(l => l.StartsWith("[C2SHub] SocialRequest")).ToArray();
		Assert.Equal(3, shares.Length);
		Assert.Contains("facebook share", shares[0]);
		Assert.Contains("Alice cleared room 1-24 with 850 points.", shares[0]);
		Assert.Contains("Alice got out of the first mansion.", shares[1]);
		Assert.Contains("googleplus share", shares[2]);
		Assert.Contains("Alice earned the trophy Explorer.", shares[2]);
	}

	[Fact]
	public void ConnectAccountSendsAGuestToJoinAndAMemberHome()
	{
		GameHost.NewGame();
		HubManager hub = Launch.Run();
		GameObject connect = new GameObject("ConnectHub");
		connect.AddComponent<ConnectHub>();

		connect.SendMessage("Connect");
		Assert.Contains("[C2SHub] GuestAcquireUid (join dialog)", EngineHost.Log);
		EngineHost.RunFrames(2);
		Assert.True(hub.IsGuest());   // the player closed the join dialog

		// The player signs up, but the hub refuses the bind (another account signed in meanwhile): the guest id stays.
		string guest = PlayerPrefs.GetString("guestuid");
		C2SHub.SignInMember(MemberUid, "Alice");
		connect.SendMessage("Connect");
		C2SHub.SignInMember("700000002", "Bob");
		EngineHost.RunFrames(2);
		Assert.True(hub.IsGuest());
		Assert.Equal(guest, PlayerPrefs.GetString("guestuid"));

		C2SHub.SignInMember(MemberUid, "Alice");   // this time the bind goes through
		connect.SendMessage("Connect");
		Assert.True(EngineHost.RunUntil(() => !hub.IsGuest(), 10));
		Assert.Equal(MemberUid, hub.hubuid);
		Assert.Equal("", PlayerPrefs.GetString("guestuid"));

		connect.SendMessage("Connect");
		Assert.Contains("[C2SHub] ShowDialog home", EngineHost.Log);
	}

	/// <summary>Settings (MenuScene's buttons carry the colliders SettingPanel switches off under a notice).</summary>
	static void OpenSettings()
	{
		MenuScene.Click("ControlUIPanels", "MainToSetting");
		EngineHost.RunFrames(40);
	}

	static GameObject Child(GameObject parent, string path)
	{
		GameObject go = parent;
		foreach (string name in path.Split('/'))
		{
			Transform t = go.transform.Find(name);
			if (t == null)
			{
				t = new GameObject(name).transform;
				t.parent = go.transform;
			}
			go = t.gameObject;
		}
		return go;
	}

	static C2SHub.State JsonRead(string path)
	{
		return System.Text.Json.JsonSerializer.Deserialize<C2SHub.State>(File.ReadAllText(path), new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
	}
}
