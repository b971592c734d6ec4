using UnityEngine;
using System.Collections;

/// <summary>
/// 주인공(Ann) 클래스
/// A touch on a room walks her there: inside her room straight to the spot, into another room only
/// through open passages (AutoPathGraph: no gold or cracked wall between, a ladder to change
/// floors, a locked door only with its key or the master key). The room she stands in is the focus
/// room. Reaching the exit gives Exit then Clear; staying too long in poison gas gives Die then
/// Dead. GameField ends the stage on Clear or Dead.
/// </summary>
public class Character : MonoBehaviour
{
	// 애니메이션 이름 (AniSoundEvent hangs its sound events on some of them)
	public const string AniIdle = "ann_idle";
	public const string AniWalk = "ann_walk";
	public const string AniBrowse = "ann_browse";
	public const string AniLadder = "ann_ladder";
	public const string AniLadderMiss = "ann_laddermiss";
	public const string AniAha = "ann_aha";
	public const string AniLamp = "ann_lamp";
	public const string AniUseObject = "ann_use";
	public const string AniCompassStand = "ann_compass_stand";
	public const string AniInertia = "ann_inertia_";
	public const string AniBomb = "ann_bomb";
	public const string AniExit = "ann_exit";
	public const string AniDie = "ann_die";

	// 렌더러 (the costume's are set by ObjectFactory.CreateHero; the lamp's come with the prefab)
	public SkinnedMeshRenderer[] renderBody = new SkinnedMeshRenderer[2];
	public SkinnedMeshRenderer[] renderEye = new SkinnedMeshRenderer[2];
	public SkinnedMeshRenderer renderFace;
	public Renderer[] renderLamp = new Renderer[2];
	public Renderer[] renderLampGlass = new Renderer[2];
	public GameObject breathFX;

	// 인앱 아이템 사용 상태 (Room and RoomUIArrow read them and switch them off once used)
	[HideInInspector]
	public bool RemoteGear;
	[HideInInspector]
	public bool iapCompass;
	[HideInInspector]
	public bool iapRemover;

	private CharacterState state = CharacterState.None;

	// 걷는 속도, 방 안에서 걸을 수 있는 범위 (from the room's centre)
	private readonly float walkSpeed = 8.0f;
	private readonly float innerHalfWidth = 6.0f;
	private readonly float climbTime = 1.5f;

	// 대기 시간이 지나면 둘러보기
	private readonly float browseWaitTime = 8.0f;
	private readonly float browseTime = 3.0f;
	private float idleTime = 0f;

	// 독가스 속에서 숨을 참을 수 있는 시간
	private readonly float breathHoldTime = 3.0f;
	private bool inPoisonGas = false;
	private bool gasImmune = false;
	private float gasTime = 0f;

	// 얻은 키 (0 gold, 1 silver, 2 bronze), 마스터키, 축복
	private bool[] keys = new bool[3];
	private bool masterKey = false;
	private bool blessing = false;

	private Transform myTransform;
	private Animation ani;
	private HeroEffect heroEffect;
	private RoomObject highlightedObject;

	// 방 중심에서 발까지의 높이
	private float floorOffset = 0f;

	private ObjectFactory _objectFactory;
	private FXFactory _fxFactory;

	public CharacterState State
	{
		get { return state; }
	}

	protected ObjectFactory objectFactory
	{
		get
		{
			if (_objectFactory == null)
				_objectFactory = GameObject.Find("ObjectFactory").GetComponent<ObjectFactory>();
			return _objectFactory;
		}
	}

	protected FXFactory fxFactory
	{
		get
		{
			if (_fxFactory == null)
				_fxFactory = GameObject.Find("FXFactory").GetComponent<FXFactory>();
			return _fxFactory;
		}
	}

	#region UNITY MONOBEHAVIOUR METHOD

	void Awake()
	{
		myTransform = transform;
		ani = myTransform.Find("ann_ani").animation;
		heroEffect = GetComponentInChildren<HeroEffect>();
	}

	void Start()
	{
		Room room = RoomManager.GetInstance.GetFocusRoom();
		if (room != null)
		{
			floorOffset = myTransform.position.y - room.transform.position.y;
		}
		if (breathFX != null)
		{
			breathFX.SetActive(false);
		}
		SetState(CharacterState.Stop, AniIdle);
	}

