/*
 * Represents one room in the map editor: it shows the room's wall variants, placed objects, doll
 * parts, chain lock, start (hero) and exit markers and the IAP phone, and converts all of them to
 * and from a DataRoom. Map-wide placement counters and the start/exit room references live on a
 * MapTool, which Awake finds by name, so adding or deleting an object here changes limits shared
 * by every room. Awake caches the transform, texture scale, MapTool and phone, and Start applies
 * the background texture. SetEditRoom rebuilds a room from saved data by replaying SetWall, the
 * load overload of AddGeneralObject, SetGoalPosition and AddDollParts, while ConverteToData writes
 * the current scene state back. Clicking the room makes it the MapTool's edit room and passes its
 * data to the edit view.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomTool : MonoBehaviour {
    /// <summary>
    /// Wall variants for each side. Awake and SetWall deactivate a whole array and then activate
    /// one element, so each array needs at least one element and SetWall's type is used as an index
    /// into it.
    /// </summary>
    public GameObject[] wallObjUp;
    public GameObject[] wallObjRight;
    public GameObject[] wallObjLeft;
    public GameObject[] wallObjDown;

    /// <summary>
    /// Base texture offset, set by InitTextureOffset and added to the goal-based shift in
    /// SetGoalPosition and ResetBackImage.
    /// </summary>
    private float textureOffsetX, textureOffsetY;
    /// <summary>
    /// Per-cell texture step. Awake computes both values before InitTextureOffset or
    /// SetGoalPosition can use them.
    /// </summary>
    private float textureScale_X, textureScale_Y;

    private POINT startPosition = POINT.zero;
    private POINT goalPosition = POINT.zero;
    /// <summary>
    /// Raw wall type for each direction: 0 up, 1 right, 2 down, 3 left, matching SetWall's cases
    /// and the argument order of SetArrondWalls.
    /// </summary>
    private int[] wall = new int[4];
    /// <summary>
    /// Slots for placed objects: 0-2 compass by variant, 3-5 mirror, 6-8 phone, 9 closet, 10 key,
    /// 11 ventilator, 12 ventilator switch, 13 magnetic, 14 ladder, 15 bomb, 16 subway.
    /// ConverteToData saves every non-null slot.
    /// </summary>
    private GameObject[] generalObject = new GameObject[17];
    /// <summary>
    /// Keyed by doll part type. The sorted keys make GetDollParts and ConverteToData list types in
    /// ascending order.
    /// </summary>
    private SortedDictionary<int, GameObject> dollPartObjectList = new SortedDictionary<int, GameObject>();
    /// <summary>
    /// Replaced by SetEditRoom and refilled by ConverteToData. GetRoomData hands out this same
    /// instance.
    /// </summary>
    private DataRoom data = new DataRoom();
    private int roomID;
    /// <summary>
    /// True while the collider is disabled. Update reacts to right clicks only in that state.
    /// </summary>
    private bool isEdit;
    private GameObject chainsAndLock;
    private GameObject heroObject;
    private GameObject exitObject;
    private int eventID;
    private MapTool mapTool;
    private ObjectFactory _objectFactory;
    private Transform myTransform;
    // IAP.
    private GameObject phone_iap;

    public int ID
    {
        get
        {
            return roomID;
        }
    }

    /// <summary>
    /// Editing mode is the inverse of the collider: passing false disables clicks on the room and
    /// turns on right-click key editing in Update.
    /// </summary>
    public bool EnabledColider
    {
        set
        {
            if (value)
            {
                isEdit = false;
            }
            else
            {
                isEdit = true;
            }
            this.collider.enabled = value;
        }
    }

    /// <summary>
    /// 削除するときに呼び出してください。
    /// </summary>
    public void DeteteRoom()
    {
        // MapToolで保持している、スタート地点とゴール地点を初期化する。
        if (mapTool.startRoom == this)
        {
            // Clearing MapTool's references first stops it from keeping a pointer to a room that
            // Destroy will remove at the end of the frame.
            mapTool.startRoom = null;
        }
        if (mapTool.exitRoom == this)
        {
            mapTool.exitRoom = null;
        }
        Destroy(gameObject);

    }
    /// <summary>
    /// スタート地点を設定するときに呼び出してください。
    /// </summary>
    public void SetHeroObject()
    {
        // 現在のスタート位置を削除する。
        if (mapTool.startRoom != null)
        {
            // Only one start room exists on the map. The previous room's DeleteHeroObject also
            // nulls mapTool.startRoom, which is then set to this room below.
            mapTool.startRoom.DeleteHeroObject();
        }
        // The hero is parented to the room, so it follows the room's transform.
        heroObject = objectFactory.CreateHero(myTransform.position, HeroCostume.DEFAULT, true);
        heroObject.transform.parent = myTransform;
        mapTool.startRoom = this;
    }
    /// <summary>
    /// スタート地点削除するときに呼んでください。
    /// </summary>
    public void DeleteHeroObject()
    {
        Destroy(heroObject);
        heroObject = null;
        mapTool.startRoom = null;
    }
    /// <summary>
    /// ゴール地点を設定するときに呼んでください。
    /// </summary>
    public void SetExitObject()
    {
        if (mapTool.exitRoom != null)
        {
            // Same single-room rule as for the hero: the previous exit room removes its exit and
            // shows its phone again.
            mapTool.exitRoom.DeleteExitObject();
        }
        exitObject = objectFactory.CreateRoomObject(RoomObject.ObjectType.Exit,
            myTransform.position, 0, false);
        exitObject.transform.parent = myTransform;
        mapTool.exitRoom = this;
        phone_iap.SetActive(false);
    }
    /// <summary>
    /// ゴール地点削除するときに呼んでください。
    /// </summary>
    public void DeleteExitObject()
    {
        Destroy(exitObject);
        exitObject = null;
        phone_iap.SetActive(true);
        mapTool.exitRoom = null;
    }

    /// <summary>
    /// この部屋情報を取得する。
    /// </summary>
    /// <returns>この部屋情報をデータを返す。</returns>
    public DataRoom GetRoomData()
    {
        // Data is rebuilt from the scene on every call, so the result reflects the latest edits.
        ConverteToData();
        return data;
    }
    /// <summary>
    /// この部屋の全体マップ上で始点設定する。
    /// </summary>
    public void SetStartPosition(int x, int y, int id)
    {
        if (data != null)
        {
            data = new DataRoom();
        }
        // 始点位置決める。
        myTransform.position += new Vector3(Room.ROOMWIDTH * x, Room.ROOMHEIGHT * y);

        startPosition.x = x;
        startPosition.y = y;
        roomID = id;
        // The id is formatted to at least two digits: 7 gives "Room07", and 123 gives "Room123".
        name = "Room" + id.ToString("00");
        // If this room already holds the start or exit, the map template's start/exit ids follow
        // the new room id.
        if (heroObject != null)
        {
            mapTool.mapTemplate.startRoomId = roomID;
        }
        if (exitObject != null)
        {
            mapTool.mapTemplate.exitRoomId = roomID;
        }
    }

    public POINT GetStartPoinstion()
    {
        return startPosition;
    }


    public void InitTextureOffset(float x, float y)
    {
        // X is the cell step times x. Y is the step times y plus a fixed shift. Example: with
        // textureScale_Y = 150/810 ≈ 0.1852 and y=2, textureOffsetY ≈ 0.3704 + 0.2578 ≈ 0.6282.
        textureOffsetX = textureScale_X * x;
        textureOffsetY = textureScale_Y * y + 0.2578125f;
    }
    /// <summary>
    /// この部屋の全体マップ上で終点設定する。
    /// </summary>
    public void SetGoalPosition(int x, int y)
    {
        goalPosition.x = x;
        goalPosition.y = y;
        // Shifts the background by whole cells from the base offset. Example: if the material's X
        // tiling is 1, textureScale_X ≈ 0.1667, and goal x=3 adds 0.5 to textureOffsetX.
        MeshRenderer meshRenderer = myTransform.Find("RoomBG").GetComponent<MeshRenderer>();
        meshRenderer.material.SetTextureOffset("_MainTex", new Vector2(
            textureOffsetX + textureScale_X * goalPosition.x,
            textureOffsetY + textureScale_Y * goalPosition.y));

    }
    /// <summary>
    /// 終点を取得する。
    /// </summary>
    /// <returns>終点を取得する。</returns>
    public POINT GetGoalPosition()
    {
        return goalPosition;
    }


    /// <summary>
    /// 背景画像を始点に合わせて切り取る。
    /// 始点の選択ウインドウを閉じる時に呼び出してください。
    /// </summary>
    public void ResetBackImage()
    {
        // Uses the same offset formula as SetGoalPosition, and also reloads mainTexture from the
        // MapTool's current background so a newly chosen image appears.
        MeshRenderer meshRenderer = myTransform.Find("RoomBG").GetComponent<MeshRenderer>();
        meshRenderer.material.SetTextureOffset("_MainTex", new Vector2(
            textureOffsetX + textureScale_X * goalPosition.x,
            textureOffsetY + textureScale_Y * goalPosition.y));
        meshRenderer.material.mainTexture = mapTool.BackGroundImage.GetImage();

    }
    /// <summary>
    /// 壁を設定する。
    /// </summary>
    /// <param name="dir">向き</param>
    /// <param name="type">タイプ</param>
    public void SetWall(int dir, int type)
    {
        // Directions other than 0-3 change no wall objects. The wall field has four entries, so
        // dir must still be 0-3 when it is stored below.
        switch (dir)
        {
            case 0:
                foreach (GameObject obj in wallObjUp)
                {
                    obj.SetActive(false);
                }
                // Up and down walls use type only as an index into their array.
                wallObjUp[type].SetActive(true);
                break;
            case 1:
                foreach (GameObject obj in wallObjRight)
                {
                    obj.SetActive(false);
                }
                // Right and left walls: types below Door index the array directly. Door and higher
                // all show element 3, and its Door component gets type minus DoorGold as its lock
                // type, so type DoorGold gives lock type 0.
                if (type < (int)RoomWallType.Door)
                {
                    wallObjRight[type].SetActive(true);
                }
                else
                {
                    wallObjRight[3].SetActive(true);
                    wallObjRight[3].GetComponent<Door>().InitLockTypeForTool(type - (int)RoomWallType.DoorGold);
                }
                break;
            case 2:
                foreach (GameObject obj in wallObjDown)
                {
                    obj.SetActive(false);
                }
                wallObjDown[type].SetActive(true);
                break;
            case 3:
                foreach (GameObject obj in wallObjLeft)
                {
                    obj.SetActive(false);
                }
                if (type < (int)RoomWallType.Door)
                {
                    wallObjLeft[type].SetActive(true);
                }
                else
                {
                    wallObjLeft[3].SetActive(true);
                    wallObjLeft[3].GetComponent<Door>().InitLockTypeForTool(type - (int)RoomWallType.DoorGold);
                }
                break;
            default:
                break;
        }
        // The raw type is stored, not the array index, so a door's lock variant survives
        // ConverteToData.
        this.wall[dir] = type;
    }
    /// <summary>
    /// この部屋に鍵と鎖を設置する。
    /// </summary>
    /// <param name="beTied">鎖と鍵を設置するかどうか</param>
    public void SetChainLock(bool beTied)
    {
        // Each true call creates a new chain lock through the factory. False destroys the current
        // one and clears the reference that ConverteToData checks.
        if (beTied)
        {
            chainsAndLock = objectFactory.CreateRoomChainLock(myTransform);
        }
        else
        {
            Destroy(chainsAndLock);
            chainsAndLock = null;
        }
    }
    /// <summary>
    /// 部屋のオブジェクト配置。
    /// </summary>
    /// <param name="type">オブジェクトの種類</param>
    public bool AddGeneralObject(RoomObject.ObjectType type, int extraType = 0)
    {
        // New objects start at the room's origin. At the end they are attached to the top
        // transform of this room's hierarchy rather than to the room itself.
        Vector3 pos = myTransform.position;
        GameObject addObject = null;
        switch (type)
        {
            case RoomObject.ObjectType.Compass:
                // Compass has no limit. The slot is the variant and the factory subtype is
                // variant*10. Example: extraType 2 uses slot 2 with subtype 20.
                generalObject[0 + extraType] = addObject
                        = objectFactory.CreateRoomObject(type, pos, extraType * 10, true);
                break;
            case RoomObject.ObjectType.Mirror:
                // Mirrors, and phones below, allow at most two per variant across the whole map,
                // counted on MapTool. When the limit is reached nothing is created and the method
                // returns false.
                if (mapTool.setMirrorCount[extraType] < 2)
                {
                    mapTool.setMirrorCount[extraType]++;
                    addObject = generalObject[3 + extraType] =
                        objectFactory.CreateRoomObject(type, pos, extraType * 10, true);
                }
                break;
            case RoomObject.ObjectType.Phone:
                if (mapTool.setPhoneCount[extraType] < 2)
                {
                    mapTool.setPhoneCount[extraType]++;
                    addObject = generalObject[6 + extraType] =
                            objectFactory.CreateRoomObject(type, pos, extraType * 10, true);
                }
                break;
            case RoomObject.ObjectType.Closet:
                // Closet takes the first of three closet variants with fewer than two placed, with
                // subtype j*10. If all three are full, nothing is created.
                for (int j = 0; j < 3; j++)
                {
                    if (mapTool.setClosetType[j] < 2)
                    {
                        addObject = generalObject[9] =
                            objectFactory.CreateRoomObject(type, pos, j * 10, true);
                        mapTool.setClosetType[j]++;
                        break;
                    }
                }
                break;
            case RoomObject.ObjectType.Key:
                addObject = generalObject[10] =
                    objectFactory.CreateRoomObject(type, pos, 0, true);
                break;
            case RoomObject.ObjectType.Ventilator:
                // Ventilator takes the first free (type_index, index) pair among 3×2, with subtype
                // type_index*10+index, so (1,0) gives 10. Pushing both loop variables to their
                // limits, together with the break, leaves both loops. Column 2 belongs to
                // switches.
                for (int type_index = 0; type_index < 3; type_index++)
                {
                    for (int index = 0; index < 2; index++)
                    {
                        if (!mapTool.setVentilatorType[type_index, index])
                        {
                            addObject = generalObject[11] =
                                objectFactory.CreateRoomObject(type, pos, type_index * 10 + index, false);
                            mapTool.setVentilatorType[type_index, index] = true;
                            type_index = 3;
                            index = 2;
                            break;
                        }
                    }
                }
                break;
            case RoomObject.ObjectType.VentilatorSwitch:
                for (int j = 0; j < 3; j++)
                {
                    // Column 2 of setVentilatorType marks the single switch allowed for each
                    // ventilator variant.
                    if (!mapTool.setVentilatorType[j, 2])
                    {
                        addObject = generalObject[12] =
                                   objectFactory.CreateRoomObject(type, pos, j * 10, true);
                        mapTool.setVentilatorType[j, 2] = true;
                        break;
                    }
                }
                break;
            case RoomObject.ObjectType.Magnetic:
                addObject = generalObject[13] =
                    objectFactory.CreateRoomObject(type, pos, 0, true);
                break;
            case RoomObject.ObjectType.Ladder:
                addObject = generalObject[14] =
                        objectFactory.CreateRoomObject(type, pos, 0, true);
                break;
            case RoomObject.ObjectType.Bomb:
                addObject = generalObject[15] =
                        objectFactory.CreateRoomObject(type, pos, 0, true);
                break;
            case RoomObject.ObjectType.Subway:
                // Subway allows at most two across the map.
                if (mapTool.setSubwayCount < 2)
                {
                    addObject = generalObject[16] =
                            objectFactory.CreateRoomObject(type, pos, 0, true);
                    mapTool.setSubwayCount++;
                }
                break;
            default:
                break;
        }
        // False means a limit blocked creation or the type has no case.
        if (addObject == null)
        {
            return false;
        }
        addObject.transform.parent = myTransform.root;
        return true;
    }

    /// <summary>
    /// Load path: rebuilds an object from a saved data ID and an x offset added to the room's
    /// position. Map-wide counters are incremented without limit checks. The variant is
    /// extraType/10, so extraType 21 gives type_index 2.
    /// </summary>
    public void AddGeneralObject(int objectID, float position_x)
    {
        var position = myTransform.position + new Vector3(position_x, 0f, 0f);
        int extraType;
        var type = ObjectIDInSaveLoadData.ConvertDataIDToType(objectID, out extraType);
        var addObject=default(GameObject);
        int type_index=extraType/10;
        switch (type)
        {
            case RoomObject.ObjectType.Compass:
                addObject = generalObject[0 + type_index] =
                        objectFactory.CreateRoomObject(type, position, extraType, true);
                break;
            case RoomObject.ObjectType.Mirror:
                mapTool.setMirrorCount[type_index]++;
                addObject = generalObject[3 + type_index] =
                    objectFactory.CreateRoomObject(type, position, extraType, true);
                break;
            case RoomObject.ObjectType.Phone:

                mapTool.setPhoneCount[type_index]++;
                addObject = generalObject[6 + type_index] =
                        objectFactory.CreateRoomObject(type, position, extraType, true);
                break;
            case RoomObject.ObjectType.Closet:

                addObject = generalObject[9] =
                    objectFactory.CreateRoomObject(type, position, extraType, true);
                mapTool.setClosetType[type_index]++;
                break;
            case RoomObject.ObjectType.Key:
                addObject = generalObject[10] =
                    objectFactory.CreateRoomObject(type, position, extraType, true);
                break;
            case RoomObject.ObjectType.Ventilator:
                addObject = generalObject[11] =
                        objectFactory.CreateRoomObject(type, position, extraType, true);
                // A loaded ventilator marks the first free of columns 0 and 1 for its variant. If
                // both are already set, neither changes.
                if (!mapTool.setVentilatorType[type_index, 0])
                {
                    mapTool.setVentilatorType[type_index, 0] = true;
                }
                else if (!mapTool.setVentilatorType[type_index, 1])
                {
                    mapTool.setVentilatorType[type_index, 1] = true;
                }
                break;
            case RoomObject.ObjectType.VentilatorSwitch:
                addObject = generalObject[12] =
                        objectFactory.CreateRoomObject(type, position, extraType, true);
                mapTool.setVentilatorType[type_index, 2] = true;
                break;
            case RoomObject.ObjectType.Magnetic:
                addObject = generalObject[13] =
                    objectFactory.CreateRoomObject(type, position, extraType, true);
                break;
            case RoomObject.ObjectType.Ladder:
                addObject = generalObject[14] =
                        objectFactory.CreateRoomObject(type, position, extraType, true);
                break;
            case RoomObject.ObjectType.Bomb:
                addObject = generalObject[15] =
                        objectFactory.CreateRoomObject(type, position, extraType, true);
                break;
            case RoomObject.ObjectType.Subway:
                addObject = generalObject[16] =
                        objectFactory.CreateRoomObject(type, position, extraType, true);
                mapTool.setSubwayCount++;
                break;
            default:
                break;
        }
        addObject.transform.parent = transform.root;
    }

    /// <summary>
    /// For compass, mirror, phone and closet, extraType must be the variant used when adding,
    /// because it picks the slot and the counter. Ventilator and switch read their variant from the
    /// placed object's component.
    /// </summary>
    public void DeleteGeneralObject(RoomObject.ObjectType type, int extraType)
    {
        int index = 0;
        switch (type)
        {
            case RoomObject.ObjectType.Compass:
                index = 0 + extraType;
                break;
            case RoomObject.ObjectType.Mirror:
                index = 3 + extraType;
                mapTool.setMirrorCount[extraType]--;
                break;
            case RoomObject.ObjectType.Phone:
                index = 6 + extraType;
                mapTool.setPhoneCount[extraType]--;
                break;
            case RoomObject.ObjectType.Closet:
                index = 9;
                mapTool.setClosetType[extraType]--;
                break;
            case RoomObject.ObjectType.Key:
                index = 10;
                break;
            case RoomObject.ObjectType.Ventilator:
                index = 11;
                Debug.Log(generalObject[index]);
                Ventilator vent = generalObject[index].GetComponent<Ventilator>();
                // Clears the highest occupied column first (1, then 0) for the ventilator's
                // variant, so the count of marked slots drops by one.
                for (int count = 1; count >= 0; count--)
                {
                    if (mapTool.setVentilatorType[vent.ventilatorType, count])
                    {
                        mapTool.setVentilatorType[vent.ventilatorType, count] = false;
                        break;
                    }
                }

                break;
            case RoomObject.ObjectType.VentilatorSwitch:
                index = 12;
                VentilatorSwitch ventSwi = generalObject[index].GetComponent<VentilatorSwitch>();
                mapTool.setVentilatorType[ventSwi.ventilatorType, 2] = false;
                break;
            case RoomObject.ObjectType.Magnetic:
                index = 13;
                break;
            case RoomObject.ObjectType.Ladder:
                index = 14;
                break;
            case RoomObject.ObjectType.Bomb:
                index = 15;
                break;
            case RoomObject.ObjectType.Subway:
                index = 16;
                mapTool.setSubwayCount--;
                break;
            default:
                break;
        }
        // The slot is destroyed and cleared, so ConverteToData no longer saves it.
        Destroy(generalObject[index]);
        generalObject[index] = null;
    }

    /// <summary>
    /// 宝箱部品を置く。
    /// </summary>
    /// <param name="type">宝箱部品のタイプ</param>
    public void AddDollParts(int type)
    {
        // Doll part types are 1-based here, and the factory receives type-1.
        GameObject partObj = objectFactory.CreateWodenDollParts(myTransform.position, type - 1);
        partObj.transform.parent = transform.root;
        partObj.GetComponent<WodenDollParts>().Init(0, 0,0);
        // SortedDictionary.Add throws on a duplicate key. IsSetPartsOfDoll lets callers check
        // first.
        dollPartObjectList.Add(type, partObj);
    }
    /// <summary>
    /// 宝箱部品を取り除く。
    /// </summary>
    public void RemoveDollParts(int type)
    {
        GameObject partObj = null;
        if (dollPartObjectList.TryGetValue(type, out partObj))
        {
            Destroy(partObj);
            dollPartObjectList.Remove(type);
        }
    }

    /// <summary>
    /// 配置されている宝箱部品のタイプを取得する。
    /// </summary>
    public int[] GetDollParts()
    {
        // Returns null rather than an empty array when no parts are placed.
        if (dollPartObjectList.Count == 0)
        {
            return null;
        }
        int[] typeIDList = new int[dollPartObjectList.Count];
        int i = 0;
        foreach (var typeID in dollPartObjectList.Keys)
        {
            typeIDList[i++] = typeID;
        }
        return typeIDList;
    }
    /// <summary>
    /// 引数より同じタイプの宝箱部品を配置したら、はい(true)。配置してなければ(false)。
    /// </summary>
    public bool IsSetPartsOfDoll(int type)
    {
        GameObject partObj = null;
        if (dollPartObjectList.TryGetValue(type, out partObj))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 部屋の情報をデータに転換する。
    /// </summary>
    public void ConverteToData()
    {
        // Release and ClearGeneralObjectList run first so repeated conversions do not pile up
        // entries in the shared data object.
        data.Release();
        RoomObject roomObject = null;

        data.ClearGeneralObjectList();
        foreach (GameObject obj in generalObject)
        {
            if (obj != null)
            {
                roomObject = obj.GetComponent<RoomObject>();
                // Each object is saved as its data ID plus localPosition.x. The load overload adds
                // that value to the room's x when recreating it.
                data.SetGeneralObject(ObjectIDInSaveLoadData.ConvertTypeToDataID(roomObject), roomObject.transform.localPosition.x);
            }
        }

        data.SetArrondWalls(wall[0], wall[1], wall[2], wall[3]);
        foreach (var type in dollPartObjectList.Keys)
        {
            data.AddPartsOfDoll(type);
        }
        data.SetGoalPoint(goalPosition);
        data.SetStartPoint(startPosition);

        // Set the position of IAP phone.
        data.SetIAP_PhonePostion(phone_iap.transform.localPosition.x);

        // The tied attribute is derived only from whether a chain lock object currently exists.
        if (chainsAndLock != null)
        {
            data.SetAttribute(DataRoom.ROOM_ATTRIBUTE.BETIED);
        }
        else
        {
            data.SetAttribute(DataRoom.ROOM_ATTRIBUTE.DEFAULT);
        }
    }

    /// <summary>
    /// 編集する場合、編集するデータを引数で部屋の編集用として使用する。
    /// </summary>
    public void SetEditRoom(DataRoom roomData, bool exit, bool hero)
    {
        // The caller's object becomes this room's data, so later ConverteToData calls write into
        // it. The steps run in order: walls, objects, goal and background, doll parts, exit, hero,
        // chain.
        data = roomData;
        startPosition = roomData.GetStartPoint();
        // This local hides the field. SetWall writes each value back into the field.
        int[] wall = data.GetWall();

        // Set the walls.
        for (int i = 0; i < 4; i++)
        {
            SetWall(i, wall[i]);
        }

        // Resume the positions of General Objects.
        var generalObj = data.GetGeneralObject();
        
        foreach(var obj in generalObj)
        {
            // Replaying saved objects raises the MapTool counters, so loaded rooms count against
            // the placement limits.
            AddGeneralObject(obj.ID, obj.PositionX);
        }

        // Set the goal position, then the background image will be modified.
        SetGoalPosition(data.GetGoalPoint().x, data.GetGoalPoint().y);

        // Set the wooden doll parts.
        var partsnumberOfDoll = data.PartsnumbersOfDoll;
        for (int i = 0; i < partsnumberOfDoll.Length; i++)
        {
            AddDollParts(partsnumberOfDoll[i]);
        }
        // Set the goal area in.
        if (exit)
        {
            // SetExitObject also hides the IAP phone and takes the exit from any other room.
            SetExitObject();
        }
        // Set the start area in.
        if (hero)
        {
            SetHeroObject();
        }

        // Set the chain and lock in if the room were tied.
        if (roomData.GetAttribute() == DataRoom.ROOM_ATTRIBUTE.BETIED)
        {
            SetChainLock(true);
        }
    }

    /// <summary>
    /// Set the position of Phone IAP (local).
    /// </summary>
    public void SetIAPPhonePostion(float positon_x)
    {
        // Only the local x changes; y and z keep their current values.
        Vector3 pos = phone_iap.transform.localPosition;
        pos.x = positon_x;
        phone_iap.transform.localPosition = pos;
    }

    /// <summary>
    /// イベントの発生部屋とするIDを設定します。
    /// </summary>
    public void SetEventRoomID(int id)
    {
        // The event ID is stored on the data object, not in the eventID field.
        data.SetEventRoomID(id);
    }
    /// <summary>
    /// イベントの発生部屋IDを取得します。
    /// </summary>
    public int GetEventRoomID()
    {
        return data.GetEventRoomID();
    }

    private void Awake()
    {
        // myTransform is cached first because nearly every other method reads it.
        myTransform = transform;

        foreach (GameObject obj in wallObjUp)
        {
            obj.SetActive(false);
        }
        // Variant 0 is shown on every side, matching the wall field's default of zero.
        wallObjUp[0].SetActive(true);

        foreach (GameObject obj in wallObjDown)
        {
            obj.SetActive(false);
        }
        wallObjDown[0].SetActive(true);

        foreach (GameObject obj in wallObjRight)
        {
            obj.SetActive(false);
        }
        wallObjRight[0].SetActive(true);

        foreach (GameObject obj in wallObjLeft)
        {
            obj.SetActive(false);
        }
        wallObjLeft[0].SetActive(true);

        MeshRenderer meshRenderer = myTransform.Find("RoomBG").GetComponent<MeshRenderer>();
        // The X step is a sixth of the material's existing X tiling. Y uses a fixed ratio of
        // 150/810 ≈ 0.1852. Start writes both back as the texture scale.
        textureScale_X = meshRenderer.material.GetTextureScale("_MainTex").x / 6f;
        textureScale_Y = 150f / 810f;

        // IAPの出力。
        mapTool = GameObject.Find("MapTool").GetComponent<MapTool>();
        // The phone is created at the room's origin and parented to the room. DeleteExitObject and
        // SetExitObject toggle it.
        phone_iap = objectFactory.CreateCellPhone(myTransform.position, true);
        phone_iap.transform.parent = myTransform;
    }

    // Use this for initialization
    void Start()
    {
        // Runs after every Awake, so the MapTool and the scales computed in Awake are ready.
        MeshRenderer meshRenderer = myTransform.Find("RoomBG").GetComponent<MeshRenderer>();
        meshRenderer.material.mainTexture = mapTool.BackGroundImage.GetImage();
        meshRenderer.material.SetTextureScale("_MainTex", new Vector2(textureScale_X, textureScale_Y));
    }

    // Update is called once per frame
    void Update()
    {
        // Right-click editing works only while this room is in edit mode.
        if (Input.GetMouseButtonDown(1) && isEdit)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();

            // The inverted mask hits every layer except "room", so the ray reaches objects inside
            // the room rather than the room's own collider. The range is 1000 units.
            int maskBit = 1 << LayerMask.NameToLayer("room");
            maskBit = ~maskBit;
            if (Physics.Raycast(ray, out hit, 1000f, maskBit))
            {
                var obj = hit.transform.GetComponent<RoomObject>();
                if (obj != null)
                {
                    var roomObj = obj.GetObjectType();
                    switch (roomObj)
                    {
                        case RoomObject.ObjectType.Key:
                            {
                                Key key = obj as Key;
                                if (key != null)
                                {
                                    int type = key.KeyType;
                                    Vector3 pos = new Vector3(key.transform.position.x, myTransform.position.y);

                                    Destroy(key.gameObject);
                                    // The key type cycles 0 → 1 → 2 → 0. The replacement key keeps
                                    // the old key's x and takes the room's y.
                                    if (type < 2)
                                    {
                                        type++;
                                    }
                                    else
                                    {
                                        type = 0;
                                    }
                                    generalObject[10] = objectFactory.CreateRoomObject(RoomObject.ObjectType.Key, pos, type, false);
                                    generalObject[10].transform.parent = myTransform;
                                }
                                break;
                            }
                    }
                }
            }
        }
    }

    void OnMouseUp()
    {
        // The previously edited room gets its collider back and leaves edit mode before this room
        // takes its place.
        if (mapTool.editRoom != null)
        {
            mapTool.editRoom.EnabledColider = true;
        }

        mapTool.editRoom = this;
        mapTool.viewEditRoom.SetViewEditRoom(GetRoomData(), roomID);
    }

    /// <summary>
    /// The factory is looked up by name only while the cached value is null, so a failed lookup
    /// returns null and is retried on the next access.
    /// </summary>
    ObjectFactory objectFactory
    {
        get
        {
            if (_objectFactory == null)
            {
                GameObject obj = GameObject.Find("ObjectFactory");
                if (obj != null)
                {
                    _objectFactory = obj.GetComponent<ObjectFactory>();
                }
            }
            return _objectFactory;
        }
    }
}
