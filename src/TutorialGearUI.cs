/*
 * Runs the tutorial's gear panel. The panel slides on and off screen with iTween, and each frame
 * it reads mouse or touch input through a handler picked once per platform. Presses on UI-layer
 * colliders become either a pause, which fires on release over the gear, or a held lamp that turns
 * a map view on. ViewMap swaps character, room, wall and exit visuals, and Update fades a tint on
 * lightMesh toward a brighter or dimmer alpha to match. A finger pointer is faded in or out step
 * by step from Update through ShowClickedPoint. The panel moves TutorialItemUI out with it on
 * pause and stage end, and ResetUI brings both back after a delay.
 */
using UnityEngine;
using System.Collections;

public class TutorialGearUI : MonoBehaviour
{
    public Camera uiCamera;
    public GameObject buttonLamp;
    public GameObject fingerObject;
    public TutorialUI tu;
    public Renderer lightMesh;

    /// <summary>
    /// Cached transform, set in Awake and used there to read the scene position and find the root's
    /// LevelNamePanel.
    /// </summary>
    private Transform myTransform;
    private bool _hide;
    /// <summary>
    /// Alpha bounds for the lightMesh "_TintColor". Update raises the alpha toward maxbrightness
    /// while the map view is on and lowers it toward minbrightness while it is off.
    /// </summary>
    private float maxbrightness = 0.5882353f;
    private float minbrightness = 0.11764706f;
    /// <summary>
    /// UI-layer transform picked on press, either a pause gear or the lamp. It is kept until
    /// release, or dropped early when the pointer drifts off a pause gear, so the release action
    /// only fires for the object that was pressed.
    /// </summary>
    private Transform lastHit;
    /// <summary>
    /// True while the lamp map view is on. ViewMap compares against it to ignore repeat requests
    /// and writes it only after every visual change is done.
    /// </summary>
    private bool mHelpview;
    /// <summary>
    /// Finger pointer step read by ShowClickedPoint: 1 fades the finger in, 3 fades it out, and 0
    /// is idle. Update calls ShowClickedPoint every frame while the value is 1 or more; other
    /// values do nothing there.
    /// </summary>
    private int showClickStep = 0;
    /// <summary>
    /// Latched true once the finger is visible and the main character is not moving. It keeps the
    /// fade-out forced on later frames until ShowClickedPoint hides the finger and clears it.
    /// </summary>
    private bool fingerDisappear = false;

    /// <summary>
    /// On-screen local position, taken from the scene placement in Awake; outsidePosition is
    /// derived from it.
    /// </summary>
    private Vector3 insidePostion;
    private Vector3 outsidePosition;
    /// <summary>
    /// Target local position for the child UIAnimation named "show" when InsideShow runs.
    /// </summary>
    private Vector3 insideShowPosition = new Vector3(15f, 2.85f, 0f);

    private LevelNamePanel levelNamePanel;

    private delegate void InputGearUI();

    /// <summary>
    /// Per-frame input routine, set in Awake to Input_PC or Input_Touch and called from Update only
    /// after the game has started.
    /// </summary>
    private InputGearUI InputHandle;

    public TutorialItemUI itemUI;

    public void StageStart()
    {
        // Resets the tutorial UI at once; the panels only come back after ResetUI's two-second
        // wait.
        tu.Reset();
        StartCoroutine(ResetUI());
    }

    public void OutsideMove()
    {
        // Disabling the script stops Update from reading input during and after the slide out. It
        // also triggers OnDisable, which turns the map view off. Only InsideMove's completion
        // callback re-enables the script.
        this.enabled = false;
        iTween.MoveTo(gameObject, iTween.Hash("position", outsidePosition, "time", 2.5f, "islocal", true, "esaeType", iTween.EaseType.easeOutExpo));
    }

