/*
 * Presents an IMGUI editor window for one room of a map grid. The room's walls, placed objects,
 * doll parts, exit and start flags, chain-lock attribute and event ID are mirrored in local
 * fields, and each change is pushed to map.editRoom as it is toggled. SetViewEditRoom loads those
 * fields from an existing DataRoom, and StartEditRoom clears them for an empty cell; both set
 * isView so OnGUI starts drawing. After SetGoal or Move, OnGUI swaps the window for a grid of cell
 * buttons that picks a goal cell or moves the room. CreateRoom replays the local fields onto a
 * newly created RoomTool, and CloseRoom or DeleteRoom hide the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomInfo : MonoBehaviour
{
    public MapTool map;
    public MapGoal goal;

    /// <summary>
    /// Gates all drawing in OnGUI and is what IsEditing reports.
    /// </summary>
    private bool isView = false;
    /// <summary>
    /// When true, the next click in the cell grid sets the goal cell instead of moving the room.
    /// </summary>
    private bool isGoalSetting = false;
    /// <summary>
    /// Switches OnGUI from the room window to the full-screen cell grid; any grid click clears it
    /// again.
    /// </summary>
    private bool isViewRoomPosition = false;

    private int roomID = 0;
    /// <summary>
    /// Grid cell of the room being edited, also shown in the window title and used by CreateRoom as
    /// the creation cell.
    /// </summary>
    private POINT startPoint = POINT.zero;
    private POINT goalPoint = POINT.zero;
    private bool exit = false;
    private bool hero = false;
    /// <summary>
    /// Index 0 and 2 are the top and bottom buttons and use verticalWallType labels; 1 and 3 are
    /// the right and left buttons and use horizonWallType labels. A value must be a key of the
    /// matching dictionary, or the label lookup in RoomWindow throws.
    /// </summary>
    private int[] wallType = new int[4];
    /// <summary>
    /// Filled in Awake in a fixed order (0-2 compasses, 3-5 mirrors, 6-8 phones, 9-16 single
    /// objects), and SetViewEditRoom indexes by that order.
    /// </summary>
    private GeneralOBJ[] generalOBJ = new GeneralOBJ[17];
    /// <summary>
    /// Parallel to isSetDollParts; index i stands for doll part number i + 1 in every RoomTool
    /// call.
    /// </summary>
    private string[] dollPartsNames = new string[6];
    private bool[] isSetDollParts = new bool[6];
    private bool beTied = false;
    private int eventID = 0;

    private Dictionary<int, string> verticalWallType = new Dictionary<int, string>();
    private Dictionary<int, string> horizonWallType = new Dictionary<int, string>();


    /// <summary>
    /// One object toggle: pairs a label and button rectangle with the object type and sub type
    /// passed to AddGeneralObject and DeleteGeneralObject.
    /// </summary>
    private class GeneralOBJ
    {
        public GeneralOBJ(string name, Rect positon, RoomObject.ObjectType type, int extraType = 0)
        {
            this.name = name;
            ButtonPosition = positon;
            ObjectType = type;
            SubType = extraType;
        }
        private string name;
        public bool IsSetting { get; set; }
        private Rect ButtonPosition;

        public RoomObject.ObjectType ObjectType { get; private set; }
        public int SubType { get; private set; }

        /// <summary>
        /// Draws the toggle from IsSetting and returns this frame's state without storing it;
        /// RoomWindow compares the result to IsSetting to detect a click.
        /// </summary>
        public bool TooggleButton()
        {
            return GUI.Toggle(ButtonPosition, IsSetting, name);
        }

    }

    /// <summary>
    /// Initial window placement, offset right of and above the screen centre; GUI.Window writes
    /// back the dragged position each frame.
    /// </summary>
    private Rect roomInfoWindowRect = new Rect(Screen.width / 2 + 100, Screen.height / 2 - 200, 385, 500);

    public bool IsEditing
    {
        get
        {
            return isView;
        }
    }

    /// <summary>
    /// Holds the event ID text field between frames, since IMGUI keeps no state of its own.
    /// </summary>
    private string tempID = string.Empty;

    /// <summary>
    /// Loads an existing room into the editor. map.editRoom must already refer to the room, because
    /// its collider and event ID are read here.
    /// </summary>
    public void SetViewEditRoom(DataRoom editRoom, int id)
    {
        // Clears the previous room's state first; beTied below is only ever set to true, so it
        // relies on this reset to become false.
        Release();
        this.roomID = id;

        this.wallType = editRoom.GetWall();
        int[] dollParts = editRoom.PartsnumbersOfDoll;
        // Part numbers are 1-based: PartsnumbersOfDoll {1, 4} marks Head and RArm.
        for (int num = 0; num < dollParts.Length; num++)
        {
            isSetDollParts[dollParts[num] - 1] = true;
        }
        startPoint = editRoom.GetStartPoint();
        goalPoint = editRoom.GetGoalPoint();
        DataObject[] datas = editRoom.GetGeneralObject();
        foreach (var item in datas)
        {
            int subType;
            // The three-variant types pick their toggle by base index plus subType / 10; a Mirror
            // with subType 20 lands on generalOBJ[5], Mirror3. Types without a case are ignored.
            RoomObject.ObjectType type = ObjectIDInSaveLoadData.ConvertDataIDToType(item.ID, out subType);
            switch (type)
            {
                case RoomObject.ObjectType.Compass:
                    generalOBJ[0 + subType / 10].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Mirror:
                    generalOBJ[3 + subType / 10].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Phone:
                    generalOBJ[6 + subType / 10].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Closet:
                    generalOBJ[9].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Key:
                    generalOBJ[10].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Ventilator:
                    generalOBJ[11].IsSetting = true;
                    break;
                case RoomObject.ObjectType.VentilatorSwitch:
                    generalOBJ[12].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Magnetic:
                    generalOBJ[13].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Ladder:
                    generalOBJ[14].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Bomb:
                    generalOBJ[15].IsSetting = true;
                    break;
                case RoomObject.ObjectType.Subway:
                    generalOBJ[16].IsSetting = true;
                    break;
            }
        }
        // Exit and start flags come from the map template's room ids, not from the room data.
        if (map.mapTemplate.exitRoomId == id)
        {
            exit = true;
        }
        else
        {
            exit = false;
        }
        if (map.mapTemplate.startRoomId == id)
        {
            hero = true;
        }
        else
        {
            hero = false;
        }
        if (editRoom.GetAttribute() == DataRoom.ROOM_ATTRIBUTE.BETIED)
        {
            beTied = true;
        }
        // Collider stays off while the window is open; CloseRoom turns it back on.
        map.editRoom.EnabledColider = false;

        tempID = map.editRoom.GetEventRoomID().ToString();
        // Set last so the window is drawn only once every field is loaded.
        isView = true;
    }

    /// <summary>
    /// Prepares the window for a room not yet created at cell (x, y); CreateRoom later builds it
    /// from these fields.
    /// </summary>
    public void StartEditRoom(int x, int y, int id)
    {
        this.roomID = id;

        for (int num = 0; num < this.wallType.Length; num++)
        {
            this.wallType[num] = 0;
        }
        for (int num = 0; num < this.generalOBJ.Length; num++)
        {
            generalOBJ[num].IsSetting = false;
        }

        for (int num = 0; num < this.isSetDollParts.Length; num++)
        {
            isSetDollParts[num] = false;
        }
        // The goal defaults to the room's own cell until SetGoal picks another.
        startPoint = (POINT)new Vector2(x, y);
        goalPoint = (POINT)new Vector2(x, y);
        exit = false;
        hero = false;
        this.isGoalSetting = false;

        isView = true;
    }
    /// <summary>
    /// Builds the label tables and the 17 toggles once; SetViewEditRoom, StartEditRoom and Release
    /// all dereference generalOBJ entries, so they depend on this having run.
    /// </summary>
    private void Awake()
    {
        verticalWallType.Add(0, "X");
        verticalWallType.Add(1, "Wall");
        verticalWallType.Add(2, "wk Wall");

        // Keys skip 3; the left and right wall buttons jump from 2 straight to 4 to match.
        horizonWallType.Add(0, "X");
        horizonWallType.Add(1, "Wl");
        horizonWallType.Add(2, "Wl\nwk");
        horizonWallType.Add(4, "Dr");
        horizonWallType.Add(5, "Dr\n G");
        horizonWallType.Add(6, "Dr\n S");
        horizonWallType.Add(7, "Dr\n B");

        generalOBJ[0] = new GeneralOBJ("Compass1", new Rect(10, 240, 85, 20), RoomObject.ObjectType.Compass, 0);
        generalOBJ[1] = new GeneralOBJ("Compass2", new Rect(95, 240, 85, 20), RoomObject.ObjectType.Compass, 1);
        generalOBJ[2] = new GeneralOBJ("Compass3", new Rect(175, 240, 85, 20), RoomObject.ObjectType.Compass, 2);
        generalOBJ[3] = new GeneralOBJ("Mirror1", new Rect(10f, 260, 85f, 20f), RoomObject.ObjectType.Mirror, 0);
        generalOBJ[4] = new GeneralOBJ("Mirror2", new Rect(95f, 260, 85f, 20f), RoomObject.ObjectType.Mirror, 1);
        generalOBJ[5] = new GeneralOBJ("Mirror3", new Rect(175f, 260, 85f, 20f), RoomObject.ObjectType.Mirror, 2);
        generalOBJ[6] = new GeneralOBJ("Phone1", new Rect(10, 280, 85, 20), RoomObject.ObjectType.Phone, 0);
        generalOBJ[7] = new GeneralOBJ("Phone2", new Rect(95, 280, 85, 20), RoomObject.ObjectType.Phone, 1);
        generalOBJ[8] = new GeneralOBJ("Phone3", new Rect(175, 280, 85, 20), RoomObject.ObjectType.Phone, 2);
        generalOBJ[9] = new GeneralOBJ("Closet", new Rect(10, 310, 70, 20), RoomObject.ObjectType.Closet, 0);
        generalOBJ[10] = new GeneralOBJ("Key", new Rect(80, 310, 50, 20), RoomObject.ObjectType.Key, 0);
        generalOBJ[11] = new GeneralOBJ("Fan", new Rect(130, 310, 50, 20), RoomObject.ObjectType.Ventilator, 0);
        generalOBJ[12] = new GeneralOBJ("FanSwitch", new Rect(180, 310, 80, 20), RoomObject.ObjectType.VentilatorSwitch, 0);
        generalOBJ[13] = new GeneralOBJ("Magnet", new Rect(10, 330, 70, 20), RoomObject.ObjectType.Magnetic, 0);
        generalOBJ[14] = new GeneralOBJ("Ladder", new Rect(80, 330, 50, 20), RoomObject.ObjectType.Ladder, 0);
        generalOBJ[15] = new GeneralOBJ("Bomb", new Rect(130, 330, 50, 20), RoomObject.ObjectType.Bomb, 0);
        generalOBJ[16] = new GeneralOBJ("StreetCar", new Rect(180, 330, 80, 20), RoomObject.ObjectType.Subway, 0);

        dollPartsNames[0] = "Head";
        isSetDollParts[0] = false;

        dollPartsNames[1] = "Body";
        isSetDollParts[1] = false;

        dollPartsNames[2] = "LArm";
        isSetDollParts[2] = false;

        dollPartsNames[3] = "RArm";
        isSetDollParts[3] = false;

        dollPartsNames[4] = "LLeg";
        isSetDollParts[4] = false;

        dollPartsNames[5] = "RLeg";
        isSetDollParts[5] = false;
    }
    /// <summary>
    /// Draws either the grid picker or the draggable room window, and nothing while isView is
    /// false.
    /// </summary>
    private void OnGUI()
    {
        if (isView)
        {
            if (isViewRoomPosition)
            {
                UIStageRoom();
            }
            else
            {
                // Window id 1 identifies this window to IMGUI; RoomWindow draws its contents.
                roomInfoWindowRect = GUI.Window(1, roomInfoWindowRect, RoomWindow, startPoint.x + " , " + startPoint.y + " Room");
            }
        }
    }


    private Vector2 standardRoomUIPosition = Vector2.zero;

    /// <summary>
    /// Lays out one 170 by 190 button per map cell, centred horizontally, with higher y rows drawn
    /// further up.
    /// </summary>
    private void UIStageRoom()
    {
        // With map.width 3 the left edge is Screen.width / 2 - 255 and the grid spans 510 pixels,
        // so it is centred; the y origin is the bottom row's top edge.
        standardRoomUIPosition.x = Screen.width / 2 - 85 * map.width;
        standardRoomUIPosition.y = Screen.height / 2 - 85 + 95 * (map.height - 1);
        for (int x = 0; x < map.width; x++)
        {
            for (int y = 0; y < map.height; y++)
            {
                string goalText = string.Empty;
                if (x == goalPoint.x && y == goalPoint.y)
                {
                    goalText = "\nGoal";
                }
                // y is subtracted so row 0 sits at the bottom and each higher row moves 190 pixels
                // up.
                if (GUI.Button(new Rect(standardRoomUIPosition.x + 170 * x, standardRoomUIPosition.y - 190 * y, 170, 190), x.ToString() + "," + y.ToString() + goalText))
                {
                    // Goal mode stores the clicked cell and hides the goal overlay that SetGoal
                    // showed.
                    if (isGoalSetting)
                    {
                        goalPoint.x = x;
                        goalPoint.y = y;
                        if (map.editRoom != null)
                        {
                            map.editRoom.SetGoalPosition(x, y);
                        }
                        isGoalSetting = false;
                        goal.Active = false;
                    }
                    else
                    {
                        // Moves only when MoveRoom reports success, then takes the new cell and
                        // the id of the room now in map.editRoom.
                        if (map.MoveRoom(x, y))
                        {
                            startPoint.x = x;
                            startPoint.y = y;
                            roomID = map.editRoom.ID;
                        }
                    }
                    // Any click returns to the room window, even when the move was refused.
                    isViewRoomPosition = false;
                }
            }
        }

    }

    private void RoomWindow(int windowID)
    {
        // Only the top 20 pixel strip drags the window, so the buttons below still receive clicks.
        GUI.DragWindow(new Rect(0, 0, 10000, 20));

        // Top wall cycles 0, 1, 2, then back to 0, and each change goes straight to the edited
        // room.
        if (GUI.Button(new Rect(117.5f, 25, 150f, 20f), verticalWallType[wallType[0]]))
        {
            if (wallType[0] < 2)
            {
                wallType[0]++;
            }
            else
            {
                wallType[0] = 0;
            }
            if (map.editRoom != null)
            {
                map.editRoom.SetWall(0, wallType[0]);
            }
        }

        if (GUI.Button(new Rect(117.5f, 195f, 150f, 20f), verticalWallType[wallType[2]]))
        {
            if (wallType[2] < 2)
            {
                wallType[2]++;
            }
            else
            {
                wallType[2] = 0;
            }
            if (map.editRoom != null)
            {
                map.editRoom.SetWall(2, wallType[2]);
            }
        }

        // Left wall cycles 0, 1, 2, 4, 5, 6, 7, then 0: the 2 case adds two to skip the missing
        // key 3.
        if (GUI.Button(new Rect(92.5f, 45, 25f, 150f), horizonWallType[wallType[3]]))
        {
            if (wallType[3] == 2)
            {
                wallType[3] += 2;
            }
            else if (wallType[3] < 7)
            {
                wallType[3]++;
            }
            else
            {
                wallType[3] = 0;
            }
            if (map.editRoom != null)
            {
                map.editRoom.SetWall(3, wallType[3]);
            }
        }

        if (GUI.Button(new Rect(267.5f, 45, 25f, 150f), horizonWallType[wallType[1]]))
        {
            if (wallType[1] == 2)
            {
                wallType[1] += 2;
            }
            else if (wallType[1] < 7)
            {
                wallType[1]++;
            }
            else
            {
                wallType[1] = 0;
            }
            if (map.editRoom != null)
            {
                map.editRoom.SetWall(1, wallType[1]);
            }
        }


        // Acts only when the toggle changed this frame, so the template is not rewritten every
        // repaint.
        bool exit_temp = GUI.Toggle(new Rect(170, 110f, 100f, 20f), exit, " EXIT");
        if (exit_temp != exit)
        {
            exit = exit_temp;
            if (exit)
            {
                map.mapTemplate.exitRoomId = this.roomID;
                if (map.editRoom != null)
                {
                    map.editRoom.SetExitObject();
                }
            }
            else
            {
                // Zero is written when cleared, and the exit object is removed through
                // map.exitRoom, which need not be the room being edited.
                map.mapTemplate.exitRoomId = 0;
                if (map.exitRoom != null)
                {
                    map.exitRoom.DeleteExitObject();
                }
            }
        }

        // Same pattern for the start room: the template id and hero object follow the toggle.
        bool hero_temp = GUI.Toggle(new Rect(170, 140, 100, 20), hero, " ANN");
        if (hero_temp != hero)
        {
            hero = hero_temp;
            if (hero)
            {
                map.mapTemplate.startRoomId = this.roomID;
                if (map.editRoom != null)
                {
                    map.editRoom.SetHeroObject();
                }
            }
            else
            {
                map.mapTemplate.startRoomId = 0;
                if (map.startRoom != null)
                {
                    map.startRoom.DeleteHeroObject();
                }
            }
        }

        GUI.Label(new Rect(10, 215, 50, 20), "Object");
        for (int num = 0; num < generalOBJ.Length; num++)
        {
            bool temp = generalOBJ[num].TooggleButton();
            if (generalOBJ[num].IsSetting != temp)
            {
                generalOBJ[num].IsSetting = temp;
                if (generalOBJ[num].IsSetting)
                {
                    if (map.editRoom != null)
                    {
                        // A refused add sets the toggle back off, so IsSetting matches what the
                        // room holds.
                        if (!map.editRoom.AddGeneralObject(generalOBJ[num].ObjectType, generalOBJ[num].SubType))
                        {
                            generalOBJ[num].IsSetting = false;
                        }
                    }
                }
                else
                {
                    if (map.editRoom != null)
                    {
                        map.editRoom.DeleteGeneralObject(generalOBJ[num].ObjectType, generalOBJ[num].SubType);
                    }
                }
            }
        }
        GUI.Label(new Rect(10, 360, 100, 20), "Doll parts");
        for (int num = 0; num < dollPartsNames.Length; num++)
        {
            bool temp = GUI.Toggle(new Rect(10 + 50 * num, 385f, 50, 20), isSetDollParts[num], dollPartsNames[num]);
            if (temp != isSetDollParts[num])
            {
                // Adding scans every created room, this one included; if any already holds the
                // part, isSetDollParts stays false and the toggle springs back, so a part is added
                // only when no room holds it.
                if (!isSetDollParts[num])
                {
                    GameObject[] rooms = map.GetCreateRooms();
                    bool cancelSetting = true;
                    RoomTool tool = null;
                    foreach (var item in rooms)
                    {
                        // Assumes every created room carries a RoomTool component.
                        tool = item.GetComponent<RoomTool>();
                        if (tool.IsSetPartsOfDoll(num + 1))
                        {
                            cancelSetting = false;
                            break;
                        }
                    }
                    if (cancelSetting)
                    {
                        if (map.editRoom != null)
                        {
                            map.editRoom.AddDollParts(num + 1);
                        }
                        isSetDollParts[num] = true;
                    }
                }
                else
                {
                    if (map.editRoom != null)
                    {
                        map.editRoom.RemoveDollParts(num + 1);
                    }
                    isSetDollParts[num] = false;
                }
            }
        }

        GUI.Label(new Rect(10, 410, 100, 20), "Room Attribute");
        // A change in the toggle flips beTied and pushes the new chain-lock state to the room.
        bool temp2 = GUI.Toggle(new Rect(10, 430, 100, 20), beTied, "Be tied");
        if (beTied != temp2)
        {
            beTied = !beTied;
            if (map.editRoom != null)
            {
                map.editRoom.SetChainLock(beTied);
            }
        }

        GUI.Label(new Rect(130, 410, 100, 20), "Evenr Room ID");
        tempID = GUI.TextField(new Rect(250, 410, 40, 20), tempID);
        if (GUI.Button(new Rect(130, 430, 100, 20), "Set Event ID"))
        {
            // TryParse writes eventID even when the value is then rejected; only values of 1 or
            // more reach the room.
            if (int.TryParse(tempID, out eventID))
            {
                if (eventID > 0)
                {
                    if (map.editRoom != null)
                    {
                        map.editRoom.SetEventRoomID(eventID);
                    }
                }
                else
                {
                    Debug.Log("Event Room ID has min val 1");
                }
            }
            else
            {
                Debug.Log("Event Room Must Int Value");
            }
        }

        if (GUI.Button(new Rect(345f, 15f, 35f, 20f), "X "))
        {
            CloseRoom();
        }
        if (GUI.Button(new Rect(10f, 460f, 80, 35), "Create"))
        {
            CreateRoom();
        }
        if (GUI.Button(new Rect(90f, 460f, 80, 35), "Remove"))
        {
            DeleteRoom();
        }
        // Opens the grid picker in goal mode and shows the goal overlay, scaled to the grid size
        // and offset to the point selectImage reports.
        if (GUI.Button(new Rect(170f, 460f, 80f, 35), "SetGoal"))
        {
            isViewRoomPosition = true;
            isGoalSetting = true;
            goal.Active = true;
            goal.SetTextureScale(map.width, map.height);
            goal.SetTextureOffset(map.selectImage.GetPointX(), map.selectImage.GetPointY());
        }
        // Opens the grid picker without goal mode, so the click moves the room.
        if (GUI.Button(new Rect(250f, 460f, 80f, 35), "Move"))
        {
            isViewRoomPosition = true;
        }
    }



    /// <summary>
    /// Builds a room at startPoint and applies every local field to it, then closes the window.
    /// </summary>
    private void CreateRoom()
    {
        // A null result means no room was made; the fields are kept and the window stays open.
        RoomTool tool = map.CreateRoom(startPoint.x, startPoint.y);
        if (tool == null)
        {
            return;
        }

        tool.SetWall(0, wallType[0]);
        tool.SetWall(1, wallType[1]);
        tool.SetWall(2, wallType[2]);
        tool.SetWall(3, wallType[3]);
        for (int num = 0; num < generalOBJ.Length; num++)
        {
            if (generalOBJ[num].IsSetting)
            {
                tool.AddGeneralObject(generalOBJ[num].ObjectType, generalOBJ[num].SubType);
            }
        }
        if (hero)
        {
            tool.SetHeroObject();
        }
        if (exit)
        {
            tool.SetExitObject();
        }
        tool.SetGoalPosition(goalPoint.x, goalPoint.y);

        // Unlike the Set Event ID button, any integer that parses is passed on here, zero and
        // negatives included.
        if (int.TryParse(tempID, out eventID))
        {
            tool.SetEventRoomID(eventID);
        }
        else
        {
            Debug.Log("Event Room ID Error");
        }
        CloseRoom();
    }

    /// <summary>
    /// Turns the edited room's collider back on and releases map.editRoom before hiding the window.
    /// </summary>
    private void CloseRoom()
    {
        if (map.editRoom != null)
        {
            map.editRoom.EnabledColider = true;
            map.editRoom = null;
        }
        isView = false;
    }

    /// <summary>
    /// Asks the edited room to remove itself and hides the window; map.editRoom and its collider
    /// are left as they are.
    /// </summary>
    private void DeleteRoom()
    {

        if (map.editRoom != null)
        {
            map.editRoom.DeteteRoom();
        }
        isView = false;
    }

    /// <summary>
    /// Resets the room fields to their empty values; tempID, eventID and isViewRoomPosition are
    /// left unchanged.
    /// </summary>
    private void Release()
    {
        isView = false;
        isGoalSetting = false;

        roomID = 0;
        startPoint = POINT.zero;
        goalPoint = POINT.zero;
        exit = false;
        hero = false;

        for (int num = 0; num < this.wallType.Length; num++)
        {
            this.wallType[num] = 0;
        }
        for (int num = 0; num < this.generalOBJ.Length; num++)
        {
            generalOBJ[num].IsSetting = false;
        }
        for (int num = 0; num < this.isSetDollParts.Length; num++)
        {
            isSetDollParts[num] = false;
        }
        beTied = false;
    }

}