	void Update()
	{
		// 독가스: she holds her breath, and dies if she stays too long.
		if (inPoisonGas && !gasImmune && !IsEnd())
		{
			gasTime += Time.deltaTime;
			if (gasTime >= breathHoldTime)
			{
				Die();
			}
		}

		if (state == CharacterState.Stop)
		{
			idleTime += Time.deltaTime;
			if (idleTime >= browseWaitTime)
			{
				idleTime = 0f;
				SetState(CharacterState.Browse, AniBrowse);
			}
		}
		else if (state == CharacterState.Browse)
		{
			idleTime += Time.deltaTime;
			if (idleTime >= browseTime)
			{
				idleTime = 0f;
				SetState(CharacterState.Stop, AniIdle);
			}
		}
	}

	#endregion

	#region public method

	public bool IsGetKey(int keyType)
	{
		return keys[keyType];
	}

	/// <summary>
	/// 방을 터치했을 때: walks to the spot (or the touched object, then uses it). A touch on a wall
	/// (no room) only stops her.
	/// </summary>
	public void TouchRoom(Vector3 touchPoint, Room room, GameObject touchObject)
	{
		if (!CanControl())
		{
			return;
		}

		if (room == null || RoomManager.GetInstance.GetFocusRoom() == null)
		{
			StopMove();
			return;
		}

		RoomObject target = null;
		if (touchObject != null)
		{
			target = touchObject.GetComponent<RoomObject>();
			if (target == null && touchObject.transform.parent != null)
			{
				target = touchObject.transform.parent.GetComponent<RoomObject>();
			}
		}

		float localX = touchPoint.x - room.transform.position.x;
		if (target != null)
		{
			localX = target.transform.position.x - room.transform.position.x;
		}

		ResetIdleTime();
		GameContext.GetInstance.GameScore.IncreaseHeroMoveCount();

		StopAllCoroutines();
		StartCoroutine(Route(room, ClampInRoom(localX), target));
	}

	/// <summary>
	/// 걷기를 멈춘다 (only a walk; other actions finish on their own).
	/// </summary>
	public void StopMove()
	{
		if (state == CharacterState.Move)
		{
			StopAllCoroutines();
			SetState(CharacterState.Stop, AniIdle);
		}
	}

	/// <summary>
	/// 하던 동작을 끊는다 (the marionette takes over, Stage.ReviveWodenDoll).
	/// </summary>
	public void StopAction()
	{
		if (IsEnd())
		{
			return;
		}
		StopAllCoroutines();
		SetState(CharacterState.Stop, AniIdle);
	}

	public void ResetIdleTime()
	{
		idleTime = 0f;
		if (state == CharacterState.Browse)
		{
			SetState(CharacterState.Stop, AniIdle);
		}
	}

	/// <summary>
	/// 방 중심 등 주어진 x 로 걸어간다 (Room moves and rotates her room only with her near its
	/// centre, and waits while her state is Move).
	/// </summary>
	public void TranslocatePosition(float positionX)
	{
		Room room = RoomManager.GetInstance.GetFocusRoom();
		if (room == null || IsEnd())
		{
			return;
		}
		StopAllCoroutines();
		StartCoroutine(Route(room, positionX - room.transform.position.x, null));
	}

	/// <summary>
	/// 순간이동 (Subway): to the room whose centre is given, keeping her height above its floor.
	/// </summary>
	public void Teleport(Vector3 roomPosition)
	{
		Room room = FindRoomAt(roomPosition);
		myTransform.position = new Vector3(roomPosition.x, roomPosition.y + floorOffset, myTransform.position.z);
		if (room != null)
		{
			room.FocusThisRoom();
		}
	}

	/// <summary>
	/// 터치 중인 오브젝트를 빛나게 한다
	/// </summary>
	public void SetHighlightedObject(RoomObject obj)
	{
		if (obj == highlightedObject)
		{
			return;
		}
		SetHighlight(highlightedObject, false);
		highlightedObject = obj;
		SetHighlight(highlightedObject, true);
	}

	public void LampShaderChange(bool isLampOn)
	{
		float value = isLampOn ? 1.0f : 0.0f;
		foreach (Renderer r in renderLamp)
		{
			if (r != null)
				r.material.SetFloat("_Illumin", value);
		}
		foreach (Renderer r in renderLampGlass)
		{
			if (r != null)
				r.material.SetFloat("_Illumin", value);
		}
	}

