/*
 * Builds, inside the test engine host, the object trees that the main menu and in-game shop code
 * look up by name or through public fields. Make parses a path spec, finds or creates each child
 * under a parent, then adds any missing components, resolved by TypeOf across the engine and game
 * assemblies. Factories sets up the boot objects and registers prefabs before a scene loads, and
 * Open hooks OnLoaded so that Build runs when MainMenu_working is reported loaded. Build,
 * BuildShops, ItemShopTree, CoinShopTree and BuildNotices assemble the tree under a root kept
 * inactive, then fill scene fields by direct assignment or through WireAll. OpenStageShop does the
 * same for GamePlay through its own load handler, and the tests call Factories before Open.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Test helper: the objects of the MainMenu_working scene that the menu's and shops' handlers find
/// by name or through the fields a scene wires, built when the scene loads. Paths are written
/// "Parent/Child:Component,Component"; a leading '!' leaves the last object inactive.
/// </summary>
public static class MenuScene
{
	/// <summary>
	/// Searched in order, so the engine assembly is tried before the game's for each name.
	/// </summary>
	static readonly Assembly[] assemblies = { typeof(GameObject).Assembly, typeof(GameContext).Assembly };

	static Type TypeOf(string name)
	{
		foreach (var a in assemblies)
		{
			// Trying the "UnityEngine." prefix first lets specs name engine components bare, such
			// as Camera or MeshRenderer, while game types are found by their plain name; if both
			// exist, the engine type wins.
			Type t = a.GetType("UnityEngine." + name) ?? a.GetType(name);
			if (t != null) return t;
		}
		// A misspelt component name in a spec fails here instead of adding nothing.
		throw new ArgumentException("no type " + name);
	}

	/// <summary>Makes (or finds) the objects of one path under parent and adds the components to the last.</summary>
	public static GameObject Make(GameObject parent, string spec)
	{
		// The '!' only marks the spec and is stripped before parsing.
		bool inactive = spec.StartsWith("!");
		if (inactive) spec = spec.Substring(1);
		// pc[0] is the path and pc[1], if present, the component list; for
		// "BackButton/Label:UILabel" the path is BackButton/Label and the component is UILabel.
		string[] pc = spec.Split(':');
		GameObject go = parent;
		foreach (string part in pc[0].Split('/'))
		{
			// Each part is looked up as a direct child, so an object that already exists is
			// reused; repeating a path in later specs extends that node instead of duplicating it.
			Transform t = go.transform.Find(part);
			if (t == null)
			{
				var child = new GameObject(part);
				// A new child under an inactive ancestor is not active in the hierarchy, which is
				// what lets Build create components that wake only when their root is activated.
				child.transform.parent = go.transform;
				t = child.transform;
			}
			go = t.gameObject;
		}
		if (pc.Length > 1)
			foreach (string c in pc[1].Split(','))
			{
				// The check keeps a re-specified path from gaining a second copy of a component it
				// already has.
				if (go.GetComponent(TypeOf(c)) == null) go.AddComponent(TypeOf(c));
				// Every label of the game carries SelectFont, which UITextData.GetText reaches.
				if (c == "UILabel" && go.GetComponent<SelectFont>() == null) go.AddComponent<SelectFont>();
			}
		// Only the last object of the path is deactivated, and this happens even when that object
		// already existed.
		if (inactive) go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Applies each spec to the same parent in order, discarding the returned objects.
	/// </summary>
	public static void Make(GameObject parent, params string[] specs)
	{
		foreach (string s in specs) Make(parent, s);
	}

	/// <summary>Every public GameObject field still empty gets a child object named after it.</summary>
	public static void WireAll(Component c)
	{
		// Only public instance fields of type GameObject that are still null are filled; field
		// "backdrop" becomes child "backdrop", and a child already built under that name is reused
		// through Make.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.FieldType == typeof(GameObject) && f.GetValue(c) == null)
				f.SetValue(c, Make(c.gameObject, f.Name));
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }

	public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>A button press as NGUI sends it: the handler by name, with the button when it takes one.</summary>
	public static void Click(string target, string method, GameObject button = null)
	{
		// With no button, the handler receives no argument; otherwise the pressed object is
		// passed, as the handlers that take a button expect.
		if (button == null) Find(target).SendMessage(method);
		else Find(target).SendMessage(method, button);
	}

	/// <summary>
	/// Created at scene root, with no parent.
	/// </summary>
	public static GameObject Named(string name) { return new GameObject(name); }

	/// <summary>
	/// Labelled("YesButton", "NoButton") gives "YesButton/DialogBox:UILabel" and
	/// "NoButton/DialogBox:UILabel".
	/// </summary>
	static string[] Labelled(params string[] paths) { return paths.Select(p => p + "/DialogBox:UILabel").ToArray(); }

	/// <summary>
	/// The boot objects the menu relies on (kept across scenes in the game): ObjectFactory with the
	/// shop costume prefabs, FXFactory with the menu effects, TrophyFactory with 27 trophy prefabs
	/// (one more than TrophyPanel shows), FontFactory, PushManager, GMSManager; and GameContext initialised as StartScene does.
	/// </summary>
	public static void Factories()
	{
		// Initialised first, before any factory component is added.
		GameContext.GetInstance.InitGameContext();
		Named("FontFactory").AddComponent<LocalizeStringData>();
		// Each of the nine costumes gets a body with ann_grp/body (with a renderer) and
		// ann_key_grp/ann_key_base, registered as HeroCostume/ShopCostume/<name>.
		foreach (string c in new[] { "pajamas", "engineer", "student", "thief", "angel", "army", "scientist", "sailor", "spy" })
		{
			var body = Named(c);
			Make(body, "ann_grp/body:MeshRenderer", "ann_key_grp/ann_key_base");
			EngineHost.RegisterPrefab("HeroCostume/ShopCostume/" + c, body);
		}
		var fx = Named("FXFactory").AddComponent<FXFactory>();
		// The two effects are registered as fx/vanish and fx/appear.
		fx.MainMenuUIEffects = new[] { Named("vanish"), Named("appear") };
		foreach (var e in fx.MainMenuUIEffects) EngineHost.RegisterPrefab("fx/" + e.name, e);
		var objects = Named("ObjectFactory").AddComponent<ObjectFactory>();
		// Its prefab arrays are empty, as a scene holds them where none is set.
		objects.CharacterCore = objects.RoomComponent = objects.RoomsObject = objects.WodenDoll = objects.InappObject = new GameObject[0];
		Named("PushManager").AddComponent<PushManager>();
		Named("GMSManager").AddComponent<GMSManager>();
		var tf = Named("TrophyFactory").AddComponent<TrophyFactory>();
		// Prefabs trophy0 to trophy26, each with a cup child carrying MeshRenderer and
		// UIAnimation, registered as trophy/0 to trophy/26.
		tf.trophy = Enumerable.Range(0, 27).Select(i =>
		{
			var t = Named("trophy" + i);
			Make(t, "cup:MeshRenderer,UIAnimation");
			EngineHost.RegisterPrefab("trophy/" + i, t);
			return t;
		}).ToArray();
		// One frame lets the boot components run their start-up calls before a scene loads.
		EngineHost.RunFrames(1);
	}

	/// <summary>Loads MainMenu_working and builds it as it loads; runs frames until its Start calls ran, with no engine error logged.</summary>
	public static void Open()
	{
		// Removing before adding keeps a single subscription when Open is called more than once.
		EngineHost.SceneLoaded -= OnLoaded;
		EngineHost.SceneLoaded += OnLoaded;
		Application.LoadLevel("MainMenu_working");
		// Three frames let the built scene's Start calls run before errors are checked.
		EngineHost.RunFrames(3);
		Xunit.Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// Loads of other scenes reach the handler but do nothing.
	/// </summary>
	static void OnLoaded(string name) { if (name == "MainMenu_working") Build(); }

	static void Build()
	{
		// Tagged so that Camera.main finds it; its size and position are what the tests use when
		// they project theme 1's mansion to a screen point.
		var cam = Named("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographicSize = 160;
		cam.transform.position = new Vector3(0, 21, -100);

		var world = Named("World");
		// The world stays inactive while built, so its components wake only when it is activated
		// near the end.
		world.SetActive(false);
		Make(world, "Stages:StageSelectNew", "Additional_Art:AdditionalArt", "fence_light",
			"MainMenu_sideL", "MainMenu_sideR", "Tree", "hero_dark:HeroInMainMenu", "hero_dark/ann_ani:Animation",
			"FireFly1:ParticleSystem", "FireFly2:ParticleSystem");
		// Cat01 to Cat04 under Additional_Art.
		for (int c = 1; c <= 4; c++) Make(world, "Additional_Art/Cat0" + c + ":MeshRenderer,FadeSelf");
		for (int t = 1; t <= 4; t++)
		{
			// Theme01_exterior to Theme04_exterior, each with glow, back plane and light children.
			string ext = "Theme0" + t + "_exterior";
			Make(world, ext + ":MeshRenderer,BoxCollider", ext + "/plane_glow:MeshRenderer", ext + "/plane_back:MeshRenderer",
				ext + "/Theme0" + t + "_light");
			// On the strip, 350 apart with theme 1 before the camera; its box takes the tap.
			Transform house = world.transform.Find(ext);
			// Theme 1 sits at x 0 and theme 3 at x 700.
			house.position = new Vector3(350 * (t - 1), 0, 0);
			house.GetComponent<BoxCollider>().size = new Vector3(200, 200, 20);
			// 24 doors per theme: stages 1 to 20 are named T, 21 to 24 TB; t 1 with s 21 gives
			// Stages/TB01S21, with lock and door_light children.
			for (int s = 1; s <= 24; s++)
			{
				string door = "Stages/" + (s <= 20 ? "T" : "TB") + t.ToString("00") + "S" + s.ToString("00");
				Make(world, door + ":BoxCollider", door + "/lock", door + "/door_light");
				// Every door starts inactive; showing the doors of a layer is left to the
				// stage-select code.
				world.transform.Find(door).gameObject.SetActive(false);
			}
		}

		// ControlUIPanel's Awake starts GeneralPanel's bar fade, and the engine wakes a parent before its
		// children: GeneralPanel wakes first, with the bar, buttons and boards it reads in Awake; the rest is
		// built under the root made inactive, and wakes with it.
		var ui = Named("UI Root");
		// Made while the root is still active, so GeneralPanel is created and wakes with these
		// objects already present; ControlUIPanels gets no component yet.
		Make(ui, "UICamera", "ControlUIPanels", "BackButton:UIAnimation", "BackButton/Label:UILabel", "ShopButton:UIAnimation",
			"ShopButton/GlowSprite", "CoinBoard:UIAnimation", "MainUI_bar:UIAnimation", "PuzzleBoard:UIAnimation",
			"ControlUIPanels/GeneralPanel:GeneralPanel");
		// Components added after this wait until the root is activated at the end of Build.
		ui.SetActive(false);
		// Paths from the first pass are reused and only gain what is missing, such as
		// ControlUIPanel on ControlUIPanels and BoxCollider on ShopButton.
		Make(ui, "UICamera:Camera", "ControlUIPanels:ControlUIPanel", "ControlUIPanels/ThemePanel:ThemePanel",
			"ControlUIPanels/ThemePanel/Mansions:ThemeSelect,UIAnimation", "ControlUIPanels/StageSelectPanel:StageSelectPanel",
			"ControlUIPanels/GeneralPanel:GeneralPanel", "ControlUIPanels/ShopPanel:ShopPanel",
			"BackButton:UIAnimation", "BackButton/Label:UILabel", "ShopButton:UIAnimation,BoxCollider", "ShopButton/GlowSprite",
			"CoinBoard:UIAnimation,MainMenuCoinBoard,BoxCollider", "CoinBoard/Label:UILabel", "MainUI_bar:UIAnimation,MeshRenderer",
			"PuzzleBoard:UIAnimation,PuzzleBoard", "PuzzleBoard/Label:UILabel", "NextButton:UIAnimation", "PrevButton:UIAnimation",
			"NextLayer:UIAnimation", "PrevLayer:UIAnimation", "SettingButton:UIAnimation", "TrophyButton:UIAnimation",
			"LeaderBoardButton:UIAnimation", "StartSprite:UISprite",
			"TitlePanel:RoomsTitle", "TitlePanel/Title:UIImageButton,BoxCollider,UIAnimation", "TitlePanel/Title/TitleSprite:UISprite",
			"TitlePanel/GalrarexHubAnchor/HubButton:UIImageButton", "TitlePanel/GalrarexHubAnchor/HubButton/Sprite:UISprite",
			"TitlePanel/Copyright/Label:UILabel",
			"ControlUIPanels/SettingPanel:SettingPanel");
		// Ten theme and bottom buttons, each with a Sprite child.
		foreach (string b in new[] { "Theme1Button", "Theme2Button", "Theme3Button", "Theme4Button", "BottomNextLayer", "BottomPrevLayer",
			"BottomCoinShop", "BottomCostumeShop", "BottomItemShop", "BottomSpecialShop" })
			Make(ui, b + ":UIAnimation,UIImageButton,BoxCollider", b + "/Sprite:UISprite");
		// Eleven setting buttons under SettingPanel, each with a Sprite child and a Label child.
		foreach (string b in new[] { "CreditButton", "PushButton", "MusicButton", "SEButton", "LanguageButton", "SaveButton", "LoadButton",
			"InitializeButton", "LogoutButton", "QAButton", "TermsButton" })
			Make(ui, "ControlUIPanels/SettingPanel/" + b + ":UIAnimation,BoxCollider", "ControlUIPanels/SettingPanel/" + b + "/Sprite:UISprite,BoxCollider",
				"ControlUIPanels/SettingPanel/" + b + "/Label:UILabel");
		var title = ui.transform.Find("TitlePanel").gameObject;
		title.GetComponent<RoomsTitle>().copyright = title.transform.Find("Copyright").gameObject;

		// With no components in the spec, Make just returns the ShopPanel node built above.
		BuildShops(Make(ui, "ControlUIPanels/ShopPanel"));
		BuildNotices(ui.transform.Find("ControlUIPanels").gameObject);

		var cp = ui.transform.Find("ControlUIPanels").GetComponent<ControlUIPanel>();
		// The order is FireFly1, then FireFly2.
		cp.fireFly = new[] { world.transform.Find("FireFly1").gameObject, world.transform.Find("FireFly2").gameObject };

		// The world is activated before the UI root, so its components wake first.
		world.SetActive(true);
		ui.SetActive(true);
	}

	static void BuildShops(GameObject shop)
	{
		// Both pages start inactive.
		Make(shop, "!CostumeShop:UIAnimation,CostumeShop", "!SpecialShop:UIAnimation,SpecialShop");
		// True adds the tutorial buttons that only the main menu has.
		ItemShopTree(shop, true);
		CoinShopTree(shop);

		string s = "SpecialShop/";
		Make(shop, s + "SpecialShopTitle/Label:UILabel", s + "SpecialDescription/DescriptionLabel/DialogBox:UILabel",
			s + "SpecialDescription/SpecialBuy:UIImageButton,BoxCollider", s + "SpecialDescription/SpecialBuy/Label:UILabel,UISprite",
			s + "SpecialDescription/SpecialPrice/Label:UILabel", s + "SpecialDetails/SpecialList/MoveFree/SelectedSprite");

		string k = "CostumeShop/";
		Make(shop, k + "CostumeShopTitle/Label:UILabel", k + "CostumeDescription/DescriptionLabel/DialogBox:UILabel",
			k + "CostumeDescription/CostumePrice/DialogBox:UILabel", k + "CostumeDescription/CostumeBuy/DialogBox:UILabel");
		// One list entry per HeroCostume name, each with a SelectedSprite.
		foreach (string name in Enum.GetNames(typeof(HeroCostume)))
			Make(shop, k + "CostumeDetails/CostumeList/" + name + "/SelectedSprite");
	}

	/// <summary>The item shop page (inactive) under shop; the tutorial buttons only in the main menu.</summary>
	static void ItemShopTree(GameObject shop, bool mainMenu)
	{
		string d = "ItemShop/ItemDescription";
		// The page is made inactive first; the specs that follow do not reactivate it.
		Make(shop, "!ItemShop:UIAnimation,ItemShop");
		Make(shop, "ItemShop/ItemDetails/ItemList:UIAnimation", "ItemShop/ItemAnchorLU", "ItemShop/ItemAnchorRD", "ItemShop/ItemTextAnchorLU",
			"ItemShop/ItemTextAnchorRD", "ItemShop/ItemShopTitle/Label:UILabel", d + ":UILabel,UIAnimation", d + "/ItemPrice/Label:UILabel",
			d + "/ItemQuantity/DialogBox:UILabel", d + "/ItemQuantity/QuantityPlus", d + "/ItemQuantity/QuantityMinus",
			d + "/ItemBuy:UIImageButton,BoxCollider", d + "/ItemBuy/DialogBox:UILabel,UISprite");
		var item = shop.transform.Find("ItemShop").gameObject;
		// Eight cards; the test helper CardOf maps items to these names.
		foreach (string card in new[] { "BlessingPowder", "CellPhone", "Granede", "Magnetic", "MasterKey", "Remote", "Compass", "Remover" })
		{
			string c = "ItemDetails/ItemList/" + card;
			Make(item, c + ":UIImageButton", c + "/Sprite:UISprite", c + "/ItemCount:UILabel", c + "/SelectedSprite");
			if (mainMenu) Make(item, c + "/TutorialButton:UIImageButton", c + "/TutorialButton/DialogBox:UILabel", c + "/TutorialButton/TutorialSprite:UISprite");
		}
		// Package1 to Package4, each with SelectedSprite and a DiscountBox label.
		for (int p = 1; p <= 4; p++)
			Make(item, "ItemDetails/ItemList/Package" + p, "ItemDetails/ItemList/Package" + p + "/SelectedSprite", "ItemDetails/ItemList/Package" + p + "/DiscountBox:UILabel");
		// Called after the tree exists, so fields whose names match built children receive those
		// children.
		WireAll(item.GetComponent<ItemShop>());
	}

	/// <summary>The coin shop page (inactive) under shop: seven bundle rows and the two bonus badges.</summary>
	static void CoinShopTree(GameObject shop)
	{
		string c = "CoinShop/";
		Make(shop, "!CoinShop:UIAnimation,CoinShop");
		Make(shop, c + "CoinShopTitle/Label:UILabel", c + "CoinDescription/CoinPrice/DialogBox:UILabel", c + "CoinDescription/CoinBuy/DialogBox:UILabel",
			c + "CoinDescription/DescriptionLabel/DialogBox:UILabel,UIAnimation", c + "CoinDescription/DescriptionLabel/CoinTextAnchorLU",
			c + "CoinDescription/DescriptionLabel/CoinTextAnchorRD", c + "CoinAnchorLU", c + "CoinAnchorRD", c + "CoinDetails/CoinList:UIAnimation");
		var coin = shop.transform.Find("CoinShop").GetComponent<CoinShop>();
		// Rows Coin1 to Coin7; reflection stores each row's inactive SelectedSprite in the public
		// field light_Coin1 to light_Coin7, which must exist with those names.
		for (int i = 1; i <= 7; i++)
		{
			var row = Make(shop, c + "CoinDetails/CoinList/Coin" + i);
			Make(row, "CoinNumber:UILabel");
			typeof(CoinShop).GetField("light_Coin" + i).SetValue(coin, Make(row, "!SelectedSprite"));
		}
		// The two bonus badges, each given a Sprite and a DialogBox label below.
		coin.coinEvent1 = Make(shop, c + "CoinEvent1:CoinEvent");
		coin.coinEvent2 = Make(shop, c + "CoinEvent2:CoinEvent");
		Make(coin.coinEvent1, "Sprite:UISprite", "DialogBox:UILabel");
		Make(coin.coinEvent2, "Sprite:UISprite", "DialogBox:UILabel");
		// Last, so only fields still empty get new children.
		WireAll(coin);
	}

	/// <summary>
	/// Loads GamePlay holding the stage UI the in-game shop reaches: the panel manager and its panels
	/// with the shop's item and coin pages, the coin board, the back button and the popups (StageScene's).
	/// </summary>
	public static void OpenStageShop()
	{
		// The handler builds only when GamePlay loads and stays subscribed afterwards.
		EngineHost.SceneLoaded += name =>
		{
			if (name != "GamePlay") return;
			var ui = Named("UI");
			// Built inactive, like the menu root, so components wake together at the end.
			ui.SetActive(false);
			Make(ui, "Camera:Camera", "ControlPanels/ClearPanel", "ControlPanels/PauseMenuPanel", "ControlPanels/FailedPanel",
				"ControlPanels/InGameShopPanel:InGameShopPanel", "InGameCoinBoard:UIAnimation,InGameCoinBoard,BoxCollider", "InGameCoinBoard/Label:UILabel",
				"BackButton:UIAnimation,InGameBack", "BackButton/Label:UILabel", "Anchor/gears_hide_button:UIAnchor", "Items",
				"BottomCoinShop:UIAnimation,UIImageButton", "BottomCoinShop/Sprite:UISprite", "BottomItemShop:UIAnimation,UIImageButton",
				"BottomItemShop/Sprite:UISprite");
			var panel = Make(ui, "ControlPanels/InGameShopPanel");
			// False leaves out the tutorial buttons.
			ItemShopTree(panel, false);
			CoinShopTree(panel);
			// Fills the panel's remaining GameObject fields, including backdrop, which is then
			// hidden.
			WireAll(panel.GetComponent<InGameShopPanel>());
			panel.GetComponent<InGameShopPanel>().backdrop.SetActive(false);
			StageScene.Popups(ui.transform);
			// The manager is added to ControlPanels after its panels and the popups exist.
			Make(ui, "ControlPanels:InGameUIPanelManager");
			ui.SetActive(true);
		};
		Application.LoadLevel("GamePlay");
		EngineHost.RunFrames(2);
	}

	static void BuildNotices(GameObject cp)
	{
		var p = cp.GetComponent<ControlUIPanel>();
		// Makes the notice under cp, adds its children, deactivates it and returns it for the
		// field assignment.
		Func<string, string[], GameObject> notice = (spec, children) =>
		{
			var n = Make(cp, spec);
			Make(n, children);
			n.SetActive(false);
			return n;
		};
		p.needPuzzleNotice = notice("NeedNotice:NeedNotice", new[] { "DialogBox:UILabel", "BuyYes/DialogBox:UILabel", "BuyNo/DialogBox:UILabel" });
		p.stageStartNotice = notice("StageStartNotice:StageStartNotice", new[] { "StageName/Label:UILabel", "RecomendItem:RecomendItemUI",
			"RecomendItem/Label:UILabel", "RecomendItem/Item1:RecomendItemTypeUI,UIImageButton", "RecomendItem/Item1/ItemSprite:UISprite",
			"RecomendItem/Item2:RecomendItemTypeUI,UIImageButton", "RecomendItem/Item2/ItemSprite:UISprite", "NoButton/Label:UILabel",
			"YesButton/Label:UILabel", "StageScore/Label:UILabel", "StageStartPuzzle/PuzzleC/OnSprite", "StageStartPuzzle/PuzzleL/OnSprite",
			"StageStartPuzzle/PuzzleR/OnSprite" });
		p.comeSoonNotice = notice("ComeSoonNotice:ComeSoonNotice", Labelled("Message", "Confirm"));
		p.buyCoinNotice = notice("BuyCoinNotice:BuyCoinNotice", new[] { "DialogBox:UILabel" }.Concat(Labelled("YesButton", "NoButton")).ToArray());
		p.CheckBuyNotice = notice("CheckBuyNotice:CheckBuyNotice", new[] { "DialogBox:UILabel" }.Concat(Labelled("YesButton", "NoButton")).ToArray());
		p.ConfirmBuyNotice = notice("ConfirmBuyNotice:ConfirmBuyNotice", new[] { "DialogBox:UILabel" }.Concat(Labelled("Confirm")).ToArray());
		p.networkNotice = notice("NetworkErrorNotice:NetworkNotice", new[] { "DialogBox:UILabel", "NetworkTitle:UILabel" }.Concat(Labelled("NetworkConfirm")).ToArray());
		p.QuitNotice = notice("QuitNotice:QuitGame", new[] { "QuitTitle:UILabel", "Quit:UILabel", "QuitConfirm/Label:UILabel", "QuitCancel/Label:UILabel", "MoreGames" });
		p.QANotice = notice("QANotice:QANotice", new[] { "QAImage/Sprite:UISprite" }.Concat(Labelled("Confirm")).ToArray());
		p.GMSNotice = notice("GMSNotice:GMSNotice", new[] { "GMSTitle:UILabel", "GMSConfirm/Label:UILabel", "GMS:UILabel" });
		p.trophyPanel = notice("TrophyPanel:TrophyPanel", new[] { "TrophyList", "TrophyScrollAnchorRD", "TrophyScrollAnchorLU",
			"TrophyTitle:UILabel", "TrophyDescription:UILabel" });
		p.InitNotice = notice("InitNotice:InitNotice", new[] { "DialogBox:UILabel", "Title:UILabel" }.Concat(Labelled("Confirm", "Cancel")).ToArray());
		// An empty placeholder with no component.
		p.itemUnlockNotice = notice("ItemUnlockNotice", new string[0]);
		// These six fields are filled by name through reflection, each with an empty inactive
		// placeholder.
		foreach (string n in new[] { "highScore", "CSNotice", "unServiceNotice", "dataSwitchNotice", "gameCenterButton", "InviteNotice" })
			typeof(ControlUIPanel).GetField(n).SetValue(p, notice(n, new string[0]));

		// The leaderboard the first menu entry opens after the server notices.
		var lb = Make(cp, "LeaderBoardPanel:LeaderBoard");
		// Prefix for the board content under LeaderBoardPanel; the LogIn, LogOut and invite paths
		// sit directly under the panel.
		string b = "LeaderBoard/";
		Make(lb, b + "ScoreTab/TabTitle:UILabel", b + "ScoreTab/Selected/Sprite:UISprite", b + "ProgressTab/TabTitle:UILabel",
			b + "ProgressTab/Selected/Sprite:UISprite", b + "MyScoreTab/TabTitle:UILabel", b + "MyScoreTab/MyRank:UILabel",
			b + "MyScoreTab/MyUser:UILabel", b + "MyScoreTab/MyDescription:UILabel", b + "MyScoreTab/MyPicture:UILabel",
			b + "MyScoreTab/User/UserDescription:UILabel", b + "MyScoreTab/User/UserName:UILabel", b + "MyScoreTab/User/UserRank:UILabel",
			b + "MyScoreTab/User/UserPhoto:UITexture", b + "LeaderBoardBG/BGRank:UILabel", b + "LeaderBoardBG/BGUser:UILabel",
			b + "LeaderBoardBG/BGDescription:UILabel", b + "LeaderBoardBG/BGPicture:UILabel", b + "LeaderBoardConfirm/DialogBox:UILabel",
			"LogIn/UserList/Users:UIAnimation", "LogIn/UserList/Users/User", "LogIn/UserList/LUAnchor", "LogIn/UserList/RDAnchor",
			"LogIn/InviteFriendButton/Label:UILabel", "LogOut/LogInButton:UIImageButton", "LogOut/LogInButton/Sprite:UISprite",
			"LogOut/LogInButton/Label:UILabel", "!InviteFriend", "InviteButton");
		var board = lb.GetComponent<LeaderBoard>();
		// Board fields are assigned directly from the built children.
		board.leaderBoard = lb.transform.Find("LeaderBoard").gameObject;
		board.logInMode = lb.transform.Find("LogIn").gameObject;
		board.logOutMode = lb.transform.Find("LogOut").gameObject;
		board.inviteFriend = lb.transform.Find("InviteFriend").gameObject;
		board.inviteButton = lb.transform.Find("InviteButton").gameObject;
		// Only the board content is hidden; LeaderBoardPanel itself stays active.
		board.leaderBoard.SetActive(false);
		p.leaderBoard = board;
	}
}
