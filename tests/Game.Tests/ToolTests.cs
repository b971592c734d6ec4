using System;
using System.IO;
using System.Linq;
using Scaleform.GFx;
using UnityEngine;
using Xunit;
using static MenuScene;

// Issue 9: tutorials, story cut scenes, the map tool and the debug screens.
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
	public void StoryCutScenePlaysTheMarionettePageTurnsOnSwipesAndLoadsLoadingAtTheEnd()
	{
		GameContext gc = NewGame();
		gc.ThemeLevel = 2;
		gc.stageLevel = 22;
		var camera = new GameObject("ScaleformCamera").AddComponent<ScaleformCamera>();
		new GameObject("StoryCutScene").AddComponent<StoryCutScene>();
		EngineHost.Frame();
		var movie = (StoryMovie)camera.GetSFManager().SFMovieList.Single();
		Assert.Equal("theme02_Marionette.swf", movie.MovieName);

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

	static GameObject Node(string name, GameObject parent = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static GameObject Child(GameObject parent, string path, params Type[] components)
	{
		Transform t = parent.transform;
		foreach (string part in path.Split('/'))
			t = t.Find(part) ?? Node(part, t.gameObject).transform;
		foreach (Type c in components) t.gameObject.AddComponent(c);
		return t.gameObject;
	}

	/// <summary>An asset: registered first, so its scripts wake only in the copies.</summary>
	static GameObject Prefab(string path, params Type[] components)
	{
		var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		EngineHost.RegisterPrefab(path, go);
		foreach (Type c in components) go.AddComponent(c);
		return go;
	}

	static GameObject[] Blanks(string name, int n)
	{
		return Enumerable.Range(0, n).Select(i => Prefab("test/" + name + i)).ToArray();
	}

	/// <summary>A stage room: its arrows, background pieces and barrier walls.</summary>
	static GameObject RoomPrefab()
	{
		GameObject room = Prefab("test/room");
		Child(room, "Main");
		var arrows = Child(room, "Arrows", typeof(RoomControlArrow)).GetComponent<RoomControlArrow>();
		var all = Enumerable.Range(0, 6).Select(i =>
		{
			var type = (RoomUIArrow.TYPEARROW)i;
			GameObject a = Child(arrows.gameObject, type.ToString(), typeof(BoxCollider));
			if (i < 4)
				foreach (string part in new[] { "arrow1", "arrow2", "circle" }) Child(a, part, typeof(MeshRenderer));
			a.AddComponent<RoomUIArrow>().arrowType = type;
			return a;
		}).ToArray();
		arrows.ArrowMove = all.Take(4).ToArray();
		arrows.ArrowRotate = all.Skip(4).ToArray();
		foreach (string part in new[] { "room_bg", "room_bg_side", "room_bg_exit", "room_bg_side_exit" })
			Child(room, "BG/" + part, typeof(MeshRenderer));
		Child(room, "BG", typeof(RoomMainBG));
		var script = room.AddComponent<Room>();
		script.roomArrow = arrows;
		script.backGroundMeshRender = Child(room, "BG/room_bg").GetComponent<MeshRenderer>();
		script.exitBGMeshRender = Child(room, "BG/room_bg_exit").GetComponent<MeshRenderer>();
		script.upBarrierWall = Child(room, "barrierU");
		script.rightBarrierWall = Child(room, "barrierR");
		script.downBarrierWall = Child(room, "barrierD");
		script.leftBarrierlWall = Child(room, "barrierL");
		return room;
	}

	/// <summary>
	/// The boot objects a stage and the map tool are built from (ObjectFactory, FXFactory,
	/// FontFactory) and their assets: the heroine and her costume, theme 1's render camera, a room,
	/// the exit and the in-app phone.
	/// </summary>
	static void StageAssets()
	{
		GameObject ann = Prefab("HeroCostume/InGame/Ann", typeof(Character), typeof(CharacterController));
		Child(ann, "ann_ani", typeof(Animation), typeof(LODGroup));
		var body = Prefab("HeroCostume/InGame/pajamas", typeof(CostumeBody)).GetComponent<CostumeBody>();
		body.RenderBody = new Renderer[] { Child(body.gameObject, "body0", typeof(SkinnedMeshRenderer)).renderer, Child(body.gameObject, "body1", typeof(SkinnedMeshRenderer)).renderer };
		body.RenderEye = new Renderer[] { Child(body.gameObject, "eye0", typeof(SkinnedMeshRenderer)).renderer, Child(body.gameObject, "eye1", typeof(SkinnedMeshRenderer)).renderer };
		body.RendFace = Child(body.gameObject, "face", typeof(SkinnedMeshRenderer)).renderer;
		Child(Prefab("Camera(1-1)", typeof(Camera)), "themeBackground", typeof(MeshRenderer)).transform.parent.gameObject.AddComponent<RenderCamera>();

		var factory = Boot<ObjectFactory>("ObjectFactory");
		factory.CharacterCore = new GameObject[3];
		factory.RoomComponent = new GameObject[16];
		factory.RoomComponent[0] = RoomPrefab();
		for (int i = 1; i <= 12; i++)
		{
			GameObject wall = Prefab("test/wall" + i);
			for (int n = 0; n < 3; n++) Child(wall, "wall_" + n, typeof(MeshRenderer));
			wall.AddComponent<WallState>().wallType = (RoomWallType)((i - 1) % 3 + 1);
			factory.RoomComponent[i] = wall;
		}
		factory.RoomComponent[15] = Prefab("test/chain");
		factory.RoomsObject = Blanks("object", 15);
		for (int k = 0; k < 3; k++)
		{
			factory.RoomsObject[3 + k].AddComponent<BoxCollider>();
			factory.RoomsObject[3 + k].AddComponent<Key>().KeyType = k;
		}
		Child(factory.RoomsObject[10], "exit_ani", typeof(Animation));
		factory.RoomsObject[10].AddComponent<Exit>();
		factory.InappObject = Blanks("inapp", 2);
		Child(factory.InappObject[1], "phone");
		Child(factory.InappObject[1], "glow");
		factory.InappObject[1].AddComponent<BoxCollider>();
		factory.InappObject[1].AddComponent<CellPhone>();
		factory.WodenDoll = Blanks("doll", 7);

		var fx = Boot<FXFactory>("FXFactory");
		fx.RoomObjectEffects = Blanks("keyfx", 10);
		fx.RoomEffects = Blanks("roomfx", 16);
		fx.InGameUIEffects = Blanks("uifx", 16);
		fx.RoomWalls = new[] { new Material((Shader)null), new Material((Shader)null) };
		Boot<LocalizeStringData>("FontFactory");
	}

	/// <summary>A boot object, made unless the menu's boot objects (MenuScene.Factories) hold it already.</summary>
	static T Boot<T>(string name) where T : Component
	{
		GameObject go = GameObject.Find(name) ?? Node(name);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>The room counter a stage scene holds ("counter", under "gears").</summary>
	static void Counter(GameObject parent)
	{
		Child(parent, "gears");
		GameObject counter = Child(parent, "counter", typeof(UIAnimation));
		var roomCounter = counter.AddComponent<RoomCounter>();
		roomCounter.counter_oneDigit = Child(counter, "one", typeof(MeshRenderer));
		roomCounter.counter_twoDigit = Child(counter, "two", typeof(MeshRenderer));
		roomCounter.counter_deco = Child(counter, "deco", typeof(MeshRenderer));
		roomCounter.nomarlMaterial = new[] { new Material((Shader)null) };
		roomCounter.moveFreeMaterial = new[] { new Material((Shader)null), new Material((Shader)null) };
		Child(counter, "nemo_plane");
	}

	/// <summary>The MapTool scene: the tool, its room prefab, background, background picker and room window.</summary>
	static void BuildMapTool()
	{
		var scene = Node("MapToolScene");
		scene.SetActive(false);

		var room = Prefab("MapTool/Room", typeof(BoxCollider), typeof(RoomTool));
		Child(room, "RoomBG", typeof(MeshRenderer));
		var tool = room.GetComponent<RoomTool>();
		Func<string, int, GameObject[]> walls = (side, n) => Enumerable.Range(0, n).Select(i => Child(room, side + i)).ToArray();
		tool.wallObjUp = walls("up", 3);
		tool.wallObjDown = walls("down", 3);
		tool.wallObjRight = walls("right", 4);
		tool.wallObjLeft = walls("left", 4);

		var mapTool = Node("MapTool", scene).AddComponent<MapTool>();
		mapTool.gameObject.AddComponent<GUIText>();
		mapTool.objRoom = room;
		mapTool.BackGroundObj = Node("BackGround", scene);
		foreach (string w in new[] { "BGWall_U", "BGWall_D", "BGWall_L", "BGWall_R" })
			Child(mapTool.BackGroundObj, "BGWalls/" + w);
		var goal = Node("MapGoal", scene).AddComponent<MapGoal>();
		goal.gameObject.AddComponent<MeshRenderer>();
		var bg = Node("MapBG", scene);
		bg.AddComponent<MeshRenderer>();
		mapTool.BackGroundImage = bg.AddComponent<MapBG>();
		mapTool.BackGroundImage.mapGoal = goal;
		var art = mapTool.BackGroundImage;
		art.BackgroundTheme1 = art.BackgroundTheme2 = art.BackgroundTheme3 = art.BackgroundTheme4 = new Texture[] { new Texture2D(8, 8) };
		mapTool.selectImage = Node("SelectMapBG", scene).AddComponent<SelectMapBG>();
		mapTool.viewEditRoom = Node("RoomInfo", scene).AddComponent<RoomInfo>();
		mapTool.viewEditRoom.map = mapTool;
		mapTool.viewEditRoom.goal = goal;
		scene.SetActive(true);
	}

	/// <summary>The MapTest scene: the frame (tagged BackGround), the counter, the speech bubbles, cameras, the handle.</summary>
	static void BuildMapTest()
	{
		var scene = Node("MapTestScene");
		scene.SetActive(false);
		var cam = Node("Main Camera", scene);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraControl>();
		Child(scene, "UI/Camera", typeof(Camera));
		var frame = Node("MapTestFrame", scene);
		frame.tag = "BackGround";
		foreach (string w in new[] { "BGWall_L", "BGWall_R", "BGWall_U", "BGWall_D" })
			Child(frame, "BGWalls/" + w);
		frame.AddComponent<MapTestFrame>().BGWalls = frame.transform.Find("BGWalls");
		Counter(scene);
		var font = Prefab("Languages/font_English", typeof(UIFont)).GetComponent<UIFont>();
		font.size = 30;
		foreach (string bubble in new[] { "Anne_bubble", "Lamp_bubble" })
		{
			var art = Child(scene, bubble + "/bubble");
			foreach (string piece in new[] { "down_l", "down_mid", "down_r", "mid_l", "mid_mid", "mid_r", "up_l", "up_mid", "up_r" })
				Child(art, piece, typeof(MeshRenderer));
			Child(art, "DialogBox", typeof(UILabel)).GetComponent<UILabel>().font = font;
			art.AddComponent<BubbleLineTest>();
		}
		Node("MapTestHandle", scene).AddComponent<MapTestHandle>();
		scene.SetActive(true);
	}

	/// <summary>Loading (its camera and LoadingSceneAni), theme01 (the frame art tagged BackGround) and the Tutorial scene.</summary>
	static void BuildTutorialScenes(string name)
	{
		if (name == "Loading")
		{
			var cam = Node("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			Node("LoadingScene").AddComponent<LoadingSceneAni>();
		}
		if (name == "theme01")
		{
			var bg = Node("BackGround");
			bg.tag = "BackGround";
			foreach (string side in new[] { "L", "R", "U", "D" }) Child(bg, "BGWalls1/BGWall_" + side);
			bg.AddComponent<BackGroundArt>();
			var cam = Node("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<CameraControl>();
		}
		if (name == "Tutorial")
		{
			var scene = Node("TutorialScene");
			scene.SetActive(false);
			Child(scene, "UI/Camera", typeof(Camera));
			var panels = Child(scene, "ControlPanels");
			Child(panels, "PauseMenuPanel");
			var popup = Child(panels, "RewardPopup");
			Child(popup, "Item/Sprite", typeof(UISprite));
			Child(popup, "DialogBox", typeof(UILabel), typeof(SelectFont));
			Child(popup, "Confirm/DialogBox", typeof(UILabel), typeof(SelectFont));
			panels.AddComponent<TutorialUI>().rewardPopup = popup;
			Child(scene, "TutorialMain", typeof(TutorialMain));
			scene.SetActive(true);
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
		StageAssets();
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
			Press("+", "0,0", "X", " ANN", "Create", "1,0", " EXIT", "Key", "Create", "Save");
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
			stage.mainCharacter.TouchRoom(exit.transform.position, exitRoom, exit);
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
		StageAssets();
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
			stage.mainCharacter.TouchRoom(exit.transform.position, exitRoom, exit);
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
		// The menu's loads give the bar fade's one error each, as MenuScene.Open says.
		Assert.All(EngineHost.Errors, e => Assert.Contains("GeneralPanel.FadeBar", e.StackTrace));
	}
}
