/*
 * Runs an in-game stage editor: a grid of up to 6 by 4 room objects, menus for map type, theme and
 * stage, and a window of score targets, all drawn with immediate-mode GUI in OnGUI. The createRoom
 * array is the shared state, indexed [x, y], with width and height marking the active area and
 * each room's id computed as width * y + x + 1. Awake and Start pick the theme and stage and call
 * Load, which rebuilds the grid from a MapTemplate, and Save copies the grid and text fields back
 * into it. Any size change destroys every room.
 */
using UnityEngine;

public class MapTool : MonoBehaviour {
	public GameObject objRoom;
	public RoomTool editRoom;
	/// <summary>
	/// Pixel size of one grid-cell button, x wide and y tall; Update rescales it when the screen
	/// size changes.
	/// </summary>
	POINT uiRoom = new POINT(170, 190);
	float uiRoomScale = 1f;
	/// <summary>
	/// Room objects by grid column and row; its dimensions equal maxWidth by maxHeight, which the
	/// clearing loops rely on.
	/// </summary>
	GameObject[,] createRoom = new GameObject[6, 4];

	public int width = 1;
	public int height = 1;
	readonly int maxWidth = 6;
	readonly int maxHeight = 4;
	Vector2 standardRoomUIPosition = Vector2.zero;
	public RoomInfo viewEditRoom;

	public GameObject BackGroundObj;

	public MapBG BackGroundImage;
	public SelectMapBG selectImage;
	public MapTemplate mapTemplate;

	/// <summary>
	/// Per-map placement counters, all cleared by ResetLimitedObjectCount whenever the map size is
	/// applied to the walls.
	/// </summary>
	public int setSubwayCount;
	public int[] setPhoneCount = new int[3];
	public int[] setMirrorCount = new int[3];
	public int[] setClosetType = new int[3];
	public bool[,] setVentilatorType = new bool[3, 3];

	/// <summary>
	/// Both start at 0, so the first Update always treats the screen as resized and lays out the
	/// GUI.
	/// </summary>
	private int screenHeight;
	private int screenWidth;

	private ObjectFactory _objectFactory;
	/// <summary>
	/// Looks up the scene object named ObjectFactory on first use and caches its component; if that
	/// object is absent the result stays null and the search repeats on the next access.
	/// </summary>
	private ObjectFactory objectFactory { get { if(_objectFactory == null) { GameObject objectFactoryGO = GameObject.Find("ObjectFactory"); if(objectFactoryGO != null) { _objectFactory = objectFactoryGO.GetComponent<ObjectFactory>(); } } return _objectFactory; } }

	/// <summary>
	/// Zero-based map type chosen in the top grid; being static it keeps its value across scene
	/// loads, and it appears as type + 1 in file names and in Save.
	/// </summary>
	public static int editMapTypeIndex = 0;
	string bubTestMsg = "Bubble Off";

	/// <summary>
	/// Spawns a room into an empty cell and makes it the edited room; returns null if the cell is
	/// taken. The base position shifts by half a room per extra column and row, so width 3 moves it
	/// one ROOMWIDTH left. The id is row-major and 1-based: with width 3, cell (2, 1) gets 3 * 1 +
	/// 2 + 1 = 6.
	/// </summary>
	public RoomTool CreateRoom(int x, int y) {
		if(createRoom[x, y] != null) {
			return null;
		}

		Vector3 position = objRoom.transform.position + new Vector3(-Room.ROOMWIDTH / 2f * (width - 1), -Room.ROOMHEIGHT / 2f * (height - 1));
		createRoom[x, y] = Instantiate(objRoom, position, Quaternion.identity) as GameObject;
		editRoom = createRoom[x, y].GetComponent<RoomTool>();
		editRoom.SetStartPosition(x, y, width * y + x + 1);
		editRoom.InitTextureOffset(selectImage.GetPointX(), selectImage.GetPointY());

		return editRoom;
	}