    public void InsideMove()
    {
        // Destroys any running tween on this object first so an unfinished slide-out cannot fight
        // the slide-in. The "oncomplete" message calls EnableScript, so input comes back only once
        // the panel has arrived.
        RemoveAllItweens();
        iTween.MoveTo(gameObject, iTween.Hash("position", insidePostion, "time", 2.5f, "islocal", true, "esaeType", iTween.EaseType.easeOutExpo, "oncomplete", "EnableScript"));
    }

    public void InsideShow()
    {
        // Only the first child UIAnimation named "show" is moved; if no child has that name,
        // nothing happens.
        UIAnimation[] uiAni = gameObject.GetComponentsInChildren<UIAnimation>();

        foreach (var child in uiAni)
        {
            if (child.name.Equals("show"))
            {
                child.MoveUI(insideShowPosition, 2.5f, iTween.EaseType.easeOutExpo, 0, string.Empty);
                break;
            }
        }
    }

    public void OutsideShow()
    {
        // Sends the first "show" child back to its original position over 2 seconds; it does
        // nothing when there is no such child.
        UIAnimation[] uiAni = gameObject.GetComponentsInChildren<UIAnimation>();

        foreach (var child in uiAni)
        {
            if (child.name.Equals("show"))
            {
                child.BackToOrinalPostion(2.0f, iTween.EaseType.easeOutQuint);
                break;
            }
        }
    }

    public void StageEnd()
    {
        // Slides both panels out, which also disables input here, and hides the first renderer
        // under the "Point_Tutorial" object.
        OutsideMove();
        itemUI.OutsideMove();
        GameObject.Find("Point_Tutorial").GetComponentInChildren<Renderer>().enabled = false;
    }

    private void RemoveAllItweens()
    {
        // Removes every iTween component on this object, stopping any tween still in progress.
        iTween[] iTweens = gameObject.GetComponents<iTween>();

        foreach (var child in iTweens)
        {
            Destroy(child);
        }
    }

    private void EnableScript()
    {
        enabled = true;
    }

    #region GUI Event Function Setting (Var & Event Func)

    //BroadcastMessage로 부르는 함수는 public 으로 선언하고 약자아님
    public void Pause()
    {
        // Returns early while the button controller has buttons off or before the game has
        // started. Otherwise it plays the release sound, hands the pause to TutorialUI, hides the
        // level name and slides both panels out.
        GameContext context = GameContext.GetInstance;

        if( !context.UIButtonController.ButtonEnabled )
        {
            return;
        }
        //게임이 시작되지않았을때 버튼기능 중단.
        if (!GameContext.GetInstance.isGameStart)
        {
            return;
        }
        
        context.Audio.PlaySound("snd_UI_btnRelease");

        // Buttons are switched off around the TutorialUI call and back on right after it, within
        // the same call.
        context.UIButtonController.SetButtonEnabled(false, true, 1f);        
        tu.CallMessageFromaGearScript(); 
        levelNamePanel.HideNamePanel();
        context.UIButtonController.SetButtonEnabled(true, true, 1f);

        OutsideMove(); itemUI.OutsideMove();
    }
    #endregion

    private void Awake()
    {
        myTransform = this.transform;
        // The scene placement is taken as the on-screen spot, and the off-screen spot is 65 units
        // lower on x. For example, a local position of (10, 0, 0) gives an outsidePosition of
        // (-55, 0, 0). The panel starts outside so that Start's InsideMove slides it in.
        insidePostion = myTransform.localPosition;
        outsidePosition = insidePostion - new Vector3(65f, 0f, 0f);
        myTransform.localPosition = outsidePosition;
        levelNamePanel = myTransform.root.GetComponentInChildren<LevelNamePanel>();

        // Desktop platforms and any unlisted platform use mouse input, and phones use touch. PS3
        // and XBOX360 assign no handler.
        switch (Application.platform)
        {            
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
                InputHandle = Input_PC; break;

            case RuntimePlatform.PS3:
            case RuntimePlatform.XBOX360:
                break;

            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                InputHandle = Input_Touch;
                break;

            default:
                InputHandle = Input_PC; break;

        }
    }

    void Start()
    {
        // Shows the level name and starts the first slide-in; script input stays off until that
        // tween completes.
        levelNamePanel.ShowLevelName();
        InsideMove();
    }

