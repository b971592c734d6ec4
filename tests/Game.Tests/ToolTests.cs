using System;
using System.IO;
using System.Linq;
using Scaleform.GFx;
using UnityEngine;
using Xunit;
using static MenuScene;
using static StageScene;

// Tutorials, story cut scenes, the map tool and the debug screens.
public class ToolTests
{
	static GameContext NewGame()
	{
		GameHost.NewGame();
		Natives.Install();
		GameContext gc = GameContext.GetInstance;
		gc.InitGameContext();
		return gc;
	}

	[Fact]
	public void YesOnAnUnclearedBonusStagePlaysItsMarionettePageWhichTurnsOnSwipesThenTheStageLoads()
	{
		// Stage 10 cleared opens bonus stage 22, not yet cleared. The Scaleform camera is Intro's, kept across scenes.
		var cp = MenuTests.EnterStages();
		SaveDataManager.GetInstance.SetUnLockStage(110);
		var camera = new GameObject("ScaleformCamera").AddComponent<ScaleformCamera>();
		EngineHost.SceneLoaded += name =>
		{
			if (name == "CutScene01") new GameObject("StoryCutScene").AddComponent<StoryCutScene>().gameObject.AddComponent<MainBGMInitializer>();
			if (name == "Loading") Loading();
		};
		EngineHost.RunFrames(62);
		var stages = Find("Stages");
		stages.SendMessage("ClickStage", stages.transform.Find("TB01S22").gameObject);
		EngineHost.RunFrames(2);
		stages.SendMessage("ClickStartNotice", cp.stageStartNotice.transform.Find("YesButton").gameObject);
		EngineHost.RunFrames(2);
		Assert.Equal("CutScene01", Application.loadedLevelName);
		var movie = (StoryMovie)camera.GetSFManager().SFMovieList.Single();
		Assert.Equal("theme01_Marionette.swf", movie.MovieName);

		// Flash registers its names: the language and the page, and the root that takes the swipes.
		var names = new Value();
		var root = new Value();
		movie.OnRegisterLocalNameCallback(names, root);
		Assert.Equal(2, names.Members["Lang"]);
		Assert.Equal(2, names.Members["page"]);

		Input.SetTouches(new Touch(new Vector2(400, 100), TouchPhase.Began));
		EngineHost.Frame();
		Input.SetTouches(new Touch(new Vector2(200, 100), TouchPhase.Ended));
		EngineHost.Frame();
		Input.SetTouches(new Touch(new Vector2(100, 100), TouchPhase.Began));
		EngineHost.Frame();
		Input.SetTouches(new Touch(new Vector2(105, 100), TouchPhase.Ended));
		EngineHost.Frame();
		Assert.Equal(new[] { "onEventNext" }, root.Invoked);

		movie.EndFrame();
		EngineHost.Frame();
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Empty(camera.GetSFManager().SFMovieList);
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "theme01", 100));
		Assert.Equal(22, GameContext.GetInstance.stageLevel);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void MapSelectLaunchesTheChosenThemeSceneAtTheChosenStage()
	{
		GameContext gc = NewGame();
		new GameObject("MapSelect").AddComponent<MapSelect>();
		GUI.Press("Theme3");
		EngineHost.Frame();
		GUI.Press("7");
		EngineHost.RunFrames(2);
		Assert.Equal("theme03", Application.loadedLevelName);
		Assert.Equal(3, gc.ThemeLevel);
		Assert.Equal(7, gc.stageLevel);
	}

	[Fact]
	public void RequestScreenSendsItsRequestToTheHubAndShowsTheAnswer()
	{
		NewGame();
		DebugWindow.debugString = string.Empty;
		for (int i = 1; i <= 9; i++)
			EngineHost.RegisterAsset("progress_" + i, new Texture2D(8, 8));
		new GameObject("DebugWindow").AddComponent<DebugWindow>();
		new GameObject("ProgressView").AddComponent<ProgressView>();
		new GameObject("Request").AddComponent<Request>();
		EngineHost.Frame();

		GUI.Press("My Info");
		EngineHost.Frame();
		GUI.Press("Request");
		EngineHost.RunFrames(3);
		Assert.Contains("[C2SHub] AsyncRequest user/me ", EngineHost.Log);
		Assert.Contains("error_code", DebugWindow.debugString);

		GUI.Press("Back");
		EngineHost.RunFrames(2);
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}

	// ------------------------------------------------------------------ the engine's part

	/// <summary>The MapTool scene: the main camera, the tool, its room prefab, background, background picker and room window.</summary>
	static void BuildMapTool()
	{
		Transform scene = Go(null, "MapToolScene").transform;
		scene.gameObject.SetActive(false);

		GameObject camera = MainCamera(scene, typeof(Camera));
		camera.transform.position = new Vector3(0, 0, -80);
		camera.GetComponent<Camera>().orthographicSize = 40;
		var room = Prefab("MapTool/Room", typeof(BoxCollider), typeof(RoomTool));
		// The room's box covers its cell, on the layer the tool's ray for items leaves out.
		room.layer = LayerMask.NameToLayer("room");
		room.GetComponent<BoxCollider>().size = new Vector3(Room.ROOMWIDTH, Room.ROOMHEIGHT, 1);
		Go(room.transform, "RoomBG", typeof(MeshRenderer));
		var tool = room.GetComponent<RoomTool>();
		Func<string, int, GameObject[]> walls = (side, n) => Enumerable.Range(0, n).Select(i => Go(room.transform, side + i)).ToArray();
		tool.wallObjUp = walls("up", 3);
		tool.wallObjDown = walls("down", 3);
		tool.wallObjRight = walls("right", 4);
		tool.wallObjLeft = walls("left", 4);

		var mapTool = Go(scene, "MapTool", typeof(MapTool), typeof(GUIText)).GetComponent<MapTool>();
		mapTool.objRoom = room;
		mapTool.BackGroundObj = Go(scene, "BackGround");
		foreach (string w in new[] { "BGWall_U", "BGWall_D", "BGWall_L", "BGWall_R" })
			Go(mapTool.BackGroundObj.transform, "BGWalls/" + w);
		var goal = Go(scene, "MapGoal", typeof(MapGoal), typeof(MeshRenderer)).GetComponent<MapGoal>();
		var art = mapTool.BackGroundImage = Go(scene, "MapBG", typeof(MeshRenderer), typeof(MapBG)).GetComponent<MapBG>();
		art.mapGoal = goal;
		art.BackgroundTheme1 = art.BackgroundTheme2 = art.BackgroundTheme3 = art.BackgroundTheme4 = new Texture[] { new Texture2D(8, 8) };
		mapTool.selectImage = C<SelectMapBG>(scene, "SelectMapBG");
		mapTool.viewEditRoom = C<RoomInfo>(scene, "RoomInfo");
		mapTool.viewEditRoom.map = mapTool;
		mapTool.viewEditRoom.goal = goal;
		scene.gameObject.SetActive(true);
	}

	/// <summary>The MapTest scene: the frame (tagged BackGround), the counter, the speech bubbles, cameras, the handle.</summary>
	static void BuildMapTest()
	{
		Transform scene = Go(null, "MapTestScene").transform;
		scene.gameObject.SetActive(false);
		// The stage's camera, in front of the map's centre with the whole map in view.
		GameObject camera = MainCamera(scene, typeof(Camera), typeof(CameraControl));
		camera.transform.position = new Vector3(0, 0, -100);
		camera.GetComponent<Camera>().orthographicSize = 40;
		Go(scene, "UI/Camera", typeof(Camera));
		GameObject frame = Go(scene, "MapTestFrame");
		frame.tag = "BackGround";
		foreach (string w in new[] { "BGWall_L", "BGWall_R", "BGWall_U", "BGWall_D" })
			Go(frame.transform, "BGWalls/" + w);
		frame.AddComponent<MapTestFrame>().BGWalls = frame.transform.Find("BGWalls");
		Counter(scene);
		var font = Prefab("Languages/font_English", typeof(UIFont)).GetComponent<UIFont>();
		font.size = 30;
		foreach (string bubble in new[] { "Anne_bubble", "Lamp_bubble" })
		{
			Transform art = Go(scene, bubble + "/bubble").transform;
			foreach (string piece in new[] { "down_l", "down_mid", "down_r", "mid_l", "mid_mid", "mid_r", "up_l", "up_mid", "up_r" })
				Go(art, piece, typeof(MeshRenderer));
			Go(art, "DialogBox", typeof(UILabel)).GetComponent<UILabel>().font = font;
			art.gameObject.AddComponent<BubbleLineTest>();
		}
		C<MapTestHandle>(scene, "MapTestHandle");
		scene.gameObject.SetActive(true);
	}

	/// <summary>Loading, theme01 and the Tutorial scene.</summary>
	static void BuildTutorialScenes(string name)
	{
		if (name == "Loading") Loading();
		if (name == "theme01") Theme01();
		if (name == "Tutorial")
		{
			Transform scene = Go(null, "TutorialScene").transform;
			scene.gameObject.SetActive(false);
			Go(scene, "UI/Camera", typeof(Camera));
			Transform panels = Go(scene, "ControlPanels").transform;
			Go(panels, "PauseMenuPanel");
			GameObject popup = Go(panels, "RewardPopup");
			Go(popup.transform, "Item/Sprite", typeof(UISprite));
			Label(popup.transform, "DialogBox");
			Label(popup.transform, "Confirm/DialogBox");
			panels.gameObject.AddComponent<TutorialUI>().rewardPopup = popup;
			Go(scene, "TutorialMain", typeof(TutorialMain));
			scene.gameObject.SetActive(true);
		}
	}

	static void Press(params string[] labels)
	{
		foreach (string label in labels)
		{
			GUI.Press(label);
			EngineHost.Frame();
		}
	}

	/// <summary>
	/// The map tool booted by MapToolData, on map type 4 of theme 1's stage 1, over a copy of the
	/// data folder (the tool saves into it); a map file of the map folder is given back.
	/// </summary>
	static MapTool OpenMapTool(out string mapFile)
	{
		string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		foreach (string f in Directory.GetFiles(EngineHost.DataFolder, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(data, Path.GetRelativePath(EngineHost.DataFolder, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		EngineHost.DataFolder = data;
		mapFile = Path.Combine(data, "map", "theme1stage01_4.map");
		GameHost.NewGame();
		Natives.Install();
		MapTool.editMapTypeIndex = 3;
		Assets();
		EngineHost.SceneLoaded += name =>
		{
			if (name == "MapTool") BuildMapTool();
			if (name == "MapTest") BuildMapTest();
		};
		new GameObject("MapToolData").AddComponent<MapToolData>();
		EngineHost.RunFrames(3);
		Assert.Equal("MapTool", Application.loadedLevelName);
		return GameObject.Find("MapTool").GetComponent<MapTool>();
	}

	[Fact]
	public void MapToolSavesNoMapWithoutAnnOrAnExit()
	{
		string shipped = EngineHost.DataFolder;
		try
		{
			string file;
			OpenMapTool(out file);
			Press("0,0", " ANN", "Create", "Save");
			Assert.Contains("[Warning] No Exit or Character", EngineHost.Log);
			Assert.False(File.Exists(file));
		}
		finally
		{
			EngineHost.DataFolder = shipped;
		}
	}

	[Fact]
	public void MapToolMakesASmallMapSavesItLoadsItBackTheSameAndTestPlaysIt()
	{
		string shipped = EngineHost.DataFolder;
		try
		{
			string file;
			var mapTool = OpenMapTool(out file);

			// Two rooms side by side: Ann in room 1 under a wall, the exit and a gold key in room 2.
			Press("+", "0,0", "X", " ANN", "Create", "1,0", " EXIT", "Create");
			// Room 2, clicked with the mouse (clear of its phone), opens in the room window for its key.
			Input.mousePosition = Camera.main.WorldToScreenPoint(GameObject.Find("Room02").transform.position + new Vector3(4, 4, 0));
			Input.SetMouseButton(0, true);
			EngineHost.Frame();
			Input.SetMouseButton(0, false);
			EngineHost.Frame();
			Press("Key", "X ", "Save");
			byte[] saved = File.ReadAllBytes(file);
			var map = new MapTemplate(1, 1, 4);
			Assert.True(map.LoadStage());
			Assert.Equal(2, map.Width);
			Assert.Equal(1, map.startRoomId);
			Assert.Equal(2, map.exitRoomId);
			Assert.Equal(new[] { 1, 0, 0, 0 }, map.GetRooms()[0].GetWall());
			Assert.Equal(new POINT(1, 0), map.GetRooms()[1].GetStartPoint());
			Assert.Equal((int)RoomObject.ObjectType.Key * 100, map.GetRooms()[1].GetGeneralObject().Single().ID);

			// Another theme and back: the tool reads the file and builds the rooms again.
			Press("Theme 2", "Theme 1");
			EngineHost.Frame();
			Assert.Equal(2, mapTool.GetCreateRooms().Length);
			Assert.Equal(2, mapTool.width);
			Assert.Equal("Room01", mapTool.startRoom.name);
			Assert.Equal("Room02", mapTool.exitRoom.name);
			Press("Save");
			Assert.Equal(saved, File.ReadAllBytes(file));

			// Test play, with the speech bubble test on: the stage is built from the file; a line typed
			// for the lamp fits its bubble; Ann walks out by the exit and the menu opens.
			GameContext gc = GameContext.GetInstance;
			Press("Bubble Off", "MapTest");
			EngineHost.Frame();
			Assert.Equal("MapTest", Application.loadedLevelName);
			GameObject.Find("MapTestHandle").GetComponent<MapTestHandle>().stringToLamp = "The lamp shows the way\\nto the door";
			Press("Kor", "Confirm");
			Transform lampBubble = GameObject.Find("Lamp_bubble").transform.Find("bubble");
			Assert.Equal("The lamp shows the way\\nto the door", lampBubble.Find("DialogBox").GetComponent<UILabel>().text);
			Assert.Equal(2, lampBubble.Find("DialogBox").GetComponent<UILabel>().maxLineCount);
			Assert.Equal(new Vector3(2.6f, 1, 0.3f), lampBubble.Find("mid_mid").localScale);
			var stage = Assert.IsType<MapTestField>(gc.stage);
			Assert.Equal(2, stage.Width);
			Assert.True(EngineHost.RunUntil(() => gc.isGameStart, 2000));
			Room exitRoom = RoomManager.GetInstance[stage.rooms[1, 0]];
			GameObject exit = exitRoom.GetRoomObject(RoomObject.ObjectType.Exit);
			// The key stands in front of the exit: a tap there takes the key, the next one leads her out.
			PlayTests.Tap(exit.transform.position);
			Assert.True(EngineHost.RunUntil(() => stage.mainCharacter.IsGetKey(0), 600));
			PlayTests.Tap(exit.transform.position);
			Assert.True(EngineHost.RunUntil(() => stage.IsStageClear(), 600));
			EngineHost.Frame();
			Assert.Equal(0f, Time.timeScale);

			// Restart builds the stage again; Escape opens the menu, and Go MapTool returns to the tool.
			Press("Restart");
			Assert.Equal(1f, Time.timeScale);
			Assert.False(stage.IsStageClear());
			Input.PressKey(KeyCode.Escape);
			EngineHost.Frame();
			Press("Go MapTool");
			EngineHost.RunFrames(2);
			Assert.Equal("MapTool", Application.loadedLevelName);
			mapTool = GameObject.Find("MapTool").GetComponent<MapTool>();
			Assert.Equal(2, mapTool.GetCreateRooms().Length);

			// Mirrored, Ann's room (with its wall) and the exit change sides.
			Press("InvertMapH", "Save");
			Assert.True(map.LoadStage());
			Assert.Equal(2, map.startRoomId);
			Assert.Equal(1, map.exitRoomId);
			Assert.Equal(new[] { 1, 0, 0, 0 }, map.GetRooms()[1].GetWall());

			// The tutorial maps open in the tool: tutorial 1 (Remote) is the shipped 2x1 map.
			Press("Tutorial", "1", "Remote");
			Assert.Equal(2, mapTool.GetCreateRooms().Length);
			Assert.Equal("Room01", mapTool.startRoom.name);
			Assert.Equal("Room02", mapTool.exitRoom.name);
			Assert.Empty(EngineHost.Errors);
		}
		finally
		{
			EngineHost.DataFolder = shipped;
		}
	}

	[Fact]
	public void ItemTutorialFromTheItemShopToItsClearGivesItsBonusItemOnceAndGreysItsCard()
	{
		GameHost.NewGame();
		Natives.Install();
		Factories();
		Assets();
		MenuTests.EnterMenu(false);
		GameContext gc = GameContext.GetInstance;
		SaveDataManager save = SaveDataManager.GetInstance;
		int remotes = save.GetIapItemCount(IAPItem.RemoteGear);
		EngineHost.SceneLoaded += BuildTutorialScenes;

		Click("ShopPanel", "ClickItemShop", Find("ShopButton"));
		EngineHost.RunFrames(2);
		Func<string, Transform> card = name => Find("ItemShop").GetComponentsInChildren<Transform>(true)
			.First(t => t.name == name && t.Find("TutorialButton") != null);
		// The Remote card's tutorial: Loading loads theme01 and the Tutorial scene, whose TutorialMain
		// builds the tutorial's map; Ann walks out by the exit.
		Func<GameObject> playRemoteTutorial = () =>
		{
			Find("ItemShop").SendMessage("ClickTutorial", card("Remote").Find("TutorialButton").gameObject);
			Assert.Equal(99, gc.ThemeLevel);
			Assert.Equal(1, gc.stageLevel);
			Assert.True(EngineHost.RunUntil(() => gc.stage is TutorailField && gc.isGameStart, 2000));
			var stage = (TutorailField)gc.stage;
			Assert.Equal(2, stage.Width);
			Room exitRoom = RoomManager.GetInstance[stage.rooms[1, 0]];
			GameObject exit = exitRoom.GetRoomObject(RoomObject.ObjectType.Exit);
			PlayTests.Tap(exit.transform.position);
			return GameObject.Find("ControlPanels").GetComponent<TutorialUI>().rewardPopup;
		};
		Func<bool> backInTheItemShop = () => Application.loadedLevelName == "MainMenu_working" && Find("ItemShop") != null;

		GameObject popup = playRemoteTutorial();
		Assert.True(EngineHost.RunUntil(() => popup.activeSelf, 900));
		Assert.True(save.GetTutorialBonusClear(IAPItem.RemoteGear));
		Assert.Equal(remotes + 1, save.GetIapItemCount(IAPItem.RemoteGear));
		Assert.Empty(EngineHost.Errors);

		// Its confirm leaves for the menu, which opens on the item shop with that card greyed.
		GameObject.Find("ControlPanels").SendMessage("EndTutorial");
		Assert.True(EngineHost.RunUntil(backInTheItemShop, 600));
		EngineHost.RunFrames(40);
		Assert.Equal("cardTutorial_offbtn", card("Remote").Find("TutorialButton/TutorialSprite").GetComponent<UISprite>().spriteName);
		Assert.Equal("cardTutorial_btn", card("CellPhone").Find("TutorialButton/TutorialSprite").GetComponent<UISprite>().spriteName);

		// Played again, its clear gives nothing and goes straight back to the item shop.
		popup = playRemoteTutorial();
		bool shown = false;
		Assert.True(EngineHost.RunUntil(() => (shown |= popup && popup.activeSelf) || backInTheItemShop(), 900));
		Assert.False(shown);
		Assert.Equal(remotes + 1, save.GetIapItemCount(IAPItem.RemoteGear));
		Assert.Empty(EngineHost.Errors);
	}
}