	/// <summary>
	/// Moves the edited room to cell (x, y), swapping with any room already there; returns false
	/// only when no room is selected, so callers must set editRoom first. Both rooms get new grid
	/// coordinates and ids from SetStartPosition, and editRoom ends on the moved room.
	/// </summary>
	public bool MoveRoom(int x, int y) {
		if(editRoom == null){
			return false;
		}
		POINT startPoint = editRoom.GetStartPoinstion();

		GameObject now = createRoom[startPoint.x, startPoint.y];
		GameObject target = createRoom[x, y];
		Vector3 position = new Vector3(-Room.ROOMWIDTH / 2f * (width - 1), -Room.ROOMHEIGHT / 2f * (height - 1), 0f);
		// Swap case: the occupant takes the vacated cell and its id before the moved room is
		// assigned, so neither cell is left empty.
		if(target != null) {
			createRoom[startPoint.x, startPoint.y] = target;
			createRoom[x, y] = now;
			target.transform.position = position;
			editRoom = target.GetComponent<RoomTool>();
			editRoom.SetStartPosition(startPoint.x, startPoint.y, width * startPoint.y + startPoint.x + 1);
			now.transform.position = position;
			editRoom = now.GetComponent<RoomTool>();
			editRoom.SetStartPosition(x, y, width * y + x + 1);
		} else {
			createRoom[startPoint.x, startPoint.y] = null;
			createRoom[x, y] = now;
			now.transform.position = position;
			editRoom = now.GetComponent<RoomTool>();
			editRoom.SetStartPosition(x, y, width * y + x + 1);
		}
		return true;
	}

	/// <summary>
	/// Only cells inside the current width and height are collected, column by column, so the order
	/// is (0,0), (0,1) and so on rather than by room id.
	/// </summary>
	public GameObject[] GetCreateRooms() {
		System.Collections.Generic.List<GameObject> rooms = new System.Collections.Generic.List<GameObject>();
		for(int i = 0; i < width; ++i) {
			for(int j = 0; j < height; ++j) {
				if(createRoom[i, j] != null) {
					rooms.Add(createRoom[i, j]);
				}
			}
		}
		GameObject[] gameObjectArray = new GameObject[rooms.Count];
		rooms.CopyTo(gameObjectArray);
		return gameObjectArray;
	}

	/// <summary>
	/// A non-zero ThemeLevel holds the 1-based theme and stage written by the MapTest button, so
	/// returning from the test scene reopens the same stage.
	/// </summary>
	void Awake() {
		BackGroundImage.gameObject.SetActive(false);
		GameContext gameContext = GameContext.GetInstance;
		if(gameContext.ThemeLevel != 0) {
			themeNumber = gameContext.ThemeLevel - 1;
			stageNumber = gameContext.stageLevel - 1;
		}
		SetUISelectThemeListName();
	}

	/// <summary>
	/// The initial local positions of the top and left walls become the base offsets that SetBGSize
	/// adds half-room steps to; they must be read before Load first moves the walls.
	/// </summary>
	void Start() {
		mapSizeText = GetComponent<GUIText>();
		Transform fBGWalls = BackGroundObj.transform.Find("BGWalls");
		Transform bgWall = fBGWalls.Find("BGWall_U");
		bgSideY = bgWall.localPosition.y;
		bgWall = fBGWalls.Find("BGWall_L");
		bgSideX = bgWall.localPosition.z;
		BackGroundImage.SetTheme(1);

		mapTemplate = new MapTemplate();
		Load();
	}

	/// <summary>
	/// On a resolution change, cell height becomes Screen.height / 4.7 and cell width scales by the
	/// same ratio: from 170 x 190, a 1080-pixel screen gives y = 229, ratio 229 / 190 and x = 204.
	/// Each rescale is relative to the previous values, so truncation carries over between changes.
	/// </summary>
	void Update() {
		if(Screen.height != screenHeight || Screen.width != screenWidth) {
			screenHeight = Screen.height;
			screenWidth = Screen.width;
			mapSizeText.pixelOffset = new Vector2(Screen.width * 0.5f, Screen.height * 0.05f);

			int tmpUIy = uiRoom.y;
			uiRoom.y = (int)(Screen.height / 4.7f);
			uiRoomScale = (float)uiRoom.y / (float)tmpUIy;
			uiRoom.x = (int)(uiRoomScale * uiRoom.x);
		}
	}

	/// <summary>
	/// Menus and the score window draw every pass; the size buttons and empty-cell buttons are
	/// hidden while the background picker is open, and the cell buttons also while viewEditRoom is
	/// editing a room.
	/// </summary>
	void OnGUI() {
		Event currnetEvent = Event.current;
		UIMain(currnetEvent);

		if(isSetBackGroundImage == false) {
			UIMapSize();
			if(!viewEditRoom.IsEditing) {
				UIStageRoom();
			}
		}

		MapInfo();
	}

