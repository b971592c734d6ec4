/*
 * Runs one tile of a sliding-room grid puzzle. The room writes its id into the shared stage.rooms
 * grid, where a nonzero entry marks a cell as taken, and builds its walls and contents through
 * ObjectFactory. Slides go MoveRoomEvent or MoveRoomObject, then CheckAvailableMove, then
 * MoveRoom, which updates the grid before an iTween whose EndMove callback calls CheckRoomFit.
 * Rotations go EventeRotateRooms, Rotate, RotateRoom, then RotateStep, whose spin tween calls
 * StartRotate to rebuild the walls and EndRotate to resume the character. Update and
 * SetActiveArrow choose the visible arrows each frame, and LateUpdate steps the wall blend while a
 * colour change is pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Room : MonoBehaviour {
  #region MoveType

  /// <summary>
  /// Passed to MoveRoom to pick easing and sound. Only MAGNET differs, using easeInOutCirc and the
  /// magnet sound; every other value gets the default easing and the normal move sound.
  /// </summary>
  public enum MoveType {
    NORMAL, MAGNET, MIRROR, REMOTECONTROL,
  }

  #endregion

  #region private member variable

  private ObjectFactory _objectFactory;
  private FXFactory     _fxFactory;

  /// <summary>
  /// World size of one grid cell. Cell (x, y) sits at stage.startPosition + (x * 17, y * 19); cell
  /// (2, 1), for example, is offset (34, 19).
  /// </summary>
  public static readonly float ROOMWIDTH  = 17.0f;
  public static readonly float ROOMHEIGHT = 19.0f;

  /// <summary>
  /// Roughly one frame at 30 fps. Wait counts passed to InitRoomPosition and BackPosition are
  /// frames times this, so 6 gives about 0.2 s.
  /// </summary>
  private readonly float frameSecond = 0.03333f;

  /// <summary>
  /// Off-screen distance the room flies in from in InitRoomPosition and returns to in
  /// BackArrangeRoom. x is used for horizontal directions and y for vertical ones.
  /// </summary>
  private Vector2 createRoomPostion = new Vector2(85f, 60f);

  /// <summary>
  /// Shared by all rooms. It counts arrangement tweens that have started but not finished, so
  /// ArrangeEndMove unparents the character only when the last arriving room brings it back to 0.
  /// </summary>
  private static int arrangeRoomCount;

  public GameHint gameHint = new GameHint();

  /// <summary>
  /// Grid cell where this room counts as fitted. The POINT overload of SetBgImage sets it, and
  /// CheckRoomFit compares positionX and positionY against it.
  /// </summary>
  [HideInInspector]
  public POINT goalPoint = POINT.zero; // default 0 ~ 0

  private bool helpView = true;

  /// <summary>
  /// Grid coordinates of the room. UP adds 1 to positionY and RIGHT adds 1 to positionX, matching
  /// the world offsets in SetRoomPosition.
  /// </summary>
  [HideInInspector]
  public int positionX;
  [HideInInspector]
  public int positionY;

  // is turn on/off this room(focusing)
  [HideInInspector]
  public bool onFocus;
  [HideInInspector]
  public bool isMove;
  [HideInInspector]
  public bool isRotate;
  [HideInInspector]
  public RoomMoveDirection moveDirection;

  private int _id;

  /// <summary>
  /// Written only by CheckRoomFit. Other rooms read it while scanning the whole pool, so its value
  /// reflects this room's last CheckRoomFit call.
  /// </summary>
  private bool isGoalPosition;

  public RoomControlArrow roomArrow;

  // 각방의 type
  private RoomWallType[] wall = new RoomWallType[4];

  /// <summary>
  /// Horizontal offset from the room centre where SetIAPPhone places the cellphone.
  /// </summary>
  [HideInInspector]
  public float iapPhoneX;

  /// <summary>
  /// Set when a Compass object is placed and cleared when the character's compass item is used in
  /// RotateRoom. SetActiveArrow needs it to show the rotate arrow.
  /// </summary>
  [HideInInspector]
  public bool isPossibleRotation;

  // 각벽에 존재하는 오브젝트에 대한 레퍼런스
  private GameObject[] wallObject = new GameObject[4];

  /// <summary>
  /// Holds at most one object per type. Dictionary.Add throws on a second object of the same type,
  /// in SetRoomObejct or SetExitDoor.
  /// </summary>
  private Dictionary<RoomObject.ObjectType, GameObject> roomObjects =
    new Dictionary<RoomObject.ObjectType, GameObject>();

  public GameObject leftBarrierlWall;

  public GameObject rightBarrierWall;

  public GameObject upBarrierWall;

  public GameObject downBarrierWall;

  public static bool isSwap = false;

  /// <summary>
  /// While isWallColorChange is true, LateUpdate calls RoomWallColorChange every frame with
  /// wallColorState: 1 raises the wall blend and -1 lowers it. RotateStep sets both fields, and
  /// RoomWallColorChange clears the flag at the end of the range.
  /// </summary>
  private bool       isWallColorChange;
  private int        wallColorState;
  private Transform  myTransform;
  public MeshRenderer         backGroundMeshRender;
  public MeshRenderer         exitBGMeshRender;
  private Mirror     myMirror;
  /// <summary>
  /// Non-null means the room is locked. Update skips arrow handling, StartRotate and MoveRoomObject
  /// refuse, and Vibrate plays the lock animation.
  /// </summary>
  private GameObject chainLock;

  /// <summary>
  /// 0 means unset; SetEventID assigns it only once.
  /// </summary>
  private int eventid;

  #endregion

  #region property

  public int id {
    get { return _id; }
  }

  public int eventID {
    get { return eventid; }
  }

  public bool IsGaolPositioon {
    get { return isGoalPosition; }
  }

  #endregion

  #region public method

  #region private member method

  /// <summary>
  /// Looked up lazily by scene object name. If no object named ObjectFactory exists it returns
  /// null, and the field stays null, so the search repeats on the next access.
  /// </summary>
  protected ObjectFactory objectFactory {
    get {
      if (null == _objectFactory) {
        var prefab = GameObject.Find("ObjectFactory");
        if (null != prefab) {
          _objectFactory = prefab.GetComponent<ObjectFactory>();
        }
      }

      return _objectFactory;
    }
  }


  protected FXFactory fxFactory {
    get {
      if (null == _fxFactory) {
        var prefab = GameObject.Find("FXFactory");
        if (null != prefab) {
          _fxFactory = prefab.GetComponent<FXFactory>();
        }
      }

      return _fxFactory;
    }
  }

  #endregion

  #endregion

  #region UNITY MONOBEHAVIOUR METHOD

  /// <summary>
  /// Registers with RoomManager during Awake, so the id exists before Start or any setup call uses
  /// it in the grid. The object is renamed "Room" plus its id.
  /// </summary>
  void Awake() {
    _id         = RoomManager.GetInstance.Register(this);
    myTransform = transform;
    myTransform.name = "Room" + _id;

    wallObject = new GameObject[4];
  }

  // Use this for initialization
  void Start() {
    // 각 wallType을 보고 벽을 설치한다.
    for (int i = 0; i < 4; i++) {
      // Uses the wall types stored by SetWallType, which must be called before Start runs. Unset
      // slots hold the enum's default value. Walls go under the root's "Main" child, the transform
      // RotateStep spins.
      wallObject[i] = objectFactory.CreateRoomWall(i, wall[i], myTransform.position);

      if (null != wallObject[i]) {
        wallObject[i].transform.parent = myTransform.root.Find("Main");
      }
    }

    // All arrows start hidden; Update turns them on when the state allows.
    roomArrow.ArrowMoveOnOff(false, false, false, false);
    roomArrow.ArrowRotateOnOff(false);
  }

  // Update is called once per frame
  void Update() {
    // A chain-locked room skips all arrow updates, so its arrows stay as they last were.
    if (null == chainLock) {
      var gc = GameContext.GetInstance;
      Character ann = null;

      if (null != gc.stage) {
        ann = gc.stage.mainCharacter;
      }

      if (null == ann) {
        return;
      }

      // With RemoteGear, arrows appear only on rooms that are not focused while helpView is on.
      // Slot order is up, right, down, left, the same as the wall arrays.
      if (ann.RemoteGear) {
        if (onFocus || !helpView) {
          // 포커싱 되어있을때는 무시한다.
          roomArrow.OffArrowButton();
        } else {
          // A direction is movable when the room is not on that grid edge and the neighbour cell
          // is 0. The edge test runs first, so at positionY == Height - 1 the out-of-range
          // rooms[x, Height] is never read.
          bool[] isMoveable = new bool[4];
          // 다른 방들 있는지 검사
          if (gc.stage.Height - 1 == positionY ||
              gc.stage.rooms[positionX, positionY + 1] != 0) {
            isMoveable[0] = false;
          } else {
            isMoveable[0] = true;
          }

          if (gc.stage.Width - 1 == positionX ||
              gc.stage.rooms[positionX + 1, positionY] != 0) {
            isMoveable[1] = false;
          } else {
            isMoveable[1] = true;
          }

          if (0 == positionY ||
              gc.stage.rooms[positionX, positionY - 1] != 0) {
            isMoveable[2] = false;
          } else {
            isMoveable[2] = true;
          }

          if (0 == positionX ||
              gc.stage.rooms[positionX - 1, positionY] != 0) {
            isMoveable[3] = false;
          } else {
            isMoveable[3] = true;
          }

          roomArrow.ArrowMoveOnOff(isMoveable[0], isMoveable[1], isMoveable[2], isMoveable[3]);
        }
      } else if (ann.iapCompass) {
        if (!helpView) {
          roomArrow.OffArrowButton();
        } else if (onFocus) {
          if (ann.State == CharacterState.Die || ann.State == CharacterState.Dead) {
            roomArrow.ArrowMoveOnOff(false, false, false, false);
            roomArrow.ArrowRotateOnOff(false);
          } else {
            roomArrow.ArrowMoveOnOff(false, false, false, false);
            roomArrow.ArrowRotateOnOff(true);
          }
        }
      } else {
        SetActiveArrow();
      }
    }
  }

  private void LateUpdate() {
    if (isWallColorChange) {
      RoomWallColorChange(wallColorState);
    }
  }

  void OnDisable() {
    roomArrow.ArrowMoveOnOff(false, false, false, false);
  }

  /// <summary>
  /// iTween onstart callback from ArrangeRoom; its argument is ignored.
  /// </summary>
  private void ArrangeStartMove(string arg) {
    arrangeRoomCount++;
  }

  /// <summary>
  /// iTween oncomplete callback from ArrangeRoom, with the entry direction letter. The impact
  /// effect spawns half a room from the centre on the leading side: "R" uses effect 0 at
  /// +ROOMWIDTH/2, and the camera shakes along that axis.
  /// </summary>
  private void ArrangeEndMove(string arg) {
    var gc = GameContext.GetInstance;

    gc.Audio.PlaySound("snd_ROOM_arrive");

    switch (arg) {
      case "R":
        Instantiate(fxFactory.RoomEffects[0],
          new Vector3(myTransform.position.x + ROOMWIDTH / 2, myTransform.position.y,
            myTransform.position.z - 10), Quaternion.identity);
        iTween.ShakePosition(Camera.main.transform.gameObject,
          iTween.Hash("x", 1.5f, "time", 0.3f));
        break;
      case "L":
        Instantiate(fxFactory.RoomEffects[1],
          new Vector3(myTransform.position.x - ROOMWIDTH / 2, myTransform.position.y,
            myTransform.position.z - 10), Quaternion.identity);
        iTween.ShakePosition(Camera.main.transform.gameObject,
          iTween.Hash("x", 1.5f, "time", 0.3f));
        break;
      case "U":
        Instantiate(fxFactory.RoomEffects[2],
          new Vector3(myTransform.position.x, myTransform.position.y + ROOMHEIGHT / 2,
            myTransform.position.z - 10), Quaternion.identity);
        iTween.ShakePosition(Camera.main.transform.gameObject,
          iTween.Hash("y", 1.5f, "time", 0.3f));
        break;
      case "D":
        Instantiate(fxFactory.RoomEffects[3],
          new Vector3(myTransform.position.x, myTransform.position.y - ROOMHEIGHT / 2,
            myTransform.position.z - 10), Quaternion.identity);
        iTween.ShakePosition(Camera.main.transform.gameObject,
          iTween.Hash("y", 1.5f, "time", 0.3f));
        break;
    }

    // The character is released from its parent only when every arranging room has landed.
    arrangeRoomCount--;

    if (0 == arrangeRoomCount) {
      gc.stage.mainCharacter.transform.parent = null;
    }

    CheckRoomFit();
  }

  /// <summary>
  /// Snaps the room onto cell (x, y) and writes its id there. The previous cell is not cleared, so
  /// use it for initial placement.
  /// </summary>
  public void SetRoomPosition(int x, int y) {
    var gc = GameContext.GetInstance;
    gc.stage.rooms[x, y] = _id;
    positionX            = x;
    positionY            = y;

    myTransform.position = gc.stage.startPosition +
                           new Vector3(positionX * ROOMWIDTH, positionY * ROOMHEIGHT,
                             myTransform.position.z);
  }

  /// <summary>
  /// Places the room off-screen on the side dir names, then ArrangeRoom slides it in. "U" starts
  /// below at y = -60 and "R" starts left at x = -85. For "U" with startPosition.y = 0 and
  /// positionY = 2, the distance is 0 + 38 + 60 = 98. An unknown dir leaves the position and the
  /// distance unchanged.
  /// </summary>
  public void InitRoomPosition(int x, int y, string dir, int waitFrame) {
    var gc = GameContext.GetInstance;
    gc.stage.rooms[x, y] = _id;
    positionX            = x;
    positionY            = y;

    float amountPosition = 0f;

    switch (dir) {
      case "U":
        myTransform.position =
          new Vector3(gc.stage.startPosition.x + positionX * ROOMWIDTH, -createRoomPostion.y,
            gc.stage.startPosition.z);
        amountPosition = gc.stage.startPosition.y + positionY * ROOMHEIGHT + createRoomPostion.y;
        break;
      case "R":
        myTransform.position =
          new Vector3(-createRoomPostion.x, gc.stage.startPosition.y + positionY * ROOMHEIGHT,
            gc.stage.startPosition.z);
        amountPosition = gc.stage.startPosition.x + positionX * ROOMWIDTH + createRoomPostion.x;
        break;
      case "D":
        myTransform.position =
          new Vector3(gc.stage.startPosition.x + positionX * ROOMWIDTH, createRoomPostion.y,
            gc.stage.startPosition.z);
        amountPosition = createRoomPostion.y - gc.stage.startPosition.y - positionY * ROOMHEIGHT;
        break;
      case "L":
        myTransform.position =
          new Vector3(createRoomPostion.x, gc.stage.startPosition.y + positionY * ROOMHEIGHT,
            gc.stage.startPosition.z);
        amountPosition = createRoomPostion.x - gc.stage.startPosition.x - positionX * ROOMWIDTH;
        break;
      default:
        break;
    }

    // The travel distance is scaled by 20 before being passed as ArrangeRoom's moveTime argument;
    // 98 becomes 1960.
    amountPosition *= 20f;

    // The delay is waitFrame frames at frameSecond each, which lets callers stagger rooms so they
    // arrive one after another.
    StartCoroutine(ArrangeRoom(dir, frameSecond * waitFrame, amountPosition));
  }

  /// <summary>
  /// waitTime is a frame count here too, because it is multiplied by frameSecond.
  /// </summary>
  public void BackPosition(string dir, float waitTime) {
    // layout 적용을 위해 무조건 방을 원상복귀시킨다.
    StartCoroutine(BackArrangeRoom(dir, frameSecond * waitTime, 1.0f));
  }

  /// <summary>
  /// After the delay, tweens the room to its grid cell over a fixed 3 s. onstart increments the
  /// shared arrangeRoomCount, and oncomplete hands dir to ArrangeEndMove for the effect side.
  /// </summary>
  private IEnumerator ArrangeRoom(string dir, float waitTime, float moveTime) {
    yield return new WaitForSeconds(waitTime);

    var gc = GameContext.GetInstance;

    // 2. 방을 정렬시킨다.
    iTween.MoveTo(gameObject, iTween.Hash("position",
      gc.stage.startPosition + new Vector3(positionX * ROOMWIDTH, positionY * ROOMHEIGHT),
      "time", 3.0f, "onstart", "ArrangeStartMove", "onstartparams", "1", "oncomplete",
      "ArrangeEndMove", "oncompleteparams", dir));

    yield return 0;
  }

  /// <summary>
  /// Sends the room back to the off-screen spot that InitRoomPosition uses for the same letter,
  /// keeping the other axis. "R" returns to x = -85, for example. An unknown dir leaves the target
  /// at the world origin.
  /// </summary>
  private IEnumerator BackArrangeRoom(string dir, float waitTime, float moveTime) {
    yield return new WaitForSeconds(waitTime);

    var backToPosition = Vector3.zero;

    switch (dir) {
      case "R":
        backToPosition = new Vector3(-createRoomPostion.x, myTransform.position.y,
          myTransform.position.z);
        break;
      case "L":
        backToPosition = new Vector3(createRoomPostion.x, myTransform.position.y,
          myTransform.position.z);
        break;
      case "U":
        backToPosition = new Vector3(myTransform.position.x, -createRoomPostion.y,
          myTransform.position.z);
        break;
      case "D":
        backToPosition = new Vector3(myTransform.position.x, createRoomPostion.y,
          myTransform.position.z);
        break;
    }

    // Adds a further 0.1 s after the delay before the return tween starts.
    yield return new WaitForSeconds(0.1f);

    iTween.MoveTo(gameObject, iTween.Hash("position", backToPosition, "time", 3.0f));

    var gc = GameContext.GetInstance;

    gc.Audio.PlaySound("snd_ROOM_move");

    yield return 0;
  }

  /// <summary>
  /// Refreshes the goal state and visuals: saturation 0 and the fit effect at the goal cell,
  /// saturation 1 elsewhere. With onlyShowEffect, the fit sound and the pool scan are skipped. The
  /// final pass uses that mode so it does not recurse.
  /// </summary>
  public void CheckRoomFit(bool onlyShowEffect = false) {
    var rm = RoomManager.GetInstance;
    var gc = GameContext.GetInstance;

    if (goalPoint.x == positionX && goalPoint.y == positionY) {
      isGoalPosition = true;
      Instantiate(fxFactory.RoomEffects[4],
        new Vector3(myTransform.position.x, myTransform.position.y, myTransform.position.z - 5),
        Quaternion.identity);

      if (!onlyShowEffect) {
        gc.Audio.PlaySound("snd_ROOM_fit");
      }

      backGroundMeshRender.material.SetFloat("_saturation", 0.0f);
      exitBGMeshRender.material.SetFloat("_saturation", 0.0f);
    } else {
      isGoalPosition = false;
      backGroundMeshRender.material.SetFloat("_saturation", 1.0f);
      exitBGMeshRender.material.SetFloat("_saturation", 1.0f);
    }

    if (onlyShowEffect) {
      return;
    }

    // Stops at the first room whose cached flag is false, so the fit-all result appears only once
    // every room has last checked itself at its goal.
    foreach (var room in rm._pool.Values) {
      if (!room.isGoalPosition) {
        return;
      }
    }

    print("All Rooms in place");
    gc.Audio.PlaySound("snd_ROOM_fitAll");

    // The effect-only pass replays each room's fit visuals without sound and without repeating the
    // pool scan.
    foreach (var room in rm._pool.Values) {
      room.CheckRoomFit(true);
    }
  }

  /// <summary>
  /// Fixes the index convention used by wall, wallObject, CreateRoomWall's first argument,
  /// BeDamagedWall and GetWallType: 0 up, 1 right, 2 down, 3 left.
  /// </summary>
  public void SetWallType(RoomWallType up, RoomWallType right, RoomWallType down,
                          RoomWallType left) {
    wall[0] = up;
    wall[1] = right;
    wall[2] = down;
    wall[3] = left;
  }

  ///<summary>
  /// 인형 파츠들을 생성한다.
  ///</summary>
  ///<param name="type">생성하고자 하는 타입</param>
  public void setWodenDoll(int type) {
    // Type 0 means no doll part. Otherwise the factory part index is type - 1, so type 3 creates
    // part 2.
    if (0 == type) {
      return;
    }

    var go = objectFactory.CreateWodenDollParts(myTransform.position, (type - 1));

    // Type 2 also creates factory part 6 as the stage's dollBody and puts the new part under it;
    // other types go directly under the room root.
    if (2 == type) {
      var gc = GameContext.GetInstance;

      gc.stage.dollBody        = objectFactory.CreateWodenDollParts(myTransform.position, 6);
      gc.stage.dollBody.transform.parent = myTransform.root;
      go.transform.parent = gc.stage.dollBody.transform;
    } else {
      go.transform.parent = myTransform.root;
    }

    go.GetComponent<WodenDollParts>().Init(_id, positionX, positionY);
  }

  /// <summary>
  /// Shows one tile of a shared background texture. The tile is 1/6 wide and (190/256)/4 ≈ 0.1855
  /// high, and the offset is scale times the tile index plus a fixed 0.2578125 vertically. Tile (2,
  /// 1) gives an offset of about (0.3333, 0.4434).
  /// </summary>
  public void SetBgImage(Texture image, float offset_x, float offset_y) {
    backGroundMeshRender.material.mainTexture = image;

    var ratio = 190.0f / 256;
    backGroundMeshRender.material.SetTextureScale("_MainTex", new Vector2(1.0f / 6, ratio / 4));
    var scale = backGroundMeshRender.material.GetTextureScale("_MainTex");
    backGroundMeshRender.material.SetTextureOffset("_MainTex",
      new Vector2(scale.x * offset_x, scale.y * offset_y + 0.2578125f));

    // Only non-goal rooms are forced to full saturation; a room already at its goal keeps the
    // value CheckRoomFit set.
    if(goalPoint.x != positionX || goalPoint.y != positionY) {
      backGroundMeshRender.material.SetFloat("_saturation", 1.0f);
    }

    // The exit background repeats the same tile, reusing the scale read back from the main
    // background material.
    exitBGMeshRender.material.mainTexture = image;
    exitBGMeshRender.material.SetTextureScale("_MainTex", new Vector2(1.0f / 6, ratio / 4));
    exitBGMeshRender.material.SetTextureOffset("_MainTex",
        new Vector2(scale.x * offset_x, scale.y * offset_y + 0.2578125f));

    if(goalPoint.x != positionX || goalPoint.y != positionY) {
      exitBGMeshRender.material.SetFloat("_saturation", 1.0f);
    }
  }

  /// <summary>
  /// goalPoint is stored before the tile is chosen. The tile index is the standard point plus the
  /// goal cell, so the texture follows where the room belongs, not where it currently sits.
  /// </summary>
  public void SetBgImage(Texture image,
                         POINT mapStandardPoint, POINT mapGaolPoint) {
    goalPoint = mapGaolPoint;
    SetBgImage(image,
      mapStandardPoint.x + mapGaolPoint.x,
      mapStandardPoint.y + mapGaolPoint.y);
  }

  ///<summary>
  /// 방에 exitdoor를 설치한다.
  ///</summary>
  public void SetExitDoor() {
    // The exit object goes under the room root and is tracked under the Exit key, so a second call
    // on the same room makes Add throw.
    var exitDoor = objectFactory.CreateRoomObject(RoomObject.ObjectType.Exit, myTransform.position);
    exitDoor.transform.parent = myTransform.root;
    roomObjects.Add(RoomObject.ObjectType.Exit, exitDoor);

    // Expects a RoomMainBG component on this room or one of its children.
    var bg = GetComponentInChildren<RoomMainBG>();
    bg.SetExitBG();
  }

  ///<summary>
  /// 2013/06/21
  /// chain lock을 방에 설치한다.
  ///</summary>
  public void SetChainLock() {
    // Once set, the lock blocks StartRotate, MoveRoomObject and Update's arrow logic; nothing in
    // this class clears it.
    chainLock = objectFactory.CreateRoomChainLock(myTransform);
  }

  ///<summary>
  /// 벽을 설치하여도 이어질지에 대한 처리를 진행한다.
  ///</summary>
  public void SetBarrierWall(bool forceBarrier = false) {
    // A side's barrier is hidden only when the neighbour cell is inside the grid and occupied and
    // forceBarrier is false. forceBarrier shows all four, and a room at x = 0 always shows its
    // left barrier.
    var gc = GameContext.GetInstance;

    if (positionX + 1 < gc.stage.Width &&
        gc.stage.rooms[positionX + 1, positionY] != 0 && !forceBarrier) {
      rightBarrierWall.SetActive(false);
    } else {
      rightBarrierWall.SetActive(true);
    }

    if (positionX > 0 &&
        gc.stage.rooms[positionX - 1, positionY] != 0 && !forceBarrier) {
      leftBarrierlWall.SetActive(false);
    } else {
      leftBarrierlWall.SetActive(true);
    }

    if (positionY + 1 < gc.stage.Height &&
        gc.stage.rooms[positionX, positionY + 1] != 0 && !forceBarrier) {
      upBarrierWall.SetActive(false);
    } else {
      upBarrierWall.SetActive(true);
    }

    if (positionY > 0 &&
        gc.stage.rooms[positionX, positionY - 1] != 0 && !forceBarrier) {
      downBarrierWall.SetActive(false);
    } else {
      downBarrierWall.SetActive(true);
    }
  }

  ///<summary>
  /// 방에 벽을 설치한다. 실제 월드 좌표를 매핑해주어야 한다.
  ///</summary>
  ///<param name="wallType">상우하좌</param>
  public void SetWall(int[] wallType) {
    // Builds wall objects straight from integer codes in up, right, down, left order. Unlike
    // SetWallType, it does not write the wall type array that GetWallType and StartRotate read.
    for (var i = 0; i < 4; i++) {
      wallObject[i] = objectFactory.CreateRoomWall(i, (RoomWallType)wallType[i],
        myTransform.position);

      if (null != wallObject[i]) {
        wallObject[i].transform.parent = myTransform.root.Find("Main");
      }
    }
  }

  ///<summary>
  /// 방에 화살표 타입을 설정한다.
  ///</summary>
  public void SetArrowType(int setType) {
    roomArrow.ArrowMoveChangeShape(setType);
  }

  ///<summary>
  /// 방에 모든 객체를 설치한다
  ///</summary>
  public void SetRoomObejct(DataObject setObject) {
    // A null entry or ID 0 marks an empty slot and places nothing. The object is offset from the
    // room centre only along x.
    if (null == setObject || 0 == setObject.ID) {
      return;
    }

    GameObject createdObject = null;
    var        objectPostion = myTransform.position + new Vector3(setObject.PositionX, 0, 0);

    int     _dataValue = 0;
    // The saved ID encodes both the object type and an extra value, which is handed to the
    // factory.
    var type       = ObjectIDInSaveLoadData.ConvertDataIDToType(setObject.ID, out _dataValue);

    createdObject = objectFactory.CreateRoomObject(type, objectPostion, _dataValue);

    // A Compass makes the room rotatable. A Mirror keeps a back-reference so it can move its
    // linked room when this room finishes a slide in EndMove.
    switch (type) {
      case RoomObject.ObjectType.Compass:
        isPossibleRotation = true;
        break;
      case RoomObject.ObjectType.Mirror:
        myMirror = createdObject.GetComponent<Mirror>();
        myMirror.SetRoom(this);
        break;
    }

    // Every created object must carry a RoomObject component. Registering a second object of the
    // same type throws.
    createdObject.GetComponent<RoomObject>().SetRoom(this);
    roomObjects.Add(type, createdObject);
  }

  /// <summary>
  /// Uses the direction index convention 0 up, 1 right, 2 down, 3 left; values outside 0 to 3
  /// throw.
  /// </summary>
  public RoomWallType GetWallType(int direction) {
    return wall[direction];
  }

  /// <summary>
  /// The first nonzero id wins and later calls only log. Passing 0 leaves the id unset, so a later
  /// call can still assign it.
  /// </summary>
  public void SetEventID(int eid) {
    if (eventid == 0) {
      eventid = eid;
    } else {
      Debug.Log("Second Call : event id setting");
    }
  }

  public bool IsExistChainLock() {
    if (null != chainLock) {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Entry point for a rotation; Rotate may first walk the character back to the room centre.
  /// </summary>
  public void EventeRotateRooms(int rotateDir) {
    StartCoroutine(Rotate(rotateDir));
  }

  /// <summary>
  /// myRoom decides whether RotateStep carries the character along with the room.
  /// </summary>
  public void RotateRoom(int rotateDir, bool myRoom = true) {
    var gc = GameContext.GetInstance;
    var ann = gc.stage.mainCharacter;

    // Using the compass item consumes it: both flags clear, so SetActiveArrow hides the rotate
    // arrow afterwards.
    if (ann.iapCompass) {
      ann.iapCompass     = false;
      isPossibleRotation = false;
    }

    StartCoroutine(RotateStep(rotateDir, myRoom));
  }

  /// <summary>
  /// iTween onstart callback from RotateStep, with dir as the string "1" or "-1". The wall arrays
  /// are overwritten in place, so both arrays are copied into locals first.
  /// </summary>
  public void StartRotate(string dir) {
    // 보호모드시에는 작동이 되지 않음
    if (null != chainLock) {
      return;
    }

    // 얕은 복사등장(레퍼런스 문제로 하나만 트루가 되어버리는 문제 발생)
    // 회전
    var tmp0 = wall[0];
    var tmp1 = wall[1];
    var tmp2 = wall[2];
    var tmp3 = wall[3];

    // Snapshot of the current wall objects, which are destroyed and recreated one slot over.
    var tmp4 = wallObject[0];
    var tmp5 = wallObject[1];
    var tmp6 = wallObject[2];
    var tmp7 = wallObject[3];

    var gc = GameContext.GetInstance;
    // Logs the rotation and marks an event as running, which SetActiveArrow reads through the
    // stage to hide arrows.
    gc.playLog.RotateRoom();

    var ann = gc.stage.mainCharacter;

    gc.EventOnOff = true;

    // Character tweens pause during the spin. EndRotate resumes them only when this room has
    // focus.
    iTween.Pause(ann.gameObject);

    if (onFocus) {
      ann.PlayAnimationCompassStand();
    }

    var fx = Instantiate(fxFactory.RoomEffects[6],
      new Vector3(myTransform.position.x, myTransform.position.y, myTransform.position.z + 2),
      Quaternion.identity) as GameObject;

    // "1" shifts types one slot clockwise: [A, B, C, D] becomes [D, A, B, C]. Each existing wall
    // object is rebuilt one slot later with its own type, so the old up wall reappears on the
    // right.
    if (dir == "1") {
      // 우회전
      // 벽 타입 교체
      wall[0] = tmp3;
      wall[1] = tmp0;
      wall[2] = tmp1;
      wall[3] = tmp2;

      // 벽 오브젝트 교체
      if (null != tmp4) {
        // Recreated walls get RoomWalls[1], the same material RoomWallColorChange swaps in for
        // state 1 and replaces with RoomWalls[0] at the end of state -1.
        Destroy(tmp4);

        wallObject[1] = objectFactory.CreateRoomWall(1, wall[1], myTransform.position);
        wallObject[1].transform.parent = myTransform.root.Find("Main");

        var renderers = wallObject[1].GetComponentsInChildren<Renderer>();

        foreach (var r in renderers) {
          if (r.name.StartsWith("wall_")) {
            r.material = fxFactory.RoomWalls[1];
          }
        }

        // Empties the up slot in case no left wall exists to move into it; the tmp7 branch below
        // refills it when there is one.
        wallObject[0] = null;
      }

      if (null != tmp5) {
        Destroy(tmp5);
        wallObject[2] = objectFactory.CreateRoomWall(2, wall[2], myTransform.position);
        wallObject[2].transform.parent = myTransform.root.Find("Main");

        var renderers = wallObject[2].GetComponentsInChildren<Renderer>();

        foreach (var r in renderers) {
          if (r.name.StartsWith("wall_")) {
            r.material = fxFactory.RoomWalls[1];
          }
        }
      }

      if (null != tmp6) {
        Destroy(tmp6);
        wallObject[3] = objectFactory.CreateRoomWall(3, wall[3], myTransform.position);
        wallObject[3].transform.parent = myTransform.root.Find("Main");

        var renderers = wallObject[3].GetComponentsInChildren<Renderer>();

        foreach (var r in renderers) {
          if (r.name.StartsWith("wall_")) {
            r.material = fxFactory.RoomWalls[1];
          }
        }
      }

      if (null != tmp7) {
        Destroy(tmp7);
        wallObject[0] = objectFactory.CreateRoomWall(0, wall[0], myTransform.position);
        wallObject[0].transform.parent = myTransform.root.Find("Main");

        var renderers = wallObject[0].GetComponentsInChildren<Renderer>();

        foreach (var r in renderers) {
          if (r.name.StartsWith("wall_")) {
            r.material = fxFactory.RoomWalls[1];
          }
        }
      }
    } else if (dir == "-1") {
      // 좌회전
      // 벽 타입 교체
      wall[0] = tmp1;
      // "-1" shifts types the other way: [A, B, C, D] becomes [B, C, D, A], and each object moves
      // one slot back.
      wall[1] = tmp2;
      wall[2] = tmp3;
      wall[3] = tmp0;

      // Mirrors the rotation effect's texture horizontally, so it turns the opposite way for this
      // direction.
      var mat = fx.GetComponentInChildren<Renderer>().material;
        mat.SetTextureScale("_MainTex", new Vector2(-1, 1));

      // 벽 오브젝트 교체
      if (null != tmp4) {
        Destroy(tmp4);
        wallObject[3] = objectFactory.CreateRoomWall(3, wall[3], myTransform.position);
        wallObject[3].transform.parent = myTransform.root.Find("Main");
        var renderers = wallObject[3].GetComponentsInChildren<Renderer>();

        foreach (var r in renderers) {
          if (r.name.StartsWith("wall_")) {
            r.material = fxFactory.RoomWalls[1];
          }
        }

        wallObject[0] = null;
      }

      if (null != tmp5) {
        Destroy(tmp5);
        wallObject[0] = objectFactory.CreateRoomWall(0, wall[0], myTransform.position);
        wallObject[0].transform.parent = myTransform.root.Find("Main");

        var renderers = wallObject[0].GetComponentsInChildren<Renderer>();

        foreach (var r in renderers) {
          if (r.name.StartsWith("wall_")) {
            r.material = fxFactory.RoomWalls[1];
          }
        }
      }

      if (null != tmp6) {
        Destroy(tmp6);
        wallObject[1] = objectFactory.CreateRoomWall(1, wall[1], myTransform.position);
        wallObject[1].transform.parent = myTransform.root.Find("Main");

        var renderers = wallObject[1].GetComponentsInChildren<Renderer>();

        foreach (var r in renderers) {
          if (r.name.StartsWith("wall_")) {
            r.material = fxFactory.RoomWalls[1];
          }
        }
      }

      if (null != tmp7) {
        Destroy(tmp7);
        wallObject[2] = objectFactory.CreateRoomWall(2, wall[2], myTransform.position);
        wallObject[2].transform.parent = myTransform.root.Find("Main");

        var renderers = wallObject[2].GetComponentsInChildren<Renderer>();

        foreach (var r in renderers) {
          if (r.name.StartsWith("wall_")) {
            r.material = fxFactory.RoomWalls[1];
          }
        }
      }
    }

    // Sets every wall_hot renderer, rebuilt or not, to blend 1.0. That puts them inside the 0-to-2
    // range that RoomWallColorChange steps through.
    foreach (var obj in wallObject) {
      if (null != obj) {
        var renderers = obj.GetComponentsInChildren<Renderer>();

        foreach (var r in renderers) {
          if (r.name.StartsWith("wall_hot")) {
            r.material.SetFloat("_blend", 1.0f);
          }
        }
      }
    }
  }

  /// <summary>
  /// iTween oncomplete callback from RotateStep's spin.
  /// </summary>
  public void EndRotate() {
    if (onFocus) {
      var gc  = GameContext.GetInstance;
      var ann = gc.stage.mainCharacter;
      iTween.Resume(ann.gameObject);
    }
  }

  ///<summary>
  /// checkMove가 true이면 이동 가능 여부와 캐릭터 상태를 먼저 검사한다.
  /// 이동을 시작하면 true를 반환하고, 이동할 수 없으면 false를 반환한다.
  ///</summary>
  public bool MoveRoomEvent(RoomMoveDirection direction, bool checkMove = false) {
    // Moves are refused while the wooden doll's opening animation runs, whatever checkMove says.
    var gc = GameContext.GetInstance;

    if (null != gc.stage.marionette &&
        null != gc.stage.marionette.GetComponent<WodenDoll>()) {

      var doll = gc.stage.marionette.GetComponent<WodenDoll>();

      if(doll.DollInitialAnimation) {
        return false;
      }
    }

    // With checkMove false, neither the grid nor the character state is checked. The caller must
    // make sure the target cell is inside the grid and empty, because MoveRoom writes to it
    // directly.
    if (checkMove) {
      if (!CheckAvailableMove(direction)) {
        return false;
      }

      // Only these four character states allow a player-started move.
      if (CharacterState.Plane != gc.stage.mainCharacter.State &&
          CharacterState.Browse != gc.stage.mainCharacter.State &&
          CharacterState.Move != gc.stage.mainCharacter.State &&
          CharacterState.FeelAha != gc.stage.mainCharacter.State) {
        return false;
      }
    }

    // isMove is set now and stays true through PreMove and the slide; EndMove clears it.
    isMove = true;
    StartCoroutine(PreMove(direction));
    return true;
  }

  ///<summary>
  /// 객체에 의한 룸 이동.
  ///</summary>
  public bool MoveRoomObject(RoomMoveDirection direction,
                         MoveType operatedObject = MoveType.NORMAL) {
    // Do Not Move Because Chain Lock
    if (null != chainLock) {
      return false;
    }

    // Object-driven moves skip the doll and character-state checks and PreMove's character
    // adjustment, going straight to MoveRoom.
    if (!CheckAvailableMove(direction)) {
      return false;
    }

    MoveRoom(direction, operatedObject);
    return true;
  }

  /// <summary>
  /// Returns true when the neighbour cell in that direction is inside the grid and empty. The edge
  /// test comes first so the array index never leaves the grid. An unknown direction returns true.
  /// </summary>
  private bool CheckAvailableMove(RoomMoveDirection direction) {
    var gc = GameContext.GetInstance;

    // 1. Check Wall : No Wall
    switch (direction) {
      case RoomMoveDirection.LEFT:

        if (0 == positionX || 0 != gc.stage.rooms[positionX - 1, positionY]) {
          return false;
        }

        break;
      case RoomMoveDirection.RIGHT:

        if (gc.stage.Width - 1 == positionX ||
            0 != gc.stage.rooms[positionX + 1, positionY]) {
          return false;
        }

        break;
      case RoomMoveDirection.UP:

        if (gc.stage.Height - 1 == positionY ||
            0 != gc.stage.rooms[positionX, positionY + 1]) {
          return false;
        }

        break;
      case RoomMoveDirection.DOWN:

        if (0 == positionY || 0 != gc.stage.rooms[positionX, positionY - 1]) {
          return false;
        }

        break;
      default:
        break;
    }

    return true;
  }

  /// <summary>
  /// 방을 direction 방향으로 한 칸 이동시킨다.
  /// </summary>
  /// <param name="direction">이동 방향</param>
  /// <param name="operatedObject">이동을 일으킨 객체 종류</param>
  private bool MoveRoom(RoomMoveDirection direction, MoveType operatedObject = MoveType.NORMAL) {
    // The grid is updated before the tween starts, so other rooms see the destination as taken
    // immediately. Room 5 at (1, 2) moving UP clears rooms[1, 2] and writes 5 into rooms[1, 3].
    var gc = GameContext.GetInstance;

    // 2. 이동
    gc.stage.rooms[positionX, positionY] = 0;
    moveDirection = direction;

    switch (direction) {
      case RoomMoveDirection.LEFT:
        positionX = positionX - 1;
        break;
      case RoomMoveDirection.RIGHT:
        positionX = positionX + 1;
        break;
      case RoomMoveDirection.UP:
        positionY = positionY + 1;
        break;
      case RoomMoveDirection.DOWN:
        positionY = positionY - 1;
        break;
      default:
        break;
    }
	
    gc.stage.rooms[positionX, positionY] = _id;

    gc.playLog.MoveRoom();

    gc.EventOnOff = true;
    isMove        = true;

    var ann = gc.stage.mainCharacter;
    // Any slide uses up the remote-control item.
    ann.RemoteGear = false;

    var targetPosition = gc.stage.startPosition +
                         new Vector3(positionX * ROOMWIDTH, positionY * ROOMHEIGHT, 0);

    // Default easing is easeOutExpo; only MAGNET moves switch to easeInOutCirc.
    var easeType = iTween.EaseType.easeOutExpo;
    switch (operatedObject) {
      case MoveType.NORMAL:
        gc.Audio.PlaySound("snd_ROOM_move");
        break;
      case MoveType.MAGNET:
        easeType = iTween.EaseType.easeInOutCirc;
        gc.Audio.PlaySound("snd_ROOM_move_magnet");
        break;
      case MoveType.MIRROR:
      case MoveType.REMOTECONTROL:
      default:
        gc.Audio.PlaySound("snd_ROOM_move");
        break;
    }

    // One-second slide. StartMove and EndMove receive the direction's enum name, such as "RIGHT",
    // which EndMove matches in its switch.
    iTween.MoveTo(gameObject,
      iTween.Hash("position", targetPosition, "time", 1.0f, "easeType", easeType.ToString(),
        "onstart", "StartMove", "onstartparams", moveDirection.ToString(), "oncomplete",
        "EndMove", "oncompleteparams", moveDirection.ToString()));

    return true;
  }

  /// <summary>
  /// Feedback for a blocked move. A locked room plays a per-direction lock animation, with LEFT
  /// using "lock_s_R" and RIGHT using "lock_s_L", then queues idle_loop. The shake plays either
  /// way.
  /// </summary>
  public void Vibrate(RoomMoveDirection movDir) {
    // 보호방이라면 보호장치 애니메이션 작동
    if (null != chainLock) {
      var lockAnimation =
        chainLock.GetComponentInChildren<Animation>();

      if (null == lockAnimation) {
        return;
      }

      switch (movDir) {
        case RoomMoveDirection.LEFT:
          lockAnimation.Rewind("lock_s_R");
          lockAnimation.CrossFade("lock_s_R");
          lockAnimation.CrossFadeQueued("idle_loop");
          break;
        case RoomMoveDirection.RIGHT:
          lockAnimation.Rewind("lock_s_L");
          lockAnimation.CrossFade("lock_s_L");
          lockAnimation.CrossFadeQueued("idle_loop");
          break;
        case RoomMoveDirection.UP:
          lockAnimation.Rewind("lock_s_up");
          lockAnimation.CrossFade("lock_s_up");
          lockAnimation.CrossFadeQueued("idle_loop");
          break;
        case RoomMoveDirection.DOWN:
          lockAnimation.Rewind("lock_s_down");
          lockAnimation.CrossFade("lock_s_down");
          lockAnimation.CrossFadeQueued("idle_loop");
          break;
      }
    }

    // 진동효과 추가
    iTween.ShakeRotation(gameObject, iTween.Hash("x", 10f, "y", 10f, "time", 0.3f));
  }

  /// <summary>
  /// The manager is told first, then the flag and the mirror halo are turned on.
  /// </summary>
  public void FocusThisRoom() {
    RoomManager.GetInstance.SetfocusRoom(this);
    onFocus = true;

    if (null != myMirror) {
      myMirror.TurnHaloEffect(true);
    }
  }

  public void OffFocus() {
    onFocus = false;

    if (null != myMirror) {
      myMirror.TurnHaloEffect(false);
    }
  }

  // 실금 1회 시 파괴(범용)/////////////////////////////////
  public bool BeDamagedWall(int wallDir) {
    // Only a Crack wall that still has its object breaks, and one hit is enough. The effect index
    // is 9 + wallDir, 9 to 12 for up to left, placed at the prefab's own position relative to the
    // room.
    if (RoomWallType.Crack == wall[wallDir] && null != wallObject[wallDir]) {
      Destroy(wallObject[wallDir]);
      wallObject[wallDir] = null;

      Instantiate(fxFactory.RoomEffects[9 + wallDir],
        myTransform.position + fxFactory.RoomEffects[9 + wallDir].transform.position,
        Quaternion.identity);
      GameContext.GetInstance.playLog.DestoryWall();
      // The side becomes None, which PreMove treats as having no wall.
      wall[wallDir] = RoomWallType.None;
      return true;
    }

    return false;
  }

  /// <summary>
  /// Finds the wall by object reference; returns false if the object is not one of this room's four
  /// walls.
  /// </summary>
  public bool DestroyWall(GameObject wallObj) {
    for (var i = 0; i < 4; i++) {
      if (wallObject[i] == wallObj) {
        // Up and down walls (0, 2) use effect 14; left and right walls use effect 15.
        if (0 == i || 2 == i) {
          Instantiate(fxFactory.RoomEffects[14],
            wallObject[i].transform.position + fxFactory.RoomEffects[14].transform.position,
            Quaternion.identity);
        } else {
          Instantiate(fxFactory.RoomEffects[15],
            wallObject[i].transform.position + fxFactory.RoomEffects[14].transform.position,
            Quaternion.identity);
        }

        Destroy(wallObject[i]);
        wallObject[i] = null;
        wall[i]       = RoomWallType.None;

        return true;
      }
    }

    return false;
  }

  ///<summary>
  /// 게임에 있어서 폭탄과 인형 모두 방이 날아갈때 피해를 볼수 있도록한다.
  ///</summary>
  public void BeDamagedUnit() {
    // Uses a radius of 8.5, half of ROOMWIDTH, around the room centre, with the layer turned into
    // a bitmask. The character is checked first, so if both are inside only the character
    // explodes.
    if (Physics.CheckSphere(myTransform.position, 8.5f, 1 << LayerMask.NameToLayer("character"))) {
      var gc  = GameContext.GetInstance;
      var chr = gc.stage.mainCharacter;
      chr.Explosion();
    } else if (Physics.CheckSphere(myTransform.position, 8.5f,
      1 << LayerMask.NameToLayer("wodenDoll"))) {
      var gc = GameContext.GetInstance;
      gc.stage.marionette.GetComponent<WodenDoll>().DollDead();
    }
  }

  public void OccurMagneticField() {
    var gc = GameContext.GetInstance;
    gc.stage.SetEvent(2);
  }

  /// <summary>
  /// Returns null when the room has no object of that type.
  /// </summary>
  public GameObject GetRoomObject(RoomObject.ObjectType findObectType) {
    GameObject objectValue = null;
    roomObjects.TryGetValue(findObectType, out objectValue);

    return objectValue;
  }

  /// <summary>
  /// Copies the tracked objects into a new array in dictionary enumeration order.
  /// </summary>
  public GameObject[] GetRoomObjects() {
    var roomObjectList = new GameObject[roomObjects.Count];

    var i = 0;

    foreach (var keyvalue in roomObjects) {
      roomObjectList[i++] = keyvalue.Value;
    }

    return roomObjectList;
  }

  /// <summary>
  /// Removes only the bookkeeping entry; the GameObject itself is not destroyed here.
  /// </summary>
  public void RemoveRoomObject(RoomObject.ObjectType objType) {
    roomObjects.Remove(objType);
  }

  /// <summary>
  /// Hiding pushes the doll parts and room objects +60 along z and showing pulls them -60, while
  /// walls and the lock are toggled with SetActive. Calls must alternate: two hides in a row shift
  /// objects 120.
  /// </summary>
  public void WallAndObjectHidden(bool isView) {
    helpView = isView;
    Vector3 amount;

    if (helpView) {
      amount = new Vector3(0, 0, -60);
    } else {
      amount = new Vector3(0, 0, 60);
    }

    var gc = GameContext.GetInstance;

    if (null != gc.stage.dollBody) {
      gc.stage.dollBody.transform.localPosition += amount;
    }

    var children = GetComponentsInChildren<WodenDollParts>();

    foreach (var child in children) {
      child.transform.localPosition += amount;
    }

    foreach (var t in wallObject) {
      if (null != t) {
        t.SetActive(helpView);
      }
    }

    var objs = roomObjects.Values;

    foreach (var obj in objs) {
      if (null != obj) {
        obj.transform.localPosition += amount;
      }
    }

    if (null != chainLock) {
      chainLock.SetActive(helpView);
    }
  }

  /// <summary>
  /// The phone is placed iapPhoneX along x and linked to this room but not added to roomObjects;
  /// the method always returns true.
  /// </summary>
  public bool SetIAPPhone() {
    var cellphonePosition = myTransform.position + new Vector3(iapPhoneX, 0, 0);
    var instanceObject = objectFactory.CreateCellPhone(cellphonePosition);
    var cellphone      = instanceObject.GetComponent<CellPhone>();
    cellphone.SetRoom(this);

    return true;
  }

  #endregion

  #region private method

  /// <summary>
  /// Arrows show only on the focused room while helpView is on and the game has started; every
  /// other case hides them all.
  /// </summary>
  private void SetActiveArrow() {
    if (onFocus && helpView) {
      var gc = GameContext.GetInstance;

      if (!gc.isGameStart) {
        return;
      }

      var ann = gc.stage.mainCharacter;

      // Arrows are hidden during a stage event, while paused, or unless the character is in Plane,
      // Browse, Stop or LadderMiss, and the character's idle time is reset in that case.
      if (gc.stage.GetEvent() || gc.IsPause ||
          (CharacterState.Plane != ann.State &&
           CharacterState.Browse != ann.State &&
           CharacterState.Stop != ann.State &&
           CharacterState.LadderMiss != ann.State)) {
        roomArrow.ArrowMoveOnOff(false, false, false, false);
        roomArrow.ArrowRotateOnOff(false);
        ann.ResetIdleTime();
        return;
      }

      // Same neighbour test as the RemoteGear branch of Update, in up, right, down, left order.
      bool[] isMoveable = new bool[4];

      // 다른 방들 있는지 검사
      if (gc.stage.Height - 1 == positionY ||
          0 != gc.stage.rooms[positionX, positionY + 1]) {
        isMoveable[0] = false;
      } else {
        isMoveable[0] = true;
      }

      if (gc.stage.Width - 1 == positionX ||
          0 != gc.stage.rooms[positionX + 1, positionY]) {
        isMoveable[1] = false;
      } else {
        isMoveable[1] = true;
      }

      if (0 == positionY ||
          0 != gc.stage.rooms[positionX, positionY - 1]) {
        isMoveable[2] = false;
      } else {
        isMoveable[2] = true;
      }

      if (0 == positionX ||
          0 != gc.stage.rooms[positionX - 1, positionY]) {
        isMoveable[3] = false;
      } else {
        isMoveable[3] = true;
      }

      roomArrow.ArrowMoveOnOff(isMoveable[0], isMoveable[1], isMoveable[2], isMoveable[3]);

      // 회전 화살표 활성 조건 : PossibleRotation상태에 문이 없을때만....
      Door doorObj  = null;
      Door doorObj2 = null;

      // Only the down (2) and left (3) wall objects are checked for a Door; a door there blocks
      // the rotate arrow.
      if (null != wallObject[2]) {
        doorObj = wallObject[2].GetComponent<Door>();
      }

      if (null != wallObject[3]) {
        doorObj2 = wallObject[3].GetComponent<Door>();
      }

      if (isPossibleRotation && (null == doorObj && null == doorObj2)) {
        roomArrow.ArrowRotateOnOff(true);
      } else {
        roomArrow.ArrowRotateOnOff(false);
      }
    } else {
      // 포커싱이 되지 않았을 때는 모든 화살표를 종료시킨다.
      roomArrow.ArrowMoveOnOff(false, false, false, false);
      roomArrow.ArrowRotateOnOff(false);
    }
  }

  ///<summary>
  /// 회전 시작(회전시작 문장보다 먼저 호출되어 리턴하지 않고
  /// 그냥 끝까지 코루틴 실행
  ///</summary>
  private IEnumerator Rotate(int rotateDir) {
    // A focused room first recentres the character if it stands 3.7 or more units from the centre
    // along x. It then waits until the character leaves the Move state, plus 0.2 s. A character 5
    // units to the right gives index 3 and triggers the walk.
    var gc = GameContext.GetInstance;

    if (onFocus) {
      isRotate = true;
      var ann = gc.stage.mainCharacter;

      var adjustDistance   = 3.7f;
      var characterDistance = ann.transform.position.x - myTransform.position.x;
      var checkWallIndex   = -1;

      if (characterDistance >= adjustDistance) {
        checkWallIndex = 3;
      } else if (characterDistance <= -adjustDistance) {
        checkWallIndex = 1;
      }

      if (-1 != checkWallIndex) {
        ann.TranslocatePosition(myTransform.position.x);

        while (CharacterState.Move == ann.State) {
          yield return 0;
        }

        yield return new WaitForSeconds(0.2f);
      }
    }

    // A Compass child rotates rooms through the compass. Otherwise the character's compass item
    // rotates only this room, and with neither nothing turns.
    var compass = GetComponentInChildren<Compass>();

    if (null != compass) {
      compass.RotateCompassRooms(rotateDir);
    } else if (gc.stage.mainCharacter.iapCompass) {
      RotateRoom(rotateDir, true);
    }


    yield return 0;
  }

  /// <summary>
  /// Runs each frame from LateUpdate, stepping _blend on every renderer whose name starts with
  /// "wall". State 1 swaps in RoomWalls[1] and adds 0.08 per frame until a value of 2 or more is
  /// read, about 26 frames from 0. State -1 subtracts until a value of 0 or less is read, then
  /// restores RoomWalls[0] and sets AnnRotateRoom.
  /// </summary>
  private void RoomWallColorChange(int state) {
    foreach (var wall in wallObject) {
      if (null != wall) {
        var renderers = wall.GetComponentsInChildren<Renderer>();

        foreach (var r in renderers) {
          if (r.name.StartsWith("wall")) {
            var blendValue = 0.0f;

            switch (state) {
              case 1:
                // The material swap is skipped when the renderer's material name already starts
                // with wall_hot.
                if (!r.material.name.StartsWith("wall_hot")) {
                  r.material = fxFactory.RoomWalls[1];
                }

                blendValue = r.material.GetFloat("_blend");
                r.material.SetFloat("_blend", blendValue + 0.08f);

                if (blendValue >= 2.0f) {
                  isWallColorChange = false;
                }

                break;
              case -1:
                blendValue = r.material.GetFloat("_blend");
                r.material.SetFloat("_blend", blendValue - 0.08f);

                if (blendValue <= 0.0f) {
                  isWallColorChange = false;
                  r.material        = fxFactory.RoomWalls[0];
                  GameContext.GetInstance.AnnRotateRoom = true;
                }

                break;
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Lifts the room 12 along z over 0.7 s and starts the blend up. It then spins "Main" by
  /// -rotateDir * 720 degrees in 1 s, lowers the room after 1.1 s and starts the blend down after
  /// another 1.1 s. The two full turns end in the same pose, so StartRotate's rebuild at spin start
  /// is what shifts the walls a quarter turn.
  /// </summary>
  private IEnumerator RotateStep(int rotateDir, bool myRoom) {
    isRotate = true;

    var rotateTrans = myTransform.root.Find("Main");
    var ann         = GameContext.GetInstance.stage.mainCharacter;

    // When myRoom is set, the character is parented to the room for the lift and lowering phases
    // and unparented during the spin.
    if (myRoom) {
      ann.transform.parent = myTransform;
    }

    iTween.MoveTo(gameObject,
      iTween.Hash("z", myTransform.position.z - 12, "time", 0.7f));
    iTween.RotateTo(ann.gameObject, Vector3.zero, 0.5f);

    var gc = GameContext.GetInstance;
    gc.Audio.PlaySound("snd_ROOM_move");

    isWallColorChange = true;
    wallColorState    = 1;

    yield return new WaitForSeconds(0.7f);

    if (myRoom) {
      ann.transform.parent = null;
    }

    // rotateDir 1 gives a target of -720 degrees and -1 gives +720.
    var rotateDegree = -rotateDir * 360 * 2.0f;
    iTween.RotateTo(rotateTrans.gameObject, iTween.Hash("z", rotateDegree, "time", 1.0f,
      "onstart", "StartRotate", "onstarttarget", gameObject, "onstartparams",
      rotateDir.ToString(),
      "oncomplete", "EndRotate", "oncompletetarget", gameObject, "oncompleteparams", "0",
      "easeType", iTween.EaseType.easeOutCirc));

    gc.Audio.PlaySound("snd_ROOM_rotate");

    GameObject keyObject = null;

    if (roomObjects.TryGetValue(RoomObject.ObjectType.Key, out keyObject)) {
      keyObject.GetComponent<Key>().SetKeyGlow();
    }

    // Waits 1.1 s, just past the 1 s spin, before lowering the room back.
    yield return new WaitForSeconds(1.1f);

    iTween.MoveTo(gameObject,
      iTween.Hash("z", myTransform.position.z + 12, "time", 1.0f));

    if (myRoom) {
      ann.transform.parent = myTransform;
    }

    gc.Audio.PlaySound("snd_ROOM_move");

    yield return new WaitForSeconds(1.1f);

    if (myRoom) {
      ann.transform.parent = null;
    }

    // isRotate clears and the blend runs back down; the arrival sound and the effect mark the end
    // of the rotation.
    isRotate          = false;
    isWallColorChange = true;
    wallColorState    = -1;

    gc.Audio.PlaySound("snd_ROOM_arrive");

    Instantiate(fxFactory.RoomEffects[8], myTransform.position, Quaternion.identity);

    yield return 0;
  }

  /// <summary>
  /// Before a player move, a character 3.7 or more units off centre walks back to the centre. The
  /// exception is a RIGHT move with the character on the left, or a LEFT move with the character on
  /// the right, against a solid trailing wall; then isAdjust skips the walk. UP and DOWN moves
  /// always recentre.
  /// </summary>
  private IEnumerator PreMove(RoomMoveDirection direction) {
    var gc  = GameContext.GetInstance;
    var ann = gc.stage.mainCharacter;
    gc.stage.mainCharacter.transform.parent = myTransform.root;

    /**
     * 이곳에서 로그의 MoveRoom()을 바로 호출할 수 없다.
     * 이유는 무브룸 동작이 캔슬될 수도 있기 때문이다.
     **/
    var adjustDistance = 3.7f;
    var characterDistance = ann.transform.position.x - myTransform.position.x;
    var isAdjust = false;

    // Moving RIGHT with the character at -5 and a Door on the left wall sets isAdjust, so the
    // inertia animation plays in place.
    if (Mathf.Abs(characterDistance) >= adjustDistance) {
      if (RoomMoveDirection.RIGHT == direction) {
        if (ann.transform.position.x < myTransform.position.x) {
          if (RoomWallType.Collapse != wall[3] && RoomWallType.None != wall[3]) {
            isAdjust = true;
          }
        }
      } else if (RoomMoveDirection.LEFT == direction) {
        if (ann.transform.position.x > myTransform.position.x) {
            if(RoomWallType.Collapse != wall[1] && RoomWallType.None != wall[1]) {
          isAdjust = true;
            }
        }
      }

      // The slide starts only after the walk ends and a further 0.2 s pass.
      if (!isAdjust) {
        ann.TranslocatePosition(myTransform.position.x);
        while (CharacterState.Move == ann.State) {
          yield return 0;
        }
        yield return new WaitForSeconds(0.2f);
      }
    }

    // 무빙직전에 애니메이션이 변경되어야 해서 바로 수행이 된다.
    ann.PlayAnimationInertia(direction.ToString(), isAdjust);

    // 85% 내성애니메이션 재생도중 방이 동작하지 않도록 문제를 변경합니다.
    // 방이 먼저 동작하고 내성 애니메이션 재생.
    MoveRoom(direction, MoveType.NORMAL);

    yield return 0;
  }

  /// <summary>
  /// A doll within 7 units of the room centre is parented to the room root for the slide.
  /// </summary>
  private void StartMove(string arg) {
    var gc = GameContext.GetInstance;

    if (Physics.CheckSphere(myTransform.position, 7f, 1 << LayerMask.NameToLayer("wodenDoll"))) {
      gc.stage.marionette.transform.parent = myTransform.root;
    }
  }

  /// <summary>
  /// iTween oncomplete callback from MoveRoom. It clears isMove, then plays the arrival sound, an
  /// edge effect on the leading side and a camera shake along the move axis.
  /// </summary>
  private void EndMove(string arg) {
    isMove = false;

    var gc = GameContext.GetInstance;
    gc.Audio.PlaySound("snd_ROOM_arrive");

    var myEffect = new POINT(0, 0);

    switch (arg) {
      case "RIGHT":
        Instantiate(fxFactory.RoomEffects[0],
          new Vector3(myTransform.position.x + ROOMWIDTH / 2, myTransform.position.y,
            myTransform.position.z - 10), Quaternion.identity);
        iTween.ShakePosition(Camera.main.transform.gameObject,
          iTween.Hash("x", 1.5f, "time", 0.3f));
        myEffect.x = -1;
        break;
      case "LEFT":
        Instantiate(fxFactory.RoomEffects[1],
          new Vector3(myTransform.position.x - ROOMWIDTH / 2, myTransform.position.y,
            myTransform.position.z - 10), Quaternion.identity);
        iTween.ShakePosition(Camera.main.transform.gameObject,
          iTween.Hash("x", 1.5f, "time", 0.3f));
        myEffect.x = 1;
        break;
      case "UP":
        Instantiate(fxFactory.RoomEffects[2],
          new Vector3(myTransform.position.x, myTransform.position.y + ROOMHEIGHT / 2,
            myTransform.position.z - 10), Quaternion.identity);
        iTween.ShakePosition(Camera.main.transform.gameObject,
          iTween.Hash("y", 1.5f, "time", 0.3f));
        myEffect.y = -1;
        break;
      case "DOWN":
        Instantiate(fxFactory.RoomEffects[3],
          new Vector3(myTransform.position.x, myTransform.position.y - ROOMHEIGHT / 2,
            myTransform.position.z - 10), Quaternion.identity);
        iTween.ShakePosition(Camera.main.transform.gameObject,
          iTween.Hash("y", 1.5f, "time", 0.3f));
        myEffect.y = 1;
        break;
    }

    // On a focused room, the linked mirror room moves in the same direction and the character is
    // released from its parent.
    if (onFocus) {
      if (null != myMirror) {
        myMirror.MoveLinkMirrorRoom(moveDirection);
      }

      gc.stage.mainCharacter.transform.parent = null;
    }

    // The doll is released if it is still within 7 units, then CheckRoomFit updates the goal state
    // and may trigger the all-fit pass.
    if (Physics.CheckSphere(myTransform.position, 7f, 1 << LayerMask.NameToLayer("wodenDoll"))) {
      gc.stage.marionette.transform.parent = null;
    }

    CheckRoomFit();
  }

  #endregion
}