	public void SetLampAnimation(bool isLampOn)
	{
		if (isLampOn)
		{
			SetState(CharacterState.UseLamp, AniLamp);
		}
		else
		{
			SetState(CharacterState.Stop, AniIdle);
		}
	}

	public void PlayAnimationCompassStand()
	{
		ani.CrossFade(AniCompassStand);
	}

	/// <summary>
	/// 방이 움직이기 직전: she rides the room, so a walk stops here.
	/// </summary>
	public void PlayAnimationInertia(string direction, bool isAdjust)
	{
		if (state == CharacterState.Move)
		{
			StopAllCoroutines();
			state = CharacterState.Stop;
		}
		string clip = AniInertia + direction.ToLower();
		if (isAdjust)
		{
			clip += "_adjust";
		}
		ani.Rewind(clip);
		ani.CrossFade(clip);
		ani.CrossFadeQueued(AniIdle);
	}

	/// <summary>
	/// 폭탄이 그녀가 있는 방에서 터짐 (Room.BeDamagedUnit): she is blackened with soot and stunned.
	/// </summary>
	public void Explosion()
	{
		if (IsEnd())
		{
			return;
		}
		StopAllCoroutines();
		fxFactory.SetBlackenAnn();
		SetState(CharacterState.Stop, AniBomb);
	}

	/// <summary>
	/// 독가스 범위에 들어옴 (PoisonGas trigger): she holds her breath; the blessing spares her once.
	/// </summary>
	public void EnterPosiongasArea()
	{
		if (IsEnd())
		{
			return;
		}
		inPoisonGas = true;
		gasTime = 0f;
		if (blessing)
		{
			blessing = false;
			gasImmune = true;
			if (heroEffect != null)
			{
				heroEffect.UseBlessEffect(breathHoldTime);
			}
		}
		if (breathFX != null)
		{
			breathFX.SetActive(true);
		}
	}

	public void EscapePosiongasArea()
	{
		inPoisonGas = false;
		gasImmune = false;
		gasTime = 0f;
		if (breathFX != null)
		{
			breathFX.SetActive(false);
		}
	}

	#endregion

	#region in-app items

	/// <summary>
	/// 축복 가루: guards her against the next poison gas.
	/// </summary>
	public bool UseInappItemBlessing()
	{
		if (!CanUseItem() || blessing)
		{
			return false;
		}
		blessing = true;
		if (heroEffect != null)
		{
			heroEffect.SetBlessEffect();
		}
		UsedItem();
		return true;
	}

	/// <summary>
	/// 폭탄: set down in her room, it blows there after its fuse (InappBomb), breaking cracked walls
	/// here and in the rooms beside.
	/// </summary>
	public bool UseInappItemBomb()
	{
		if (!CanUseItem())
		{
			return false;
		}
		objectFactory.CreateRoomObject(RoomObject.ObjectType.Bomb, myTransform.position);
		GameContext.GetInstance.AnnBombUse = true;
		UsedItem();
		return true;
	}

	/// <summary>
	/// 휴대폰: the first use sets a phone down in her room (the item is spent); a use in another
	/// room calls that phone and takes her back to it, then both phones go (no item is spent).
	/// </summary>
	public bool UseInappItemCellPhone()
	{
		if (!CanUseItem())
		{
			return false;
		}
		Room room = RoomManager.GetInstance.GetFocusRoom();
		CellPhone installed = CellPhone.GetInstalledCellPhone();

		if (installed == null)
		{
			room.SetIAPPhone();
			UsedItem();
			return true;
		}

		Room phoneRoom = installed.GetRoom();
		if (phoneRoom == room)
		{
			return false;
		}

		// The second phone rings in her room, she answers and comes out beside the first one.
		room.SetIAPPhone();
		StopAllCoroutines();
		StartCoroutine(CallCellPhone(installed));
		return false;
	}

	/// <summary>
	/// 자석: pulls and pushes the rooms around hers once (MagneticField).
	/// </summary>
	public bool UseInappItemMagnetic()
	{
		if (!CanUseItem())
		{
			return false;
		}
		Room room = RoomManager.GetInstance.GetFocusRoom();
		GameObject magnetObject = objectFactory.CreatePotableMagnet(room.transform.position);
		magnetObject.transform.parent = room.transform.root;
		magnetObject.GetComponent<PotableMagnet>().MagneticField(room);
		UsedItem();
		return true;
	}

