using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Test helper: a stage's part of the scenes, as the play, tool and shop tests build it. The boot
/// objects that hold the stage's assets (ObjectFactory, FXFactory, FontFactory) and the assets the
/// code copies (the heroine and her costume, a room with its walls and doors, the room objects and
/// the in-app items, each prefab with the components looked for); the Loading and theme01 scenes;
/// pieces of the GamePlay scene (the popups, the room counter).
/// </summary>
public static class StageScene
{
	/// <summary>Makes (or finds) the objects of a path under parent (null: a new root) and adds the components to the last.</summary>
	public static GameObject Go(Transform parent, string path, params Type[] comps)
	{
		Transform t = parent;
		foreach (string part in path.Split('/'))
		{
			Transform c = t == null ? null : t.Find(part);
			if (c == null)
			{
				c = new GameObject(part).transform;
				if (t != null) c.parent = t;
			}
			t = c;
		}
		foreach (Type type in comps) t.gameObject.AddComponent(type);
		return t.gameObject;
	}

	public static T C<T>(Transform parent, string path) where T : Component
	{
		GameObject g = Go(parent, path);
		return g.GetComponent<T>() ?? g.AddComponent<T>();
	}

	/// <summary>A localised label (SelectFont sets its font and text).</summary>
	public static UILabel Label(Transform parent, string path)
	{
		return Go(parent, path, typeof(UILabel), typeof(SelectFont)).GetComponent<UILabel>();
	}

	/// <summary>An asset: out of the scene, so its scripts wake only in the copies.</summary>
	public static GameObject Prefab(string path, params Type[] comps)
	{
		var g = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		EngineHost.RegisterPrefab(path, g);
		foreach (Type type in comps) g.AddComponent(type);
		return g;
	}

	public static GameObject[] Blanks(string name, int n)
	{
		return Enumerable.Range(0, n).Select(i => Prefab("test/" + name + i)).ToArray();
	}

	/// <summary>The camera tagged MainCamera, with its components.</summary>
	public static GameObject MainCamera(Transform parent, params Type[] comps)
	{
		GameObject cam = Go(parent, "Main Camera");
		cam.tag = "MainCamera";
		foreach (Type type in comps) cam.AddComponent(type);
		return cam;
	}

