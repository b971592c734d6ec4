using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static StageScene;

// Jobs 7-13 (playing a stage) on the maps data/map/theme1stage{01,02,03,04,05,11,22}_{1-3} (written by
// MapTemplate.CreateStage, the three variants alike). 02, 11 and 22: a 3x1 corridor, the heroine's
// room A at (0,0), the exit room B at (2,0), an empty cell between. 03: the same on a 3x2 grid with
// walls (A cracked above, gold on the left; B gold-locked on the left). 05: 02 with the six doll parts
// in A. 01 and 04: see their tests.
// The test plays the engine: it loads the GamePlay scene as LoadingSceneAni does and builds, in the
// SceneLoaded handler, the objects the code finds by name; StageScene holds the boot objects, the
// assets (each prefab with the components looked for), the Loading and theme01 scenes and the popups.
public class PlayTests
{
	// ------------------------------------------------------------------ the engine's part

	/// <summary>
	/// The boot scenes' part (ObjectFactory, FXFactory, TrophyFactory, Factories' GMSManager) and
	/// the assets, then the stage loaded as LoadingSceneAni does (theme01 + GamePlay).
	/// </summary>
	static GameContext Play(int stage)
	{
		GameHost.NewGame();
		Application.internetReachability = NetworkReachability.NotReachable;
		GameContext gc = GameContext.GetInstance;
		gc.InitGameContext();
		Assets();
		new GameObject("TrophyFactory").AddComponent<TrophyFactory>().trophy = Blanks("trophy", 26);
		new GameObject("GMSManager").AddComponent<GMSManager>();

		EngineHost.SceneLoaded += name =>
		{
			if (name == "theme01") Theme01();
			if (name == "GamePlay") GamePlay();
		};
		gc.ThemeLevel = 1;
		gc.stageLevel = stage;
		LoadingSceneAni.nextLoadScene = LoadingSceneAni.LoadScene.INGAME;
		Loading();
		Started(gc);
		return gc;
	}