	/// <summary>
	/// Labels the 25 stage buttons 01 to 25, adding (O) or (X) by whether CFileManager reports the
	/// matching file under map; theme index 0, stage index 2 and type index 0 check
	/// theme1stage03_1.map. Labels from index 20 on also get a B suffix.
	/// </summary>
	void SetUISelectThemeListName() {
		string localTheme = "theme" + (themeNumber + 1).ToString();
		string addCategory = null;
		addCategory = "_" + (editMapTypeIndex + 1).ToString();
		for(int i = 0; i < stageString.Length; ++i) {
			stageString[i] = (i + 1).ToString("00");
			if(CFileManager.IsExistFile("map", localTheme + "stage" + stageString[i] + addCategory + ".map")) {
				stageString[i] += "(O)";
			} else {
				stageString[i] += "(X)";
			}
			if(i > 19) {
				stageString[i] += "B";
			}
		}
	}

	/// <summary>
	/// Draws the top menus and acts on them; theme, stage and map-type changes each reload the
	/// stage, which replaces every room currently in the grid.
	/// </summary>
	void UIMain(Event e) {
		int menuType = editMapTypeIndex;
		string[] maptype = new string[4] { "1", "2", "3", "4" };
		editMapTypeIndex = GUI.SelectionGrid(new Rect(10, 20, 125, 20), editMapTypeIndex, maptype, 4);
		if(menuType != editMapTypeIndex) {
			Load();
			SetUISelectThemeListName();
		}

		GUI.BeginGroup(themaGroupRect);
		// The event type is read before the grid draws, because a SelectionGrid that handles a
		// press marks the event Used; reading it first still sees MouseDown. A press with the
		// theme unchanged toggles the stage list.
		EventType eventType = e.GetTypeForControl(GUIUtility.GetControlID(FocusType.Passive));
		int selectThemeGridValue = GUI.SelectionGrid(themaToolbarRect, themeNumber, themaString, 4);
		GUI.EndGroup();
		if(eventType == EventType.MouseDown) {
			if(selectThemeGridValue != themeNumber) {
				stageNumber = 0;
				themeNumber = selectThemeGridValue;
				BackGroundImage.SetTheme(themeNumber + 1);
				Load();
				isEditStageListView = true;
				SetUISelectThemeListName();
			} else {
				isEditStageListView = !isEditStageListView;
			}
		}

		if(isEditStageListView == true) {
			GUI.BeginGroup(stageGroupRect);
			eventType = e.GetTypeForControl(GUIUtility.GetControlID(FocusType.Passive));
			// Five columns lay the 25 stage labels out in five rows; any press while the list is
			// open closes it, reloading only if a different stage was picked.
			int selectStageGridValue = GUI.SelectionGrid(stageRect, stageNumber, stageString, 5);
			GUI.EndGroup();
			if(eventType == EventType.MouseDown) {
				if(selectStageGridValue != stageNumber) {
					stageNumber = selectStageGridValue;
					Load();
				}
				isEditStageListView = false;
			}
		}

		// 98 is the tutorial theme set by the Tutorial button, where stageNumber 0 to 7 names the
		// tutorial and other values leave the suffix empty. Otherwise the label is theme name,
		// two-digit stage, underscore and type: theme index 1, stage index 2, type index 0 shows
		// Theme 203_1.
		if(themeNumber != 98) {
			GUI.Label(editStageNameRect, themaString[themeNumber] + (stageNumber + 1).ToString("00_") + (editMapTypeIndex + 1).ToString());
		} else {
			string tutorialNum = string.Empty;
			switch(stageNumber) {
			case 0:
				tutorialNum = "Remote";
				break;
			case 1:
				tutorialNum = "Phone";
				break;
			case 2:
				tutorialNum = "Key";
				break;
			case 3:
				tutorialNum = "Bless";
				break;
			case 4:
				tutorialNum = "Bomb";
				break;
			case 5:
				tutorialNum = "Magnet";
				break;
			case 6:
				tutorialNum = "Compass";
				break;
			case 7:
				tutorialNum = "Remover";
				break;
			}
			GUI.Label(editStageNameRect, "Tutorial_" + tutorialNum);
		}
		// Recomputed each frame so the button follows the right edge after a resize.
		saveButtonRect.x = (float)Screen.width - 100;
		if(GUI.Button(saveButtonRect, "Save")) {
			Save();
		}
		// Toggles background picking. Entering it hides the walls and rooms and sizes the picker
		// to the grid; leaving copies the chosen image id and start point into the template,
		// applies them and reshows the rooms, which reread the texture offset.
		if(GUI.Button(new Rect((float)Screen.width - 100, 50, 80, 20), "SetBG")) {
			isSetBackGroundImage = !isSetBackGroundImage;
			if(isSetBackGroundImage) {
				BackGroundImage.gameObject.SetActive(true);
				BackGroundObj.SetActive(false);
				selectImage.SetMapBGSize(width, height);
				HideRooms();
			} else {
				BackGroundImage.gameObject.SetActive(false);
				BackGroundObj.SetActive(true);
				mapTemplate.backGrooundImageID = BackGroundImage.bgID;
				mapTemplate.SetMapBG_StartPoint(selectImage.GetPoint());
				BackGroundImage.SelectBG(mapTemplate.backGrooundImageID);
				ShowRooms();
			}
		}

		// The scene switches only if the template loads; the 1-based theme and stage stored in
		// GameContext are what Awake reads on return.
		if(GUI.Button(new Rect((float)Screen.width - 100, 100, 80, 20), "MapTest")) {
			if(mapTemplate.LoadStage() == true) {
				GameContext gameContext = GameContext.GetInstance;
				gameContext.ThemeLevel = themeNumber + 1;
				gameContext.stageLevel = stageNumber + 1;
				Application.LoadLevel("MapTest");
			} else {
				print("Not Create MapData");
			}
		}
		if(GUI.Button(new Rect((float)Screen.width - 200, 50, 80, 20), bubTestMsg)) {
			// MapToolData sits on an object kept across scene loads; the flag is flipped there and
			// the button label mirrors the new value.
			MapToolData mapToolData = GameObject.Find("MapToolData").GetComponent<MapToolData>();
			bool tmpB = mapToolData.bubbleTest;
			tmpB = !tmpB;
			mapToolData.bubbleTest = tmpB;
			if(tmpB){
				bubTestMsg = "Bubble On";
			} else {
				bubTestMsg = "Bubble Off";
			}
		}
		if(GUI.Button(new Rect((float)Screen.width - 200, 100, 80, 20), "InvertMapH")) {
			InvertRoomsPositionHorizontally();
		}

		// Enters tutorial mode with theme 98 and stage 99; 99 matches no tutorial button, so the
		// first pick always loads.
		if(GUI.Button(new Rect(320, 50, 70, 20), "Tutorial")) {
			tutorialGroup = !tutorialGroup;
			themeNumber = 98;
			stageNumber = 99;
		}
		if(tutorialGroup == true) {
			GUI.BeginGroup(tutorialGroupRect);
			eventType = e.GetTypeForControl(GUIUtility.GetControlID(FocusType.Passive));
			// Selected index 8 matches no button, so the grid returns 8 unless one of the eight is
			// clicked, and the check below skips loading in that case.
			int gridValue = GUI.SelectionGrid(tutorialRect, 8, new string[8] { "Remote", "Phone", "Key", "Bless", "Bomb", "Magnet", "Compass", "Remover" }, 8);
			GUI.EndGroup();
			if(eventType == EventType.MouseDown) {
				if(gridValue != stageNumber && gridValue != 8) {
					stageNumber = gridValue;
					Load();
				}
				tutorialGroup = false;
			}
		}
	}