    void Update()
    {    
        GameContext context = GameContext.GetInstance;
        
        // Input is only read once the game has started. While the finger renderer is visible, the
        // first frame the main character is not in the Move state latches fingerDisappear and
        // forces step 3, the fade-out.
        if (context.isGameStart)
        {
            InputHandle();

            
            if (fingerObject.GetComponentInChildren<Renderer>().renderer.enabled == true)
            {
                Character ch = context.stage.mainCharacter;
                
                if (ch.State != CharacterState.Move)
                {
                    fingerDisappear = true;
                }

                if (fingerDisappear)
                {   
                    showClickStep = 3;
                    ShowClickedPoint();
                }                
            }
        }

        if (mHelpview)
        {
            // The alpha changes by Time.deltaTime per frame, about one unit per second. Because
            // the bound is checked before adding, the last step can pass the bound: an alpha of
            // 0.58 plus 0.02 ends at 0.60, above maxbrightness.
            Color c = lightMesh.material.GetColor("_TintColor");

            if (c.a < maxbrightness)
            {
                c.a += Time.deltaTime;
                lightMesh.material.SetColor("_TintColor", c);
            }

        }
        else
        {
            Color c = lightMesh.material.GetColor("_TintColor");

            if (c.a > minbrightness)
            {
                c.a -= Time.deltaTime;
                lightMesh.material.SetColor("_TintColor", c);
            }
        }

        // Runs for any nonzero step, including a step 3 that Update just forced. On those frames
        // ShowClickedPoint runs twice, so the fade-out moves at double rate.
        if (showClickStep >= 1)
        {
            ShowClickedPoint();
        }
    }

    void OnDisable()
    {
        // Because OutsideMove disables this script, sliding out always drops the map view.
        ViewMap(false);
    }

