using System;
using UnityEngine;
using GameManager_HM = GameContext;

// Stage 클래스들은 기획서에 등록된 게임 맵 정보들을 담습니다.
// 이 클래스에 등록된 정보에 따라 룸들과 오브젝트들이 각각 바인딩 됩니다.
public class Stage
{

	// -- 변수 정의 --
	public Character mainCharacter;
	// 플레이어의 캐릭터를 담습니다.

	public GameObject dollBody;
	// 마리오네트 시체가 드랍됐을 시 생성되는 마리오네트의 시체를 담습니다.

	public GameObject marionette;
	// 룸에 있는 마리오네트의 오브젝트를 담습니다

	private ObjectFactory _objectFactory;

	public int roomArrangType = 0;
	// 게임 페이지 진입시에 방이 움직이는 방식(중앙정렬, 한줄씩,줄별로 반대로 등등..)에 대한 정보를 담습니다. 
	// 각각의 값은 GameDefine.cs 를 참조하시면 됩니다.

	public int[,] rooms;
	// 맵에 배치된 방들을 담습니다(방 자체가 아니라 배치정보만 담습니다)

	public bool dollActivate = false;
	// 마리오네트가 활성화 되어 있는지 유무를 확인합니다.

	public Vector3 startPosition = Vector3.zero;
	// 스테이지(맵)의 시작점을 정합니다. 방의 = x, 높이 = Room.ROOMHEIGHT 만큼의 배수값을 가집니다.



	protected ObjectFactory objectFactory
	{
		// Resolved lazily by scene object name on first use; stays null while no "ObjectFactory"
		// object exists, and is looked up again on the next access.
		get
		{
			if (_objectFactory == null)
			{
				var findObject = GameObject.Find("ObjectFactory");
				if (findObject != null)
				{
					_objectFactory = findObject.GetComponent<ObjectFactory>();
				}
			}

			return _objectFactory;
		}
	}

	protected RoomCounter uiCounter;
	// 방이동, 회전, 아이템 등을 사용한 횟수를 담습니다.

	protected MapTemplate mapTemplate;
    // 맵의 기본 뼈대(방들의 옵션들과 배치정보 등등)를 담습니다.

	protected RoomsPlayInput HandleInput;
	// 안드로이드인지, 유니티 편집기인지에 따라 입력 인터페이스를 다르게 담습니다.
	// 바개변수가 없는 Method를 받도록 합니다.

	protected delegate void RoomsPlayInput();
    // 입력 인터페이스 델리게이트 정의

	// -- Method Function Region --
	#region Method Function

	// - Builtin Method Region -
	#region builtIn Method

	public Stage()
	{
		// The constructor runs before any map is loaded, so only pause state, input routing and
		// the counter UI are set here.
		GameContext GameContext = GameContext.GetInstance;

		GameContext.IsPause = false;
		SetInputForPlatform();

		var uiCountPrefab = GameObject.Find("counter");
		if (uiCountPrefab != null)
		{
			uiCounter = uiCountPrefab.GetComponent<RoomCounter>();
		}

	}

	#endregion

	// - User Defined Method Getter&Setter Region -
	#region getter and setter

	public int Width
	{
		get
		{
			if (mapTemplate == null)
				return 0;
			return this.mapTemplate.Width;
		}
	}
	public int Height
	{
		get
		{
			if (mapTemplate == null)
				return 0;
			return mapTemplate.Height;
		}
	}

	protected UnityEngine.Camera uiCamera
	{
		get
		{
			if (uiCam == null)
				uiCam = GameObject.Find("UI/Camera").GetComponent<UnityEngine.Camera>();
			return uiCam;
		}

	}


	/// <summary>
	/// Step 0 returns the sum of the three puzzle condition counts, steps 1 to 3 return one count
	/// each, and any other step returns 0.
	/// </summary>
	public int GetLimitMoveCount(int step = 0)
	{
		int retInt = 0;

		switch (step)
		{
			case 0:
				retInt = mapTemplate.getPuzzleCondtionCount1
						+ mapTemplate.getPuzzleCondtionCount2
						+ mapTemplate.getPuzzleCondtionCount3;
				break;
			case 1:
				retInt = mapTemplate.getPuzzleCondtionCount1;
				break;
			case 2:
				retInt = mapTemplate.getPuzzleCondtionCount2;
				break;
			case 3:
				retInt = mapTemplate.getPuzzleCondtionCount3;
				break;
			default:
				break;
		}

		return retInt;
	}



	#endregion