	/// <summary>
	/// Mirrors the map left to right using the template width. Column i pairs with width - 1 - i:
	/// width 4 gives pairs (0,3) and (1,2); width 5 adds the middle column 2, whose room is only
	/// flipped in place. Each room's walls and goal are flipped before MoveRoom moves or swaps it,
	/// and editRoom is set first because MoveRoom moves whichever room it holds.
	/// </summary>
	void InvertRoomsPositionHorizontally() {
		int width_11 = mapTemplate.Width - 1;
		int halfwidth_11 = (int)(width_11 / 2f);
		int height = mapTemplate.Height;
		for(int j = 0; j < height; ++j) {
			for (int i = 0; i <= halfwidth_11; ++i) {
				// Unity's bool conversion on createRoom treats empty and destroyed cells as false.
				if(i == (width_11 - i) && createRoom[i, j]) {
					InvertWallsAndGoal(i, j);
					continue;
				}

				if(createRoom[i, j]) {
					editRoom = createRoom[i, j].GetComponent<RoomTool>();
					InvertWallsAndGoal(i, j);
					if(createRoom[width_11 - i, j]) {
						InvertWallsAndGoal(width_11 - i, j);
					}
					MoveRoom(width_11 - i, j);
				}

				else if(createRoom[width_11 - i, j]) {							
					editRoom = createRoom[width_11 - i, j].GetComponent<RoomTool>();
					InvertWallsAndGoal(width_11 - i, j);
					MoveRoom(i, j);
				}
				
				// else 없는 경우(기존 빈칸을 채움)는 필요 없다.
			}
		}
	}