	/// <summary>
	/// 마스터키: the next locked door she walks to opens, whatever its lock.
	/// </summary>
	public bool UseInappItemMasterkey()
	{
		if (!CanUseItem() || masterKey)
		{
			return false;
		}
		masterKey = true;
		if (heroEffect != null)
		{
			heroEffect.SetMasterkeyEffect(true);
		}
		UsedItem();
		return true;
	}

	/// <summary>
	/// 리모트 기어: the arrows of the other rooms move them once (Room.Update, RoomUIArrow).
	/// </summary>
	public bool UseInappItemRemoteGear()
	{
		if (!CanUseItem() || RemoteGear)
		{
			return false;
		}
		RemoteGear = true;
		RoomManager.GetInstance.SetRoomArrowChanage(1);
		UsedItem();
		return true;
	}

	/// <summary>
	/// 나침반: her room may be rotated once (Room.Update shows its rotate arrows).
	/// </summary>
	public bool UseInappItemCompass()
	{
		if (!CanUseItem() || iapCompass)
		{
			return false;
		}
		iapCompass = true;
		UsedItem();
		return true;
	}

	/// <summary>
	/// 리무버: a gold wall of her room can be taken away with one touch (WallState).
	/// </summary>
	public bool UseInappItemRemover()
	{
		if (!CanUseItem() || iapRemover)
		{
			return false;
		}
		Room room = RoomManager.GetInstance.GetFocusRoom();
		WallState[] wallStates = room.transform.root.GetComponentsInChildren<WallState>();
		bool armed = false;
		foreach (WallState wallState in wallStates)
		{
			if (wallState.wallType == RoomWallType.Gold)
			{
				wallState.SetActiveTouching(true);
				armed = true;
			}
		}
		if (!armed)
		{
			return false;
		}
		iapRemover = true;
		UsedItem();
		return true;
	}

	#endregion

	#region private method

	private void SetState(CharacterState setState, string clip)
	{
		state = setState;
		ani.CrossFade(clip);
	}

	private bool IsEnd()
	{
		return state == CharacterState.Exit || state == CharacterState.Clear ||
			state == CharacterState.Die || state == CharacterState.Dead;
	}

	/// <summary>
	/// A new order is taken only while she stands or walks.
	/// </summary>
	private bool CanControl()
	{
		return state == CharacterState.Plane || state == CharacterState.Idle || state == CharacterState.Browse ||
			state == CharacterState.Move || state == CharacterState.Stop || state == CharacterState.FeelAha ||
			state == CharacterState.LadderMiss || state == CharacterState.UseLamp;
	}

	private bool CanUseItem()
	{
		return GameContext.GetInstance.isGameStart && CanControl() &&
			RoomManager.GetInstance.GetFocusRoom() != null;
	}

	private void UsedItem()
	{
		GameContext.GetInstance.playLog.UseItem();
	}

	private float ClampInRoom(float localX)
	{
		if (localX > innerHalfWidth)
			return innerHalfWidth;
		if (localX < -innerHalfWidth)
			return -innerHalfWidth;
		return localX;
	}

	private void SetHighlight(RoomObject obj, bool flag)
	{
		if (obj == null)
		{
			return;
		}
		foreach (HighlightPlane plane in obj.GetComponentsInChildren<HighlightPlane>())
		{
			plane.SetClickHighlight(flag);
		}
	}

	private Room FindRoomAt(Vector3 position)
	{
		foreach (Room room in RoomManager.GetInstance._pool.Values)
		{
			Vector3 center = room.transform.position;
			if (Mathf.Abs(center.x - position.x) < Room.ROOMWIDTH / 2 && Mathf.Abs(center.y - position.y) < Room.ROOMHEIGHT / 2)
			{
				return room;
			}
		}
		return null;
	}

	/// <summary>
	/// 그리드에서 옆/위아래 방 (null when the cell is outside the grid or empty)
	/// </summary>
	private Room GetNeighbourRoom(Room room, int dx, int dy)
	{
		GameContext gc = GameContext.GetInstance;
		int x = room.positionX + dx;
		int y = room.positionY + dy;
		if (x < 0 || y < 0 || x >= gc.stage.Width || y >= gc.stage.Height)
		{
			return null;
		}
		return RoomManager.GetInstance[gc.stage.rooms[x, y]];
	}

	// Gold and cracked walls close a side, as in AutoPathGraph.BuildGraph.
	private bool IsClosedWall(RoomWallType wallType)
	{
		return wallType == RoomWallType.Gold || wallType == RoomWallType.Crack;
	}