	// - Mark Setting Data Method Region -
	#region Setting Data Methods

	/// <summary>
	/// 게임에 필요한 정보들을 초기화 합니다.
	/// </summary>
	public void SetGameData()
	{
		GameContext GameContext = GameContext.GetInstance;

		// 게임 시작에 필요한 로직 최신화
		GameContext.InitIngame();
		onEvent = false;

		// 맵 & 오브젝트 생성의 로직.
		CreateRooms();


	}

	public bool GetEvent()
	{
		return onEvent;
	}

	/// <summary>
	/// Only eventType 1 spends a room move; it returns false when the counter reports its last
	/// count was used, and true otherwise.
	/// </summary>
	public bool SetEvent(int eventType)
	{
		onEvent = true;

		if (eventType == 1 && uiCounter != null)
		{
			GameContext GameManager = GameContext.GetInstance;
			GameManager.GameScore.IncreaseRoomMoveCount();

			if (uiCounter.MinusCount())
			{
				return false;
			}

		}
		return true;
	}

	#endregion

	// - Mark MarionetteState Group(marionette, unit Method) Region -
	#region MarionetteState Method

	/// <summary>
	/// 시체 마리오네트의 상황에 따라 현재 있는 오브젝트를 제거하고, 마리오네트의 부활시킵니다.
	/// </summary>
	public void ReviveWodenDoll()
	{
		// 마리오네트 부활 로직.

		if (dollBody != null)
		{

			// 이전 마리오네트 오브젝트와 연관을 끊고,하이어라키의 최상위로 옮깁니다.
			dollBody.transform.parent = null;
			// 이전 마리오네트의 위치 좌표를 저장합니다.

			var temp = dollBody.transform.position;
			// 이전 마리오네트의 마지막 시체를 파괴합니다.
			MonoBehaviour.Destroy(dollBody);
			dollBody = null;
			// The new doll is created at the saved position of the destroyed body, so the position
			// must be read before Destroy.
			marionette = objectFactory.CreateWodenDoll(temp);


			dollActivate = false;

			// 조종을 끊습니다.
			GameContext GameContext = GameContext.GetInstance;
			GameContext.stage.mainCharacter.StopAction();


		}

	}

	public void DestoryObjectInStage()
	{
		DestroyUnit();

		RoomManager RoomManager = RoomManager.GetInstance;
		RoomManager.ClearRoom();
	}

	public void DestroyUnit()
	{
		if (mainCharacter != null)
		{
			MonoBehaviour.Destroy(mainCharacter.gameObject);
			mainCharacter = null;
		}

		if (marionette != null)
		{
			MonoBehaviour.Destroy(marionette);
			marionette = null;
		}

		if (dollBody != null)
		{
			MonoBehaviour.Destroy(dollBody);
			dollBody = null;
		}
	}

	#endregion

	// - Mark Update Region -
	#region Unity Update

	/// <summary>
	/// Update Method
	/// </summary>
	/// <param name="delta">delta is Time.deltaTime, Moniter to Frame Per Second</param>
	public virtual void Update(float delta)
	{
	}

	#endregion

	// - User Defined Method Region -
	#region User Defined Method



	protected virtual void Init(int theme, int stage)
	{

		mapTemplate = new MapTemplate(theme, stage, 1);
		mapTemplate.LoadStage();

		GameContext GameContext = GameContext.GetInstance;

		// Init uses the theme level stored in GameContext, not the theme argument, to pick the
		// render camera.
		SetRederTextureCamera(GameContext.ThemeLevel, mapTemplate.backGrooundImageID);

	}


	protected void SetRederTextureCamera(int themeLevel, int backgroundSubID)
	{
		// renderCamera for RenderTexture
		for (int n = 1; n <= 2; n++) 
		{
			// Removes clones of both background cameras for this theme left by an earlier stage,
			// so only one render camera exists at a time.
			renderCamera = GameObject.Find("Camera(" + themeLevel + "-" + n + ")(Clone)");
			if(renderCamera != null)
			{
				GameObject.DestroyImmediate(renderCamera);
				renderCamera = null;
			}
		}

		// renderCamera is always null here, since the loop clears it after each destroy, so a
		// fresh camera is always loaded.
		if (renderCamera == null)
		{
			// backgroundSubID is zero based while the prefab names start at 1, so ID 0 loads
			// "Camera(theme-1)".
			string objString = "Camera(" + themeLevel + "-" + (backgroundSubID + 1) + ")";

			var goRender = Resources.Load(objString);
			renderCamera = UnityEngine.Object.Instantiate(goRender) as GameObject;
		}
	}