    private void Input_Touch()
    {
        // Returns without handling touches while the marionette's WodenDoll plays its initial
        // animation, and closes the map view once the tutorial stage is cleared.
        GameContext context = GameContext.GetInstance;
        if (context.stage != null)
        {
            if (context.stage.marionette != null && context.stage.marionette.GetComponent<WodenDoll>() != null &&
                context.stage.marionette.GetComponent<WodenDoll>().DollInitialAnimation)
            {
                return;
            }
            TutorailField tf = context.stage as TutorailField;

            if (tf.IsStageClear())
            {
                ViewMap(false);
                return;
            }
        }

        // Only a single touch is handled; with zero or several touches nothing happens this frame.
        if (Input.touchCount == 1)
        {
            var touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                
                var ray = uiCamera.ScreenPointToRay(touch.position);
                lastHit = null;
                
                RaycastHit hit;
                //  Camera.far 값을 *2.0f하지않은 이유는 nfKey_n 오브젝트가 gear_middle
                //  보다 closet을 향해서 오버랩되어있어, *2.0f하게 될 경우 nfKey_n 이
                //  *2.0f한 Framce밖이지만 범위에 포함되어 mosueDown이벤트를 가져가는 문제때문에
                if (Physics.Raycast(ray, out hit, uiCamera.far - uiCamera.near, 1 << LayerMask.NameToLayer("UI")))
                {     
                    // On press, the pause gear turns on its highlight child. The lamp opens the
                    // map view immediately, so the view lasts only while the touch is held.
                    var tag = hit.collider.tag;

                    if (tag == "UI_Pause")
                    {
                        Transform child = hit.transform.Find("gear03_highlight");
                        child.renderer.enabled = true;
                        lastHit = hit.transform;
                    }
                    else if (tag == "UI_Lamp")
                    {
                        ViewMap(true);
                        lastHit = hit.transform;
                    }


                }
            }
            else if (touch.phase == TouchPhase.Moved)    //mouse move 이벤트에 대응하는 touch phase enum
            {
                
                // During a drag, the highlight is reset only for a pause press.
                if (lastHit != null)
                {
                    var ray = uiCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, uiCamera.far - uiCamera.near, 1 << LayerMask.NameToLayer("UI")))
                    {
                        // Moving from the pause gear onto another UI collider, or off every UI
                        // collider, turns its highlight off. It also drops lastHit, so the release
                        // will not pause. A lamp press is never dropped here.
                        if (lastHit != hit.transform && lastHit.tag.Equals("UI_Pause"))
                        {
                            Transform child = lastHit.transform.Find("gear03_highlight");
                            child.renderer.enabled = false;
                            lastHit = null;
                        }
                    }
                    else
                    {
                        if (lastHit.tag.Equals("UI_Pause"))
                        {
                            Transform child = lastHit.transform.Find("gear03_highlight");
                            child.renderer.enabled = false;
                            lastHit = null;
                        }
                    }
                }

            }
            else if (touch.phase == TouchPhase.Ended)
            {
                // The touch path records the clicked point on release whether or not a UI object
                // was hit; the mouse path does it on press instead.
                SetClickedPoint(touch.position);
                if (lastHit != null)
                {
                    // Release over the pressed pause gear clears the highlight and pauses;
                    // releasing a lamp press closes the map view.
                    if (lastHit.tag == "UI_Pause")
                    {
                        Transform child = lastHit.transform.Find("gear03_highlight");
                        child.renderer.enabled = false;
                        Pause();
                    }
                    else if (lastHit.tag == "UI_Lamp")
                    {
                        ViewMap(false);
                    }

                    lastHit = null;
                }
            }
        }
    }

    private void Input_PC()
    {
        // Same gating as Input_Touch, except that the map view also closes and input stops while
        // TutorialUI is in its POPUP state. Left button down, held and up correspond to the touch
        // Began, Moved and Ended phases.
        GameContext context = GameContext.GetInstance;
        if (context.stage != null)
        {
            if (context.stage.marionette != null && context.stage.marionette.GetComponent<WodenDoll>() != null && 
                context.stage.marionette.GetComponent<WodenDoll>().DollInitialAnimation)
            {
                return;
            }
            TutorailField tf = context.stage as TutorailField;
            
            if (tf.IsStageClear() || tu.state == TutorialUI.UIState.POPUP)
            {
                ViewMap(false);
                return;
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            var ray = uiCamera.ScreenPointToRay(Input.mousePosition);
            // The clicked point is recorded on every left press, before the UI raycast decides
            // what was hit.
            SetClickedPoint(Input.mousePosition);

            lastHit = null;
            RaycastHit hit;

            //  Camera.far 값을 *2.0f하지않은 이유는 nfKey_n 오브젝트가 gear_middle
            //  보다 closet을 향해서 오버랩되어있어, *2.0f하게 될 경우 nfKey_n 이
            //  *2.0f한 Framce밖이지만 범위에 포함되어 mosueDown이벤트를 가져가는 문제때문에
            if (Physics.Raycast(ray, out hit, uiCamera.far - uiCamera.near, 1 << LayerMask.NameToLayer("UI")))
            {
                var tag = hit.collider.tag;

                if (tag == "UI_Pause")
                {
                    Transform child = hit.transform.Find("gear03_highlight");
                    child.renderer.enabled = true;
                    lastHit = hit.transform;
                }
                else if (tag == "UI_Lamp")
                {
                    ViewMap(true);
                    lastHit = hit.transform;
                }


            }
        }
        else if (Input.GetMouseButton(0))
        {
            if (lastHit != null)
            {
                var ray = uiCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // While held, leaving the pause gear clears its highlight and lastHit, as in the
                // touch Moved phase.
                if (Physics.Raycast(ray, out hit, uiCamera.far - uiCamera.near, 1 << LayerMask.NameToLayer("UI")))
                {
                    if (lastHit != hit.transform && lastHit.tag.Equals("UI_Pause"))
                    {
                        Transform child = lastHit.transform.Find("gear03_highlight");
                        child.renderer.enabled = false;
                        lastHit = null;
                    }
                }
                else
                {
                    if (lastHit.tag.Equals("UI_Pause"))
                    {
                        Transform child = lastHit.transform.Find("gear03_highlight");
                        child.renderer.enabled = false;
                        lastHit = null;
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Release fires the pressed object's action, then clears lastHit so the next press
            // starts fresh.
            if (lastHit != null)
            {
                if (lastHit.tag == "UI_Pause")
                {
                    Transform child = lastHit.transform.Find("gear03_highlight");
                    child.renderer.enabled = false;
                    Pause();
                }
                else if (lastHit.tag == "UI_Lamp")
                {
                    ViewMap(false);
                }

                lastHit = null;
            }
        }
    }

    private void ViewMap(bool viewOnOff)
    {
        // A request that matches the current state returns at once, so the lamp sound, animation
        // and scene swaps run only on a real change.
        if (viewOnOff == mHelpview) return;

        GameContext context = GameContext.GetInstance;

        context.Audio.PlaySound("snd_Lamp_use");

        Character ch = context.stage.mainCharacter;
        RoomManager rMgr = RoomManager.GetInstance;

        if (viewOnOff)
        {
            // When turning on, the start clip is rewound and crossfaded in, and the character
            // shader is changed, only if the stay loop is not already playing. The stay clip is
            // queued to follow in either case.
            if (!buttonLamp.animation.IsPlaying("illuminate_stay"))
            {
                buttonLamp.animation.Rewind("illuminate_start");
                buttonLamp.animation.CrossFade("illuminate_start");
                ch.LampShaderChange(true);
            }
            
            buttonLamp.animation.CrossFadeQueued("illuminate_stay");


        }
        else
        {
            // Turning off crossfades the lamp button to "idle" and restores the character shader.
            buttonLamp.animation.CrossFade("idle");
            ch.LampShaderChange(false);
        }

        // The character is stopped on both on and off. Only in the Idle, UseLamp, Browse, Stop or
        // LadderMiss states is it reset to identity rotation and given the lamp animation for the
        // new value.
        ch.StopMove();
   

        if (ch.State == CharacterState.Idle
            || ch.State == CharacterState.UseLamp
            || ch.State == CharacterState.Browse
            || ch.State == CharacterState.Stop
            || ch.State == CharacterState.LadderMiss)
        {
            ch.transform.rotation = Quaternion.identity;
            ch.SetLampAnimation(viewOnOff);
        }

        //inappBomb / Cell Phon Hide
        InappBomb.HideOnOff(!viewOnOff);
        CellPhone.HideOnOff(!viewOnOff);

        // For each pooled room, walls and objects are hidden while the view is on, and the guide
        // background gets the room's grid position and goal point.
        foreach (var child in rMgr._pool.Values)
        {
            // 벽과 오브젝트의 Material 세팅
            child.WallAndObjectHidden(!viewOnOff);
            Transform[] transforms = child.GetComponentsInChildren<Transform>();
            //메인 스테이지의 탈출구가 표시되는 목표 지점을 알려줌 
            child.gameHint.SetGuideBG(viewOnOff, new POINT(child.positionX, child.positionY), child.goalPoint);
            
            foreach (Transform trans in transforms)
            {
                // Only in a room containing an "Obj_Exit(Clone)" are the backgrounds under its
                // first child swapped: the map view shows room_bg and hides room_bg_exit, and
                // normal view does the opposite.
                if ( trans.name.Equals("Obj_Exit(Clone)"))
                {
                    Transform t = child.transform.GetChild(0);
                    Transform[] bactrans = t.GetComponentsInChildren<Transform>();

                    foreach (Transform b in bactrans)
                    {
                        if (viewOnOff)
                        {
                            if (b.name.Equals("room_bg"))
                            {
                                b.renderer.enabled = true;
                            }
                            else if (b.name.Equals("room_bg_exit"))
                            {
                                b.renderer.enabled = false;
                            }
                        }else{
                            if (b.name.Equals("room_bg"))
                            {
                                b.renderer.enabled = false;
                            }
                            else if (b.name.Equals("room_bg_exit"))
                            {
                                b.renderer.enabled = true;
                            }
                        }
                    }          
                    // Stops at the first exit match, so a room is swapped at most once.
                    break;
                }
            }
        }

        mHelpview = viewOnOff;
    }

    /// <summary>
    /// mousePos : 마우스 클릭때 좌표값
    /// </summary>
    private void SetClickedPoint(Vector3 mousePos)
    {
        // Converts the screen point to UI-camera space with z fixed at 10, then raycasts from the
        // main camera.
        Vector3 pos = Vector3.zero;

        Ray ray = Camera.mainCamera.ScreenPointToRay(mousePos);

        pos = uiCamera.ScreenToWorldPoint(mousePos);

        pos.z = 10;     

        RaycastHit mapHit;
        if (Physics.Raycast(ray, out mapHit))
        {
            Room room = mapHit.transform.gameObject.GetComponent<Room>();

            if (room != null)
            {
                // The room position goes from main-camera world space to screen space to UI-camera
                // world space, so it lines up with the click point. The y value then sits 9 units
                // below the room.
                Vector3 roompos = Camera.mainCamera.WorldToScreenPoint(room.transform.position);

                Vector3 uiRoompos = uiCamera.ScreenToWorldPoint(roompos);

                pos.y = uiRoompos.y - 9;

                // A second ray, limited to 200 units and the "touchObject" layer, looks for a
                // RoomObject. On a hit, x snaps to the object and y is offset per type from the
                // object's UI-space position.
                if (Physics.Raycast(ray, out mapHit, 200f, 1 << LayerMask.NameToLayer("touchObject")))
                {
                    RoomObject roomObj = mapHit.transform.gameObject.GetComponent<RoomObject>();

                    if (roomObj != null)
                    {
                        Vector3 roomObjPos = Camera.mainCamera.WorldToScreenPoint(roomObj.transform.position);

                        Vector3 uiRoomObjPos = uiCamera.ScreenToWorldPoint(roomObjPos);

                        // Offsets above the object are 15 for Bomb and Magnetic, 20 for Closet and
                        // VentilatorSwitch, and 9.5 for Phone. Unlisted types keep the click's x
                        // and the room-based y.
                        switch (roomObj.GetObjectType())
                        {
                            case RoomObject.ObjectType.Bomb:

                                pos.x = uiRoomObjPos.x;
                                pos.y = uiRoomObjPos.y + 15f;

                                break;

                            case RoomObject.ObjectType.Closet:

                                pos.x = uiRoomObjPos.x;
                                pos.y = uiRoomObjPos.y + 20;

                                break;
                            case RoomObject.ObjectType.Phone:

                                pos.x = uiRoomObjPos.x;
                                pos.y = uiRoomObjPos.y + 9.5f;

                                break;

                            case RoomObject.ObjectType.Magnetic:

                                pos.x = uiRoomObjPos.x;
                                pos.y = uiRoomObjPos.y + 15f;

                                break;

                            case RoomObject.ObjectType.VentilatorSwitch:

                                pos.x = uiRoomObjPos.x;
                                pos.y = uiRoomObjPos.y + 20f;

                                break;

                            // A ladder in the focus room's row moves y 28 up when a room exists at
                            // positionY + 1 within the stage Height and both facing walls are
                            // Empty or Collapse. A ladder one row below the focus runs the same
                            // wall test against the focus room and moves y 12 down. Otherwise y
                            // keeps the room-based value.
                            case RoomObject.ObjectType.Ladder:

                                pos.x = uiRoomObjPos.x;
                                RoomManager rm = RoomManager.GetInstance;
                                GameContext context = GameContext.GetInstance;
                                var nowRoom = rm[roomObj.GetMyRoomID()];
                                Room targetRoom = null;

                                if (nowRoom.positionY == rm.GetFocusRoom().positionY)
                                {
                                    if (nowRoom.positionY + 1 < context.stage.Height)
                                    {
                                        if ((targetRoom = rm[context.stage.rooms[nowRoom.positionX, nowRoom.positionY + 1]]) != null)
                                        {
                                            if (nowRoom.GetWallType(0) == RoomWallType.Empty || nowRoom.GetWallType(0) == RoomWallType.Collapse)
                                            {
                                                if (
                                                    targetRoom.GetWallType(2) == RoomWallType.Empty || targetRoom.GetWallType(2) == RoomWallType.Collapse)
                                                {
                                                    pos.y = uiRoomObjPos.y + 28f;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (nowRoom.positionY == rm.GetFocusRoom().positionY - 1)
                                {
                                    targetRoom = rm.GetFocusRoom();
                                    if (nowRoom.GetWallType(0) == RoomWallType.Empty || nowRoom.GetWallType(0) == RoomWallType.Collapse)
                                    {

                                        if (targetRoom.GetWallType(2) == RoomWallType.Empty || targetRoom.GetWallType(2) == RoomWallType.Collapse)
                                        {
                                            pos.y = uiRoomObjPos.y - 12f;
                                        }
                                    }
                                }
                                break;

                            default:
                                break;
                        }

                    }
                }
            }
           

        }

       

    }

    private void ShowClickedPoint()
    {
        // Step 1 restarts the alpha at 0 if it was full, then adds 3 × deltaTime per call, clamped
        // to 1, while the finger drops 0.2 units. At 60 fps that is 0.05 a frame, so about 20
        // frames and 4 units down. At full alpha it crossfades to point_02_ani and returns to step
        // 0.
        if (showClickStep == 1)
        {
            
            Renderer r = fingerObject.GetComponentInChildren<Renderer>();
            Color c = r.renderer.material.GetColor("_TintColor");
            Animation ani =  r.GetComponentInChildren<Animation>();
            
            if (c.a == 1f)
            {
                c.a = 0f;     
            }
            ani.Play("point_idle_ani");
            c.a += Time.deltaTime * 3f;
            c.a = c.a < 1f ? c.a : 1f;
            r.material.SetColor("_TintColor", c);
            fingerObject.transform.position = new Vector3(fingerObject.transform.position.x, fingerObject.transform.position.y - 0.2f, 10f);

            if (c.a == 1f)
            {
                ani.CrossFade("point_02_ani");
                showClickStep = 0;                
            }
        }
        else if (showClickStep == 3)
        {

            Renderer r = fingerObject.GetComponentInChildren<Renderer>();
            Color c = r.renderer.material.GetColor("_TintColor");
            Animation ani = r.GetComponentInChildren<Animation>();

            // If the idle clip is not already playing, it is set to its end and its current speed
            // is negated, then it is crossfaded in so it runs the other way.
            if (!ani.IsPlaying("point_idle_ani"))
            {
                ani["point_idle_ani"].time = ani["point_idle_ani"].length;
                ani["point_idle_ani"].speed = -ani["point_idle_ani"].speed;
                ani.CrossFade("point_idle_ani");
            }

            // Alpha falls by 3 × deltaTime per call, clamped at 0, while the finger rises 0.2
            // units with z held at 10.
            c.a -= Time.deltaTime * 3f;
            c.a = c.a > 0f ? c.a : 0f;
            r.material.SetColor("_TintColor", c);
            fingerObject.transform.position = new Vector3(fingerObject.transform.position.x, fingerObject.transform.position.y + 0.2f, 10f);

           
            // At zero alpha the finger renderer is hidden and both the step and the disappear
            // latch are cleared, so Update stops forcing the fade.
            if (c.a == 0f)
            {
                fingerObject.GetComponentInChildren<Renderer>().renderer.enabled = false;
                showClickStep = 0;
                fingerDisappear = false;
               
            }
        }
    }

    #region ResetUI Corotine
    private IEnumerator ResetUI()
    {
        // Waits two seconds after StageStart, then shows the level name and slides both panels
        // back in.
        yield return new WaitForSeconds(2.0f);
        levelNamePanel.ShowLevelName();
        InsideMove();
        itemUI.InsideMove();
    }
    #endregion
    
}