	/// <summary>
	/// Swaps the east and west wall values and mirrors the goal column: with template width 4, goal
	/// x 0 becomes 3. East is saved before either write, so the swap holds whether or not GetWall
	/// returns the room's own array.
	/// </summary>
	void InvertWallsAndGoal(int x, int y) {
		RoomTool editRoomTool = createRoom[x, y].GetComponent<RoomTool>();
		int width_11 = mapTemplate.Width - 1;
		int[] wallArray = new int[4];
		int tempWall = 0;
		POINT goal = editRoomTool.GetGoalPosition();		
		wallArray = editRoomTool.GetRoomData().GetWall();
		tempWall = wallArray[(int)DIRECTION.EAST];
		editRoomTool.SetWall((int)DIRECTION.EAST, wallArray[(int)DIRECTION.WEST]);
		editRoomTool.SetWall((int)DIRECTION.WEST, tempWall);
		goal.x = width_11 - goal.x;
		editRoomTool.SetGoalPosition(goal.x, goal.y);
	}

	/// <summary>
	/// Draws a button over each empty cell; clicking one opens it in viewEditRoom with its id.
	/// Columns start at Screen.width / 2 - (uiRoom.x / 2) * width, so width 2, cell width 170 and
	/// screen width 1280 give 470 and 640; rows are drawn upward, row 0 lowest.
	/// </summary>
	void UIStageRoom()	{
		standardRoomUIPosition.x = Screen.width / 2 - (uiRoom.x / 2) * width;
		standardRoomUIPosition.y = (Screen.height / 2) - (uiRoom.x / 2) + ((uiRoom.y / 2) * ((height - 1)));
		for(int j = 0; j < width; ++j)	{
			for(int i = 0; i < height; ++i)	{
				if(createRoom[j, i] == null) {
					if(GUI.Button(new Rect(standardRoomUIPosition.x + (uiRoom.x * j), standardRoomUIPosition.y - (uiRoom.y * i), uiRoom.x, uiRoom.y), j.ToString() + "," + i.ToString())) {
						viewEditRoom.StartEditRoom(j, i, width * i + j + 1);
					}
				}
			}
		}
	}

	private Rect themaGroupRect = new Rect(10, 50, 300, 50);
	private Rect themaToolbarRect = new Rect(0, 0, 300, 50);
	private string[] themaString = new string[] { "Theme 1", "Theme 2", "Theme 3", "Theme 4", "Theme 5", "Theme 6", "Theme 7", "Theme 8" };
	private Rect stageGroupRect = new Rect(10, 105, 300, 300);
	private Rect stageRect = new Rect(0, 0, 280, 300);
	/// <summary>
	/// Filled by SetUISelectThemeListName; its length sets the number of stage buttons.
	/// </summary>
	private string[] stageString = new string[25];

	/// <summary>
	/// Computed once from Screen.width at construction, unlike saveButtonRect, whose x OnGUI
	/// updates.
	/// </summary>
	private Rect editStageNameRect = new Rect((Screen.width / 2f) - 50, 10, 100, 50);
	private Rect saveButtonRect = new Rect((float)Screen.width - 100, 20, 80, 20);

	/// <summary>
	/// Zero-based indexes into the theme and stage lists, except the tutorial values 98 and 99.
	/// </summary>
	int themeNumber = 0;
	int stageNumber = 0;
	bool isEditStageListView = false;

	/// <summary>
	/// While true, OnGUI hides the grid and size controls and the background picker is shown.
	/// </summary>
	bool isSetBackGroundImage = false;

	float bgSideY = 0f;
	float bgSideX = 0f;

	GUIText mapSizeText;

	/// <summary>
	/// Width buttons sit left of centre and height buttons right; values stay between 1 and the
	/// maximum, and each change goes through ReSetBGSize, which destroys every placed room.
	/// </summary>
	void UIMapSize() {
		if(GUI.Button(new Rect(Screen.width / 2f - 65f, Screen.height - 75f, 25f, 25f), "+")) {
			if(width < maxWidth) {
				width++;
				ReSetBGSize();
			}
		}
		if(GUI.Button(new Rect(Screen.width / 2f - 65f, Screen.height - 45f, 25f, 25f), "-")) {
			if(width > 1) {
				width--;
				ReSetBGSize();
			}
		}
		if(GUI.Button(new Rect(Screen.width / 2f + 40f, Screen.height - 75f, 25f, 25f), "+")) {
			if(height < maxHeight) {
				height++;
				ReSetBGSize();
			}
		}
		if(GUI.Button(new Rect(Screen.width / 2f + 40f, Screen.height - 45f, 25f, 25f), "-")) {
			if(height > 1) {
				height--;
				ReSetBGSize();
			}
		}
	}