	/// <summary>
	/// 옆방으로 지나갈 수 있는지: no closed wall on either side, and every locked door there opened
	/// by a key she holds or by the master key.
	/// </summary>
	private bool CanPassSide(Room room, Room next, int dir)
	{
		if (next == null)
		{
			return false;
		}
		int side = dir > 0 ? (int)RoomSide.RIGHT : (int)RoomSide.LEFT;
		int otherSide = dir > 0 ? (int)RoomSide.LEFT : (int)RoomSide.RIGHT;
		if (IsClosedWall(room.GetWallType(side)) || IsClosedWall(next.GetWallType(otherSide)))
		{
			return false;
		}
		return UnlockDoor(room, dir) && UnlockDoor(next, -dir);
	}

	private bool UnlockDoor(Room room, int dir)
	{
		Door door = GetDoor(room, dir);
		if (door == null || !door.IsLock())
		{
			return true;
		}
		for (int keyType = 0; keyType < keys.Length; keyType++)
		{
			if (keys[keyType])
			{
				door.BeUnlocked(keyType);
			}
		}
		if (door.IsLock() && masterKey)
		{
			door.BeUnlocked((int)RoomWallType.Master);
			masterKey = false;
			if (heroEffect != null)
			{
				heroEffect.UseMasetkeyEffect();
			}
		}
		return !door.IsLock();
	}

	// 방의 왼쪽(dir -1) 또는 오른쪽(dir 1) 벽에 있는 문
	private Door GetDoor(Room room, int dir)
	{
		foreach (Door door in room.transform.root.GetComponentsInChildren<Door>())
		{
			float offset = door.transform.position.x - room.transform.position.x;
			if ((dir > 0 && offset > 0) || (dir < 0 && offset < 0))
			{
				return door;
			}
		}
		return null;
	}

	/// <summary>
	/// 위(dir 1)나 아래(dir -1) 방으로 오를 수 있는지: the ladder stands in the lower room.
	/// </summary>
	private bool CanClimb(Room room, Room next, int dir)
	{
		if (next == null)
		{
			return false;
		}
		int side = dir > 0 ? (int)RoomSide.UP : (int)RoomSide.DOWN;
		int otherSide = dir > 0 ? (int)RoomSide.DOWN : (int)RoomSide.UP;
		if (IsClosedWall(room.GetWallType(side)) || IsClosedWall(next.GetWallType(otherSide)))
		{
			return false;
		}
		Room lower = dir > 0 ? room : next;
		return lower.GetRoomObject(RoomObject.ObjectType.Ladder) != null;
	}

	/// <summary>
	/// 목표 방까지 한 방씩: along her floor toward the goal's column, or to the ladder's column
	/// and up or down it, until she is in the goal room; then to the spot and the object.
	/// </summary>
	private IEnumerator Route(Room goal, float localX, RoomObject target)
	{
		RoomManager rm = RoomManager.GetInstance;

		while (rm.GetFocusRoom() != goal)
		{
			Room room = rm.GetFocusRoom();

			if (room.positionY == goal.positionY)
			{
				int dir = goal.positionX > room.positionX ? 1 : -1;
				Room next = GetNeighbourRoom(room, dir, 0);
				if (CanPassSide(room, next, dir))
				{
					yield return StartCoroutine(PassSide(room, next, dir));
					continue;
				}

				// 지하철: on a closed floor she may ride the subway to the goal room.
				GameObject subwayObject = room.GetRoomObject(RoomObject.ObjectType.Subway);
				if (subwayObject != null)
				{
					yield return StartCoroutine(WalkTo(room, subwayObject.transform.position.x - room.transform.position.x));
					if (subwayObject.GetComponent<Subway>().TakeInSubway(this, goal))
					{
						GameContext.GetInstance.GameScore.IncreaseObjectCount();
						continue;
					}
				}

				yield return StartCoroutine(WalkTo(room, dir * innerHalfWidth));
				yield return StartCoroutine(Blocked(CharacterState.FeelAha, AniAha));
				yield break;
			}

			AutoPathGraph graph = new AutoPathGraph();
			graph.BuildGraph();
			Ladder ladder = null;
			if (graph.IsConnectionRooms(room.id, goal.id))
			{
				ladder = graph.FindLadder(room, goal);
			}
			if (ladder == null)
			{
				yield return StartCoroutine(Blocked(CharacterState.LadderMiss, AniLadderMiss));
				yield break;
			}

			Room ladderRoom = rm[ladder.GetMyRoomID()];
			if (ladderRoom.positionX != room.positionX)
			{
				int dir = ladderRoom.positionX > room.positionX ? 1 : -1;
				Room next = GetNeighbourRoom(room, dir, 0);
				if (!CanPassSide(room, next, dir))
				{
					yield return StartCoroutine(Blocked(CharacterState.LadderMiss, AniLadderMiss));
					yield break;
				}
				yield return StartCoroutine(PassSide(room, next, dir));
				continue;
			}

			int up = goal.positionY > room.positionY ? 1 : -1;
			Room upper = GetNeighbourRoom(room, 0, up);
			if (!CanClimb(room, upper, up))
			{
				yield return StartCoroutine(Blocked(CharacterState.LadderMiss, AniLadderMiss));
				yield break;
			}
			yield return StartCoroutine(Climb(room, upper, ladder));
		}

		yield return StartCoroutine(WalkTo(goal, localX));

		if (target != null && target.GetObjectType() != RoomObject.ObjectType.Ladder)
		{
			yield return StartCoroutine(UseObject(target));
		}
		else
		{
			SetState(CharacterState.Stop, AniIdle);
		}
	}