	private GameObject renderCamera;

	protected void CreateRooms()
	{
		GameContext GameContext = GameContext.GetInstance;

		// width, height 에 따라 룸 시작지점을 계산합니다.
		startPosition = new Vector3(-Room.ROOMWIDTH / 2f * (this.Width - 1), -Room.ROOMHEIGHT / 2f * (Height - 1), 0);

		// 룸이 배치될 2차원 배열 공간을 초기화 합니다.
		rooms = new int[Width, Height];

		Room roomPrefab = null;
		DataRoom[] DataRooms = mapTemplate.GetRooms();
		DataRoom[,] ctrRoom = new DataRoom[Width, Height];
		foreach (DataRoom data in DataRooms)
			ctrRoom[data.GetStartPoint().x, data.GetStartPoint().y] = data;

		// 각 룸별로 웨이팅타임을 들고갈선언부
		int rmNumWaitTime = 0;

		// GetSlide also writes roomArrangType through its out parameter, which replaces any value
		// set earlier.
		SildeData[] slideRoom = GameContext.slideRooms.GetSlide(Width, Height, out roomArrangType);


		Texture tex = null;

		tex = renderCamera.GetComponent<RenderCamera>().image;

		foreach (SildeData sld in slideRoom)
		{
			// roomNumber is 1 based and row major; with Width 4, room 6 maps to x 1, y 1.
			int x = (sld.roomNumber - 1) % Width;
			int y = (sld.roomNumber - 1) / Width;

			DataRoom rmData = ctrRoom[x, y];
			if (rmData == null)
			{
				// Empty cells still add their wait frames, so the rooms that follow keep the slide
				// timing of the full grid.
				rmNumWaitTime += sld.waitFrame;
				continue;
			}

			var goRoom = objectFactory.CreateRoom(startPosition + new Vector3(rmData.GetStartPoint().x * Room.ROOMWIDTH, rmData.GetStartPoint().y * Room.ROOMHEIGHT));

			roomPrefab = goRoom.GetComponentInChildren<Room>();
			roomPrefab.InitRoomPosition(rmData.GetStartPoint().x, rmData.GetStartPoint().y, sld.slideDirection, rmNumWaitTime);

			roomPrefab.SetBgImage(tex, mapTemplate.GetMapBG_StartPoint(), rmData.GetGoalPoint());
			roomPrefab.SetWallType(
				(RoomWallType)rmData.GetWall()[(int)RoomWall.Top],
				(RoomWallType)rmData.GetWall()[(int)RoomWall.Right],
				(RoomWallType)rmData.GetWall()[(int)RoomWall.Bottom],
				(RoomWallType)rmData.GetWall()[(int)RoomWall.Left]);

			DataObject[] objects = rmData.GetGeneralObject();
			foreach (DataObject obj in objects)
				roomPrefab.SetRoomObejct(obj);					// 방을 특정 오브젝트로 채운다.

			int[] partsNumbers = rmData.PartsnumbersOfDoll;
			foreach (int num in partsNumbers)
			{
				roomPrefab.setWodenDoll(num);
			}

			// Same 1 based row-major ID as roomNumber, compared with the start and exit room IDs
			// of the map.
			int currentRoomId = rmData.GetStartPoint().y * Width + rmData.GetStartPoint().x + 1;
			if (mapTemplate.startRoomId == currentRoomId)
			{

				// Uses the field directly because objectFactory was already called above in this
				// loop and has filled it.
				mainCharacter = _objectFactory.CreateHero(goRoom.transform.position, GameContext.WearsCostume, false).GetComponent<Character>();
				mainCharacter.transform.parent = goRoom.transform;
				roomPrefab.FocusThisRoom();

			}

			if (mapTemplate.exitRoomId == currentRoomId)
			{
				roomPrefab.SetExitDoor();
			}

			if (rmData.GetAttribute() == DataRoom.ROOM_ATTRIBUTE.BETIED)
			{
				roomPrefab.SetChainLock();
			}

			roomPrefab.iapPhoneX = rmData.GetIAP_PhonePostion();

			//# 이벤트has a동작규칙아이디 값이 있는지 여부
			roomPrefab.SetEventID(rmData.GetEventRoomID());

			rmNumWaitTime += sld.waitFrame;
		}


		RoomManager RoomManager = RoomManager.GetInstance;

		RoomManager.SetRoomsBarreirWall(false);

		GameObject frame = GameObject.FindGameObjectWithTag("BackGround");
		if (GameContext.stage is MapTestField)
		{
			// The total wait is in frames; dividing by 30 gives seconds at 30 frames per second,
			// so 90 frames become 3 seconds.
			frame.GetComponent<MapTestFrame>().SetFrameSize(Width, Height, rmNumWaitTime / 30f);
		}
		else
		{
			frame.GetComponent<BackGroundArt>().SetFrameSize(Width, Height, rmNumWaitTime / 30f);
		}
	}