	/// <summary>
	/// Reassigned from GUI.Window each frame so a dragged position persists.
	/// </summary>
	private Rect stageInfoWinRect = new Rect(Screen.width - 220, 200, 200, 240);

	/// <summary>
	/// Text contents of the score window; Load fills them from the template and Save parses them
	/// back.
	/// </summary>
	string challengeCount1 = string.Empty;
	string challengeCount2 = string.Empty;
	string challengeCount3 = string.Empty;
	string minRoomMove = string.Empty;
	string minObjectUse = string.Empty;
	string minHeroMove = string.Empty;
	void MapInfo() {
		stageInfoWinRect = GUI.Window(0, stageInfoWinRect, RoomWindow, "GameScore and Step Data");
	}

	/// <summary>
	/// The top 20 pixels drag the window, and each field accepts at most two characters.
	/// </summary>
	void RoomWindow(int windowID) {
		GUI.DragWindow(new Rect(0, 0, 10000, 20));
		GUI.Label(new Rect(10, 25, 150, 25), "PuzzleCondition1");
		challengeCount1 = GUI.TextArea(new Rect(130, 25, 50, 25), challengeCount1, 2);

		GUI.Label(new Rect(10, 55, 150, 25), "PuzzleCondition2");
		challengeCount2 = GUI.TextArea(new Rect(130, 55, 50, 25), challengeCount2, 2);

		GUI.Label(new Rect(10, 85, 150, 25), "PuzzleCondition3");
		challengeCount3 = GUI.TextArea(new Rect(130, 85, 50, 25), challengeCount3, 2);

		GUI.Label(new Rect(10, 115, 150, 25), "MinRoomMove");
		minRoomMove = GUI.TextArea(new Rect(130, 115, 50, 25), minRoomMove, 2);

		GUI.Label(new Rect(10, 145, 150, 25), "MinObjectUse");
		minObjectUse = GUI.TextArea(new Rect(130, 145, 50, 25), minObjectUse, 2);

		GUI.Label(new Rect(10, 175, 150, 25), "MinHeroMove");
		minHeroMove = GUI.TextArea(new Rect(130, 175, 50, 25), minHeroMove, 2);
	}

	/// <summary>
	/// Applies width and height to the walls: top and bottom move half a room height per row beyond
	/// their base, left and right half a room width per column along z. With height 2, the top wall
	/// sits at bgSideY + ROOMHEIGHT.
	/// </summary>
	void SetBGSize() {
		ResetLimitedObjectCount();
		mapSizeText.text = width.ToString() + " X " + height.ToString();
		float tmpHeight = Room.ROOMHEIGHT / 2f;
		float tmpWidth = Room.ROOMWIDTH / 2f;
		Transform fBGWalls = BackGroundObj.transform.Find("BGWalls");
		Transform bgWall = fBGWalls.Find("BGWall_U");
		bgWall.localPosition = new Vector3(0, bgSideY + tmpHeight * height, 0);
		bgWall = fBGWalls.Find("BGWall_D");
		bgWall.localPosition = new Vector3(0, -bgSideY - tmpHeight * height, 0);
		bgWall = fBGWalls.Find("BGWall_R");
		bgWall.localPosition = new Vector3(1, 0, -bgSideX - tmpWidth * width);
		bgWall = fBGWalls.Find("BGWall_L");
		bgWall.localPosition = new Vector3(1, 0, +bgSideX + tmpWidth * width);
	}

	/// <summary>
	/// Writes the size to the template and destroys rooms in all 6 x 4 cells, not only the active
	/// area, then clears start and exit and moves the walls.
	/// </summary>
	void ReSetBGSize() {
		mapTemplate.SetMapSize(width, height);
		for(int i = 0; i < maxWidth; ++i) {
			for(int j = 0; j < maxHeight; ++j) {
				Destroy(createRoom[i, j]);
				createRoom[i, j] = null;
			}
		}
		startRoom = null;
		exitRoom = null;
		SetBGSize();
	}

	public RoomTool startRoom;
	public RoomTool exitRoom;