	/// <summary>
	/// The boot objects a stage is built from (ObjectFactory, FXFactory, FontFactory), made unless the
	/// menu's (MenuScene.Factories) are there already, and their assets: the heroine and her costume,
	/// theme 1's render camera, a room, its walls and doors, the room objects and the in-app items.
	/// </summary>
	public static void Assets()
	{
		GameObject ann = Prefab("HeroCostume/InGame/Ann", typeof(Character), typeof(CharacterController));
		ann.tag = "Player";
		ann.layer = LayerMask.NameToLayer("character");
		Go(ann.transform, "ann_ani", typeof(Animation), typeof(LODGroup));
		Transform costume = Prefab("HeroCostume/InGame/pajamas").transform;
		var body = costume.gameObject.AddComponent<CostumeBody>();
		body.RenderBody = new Renderer[] { C<SkinnedMeshRenderer>(costume, "body0"), C<SkinnedMeshRenderer>(costume, "body1") };
		body.RenderEye = new Renderer[] { C<SkinnedMeshRenderer>(costume, "eye0"), C<SkinnedMeshRenderer>(costume, "eye1") };
		body.RendFace = C<SkinnedMeshRenderer>(costume, "face");
		Prefab("HeroCostume/ShopCostume/ann", typeof(Animation));
		Go(Prefab("Camera(1-1)", typeof(Camera)).transform, "themeBackground", typeof(MeshRenderer)).transform.parent.gameObject.AddComponent<RenderCamera>();

		var factory = Boot<ObjectFactory>("ObjectFactory");
		factory.CharacterCore = new GameObject[3];
		factory.RoomComponent = new GameObject[16];
		factory.RoomComponent[0] = RoomPrefab();
		for (int i = 1; i <= 12; i++) factory.RoomComponent[i] = WallPrefab(i);
		factory.RoomComponent[13] = DoorPrefab("doorR", 8.5f);
		factory.RoomComponent[14] = DoorPrefab("doorL", -8.5f);
		factory.RoomComponent[15] = Prefab("test/chain");
		GameObject[] objects = factory.RoomsObject = Blanks("object", 15);
		Go(objects[0].transform, "box"); Go(objects[0].transform, "fuse");
		objects[0].AddComponent<InappBomb>();
		Go(objects[1].transform, "closet_ani", typeof(Animation));
		objects[1].AddComponent<Closet>();
		for (int k = 0; k < 3; k++)	// the gold, silver and bronze keys
		{
			Go(objects[3 + k].transform, "key_glow_plane", typeof(MeshRenderer));
			objects[3 + k].AddComponent<Key>().KeyType = k;
		}
		Go(objects[10].transform, "exit_ani", typeof(Animation));
		objects[10].AddComponent<Exit>();
		objects[11].AddComponent<Ladder>();
		Transform vent = objects[13].transform, ventSwitch = objects[14].transform;
		foreach (string lod in new[] { "LOD0", "LOD1" })
		{
			Go(vent, "ventilator_ani/ventilator_" + lod, typeof(SkinnedMeshRenderer));
			Go(ventSwitch, "ventilator_02_ani/ventilator_" + lod, typeof(SkinnedMeshRenderer));
		}
		Go(vent, "ventilator_ani", typeof(Animation));
		Go(ventSwitch, "ventilator_02_ani", typeof(Animation));
		Go(vent, "gas/gas2", typeof(ParticleSystem));
		BoxCollider gas = Go(vent, "gas", typeof(ParticleSystem), typeof(BoxCollider), typeof(PoisonGas)).GetComponent<BoxCollider>();
		gas.isTrigger = true;	// a room's size; PoisonGas.Start puts it at the room's centre
		gas.size = new Vector3(Room.ROOMWIDTH, Room.ROOMHEIGHT, 6);
		// Each object is touched on the touchObject layer, inside its room's box.
		foreach (GameObject o in objects)
		{
			o.AddComponent<BoxCollider>().size = new Vector3(3, 5, 2);
			o.layer = LayerMask.NameToLayer("touchObject");
		}
		vent.gameObject.AddComponent<Ventilator>().objectColors = new[] { Color.red };
		ventSwitch.gameObject.AddComponent<VentilatorSwitch>().objectColors = new[] { Color.red };
		factory.InappObject = Blanks("inapp", 2);
		Go(factory.InappObject[0].transform, "fx", typeof(ParticleSystem));
		factory.InappObject[0].AddComponent<PotableMagnet>();
		Go(factory.InappObject[1].transform, "phone"); Go(factory.InappObject[1].transform, "glow");
		factory.InappObject[1].AddComponent<BoxCollider>();
		factory.InappObject[1].AddComponent<CellPhone>();
		factory.WodenDoll = Blanks("doll", 7);
		// The six doll parts (the body, part 2, pulls the others onto the frame, index 6) and the doll they rise as.
		for (int p = 0; p < 6; p++)
			factory.WodenDoll[p].AddComponent(p == 1 ? typeof(WodenDollBody) : typeof(WodenDollParts));
		Go(Prefab("marionette", typeof(WodenDoll)).transform, "marionette_ani", typeof(Animation));

		var fx = Boot<FXFactory>("FXFactory");
		fx.RoomObjectEffects = Blanks("keyfx", 10);
		fx.RoomEffects = Blanks("roomfx", 16);
		fx.InGameUIEffects = Blanks("uifx", 16);
		fx.RoomWalls = new[] { new Material((Shader)null), new Material((Shader)null) };
		Boot<LocalizeStringData>("FontFactory");
	}