	/// <summary>
	/// 스테이지(맵)에서 방 이벤트가 발생하였을 시, 발생 지점 이동이 끝났는지 확인하고, 끝났을 시 다시 입력을 받도록 수정합니다.
	/// </summary>
	protected void EventInStage()
	{
		// Input stays blocked until no room is moving, rotating or swapping; only then is the
		// event cleared.
		if (onEvent)
		{
			RoomManager rm = RoomManager.GetInstance;

			bool isFinish = true;
			foreach (Room temp in rm._pool.Values)
			{
				if (temp.isMove || temp.isRotate || Room.isSwap)
				{
					isFinish = false;
					break;
				}
			}

			if (isFinish == true)
			{

				if (dollBody != null)
				{
					WodenDollBody body = dollBody.transform.GetComponentInChildren<WodenDollBody>();
					if (body != null)
						body.resetRoom = true;
				}

				onEvent = false;
				rm.SetRoomsBarreirWall(false);
			}

		}
	}

	private bool onEvent = false;
	// 스테이지(맵)에서 이벤트가 발생하였는지 아닌지를 판별합니다.


	/// <summary>
	/// 방을 회전시키거나 이동시키거나 선택하거나 엉뚱한데를 클릭하였을때 어떻게 처리할 것인가를 로직에 담습니다.
	/// </summary>
	protected void HandleInput_Touch()
	{
		GameContext GameManager = GameContext.GetInstance;

		// old scripts are nullReferenceException... skip scripts
		if (GameManager.stage.marionette != null && GameManager.stage.marionette.GetComponent<WodenDoll>() != null && GameManager.stage.marionette.GetComponent<WodenDoll>().DollInitialAnimation)
		{
			return;
		}

		if (onEvent == true)
			return;
		// 터치숫자가 1개가 아닐때
		if (Input.touches.Length != 1)
			return;


		// 방 터치시 히트
		int layerObject = 1 << LayerMask.NameToLayer("touchObject");
		RaycastHit hit = new RaycastHit();
		Ray ray;
		Touch touch;

		touch = Input.GetTouch(0);

		if (touch.phase == TouchPhase.Began)
		{


			// 확인팝업 터치시 못움직이게
			Ray rayUI = uiCamera.ScreenPointToRay(touch.position);
			RaycastHit hitUI;
			// A touch that lands on a "Bubble" UI object is consumed by the popup and never
			// reaches the rooms.
			if (Physics.Raycast(rayUI, out hitUI, uiCamera.farClipPlane - uiCamera.nearClipPlane, 1 << LayerMask.NameToLayer("UI")))
			{
				if (hitUI.transform.tag.Equals("Bubble") == true)
					return;
			}



			// 가구 이펙트
			ray = Camera.main.ScreenPointToRay(touch.position);


			if (Physics.Raycast(ray, out hit, 200, layerObject))
			{
				RoomObject obj = hit.transform.gameObject.GetComponent<RoomObject>();
				mainCharacter.SetHighlightedObject(obj);
			}


		}
		else if (touch.phase == TouchPhase.Moved)
		{
			// 가구 이펙트
			ray = Camera.main.ScreenPointToRay(touch.position);

			if (Physics.Raycast(ray, out hit, 200, layerObject))
			{
				RoomObject obj = hit.transform.gameObject.GetComponent<RoomObject>();
				mainCharacter.SetHighlightedObject(obj);
			}
			else
			{
				mainCharacter.SetHighlightedObject(null);
			}
		}
		else if (touch.phase == TouchPhase.Ended)
		{
			// 방 & 캐릭터 조작

			// 확인팝업 터치시 못움직이게
			Ray rayUI = uiCamera.ScreenPointToRay(touch.position);
			RaycastHit hitUI;
			if (Physics.Raycast(rayUI, out hitUI, uiCamera.farClipPlane - uiCamera.nearClipPlane, 1 << LayerMask.NameToLayer("UI")))
			{
				if (hitUI.transform.tag.Equals("Bubble") == true)
					return;
			}

			// 룸에 닿았을때
			ray = Camera.main.ScreenPointToRay(touch.position);
			if (Physics.Raycast(ray, out hit, 200))
			{
				// 룸에는 Collider가 없기때문에 터치가 되지않음
				Room room = hit.transform.GetComponent<Room>();
				if (room != null)
				{
					// 오브젝트가 있으면 오브젝트에 터치
					RaycastHit hit2;
					// A second ray limited to the touchObject layer picks a furniture object
					// inside the room that was hit.
					if (Physics.Raycast(ray, out hit2, 200, layerObject))
					{

						mainCharacter.TouchRoom(hit.point, room, hit2.transform.gameObject);
					}
					// 오브젝트가 없으면 룸에 터치
					else
					{
						mainCharacter.TouchRoom(hit.point, room, null);
					}

				}
				else
					// 벽에 직접 닿으면 putWall
					if (hit.collider.tag == "Wall")
					{
						// room is null on this branch, so a wall hit is passed on with no room.
						mainCharacter.TouchRoom(hit.point, room, null);
					}
					// 화살표(룸의)에 직접 닿으면 화살표기능
					else
					{
						mainCharacter.StopMove();

						RoomUIArrow arrow = hit.transform.GetComponent<RoomUIArrow>();
						if (arrow != null)
						{
							arrow.RoomArrow();
						}
					}
			}
			// 룸이 아닌곳 터치시 주인공 멈추기
			else
			{
				mainCharacter.StopMove();
			}
		}
	}