	static void GamePlay()
	{
		GameObject ui = Go(null, "UI");
		ui.SetActive(false);
		Transform u = ui.transform;
		Go(u, "Camera", typeof(Camera), typeof(UICamera)).transform.localPosition = new Vector3(0, 0, -10);

		// Popups and panels first: the managers find them in Awake.
		Popups(u);

		Transform panels = Go(u, "ControlPanels").transform;
		Transform clear = Go(panels, "ClearPanel").transform;
		foreach (string path in new[] { "PuzzleAnchor/InterUI_Puzzle", "SNSAnchor/Facebook_button", "SNSAnchor/Google_button", "HighScoreAnchor/HighScore/LogOutMode/LogInButton" })
			Go(clear, path, typeof(BoxCollider));
		foreach (string piece in new[] { "L", "C", "R" }) Go(clear, "PuzzleAnchor/InterUI_Puzzle/Puzzle_" + piece, typeof(MeshRenderer));
		foreach (string path in new[] { "ButtonAnchor/NextLevel_button/Label", "ButtonAnchor/Replay_button/Label", "ButtonAnchor/LevelSelect_button/Label" })
			Label(clear, path);
		foreach (string s in new[] { "Total", "RoomMove", "ObjectUse", "FootStep" })
		{
			Label(clear, "ScoreAnchor/ScorePanel/ScoreBoxes/TotalScore/Score_" + s).material = new Material(new Shader());
			Label(clear, "ScoreAnchor/ScorePanel/ScoreBoxes/TotalScore/Article_" + s);
		}
		Go(null, "ScoreGear", typeof(UIAnimation)).transform.parent = u;
		Go(null, "Clear_Lamp", typeof(UIAnimation)).transform.parent = u;
		var gameClear = clear.gameObject.AddComponent<GameClear>();
		gameClear.backdrop = Go(u, "ClearBackdrop");
		gameClear.puzzlePieceR = Go(u, "Pieces/gear01_puzzle_c", typeof(MeshRenderer));
		gameClear.puzzlePieceC = Go(u, "Pieces/gear01_puzzle_b", typeof(MeshRenderer));
		gameClear.puzzlePieceL = Go(u, "Pieces/gear01_puzzle_a", typeof(MeshRenderer));

		Transform pause = Go(panels, "PauseMenuPanel").transform;
		foreach (string b in new[] { "Resume_button", "Restart_button", "ItemShop_button", "Levels_button" }) Label(pause, b + "/Label");
		Go(pause, "BottomBar");
		var pauseMenu = pause.gameObject.AddComponent<PauseMenu>();
		pauseMenu.backdrop = Go(u, "Backdrop");
		Transform replay = Go(u, "ReplayPopup").transform;
		foreach (string label in new[] { "Message/DialogBox", "YesButton/Label", "NoButton/Label" }) Label(replay, label);
		replay.gameObject.AddComponent<ReplayPopup>();
		replay.gameObject.SetActive(false);

		Transform failed = Go(panels, "FailedPanel").transform;
		Go(u, "CharacterAnchor");
		Go(u, "RoomsLight", typeof(Light));
		Label(u, "faild_bubble/Label");
		Label(failed, "FailedTitle");
		Go(failed, "HighScoreAnchor/HighScore/LogOutMode/LogInButton", typeof(BoxCollider));
		Label(failed, "ButtonAnchor/Replay_button/Label");
		Label(failed, "ButtonAnchor/Levels_button/Label");
		foreach (string item in new[] { "Item1", "Item2" })
		{
			Go(u, "Recommend/" + item + "/ItemSprite", typeof(UISprite));
			Go(u, "Recommend/" + item, typeof(UIImageButton), typeof(RecomendItemTypeUI));
		}
		var gameFailed = failed.gameObject.AddComponent<GameFailed>();
		gameFailed.recomendItem = C<RecomendItemUI>(u, "Recommend");
		gameFailed.backdrop = Go(u, "FailedBackdrop");
		failed.gameObject.SetActive(false);

		Go(panels, "InGameShopPanel").SetActive(false);
		Transform trophy = Go(panels, "TrophyPanel").transform;
		var trophyScript = trophy.gameObject.AddComponent<Trophy>();
		trophyScript.title = Label(trophy, "Title");
		trophyScript.detail = Label(trophy, "Detail");
		trophyScript.backdrop = Go(u, "TrophyBackdrop");
		trophy.gameObject.SetActive(false);

		Go(u, "InGameCoinBoard", typeof(UIAnimation));
		GameObject back = Go(u, "BackButton", typeof(UIAnimation));
		Label(back.transform, "Label");
		back.AddComponent<InGameBack>();
		Go(u, "Anchor/gears_hide_button/hide_button_arrow");
		Go(u, "Anchor/gears_hide_button", typeof(UIAnchor));
		// The item bar: eight buttons, each with its count, sprite (and glow) and costume sprite.
		Transform items = Go(u, "Anchor/ItemsAnchor/Items", typeof(UIAnimation)).transform;
		Go(items, "ItemList", typeof(UIAnimation));
		Go(items, "ItemScrollPointLU");
		Go(items, "ItemScrollPointRD");
		var buttons = new[] { "1_RemoteButton/Remote", "2_CellButton/Cell", "3_MasterKeyButton/MasterKey", "4_BlessingButton/Blessing",
			"5_BombButton/Bomb", "6_MagnetButton/Magnet", "7_CompassButton/Compass", "8_RemoverButton/Remover" }.Select(b =>
		{
			string[] n = b.Split('/');
			Transform button = Go(items, "ItemList/" + n[0], typeof(UIImageButton)).transform;
			Label(button, "ItemCount");
			Go(button, n[1] + "Sprite/glow", typeof(MeshRenderer));
			Go(button, n[1] + "Sprite", typeof(UISprite));
			Go(button, "CostumeSprite", typeof(UISprite));
			return button.gameObject;
		}).ToArray();
		var inGameItems = items.gameObject.AddComponent<InGameItems>();
		inGameItems.Remote = buttons[0]; inGameItems.Cell = buttons[1]; inGameItems.Key = buttons[2]; inGameItems.Bless = buttons[3];
		inGameItems.Bomb = buttons[4]; inGameItems.Magnet = buttons[5]; inGameItems.Compasss = buttons[6]; inGameItems.Remover = buttons[7];
		RoomCounter roomCounter = Counter(u.Find("Anchor"));
		Go(u, "Anchor/gears_hide_button", typeof(InGameUIControl));
		Label(u, "Anchor/LevelName/Label");
		Go(u, "Anchor/LevelName", typeof(UIAnimation), typeof(LevelNamePanel));
		var keyHolder = C<KeyHolder>(u, "Anchor/keyHolder");
		keyHolder.keyGold = Go(keyHolder.transform, "gold");
		keyHolder.keySilver = Go(keyHolder.transform, "silver");
		keyHolder.keyBronze = Go(keyHolder.transform, "bronze");
		foreach (string g in new[] { "a", "b", "c" }) Go(u, "Anchor/puzzle/gear01_puzzle_" + g);
		var puzzle = C<GoldenPuzzle>(u, "Anchor/puzzle");
		Go(u, "Point_Tutorial/finger", typeof(MeshRenderer));
		Go(u, "ObjectHideFan");
		Label(u, "talk_bubble/DialogBox");
		C<Talk_Bubble>(u, "talk_bubble");

		// The pause gear and the lamp, in the top corners.
		GameObject gear = Button(u, "Anchor/Gear", "UI_Pause", 7, typeof(EventManager));
		Go(gear.transform, "gear03_highlight", typeof(MeshRenderer));
		var inGameUI = gear.AddComponent<InGameUI>();
		inGameUI.uiCamera = u.Find("Camera").camera;
		inGameUI.buttonLamp = Button(u, "Anchor/lamp", "UI_Lamp", -7, typeof(Animation));
		inGameUI.uiKeyHolder = keyHolder;
		inGameUI.uiCouter = roomCounter;
		inGameUI.lightMesh = Go(u, "Anchor/light", typeof(MeshRenderer)).renderer;
		inGameUI.pm = panels.gameObject.AddComponent<InGameUIPanelManager>();
		inGameUI.gPuzzle = puzzle;
		inGameUI.pm.gearUI = inGameUI;
		pauseMenu.UI_GearScript = inGameUI;
		ui.SetActive(true);

		new GameObject("RoomsStageMain").AddComponent<RoomsStageMain>();
	}