	/// <summary>
	/// 방 안에서 걷기: x is kept relative to the room's centre, so she keeps her spot when the
	/// room itself moves. Pause (disabled) holds her.
	/// </summary>
	private IEnumerator WalkTo(Room room, float localX)
	{
		if (state != CharacterState.Move)
		{
			SetState(CharacterState.Move, AniWalk);
		}

		while (true)
		{
			if (!enabled)
			{
				yield return null;
				continue;
			}

			Vector3 pos = myTransform.position;
			float targetX = room.transform.position.x + localX;
			float dx = targetX - pos.x;
			float step = walkSpeed * Time.deltaTime;
			pos.y = room.transform.position.y + floorOffset;

			if (Mathf.Abs(dx) <= step)
			{
				pos.x = targetX;
				myTransform.position = pos;
				break;
			}

			pos.x += dx > 0 ? step : -step;
			myTransform.position = pos;
			myTransform.rotation = Quaternion.Euler(new Vector3(0, dx > 0 ? 90 : -90, 0));
			yield return null;
		}
		myTransform.rotation = Quaternion.identity;
	}

	/// <summary>
	/// 옆방으로: to the wall between the rooms, through the door if there is one, into the next
	/// room, which takes the focus.
	/// </summary>
	private IEnumerator PassSide(Room room, Room next, int dir)
	{
		Door door = GetDoor(room, dir);
		if (door == null)
		{
			door = GetDoor(next, -dir);
		}

		yield return StartCoroutine(WalkTo(room, dir * innerHalfWidth));
		if (door != null)
		{
			door.DoorOpen(-dir);
		}
		yield return StartCoroutine(WalkTo(room, dir * Room.ROOMWIDTH / 2));

		next.FocusThisRoom();
		yield return StartCoroutine(WalkTo(next, -dir * innerHalfWidth));
	}

	/// <summary>
	/// 사다리 오르내리기: to the ladder, then one floor up or down onto the next room.
	/// </summary>
	private IEnumerator Climb(Room room, Room next, Ladder ladder)
	{
		yield return StartCoroutine(WalkTo(room, ladder.transform.position.x - room.transform.position.x));

		SetState(CharacterState.Ladder, AniLadder);
		GameContext.GetInstance.GameScore.IncreaseObjectCount();

		float time = 0f;
		while (time < climbTime)
		{
			if (enabled)
			{
				time += Time.deltaTime;
				float rate = time / climbTime;
				if (rate > 1f)
					rate = 1f;
				Vector3 pos = myTransform.position;
				float fromY = room.transform.position.y + floorOffset;
				float toY = next.transform.position.y + floorOffset;
				pos.y = fromY + (toY - fromY) * rate;
				myTransform.position = pos;
			}
			yield return null;
		}

		next.FocusThisRoom();
		SetState(CharacterState.Move, AniWalk);
	}

	private IEnumerator Blocked(CharacterState blockedState, string clip)
	{
		SetState(blockedState, clip);
		yield return new WaitForSeconds(1.0f);
		if (state == blockedState)
		{
			SetState(CharacterState.Stop, AniIdle);
		}
	}

