/*
 * Builds the game's scene objects from prefabs: the hero for play and for the costume shop, the
 * marionette and its parts, rooms with walls, doors and chain locks, room items and in-app items.
 * Prefabs come from the Inspector-filled arrays or are loaded from Resources on first use, and
 * costume prefabs are cached per costume so each one is loaded only once. The component survives
 * scene loads, fills the costume-to-file-name map in Awake, and fills an empty RoomsObject from
 * the IngameObject folder when the Intro or MapTool scene loads. Each spawn position gets a layer
 * value subtracted from z, so different kinds of object sit at different depths.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Positions in these arrays are fixed by the code below: CharacterCore holds the in-game hero at
/// 0, the marionette at 1 and the shop hero at 2. RoomComponent holds the room at 0, walls at type
/// + direction * 3, doors at 13 and 14, and the chain lock at 15.
/// </summary>
public class ObjectFactory : MonoBehaviour
{
    //오브젝트 팩토리의 오브젝트를 레퍼런스하기 위해 추가
    public GameObject[]
        CharacterCore, //캐릭터와 마리오넷
        RoomComponent, //방을 구성하는 컴포넌트들(벽, 바닥, 벽에 장착하는 오브젝트, 문 등등)
        RoomsObject,
        WodenDoll,
        InappObject;

    /// <summary>
    /// Each creator subtracts one of these from the spawn z. layer1 and layer2 are not assigned in
    /// the code shown here, so they keep whatever value they start with.
    /// </summary>
    float layer1, layer2; //게임오브젝트 생성시 z값에서 사용할 값
    float layer3 = 2;

    /// <summary>
    /// Maps each costume to the file name shared by its in-game and shop prefabs. A costume missing
    /// from this map makes both creators throw KeyNotFoundException.
    /// </summary>
    SortedDictionary<HeroCostume, string> costumeName = new SortedDictionary<HeroCostume, string>();
    /// <summary>
    /// Caches loaded costume prefabs, separately for in-game and shop versions, so repeated hero
    /// creation skips Resources.Load.
    /// </summary>
    SortedDictionary<HeroCostume, GameObject> IngameCostumes = new SortedDictionary<HeroCostume, GameObject>();
    SortedDictionary<HeroCostume, GameObject> ShopCostumes = new SortedDictionary<HeroCostume, GameObject>();

    public GameObject CreateHero(Vector3 position, HeroCostume setCostume = HeroCostume.DEFAULT, bool removeScript = false)
    {
        // With layer3 = 2, a spawn at (0,0,0) becomes (0,0,-2) before the prefab's own position
        // offset is added.
        position.z -= layer3;
        if (CharacterCore[0] == null)
        {
            // Sound events are attached to the loaded prefab's animation, not to an instance, so
            // they are registered once and every later instance inherits them.
            CharacterCore[0] = Resources.Load("HeroCostume/InGame/Ann") as GameObject;
            AniTimeLineSound.SetAnimtationEvent(CharacterCore[0].transform.Find("ann_ani").animation, AniSoundEvent.AnimationModel.ANN);
        }
        GameObject obj = Instantiate(CharacterCore[0], position + CharacterCore[0].transform.position, Quaternion.identity) as GameObject;
        var charScript = obj.GetComponent<Character>();

        GameObject costumeObj = null;
        // On a cache miss the prefab is loaded and stored under this costume, so later calls skip
        // the load.
        if (!IngameCostumes.TryGetValue(setCostume, out costumeObj))
        {
            string filePath = "HeroCostume/InGame/" + costumeName[setCostume];
            costumeObj = Resources.Load(filePath) as GameObject;
            IngameCostumes.Add(setCostume, costumeObj);
        }
        GameObject costumeInstance = Instantiate(costumeObj) as GameObject;
        CostumeBody costumeBody = costumeInstance.GetComponent<CostumeBody>();
        Transform obj_ani = charScript.transform.Find("ann_ani");
        LODGroup setLODs = obj_ani.GetComponent<LODGroup>();
        LOD[] LODs = new LOD[2];

        // The character takes over the costume's renderers so its high-detail (index 0) and
        // low-detail (index 1) body, eye and face parts come from the chosen costume.
        charScript.renderBody[0] = costumeBody.RenderBody[0] as SkinnedMeshRenderer;
        charScript.renderBody[1] = costumeBody.RenderBody[1] as SkinnedMeshRenderer;
        charScript.renderEye[0] = costumeBody.RenderEye[0] as SkinnedMeshRenderer;
        charScript.renderEye[1] = costumeBody.RenderEye[1] as SkinnedMeshRenderer;
        charScript.renderFace = costumeBody.RendFace as SkinnedMeshRenderer;
        charScript.breathFX = costumeBody.BreathFX;

        // The lamp renderers come from the character itself and the rest from the costume. The
        // first level shows while the hero fills at least 25% of screen height, the second down to
        // 1%, and below that it is culled.
        LODs[0] = new LOD(0.25f, new Renderer[] { charScript.renderBody[0], charScript.renderEye[0], charScript.renderLamp[0], charScript.renderLampGlass[0] });
        LODs[1] = new LOD(0.01f, new Renderer[] { charScript.renderBody[1], charScript.renderEye[1], charScript.renderLamp[1], charScript.renderLampGlass[1] });
        setLODs.SetLODS(LODs);
        // The costume is merged into the animated body first, and only then are bounds
        // recalculated so they cover the new meshes.
        costumeBody.CombineToCharacter(obj_ani);
        setLODs.RecalculateBounds();

        //게임 구동 인형을 만들기 위해 Character 스크립트를 제거함
        if (removeScript)
        {
            // Destroy is deferred to the end of the frame, so charScript can still be used on the
            // next line to find the CharacterController.
            Destroy(charScript);
            Destroy(charScript.GetComponent<CharacterController>());
        } 
        return obj;
    }

    /// <summary>
    /// Returns a fresh, unparented instance of the shop version of the costume, loading and caching
    /// the prefab on first use.
    /// </summary>
    public GameObject CreateCostumeShopHeroBody(HeroCostume setCostume)
    {
        GameObject costumeObj = null;
        if (!ShopCostumes.TryGetValue(setCostume, out costumeObj))
        {
            string filePath = "HeroCostume/ShopCostume/" + costumeName[setCostume];
            costumeObj = Resources.Load(filePath) as GameObject;
            ShopCostumes.Add(setCostume, costumeObj);
        }
        GameObject costumeInstance = Instantiate(costumeObj) as GameObject;

        return costumeInstance;
    }
    /// <summary>
    /// The returned object's name is the costume's enum name, and ChangeHeroCostume relies on that
    /// name to skip a costume the figure already wears.
    /// </summary>
    public GameObject CreateHeroforCostumeShop(Vector3 setPosition, HeroCostume setCostume)
    {
        if (CharacterCore[2] == null)//캐릭터들 로드전 오류 방지
        {
            CharacterCore[2] = Resources.Load("HeroCostume/ShopCostume/ann") as GameObject;
        }
        GameObject obj = Instantiate(CharacterCore[2], setPosition, Quaternion.identity) as GameObject;

        //인스턴스의 이름을 의상 인덱스로 변경해줌.
        obj.name = setCostume.ToString();
        GameObject costumeInstance = CreateCostumeShopHeroBody(setCostume);

        //Prefab 으로 만들어진 의상을 Instantiate시켜 인스턴스된 캐릭터 오브젝트의 하위로 넣어줌.
        //우선 Character과 동일한 트랜스폼 값을 넣고, 하위로 연결
        costumeInstance.transform.parent = obj.transform;
        costumeInstance.transform.localPosition = Vector3.zero;
        //의상에 포함된 자식 트랜스폼을 몸체에 Reparenting 시키고, 의상은 지워줌.
        while (costumeInstance.transform.GetChildCount() != 0)
        {
            // Reparenting removes the child from the costume's list, so index 0 always points to
            // the next child and the loop ends once the costume is empty.
            costumeInstance.transform.GetChild(0).parent = obj.transform;
        }
        // The empty costume shell is removed once all of its parts belong to the hero object.
        Destroy(costumeInstance);
        return obj;
    }
    /// <summary>
    /// Does nothing if the figure already wears that costume; otherwise the figure's parts are
    /// replaced in place, so the caller's reference stays valid.
    /// </summary>
    public void ChangeHeroCostume(GameObject costume, HeroCostume setCostume)
    {
        // The name check depends on the figure having been named after its costume by
        // CreateHeroforCostumeShop or an earlier call here.
        if (costume.name == setCostume.ToString()) return;
        // Destroy is deferred, so looping over the children while destroying them does not disturb
        // the enumeration.
        foreach (Transform child in costume.transform)
            Destroy(child.gameObject);
        // A whole new shop figure is built and then emptied into the existing object; the identity
        // local transform makes its parts keep their pose relative to the caller's object.
        GameObject newFigure = CreateHeroforCostumeShop(costume.transform.position, setCostume);
        newFigure.transform.parent = costume.transform;
        newFigure.transform.localPosition = Vector3.zero;
        newFigure.transform.localRotation = Quaternion.identity;
        newFigure.transform.localScale = Vector3.one;
        while (newFigure.transform.GetChildCount() != 0)
        {
            newFigure.transform.GetChild(0).parent = costume.transform;
        }
        Destroy(newFigure);
        // The name is updated last so that a repeat call with the same costume returns early.
        costume.name = setCostume.ToString();
    }

    public GameObject CreateWodenDoll(Vector3 position)
    {
        if (CharacterCore[1] == null)
        {
            CharacterCore[1] = Resources.Load("marionette") as GameObject;
            AniTimeLineSound.SetAnimtationEvent(CharacterCore[1].transform.Find("marionette_ani").animation, AniSoundEvent.AnimationModel.MARIONETTE);
        }

        // The marionette spawns 2 units forward in z and 8.5 units up; CreateWodenDollParts moves
        // its parts 8.5 units down instead.
        position.z -= layer3;
        position.y += 8.5f;

        GameObject obj = CharacterCore[1];
        // The prefab's rotation is kept here, unlike the hero, which is always spawned with
        // identity rotation.
        return Instantiate(obj, position + obj.transform.position, obj.transform.rotation) as GameObject;
    }

    public GameObject CreateRoom(Vector3 position)
    {
        GameObject obj = Instantiate(RoomComponent[0], position, Quaternion.identity) as GameObject;
        return obj;
    }

    /// <summary>
    /// Returns null for None, for unknown types, and for door types on a side other than 1 or 3.
    /// </summary>
    public GameObject CreateRoomWall(int wallDir, RoomWallType wallType, Vector3 roomPosition)
    {
        GameObject obj = null;
        switch (wallType)
        {
            case RoomWallType.None: break;
            case RoomWallType.Gold:
            case RoomWallType.Crack:
            case RoomWallType.Collapse:
                // With the three wall types sharing one block per direction, for example a type
                // value of 1 with wallDir 2 gives index 1 + 6 = 7.
                int wallIndex = (int)wallType + wallDir * 3;
                obj = Instantiate(RoomComponent[wallIndex], roomPosition + RoomComponent[wallIndex].transform.position, RoomComponent[wallIndex].transform.rotation) as GameObject;
                break;
            case RoomWallType.Door:
            case RoomWallType.DoorGold:
            case RoomWallType.DoorSilver:
            case RoomWallType.DoorBronze:
                if (wallDir == 1) //(상)
                    obj = Instantiate(RoomComponent[13], roomPosition + RoomComponent[13].transform.position, RoomComponent[13].transform.rotation) as GameObject;
                else if (wallDir == 3) //(하)
                    obj = Instantiate(RoomComponent[14], roomPosition + RoomComponent[14].transform.position, RoomComponent[14].transform.rotation) as GameObject;
                if (obj != null)
                {
                    // DoorGold maps to lock type 0 and each other door type to its offset from
                    // DoorGold in the enum.
                    int lockType = (int)wallType - (int)RoomWallType.DoorGold; //문타입 > 오픈타입으로 변환
                    Door doorScript = obj.GetComponent<Door>();
                    doorScript.InitLockType(lockType);
                }
                break;
            default: break;
        }
        return obj;
    }

    public GameObject CreateRoomChainLock(Transform setRoom)
    {
        // The lock is parented to the room and placed at the room's origin.
        GameObject obj = Instantiate(RoomComponent[15]) as GameObject;
        obj.transform.parent = setRoom;
        obj.transform.localPosition = Vector3.zero;

        return obj;
    }

    public GameObject CreateRoomObject(int objectID, Vector3 position, bool isToolObject = false)
    {
        int subType = 0; //Exit(0), Ladder(1)는 subType을 가지지 않는다.
        // The saved ID is split into an object type and a subType, and the type-based overload
        // does the rest.
        RoomObject.ObjectType objType = ObjectIDInSaveLoadData.ConvertDataIDToType(objectID, out subType);

        return CreateRoomObject(objType, position, subType, isToolObject);
    }
    public GameObject CreateRoomObject(RoomObject.ObjectType createObjectType, Vector3 position, int subType = 0, bool isToolObject = false)
    {
        GameObject obj = null;
        // For most types the tens digit of subType picks a variant (subType / 10) and the ones
        // digit is a flag: for example 21 gives variant 2, and for a ventilator the 1 turns on
        // poison gas.
        switch (createObjectType) //subType은 10단계이므로 구성후 나누기 10하거나 modular 10을 해서 사용
        {
            //1 Layer : 집 껍데기
            case RoomObject.ObjectType.Ladder:
                position.z -= layer2; //은폐 오브젝트(1레이어)
                obj = Instantiate(RoomsObject[11], position + RoomsObject[11].transform.position, RoomsObject[11].transform.rotation) as GameObject;
                break;
            case RoomObject.ObjectType.Exit:
                position.z -= layer1; //불필요 오브젝트(2레이어)
                obj = Instantiate(RoomsObject[10], position + RoomsObject[10].transform.position, RoomsObject[10].transform.rotation) as GameObject;
                break;

            case RoomObject.ObjectType.Phone:
                position.z -= layer2; //옷장, 폰 (2레이어)
                GameObject phone = RoomsObject[12];
                obj = Instantiate(phone, position + phone.transform.position, phone.transform.rotation) as GameObject;
                obj.GetComponent<Phone>().SetSubType(subType / 10);
                break;
            case RoomObject.ObjectType.Closet:
                //옷장
                position.z -= layer2; //옷장, 폰 (2레이어)
                GameObject closet = RoomsObject[1];
                obj = Instantiate(closet, position + closet.transform.position, closet.transform.rotation) as GameObject;
                obj.GetComponent<Closet>().SetSubType(subType / 10);
                break;

            //3 Layer - 게임 클리어 요소요소
            case RoomObject.ObjectType.Mirror:
                position.z -= layer1; //불필요 오브젝트
                // Mirror variants sit in consecutive slots starting at 7, so subType 10 selects
                // RoomsObject[8].
                GameObject mirror = RoomsObject[7 + subType / 10];
                obj = Instantiate(mirror, position + mirror.transform.position, mirror.transform.rotation) as GameObject;
                break;
            case RoomObject.ObjectType.Ventilator:
                position.z -= layer2; //은폐 오브젝트(1레이어)
                GameObject ventilator = RoomsObject[13];
                obj = Instantiate(ventilator, position + ventilator.transform.position, ventilator.transform.rotation) as GameObject;
                obj.GetComponent<Ventilator>().SetSubType(subType / 10);
                if (subType % 10 == 1) //isPoison
                    obj.GetComponent<Ventilator>().SetPoisonGas();
                RemoveLightParts(obj);
                break;
            case RoomObject.ObjectType.Magnetic:
                position.z -= layer1; //불필요 오브젝트(2레이어)
                obj = Instantiate(RoomsObject[6], position + RoomsObject[6].transform.position, RoomsObject[6].transform.rotation) as GameObject;
                break;
            case RoomObject.ObjectType.Compass:
                position.z -= layer1; //불필요 오브젝트(2레이어)
                GameObject compass = RoomsObject[2];
                obj = Instantiate(compass, position + compass.transform.position, compass.transform.rotation) as GameObject;
                obj.GetComponent<Compass>().SetSubType(subType / 10);
                break;
            case RoomObject.ObjectType.Bomb:
                position.z -= layer2; //은폐 오브젝트(1레이어)
                obj = Instantiate(RoomsObject[0], position + RoomsObject[0].transform.position, RoomsObject[0].transform.rotation) as GameObject;
                break;
            case RoomObject.ObjectType.Key:
                position.z -= layer3;
                // Unlike the other types, the key uses subType directly as an offset: subType 1
                // selects RoomsObject[4].
                var key = RoomsObject[3 + subType];
                obj =  Instantiate(key, position + key.transform.position, key.transform.rotation) as GameObject;
                break;
            case RoomObject.ObjectType.VentilatorSwitch:
                // The switch ends up 2.8 units farther along z than other layer2 objects: z
                // becomes z - layer2 + 2.8.
                position.z -= layer2 -2.8f; //은폐 오브젝트(1레이어)
                GameObject ventilatorSwitch = RoomsObject[14];
                obj = Instantiate(ventilatorSwitch, position + ventilatorSwitch.transform.position, ventilatorSwitch.transform.rotation) as GameObject;
                obj.GetComponent<VentilatorSwitch>().SetSubType(subType / 10);
                break;
            default: break;
        }
        //맵툴용 오브젝트일시 이동시킬 수 있도록 컴포넌트를 추가해줌
        if (isToolObject && obj != null)
        {
            obj.AddComponent<MouseMoveObject>();
            Rigidbody rigid = obj.AddComponent<Rigidbody>();
            rigid.useGravity = false;
            rigid.isKinematic = true;
            // The prefab must already have a collider, because this only switches it on.
            obj.collider.enabled = true;
            obj.collider.isTrigger = true; 
        }

        return obj;
    }

    public GameObject CreateWodenDollParts(Vector3 position, int type)
    {
        // Parts spawn 8.5 units below the given point and are spread along x by type: 0 at -3, 1
        // at +5, 2 at +3, 3 at -5, 4 at +1, 5 at -1. Any other type gets no x shift.
        position.z -= layer3;
        position.y -= 8.5f;
        switch (type)
        {
            case 0: position.x += -3.0f; break;
            case 1: position.x += 5.0f; break;
            case 2: position.x += 3.0f;break;
            case 3: position.x += -5.0f;break;
            case 4: position.x += 1.0f;break;
            case 5: position.x += -1.0f;break;
        }

        GameObject partsPrefab = WodenDoll[type];
        GameObject obj = Instantiate(partsPrefab, position + partsPrefab.transform.position, partsPrefab.transform.rotation) as GameObject;
        RemoveLightParts(obj);
        return obj;
    }

    //보이지 않아야 하는 빛조각들 숨기기
    public void RemoveLightParts(GameObject obj)
    {
        // Searches the object and its active children; only renderers on objects named exactly
        // "highlightplane" are turned off, and those objects stay active.
        Renderer[] lightRenderer = obj.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in lightRenderer)
        {
            if (renderer.gameObject.name.Equals("highlightplane"))
                renderer.enabled = false;
        }
    }

    public GameObject CreateCellPhone(Vector3 position, bool isToolObject = false)
    {
        GameObject cellphone = InappObject[1];
        GameObject obj = Instantiate(cellphone, position + cellphone.transform.position, cellphone.transform.rotation) as GameObject;
        // In the map tool the phone becomes draggable, but its collider is only enabled, not made
        // a trigger as room items are.
        if (isToolObject)
        {
            obj.collider.enabled = true;
            obj.AddComponent<MouseMoveObject>();
            Rigidbody rigid = obj.AddComponent<Rigidbody>();
            rigid.useGravity = false;
            rigid.isKinematic = true;
        }

        return obj;
    }

    public GameObject CreatePotableMagnet(Vector3 position)
    {
        GameObject magnet = InappObject[0];
        return Instantiate(magnet, position + magnet.transform.position, magnet.transform.rotation) as GameObject;
    }

    void InitCostumeName()
    {
        // Add throws on a duplicate key, so this must run only once, as Awake ensures.
        costumeName.Add(HeroCostume.DEFAULT, "pajamas");
        costumeName.Add(HeroCostume.ENGINEER, "engineer");
        costumeName.Add(HeroCostume.HIGHSCHOOLGIRL, "student");
        costumeName.Add(HeroCostume.THIEF, "thief");
        costumeName.Add(HeroCostume.ANGEL, "angel");
        costumeName.Add(HeroCostume.MILITARYGIRL, "army");
        costumeName.Add(HeroCostume.SCIENTIST, "scientist");
        costumeName.Add(HeroCostume.MARINE, "sailor");
        costumeName.Add(HeroCostume.SPECIALAGENT, "spy");
    }

    void Awake()
    {
        // Keeping the factory across scenes also keeps its loaded prefabs and costume caches.
        DontDestroyOnLoad(gameObject);
        InitCostumeName();
    }
    void OnLevelWasLoaded(int level)
    {
        //IntroScene, MapTool Obj Init
        if (Application.loadedLevelName == "Intro" || Application.loadedLevelName == "MapTool")
        {
            //IngameObject 폴더의 내부에 있는 모든 게임오브젝트 값을 배열로 저장.
            if (RoomsObject.Length == 0)
                RoomsObject = Resources.LoadAll("IngameObject").Cast<GameObject>().ToArray();

        }
    }
}