	// A UI button: its box on the UI layer, tagged as InGameUI reads it, at the top of the UI camera's view.
	static GameObject Button(Transform ui, string path, string tag, float x, Type comp)
	{
		GameObject b = Go(ui, path, comp, typeof(BoxCollider));
		b.tag = tag;
		b.layer = LayerMask.NameToLayer("UI");
		b.transform.localPosition = new Vector3(x, 4, 0);
		b.GetComponent<BoxCollider>().size = new Vector3(2, 2, 1);
		return b;
	}

	// ------------------------------------------------------------------ helpers

	// A finger on the screen point of a spot, through the stage's camera unless another is given.
	static void Finger(Vector3 spot, TouchPhase phase, Camera cam = null)
	{
		Vector3 p = (cam ?? Camera.main).WorldToScreenPoint(spot);
		Input.SetTouches(new Touch(new Vector2(p.x, p.y), phase));
		EngineHost.Frame();
	}

	internal static void Tap(Vector3 spot, Camera cam = null)
	{
		Finger(spot, TouchPhase.Began, cam);
		Finger(spot, TouchPhase.Ended, cam);
	}

	static Room RoomAt(GameContext gc, int x, int y)
	{
		return RoomManager.GetInstance[gc.stage.rooms[x, y]];
	}

	// The room's arrow of that kind: shown or not (Room's grid rule), and tapped when shown.
	static bool Arrow(Room room, RoomUIArrow.TYPEARROW type, bool press = true)
	{
		RoomUIArrow arrow = room.roomArrow.GetComponentsInChildren<RoomUIArrow>(true).First(a => a.arrowType == type);
		bool shown = arrow.gameObject.activeSelf;
		if (shown && press) Tap(arrow.transform.position);
		return shown;
	}

	// Her room slides next to B, then she walks into B and out by the exit door.
	static void ReachExit(GameContext gc)
	{
		Room a = RoomAt(gc, 0, 0), b = RoomAt(gc, 2, 0);
		Assert.True(Arrow(a, RoomUIArrow.TYPEARROW.MOVE_RIGHT));
		Settle(gc);
		Tap(b.GetRoomObject(RoomObject.ObjectType.Exit).transform.position);
		Assert.True(EngineHost.RunUntil(() => !gc.isGameStart, 900));
	}

	// After a clear: each trophy shown goes with a tap; then the clear panel's buttons wake.
	static void ToClearPanel()
	{
		Assert.True(EngineHost.RunUntil(() =>
		{
			bool tap = GameObject.Find("TrophyPanel") != null && EngineHost.FrameCount % 2 == 0;
			Input.SetMouseButton(0, tap);
			GameObject clear = GameObject.Find("ClearPanel");
			return clear != null && clear.GetComponent<GameClear>().enableButtons;
		}, 1500));
		Input.SetMouseButton(0, false);
	}

	// Play starts once the frame is open; the rooms show their arrows a frame later.
	static void Started(GameContext gc)
	{
		Assert.True(EngineHost.RunUntil(() => gc.isGameStart, 2000));
		EngineHost.RunFrames(2);
	}

	static void Settle(GameContext gc)
	{
		EngineHost.RunUntil(() => !gc.stage.GetEvent(), 600);
	}

	// ------------------------------------------------------------------ jobs