	/// <summary>
	/// Ids of 0 mean no start or exit room is recorded, and nothing is saved. Rooms are added row
	/// by row, so in increasing id order.
	/// </summary>
	void Save() {
		if (mapTemplate.exitRoomId == 0 || mapTemplate.startRoomId == 0) {
			print("[Warning] No Exit or Character");
			return;
		}

		// Only a warning; saving continues.
		if (challengeCount1 == "0" || challengeCount2 == "0") {
			print("[Warning] ChallengeModeCount Has not been set.");
		}

		mapTemplate.SetMapBG_StartPoint(selectImage.GetPoint());
		mapTemplate.backGrooundImageID = BackGroundImage.bgID;
		mapTemplate.ClearRooms();

		for(int j = 0; j < height; ++j) {
			for(int i = 0; i < width; ++i) {
				if(createRoom[i, j] != null) {
					DataRoom room = createRoom[i, j].GetComponent<RoomTool>().GetRoomData();
					mapTemplate.AddRoom(room);
				}
			}
		}
		// int.TryParse writes 0 on failure, so an empty or non-numeric field saves as 0.
		int.TryParse(challengeCount1, out mapTemplate.getPuzzleCondtionCount1);
		int.TryParse(challengeCount2, out mapTemplate.getPuzzleCondtionCount2);
		int.TryParse(challengeCount3, out mapTemplate.getPuzzleCondtionCount3);
		int.TryParse(minRoomMove, out mapTemplate.minRoomMove);
		int.TryParse(minObjectUse, out mapTemplate.minObjectUse);
		int.TryParse(minHeroMove, out mapTemplate.minHeroMove);

		mapTemplate.CreateStage(themeNumber + 1, stageNumber + 1, editMapTypeIndex + 1);
		print("Map Saved: " + mapTemplate.FileName);
	}

	/// <summary>
	/// Reloads the current theme, stage and type through the template and rebuilds the grid. On
	/// success it takes the stored size and uses SetBGSize rather than ReSetBGSize, leaving the
	/// loaded template unchanged; on failure the map falls back to an empty 1 x 1 grid. It returns
	/// true either way.
	/// </summary>
	bool Load() {
		// Reset first, so a failed load leaves the picker at its default start point.
		selectImage.InitStartPoint();
		if(mapTemplate.LoadStage(themeNumber + 1, stageNumber + 1, editMapTypeIndex + 1) == true) {
			width = mapTemplate.Width;
			height = mapTemplate.Height;
			for(int i = 0; i < maxWidth; ++i) {
				for(int j = 0; j < maxHeight; ++j) {
					Destroy(createRoom[i, j]);
					createRoom[i, j] = null;
				}
			}
			startRoom = null;
			exitRoom = null;
			SetBGSize();
			BackGroundImage.SetTheme(themeNumber + 1);
			BackGroundImage.bgID = mapTemplate.backGrooundImageID;
			BackGroundImage.SelectBG(mapTemplate.backGrooundImageID);
			selectImage.SetPoint(mapTemplate.GetMapBG_StartPoint());

			Vector3 position = new Vector3(-Room.ROOMWIDTH / 2f * (width - 1), -Room.ROOMHEIGHT / 2f * (height - 1), objRoom.transform.position.z);
			DataRoom[] dataRoom = mapTemplate.GetRooms();
			if(dataRoom != null) {
				// Each stored room returns to its saved cell, which must lie within 6 x 4; its id
				// is recomputed with the loaded width and compared with the start and exit ids:
				// with width 3, cell (1, 1) is id 5 and is marked as the hero room if startRoomId
				// is 5.
				foreach(DataRoom dr in dataRoom) {
					POINT drPoint = dr.GetStartPoint();
					createRoom[drPoint.x, drPoint.y] = Instantiate(objRoom, position, Quaternion.identity) as GameObject;
					RoomTool roomTool = createRoom[drPoint.x, drPoint.y].GetComponent<RoomTool>();
					bool isExitRoom = false;
					bool isHeroRoom = false;
					roomTool.SetStartPosition(drPoint.x, drPoint.y, width * drPoint.y + drPoint.x + 1);
					roomTool.InitTextureOffset(mapTemplate.GetMapBG_StartPoint().x, mapTemplate.GetMapBG_StartPoint().y);

					if(width * drPoint.y + drPoint.x + 1 == mapTemplate.startRoomId) {
						isHeroRoom = true;
					}
                    if(width * drPoint.y + drPoint.x + 1 == mapTemplate.exitRoomId) {
                        isExitRoom = true;
                    }
					roomTool.SetEditRoom(dr, isExitRoom, isHeroRoom);

					roomTool.SetIAPPhonePostion(dr.GetIAP_PhonePostion());
				}
			}
			challengeCount1 = mapTemplate.getPuzzleCondtionCount1.ToString();
			challengeCount2 = mapTemplate.getPuzzleCondtionCount2.ToString();
			challengeCount3 = mapTemplate.getPuzzleCondtionCount3.ToString();
			minRoomMove = mapTemplate.minRoomMove.ToString();
			minObjectUse = mapTemplate.minObjectUse.ToString();
			minHeroMove = mapTemplate.minHeroMove.ToString();
		} else {
			width = 1;
			height = 1;
			ReSetBGSize();
		}
		return true;
	}