	//안드로이드 컨트롤러  stage.marionette 연동 및 기능, 포인트 설정
	protected void HandleInput_PC()
	{
		GameContext GameManager = GameContext.GetInstance;

		// old scripts are nullReferenceException... skip scripts
		if (GameManager.stage.marionette != null && GameManager.stage.marionette.GetComponent<WodenDoll>() != null && GameManager.stage.marionette.GetComponent<WodenDoll>().DollInitialAnimation == true)
		{
			return;
		}


		HandleInput_Click(Input.GetMouseButtonDown(0), Input.mousePosition);
	}

	private void HandleInput_Click(bool isClick, Vector3 clickPosition)
	{
		if (isClick == false) return;

		if (onEvent == true) return;

		Ray rayUI = uiCamera.ScreenPointToRay(clickPosition);
		RaycastHit hitUI;
		if (Physics.Raycast(rayUI, out hitUI, uiCamera.farClipPlane - uiCamera.nearClipPlane, 1 << LayerMask.NameToLayer("UI")))
		{
			if (hitUI.transform.tag.Equals("Bubble") == true)
				return;
		}

		int layerObject = 1 << LayerMask.NameToLayer("touchObject");

		Ray ray = Camera.main.ScreenPointToRay(clickPosition);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, 200))
		{
			// 룸에는 Collider가 없기때문에 터치가 되지않음
			Room room = hit.transform.GetComponent<Room>();
			if (room != null)
			{
				// 오브젝트가 있으면 오브젝트에 터치
				if (Physics.Raycast(ray, out hit, 200, layerObject))
				{

					mainCharacter.TouchRoom(hit.point, room, hit.transform.gameObject);
				}
				else
				{
					mainCharacter.TouchRoom(hit.point, room, null);
				}

			}
			else
					// 벽에 직접 닿으면 putWall
					if (hit.collider.tag == "Wall")
				mainCharacter.TouchRoom(hit.point, room, null);
			else
			{
				mainCharacter.StopMove();

				RoomUIArrow arrow = hit.transform.GetComponent<RoomUIArrow>();
				if (arrow != null)
				{
					arrow.RoomArrow();
				}
			}
		}
		else
		{
			mainCharacter.StopMove();
		}
	}

	private void SetInputForPlatform()
	{

		switch (Application.platform)
		{
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.WindowsEditor:
				HandleInput = HandleInput_PC;
				break;
			// PS3 and Xbox 360 leave HandleInput null, so calling it on those platforms throws.
			case RuntimePlatform.PS3:
			case RuntimePlatform.XBOX360:
				break;
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.Android:
				HandleInput = HandleInput_Touch;
				break;
			default:
				HandleInput = HandleInput_PC;
				break;
		}

	}

	private Camera uiCam = null;

	#endregion

	#endregion

	/// <summary>
	/// Lets a Stage be tested as a bool; it is true whenever the reference is not null.
	/// </summary>
	public static implicit operator bool(Stage s)
	{
		return s != null;
	}
}