	[Fact]
	public void StageIsPlayedToItsClearAndSaved()
	{
		// theme1stage01: A (0,0) with a ladder, C (0,1) above it, the exit room B at (2,1).
		GameContext gc = Play(1);
		SaveDataManager save = SaveDataManager.GetInstance;
		save.AddRoomMoveCount(399);
		Room a = RoomAt(gc, 0, 0), c = RoomAt(gc, 0, 1), b = RoomAt(gc, 2, 1);
		Character ann = gc.stage.mainCharacter;
		Vector3 exit = b.GetRoomObject(RoomObject.ObjectType.Exit).transform.position;

		// No passage leads to B yet: she finds no way there.
		Tap(exit);
		Assert.True(EngineHost.RunUntil(() => ann.State == CharacterState.LadderMiss, 300));
		Assert.Same(a, RoomManager.GetInstance.GetFocusRoom());

		// She climbs A's ladder into C; C may only slide into the empty cell beside it: one move.
		Tap(c.transform.position);
		Assert.True(EngineHost.RunUntil(() => ann.State == CharacterState.Stop && RoomManager.GetInstance.GetFocusRoom() == c, 600));
		EngineHost.RunFrames(2);
		Assert.False(Arrow(c, RoomUIArrow.TYPEARROW.MOVE_LEFT, false));
		Assert.False(Arrow(c, RoomUIArrow.TYPEARROW.MOVE_DOWN, false));
		Assert.True(Arrow(c, RoomUIArrow.TYPEARROW.MOVE_RIGHT));
		Settle(gc);
		Assert.Equal(1, c.positionX);
		Assert.Equal(c.id, gc.stage.rooms[1, 1]);
		Assert.Equal(0, gc.stage.rooms[0, 1]);
		Assert.False(Arrow(c, RoomUIArrow.TYPEARROW.MOVE_RIGHT, false));

		// The passage to B is open now: she walks through and out by the exit door.
		Tap(exit);
		Assert.True(EngineHost.RunUntil(() => ann.State == CharacterState.Exit, 600));
		Assert.Same(b, RoomManager.GetInstance.GetFocusRoom());
		Assert.True(EngineHost.RunUntil(() => !gc.isGameStart, 300));

		Assert.Equal(3, save.GetGoldenPuzzle(1, 1));
		Assert.True(save.GetStageScore(1, 1) > 0);
		var data = new GamePlayData();
		data.Load();
		Assert.Equal("1", data.GetData(GamePlayData.DATATYPE.STAGE_UNLOCK, 102));
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("TrophyPanel") != null, 600));
		Assert.True(save.GetEarnedTrophy("RoomMoveOver400"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void KeyOpensItsDoorSwitchMovesTheGasAndClosetsLeadToTheirPair()
	{
		// theme1stage04: A (0,0) with a gold key and a fan switch; B (1,0) behind a gold-locked door,
		// closed to the right, with a closet and a fan full of poison gas; their pairs are in the exit
		// room D (2,0).
		GameContext gc = Play(4);
		Room a = RoomAt(gc, 0, 0), b = RoomAt(gc, 1, 0), d = RoomAt(gc, 2, 0);
		Character ann = gc.stage.mainCharacter;
		RoomManager rm = RoomManager.GetInstance;
		GameObject exit = d.GetRoomObject(RoomObject.ObjectType.Exit);
		Func<CharacterState, bool> becomes = state => EngineHost.RunUntil(() => ann.State == state, 600);

		Tap(b.transform.position);
		Assert.True(becomes(CharacterState.FeelAha));
		Assert.Same(a, rm.GetFocusRoom());

		GameObject key = a.GetRoomObject(RoomObject.ObjectType.Key);
		Tap(key.transform.position);
		Assert.True(EngineHost.RunUntil(() => ann.IsGetKey(0), 600));
		EngineHost.RunFrames(2);
		Assert.Null(a.GetRoomObject(RoomObject.ObjectType.Key));
		Assert.True(GameObject.Find("keyHolder").GetComponent<KeyHolder>().keyGold.activeSelf);

		// The switch blows B's gas over to D's fan.
		GameObject ventSwitch = a.GetRoomObject(RoomObject.ObjectType.VentilatorSwitch);
		Ventilator fanB = b.GetComponentInChildren<Ventilator>(), fanD = d.GetComponentInChildren<Ventilator>();
		Assert.True(fanB.IsExistGas && !fanD.IsExistGas);
		Tap(ventSwitch.transform.position);
		Assert.True(becomes(CharacterState.Ventilation));
		Assert.True(!fanB.IsExistGas && fanD.IsExistGas);
		Assert.True(becomes(CharacterState.Stop));

		Tap(b.transform.position);
		Assert.True(EngineHost.RunUntil(() => rm.GetFocusRoom() == b && ann.State == CharacterState.Stop, 600));
		Assert.False(b.GetComponentInChildren<Door>().IsLock());

		// The gold wall closes B to the right; the closet takes her through.
		Tap(exit.transform.position);
		Assert.True(becomes(CharacterState.FeelAha));
		GameObject closet = b.GetRoomObject(RoomObject.ObjectType.Closet);
		Tap(closet.transform.position);
		Assert.True(becomes(CharacterState.ClosetEnter));
		Assert.True(becomes(CharacterState.ClosetLeave));
		Assert.Same(d, rm.GetFocusRoom());
		Assert.True(becomes(CharacterState.Stop));

		Tap(exit.transform.position);
		Assert.True(becomes(CharacterState.Clear));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void OutOfMovesOrDeathFailsTheStageAndReplayRestartsIt()
	{
		GameContext gc = Play(2);
		SaveDataManager save = SaveDataManager.GetInstance;
		var pm = GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>();
		Room a = RoomAt(gc, 0, 0);

		// The map allows one move; the next one opens the no-more-chance popup instead.
		Assert.True(Arrow(a, RoomUIArrow.TYPEARROW.MOVE_RIGHT));
		Settle(gc);
		EngineHost.RunFrames(2);
		Assert.True(Arrow(a, RoomUIArrow.TYPEARROW.MOVE_LEFT));
		Settle(gc);
		Assert.Equal(1, a.positionX);
		GameObject popup = GameObject.Find("ResetPopup");
		Assert.NotNull(popup);
		Assert.Equal(InGameUIPanelManager.UIState.POPUP, pm.state);

		// Extra moves cost coins: with none the coin notice comes instead; with enough, the counter
		// starts over and the room moves back.
		GameObject popups = GameObject.Find("PopUpMsgPanel");
		popups.SendMessage("ClickNoMoreChance", popup.transform.Find("YesButton").gameObject);
		GameObject coinNotice = GameObject.Find("CoinNoticePopup");
		Assert.NotNull(coinNotice);
		popups.SendMessage("ClickCoinNotice", coinNotice.transform.Find("NoButton").gameObject);
		Assert.Equal(InGameUIPanelManager.UIState.PLAY, pm.state);
		save.AddCoindNumber(100);
		Assert.True(Arrow(a, RoomUIArrow.TYPEARROW.MOVE_LEFT));
		Settle(gc);
		popups.SendMessage("ClickNoMoreChance", popup.transform.Find("YesButton").gameObject);
		Assert.True(save.GetCoinNumber() < 100);
		EngineHost.RunFrames(2);
		Assert.True(Arrow(a, RoomUIArrow.TYPEARROW.MOVE_LEFT));
		Settle(gc);
		Assert.Equal(0, a.positionX);

		// Out of moves again, declining extra moves fails the stage.
		Assert.True(Arrow(a, RoomUIArrow.TYPEARROW.MOVE_RIGHT));
		Settle(gc);
		Assert.NotNull(GameObject.Find("ResetPopup"));
		popups.SendMessage("ClickNoMoreChance", popup.transform.Find("NoButton").gameObject);
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("FailedPanel") != null, 600));
		Assert.Equal(InGameUIPanelManager.UIState.FAILED, pm.state);
		Assert.Equal(1, save.GetGameOverCount());
		Assert.Equal(0, RoomManager.GetInstance.GetRoomCount());

		// Replay builds the stage again with a full counter.
		pm.SendMessage("ReplayStage");
		Started(gc);
		Assert.Null(GameObject.Find("FailedPanel"));
		a = RoomAt(gc, 0, 0);
		Assert.True(Arrow(a, RoomUIArrow.TYPEARROW.MOVE_RIGHT));
		Settle(gc);
		Assert.Equal(1, a.positionX);

		// Poison gas fills her room A from before play began: she steps into B (away from its exit)
		// and back into the gas; she holds her breath, then dies, which fails the stage too.
		Character ann = gc.stage.mainCharacter;
		Room b = RoomAt(gc, 2, 0);
		Tap(b.transform.position - new Vector3(5, 0, 0));
		Assert.True(EngineHost.RunUntil(() => RoomManager.GetInstance.GetFocusRoom() == b && ann.State == CharacterState.Stop, 600));
		Tap(a.transform.position);
		Assert.True(EngineHost.RunUntil(() => ann.State == CharacterState.Die, 300));
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("FailedPanel") != null, 600));
		Assert.Equal(2, save.GetGameOverCount());
		Assert.Empty(EngineHost.Errors);
	}

	// The item bar's button, as NGUI sends its press, then Yes on the popup that opens.
	static GameObject PressItem(GameContext gc, string button, bool yes = true)
	{
		Assert.True(EngineHost.RunUntil(() => gc.UIButtonController.ButtonEnabled, 600));
		GameObject items = GameObject.Find("Items");
		items.SendMessage("ShowItemUsePopup", items.transform.Find("ItemList/" + button).gameObject);
		GameObject popup = GameObject.Find("UseItemPopup") ?? GameObject.Find("NoItemPopup");
		GameObject.Find("PopUpMsgPanel").SendMessage(popup.name == "UseItemPopup" ? "ClickUseItem" : "ClickNoMoreItem",
			popup.transform.Find(yes ? "YesButton" : "NoButton").gameObject);
		return popup;
	}

	[Fact]
	public void EachItemIsSpentAndTakesEffect()
	{
		GameContext gc = Play(3);
		SaveDataManager save = SaveDataManager.GetInstance;
		Character ann = gc.stage.mainCharacter;
		Room a = RoomAt(gc, 0, 0), b = RoomAt(gc, 2, 0);

		Assert.Equal("NoItemPopup", PressItem(gc, "4_BlessingButton", false).name);
		foreach (IAPItem item in Enum.GetValues(typeof(IAPItem)))
			if (item != IAPItem.NoItem) save.SetIapItemCount(item, 1);

		// Blessing: the next poison gas spares her.
		Assert.Equal("UseItemPopup", PressItem(gc, "4_BlessingButton").name);
		Assert.Equal(0, save.GetIapItemCount(IAPItem.Bless));
		ann.EnterPosiongasArea();
		EngineHost.RunFrames(150);
		Assert.NotEqual(CharacterState.Die, ann.State);
		ann.EscapePosiongasArea();

		// Cell phone: set down in her room.
		PressItem(gc, "2_CellButton");
		Assert.Equal(0, save.GetIapItemCount(IAPItem.Phone));
		Assert.Equal(1, CellPhone.GetInstallCellPhoneCount());

		// Bomb: it blows after its fuse and breaks the cracked wall above her.
		PressItem(gc, "5_BombButton");
		Assert.Equal(0, save.GetIapItemCount(IAPItem.Bomb));
		Assert.Equal(RoomWallType.Crack, a.GetWallType(0));
		Assert.True(EngineHost.RunUntil(() => a.GetWallType(0) == RoomWallType.None, 300));

		// Compass: her room shows its rotate arrows and turns once (the gold wall comes up).
		PressItem(gc, "7_CompassButton");
		EngineHost.RunFrames(2);
		Assert.True(Arrow(a, RoomUIArrow.TYPEARROW.ROTATE_RIGHT));
		Settle(gc);
		Assert.Equal(RoomWallType.Gold, a.GetWallType(0));
		Assert.Equal(RoomWallType.None, a.GetWallType(3));
		Assert.False(ann.iapCompass);

		// Remover: the gold wall that came up is taken away by a press and release over it.
		PressItem(gc, "8_RemoverButton");
		Assert.Equal(0, save.GetIapItemCount(IAPItem.Remover));
		WallState gold = a.GetComponentsInChildren<WallState>().Single(w => w.wallType == RoomWallType.Gold);
		Assert.True(gold.activeTouching);
		var goldBox = gold.GetComponent<BoxCollider>();
		Input.mousePosition = Camera.main.WorldToScreenPoint(gold.transform.position + gold.transform.rotation * goldBox.center);
		Input.SetMouseButton(0, true);
		EngineHost.Frame();
		Input.SetMouseButton(0, false);
		EngineHost.Frame();
		Assert.Equal(RoomWallType.None, a.GetWallType(0));
		Assert.False(ann.iapRemover);
		Assert.All(a.GetComponentsInChildren<WallState>(), w => Assert.False(w.activeTouching));

		// Remote gear: another room moves by its arrow.
		PressItem(gc, "1_RemoteButton");
		EngineHost.RunFrames(2);
		Assert.True(Arrow(b, RoomUIArrow.TYPEARROW.MOVE_LEFT));
		Settle(gc);
		Assert.Equal(1, b.positionX);
		Assert.False(ann.RemoteGear);

		// Magnet: the room beside hers is pushed away.
		PressItem(gc, "6_MagnetButton");
		Assert.True(EngineHost.RunUntil(() => b.positionX == 2 && !gc.stage.GetEvent(), 300));

		// Master key: she goes through B's gold-locked door without its key.
		PressItem(gc, "3_MasterKeyButton");
		Assert.True(Arrow(a, RoomUIArrow.TYPEARROW.MOVE_RIGHT));
		Settle(gc);
		Tap(b.transform.position - new Vector3(4, 0, 0));	// clear of its exit
		Assert.True(EngineHost.RunUntil(() => RoomManager.GetInstance.GetFocusRoom() == b, 300));
		Assert.False(b.GetComponentInChildren<Door>().IsLock());

		// The phone again, from B: it rings the one set down in A and she comes out there; both go.
		Assert.True(EngineHost.RunUntil(() => ann.State == CharacterState.Stop, 300));
		PressItem(gc, "2_CellButton");
		Assert.Equal(CharacterState.CallPutUp, ann.State);
		Assert.Equal(2, CellPhone.GetInstallCellPhoneCount());
		Assert.True(EngineHost.RunUntil(() => CellPhone.GetInstallCellPhoneCount() == 0, 300));
		Assert.Same(a, RoomManager.GetInstance.GetFocusRoom());

		foreach (IAPItem item in Enum.GetValues(typeof(IAPItem)))
			if (item != IAPItem.NoItem) Assert.Equal(0, save.GetIapItemCount(item));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LampShowsTheMapAndPauseResumesOrLeaves()
	{
		GameContext gc = Play(3);
		var gear = GameObject.Find("Gear").GetComponent<InGameUI>();
		Vector3 lamp = gear.buttonLamp.transform.position;
		var pm = GameObject.Find("ControlPanels").GetComponent<InGameUIPanelManager>();
		Character ann = gc.stage.mainCharacter;
		Room a = RoomAt(gc, 0, 0);
		// The gear, once it is back in place and its buttons wake.
		Action pause = () =>
		{
			Assert.True(EngineHost.RunUntil(() => gc.UIButtonController.ButtonEnabled && gear.enabled, 600));
			Tap(gear.transform.position, gear.uiCamera);
		};

		// Held lamp: the walls hide, the goal guides show, she lifts the lamp; released, all back.
		Finger(lamp, TouchPhase.Began, gear.uiCamera);
		EngineHost.RunFrames(5);
		Assert.All(a.GetComponentsInChildren<WallState>(true), w => Assert.False(w.gameObject.activeSelf));
		Assert.NotNull(GameObject.Find("EmptyBG00"));
		Assert.Equal(CharacterState.UseLamp, ann.State);
		Finger(lamp, TouchPhase.Ended, gear.uiCamera);
		Assert.All(a.GetComponentsInChildren<WallState>(true), w => Assert.True(w.gameObject.activeSelf));
		Assert.Null(GameObject.Find("EmptyBG00"));

		// Pause stops her and the game; resume gives them back.
		pause();
		Assert.True(gc.IsPause);
		Assert.False(ann.enabled);
		Assert.NotNull(GameObject.Find("PauseMenuPanel"));
		Assert.True(EngineHost.RunUntil(() => gc.UIButtonController.ButtonEnabled, 600));
		pm.PauseMenuResume();
		Assert.False(gc.IsPause);
		Assert.True(ann.enabled);
		Assert.Equal(InGameUIPanelManager.UIState.PLAY, pm.state);

		// The back key pauses too, and pressed again resumes.
		Assert.True(EngineHost.RunUntil(() => gc.UIButtonController.ButtonEnabled && gear.enabled, 600));
		Input.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.True(gc.IsPause && !ann.enabled);
		Input.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.False(gc.IsPause);
		Assert.True(ann.enabled);

		// Paused, Restart (and Yes on its popup) builds the stage again.
		pause();
		Assert.True(EngineHost.RunUntil(() => gc.UIButtonController.ButtonEnabled, 600));
		GameObject replay = GameObject.Find("UI").transform.Find("ReplayPopup").gameObject;
		replay.SetActive(true);
		replay.SendMessage("ClickButton", replay.transform.Find("YesButton").gameObject);
		Assert.False(gc.IsPause);
		Started(gc);
		Assert.NotSame(ann, gc.stage.mainCharacter);
		Assert.Equal(RoomWallType.Crack, RoomAt(gc, 0, 0).GetWallType(0));
		Assert.Equal(2, RoomManager.GetInstance.GetRoomCount());

		// Paused again, she leaves to the level select: the stage goes and the menu loads.
		pause();
		Assert.True(EngineHost.RunUntil(() => gc.UIButtonController.ButtonEnabled, 600));
		pm.PaseMenuLevelSelect();
		Assert.Null(gc.stage);
		Assert.Equal(LoadingSceneAni.LoadScene.MAINMENU, LoadingSceneAni.nextLoadScene);
		Assert.Equal(3, gc.PlayedStageLevel);
		EngineHost.Frame();
		Assert.Equal("Loading", Application.loadedLevelName);

		// The lamp use was counted in the stage's log; it is kept with the others when a stage ends.
		gc.playLog.ApplyGamePlayData();
		Assert.Equal(1, SaveDataManager.GetInstance.GetLampCount());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ScriptedEventRunsWithItsDialogue()
	{
		GameContext gc = Play(1);
		UILabel dialog = GameObject.Find("talk_bubble/DialogBox").GetComponent<UILabel>();
		Room c = RoomAt(gc, 0, 1), b = RoomAt(gc, 2, 1);
		Assert.Equal(101, GameObject.Find("Gear").GetComponent<EventManager>().levelEvent.levelIndex);

		// events*.txt: when she comes into the exit room (event room 2), she says line 2 of dialog.txt.
		Tap(c.transform.position);
		Assert.True(EngineHost.RunUntil(() => RoomManager.GetInstance.GetFocusRoom() == c && gc.stage.mainCharacter.State == CharacterState.Stop, 600));
		EngineHost.RunFrames(2);
		Assert.True(Arrow(c, RoomUIArrow.TYPEARROW.MOVE_RIGHT));
		Settle(gc);
		Assert.Equal("", dialog.text);
		Tap(b.transform.position - new Vector3(4, 0, 0));	// clear of its exit
		Assert.True(EngineHost.RunUntil(() => dialog.text != "", 600));
		Assert.Equal("I have to find the way out.", dialog.text);
		Assert.Same(b, RoomManager.GetInstance.GetFocusRoom());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void CompletedDollRisesAndTheStageGoesOnToItsClear()
	{
		// theme1stage05: stage 02's corridor with the six doll parts in her room A.
		GameContext gc = Play(5);
		Character ann = gc.stage.mainCharacter;

		// The parts join on the body and the doll rises; till it stands she and her room take no input.
		Assert.True(EngineHost.RunUntil(() => gc.stage.marionette != null, 600));
		Assert.Null(gc.stage.dollBody);
		Assert.False(ann.enabled);
		WodenDoll doll = gc.stage.marionette.GetComponent<WodenDoll>();
		Assert.True(EngineHost.RunUntil(() => doll.State == WodenDollState.Idle, 600));
		EngineHost.RunFrames(2);

		// Then she goes on: her room slides to the exit room and she leaves by its door.
		ReachExit(gc);
		ToClearPanel();
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ClearFlowGoesOnRepeatsOrLeavesAndAsksForAReviewAfterStage22()
	{
		GameContext gc = Play(22);
		SaveDataManager save = SaveDataManager.GetInstance;
		GameObject panels = GameObject.Find("ControlPanels");
		var pm = panels.GetComponent<InGameUIPanelManager>();

		// Stage 22 cleared: the clear panel comes after the trophy panel; Next asks for a review first.
		ReachExit(gc);
		ToClearPanel();
		Assert.Equal(InGameUIPanelManager.UIState.CLEARMENU, pm.state);
		panels.SendMessage("NextStage");
		GameObject review = GameObject.Find("ReviewNotice");
		Assert.NotNull(review);
		Assert.Equal(22, gc.stageLevel);
		review.SendMessage("ClickButton", review.transform.Find("Cancel").gameObject);
		Assert.Equal(1, save.GetReviewOffer());
		Assert.Null(GameObject.Find("ReviewNotice"));

		// Next again: after 22 comes 11, built and started in place.
		EngineHost.RunUntil(() => gc.UIButtonController.ButtonEnabled, 600);
		panels.SendMessage("NextStage");
		Assert.Equal(11, gc.stageLevel);
		Started(gc);
		Assert.Equal(2, RoomManager.GetInstance.GetRoomCount());

		// Stage 11 cleared, then replayed: the same stage starts over.
		ReachExit(gc);
		ToClearPanel();
		panels.SendMessage("ReplayStage");
		Started(gc);
		Assert.Equal(11, gc.stageLevel);
		Assert.Equal(0, RoomAt(gc, 0, 0).positionX);

		// Cleared again (no first clear now): Level select goes back to the stage list.
		ReachExit(gc);
		ToClearPanel();
		pm.SelectStage();
		Assert.Equal(InGameUIPanelManager.UIState.CLEARSTAGESELECT, pm.state);
		Assert.True(gc.NotFirstPlayed);
		Assert.Null(gc.stage);
		Assert.Equal(3, save.GetGoldenPuzzle(1, 11));
		Assert.Empty(EngineHost.Errors);
	}
}
