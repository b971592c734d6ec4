/*
 * Drives a horizontal strip of four themes on the main menu. The object slides along x to fixed
 * stops at 0, -350, -700 and -1050, and the theme at the centre is highlighted and can be entered.
 * Each frame, Update sends input either to Swiping and MoveToCloserTheme on touch devices or to
 * Input_PC. A tap or click on the centred theme's exterior reaches CallStageSelect through
 * ChangeThemeByClick. The button handlers and MoveToTheme animate the strip, while the
 * return-from-play entry points snap it straight to GameContext.PlayedThemeLevel. After each move,
 * currentTheme and the GameContext levels are brought back in step, and CheckSelectedTheme
 * uncovers or covers each theme and switches its collider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThemeSelect : MonoBehaviour
{
    /* ThemeSelect Class
     * 게임 모드의 Theme 선택 인터페이스를 담당하는 클래스.
     * 
     * - GameObject의 위치를 변화시켜서 Theme을 변경하게 하며 모바일/PC에 따라 다른 시스템을 가진다.
     *  모바일 : 터치 또는 스와이프로 객체의 위치를 변경시킨다. (움직임은 Swiping()에서 담당한다.)
     *  PC : 마우스 클릭 또는 방향 버튼을 눌러 객체의 위치를 변경시킨다.
     *  
     * - Function :
     *  MoveToCloserTheme () - 4개의 Theme중 현재 위치에서 가장 가까운 Theme을 식별하고 그 위치로 이동시킨다.
     *  CallStageSelect () - 인자 (int themeNum) : 현재의 Theme 숫자, 스테이지 선택 패널을 설정하고 다른 클래스 객체에게 Theme의 데이터를 넘겨준다.
     *  MoveToTheme () - 인자 (int themeNum) : Theme의 위치를 변경시키고 테마 패널의 버튼을 설정한다.
     *  ClickNextTheme , ClickPrevTheme () - 버튼이 눌러질 때 호출된다 , 다음 또는 이전 theme을 화면중앙으로 이동시키는 역할을 한다 .
     *  CheckSelectedTheme () - 인자 (int themeNum) : 선택된 테마를 표시한다. 열린 테마는 빛나게 표시되고 열리지 않은 테마는 가려진다.
    */

    // 변수 선언부
    // ******************************************************************************
    // 일반 변수
    Vector3 touchOldPosition = Vector3.zero; // 터치의 이동 거리를 계산할 때 이전 위치를 저장하는데 쓰이는 변수.
    /// <summary>
    /// Difference between the last and the current viewport position of the finger, so its x is the
    /// movement since the previous frame.
    /// </summary>
    Vector3 touchDeltaPosition = Vector3.zero; // 터치의 이동 거리를 계산하기 위해 이전 위치와 현재 위치의 거리를 저장하는데 쓰이는 변수.
    /// <summary>
    /// Negative because the delta is old minus new. A finger moving right by 0.01 of the screen
    /// gives a delta of -0.01, and -0.01 * -500 translates the strip by +5, so the strip follows
    /// the finger.
    /// </summary>
    float themeMoveSpeed = -500.0F; // 터치 입력에 따른 테마의 이동 속도를 설정한다.
    /// <summary>
    /// Read once in Initialization and never changed, so the input path chosen in Update is fixed
    /// for the life of the object.
    /// </summary>
    bool touchDevice; // 터치 여부.
    /// <summary>
    /// Running sum of the per-frame x deltas since the touch began, which is the net horizontal
    /// travel. Moving back and forth cancels out, so only a net drag past the dead zone counts as a
    /// swipe.
    /// </summary>
    float totalMoveDistance; // 화면을 터치만 한 것인지 테마를 이동시키려고 한 것인지를 식별하기 위한 변수.
    /// <summary>
    /// The stops are 350 apart. A theme is centred when the strip's x equals its stop, so moving
    /// right to left through the themes means ever more negative x.
    /// </summary>
    float theme2PosValue = -350.0F; // 2번째 테마의 위치값.
    float theme3PosValue = -700.0F; // 3번째 테마의 위치값.
    float theme4PosValue = -1050.0F; // 4번째 테마의 위치값.
    /// <summary>
    /// Half the 350 spacing between stops. MoveToCloserTheme uses it as the boundary, so a released
    /// strip snaps to the stop within 175 of its x.
    /// </summary>
    float midValue = 175.0F; // 중간값.
    private Transform myTransform; // 현재의 객체
    float moveAniTime = 0.7F; // 테마의 이동 에니매이션 시간을 정하는 변수
    /// <summary>
    /// Kept between firstThemeLevel and lastThemeLevel by every path except ClickNextTheme, which
    /// also handles a value of 0 by jumping to theme 2.
    /// </summary>
    int currentTheme = 1; // 현재 테마 레벨( 설정 된 레벨로 초기화 됨).
    readonly int firstThemeLevel = 1; // 처음 테마 레벨.
    readonly int lastThemeLevel = 4; // 마지막 테마 레벨.
    /// <summary>
    /// Set once a drag passes the dead zone. On release it decides between snapping and treating
    /// the touch as a tap.
    /// </summary>
    bool enableSwipe; // 스와이프의 활성 여부를 설정한다.
    /// <summary>
    /// Set by Swiping when a swipe ends. MoveToCloserTheme acts only while it is true and clears it
    /// after one snap.
    /// </summary>
    bool autoSelect; // 활성화가 되면 테마가 정렬된다.
    UIAnimation myAnimation; // 자신의 UI 에니메이션.

    float theme1PosValue = 0.0F; // 테마 1의 포지션 값.
    ControlUIPanel cUIPanel; // ControlUI 패널의 참조.
    StageSelectNew selectStage; // 스테이지 선택 패널의 참조.
    ThemePanel themePanel; // 테마 패널의 참조.
    StageSelectPanel stageSelectPanel; // 스테이지 선택 패널의 참조.
    GeneralPanel generalPanel; // 일반 패널의 참조.
    AdditionalArt additionalArt; // 부가 적인 그림의 참조.
    ShopPanel shopPanel; // 상점 패널의 참조.
    HeroInMainMenu hero; // 메인 메뉴의 히어로.
    PuzzleBoard puzzleBoard; // 퍼즐 보드의 참조.

    /// <summary>
    /// Finds the object named hero_dark on first access and caches its HeroInMainMenu, so the scene
    /// search happens only once.
    /// </summary>
    HeroInMainMenu annMoveInMainMenu
    {
        get
        {
            if (hero == null)
            {
                hero = GameObject.Find("hero_dark").GetComponent<HeroInMainMenu>();
            }

            return hero;
        }
    }

    static Dictionary<string, int> hv;

    // ******************************************************************************

    /* 설 명 : 초기화 함수.
     * 매개 변수 : X
     * 리턴 형 : void
///*/
    void Awake()
    {
        // All references to other panels are gathered here, before any Start, so that Start and
        // later calls can use them.
        Initialization();
    }

    void Start()
    {
        // Runs after every Awake in the scene, so the panels found in Initialization are ready
        // when theme 1 is highlighted at launch.
        CheckSelectedTheme(currentTheme);
    }

    void Update()
    {
        // On touch devices MoveToCloserTheme runs right after Swiping in the same frame. A swipe
        // that ends in this frame is therefore snapped immediately.
        if (touchDevice)
        {
            Swiping();
            MoveToCloserTheme();
        }
        else
        {
            Input_PC();
        }
    }

    /// <summary>
    /// Snaps the strip to the played theme without animation, keeping the original y and z, and
    /// then opens the item shop over the theme screen. A level outside 1 to 4 leaves the position
    /// as it was.
    /// </summary>
    public void ItemShopProcess()
    {
        GameContext gc = GameContext.GetInstance;

        switch (gc.PlayedThemeLevel)
        {
            case 1:
                myAnimation.transform.position = new Vector3(theme1PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z);
                break;
            case 2:
                myAnimation.transform.position = new Vector3(theme2PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z);
                break;
            case 3:
                myAnimation.transform.position = new Vector3(theme3PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z);
                break;
            case 4:
                myAnimation.transform.position = new Vector3(theme4PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z);
                break;
        }

        generalPanel.MoveInByName("Back");
        generalPanel.MoveInByName("CoinBoard");

        // Runs after the snap, so the animation target equals the current x. Its effect is mainly
        // to reset the arrows, lights, collider and GameContext levels for that theme.
        MoveToTheme(gc.PlayedThemeLevel);

        // Records THEME as the scene the shop came from before the shop opens.
        shopPanel.SetPreviousSceneState(ControlUIPanel.SceneState.THEME);
        shopPanel.OpenShopByName(ShopPanel.ShopState.ITEM);

        gc.TutorialEnd = false;
    }

    /// <summary>
    /// Restores the theme screen for the played theme without animation: LevelSelect snaps the
    /// position, and the lines that follow update the lights, the bottom button and the highlight
    /// to match.
    /// </summary>
    public void SelectedTheme()
    {
        GameContext gc = GameContext.GetInstance;

        LevelSelect();
        cUIPanel.SetThemeLight(gc.PlayedThemeLevel, false);
        themePanel.ActiveateBottomThemeButton(gc.PlayedThemeLevel);
        CheckSelectedTheme(gc.PlayedThemeLevel);
        // Set last, so later button presses step from the played theme.
        currentTheme = gc.PlayedThemeLevel;
    }

    /// <summary>
    /// Rebuilds the menu state after a stage is cleared. Clearing stage 24 advances to the next
    /// theme and opens that theme's screen; any other stage goes straight to its stage selection.
    /// </summary>
    public void NextStageProcess()
    {
        GameContext gc = GameContext.GetInstance;
        SaveDataManager saveDataMgr = SaveDataManager.GetInstance;
        bool newTheme = false;

        // Stage 24 is the last stage of a theme. For example, clearing stage 24 of theme 2 makes
        // the played theme 3 and resets the stage to 1. At theme 4 the stage stays at 24.
        if (gc.PlayedStageLevel == 24)
        {
            gc.PlayedThemeLevel++;
           
            if (gc.PlayedThemeLevel < lastThemeLevel)
            {
                gc.PlayedStageLevel = 1;
            }

            newTheme = true;
        }

        // Clamps the level so the switch below and the other panels never receive a theme above 4.
        if (gc.PlayedThemeLevel > lastThemeLevel)
        {
            gc.PlayedThemeLevel = lastThemeLevel;
        }

        switch (gc.PlayedThemeLevel)
        {
            case 1:
                myAnimation.transform.position = new Vector3(theme1PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z);
                break;
            case 2:
                myAnimation.transform.position = new Vector3(theme2PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z);
                break;
            case 3:
                myAnimation.transform.position = new Vector3(theme3PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z);
                break;
            case 4:
                myAnimation.transform.position = new Vector3(theme4PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z);
                break;
        }

        cUIPanel.SetThemeLight(gc.PlayedThemeLevel, false);
        themePanel.ActiveateBottomThemeButton(gc.PlayedThemeLevel);
        CheckSelectedTheme(gc.PlayedThemeLevel);
        currentTheme = gc.PlayedThemeLevel;

        // A new theme sets level 1 and returns to the theme screen through ControlUIPanel.
        // Otherwise the stage selection of the same theme opens.
        if (!newTheme)
        {
            CallNextStageSelect(gc.PlayedThemeLevel, gc.PlayedStageLevel);
        }
        else
        {
            gc.ThemeLevel = currentTheme;
            gc.LayerLevel = 1;
            SetNextTheme(currentTheme);
        }
    }

    /// <summary>
    /// Snaps the strip to the x of GameContext.PlayedThemeLevel at the original y and z. A level
    /// outside 1 to 4 leaves it unmoved.
    /// </summary>
    public void LevelSelect()
    {
        GameContext gc = GameContext.GetInstance;

        switch (gc.PlayedThemeLevel)
        {
            case 1:
                myAnimation.transform.position = new Vector3(theme1PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z);
                break;
            case 2:
                myAnimation.transform.position = new Vector3(theme2PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z);
                break;
            case 3:
                myAnimation.transform.position = new Vector3(theme3PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z);
                break;
            case 4:
                myAnimation.transform.position = new Vector3(theme4PosValue, myAnimation.GetOrigianlPosition().y, myAnimation.GetOrigianlPosition().z);
                break;
        }
    }
    
    /* 설 명 : 스페셜 상점을 연다.
     * 매개 변수 : X
     * 리턴 형 : void
    ///*/
    public void OpenSpecialShop()
    {
        // The Shop button leaves while Back and CoinBoard come in, and the scene state becomes
        // SHOP before the special shop opens.
        generalPanel.MoveOutByName("Shop");

        generalPanel.MoveInByName("Back");
        generalPanel.MoveInByName("CoinBoard");

        cUIPanel.SetSceneState(ControlUIPanel.SceneState.SHOP, true);
        shopPanel.OpenShopByName(ShopPanel.ShopState.SPECIAL);
    }

    /* 설 명 : 테마의 빛을 키는 역할을 한다.
     * 매개 변수 : X
     * 리턴 형 : void
    ///*/
    public void ThemeGlows()
    {
        CheckSelectedTheme(currentTheme);
    }

    /* 설 명 : 다음 테마 버튼을 눌렀을 때 다음 테마로 이동시킨다.
     * 매개 변수 : X
     * 리턴 형 : void
    ///*/
    void ClickNextTheme()
    {
        // The next-theme button does nothing while a notice is open or while the shared UI buttons
        // are disabled.
        GameContext gc = GameContext.GetInstance;
        if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE)
		{
			return;
		}
        if (!gc.UIButtonController.ButtonEnabled)
		{
			return;
		}
        // The buttons are disabled around the move and enabled again at the end of the same call.
        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);

        if (currentTheme != 0 && currentTheme < lastThemeLevel)
        {
            // The prefix increment updates currentTheme before MoveToTheme receives it, so 2 moves
            // to 3. At 4 nothing happens, because no theme follows.
            MoveToTheme(currentTheme += 1);
        }
        else if (currentTheme == 0)
        {
            // A value of 0 means no theme is set, and it is treated as a move to theme 2.
            currentTheme = 2;
            MoveToTheme(currentTheme);
        }

        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);
    }

    void ClickPrevTheme()
    {
        GameContext gc = GameContext.GetInstance;
        if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE)
        {
			return;
		}
        if (!gc.UIButtonController.ButtonEnabled)
        {
			return;
		}
        
        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);

        // Steps back one theme with the prefix decrement, so 3 moves to 2. At theme 1 or at 0 the
        // strip stays where it is.
        if (currentTheme != 0 && currentTheme > firstThemeLevel)
        {
            MoveToTheme(currentTheme -= 1);
        }

        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);
    }

    /// <summary>
    /// The four direct-jump handlers share the same guards as the arrow buttons: a notice blocks
    /// them, as do disabled buttons, and each disables the buttons around its MoveToTheme call.
    /// </summary>
    void ChangeToTheme1()
    {
        GameContext gc = GameContext.GetInstance;
        if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE)
        {
			return;
        }
        if (!gc.UIButtonController.ButtonEnabled)
        {
			return;
		}

        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);
        MoveToTheme(1);
        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);
    }

    void ChangeToTheme2()
    {
        GameContext gc = GameContext.GetInstance;
        if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE)
        {
			return;
		}
        if (!gc.UIButtonController.ButtonEnabled)
        {
			return;
		}

        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);
        MoveToTheme(2);
        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);
    }

    void ChangeToTheme3()
    {
        GameContext gc = GameContext.GetInstance;
        if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE)
        {
			return;
		}
        if (!gc.UIButtonController.ButtonEnabled)
        {
			return;
		}

        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);
        MoveToTheme(3);
        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);
    }

    void ChangeToTheme4()
    {
        GameContext gc = GameContext.GetInstance;
        if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE)
        {
			return;
		}
        if (!gc.UIButtonController.ButtonEnabled)
        {
			return;
		}

        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);
        MoveToTheme(4);
        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);
    }
    /* 설 명 : 초기화 함수.
     * 매개 변수 : X
     * 리턴 형 : void
    ///*/
    void Initialization()
    {
        // 본인을 참조
        myTransform = transform;

        // 본인의 UI 에니매이션 컴포넌트를 참조
        myAnimation = this.gameObject.GetComponent<UIAnimation>();

        // On the first Awake this reference is null, so the scene lookups run once per instance.
        // GameObject.Find needs each named object to be active in the scene.
        if (cUIPanel == null) // 해당하는 객체에 처음 접근을 하였을 때 
        {
            // ControlUI 패널을 참조
            cUIPanel = GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>();

            // 스테이지 선택 패널을 참조
            selectStage = GameObject.Find("Stages").GetComponent<StageSelectNew>();
            
            // 테마 패널을 참조, 부모의 객체로부터 가져온다.
            themePanel = myTransform.parent.GetComponent<ThemePanel>();

            // 스테이지 선택 패널을 참조
            stageSelectPanel = GameObject.Find("StageSelectPanel").GetComponent<StageSelectPanel>();

            // 일반 패널을 참조
            generalPanel = GameObject.Find("GeneralPanel").GetComponent<GeneralPanel>();
            
            // 부가 적인 그림 컴포넌트를 참조
            additionalArt = GameObject.Find("Additional_Art").GetComponent<AdditionalArt>();

            // 상점 패널을 참조
            shopPanel = GameObject.Find("ShopPanel").GetComponent<ShopPanel>();

            // 퍼즐 보드를 참조
            puzzleBoard = GameObject.Find("PuzzleBoard").GetComponent<PuzzleBoard>();
        }

        // GameContext `s Method TouchDevice에서 반환된 값을 받는다.
        touchDevice = GameContext.GetInstance.TouchDevice;
    }

    /* 설 명 : PC에서의 입력.
     * 매개 변수 : X
     * 리턴 형 : void
    ///*/
    void Input_PC()
    {
        
        // Acts on release of the left button. The ray goes from the main camera through the mouse
        // position.
        if (Input.GetMouseButtonUp(0))
        {
            // 레이를 생성
            Ray cameraRay;
            // 레이를 쏜 결과를 mouseRay에 기록
            RaycastHit mouseRay;

            cameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            // The return value is ignored. When nothing is hit, the RaycastHit keeps its default,
            // whose collider is null, and the check below filters that case out.
            Physics.Raycast(cameraRay, out mouseRay);

            if (mouseRay.collider != null) // mouseRay 가 무엇인가와 충돌했을 때 그것의 이름을 넘겨줌
            {
                ChangeThemeByClick(mouseRay.collider.name);
            }
        }
    }
    
    /* 설 명 : 터치, 스와이프 시스템
     * 매개 변수 : X
     * 리턴 형 : void
    ///*/
    void Swiping()
    {
        // The strip ignores touches while a notice is shown.
        if(cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE)
        {
			return;
		}

        // 화면의 터치가 1개라면
        Vector3 touchPosition = Vector3.zero;
        // Only single-finger touches are handled, and a second finger pauses swiping. Positions
        // are in viewport units from 0 to 1, so the 0.2 dead zone is a fifth of the screen width.
        if(Input.touchCount == 1)
        {
            // 터치 한 것을 Touch에 기록
            Touch touch = Input.GetTouch(0);
            touchPosition = Camera.main.ScreenToViewportPoint(touch.position);
           
            // 순간 터치
            if (touch.phase == TouchPhase.Began)
            {
                // A new touch resets the travel sum. Without this reset, a new drag would inherit
                // distance from the previous touch.
                touchOldPosition = touchPosition;
                totalMoveDistance = 0;
            }
            // 터치한 상태에서 스와이프
            else if (touch.phase == TouchPhase.Moved)
            {
                touchDeltaPosition = touchOldPosition - touchPosition;
                totalMoveDistance += touchDeltaPosition.x;

                // The strip only follows the finger after the 0.2 dead zone is passed and while
                // the theme screen is active. The old position is updated every frame, so each
                // delta is the movement since the previous frame.
                if (Mathf.Abs(totalMoveDistance) > 0.2F && cUIPanel.GetSceneState() == ControlUIPanel.SceneState.THEME)
                {
                    enableSwipe = true;
                    transform.Translate(touchDeltaPosition.x * themeMoveSpeed, 0, 0);
                }
                // This runs whether or not the strip moved, so the dead-zone sum still grows from
                // real finger motion.
                touchOldPosition = touchPosition;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                // A release after a real drag hands over to MoveToCloserTheme to snap the strip. A
                // release without one is treated as a tap on whatever is under the finger.
                if (enableSwipe == true)
                {
                    totalMoveDistance = 0;
                    autoSelect = true;
                    enableSwipe = false;
                }
                else
                {
                    // 레이를 생성
                    Ray cameraRay;
                    RaycastHit mouseRay;

                    // The ray uses the screen position from GetTouch rather than the viewport
                    // position, because ScreenPointToRay expects pixels.
                    cameraRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    Physics.Raycast(cameraRay, out mouseRay);

                    if (mouseRay.collider != null) // mouseRay 가 무엇인가와 충돌했을 때 그것의 이름을 넘겨줌
                    {
                        ChangeThemeByClick(mouseRay.collider.name);
                    }
                }
            }
        }
    }

    /* 설 명 : 객체의 이름으로 분기 후 theme을 이동시킨다.
     * 매개 변수 
     *  - string colliderName 객체의 이름
     * 리턴 형 : void
    ///*/
    void ChangeThemeByClick(string colliderName)
    {
        // Entering a theme needs three conditions: the theme screen is active, the centred theme's
        // collider is enabled, and the buttons are enabled. CheckSelectedTheme keeps the collider
        // off until the move animation ends, so taps during the slide are ignored.
        GameContext gc = GameContext.GetInstance;
        if (cUIPanel.GetSceneState() != ControlUIPanel.SceneState.THEME)
        {
			return;
		}
        if (!cUIPanel.GetTheme(currentTheme).GetComponent<Collider>().enabled)
        {
			return;
		}
        if (!gc.UIButtonController.ButtonEnabled)
        {
			return;
		}

        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);
        // Only the exterior of the centred theme opens stage selection. A tap on a neighbouring
        // theme's exterior matches a case but fails the currentTheme check, so nothing happens.
        switch (colliderName)
        {
            case "Theme01_exterior":
                if (currentTheme == 1)
                {
                    CallStageSelect(1);
                }
                break;
            case "Theme02_exterior":
                if (currentTheme == 2)
                {
                    CallStageSelect(2);
                }
                break;
            case "Theme03_exterior":
                if (currentTheme == 3)
                {
                    CallStageSelect(3);
                }
                break;
            case "Theme04_exterior":
                if (currentTheme == 4)
                {
                    CallStageSelect(4);
                }
                break;
        }

        gc.UIButtonController.SetButtonEnabled(true, false, 1.0f);
    }

    /* 설 명 : 테마의 이동과 테마 패널의 버튼 활성화 , 비활성
     * 매개 변수 : int themeNum 테마의 번호
     * 리턴 형 : void
    ///*/
    public void MoveToTheme(int themeNum)
    {
        // Set before the switch, so currentTheme takes any number passed in. The lines after the
        // switch also run for numbers outside 1 to 4.
        currentTheme = themeNum;
        switch (themeNum)
        {
            case 1:
                // The previous arrow is hidden at theme 1 and the next arrow at theme 4. Both are
                // shown for the middle themes.
                themePanel.MovePrevThemeButton(false);
                themePanel.MoveNextThemeButton(true);
                // MoveUI animates to the stop over moveAniTime with an ease-in-expo curve and
                // plays the transform sound. The current y and z are kept.
                myAnimation.MoveUI(new Vector3(theme1PosValue, myTransform.position.y, myTransform.position.z), moveAniTime, iTween.EaseType.easeInExpo, 0.0F, "snd_MainUI_transform");
                break;
            case 2:
                themePanel.MovePrevThemeButton(true);
                themePanel.MoveNextThemeButton(true);
                myAnimation.MoveUI(new Vector3(theme2PosValue, myTransform.position.y, myTransform.position.z), moveAniTime, iTween.EaseType.easeInExpo, 0.0F, "snd_MainUI_transform");
                break;
            case 3:
                themePanel.MovePrevThemeButton(true);
                themePanel.MoveNextThemeButton(true);
                myAnimation.MoveUI(new Vector3(theme3PosValue, myTransform.position.y, myTransform.position.z), moveAniTime, iTween.EaseType.easeInExpo, 0.0F, "snd_MainUI_transform");
                break;
            case 4:
                themePanel.MovePrevThemeButton(true);
                themePanel.MoveNextThemeButton(false);
                myAnimation.MoveUI(new Vector3(theme4PosValue, myTransform.position.y, myTransform.position.z), moveAniTime, iTween.EaseType.easeInExpo, 0.0F, "snd_MainUI_transform");
                break;
            default :
                break;
        }

        GameContext gc = GameContext.GetInstance;
        cUIPanel.SetThemeLight(themeNum, false);
        themePanel.ActiveateBottomThemeButton(themeNum);
        CheckSelectedTheme(themeNum);
        // Each theme change resets the layer to 1, which is where CallStageSelect will start.
        gc.ThemeLevel = themeNum;
        gc.LayerLevel = 1;

        puzzleBoard.SetTotalPuzzleInTheme();
    }

    /* 설 명 : 다음 테마로 가기.
     * 매개 변수 : int theme, 테마의 번호.
     * 리턴 형 : void
    ///*/
    void SetNextTheme(int theme)
    {
        cUIPanel.GoToTheme();
    }

    /* 설 명 : 테마가 어디에 가까운지 판정해서 테마의 포지션의 Info를 받아온 후 현재 테마를 설정하는 함수
     * 매개 변수 : X
     * 리턴 형 : void
    ///*/
    void MoveToCloserTheme()
    {
        // Snaps the released strip to the stop nearest its x. The bands are: x at or above -175
        // goes to theme 1, -525 to -175 to theme 2, -875 to -525 to theme 3, and anything lower to
        // theme 4. For example, a release at x = -400 falls in the theme 2 band and animates to
        // -350.
        if (autoSelect == true)
        {
            if (myTransform.position.x >= theme1PosValue - midValue)
            {
                myAnimation.MoveUI(new Vector3(theme1PosValue, myTransform.position.y, myTransform.position.z), moveAniTime, iTween.EaseType.easeInExpo, 0.0F, string.Empty);
                autoSelect = false;
                currentTheme = 1;

                themePanel.MovePrevThemeButton(false);
                themePanel.MoveNextThemeButton(true);
            }
            // ===========================================
            else if (myTransform.position.x >= theme2PosValue - midValue && myTransform.position.x < theme2PosValue + midValue)
            {
                myAnimation.MoveUI(new Vector3(theme2PosValue, myTransform.position.y, myTransform.position.z), moveAniTime, iTween.EaseType.easeInExpo, 0.0F, string.Empty);
                autoSelect = false;
                currentTheme = 2;

                themePanel.MovePrevThemeButton(true);
                themePanel.MoveNextThemeButton(true);
            }
            // ==========================================
            else if (myTransform.position.x >= theme3PosValue - midValue && myTransform.position.x < theme3PosValue + midValue)
            {
                myAnimation.MoveUI(new Vector3(theme3PosValue, myTransform.position.y, myTransform.position.z), moveAniTime, iTween.EaseType.easeInExpo, 0.0F, string.Empty);
                autoSelect = false;
                currentTheme = 3;

                themePanel.MovePrevThemeButton(true);
                themePanel.MoveNextThemeButton(true);
            }
            // =========================================
            else if (myTransform.position.x < theme4PosValue + midValue)
            {
                myAnimation.MoveUI(new Vector3(theme3PosValue, myTransform.position.y, myTransform.position.z), moveAniTime, iTween.EaseType.easeInExpo, 0.0F, string.Empty);
                autoSelect = false;
                currentTheme = 3;

                themePanel.MovePrevThemeButton(true);
                themePanel.MoveNextThemeButton(false);
                myAnimation.MoveUI(new Vector3(theme4PosValue, myTransform.position.y, myTransform.position.z), moveAniTime, iTween.EaseType.easeInExpo, 0.0F, string.Empty);
                autoSelect = false;
                currentTheme = 4;
            }

            // These lines run after any band and bring the lights, bottom button, highlight,
            // GameContext levels and puzzle totals in line with the chosen theme.
            GameContext gc = GameContext.GetInstance;
            cUIPanel.SetThemeLight(currentTheme, false);
            themePanel.ActiveateBottomThemeButton(currentTheme);
            CheckSelectedTheme(currentTheme);
            gc.ThemeLevel = currentTheme;
            gc.LayerLevel = 1;
            puzzleBoard.SetTotalPuzzleInTheme();
        }
    }

    /* 설 명 : 테마 선택시 테마 선택 오브젝터의 표시를 해당하는 테마 객체에 표시한다.
     * 매개 변수 : int themeNum 테마의 번호
     * 리턴 형 : void
    ///*/
    void CheckSelectedTheme(int themeNum) // 활성화 된 테마를 확인하는 함수
    {
        // Highlights themeNum and covers the others by toggling each theme's plane_back child. An
        // unlocked selected theme also gets its glow and light, while a locked one keeps its cover
        // and raises the need notice.
        GameContext.GetInstance.ThemeLevel = themeNum;
        // Every other theme starts a coroutine that disables the colliders of all themes but
        // itself. Together, the four iterations disable the selected theme's collider too. Only
        // the unlocked branch turns it back on, after moveAniTime.
        for (int i = firstThemeLevel; i <= lastThemeLevel; ++i)
        {
            Transform[] themes = cUIPanel.GetTheme(i).GetComponentsInChildren<Transform>();

            foreach(Transform t in themes)
            {
                if (t.name.Equals("plane_back"))
                {
                    if (i == themeNum)
                    {
                        // GetThemeOpen returns 0 for a theme that is not yet open. In that case
                        // the cover plane stays visible and the glow is switched off.
                        if (SaveDataManager.GetInstance.GetThemeOpen(themeNum) == 0)
                        {
                            StartCoroutine(SetThemeCollider(i, false));
                            t.renderer.enabled = true;
                            cUIPanel.ActivateNeedNotice(true);
                            cUIPanel.SetThemeLight(themeNum, false);
                            cUIPanel.GetTheme(i).transform.Find("plane_glow").renderer.enabled = false;
                        }
                        else
                        {
                            StartCoroutine(SetThemeCollider(themeNum, true));
                            t.renderer.enabled = false;
                            cUIPanel.ActivateNeedNotice(false);
                            cUIPanel.SetThemeLight(themeNum, true);
                            cUIPanel.GetTheme(i).transform.Find("plane_glow").renderer.enabled = true;
                        }
                    }
                    else
                    {
                        StartCoroutine(SetThemeCollider(i, false));
                        cUIPanel.SetThemeLight(i, false);
                        t.renderer.enabled = true;
                        cUIPanel.GetTheme(i).transform.Find("plane_glow").renderer.enabled = false;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// With onoff true, the coroutine waits moveAniTime (0.7 s) and then enables only that theme's
    /// collider. With false, it immediately disables every other theme's collider, before the first
    /// yield, because StartCoroutine runs up to that point at once.
    /// </summary>
    IEnumerator SetThemeCollider(int themeNum, bool onoff)
    {
        if (onoff == true)
        {
            yield return new WaitForSeconds(moveAniTime);
            cUIPanel.GetTheme(themeNum).GetComponent<Collider>().enabled = true;
        }
        else
        {
            for (int i = firstThemeLevel; i <= lastThemeLevel; ++i)
            {
                if (i != themeNum)
                {
                    cUIPanel.GetTheme(i).GetComponent<Collider>().enabled = false;
                }
            }
        }

        yield return null;
    }

    /* 설 명 : 테마를 입력할 시 패널 변환을 시키는 함수.
     * 매개 변수 : themeNum 테마의 번호
     * 리턴 형 : void
    ///*/
    void CallStageSelect(int themeNum)
    {
        // Switches from the theme screen to stage selection for themeNum. Stage rankings are
        // reloaded first when the network is reachable.
        if (cUIPanel.GetSceneState() == ControlUIPanel.SceneState.NOTICE)
        {
			return;
		}

        GameContext gc = GameContext.GetInstance;

        if (gc.IsNetWorkReachable())
        {
            gc.stageRanking.ReloadServer();
        }

        print("stage");
        themePanel.MoveOut();
        // A layer of 0 or below is normalised to 1 and offers the NextLayer button. Layer 2 offers
        // PrevLayer instead.
        if (gc.LayerLevel <= 1)
        {
            gc.LayerLevel = 1;
            stageSelectPanel.MoveInByName("NextLayer");
            stageSelectPanel.MoveOutByName("PrevLayer");
        }
        else if(gc.LayerLevel == 2)
        {
            stageSelectPanel.MoveInByName("PrevLayer");
            stageSelectPanel.MoveOutByName("NextLayer");
        }

        stageSelectPanel.MoveInByName("BotNextLayer");
        stageSelectPanel.MoveInByName("BotPrevLayer");

        stageSelectPanel.InitSelectedLayerImage(gc.LayerLevel);
        
        // A stage level of 0 is treated as stage 1 before the heroine is placed, so she always
        // gets a real door.
        if (gc.stageLevel == 0)
        {
            gc.stageLevel = 1;
        }

        annMoveInMainMenu.SetInitAnnePosition(themeNum, gc.stageLevel);
        additionalArt.CatFade(themeNum, true);
        cUIPanel.SetSceneState(ControlUIPanel.SceneState.STAGES, true);
        // The entered theme's glow is switched off while the camera zooms in and the theme fades.
        cUIPanel.GetTheme(themeNum).transform.Find("plane_glow").renderer.enabled = false;
        cUIPanel.CameraZoom(true);
        cUIPanel.SetThemeFade(themeNum, true);
        gc.Audio.PlaySound("snd_MainUI_enter");
        gc.ThemeLevel = themeNum;

        if(gc.LayerLevel == 0)
            gc.LayerLevel = 1;

        selectStage.PopuiSelectStage(themeNum, gc.LayerLevel);
    }


    /// <summary>
    /// Opens stage selection after a stage is cleared and picks the layer from the stage just
    /// played. Stages 1 to 10, 21 and 22 open layer 1; stages 11 to 20 and 23 open layer 2. From 22
    /// in the next-stage flow, layer 2 opens instead.
    /// </summary>
    void CallNextStageSelect(int themeNum, int stageNum)
    {
        GameContext gc = GameContext.GetInstance;

        themePanel.MoveOut();
        stageSelectPanel.MoveInByName("BotNextLayer");
        stageSelectPanel.MoveInByName("BotPrevLayer");
        stageSelectPanel.InitSelectedLayerImage(gc.LayerLevel);

        if (gc.stageLevel == 0)
        {
            gc.stageLevel = 1;
        }

        // After 22 the heroine goes to door 11, the next one; the call below is refused while this
        // move runs (SetInitAnnePosition ignores a call during a move).
        if (gc.PlayedStageLevel == 22 && gc.NextStageProcess == true)
        {
            annMoveInMainMenu.SetInitAnnePosition(themeNum, 11);
        }

        annMoveInMainMenu.SetInitAnnePosition(themeNum, stageNum);
        additionalArt.CatFade(themeNum, true);
        cUIPanel.SetSceneState(ControlUIPanel.SceneState.STAGES, true);
        cUIPanel.GetTheme(themeNum).transform.Find("plane_glow").renderer.enabled = false;
        cUIPanel.CameraZoom(true);
        cUIPanel.SetThemeFade(themeNum, true);

        generalPanel.MoveInByName("Back");
        generalPanel.MoveInByName("CoinBoard");
        generalPanel.MoveInByName("PuzzleBoard");
        generalPanel.MoveInByName("Shop");

        gc.ThemeLevel = themeNum;
        // For example, after stage 7 layer 1 opens with the NextLayer button, and after stage 15
        // layer 2 opens with PrevLayer.
        if (gc.PlayedStageLevel <= 10 || gc.PlayedStageLevel == 21 || gc.PlayedStageLevel == 22)
        {
            if (gc.NextStageProcess == true && gc.PlayedStageLevel == 22)
            {
                selectStage.PopuiSelectStage(themeNum, 2);
                stageSelectPanel.MoveInByName("PrevLayer");
                stageSelectPanel.MoveOutByName("NextLayer");
                cUIPanel.SetLayerChange(themeNum, 2);
            }
            else
            {
                selectStage.PopuiSelectStage(themeNum, 1);
                stageSelectPanel.MoveInByName("NextLayer");
                stageSelectPanel.MoveOutByName("PrevLayer");
                cUIPanel.SetLayerChange(themeNum, 1);
            }
        }
        else if (gc.PlayedStageLevel >= 11 && gc.PlayedStageLevel <= 20 || gc.PlayedStageLevel == 23)
        {
            selectStage.PopuiSelectStage(themeNum, 2);
            stageSelectPanel.MoveInByName("PrevLayer");
            stageSelectPanel.MoveOutByName("NextLayer");
            cUIPanel.SetLayerChange(themeNum, 2);
        }
        else if (gc.PlayedStageLevel == 24)
        {
            // After stage 24 on a first play, the next theme's layer 1 opens only if that theme is
            // open and below lastThemeLevel. Since themeNum + 1 must be under 4, theme 3 stays on
            // its own layer 2.
            if (gc.NotFirstPlayed == false)
            {
                if (themeNum + 1 < lastThemeLevel && SaveDataManager.GetInstance.GetThemeOpen(themeNum + 1) == 1)
                {
                    selectStage.PopuiSelectStage(themeNum + 1, 1);
                    stageSelectPanel.MoveInByName("NextLayer");
                    stageSelectPanel.MoveOutByName("PrevLayer");
                    cUIPanel.SetLayerChange(themeNum + 1, 1);
                }
                else
                {
                    selectStage.PopuiSelectStage(themeNum, 2);
                    stageSelectPanel.MoveInByName("PrevLayer");
                    stageSelectPanel.MoveOutByName("NextLayer");
                    cUIPanel.SetLayerChange(themeNum, 2);
                }
            }
            else
            {
                selectStage.PopuiSelectStage(themeNum, 2);
                stageSelectPanel.MoveInByName("PrevLayer");
                stageSelectPanel.MoveOutByName("NextLayer");
                cUIPanel.SetLayerChange(themeNum, 2);
            }
        }

        // A first play of the stage blinks the light of the door it unlocked. SetNewStageLight
        // disables the buttons until the blink is over.
        if(gc.NotFirstPlayed == false)
        {
            StartCoroutine(SetNewStageLight());
        }
        
        puzzleBoard.SetTotalPuzzleInTheme();
    }

    /// <summary>
    /// Maps the played stage to the stage it unlocks and blinks that door's light, then enables the
    /// buttons again. Stages 5, 10, 15 and 20 lead to 21 to 24. Stages 21 to 23 return to 6, 11 and
    /// 16. Any other stage except 24 leads to the next number.
    /// </summary>
    IEnumerator SetNewStageLight()
    {
        GameContext gc = GameContext.GetInstance;
        string objectName = string.Empty;
        int nextStageLevel = 0;

        gc.UIButtonController.SetButtonEnabled(false, false, 1.0f);

        switch (gc.PlayedStageLevel)
        {
            case 5:
                nextStageLevel = 21;
                break;
            case 10:
                nextStageLevel = 22;
                break;
            case 15:
                nextStageLevel = 23;
                break;
            case 20:
                nextStageLevel = 24;
                break;
            case 21:
                nextStageLevel = 6;
                break;
            case 22:
                nextStageLevel = 11;
                break;
            case 23:
                nextStageLevel = 16;
                break;
            // Stage 24 leaves nextStageLevel at 0, so the name becomes T plus the theme and S00.
            case 24:
                break;
            default:
                nextStageLevel = gc.PlayedStageLevel + 1;
                break;
        }
        
        // Doors 1 to 20 use the prefix T and doors 21 to 24 use TB. For example, theme 2 after
        // stage 5 gives TB02S21, and after stage 3 it gives T02S04.
        if (nextStageLevel <= 20)
        {
            objectName = "T";
        }
        else if (nextStageLevel <= 24)
        {
            objectName = "TB";
        }

        objectName += gc.PlayedThemeLevel.ToString("00") + "S" + nextStageLevel.ToString("00");
        
        GameObject nextDoorObject = GameObject.Find(objectName);

        if (nextDoorObject != null)
        {
            Transform nextDoor = GameObject.Find(objectName).transform;
            Transform[] doorElements = nextDoor.GetComponentsInChildren<Transform>();
            Transform nextDoorLight = null;
            foreach (Transform t in doorElements)
            {
                // If several children end in _light, the last one found is used.
                if (t.name.EndsWith("_light"))
                {
                    nextDoorLight = t;
                }
            }
            
            // Six toggles starting from off show off, on, off, on, off, on at 0.2 s intervals. The
            // light is then forced on, so the whole blink takes about 1.4 s before the buttons
            // come back.
            int blinkCount = 6;
            bool blink = false;
            for (int i = 0; i < blinkCount; ++i)
            {
                nextDoorLight.gameObject.SetActive(blink);
                blink = !blink;
                yield return new WaitForSeconds(0.2F);
            }
            
            yield return new WaitForSeconds(0.1F);
            
            nextDoorLight.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.1F);

            gc.UIButtonController.SetEnabledTrue();
        }
        else
        {
            // When no door object exists under that name, the buttons are enabled again at once so
            // the menu is not left locked.
            gc.UIButtonController.SetEnabledTrue();
        }
    }
}