	static T Boot<T>(string name) where T : Component
	{
		GameObject go = GameObject.Find(name) ?? new GameObject(name);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>
	/// A stage room: its box on the room layer (its objects and the heroine inside it), its arrows in
	/// front of it (moves in the order up, right, down, left, by their sides; the rotations by the top
	/// corners), background pieces and barrier walls.
	/// </summary>
	static GameObject RoomPrefab()
	{
		GameObject room = Prefab("test/room");
		room.layer = LayerMask.NameToLayer("room");
		room.AddComponent<BoxCollider>().size = new Vector3(Room.ROOMWIDTH, Room.ROOMHEIGHT, 10);
		Transform r = room.transform;
		Go(r, "Main");
		var arrows = C<RoomControlArrow>(r, "Arrows");
		var types = new[] { RoomUIArrow.TYPEARROW.MOVE_UP, RoomUIArrow.TYPEARROW.MOVE_RIGHT, RoomUIArrow.TYPEARROW.MOVE_DOWN,
			RoomUIArrow.TYPEARROW.MOVE_LEFT, RoomUIArrow.TYPEARROW.ROTATE_RIGHT, RoomUIArrow.TYPEARROW.ROTATE_LEFT };
		var at = new[] { new Vector3(0, 7, -6), new Vector3(6.5f, 0, -6), new Vector3(0, -7, -6), new Vector3(-6.5f, 0, -6), new Vector3(6, 7, -6), new Vector3(-6, 7, -6) };
		var all = types.Select((type, i) =>
		{
			GameObject a = Go(arrows.transform, type.ToString(), typeof(BoxCollider));
			a.transform.localPosition = at[i];
			a.GetComponent<BoxCollider>().size = new Vector3(3, 3, 1);
			if ((int)type < 4)
				foreach (string part in new[] { "arrow1", "arrow2", "circle" }) Go(a.transform, part, typeof(MeshRenderer));
			a.AddComponent<RoomUIArrow>().arrowType = type;
			return a;
		}).ToArray();
		arrows.ArrowMove = all.Take(4).ToArray();
		arrows.ArrowRotate = all.Skip(4).ToArray();
		foreach (string part in new[] { "room_bg", "room_bg_side", "room_bg_exit", "room_bg_side_exit" })
			Go(r, "BG/" + part, typeof(MeshRenderer));
		C<RoomMainBG>(r, "BG");
		var script = room.AddComponent<Room>();
		script.roomArrow = arrows;
		script.backGroundMeshRender = C<MeshRenderer>(r, "BG/room_bg");
		script.exitBGMeshRender = C<MeshRenderer>(r, "BG/room_bg_exit");
		script.upBarrierWall = Go(r, "barrierU");
		script.rightBarrierWall = Go(r, "barrierR");
		script.downBarrierWall = Go(r, "barrierD");
		script.leftBarrierlWall = Go(r, "barrierL");
		return room;
	}

	// A wall tagged Wall, its box along its side (up, right, down, left by index).
	static GameObject WallPrefab(int index)
	{
		GameObject wall = Prefab("test/wall" + index);
		wall.tag = "Wall";
		int side = (index - 1) / 3;
		var box = wall.AddComponent<BoxCollider>();
		box.center = side % 2 == 0 ? new Vector3(0, side == 0 ? 9 : -9, 0) : new Vector3(side == 1 ? 8 : -8, 0, 0);
		box.size = side % 2 == 0 ? new Vector3(Room.ROOMWIDTH, 1, 10) : new Vector3(1, Room.ROOMHEIGHT, 10);
		for (int i = 0; i < 3; i++) Go(wall.transform, "wall_" + i, typeof(MeshRenderer));
		wall.AddComponent<WallState>().wallType = (RoomWallType)((index - 1) % 3 + 1);
		return wall;
	}

	static GameObject DoorPrefab(string name, float x)
	{
		GameObject door = Prefab("test/" + name);
		door.transform.position = new Vector3(x, 0, 0);
		Go(door.transform, "lock/lock_LOD0", typeof(MeshRenderer), typeof(Animation));
		Go(door.transform, "lock/lock_LOD1", typeof(MeshRenderer));
		Go(door.transform, "door_ani", typeof(Animation));
		door.AddComponent<Door>();
		return door;
	}

	/// <summary>The Loading scene: its camera and LoadingSceneAni.</summary>
	public static void Loading()
	{
		MainCamera(null, typeof(Camera));
		new GameObject("LoadingScene").AddComponent<LoadingSceneAni>();
	}

	/// <summary>
	/// theme01: the frame art (tagged BackGround) and the stage's camera, in front of the map's centre
	/// (the rooms stand about z 0) with the whole map in view.
	/// </summary>
	public static void Theme01()
	{
		GameObject bg = Go(null, "BackGround");
		bg.tag = "BackGround";
		foreach (string side in new[] { "L", "R", "U", "D" }) Go(bg.transform, "BGWalls1/BGWall_" + side);
		bg.AddComponent<BackGroundArt>();
		GameObject cam = MainCamera(null, typeof(Camera), typeof(CameraControl));
		cam.transform.position = new Vector3(0, 0, -100);
		cam.camera.orthographicSize = 40;
	}

	/// <summary>GamePlay's popups (inactive, with their labels) under ui, and PopupMessage, which finds them.</summary>
	public static void Popups(Transform ui)
	{
		Transform pop = Go(ui, "PopUpMsgPanel").transform;
		foreach (string name in new[] { "UseItemPopup", "NoItemPopup", "ResetPopup", "NetworkPopup", "CheckBuyPopup", "ConfirmBuyNotice", "CoinNoticePopup", "ReviewNotice" })
		{
			Transform p = Go(pop, name).transform;
			foreach (string label in new[] { "Message/DialogBox", "YesButton/DialogBox", "NoButton/DialogBox", "Confirm/DialogBox", "Cancel/DialogBox" })
				Label(p, label);
			p.gameObject.SetActive(false);
		}
		C<UsePopup>(pop, "UseItemPopup");
		C<ItemPopup>(pop, "NoItemPopup");
		C<ResetPopup>(pop, "ResetPopup");
		C<ReviewNotice>(pop, "ReviewNotice");
		pop.gameObject.AddComponent<PopupMessage>();
	}

	/// <summary>The room counter ("counter", which moves itself under "gears") under parent.</summary>
	public static RoomCounter Counter(Transform parent)
	{
		Go(parent, "gears");
		GameObject counter = Go(parent, "counter", typeof(UIAnimation));
		var roomCounter = counter.AddComponent<RoomCounter>();
		roomCounter.counter_oneDigit = Go(counter.transform, "one", typeof(MeshRenderer));
		roomCounter.counter_twoDigit = Go(counter.transform, "two", typeof(MeshRenderer));
		roomCounter.counter_deco = Go(counter.transform, "deco", typeof(MeshRenderer));
		roomCounter.nomarlMaterial = new[] { new Material((Shader)null) };
		roomCounter.moveFreeMaterial = new[] { new Material((Shader)null), new Material((Shader)null) };
		Go(counter.transform, "nemo_plane");
		return roomCounter;
	}
}