	/// <summary>
	/// 도착한 곳의 오브젝트 사용
	/// </summary>
	private IEnumerator UseObject(RoomObject target)
	{
		GameContext gc = GameContext.GetInstance;

		switch (target.GetObjectType())
		{
			case RoomObject.ObjectType.Exit:
				SetState(CharacterState.Exit, AniExit);
				target.GetComponent<Exit>().PlayExitDoorOpen();
				yield return new WaitForSeconds(1.5f);
				state = CharacterState.Clear;
				yield break;

			case RoomObject.ObjectType.Key:
				Key key = target.GetComponent<Key>();
				keys[key.KeyType] = true;
				key.PickUp();
				break;

			case RoomObject.ObjectType.Closet:
				Closet closet = target.GetComponent<Closet>();
				Closet linkCloset = closet.GetLinkCloset();
				if (linkCloset == null)
					break;
				gc.GameScore.IncreaseObjectCount();
				SetState(CharacterState.ClosetEnter, AniUseObject);
				closet.PlayAnimationClosetOpen();
				yield return new WaitForSeconds(1.0f);
				yield return StartCoroutine(ComeOut(linkCloset.transform.position, closet.GetLinkedRoom(), CharacterState.ClosetLeave));
				linkCloset.PlayAnimationClosetOpen();
				yield return new WaitForSeconds(1.0f);
				break;

			case RoomObject.ObjectType.Phone:
				Phone phone = target.GetComponent<Phone>();
				if (phone.GetReceivePhone() == null)
					break;
				gc.GameScore.IncreaseObjectCount();
				SetState(CharacterState.CallPutUp, AniUseObject);
				phone.PlayAnimationPhoneOn();
				yield return new WaitForSeconds(1.5f);
				yield return StartCoroutine(ComeOut(phone.GetReceivePhone().transform.position, phone.GetLinkedRoom(), CharacterState.CallPutDown));
				phone.PlayAnimationPhoneOff();
				yield return new WaitForSeconds(1.0f);
				break;

			case RoomObject.ObjectType.Magnetic:
				gc.GameScore.IncreaseObjectCount();
				SetState(CharacterState.Magnetic, AniUseObject);
				target.GetComponent<Magnetic>().MagneticField();
				yield return new WaitForSeconds(1.5f);
				break;

			case RoomObject.ObjectType.VentilatorSwitch:
				gc.GameScore.IncreaseObjectCount();
				SetState(CharacterState.Ventilation, AniUseObject);
				VentilatorSwitch ventilatorSwitch = target.GetComponent<VentilatorSwitch>();
				ventilatorSwitch.PlayVentilatorSwitchOn();
				ventilatorSwitch.OnSwitch();
				yield return new WaitForSeconds(1.0f);
				break;

			case RoomObject.ObjectType.Compass:
				SetState(CharacterState.CompassJump, AniUseObject);
				yield return new WaitForSeconds(0.5f);
				break;
		}

		SetState(CharacterState.Stop, AniIdle);
	}

	/// <summary>
	/// 연결된 옷장/전화로 나온다: she appears at the linked object in its room.
	/// </summary>
	private IEnumerator ComeOut(Vector3 position, Room room, CharacterState comeOutState)
	{
		myTransform.position = new Vector3(position.x, room.transform.position.y + floorOffset, myTransform.position.z);
		room.FocusThisRoom();
		SetState(comeOutState, AniUseObject);
		yield return null;
	}

	/// <summary>
	/// 휴대폰 통화: she answers in her room and comes out by the first phone; both phones go.
	/// </summary>
	private IEnumerator CallCellPhone(CellPhone installed)
	{
		SetState(CharacterState.CallPutUp, AniUseObject);
		yield return new WaitForSeconds(1.5f);

		Room phoneRoom = installed.GetRoom();
		yield return StartCoroutine(ComeOut(installed.transform.position, phoneRoom, CharacterState.CallPutDown));
		CellPhone.RemoveAll();
		yield return new WaitForSeconds(1.0f);

		SetState(CharacterState.Stop, AniIdle);
	}

	private void Die()
	{
		StopAllCoroutines();
		inPoisonGas = false;
		SetState(CharacterState.Die, AniDie);
		StartCoroutine(Dying());
	}

	private IEnumerator Dying()
	{
		yield return new WaitForSeconds(2.0f);
		state = CharacterState.Dead;
	}

	#endregion
}
