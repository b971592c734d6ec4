using System;
using System.IO;
using System.Linq;
using Scaleform.GFx;
using UnityEngine;
using Xunit;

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

	static GameObject Named(string name, GameObject parent = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static GameObject Prefab(string path, GameObject go)
	{
		EngineHost.RegisterPrefab(path, go);
		return go;
	}

	/// <summary>
	/// The boot object ObjectFactory with what the map tool makes: the heroine (Ann and her
	/// costume), the exit and the in-app phone.
	/// </summary>
	static void ToolFactory()
	{
		var ann = Named("Ann");
		ann.AddComponent<Character>();
		ann.AddComponent<CharacterController>();
		var rig = Named("ann_ani", ann);
		rig.AddComponent<Animation>();
		rig.AddComponent<LODGroup>();
		var costume = Named("pajamas").AddComponent<CostumeBody>();
		costume.RenderBody = new Renderer[] { Named("body0", costume.gameObject).AddComponent<SkinnedMeshRenderer>(), Named("body1", costume.gameObject).AddComponent<SkinnedMeshRenderer>() };
		costume.RenderEye = new Renderer[] { Named("eye0", costume.gameObject).AddComponent<SkinnedMeshRenderer>(), Named("eye1", costume.gameObject).AddComponent<SkinnedMeshRenderer>() };
		Prefab("HeroCostume/InGame/pajamas", costume.gameObject);

		var exit = Named("exit");
		exit.AddComponent<Animation>();
		exit.AddComponent<Exit>();
		var phone = Named("cellphone");
		phone.AddComponent<BoxCollider>();

		var factory = Named("ObjectFactory").AddComponent<ObjectFactory>();
		factory.CharacterCore = new[] { Prefab("HeroCostume/InGame/Ann", ann), null };
		factory.RoomsObject = Enumerable.Range(0, 15).Select(i => i == 10 ? Prefab("IngameObject/exit", exit) : null).ToArray();
		factory.InappObject = new[] { null, Prefab("Inapp/cellphone", phone) };
	}

	/// <summary>The MapTool scene: the tool, its room prefab, background, background picker and room window.</summary>
	static void BuildMapTool()
	{
		var scene = Named("MapToolScene");
		scene.SetActive(false);

		var room = Named("Room", scene);
		room.AddComponent<BoxCollider>();
		Named("RoomBG", room).AddComponent<MeshRenderer>();
		var tool = room.AddComponent<RoomTool>();
		Func<string, int, GameObject[]> walls = (side, n) => Enumerable.Range(0, n).Select(i => Named(side + i, room)).ToArray();
		tool.wallObjUp = walls("up", 3);
		tool.wallObjDown = walls("down", 3);
		tool.wallObjRight = walls("right", 4);
		tool.wallObjLeft = walls("left", 4);
		Prefab("MapTool/Room", room);

		var map = Named("MapTool", scene);
		map.AddComponent<GUIText>();
		var mapTool = map.AddComponent<MapTool>();
		mapTool.objRoom = room;
		mapTool.BackGroundObj = Named("BackGround", scene);
		var bgWalls = Named("BGWalls", mapTool.BackGroundObj);
		foreach (string w in new[] { "BGWall_U", "BGWall_D", "BGWall_L", "BGWall_R" })
			Named(w, bgWalls);
		var goal = Named("MapGoal", scene);
		goal.AddComponent<MeshRenderer>();
		var bg = Named("MapBG", scene);
		bg.AddComponent<MeshRenderer>();
		mapTool.BackGroundImage = bg.AddComponent<MapBG>();
		mapTool.BackGroundImage.mapGoal = goal.AddComponent<MapGoal>();
		mapTool.BackGroundImage.BackgroundTheme1 = new Texture[] { new Texture2D(8, 8) };
		mapTool.selectImage = Named("SelectMapBG", scene).AddComponent<SelectMapBG>();
		mapTool.viewEditRoom = Named("RoomInfo", scene).AddComponent<RoomInfo>();
		mapTool.viewEditRoom.map = mapTool;
		mapTool.viewEditRoom.goal = goal.GetComponent<MapGoal>();
		scene.SetActive(true);
	}

	static void Press(params string[] labels)
	{
		foreach (string label in labels)
		{
			GUI.Press(label);
			EngineHost.Frame();
		}
	}

	[Fact]
	public void MapToolMakesASmallMapSavesItAndLoadsItBackTheSame()
	{
		string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		string shipped = EngineHost.DataFolder;
		foreach (string f in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(data, Path.GetRelativePath(shipped, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		try
		{
			EngineHost.DataFolder = data;
			GameHost.NewGame();
			Natives.Install();
			MapTool.editMapTypeIndex = 3;
			ToolFactory();
			EngineHost.SceneLoaded += name => { if (name == "MapTool") BuildMapTool(); };
			new GameObject("MapToolData").AddComponent<MapToolData>();
			EngineHost.RunFrames(3);
			Assert.Equal("MapTool", Application.loadedLevelName);
			var mapTool = GameObject.Find("MapTool").GetComponent<MapTool>();

			// Two rooms side by side: Ann in room 1 under a wall, the exit in room 2.
			Press("+", "0,0", "X", " ANN", "Create", "1,0", " EXIT", "Create", "Save");
			string file = Path.Combine(data, "map", "theme1stage01_4.map");
			byte[] saved = File.ReadAllBytes(file);
			var map = new MapTemplate(1, 1, 4);
			Assert.True(map.LoadStage());
			Assert.Equal(2, map.Width);
			Assert.Equal(1, map.startRoomId);
			Assert.Equal(2, map.exitRoomId);
			Assert.Equal(new[] { 1, 0, 0, 0 }, map.GetRooms()[0].GetWall());
			Assert.Equal(new POINT(1, 0), map.GetRooms()[1].GetStartPoint());

			// Another map type and back: the tool reads the file and builds the rooms again.
			Press("1", "4");
			EngineHost.Frame();
			Assert.Equal(2, mapTool.GetCreateRooms().Length);
			Assert.Equal(2, mapTool.width);
			Assert.Equal("Room01", mapTool.startRoom.name);
			Assert.Equal("Room02", mapTool.exitRoom.name);
			Press("Save");
			Assert.Equal(saved, File.ReadAllBytes(file));
			Assert.Empty(EngineHost.Errors);
		}
		finally
		{
			EngineHost.DataFolder = shipped;
		}
	}
}