	bool tutorialGroup = false;
	Rect tutorialGroupRect = new Rect(10, 105, 350, 50);
	Rect tutorialRect = new Rect(0, 0, 350, 30);
	/// <summary>
	/// Performs the same steps as Load, line for line.
	/// </summary>
	bool LoadTutorial() {
		selectImage.InitStartPoint();
		if(mapTemplate.LoadStage(themeNumber + 1, stageNumber + 1, editMapTypeIndex + 1) == true) {
			width = mapTemplate.Width;
			height = mapTemplate.Height;
			for(int i = 0; i < maxWidth; ++i) {
				for(int j = 0; j < maxHeight; ++j) {
					Destroy(createRoom[i, j]);
					createRoom[i, j] = null;
				}
			}
			startRoom = null;
			exitRoom = null;
			SetBGSize();
			BackGroundImage.SetTheme(themeNumber + 1);
			BackGroundImage.bgID = mapTemplate.backGrooundImageID;
			BackGroundImage.SelectBG(mapTemplate.backGrooundImageID);
			selectImage.SetPoint(mapTemplate.GetMapBG_StartPoint());

			Vector3 position = new Vector3(-Room.ROOMWIDTH / 2f * (width - 1), -Room.ROOMHEIGHT / 2f * (height - 1), objRoom.transform.position.z);
			DataRoom[] dataRoom = mapTemplate.GetRooms();
			if(dataRoom != null) {
				foreach(DataRoom dr in dataRoom) {
					POINT drPoint = dr.GetStartPoint();
					createRoom[drPoint.x, drPoint.y] = Instantiate(objRoom, position, Quaternion.identity) as GameObject;
					RoomTool roomTool = createRoom[drPoint.x, drPoint.y].GetComponent<RoomTool>();
					bool isExitRoom = false;
					bool isHeroRoom = false;
					roomTool.SetStartPosition(drPoint.x, drPoint.y, width * drPoint.y + drPoint.x + 1);
					roomTool.InitTextureOffset(mapTemplate.GetMapBG_StartPoint().x, mapTemplate.GetMapBG_StartPoint().y);

					if(width * drPoint.y + drPoint.x + 1 == mapTemplate.startRoomId) {
						isHeroRoom = true;
					}
                    if(width * drPoint.y + drPoint.x + 1 == mapTemplate.exitRoomId) {
                        isExitRoom = true;
                    }
					roomTool.SetEditRoom(dr, isExitRoom, isHeroRoom);

					roomTool.SetIAPPhonePostion(dr.GetIAP_PhonePostion());
				}
			}
			challengeCount1 = mapTemplate.getPuzzleCondtionCount1.ToString();
			challengeCount2 = mapTemplate.getPuzzleCondtionCount2.ToString();
			challengeCount3 = mapTemplate.getPuzzleCondtionCount3.ToString();
			minRoomMove = mapTemplate.minRoomMove.ToString();
			minObjectUse = mapTemplate.minObjectUse.ToString();
			minHeroMove = mapTemplate.minHeroMove.ToString();
		} else {
			width = 1;
			height = 1;
			ReSetBGSize();
		}
		return true;
	}

	/// <summary>
	/// Covers the whole 6 x 4 array, so rooms outside the active area are hidden too.
	/// </summary>
	void HideRooms()	{
		foreach(GameObject objRoom in createRoom) {
			if(objRoom != null) {
				objRoom.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Reactivated rooms reread the picker's start point as their texture offset, so they match a
	/// background chosen while they were hidden.
	/// </summary>
	void ShowRooms() {
		foreach(GameObject objRoom in createRoom) {
			if(objRoom != null) {
				objRoom.SetActive(true);
				RoomTool roomTool = objRoom.GetComponent<RoomTool>();
				roomTool.InitTextureOffset(selectImage.GetPointX(), selectImage.GetPointY());
				roomTool.ResetBackImage();
			}
		}
	}

	/// <summary>
	/// setPhoneCount.Length bounds the loop for the closet, mirror and ventilator arrays too, so
	/// they must be at least as long.
	/// </summary>
	void ResetLimitedObjectCount() {
		setSubwayCount = 0;
		for (int i = 0; i < setPhoneCount.Length; ++i) {
			setPhoneCount[i] = 0;
			setClosetType[i] = 0;
			setMirrorCount[i] = 0;
			for (int j = 0; j < setVentilatorType.GetLength(1); ++j) {
				setVentilatorType[i, j] = false;
			}
		}
	}
}
